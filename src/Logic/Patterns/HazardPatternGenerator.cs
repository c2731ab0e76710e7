/*
 * Contract for objects that report a level range and add hazard patterns for a given level into
 * lists keyed by pattern type.
 */
using System.Collections.Generic;

namespace AvatarNinja2.Logic.Patterns
{
    interface HazardPatternGenerator
    {
        int MinLevel { get; }
        int MaxLevel { get; }

        void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination);
    }
}

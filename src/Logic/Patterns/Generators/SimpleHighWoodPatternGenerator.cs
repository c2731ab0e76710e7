using System.Collections.Generic;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class SimpleHighWoodPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel
        {
            get { return 2; }
        }

        public int MaxLevel
        {
            get { return int.MaxValue; }
        }

        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            // For level 2 this gives safeLength 2 and hazardLength 1. The first grows by one every 4
            // levels and the second every 2 levels, counting from level 1.
            int safeLength = 2 + (int)(level - 1) / 4;
            int hazardLength = 1 + (int)(level - 1) / 2;
            HazardPattern pattern = Quasar.GameUtils.Logic.Pool<HazardPattern>.Fetch();
            // The total length is two safe lengths plus the hazard; at level 2 that is 5.
            pattern.setSize(2 * safeLength + hazardLength, 2);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, 2 * safeLength + hazardLength, pattern);
            // The wood spans from safeLength to safeLength + hazardLength, so bonuses cover the
            // whole pattern while the hazard sits in the middle.
            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.HighWood, safeLength, safeLength + hazardLength, pattern);

            destination[HazardPatternType.Easy].Add(pattern);
        }
    }
}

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
            // For level 2 this gives intervalLen 2 and safeZone 1. The first grows by one every 4
            // levels and the second every 2 levels, counting from level 1.
            int intervalLen = 2 + (int)(level - 1) / 4;
            int safeZone = 1 + (int)(level - 1) / 2;
            HazardPattern pattern = Quasar.GameUtils.Logic.Pool<HazardPattern>.Fetch();
            // The total length is two intervals plus the safe zone; at level 2 that is 5.
            pattern.setSize(2 * intervalLen + safeZone, 2);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, 2 * intervalLen + safeZone, pattern);
            // The wood spans from intervalLen to intervalLen + safeZone, so bonuses cover the
            // whole pattern while the hazard sits in the middle.
            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.HighWood, intervalLen, intervalLen + safeZone, pattern);

            destination[HazardPatternType.Easy].Add(pattern);
        }
    }
}

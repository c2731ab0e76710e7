/*
 * Builds a level-scaled stretch in which high wood is followed directly by low wood, under a low
 * bonus that spans the whole stretch; the public Generate adds one such pooled pattern, with
 * weight 2, to the medium list and to the hard list.
 */
using System;
using System.Collections.Generic;
using BonusTypes = AvatarNinja2.Logic.Stage.Entities.Bonus.BonusTypes;
using HazardTypes = AvatarNinja2.Logic.Stage.Entities.Hazard.HazardTypes;
using AvatarNinja2;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class SimpleLowWoodPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel { get { return 3; } }
        public int MaxLevel { get { return Int32.MaxValue; } }

        /// <summary>
        /// The dictionary must already hold Medium and Hard lists, since its indexer throws on a
        /// missing key.
        /// </summary>
        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            Generate(level, 2, destination[HazardPatternType.Medium]);
            Generate(level, 2, destination[HazardPatternType.Hard]);
        }

        private void Generate(uint level, int weight, List<HazardPattern> destination)
        {
            // At level 5 these give minGap 5, gap 2 and throwingSpace 3, so the size is 15; high
            // wood spans 5 to 7 and low wood spans 7 to 10.
            int minGap = 4 + (int)(level - 1) / 4;
            int gap = 1 + (int)(level - 1) / 4;
            int throwingSpace = 1 + (int)(level - 1) / 2;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();            
            pattern.setSize((2 * minGap) + gap + throwingSpace, weight);
            GeneratorUtils.GenerateBonus(BonusTypes.Low, 0, (2 * minGap) + gap + throwingSpace, pattern);
            GeneratorUtils.GenerateHazard(HazardTypes.HighWood, minGap, minGap + gap, pattern);
            GeneratorUtils.GenerateHazard(HazardTypes.LowWood, minGap + gap, minGap + gap + throwingSpace, pattern);
            destination.Add(pattern);
        }
    }
}

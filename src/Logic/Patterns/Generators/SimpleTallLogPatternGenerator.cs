/*
 * Builds hazard patterns whose segment lengths grow with the level, for levels 2 and up. Each
 * pattern has a run of low bonuses, then a floating log followed by a tall log with high bonuses
 * spanning both, then a second low-bonus run. One pattern is added to the Medium list and one to
 * the Hard list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Logic;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class SimpleTallLogPatternGenerator : HazardPatternGenerator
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
            // The Dictionary indexer throws KeyNotFoundException if destination lacks the Medium
            // or Hard key.
            Generate(level, 2, destination[HazardPatternType.Medium]);
            Generate(level, 2, destination[HazardPatternType.Hard]);
        }

        private void Generate(uint level, int weight, List<HazardPattern> destination)
        {
            // At level 5, (5-1)/4 = 1, so straightLength is 5 and inclineLength is 2.
            // smallHazardLength is 1 + 4/2 = 3, and the total width is 2·5 + 2 + 3 = 15.
            int straightLength = 4 + (int)(level - 1) / 4;
            int inclineLength = 1 + (int)(level - 1) / 4;
            int smallHazardLength = 1 + (int)(level - 1) / 2;
            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            // The width is the sum of the five consecutive segment ranges filled below.
            pattern.setSize(2 * straightLength + inclineLength + smallHazardLength, 2);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, straightLength, pattern);
            // The high-bonus range covers both the floating-log range and the tall-log range.
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, straightLength, straightLength + inclineLength + smallHazardLength, pattern);
            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.FloatingLog, straightLength, straightLength + inclineLength, pattern);
            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.TallLog, straightLength + inclineLength, straightLength + inclineLength + smallHazardLength, pattern);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, straightLength + inclineLength + smallHazardLength, 2 * straightLength + inclineLength + smallHazardLength, pattern);

            destination.Add(pattern);
        }

    }
}

/*
 * Builds one Hard hazard pattern, with weight 1, for levels from 5 up. The pattern is a run of low
 * bonuses, then high bonuses leading into a high-wood hazard, then low bonuses to the end. Every
 * segment's length grows with the level through integer division. Generate needs the destination
 * dictionary to already contain a Hard list, and it adds to that list. The pattern comes from the
 * pool.
 */
using System.Collections.Generic;

using Quasar.Global;
using Quasar.GameUtils.Logic;

using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class JumpTrapPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel
        {
            get { return 5; }
        }

        public int MaxLevel
        {
            get { return int.MaxValue; }
        }

        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            this.GeneratePattern(level, 1, destination[HazardPatternType.Hard]);
        }

        private void GeneratePattern(uint level, int weight, List<HazardPattern> destination)
        {
            // Example at level 5: bonusDistance = 4 + 4/4 = 5, hazardDistance = 1 + 4/2 = 3, total
            // = 13. The layout is low bonuses 0–5, high bonus 5–6 (3/2 = 1), HighWood 6–8 and low
            // bonuses 8–13.
            int bonusDistance = 4 + (int)(level - 1) / 4;
            int hazardDistance = 1 + (int)(level - 1) / 2;

            int total = 2 * bonusDistance + hazardDistance;

            /* Bonus Patterns */

            Bonus.BonusTypes highBonus = Bonus.BonusTypes.High;
            Bonus.BonusTypes lowBonus = Bonus.BonusTypes.Low;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();

            pattern.setSize(total, weight);

            GeneratorUtils.GenerateBonus(lowBonus, 0, bonusDistance, pattern);

            int pos = bonusDistance;

            GeneratorUtils.GenerateBonus(highBonus, pos, pos + (hazardDistance / 2), pattern);

            /* Hazard pattern */

            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.HighWood, pos + (hazardDistance / 2), pos + hazardDistance, pattern);

            pos += hazardDistance;

            GeneratorUtils.GenerateBonus(lowBonus, pos, total, pattern);

            destination.Add(pattern);
        }
    }
}

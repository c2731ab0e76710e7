/*
 * Builds one Hard hazard pattern, with weight 4, for levels from 4 up. Low bonuses cover the
 * run-up, a high-wood hazard and the gap after it. A floating log follows, with high bonuses over
 * the same span, and then low bonuses run out. Every length grows with the level through integer
 * division. The dictionary must already hold a Hard list.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Quasar.Global;
using Quasar.GameUtils.Logic;

using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class SlideStopPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel
        {
            get { return 4; }
        }

        public int MaxLevel
        {
            get { return int.MaxValue; }
        }

        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            // Example at level 5: bonusDistance 5, hazardDistance 2, hazardSpacing 3, nextDistance
            // 3, so the size is 10 + 2 + 3 + 3 = 18. The layout is low bonuses 0–10, HighWood 5–7,
            // a FloatingLog with high bonuses 10–13, and low bonuses 13–18.
            int bonusDistance = 4 + (int)(level - 1) / 4;

            int hazardDistance = 1 + (int)(level - 1) / 4;
            int hazardSpacing = 1 + (int)(level - 1) / 2;

            int nextDistance = 1 + (int)(level - 1) / 2;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();

            pattern.setSize(2 * bonusDistance + hazardDistance + hazardSpacing + nextDistance, 4);

            // This low-bonus range also covers the high-wood span placed next, from bonusDistance
            // to bonusDistance + hazardDistance.
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, bonusDistance + hazardDistance + hazardSpacing, pattern);

            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.HighWood, bonusDistance, bonusDistance + hazardDistance, pattern);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, bonusDistance + hazardDistance + hazardSpacing, bonusDistance + hazardDistance + hazardSpacing + nextDistance,
                pattern);

            GeneratorUtils.GenerateHazard(Hazard.HazardTypes.FloatingLog, bonusDistance + hazardDistance + hazardSpacing, bonusDistance + hazardDistance + hazardSpacing + nextDistance, 
                pattern);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, bonusDistance + hazardDistance + hazardSpacing + nextDistance, 2 * bonusDistance + hazardDistance + hazardSpacing + nextDistance,
                pattern);

            destination[HazardPatternType.Hard].Add(pattern);
        }
    }
}

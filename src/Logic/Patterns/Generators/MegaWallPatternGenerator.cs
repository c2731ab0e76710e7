using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    /// <summary>
    /// Hard pattern from level 3: a row of walls with low bonuses before, between and after them.
    /// </summary>
    class MegaWallPatternGenerator : HazardPatternGenerator
    {
        #region HazardPatternGenerator Members

        public int MinLevel
        {
            get { return 3; }
        }

        public int MaxLevel
        {
            get { return int.MaxValue; }
        }

        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            // Equals level: level 5 gives 5 walls, 5 lead-in columns and a gap of 1.
            int maxBaseColumns = 1 + ((int)level - 1);
            int maxColumns = 4 + (int)(level - 1) / 4;
            // Level 3 and 4 give gap 0, so the walls touch and no middle bonus has width.
            int minGapColumns = (int)(level - 3) / 2;

            float hazardSize = GameGlobals.HazardSize(Hazard.HazardTypes.Wall).X;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            // Width is lead-in plus walls plus gaps plus an equal run-out.
            pattern.setSize(maxColumns * 2 + maxBaseColumns * hazardSize + (maxBaseColumns - 1) * minGapColumns, 2);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0f, maxColumns, pattern);

            for (int x = 0; x < maxBaseColumns; ++x)
            {
                GeneratorUtils.GenerateHazard(Hazard.HazardTypes.Wall, maxColumns + x * (minGapColumns + hazardSize), maxColumns + x * (minGapColumns + hazardSize) + hazardSize, pattern);
            }

            // Starts at 1: one bonus fills each gap before the walls after the first.
            for (int x = 1; x < maxBaseColumns; ++x)
            {
                GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, maxColumns + x * (minGapColumns + hazardSize) - minGapColumns, maxColumns + x * (minGapColumns + hazardSize), pattern);
            }

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, maxColumns + maxBaseColumns * hazardSize + (maxBaseColumns - 1) * minGapColumns, maxColumns * 2 + maxBaseColumns * hazardSize + (maxBaseColumns - 1) * minGapColumns, pattern);

            destination[HazardPatternType.Hard].Add(pattern);
        }

        #endregion
    }
}

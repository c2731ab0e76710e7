/*
 * Builds one "Hard" pattern: a row of walls with a low bonus before it, after it and in each gap
 * between the walls. The wall count, the length of the open stretch at each end and the gap
 * between walls all grow with the level. The finished pattern is taken from the shared pool and
 * appended to the Hard list.
 */
using System.Collections.Generic;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Logic;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class MegaWallPatternGenerator : HazardPatternGenerator
    {
        #region HazardPatternGenerator Members

        /// <summary>
        /// PatternManager calls Generate only for levels from 3 up, so the uint subtraction `level
        /// - 3` below never wraps.
        /// </summary>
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
            // Level 5 gives 5 walls, 5 lead-in columns and a gap of 1.
            int wallCount = (int)level;
            // Integer division makes these grow in steps: level 3 gives a lead-in of 4 and a gap
            // of 0, and level 9 gives 6 and 3.
            int safeLength = 4 + (int)(level - 1) / 4;
            int gapLength = (int)(level - 3) / 2;

            float hazardSize = GameGlobals.HazardSize(Hazard.HazardTypes.Wall).X;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            // Width is both lead-ins plus every wall plus the gaps between them: at level 5 that
            // is 10 + 5 × wall size + 4.
            pattern.setSize(safeLength * 2 + wallCount * hazardSize + (wallCount - 1) * gapLength, 2);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0f, safeLength, pattern);

            for (int x = 0; x < wallCount; ++x)
            {
                GeneratorUtils.GenerateHazard(Hazard.HazardTypes.Wall, safeLength + x * (gapLength + hazardSize), safeLength + x * (gapLength + hazardSize) + hazardSize, pattern);
            }

            for (int x = 1; x < wallCount; ++x)
            {
                // Each of these bonuses runs from the end of wall x−1 to the start of wall x, so
                // it exactly fills one gap; when the gap is 0 its start equals its end.
                GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + x * (gapLength + hazardSize) - gapLength, safeLength + x * (gapLength + hazardSize), pattern);
            }

            // Fills the trailing open stretch, from the end of the last wall to the pattern's full
            // width.
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, safeLength + wallCount * hazardSize + (wallCount - 1) * gapLength, safeLength * 2 + wallCount * hazardSize + (wallCount - 1) * gapLength, pattern);

            destination[HazardPatternType.Hard].Add(pattern);
        }

        #endregion
    }
}

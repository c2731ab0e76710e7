/*
 * Holds the hazard patterns available for the current level, grouped by difficulty type, and picks
 * patterns from them. The static constructor creates an empty list for each of the six types and
 * registers the generators. UpdatePatterns recycles the old patterns into the pool and lets every
 * generator whose level range covers the level refill the lists. GetNextPattern rolls a type, with
 * Hard allowed only once a quarter of the level has passed. GetPattern then picks a pattern from
 * that type, weighted by each pattern's Weight. Returned patterns stay in the lists, so they are
 * cleared and pooled again at the next UpdatePatterns.
 */
using System;
using System.Collections.Generic;
using Quasar.GameUtils.Logic;
using Quasar.Global;
using AvatarNinja2.Logic.Patterns.Generators;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Logic.Patterns
{
    static class PatternManager
    {
        private static List<HazardPatternGenerator> generators;
        private static Dictionary<HazardPatternType, List<HazardPattern>> patterns;

        static PatternManager()
        {
            generators = new List<HazardPatternGenerator>();
            patterns = new Dictionary<HazardPatternType, List<HazardPattern>>();

            // Bounds the pool that UpdatePatterns refills and that the generators fetch from.
            Pool<HazardPattern>.SetCapacity(100);

            patterns.Add(HazardPatternType.PowerUp, new List<HazardPattern>());
            patterns.Add(HazardPatternType.Easy, new List<HazardPattern>());
            patterns.Add(HazardPatternType.Medium, new List<HazardPattern>());
            patterns.Add(HazardPatternType.Hard, new List<HazardPattern>());
            patterns.Add(HazardPatternType.Rest, new List<HazardPattern>());
            patterns.Add(HazardPatternType.StrongWall, new List<HazardPattern>());

            LoadGenerators();
        }

        public static void UpdatePatterns(uint currentLevel)
        {
            // Each pattern is cleared before it goes back to the pool, so a later Fetch returns an
            // empty pattern. The lists are emptied afterwards so that no type keeps a recycled
            // pattern.
            foreach (List<HazardPattern> list in patterns.Values)
            {
                foreach (HazardPattern pattern in list)
                {
                    pattern.Clear();
                    Pool<HazardPattern>.Insert(pattern);
                }
                list.Clear();
            }

            // Generators run in registration order, which is also the order of patterns within
            // each list.
            foreach (HazardPatternGenerator g in generators)
            {
                if (g.MinLevel <= currentLevel && g.MaxLevel >= currentLevel)
                    g.Generate(currentLevel, patterns);
            }
        }

        public static HazardPattern GetPowerUpPattern()
        {
            return GetPattern(HazardPatternType.PowerUp);
        }

        public static HazardPattern GetNextPattern(uint currentLevel, float levelProgress)
        {
            HazardPatternType type = HazardPatternType.Rest;

            float roll = GameMath.Random.NextFloat();

            // From 25% of the way through the level onward the odds are Rest 25%, Easy 30%, Medium
            // 27.5%, Hard 13.5% and PowerUp 4%.
            if (levelProgress >= 0.25f)
            {
                if (roll < 0.25f)
                    type = HazardPatternType.Rest;
                else if (roll < 0.55f)
                    type = HazardPatternType.Easy;
                else if (roll < 0.825f)
                    type = HazardPatternType.Medium;
                else if (roll < 0.96f)
                    type = HazardPatternType.Hard;
                else
                    type = HazardPatternType.PowerUp;
            }
            else
            {
                // Earlier in the level there is no Hard: Rest 50%, Easy 25%, Medium 15% and
                // PowerUp 10%.
                if (roll < 0.5f)
                    type = HazardPatternType.Rest;
                else if (roll < 0.75f)
                    type = HazardPatternType.Easy;
                else if (roll < 0.9f)
                    type = HazardPatternType.Medium;
                else
                    type = HazardPatternType.PowerUp;
            }

            return GetPattern(type);
        }

        private static HazardPattern GetPattern(HazardPatternType type)
        {
            List<HazardPattern> candidates = patterns[type];

            // Types with no patterns at this level, such as Hard below level 3, fall back to the
            // Easy list.
            if (candidates.Count == 0)
                candidates = patterns[HazardPatternType.Easy];

            int weightSum = 0;

            foreach (HazardPattern pattern in candidates)
            {
                weightSum += pattern.Weight;
            }

            // Running sums split the roll into ranges: for weights 2 and 1, rolls 0 and 1 pick the
            // first pattern and roll 2 picks the second.
            int roll = GameMath.Random.Next(weightSum);
            weightSum = 0;

            foreach (HazardPattern pattern in candidates)
            {
                weightSum += pattern.Weight;

                if (roll < weightSum)
                    return pattern;
            }

            // Reached only when no running sum exceeds the roll.
            return null;
        }

        public static HazardPattern GetStrongWallPattern()
        {
            List<HazardPattern> strongWalls = patterns[HazardPatternType.StrongWall];

            if (strongWalls.Count == 0)
                return null;

            // Only the first strong-wall pattern is ever used, and null means none was generated
            // for this level.
            return strongWalls[0];
        }

        /// <summary>
        /// Each generator reports its own level range; UpdatePatterns checks that range before
        /// calling Generate.
        /// </summary>
        private static void LoadGenerators()
        {
            generators.Add(new SimpleBonusPatternGenerator());
            generators.Add(new SimpleLogPatternGenerator());
            generators.Add(new SimpleHighWoodPatternGenerator());
            generators.Add(new SimpleWallPatternGenerator());
            generators.Add(new AdvancedPatternGenerator());
            generators.Add(new PowerUpPatternGenerator());
            generators.Add(new SlideStopPatternGenerator());
            generators.Add(new MiddleWallPatternGenerator());
            generators.Add(new MegaWallPatternGenerator());
            generators.Add(new JumpTrapPatternGenerator());
            generators.Add(new SimpleTallLogPatternGenerator());
            generators.Add(new SimpleLowWoodPatternGenerator());
            generators.Add(new SimpleStrongWallGenerator());
            generators.Add(new SimpleNoJumpGenerator());
        }
    }
}

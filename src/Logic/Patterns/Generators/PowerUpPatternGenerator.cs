/*
 * Builds one pattern per power-up type, each laid out as a row of low bonuses, a middle stretch
 * holding the power-up between two groups of high bonuses, then another row of low bonuses, with
 * lengths that grow with level. GeneratorUtils turns a start and end position into evenly spaced
 * bonus or hazard positions and writes them into the given HazardPattern.
 */
using System.Collections.Generic;
using Quasar.GameUtils.Logic;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic.Patterns.Generators
{
    class PowerUpPatternGenerator : HazardPatternGenerator
    {
        public int MinLevel { get { return 1; } }
        public int MaxLevel { get { return int.MaxValue; } }

        /// <summary>
        /// Adds six patterns of weight 1 to the PowerUp list; the dictionary indexer throws
        /// KeyNotFoundException if destination has no PowerUp entry.
        /// </summary>
        public void Generate(uint level, Dictionary<HazardPatternType, List<HazardPattern>> destination)
        {
            GeneratePattern(level, PowerUp.PowerUpTypes.ExtraScore, 1, destination[HazardPatternType.PowerUp]);
            GeneratePattern(level, PowerUp.PowerUpTypes.ExtraMultiplier, 1, destination[HazardPatternType.PowerUp]);
            GeneratePattern(level, PowerUp.PowerUpTypes.Invulnerability, 1, destination[HazardPatternType.PowerUp]);
            GeneratePattern(level, PowerUp.PowerUpTypes.PerfectRythm, 1, destination[HazardPatternType.PowerUp]);
            GeneratePattern(level, PowerUp.PowerUpTypes.Shield, 1, destination[HazardPatternType.PowerUp]);
            GeneratePattern(level, PowerUp.PowerUpTypes.RecoverConcentration, 1, destination[HazardPatternType.PowerUp]);
        }

        private void GeneratePattern(uint level, PowerUp.PowerUpTypes type, int weight, List<HazardPattern> destination)
        {
            // The cast applies to level - 1 before dividing: level 1 gives size 4, sizeBonus 1,
            // width 9; level 5 gives size 5, sizeBonus 3, width 13.
            int size = 4 + (int)(level - 1) / 4, sizeBonus = 1 + (int)(level - 1) / 2;
            int width = 2 * size + sizeBonus;

            HazardPattern pattern = Pool<HazardPattern>.Fetch();
            pattern.setSize(width, weight);

            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, 0, size, pattern);
            int position = size;
            // High bonuses fill the first and last 40% of the middle stretch, around the power-up
            // at its centre. At level 1 each part is only 0.4 wide, less than a 1.0 slot, so none
            // are made; at level 5 they land at 5.5 and 7.3, with the power-up at 6.5.
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, position, position + sizeBonus * 0.4f, pattern);
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.High, position + sizeBonus * 0.6f, position + sizeBonus, pattern);
            pattern.addPowerUp(type, position + sizeBonus * 0.5f);
            position += sizeBonus;
            GeneratorUtils.GenerateBonus(Bonus.BonusTypes.Low, position, width, pattern);

            destination.Add(pattern);
        }
    }

    static class GeneratorUtils
    {
        public static void GenerateBonus(Bonus.BonusTypes bType, float start, float end, HazardPattern hp)
        {
            GenerateBonus(bType, start, end, hp, 1);
        }
        public static void GenerateBonus(Bonus.BonusTypes bType, float start, float end, HazardPattern hp, int spacing)
        {
            float bSize = GameGlobals.BonusSize.X;
            // N is the whole number of slots of size × (1 + spacing) that fit, truncated; a range
            // shorter than one slot, or reversed, adds nothing.
            int N = (int)((end - start) / (bSize * (1 + spacing)));
            for (int i = 0; i < N; ++i)
            {
                // Positions are slot centres: a 0.5 bonus with spacing 1 over 0 to 4 gives 0.5,
                // 1.5, 2.5 and 3.5.
                hp.addBonus(bType, start + bSize * (i * (1 + spacing) + (1 + spacing) * 0.5f));
            }
        }

        public static void GenerateHazard(Hazard.HazardTypes hType, float start, float end, HazardPattern hp)
        {
            // Hazards default to spacing 0 and sit edge to edge, while bonuses default to a gap as
            // wide as themselves.
            GenerateHazard(hType, start, end, hp, 0);
        }
        public static void GenerateHazard(Hazard.HazardTypes hType, float start, float end, HazardPattern hp, int spacing)
        {
            float hSize = GameGlobals.HazardSize(hType).X;
            int N = (int)((end - start) / (hSize * (1 + spacing)));
            for (int i = 0; i < N; ++i)
            {
                hp.addHazard(hType, start + hSize * (i * (1 + spacing) + (1 + spacing) * 0.5f));
            }
        }
    }
}

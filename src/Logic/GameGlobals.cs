/*
 * Central tuning table for the game: fixed constants plus pure functions that turn a level number
 * or an entity type into sizes, heights, speeds, durations, recovery rates and shop prices.
 * Nothing here keeps state except SpecialBonus and StandardBonus, which are static fields rather
 * than consts and so can be reassigned at run time. Bonus reads BonusSize, the bonus heights and
 * the bonus scores. GeneratorUtils reads BonusSize and HazardSize to space items in a pattern, so
 * changing a size here changes both collision boxes and how many items fit into a generated
 * pattern.
 */
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework;

namespace AvatarNinja2.Logic
{
    static class GameGlobals
    {
        #region Global consts

        public const uint TRIAL_MAX_LEVEL = 7;

        public const float PatternSpawnDistance = 15.0f;
        public const float EntityRemoveDistance = 5.0f;

        public const int MinButtonPressInterval = 80;
        public const int MaxPressesPerMinute = 590;

        public const float RythmScoreMultiplierFactor = 1.5f;
        public const float ComboDistance = 50;

        public const float RythmStepIncrease = 0.04f;

        public const float CrashRythmLoss = 0.33f;
        public const float CrashConcentrationLoss = 0.33f;
        public const float CrashEmptyConcentrationLossFactor = 0.5f;
        public const float ExtraRecoverConcentrationFactor = 4;
        public const float ExtraComboSpellFactor = 1;
        public const float RegenerationSpellConcentrationRecover = 0.25f;
        public const float ExtraMultiplierBonus = 5;

        #endregion

        #region Score related consts

        /// <summary>
        /// Static but not const, so these can change at run time; Bonus.BonusScore reads the
        /// current value on every call.
        /// </summary>
        public static uint SpecialBonus = 300;
        public static uint StandardBonus = 100;
        /// <summary>
        /// GeneratorUtils.GenerateBonus uses only X: with the default spacing of 1 each bonus takes
        /// a 1.0-wide slot. Bonus uses the whole vector as its fixture size.
        /// </summary>
        public static readonly Vector2 BonusSize = new Vector2(0.5f, 0.5f);
        public static readonly Vector2 PowerUpSize = new Vector2(0.5f, 0.5f);
        public static readonly Vector2 DuckPlayerSize = new Vector2(0.6f, 1.2f);
        public static readonly Vector2 DoubleJumpPlayerSize = new Vector2(0.6f, 0.7f);
        public static readonly Vector2 SlidePlayerSize = new Vector2(0.6f, 0.7f);
        public static readonly Vector2 PlayerSize = new Vector2(0.6f, 1.7f);

        #endregion

        #region Rythm related consts

        /// <summary>
        /// Steps up once every four levels through integer division on uint: levels 1 to 4 give
        /// 0.225, levels 5 to 8 give 0.2475, levels 9 to 12 give 0.27.
        /// </summary>
        public static float MaxRythmLossSpeed(uint level)
        {
            return 0.225f + 0.0225f * ((level - 1) / 4);
        }

        /// <summary>
        /// Same four-level stepping as MaxRythmLossSpeed: levels 1 to 4 give 0.1, levels 5 to 8
        /// give 0.11.
        /// </summary>
        public static float MinRythmLossSpeed(uint level)
        {
            return 0.1f + 0.01f * ((level - 1) / 4);
        }

        #endregion

        /// <summary>
        /// Bonus.GetHeight returns HighBonusHeight when the High flag is set and LowBonusHeight
        /// otherwise; PowerUpHeight has the same value as HighBonusHeight.
        /// </summary>
        public const float PowerUpHeight = 2.0f;
        public const float HighBonusHeight = 2.0f;
        public const float LowBonusHeight = 0.5f;

        #region Jump consts

        public const uint JumpTime = 650;
        public const uint DoubleJumpChanceTime = 450;
        public const uint DoubleJumpTime = 800;
        public const float JumpHeight = 0.85f;
        public const float DoubleJumpHeight = 1.85f;

        #endregion

        #region Duck consts

        public const uint DuckTime = 600;

        #endregion

        #region Slide consts

        public const uint SlideTime = 800;

        #endregion

        #region Level consts

        public const float ShurikenRange = 12.0f;

        /// <summary>
        /// The level functions below take int and grow linearly from level 0; here level 0 gives
        /// 1.0 and level 5 gives 2.0, and RythmLength uses the same formula.
        /// </summary>
        public static float FocusLength(int level)
        {
            return 1 + 0.2f * level;
        }

        public static float RythmLength(int level)
        {
            return 1 + 0.2f * level;
        }

        /// <summary>
        /// Level 0 gives 0.025 and each level adds a quarter of that, so level 4 doubles it to
        /// 0.05.
        /// </summary>
        public static float FocusRecovery(int level)
        {
            return 0.025f + level * 0.00625f;
        }

        /// <summary>
        /// Level 0 gives 0.03, level 6 gives 0.06.
        /// </summary>
        public static float RythmRecovery(int level)
        {
            return 0.03f + 0.005f * level;
        }

        /// <summary>
        /// Level 3 gives 50000 + 30000 = 80000.
        /// </summary>
        public static int ExtraScoreBonus(int level)
        {
            return 50000 + 10000 * level;
        }

        /// <summary>
        /// Level 0 gives 6000 and level 2 gives 8000; PerfectRythmDuration and
        /// ExtraMultiplierDuration share one formula with each other.
        /// </summary>
        public static int InvincibilityDuration(int level)
        {
            return 6000 + 1000 * level;
        }

        public static int PerfectRythmDuration(int level)
        {
            return 15000 + 2000 * level;
        }

        /// <summary>
        /// Level 4 gives 20000 + 10000 = 30000.
        /// </summary>
        public static int RecoverConcentrationDuration(int level)
        {
            return 20000 + 2500 * level;
        }

        public static int ExtraMultiplierDuration(int level)
        {
            return 15000 + 2000 * level;
        }

        /// <summary>
        /// The whole sum is divided by 20: level 0 gives 0.05, level 10 gives 0.1.
        /// </summary>
        public static float MagicRecovery(int level)
        {
            return (1 + 0.1f * level) / 20;
        }

        /// <summary>
        /// Level 6 gives 0.1 + 0.3 = 0.4.
        /// </summary>
        public static float ComboRate(int level)
        {
            return 0.1f + 0.05f * level;
        }

        /// <summary>
        /// Money keeps the same 3 to 1 ratio as the default SpecialBonus and StandardBonus scores.
        /// </summary>
        public static int BonusMoney(bool isSpecial)
        {
            return (isSpecial) ? 3 : 1;
        }

        public const int CrashInvincibilityDuration = 1500;

        #endregion

        public const float InitialPlayerSpeed = 5.0f;

        /// <summary>
        /// One unit faster per level: level 1 gives 5, level 4 gives 8. With uint, level 0 wraps
        /// round to 4.
        /// </summary>
        public static float PlayerSpeed(uint level)
        {
            return 5 + (level - 1);
        }

        public static float SlowdownTimescale(uint level)
        {
            // The divisor grows by 0.2 per level above 1: level 1 gives 0.25, level 6 gives 0.25 /
            // 2 = 0.125.
            return 0.25f / (1 + 0.2f * (level - 1));
        }

        /// <summary>
        /// FloatingLog, TallLog and any type without a case give 0, so a new enum member gets 0
        /// until a case is added.
        /// </summary>
        public static float HazardHeight(Hazard.HazardTypes type)
        {
            switch (type)
            {
                case Hazard.HazardTypes.HighWood: return 1.75f;
                case Hazard.HazardTypes.Wall: return 1.0f;
                case Hazard.HazardTypes.StrongWall: return 1.0f;
                case Hazard.HazardTypes.FloatingLog: return 0;
                case Hazard.HazardTypes.TallLog: return 0;
                case Hazard.HazardTypes.LowWood: return 1.45f;
                case Hazard.HazardTypes.NoJump: return 2.5f;
                default: return 0;
            }
        }

        /// <summary>
        /// GeneratorUtils.GenerateHazard steps by the X component: Wall, 0.5 wide, packs four walls
        /// into 2 units. Types without a case fall back to 1.0 by 0.5.
        /// </summary>
        public static Vector2 HazardSize(Hazard.HazardTypes type)
        {
            switch (type)
            {
                case Hazard.HazardTypes.HighWood: return new Vector2(1.0f, 1.0f);
                case Hazard.HazardTypes.Wall: return new Vector2(0.5f, 2.0f);
                case Hazard.HazardTypes.StrongWall: return new Vector2(0.5f, 2.0f);
                case Hazard.HazardTypes.FloatingLog: return new Vector2(0.75f, 0.5f);
                case Hazard.HazardTypes.TallLog: return new Vector2(1.0f, 1.75f);
                case Hazard.HazardTypes.LowWood: return new Vector2(1.0f, 1.0f);
                case Hazard.HazardTypes.NoJump: return new Vector2(1.5f, 1.0f);
                default: return new Vector2(1.0f, 0.5f);
            }
        }

        /// <summary>
        /// Only Wall and StrongWall have a strength; every other type gives 0.
        /// </summary>
        public static int WallStrength(Hazard.HazardTypes hazardType)
        {
            switch (hazardType)
            {
                case Hazard.HazardTypes.Wall: return 1;
                case Hazard.HazardTypes.StrongWall: return 20;
                default: return 0;
            }
        }

        /// <summary>
        /// Every ShopUpgrade price function below repeats this table: 1000 × (currentLevel + 1) for
        /// levels 0 to 5, so the upgrade from level 2 costs 3000. Negative values and values above
        /// 5 give 0. Each table is a separate switch, so changing one leaves the other six as they
        /// are.
        /// </summary>
        public static int ShopUpgradeComboLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradeFocusLengthLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradeFocusRecoveryLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradeMagicRecoveryLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradePowerUpsEffectLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradeRythmLengthLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }

        public static int ShopUpgradeRythmRecoveryLevelPrice(int currentLevel)
        {
            switch (currentLevel)
            {
                case 0: return 1000;
                case 1: return 2000;
                case 2: return 3000;
                case 3: return 4000;
                case 4: return 5000;
                case 5: return 6000;
                default: return 0;
            }
        }
    }
}

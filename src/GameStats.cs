/*
 * Defines the string keys for gameplay statistics such as play time, distances, games played, hit
 * counts, pickups and button presses. Because they are const strings, their values are inlined
 * wherever they are used.
 */
namespace AvatarNinja2
{
    static class GameStats
    {
        public const string PlayTime = "play_time";
        public const string TotalDistance = "total_distance";
        public const string GamesPlayed = "games_played";
        public const string TotalScore = "total_score";
        public const string FurthestDistance = "furthest_distance";
        public const string MaxLevel = "max_level";
        public const string ShurikensThrown = "shurikens_thrown";
        public const string CoinsCollected = "coins_collected";
        public const string HazardHits = "hazard_hits";
        public const string WallHits = "wall_hits";
        public const string LogHits = "log_hits";
        public const string SpikeHits = "spike_hits";
        /// <summary>
        /// The key text is "powerups_picked", not a spelling of the constant name, so anything that
        /// reads or writes this statistic by its string must use exactly that value.
        /// </summary>
        public const string PowerUpsPickedUp = "powerups_picked";
        public const string SpellsUsed = "spells_used";
        public const string ButtonPresses = "button_presses";
    }
}

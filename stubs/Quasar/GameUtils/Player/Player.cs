// Stand-in for the engine's profile helpers (Quasar.GameUtils.Player): one local profile on pad One, not on Live; presence is kept.
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Game;

namespace Quasar.GameUtils.Player
{
    public static class Player
    {
        internal static GamerPresenceMode Presence { get; private set; }

        public static void SetPresence(GamerPresenceMode mode) { Presence = mode; }

        /// <summary>"Player1" for the local profile on pad One; other pads have no profile and get the pad's name.</summary>
        public static string GetPlayerName(this PlayerIndex index)
        {
            return IsSignedIn(index) ? "Player1" : index.ToString();
        }

        public static bool IsSignedIn(PlayerIndex index) { return index == PlayerIndex.One; }
    }
}

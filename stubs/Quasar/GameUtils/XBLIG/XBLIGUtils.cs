// Stand-in for the engine's Live/marketplace helpers (Quasar.GameUtils.XBLIG): not signed in to Live, buying leaves the game unpaid, nothing is sent.
using Microsoft.Xna.Framework;

namespace Quasar.GameUtils.XBLIG
{
    public static class XBLIGUtils
    {
        public static void TryBuy(PlayerIndex player, Quasar.GUI.Layout layout) { }

        public static void SendToFriends(PlayerIndex player, string message) { }

        public static bool IsSignedInToLive(PlayerIndex player) { return false; }
    }
}

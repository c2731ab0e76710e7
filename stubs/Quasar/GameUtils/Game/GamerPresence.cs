// Stand-in for the engine's presence modes (Quasar.GameUtils.Game): plain enums.
namespace Quasar.GameUtils.Game
{
    public enum GamerPresenceMode { InShop, PreferencesMenu, Shop }

    // The game casts these to GamerPresenceMode; their values are kept apart from its members.
    public enum GamerPresencePlayModes { InMenus = 100, Loading }
}

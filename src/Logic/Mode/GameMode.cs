/*
 * Lists the game modes; ArcadeSolo carries a string-table attribute for its display name.
 */
using Quasar.Global.Attributes;

namespace AvatarNinja2.Logic.Mode
{
    enum GameMode
    {
        [StringTable("GAMES","GameMode_ArcadeSolo")]
        ArcadeSolo
    }
}

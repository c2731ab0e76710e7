/*
 * Arcade game configuration that takes a game mode and supplies ArcadePersistentGameData, built
 * with this config, as each game's persistent data.
 */
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Sections;
using Quasar.Global;

namespace AvatarNinja2.Logic.Mode.Arcade
{
    abstract class ArcadeGameConfig : BaseGameConfig
    {
        protected ArcadeGameConfig(GameMode gameMode)
            : base(gameMode)
        {
        }

        public override PersistentGameData SetupPersistentData()
        {
            return new ArcadePersistentGameData(this);
        }
    }
}

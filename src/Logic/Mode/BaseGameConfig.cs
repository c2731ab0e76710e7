/*
 * Base configuration for the game's modes: it passes the mode to the library GameConfig as an int
 * and reads it back, typed as the GameMode enum.
 */
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Quasar;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Sections;
using Quasar.Global;


namespace AvatarNinja2.Logic.Mode
{
    abstract class BaseGameConfig : GameConfig
    {
        new public GameMode GameMode
        {
            get
            {
                return (GameMode)base.GameMode;
            }
        }

        protected BaseGameConfig(GameMode gameMode)
            : base((int)gameMode)
        {
            
        }

    }
}

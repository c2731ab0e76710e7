using System;
using Microsoft.Xna.Framework;

using Quasar;
using Quasar.Global;
using Quasar.ContentPipeline;
using Quasar.GameUtils.XBLIG.Avatar;

using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Items.Game
{
    /// <summary>
    /// The runner's avatar: its owner's avatar when signed in, else a fetched one. The animation
    /// follows the player's state: jump, double jump, duck, slide, a short crash, death, and the
    /// run again once landed or standing.
    /// </summary>
    internal class AvatarItem : RenderItem
    {
        /// <summary>
        /// How long the crash animation is kept after a crash, in stage time.
        /// </summary>
        private const long CRASH_TIME = 600;

        private Avatar avatar;
        private Stage stage;
        private string animation;

        public AvatarItem(Stage stage)
        {
            this.stage = stage;
            PlayerIndex owner = stage.Player.Owner;
            this.avatar = new Avatar(Quasar.GameUtils.Player.Player.IsSignedIn(owner) ? AvatarUtils.GetAvatarDescription(owner) : AvatarDescriptionManager.FetchDescription());
            avatar.Timer = stage.Timer;
            this.addMesh(avatar);

            // A quarter turn about the vertical axis so the animations point along X.
            this.Transform.Rotation = Quaternion.CreateFromYawPitchRoll((float)-Math.PI / 2, 0, 0);

            SetAnimation("Run");
        }

        /// <summary>
        /// Starts the named animation unless it is already playing; only the run and the duck
        /// loop.
        /// </summary>
        private void SetAnimation(string name)
        {
            if (animation == name)
                return;

            animation = name;
            avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/" + name), name == "Run" || name == "Duck");
        }

        protected override void DoUpdate()
        {
            Player player = stage.Player;

            if (player.IsDead)
                SetAnimation("Die");
            else if (stage.Timer.TimeSince(player.LastCrash) < CRASH_TIME)
                SetAnimation("Crash");
            else
            {
                switch (player.State)
                {
                    case Player.PlayerState.Jumping: SetAnimation("Jump"); break;
                    case Player.PlayerState.DoubleJump: SetAnimation("DoubleJump"); break;
                    case Player.PlayerState.Ducking: SetAnimation("Duck"); break;
                    case Player.PlayerState.Sliding: SetAnimation("Slide"); break;
                    default: SetAnimation("Run"); break;
                }
            }

            if (!stage.IsPaused)
                avatar.Update();

            base.DoUpdate();
        }

        public override void Dispose()
        {
            if (avatar != null)
            {
                avatar.Dispose();
                avatar = null;
            }
            stage = null;
            base.Dispose();
        }
    }
}

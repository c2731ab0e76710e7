/*
 * A passer-by avatar that appears every so often and runs beside the player. It starts hidden,
 * with a random description and the run animation, and it uses the stage timer. Each update checks
 * whether the timer has reached nextAppearance. If so, Appear places the avatar ahead of the
 * player and lets it move more slowly, so the player overtakes it. Once the player is far enough
 * past, Disappear returns the description, fetches another and schedules the next appearance. A
 * child item draws a blob shadow that follows the avatar.
 */
using System;
using Microsoft.Xna.Framework;

using Quasar;
using Quasar.Global;
using Quasar.Meshes;
using Quasar.Elements;
using Quasar.ContentPipeline;
using Quasar.GameUtils.XBLIG.Avatar;

using AvatarNinja2.Logic.Stage;

namespace AvatarNinja2.Items.Game
{
    internal class RandomAvatar : RenderItem
    {
        private Avatar avatar;

        private long nextAppearance;

        private Stage stage;

        private float speed;
        private float translationX;

        private InstancedMesh shadowMesh;

        public RandomAvatar(Stage stage)
        {
            this.stage = stage;
            // Random.Next excludes its upper bound, so the first appearance comes 30000 to 59999
            // timer units after construction.
            this.nextAppearance = stage.Timer.TotalTime + GameMath.Random.Next(30000, 60000);
            this.avatar = new Avatar(AvatarDescriptionManager.FetchDescription());
            avatar.StartAnimation(Engine.ContentManager.Load<AvatarColladaAnimation>("Animations/Run"), true, 0, true, false);

            avatar.Timer = stage.Timer;

            this.addMesh(avatar);

            this.Visible = false;

            // A yaw of -π/2 turns the model a quarter turn about the vertical axis.
            this.Transform.Rotation = Quaternion.CreateFromYawPitchRoll((float)-Math.PI / 2, 0, 0);

            RenderItem shadow = new RenderItem();
            // The shadow ignores the parent's transform. It is placed by the instance that
            // DoUpdate adds each frame using this item's Transform.
            shadow.Transform.IgnoreParent = true;
            shadow.setLayer("Shadow");

            this.addChild(shadow);

            shadowMesh = new InstancedMesh("blobShadow");
            shadowMesh.Shader = Quasar.Shaders.ShaderManager.Shaders["Shadow"];

            shadowMesh.FirstMaterial.SetForcedAlpha(true);

            shadow.addMesh(shadowMesh);
        }

        private void Appear()
        {
            // Example: a player at X = 100 with speed 8 puts the avatar at 110 with speed 4.5. If
            // the player keeps that speed, the 14-unit swing (10 ahead to 4 behind) closes at 3.5
            // units per second, so the avatar stays visible for about 4 seconds.
            this.translationX = stage.Player.WorldPosition.X + 10.0f;
            this.speed = stage.Player.Speed.X - 3.5f;

            this.Visible = true;
        }

        private void Disappear()
        {
            // Hands the current description back to the manager before fetching the next one, so a
            // later appearance can use a different avatar.
            AvatarDescriptionManager.InsertDescription(avatar.Description);
            avatar.ChangeDescription(AvatarDescriptionManager.FetchDescription());

            nextAppearance = stage.Timer.TotalTime + GameMath.Random.Next(30000, 60000);


            this.Visible = false;

        }

        protected override void DoUpdate()
        {
            if (!Visible)
            {
                if (stage.Timer.TotalTime >= nextAppearance)
                {
                    // Appear sets Visible, so the block below also runs in this same frame and
                    // positions the avatar at once.
                    Appear();
                }
            }

            if (Visible)
            {
                // Movement and animation advance only in a playable state, so a pause freezes the
                // avatar while its last position is still applied.
                if (stage.IsInPlayableState)
                    translationX += stage.Timer.LastIntervalSeconds * speed;

                this.Transform.Translation = new Vector3(translationX, 0, 2);

                if (stage.IsInPlayableState)
                    avatar.Update();

                // Hides the avatar once the player is more than 4 units ahead of it.
                if (stage.Player.WorldPosition.X > translationX + 4.0f)
                {
                    Disappear();
                }
            }

            // The single shadow instance is rebuilt every frame, including frames where the avatar
            // is hidden.
            shadowMesh.ClearInstances();
            shadowMesh.AddInstance(Transform, false);
            shadowMesh.UpdateData();

            base.DoUpdate();
        }
    }
}

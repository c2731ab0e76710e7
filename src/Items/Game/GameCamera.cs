/*
 * Runs a follow camera for the stage. Each update it looks for an unreleased strong-wall hazard
 * just ahead of the player and moves the stage's time scale toward a slowdown value through
 * GameMath.Damping. It then places the eye and the focus point relative to the player, with the
 * eye offset tied to the time scale. After a crash it adds a short shake to the focus point. The
 * camera both reads and writes stage.TimeScale.
 */
using System;
using Microsoft.Xna.Framework;
using Quasar.Elements;
using Quasar.Global;
using Quasar.Audios;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Items.Game
{

    class GameCamera : Camera
    {
        AvatarNinja2.Logic.Stage.Stage stage;

        /// <summary>
        /// The level at which the zoom sound last played. The sound therefore starts once per level
        /// change, not on every frame the wall stays in range.
        /// </summary>
        uint lastTreeLevel = 0;

        SimpleAudio zoomAudio;

        public void SetViewportSize(float aspectRatio)
        {
            float fov = (float)Math.PI / 6.0f;
            // The vertical field of view is π/6 (30°). The aspect ratio has a floor of 1.5, so a
            // 4:3 display (about 1.33) is projected as if it were 1.5 wide.
            projection = Matrix.CreatePerspectiveFieldOfView(fov, Math.Max(aspectRatio, 1.5f), 0.1f, 10000f);
        }

        public GameCamera(AvatarNinja2.Logic.Stage.Stage stage)
        {
            this.stage = stage;
            SetViewportSize(Engine.AspectRatio);
            zoomAudio = new SimpleAudio(SoundEffectManager.SoundEffects["Zoom"]);
        }

        float targetHeight;
        protected override void DoUpdate()
        {
            float timescale = 1f;
            foreach (Hazard hazard in stage.Hazards)
            {
                // A wall counts only when its X lies in the range from the player's X to the
                // player's X plus 7.5. Several matching walls all produce the same slowdown value.
                if (hazard.HazardType == Hazard.HazardTypes.StrongWall && !hazard.Released && hazard.Position.X >= stage.Player.Position.X && hazard.Position.X <= stage.Player.Position.X + 7.5f)
                {
                    timescale = GameGlobals.SlowdownTimescale(stage.HazardsManager.CurrentLevel);
                    if (stage.HazardsManager.CurrentLevel != lastTreeLevel)
                    {
                        lastTreeLevel = stage.HazardsManager.CurrentLevel;
                        zoomAudio.Start();
                    }
                }
            }

            // The target stays 1 unless a qualifying wall was found above.
            stage.TimeScale = GameMath.Damping(stage.TimeScale, timescale, 0.8f);

            Vector3 focusPosition = stage.Player.WorldPosition;
            targetHeight = GameMath.Damping(targetHeight, focusPosition.Y, 0.9f);
                
            // Zeroing Y means the height comes only from the damped targetHeight.
            focusPosition *= new Vector3(1, 0, 1);
            focusPosition += new Vector3(4.25f, targetHeight + 0.5f, -5f);
            
            // The eye offset shrinks as TimeScale drops. At 1 the offset is (-5, 4, 20); at 0.5 it
            // is (-6, 3.5, 18), which moves the camera closer.
            Vector3 eyePosition = focusPosition + new Vector3(-5f + (stage.TimeScale - 1) * 2f, 4f + (stage.TimeScale - 1) * 1f, 20f + (stage.TimeScale - 1) * 4f);

            if (stage.IsInPlayableState)
            {
                // The shake lasts 500 timer units after LastCrash and fades linearly: with 250
                // left, the amplitude is ±0.25. The eye is already fixed here, so only the focus
                // jitters.
                long shakeTimeLeft = stage.Player.LastCrash + 500 - stage.Timer.TotalTime;
                if (shakeTimeLeft > 0)
                {
                    focusPosition += GameMath.RandomVector3(-0.5f, 0.5f) * (float)shakeTimeLeft / 500f;
                }
            }

            cameraTransform.Matrix = Matrix.CreateLookAt(eyePosition, focusPosition, Vector3.Up);

            base.DoUpdate();
        }

        public override void Dispose()
        {
            if (zoomAudio != null)
            {
                zoomAudio.Dispose();
                zoomAudio = null;
            }
            base.Dispose();
        }
    }
}

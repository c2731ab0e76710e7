/*
 * Shows the pre-race countdown as a splat of text with a matching voice clip, then a "GO" splat
 * when the stage starts. The constructor builds the splat child and the four clips and subscribes
 * to the stage's start event. While the stage is Starting, each update turns the remaining
 * countdown time into a whole-second count and splats it only when that count changes. The start
 * event plays clip 0 with the GO text. Dispose unsubscribes from the stage and releases the clips.
 */
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Textures;
using Quasar.GameUtils.Items;
using AvatarNinja2.Logic.Stage;
using Quasar.Audios;
using Quasar.GameUtils.Template;
using Quasar.Language;

namespace AvatarNinja2.Items.Game.HUD
{
    class CountdownItem : RenderItem
    {
        private Stage stage;
        private SplatItem splatItem;
        private SimpleAudio[] countdownAudios;

        /// <summary>
        /// Starts at a value the countdown never produces from a non-negative time, so the first
        /// Starting update always splats.
        /// </summary>
        private int lastSecondsLeft = -2;
        
        public CountdownItem(Stage stage)
            : base()
        {
            splatItem = new SplatItem(new Vector2(256, 256), GameTemplate.TitleFont, TextureManager.Textures["HUD/Countdown_Splat"]);
            splatItem.Duration = 1000;
            addChild(splatItem);

            // Index 0 is the GO clip and indexes 1 to 3 match the spoken counts.
            countdownAudios = new SimpleAudio[4];
            countdownAudios[0] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown0"]);
            countdownAudios[1] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown1"]);
            countdownAudios[2] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown2"]);
            countdownAudios[3] = new SimpleAudio(SoundEffectManager.SoundEffects["Countdown3"]);

            // Removed again in Dispose so that the stage stops calling into this item once it is
            // torn down.
            stage.OnStageStart += OnStageStart;
            this.stage = stage;
        }

        private void OnStageStart(Stage stage)
        {
            countdownAudios[0].Start();

            splatItem.Text = LanguageManager.Texts["GO"];
            splatItem.DoSplat();
        }

        protected override void DoUpdate()
        {
            if (stage.StageState == StageState.Starting)
            {
                long timeInMs = stage.CountdownTimeLeft;
                // Rounds up to the displayed second: 2500 ms gives 3, 999 ms gives 1 and 0 ms
                // still gives 1, so the text never shows 0 before GO.
                int secondsLeft = (int)(timeInMs / 1000) + 1;

                // The count changes about once per second, so the splat and the sound fire once
                // per second and not on every frame.
                if (secondsLeft != lastSecondsLeft)
                {
                    splatItem.Text = secondsLeft.ToString();
                    splatItem.DoSplat();

                    lastSecondsLeft = secondsLeft;

                    // Only counts 1 to 3 have a clip; a count of 4 or more still splats its number
                    // but plays no sound.
                    if (lastSecondsLeft < countdownAudios.Length)
                        countdownAudios[lastSecondsLeft].Start();
                }
            }

            base.DoUpdate();
        }

        public override void Dispose()
        {
            if (stage != null)
            {
                // Drops the handler before the reference is cleared, so a second Dispose skips
                // this block.
                stage.OnStageStart -= OnStageStart;
                stage = null;
            }

            if (countdownAudios != null)
            {
                for (int i = 0; i < countdownAudios.Length; ++i)
                    countdownAudios[i].Dispose();

                countdownAudios = null;
            }

            base.Dispose();
        }
    }
}

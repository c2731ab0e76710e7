/*
 * Shows the arcade game-over screen: a title splat, then, after a fixed wait, a chart of elapsed
 * time, highest level, money, world ranking and score with a button prompt. The constructor builds
 * all meshes once, pairing left-aligned labels at x -275 with right-aligned values at x 275 on
 * shared rows. Show fills the values from the current game and restarts the timing. DoUpdate
 * switches between the pop-in node and the chart, and once the wait is over it turns menu input
 * into OnConfirm actions. The world ranking row exists only if the mode is ArcadeSolo at
 * construction.
 */
using System;
using System.Linq;
using Quasar.Audios;
using Quasar;
using Quasar.Meshes.Text;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Microsoft.Xna.Framework;
using AvatarNinja2.Logic.Stage;
using Quasar.Textures;
using Microsoft.Xna.Framework.Input;
using Quasar.GameUtils.Template;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.GameUtils.Items;
using Microsoft.Xna.Framework.Graphics;
using Quasar.GameUtils.Meshes;
using Quasar.Meshes;
using Quasar.GameUtils.Logic.Mode;
using Quasar.Language;
using AvatarNinja2.Scores;
using AvatarNinja2.Logic.Mode;
using AvatarNinja2.Logic.Mode.Arcade;
using Quasar.GameUtils.Scores;
using AvatarNinja2.Scenes;
using Quasar.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input.Touch;

namespace AvatarNinja2.Items.Game.HUD
{
    class ArcadeResultsNode : Element
    {
        TextMesh score;
        TextMesh elapsedTime;
        TextMesh maxLevel;
        TextMesh totalMoney;
        TextMesh worldRanking;
        TextMesh buttonsText;

        SimpleAudio gameOverAudio;

        Stage stage;
        /// <summary>
        /// Visible during the first 4000 ms after Show and hidden once the chart appears.
        /// </summary>
        Element finishPlaceNode;

        SplatItem gameOverSplat;
        RenderItem scoreChartItem;
        TextMesh finishPlace;

        public ArcadeResultsNode(Stage stage)
        {
            this.stage = stage;

            gameOverSplat = new SplatItem(
                new Vector2(512, 128),
                GameTemplate.TitleFont,
                TextureManager.Textures["HUD/Menu_SelectedItem"]);
            gameOverSplat.Text = "GAME_OVER_TITLE".Translate();
            gameOverSplat.DoSplat();
            addChild(gameOverSplat);

            finishPlaceNode = new Element();
            finishPlace = new TextMesh(GameTemplate.TitleFont, new TextDrawProperties(1, Vector2.Zero, HorizontalAlignment.Center), 40);
            finishPlace.Diffuse = GameTemplate.TitleColor;
            finishPlaceNode.Transform.Translation = new Vector3(0, 0, 0);
            finishPlaceNode.addChild(new RenderItem(finishPlace));
            addChild(finishPlaceNode);

            scoreChartItem = new RenderItem();

            HUDRectangle scoreChartRectangle = new HUDRectangle(new Vector2(600, 400));
            scoreChartItem.addMesh(scoreChartRectangle);

            TextMesh title = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 165), HorizontalAlignment.Left), 40);
            title.Text = "ELAPSED_TIME".Translate();
            scoreChartItem.addMesh(title);

            title = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 115), HorizontalAlignment.Left), 40);
            title.Text = "MAX_LEVEL".Translate();
            scoreChartItem.addMesh(title);

            title = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 65), HorizontalAlignment.Left), 40);
            title.Text = "TOTAL_MONEY".Translate();
            scoreChartItem.addMesh(title);

            // The mode is read once here, so the ranking label and value exist only if the game
            // was in ArcadeSolo when this node was built. Show tests worldRanking for null for the
            // same reason.
            if ((GameMode)GameManager.GameMode == GameMode.ArcadeSolo)
            {
                title = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, 15), HorizontalAlignment.Left), 40);
                title.Text = "WORLD_RANKING".Translate();
                scoreChartItem.addMesh(title);
            }

            // Rows step 50 units from 165 down to 15, and the score row sits lower at -85 whether
            // or not the ranking row exists.
            title = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(-275, -85), HorizontalAlignment.Left), 40);
            title.Text = "SCORE".Translate();
            title.Diffuse = GameTemplate.DialogTitleColor;
            scoreChartItem.addMesh(title);




            elapsedTime = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 165), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(elapsedTime);

            maxLevel = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 115), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(maxLevel);

            totalMoney = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 65), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(totalMoney);

            if ((GameMode)GameManager.GameMode == GameMode.ArcadeSolo)
            {
                worldRanking = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, 15), HorizontalAlignment.Right), 40);
                scoreChartItem.addMesh(worldRanking);
            }

            score = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, -85), HorizontalAlignment.Right), 50);
            score.Diffuse = GameTemplate.DialogTitleColor;
            scoreChartItem.addMesh(score);

            buttonsText = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1, new Vector2(275, -150), HorizontalAlignment.Right), 40);
            scoreChartItem.addMesh(buttonsText);

            scoreChartItem.Transform.Translation = new Vector3(0f, 0f, 0);

            addChild(scoreChartItem);

            // The chart stays hidden until DoUpdate finds the wait over.
            scoreChartItem.Visible = false;


            gameOverAudio = new SimpleAudio(SoundEffectManager.SoundEffects["GameOver"]);

        }

        /// <summary>
        /// Default-timer time of the last Show call, from which DoUpdate measures the pop-in and
        /// the wait. Before Show runs it is 0, so a visible node treats the wait as already passed.
        /// </summary>
        long showTime = 0;
        public void Show()
        {
            showTime = Timer.DefaultTimer.TotalTime;
            gameOverAudio.Start();

            // The splat text is set and DoSplat called again on every showing, not only in the
            // constructor.
            gameOverSplat.Text = "GAME_OVER_TITLE".Translate();
            gameOverSplat.DoSplat();

            // Any current game that is not an ArcadeGameData makes this cast throw
            // InvalidCastException.
            var gameData = (ArcadeGameData)GameManager.CurrentGame;

            score.Text = GameMath.LongToString(gameData.Score.CurrentScore, "#,0");

            // Dividing by 1000 gives whole seconds, clamped at 0. For 75 seconds the format
            // receives minutes 1 and seconds 15, giving 01:15 with the untranslated pattern.
            long time = stage.Timer.TotalTime / 1000;
            time = Math.Max(0, time);

            elapsedTime.Text = string.Format("{0:00}:{1:00}".Translate(), time / 60, time % 60);
            maxLevel.Text = GameMath.UIntToString(gameData.Stage.HazardsManager.CurrentLevel);

            totalMoney.Text = GameMath.IntToString(ShopManager.Instance.Money, "#,0");


            if (worldRanking != null)
            {
                // In trial mode the ranking query is skipped and a translated notice is shown
                // instead.
                if (Guide.IsTrialMode)
                {
                    worldRanking.Text = "TRIAL_MODE".Translate();
                }
                else
                {
                    // Adding 1 turns the returned position into the displayed rank, so a returned
                    // 0 shows as 1 followed by OrdinalFor's suffix.
                    int ranking = GameP2PScoreManager.Instance.ScoreOrganizer.PositionForScore(gameData.Score.CurrentScore, ScorePeriod.Global) + 1;
                    worldRanking.Text = GameMath.IntToString(ranking, "#,0") + GameMath.OrdinalFor(ranking);
                }
            }

            // The prompt text must list the same buttons DoUpdate reacts to; the share action is
            // only handled in Normal mode, as is the shop action.
            if ((GameMode)GameManager.GameMode == GameMode.ArcadeSolo)
            {
                buttonsText.Text = string.Format("{0} {1}  {2} {3}  {4} {5}  {6} {7}",
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A), "RETRY".Translate(),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.B), "EXIT".Translate(),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.X), "SHOP".Translate(),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.Y), "NOTIFY_FRIENDS_SHORT".Translate());
            }
            else
            {
                // Outside ArcadeSolo only retry and exit are listed.
                buttonsText.Text = string.Format("{0} {1}   {2} {3}",
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A), "RETRY".Translate(),
                    ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.B), "EXIT".Translate());
            }
        }

        protected override void DoUpdate()
        {
            if (Visible)
            {
                long time = Timer.DefaultTimer.TotalTime;

                // Milliseconds after Show before the chart, prompt and input take over from the
                // pop-in node.
                uint wait = 4000;
                if (time - showTime > wait)
                {
                    scoreChartItem.Visible = true;
                    finishPlaceNode.Visible = false;
                }
                else
                {
                    scoreChartItem.Visible = false;
                    finishPlaceNode.Visible = true;


                    if (time - showTime > 125)
                    {
                        finishPlaceNode.Transform.Scale = Vector3.One;
                    }
                    else
                    {
                        // During the first 125 ms the scale is interpolated between 2 and 1 with a
                        // fraction running from 0 to 1, which is 0.5 at 62.5 ms; after that the
                        // scale is fixed at 1.
                        finishPlaceNode.Transform.Scale = new Vector3(GameMath.Interpolate(2, 1, (time - showTime) / 125f));
                    }
                }



                // This reads the timer again instead of reusing time, but it tests the same 4000
                // ms threshold, so the prompt and input turn on with the chart.
                if (Timer.DefaultTimer.TotalTime > showTime + wait)
                {
                    buttonsText.Diffuse = Vector3.One;
                    buttonsText.Alpha = 1;
                    // Without an OnConfirm handler no input is read here, not even the score
                    // notification.
                    if (OnConfirm != null)
                    {
                        // These checks are independent, so several actions can be raised in one
                        // update if several inputs report true.
                        if (InputManager.MenuCancel())
                            OnConfirm(HUDScene.EFinishAction.Exit);

                        if (InputManager.MenuInteract())
                            OnConfirm(HUDScene.EFinishAction.Retry);

                        // The shop action is raised only in ArcadeSolo, and the mode is re-checked
                        // every update.
                        if (InputManager.MenuSecondary() && (GameMode)GameManager.GameMode == GameMode.ArcadeSolo)
                            OnConfirm(HUDScene.EFinishAction.Shop);


                        if ((GameMode)GameManager.GameMode == GameMode.ArcadeSolo)
                        {
                            PlayerIndex index = PlayerIndex.One;
                            // index starts as PlayerIndex.One and is passed by ref. The scores are
                            // notified for whatever player it holds after the call.
                            if (InputManager.MenuTerciary(ref index))
                                GameP2PScoreManager.Instance.ScoreOrganizer.NotifyScores(index);
                        }
                    }
                }
                else
                {
                    // The prompt is fully transparent until the wait is over.
                    buttonsText.Alpha = 0;
                }
            }
            base.DoUpdate();
        }

        public delegate void FinishConfirmation(HUDScene.EFinishAction action);

        public event FinishConfirmation OnConfirm;

        public override void Dispose()
        {
            if (gameOverAudio != null)
                gameOverAudio.Dispose();

            // Nulling the field after disposing it makes any later Dispose call skip the audio.
            gameOverAudio = null;

            base.Dispose();
        }
    }
}

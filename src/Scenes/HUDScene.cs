/*
 * A 2D overlay scene drawn over a stage. Only in ArcadeSolo mode does the constructor add button
 * tips, the basic HUD, the countdown, the level-up display and the danger warning, and only in
 * that mode does ShowResults add a results node. The results node's confirmation is relayed
 * through OnFinishConfirm as Retry, Shop or Exit. The StageCamera setter writes to buttonTips,
 * which exists only when the scene was built in ArcadeSolo mode.
 */
using Microsoft.Xna.Framework;

using Quasar;
using Quasar.Global;
using Quasar.Elements;
using Quasar.Meshes;
using Quasar.Scenes;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Logic.Mode;

using AvatarNinja2.Items.Game.HUD;
using AvatarNinja2.Logic.Mode;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;

namespace AvatarNinja2.Scenes
{
    internal class HUDScene : Scene2D
    {
        public const uint GameEndLingerTime = 4000;

        #region Events


        public delegate void FinishConfirmation(EFinishAction action);
        public event FinishConfirmation OnFinishConfirm;


        #endregion

        protected Stage stage;

        private ButtonTipsItem buttonTips;

        public HUDScene(Stage stage)
        {
            this.stage = stage;


            GameMode mode = (GameMode)GameManager.GameMode;
            if (mode == GameMode.ArcadeSolo)
            {
                this.buttonTips = new ButtonTipsItem(stage);
                this.Add(buttonTips);

                // The tips get this scene's camera here, and the stage's camera later through
                // StageCamera.
                buttonTips.HUDCamera = this.Camera;

                this.Add(new BasicHUDItem(stage));
                this.Add(new CountdownItem(stage));
                this.Add(new LevelUpItem(stage));
                this.Add(new DangerWarning(stage));
            }
        }

        protected void InvokeFinishConfirm(EFinishAction action)
        {
            // With no subscribers the event is null, so a confirmation is silently dropped.
            if(this.OnFinishConfirm != null)
                this.OnFinishConfirm(action);
        }

        private void OnConfirm(EFinishAction action)
        {
            this.InvokeFinishConfirm(action);
        }

        public void ShowResults()
        {
            GameMode mode = (GameMode)GameManager.GameMode;
            if (mode == GameMode.ArcadeSolo)
            {
                ArcadeResultsNode results = new ArcadeResultsNode(stage);
               
                // The handler is attached before Show and Add, so any confirmation the node raises
                // reaches OnFinishConfirm.
                results.OnConfirm += OnConfirm;

                results.Show();
                this.Add(results);
            }
        }

        public Camera StageCamera
        {
            // buttonTips is set only in ArcadeSolo mode, so this setter needs that mode.
            set { this.buttonTips.StageCamera = value; }
        }

        public enum EFinishAction
        {
            Retry,
            Shop,
            Exit
        }
    }
}

/*
 * Runs the gameplay screen. The constructor wires stage and game events, builds the pause menu and
 * turns off saving until Dispose. InitScenes must run before InitRenderProcesses, because the
 * render setup reads stageScene, HUDScene and layoutScene; the initScenes override itself is
 * empty. Rendering draws a reflection from an inverted camera, the scene into the shared antialias
 * pass, a bloom step, and a final composite under the HUD and pause layout. MainLoop handles
 * pausing from a disconnected pad, the Start button, the Guide overlay and the trial limit, while
 * the exit and finish paths set the next section in Finish.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Quasar;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Global;
using Quasar.GameUtils;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Storage;
using Quasar.Input;
using Quasar.Render;
using Quasar.Scenes;
using Quasar.Render.Filters;
using Quasar.GameUtils.Logic.Mode;
using Quasar.Render.Sorters;
using Quasar.GameUtils.Audio;
using AvatarNinja2.Logic.Mode;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Template;
using Microsoft.Xna.Framework.Input.Touch;
using Quasar.Audios;
using AvatarNinja2.Template.Controls;
using Quasar.Language;
using Quasar.Render.Passes;
using Quasar.GameUtils.Sections;
using Quasar.GUI;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Scenes;

namespace AvatarNinja2.Sections
{
    class StageSection : GameSection
    {
        private StageScene stageScene;
        private HUDScene HUDScene;
        private Scene layoutScene;
        private Stage stage;

        private Layout pauseLayout;

        ANFinalScene finalPP;
        Group pauseGroup;
        RenderPass2D sceneRenderPass;
        RenderPass2D reflectionPass;

        public StageSection(Stage stage) : base(ExtendedGameState.Playing)
        {
            // Saving stays off while the stage runs; Dispose turns it back on.
            StorageManager.Instance.SaveEnabled = false;
            // Unsubscribed in Dispose.
            GameManager.CurrentGame.OnStageFinished += OnStageFinished;
            this.stage = stage;
            
            stage.OnLevelPassed += new Action<Stage>(stage_OnLevelPassed);
            

            pauseLayout = new Layout("Pause", LanguageExtender.Translate("PAUSE_TITLE"), ExtendedGameTemplate.Template);
            pauseGroup = new Group(pauseLayout);
            pauseGroup.SetId("MainMenuGroup");
            // Three OnResume overloads match the group-cancel, button and layout-cancel
            // signatures, and each one calls Resume.
            pauseGroup.OnCancel += OnResume;
            Quasar.GUI.Controls.GroupControls.Button resumeButton = new Quasar.GUI.Controls.GroupControls.Button(pauseLayout, pauseGroup);
            resumeButton.SetId("Resume");
            resumeButton.Text = LanguageExtender.Translate("RESUME");
            resumeButton.OnInteraction += OnResume;
            pauseGroup.addControl(resumeButton);

            Quasar.GUI.Controls.GroupControls.Button exitButton = new Quasar.GUI.Controls.GroupControls.Button(pauseLayout, pauseGroup);
            exitButton.SetId("Exit");
            exitButton.Text = LanguageExtender.Translate("EXIT");
            exitButton.OnInteraction += OnExit;
            pauseGroup.addControl(exitButton);
            
            pauseLayout.AddControl(pauseGroup);
            pauseGroup.ActiveControl = resumeButton;

            Quasar.GUI.Controls.ButtonInstructions instructions = new Quasar.GUI.Controls.ButtonInstructions(pauseLayout);
            instructions.Instructions.Add(new KeyValuePair<Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons,string>(Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons.A, LanguageExtender.Translate("OK")));
            instructions.Instructions.Add(new KeyValuePair<Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons,string>(Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons.B, LanguageExtender.Translate("BACK")));
            pauseLayout.AddControl(instructions);
            pauseLayout.OnCancel += new Func<Layout, PlayerIndex, bool>(OnResume);
            XACTJukebox.Instance.StartSonglist("Music");
            stage.OnGameFinished += new Action<Stage>(stage_OnGameFinished);
        }

        void stage_OnGameFinished(Stage obj)
        {
            XACTJukebox.Instance.Stop();
        }

        void stage_OnLevelPassed(Stage s)
        {
            // When a trial player reaches level 7, the stage pauses and shows the purchase dialog.
            // trialCausedPause blocks Resume until trial mode ends.
            if (s.HazardsManager.CurrentLevel == 7 && Guide.IsTrialMode)
            {
                InputManager.IgnoreIndices = false;
                trialCausedPause = true;
                ShowTrialDialog();
                stage.Pause();
            }
        }

        private void ShowTrialDialog()
        {
            // The message is formatted with the on-screen characters for the A and B buttons.
            pauseLayout.ShowDialog(LanguageManager.Texts["TRIAL_ENDED_TITLE"], string.Format(LanguageManager.Texts["TRIAL_ENDED_{0}_{1}"], Quasar.GUI.Controls.ButtonInstructions.ButtonToCharacter(Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons.A), Quasar.GUI.Controls.ButtonInstructions.ButtonToCharacter(Quasar.GUI.Controls.ButtonInstructions.InstructionsButtons.B)), DialogOptions.OkCancel, 1000, OnTrialModeDialog);
        }

        void OnTrialModeDialog(DialogResult result, PlayerIndex whoPressed)
        {
            if (result == DialogResult.Ok)
            {
                // Pressing Ok attempts a purchase. Any other result leaves the stage through
                // ForceExit.
                Quasar.GameUtils.XBLIG.XBLIGUtils.TryBuy(whoPressed, pauseLayout);
            }
            else
                ForceExit();
        }

        private bool OnResume(Group group, PlayerIndex whoPressed)
        {
            Resume();
            return true;
        }

        /// <summary>
        /// Set by the level-7 trial check. While it is set and the game is still in trial mode,
        /// Resume does nothing.
        /// </summary>
        bool trialCausedPause = false;
        /// <summary>
        /// Marks a pause caused by the Guide overlay, so that MainLoop resumes by itself once the
        /// Guide closes.
        /// </summary>
        bool guideCausedPause = false;

        private void Resume()
        {
            // For example, pressing Resume or cancel during the trial pause returns here without
            // resuming.
            if (trialCausedPause && Guide.IsTrialMode)
                return;
            trialCausedPause = false;
            InputManager.ClearForcedPlayerIndex();
            stage.Resume();
        }

        private bool OnResume(Layout layout, PlayerIndex whoPressed)
        {
            Resume();
            return true;
        }

        private void OnResume(Quasar.GUI.Controls.GroupControls.Button buttonPressed, PlayerIndex whoPressed)
        {
            Resume();
        }

        public override void InitSection()
        {
            base.InitSection();
        }

        /// <summary>
        /// The stage scene must be created first, because the HUD takes its GameCamera.
        /// </summary>
        public void InitScenes()
        {
            stageScene = new StageScene(stage);
            
            AddScene(stageScene);

            HUDScene = new HUDScene(stage);
            HUDScene.StageCamera = stageScene.GameCamera;
            HUDScene.OnFinishConfirm += OnFinishConfirm;
            AddScene(HUDScene, false);
            
            this.layoutScene = new LayoutScene(pauseLayout);
            this.AddScene(layoutScene, false);
        }

        public void InitRenderProcesses()
        {
            initRenderProcesses();
        }

        protected override void initScenes()
        {
        }

        protected override void initRenderProcesses()
        {
            reflectionPass = new RenderPass2D(false);
            reflectionPass.SetRenderTarget(AvatarNinja2Game.ReflectionRT, false);
            reflectionPass.MustClearDepth = true;
            // Renders stageScene from the inverted camera into ReflectionRT, skipping the
            // "Reflection" and "Shadow" layers. The result is handed back to
            // stageScene.Reflection.
            SceneRenderData reflectionData = new SceneRenderData(stageScene, stageScene.InvertedCamera);
            reflectionData.SetIgnoreLayer("Reflection");
            reflectionData.SetIgnoreLayer("Shadow");
            reflectionPass.addSource(reflectionData);
            stageScene.Reflection = reflectionPass.RenderTarget;
            AddExtraRenderProcess(new RenderProcess(reflectionPass));



            // Shares AntialiasPass with BGSection, so it is cleared and reconfigured here and
            // cleared again in Dispose.
            sceneRenderPass = AvatarNinja2Game.AntialiasPass;
            sceneRenderPass.Clear();
            sceneRenderPass.MustClearColor = true;
            sceneRenderPass.BackgroundColor = Color.White;
            sceneRenderPass.MustClearDepth = true;
            sceneRenderPass.addSource(stageScene);



            AddExtraRenderProcess(new RenderProcess(sceneRenderPass));

            // BLOOM
            BloomRenderProcess bloomRenderProcess = new BloomRenderProcess(sceneRenderPass.RenderTarget);
            bloomRenderProcess.BloomMultiplier = 1.5f;
            bloomRenderProcess.SetRenderTarget(RenderPass2D.CreateRenderTarget(), true);
            AddExtraRenderProcess(bloomRenderProcess);
            // ENDBLOOM

            finalPP = new ANFinalScene(stageScene.Camera, bloomRenderProcess.RenderTarget, stage);
            AddScene(finalPP, false);

            // The main pass draws the final composite, the HUD and the pause layout, each with
            // SimpleSorter.
            this.mainRenderPass = new RenderPass2D(false);
            MainRenderPass.addSource(finalPP, SimpleSorter.Instance);
            MainRenderPass.addSource(HUDScene, SimpleSorter.Instance);
            MainRenderPass.addSource(layoutScene, SimpleSorter.Instance);
        }

        private void OnExit(Quasar.GUI.Controls.GroupControls.Button buttonPressed, PlayerIndex whoPressed)
        {
            // Exiting takes two steps: only an Ok in this confirmation dialog leads to ForceExit.
            pauseLayout.ShowDialog(LanguageExtender.Translate("EXIT"), LanguageExtender.Translate("EXIT_STAGE_PROMPT"), DialogOptions.OkCancel, OnExitConfirm);
        }

        private void OnExitConfirm(DialogResult result, PlayerIndex whoPressed)
        {
            if (result == DialogResult.Ok)
            {
                ForceExit();
            }
        }

        /// <summary>
        /// Finishes the stage in the game manager, then routes to section 0 through Finish.
        /// </summary>
        private void ForceExit()
        {
            InputManager.ClearForcedPlayerIndex();
            GameManager.CurrentGame.FinishStage();
            Finish(HUDScene.EFinishAction.Exit);
        }

        void OnFinishConfirm(HUDScene.EFinishAction action)
        {
            Finish(action);
        }

        void OnStageFinished(GameData data)
        {
            // Music stops only for arcade game data; the results are shown for any data.
            ArcadeGameData arcadeData = data as ArcadeGameData;
            if (arcadeData != null)
            {
                XACTJukebox.Instance.Stop();
            }
            HUDScene.ShowResults();
        }

        private void Finish(HUDScene.EFinishAction action)
        {
            // Retry goes to Loading, Exit to section 0 and Shop to Shop. Any other action leaves
            // NextGameSectionId unchanged.
            if (action == HUDScene.EFinishAction.Retry)
                ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Loading;
            else if (action == HUDScene.EFinishAction.Exit)
            {
                ((BaseGame)Engine.Game).NextGameSectionId = 0;
            }
            else if (action == HUDScene.EFinishAction.Shop)
            {
                ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Shop;
            }
        }

        public override void MainLoop()
        {
            GameManager.CurrentGame.Update();
            // The HUD updates only while the stage is not paused.
            HUDScene.Enabled = !stage.IsPaused;

            switch (stage.StageState)
            {
                case StageState.Paused:
                    XACTJukebox.Instance.Volume = 0.5f;
                    // After a Guide-caused pause, closing the Guide resumes play and skips the
                    // pause menu update for that frame. Otherwise the menu updates at half music
                    // volume.
                    if (guideCausedPause && !Guide.IsVisible)
                    {
                        guideCausedPause = false;
                        Resume();
                    }
                    else
                    {
                        pauseLayout.Update();
                    }
                    // Brings the trial dialog back whenever it is closed while trial mode lasts,
                    // so dismissing it never resumes play.
                    if (trialCausedPause && Guide.IsTrialMode && !pauseLayout.IsDialogShown)
                    {
                        ShowTrialDialog();
                    }
                    break;
                default:
                    XACTJukebox.Instance.Volume = 1f;
                    PlayerIndex owner = stage.Player.Owner;

                    // There are three pause triggers. If the Guide is visible on the same frame as
                    // a Start press, guideCausedPause ends up true, because the Guide check runs
                    // last. A Start press also forces menu input to the stage owner's index.
                    if (!Gamepad.Instance(owner).Connected)
                    {
                        guideCausedPause = false;
                        stage.Pause();
                    }
                    if (InputManager.MenuStart(owner))
                    {
                        guideCausedPause = false;
                        InputManager.SetForcedPlayerIndex(owner);
                        stage.Pause();
                    }
                    if (Guide.IsVisible)
                    {
                        guideCausedPause = true;
                        stage.Pause();
                    }
                    break;
            }
            // Tints the final composite with the stage scene's current light colour, with alpha
            // fixed at 1.
            finalPP.Color = new Vector4(stageScene.CurrentLightColor, 1f);

            // The pause layout is drawn and active only while paused.
            layoutScene.Enabled = stage.IsPaused;
        }

        public override void Dispose()
        {
            StorageManager.Instance.SaveEnabled = true;
            XACTJukebox.Instance.Volume = 1;
            XACTJukebox.Instance.Stop();
            if (GameManager.CurrentGame != null)
            {
                GameManager.CurrentGame.OnStageFinished -= OnStageFinished;
            }

            if (stageScene != null)
                stageScene.Dispose();
            stageScene = null;

            if (HUDScene != null)
                HUDScene.Dispose();
            // Clears the shared antialias pass, which still pointed at the stage scene.
            AvatarNinja2Game.AntialiasPass.Clear();
            HUDScene = null;

            stage = null;
            base.Dispose();

            // The second collection reclaims objects whose finalizers ran during the wait.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}

/*
 * Loading screen that hosts a StageLoader control and a spinner scene while the next stage loads.
 * Loader events decide what happens next. An interaction hands the loaded section to the game as
 * its next section, a load error returns to the main menu, and a finished load may vibrate the
 * players' pads. Until the loaded section is handed over, this screen owns it and disposes it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Sections;
using Quasar.GameUtils.Template;
using Quasar.GameUtils.Template.Controls;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar;
using Quasar.Scenes;
using Quasar.Input;
using Quasar.Language;
using AvatarNinja2.Template;
using AvatarNinja2.Template.Controls;
using Quasar.Global;
using AvatarNinja2.Items;
using AvatarNinja2.Config;

namespace AvatarNinja2.Sections
{
    class LoadingSection : GUISection
    {
        StageLoader loader;
        Scene loadingScene;
        LoadingItem loadingItem;
        bool accepted;

        public LoadingSection()
            : base(ExtendedGameState.Loading, new Layout("", "", ExtendedGameTemplate.Template))
        {
            // While NeedsUserConfirm stays false, OnFinishLoad does nothing.
            loader = new StageLoader(Layout);
            loader.NeedsUserConfirm = false;
            loader.LoadFinished += OnFinishLoad;
            loader.OnInteraction += OnInteraction;
            loader.LoadError += OnLoadError;
            Layout.AddControl(loader);
        }

        protected override void initRenderProcesses()
        {
            base.initRenderProcesses();
            // Depends on initScenes having created loadingScene first.
            mainRenderPass.addSource(loadingScene);
            mainRenderPass.BackgroundColor = Color.Black;
            mainRenderPass.MustClearColor = true;
        }

        private void OnInteraction()
        {
            // Marks the loaded section as passed to the game, so Dispose leaves it alone.
            accepted = true;
            ((BaseGame)Engine.Game).NextGameSection = loader.LoadedSection;
        }

        private void OnLoadError()
        {
            ((BaseGame)Engine.Game).GoToMainMenu();
        }


        private void OnFinishLoad()
        {
            if (loader.NeedsUserConfirm && AvatarNinja2.Config.GameConfig.VibrationEnabled)
            {
                foreach (PlayerIndex index in GameManager.CurrentConfig.PlayerIndices)
                {
                    // Each player in the current game config gets the vibration.
                    Quasar.Input.Gamepad.Instance(index).vibrateFor(.4f, .4f, 333u);
                }
            }
        }
        
        protected override void initScenes()
        {
            // The loader only marks the load here; it runs on the loader's first update, once this
            // screen is up.
            loader.startLoading();
            loadingItem = new LoadingItem();
            loadingScene = new Scene2D();
            loadingScene.Add(loadingItem);
            AddScene(loadingScene, true);
            base.initScenes();
        }

        public override void MainLoop()
        {
            // Presence is set again on every frame while this screen runs.
            Quasar.GameUtils.Player.Player.SetPresence((Quasar.GameUtils.Game.GamerPresenceMode)GamerPresencePlayModes.Loading);
            base.MainLoop();
        }
        
        public override void Dispose()
        {
            // If the player never accepted, the loaded section was not handed over, so it is
            // disposed here. Any exception is swallowed so that base.Dispose still runs.
            if (!accepted)
            {
                try
                {
                    if (loader.LoadedSection != null)
                    {
                        loader.LoadedSection.Dispose();
                    }
                }
                catch (Exception)
                {

                }
            }
            base.Dispose();
        }
    }
}

using System;
using Microsoft.Xna.Framework;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.Input;
using Quasar.GameUtils.Logic.Mode;
using AvatarNinja2.Logic.Mode;

namespace AvatarNinja2.Template.Controls
{
    /// <summary>
    /// Loading control without an element: loads the next stage of the current game into a new
    /// game section on its first update, so the loading screen is up while it loads, then hands it
    /// over on the next update, or after A when NeedsUserConfirm is set.
    /// </summary>
    class StageLoader : InteractiveControl
    {
        public const string Type = "StageLoader";

        private bool needsUserConfirm;
        private bool loading;
        private bool loaded;
        private bool waitingConfirm;
        private Sections.StageSection loadedSection;

        public StageLoader(Layout layout)
            : base(layout)
        {
        }

        public override string ControlType
        {
            get { return Type; }
        }

        public override bool CheckClick(ClickType type, Vector2 position)
        {
            return false;
        }

        public bool NeedsUserConfirm
        {
            get { return needsUserConfirm; }
            set { needsUserConfirm = value; }
        }

        /// <summary>
        /// Null until loading has finished without error.
        /// </summary>
        public Sections.StageSection LoadedSection
        {
            get { return loadedSection; }
        }

        public event Action LoadFinished;
        public event Action OnInteraction;
        public event Action LoadError;

        /// <summary>
        /// The load itself runs on the next update.
        /// </summary>
        public void startLoading()
        {
            loading = true;
        }

        /// <summary>
        /// LoadError is raised instead of LoadFinished when loading throws.
        /// </summary>
        private void Load()
        {
            try
            {
                GameManager.CurrentGame.PrepareNextStage();
                GameManager.CurrentGame.LoadStage();
                loadedSection = new Sections.StageSection((GameManager.CurrentGame as BaseGameData).Stage);
                loadedSection.InitScenes();
                loadedSection.InitRenderProcesses();
            }
            catch (Exception)
            {
                if (LoadError != null)
                    LoadError();
                return;
            }

            if (LoadFinished != null)
                LoadFinished();

            waitingConfirm = needsUserConfirm;
            loaded = !waitingConfirm;
        }

        public override void Update()
        {
            if (loading)
            {
                loading = false;
                Load();
                return;
            }
            if (loaded)
            {
                loaded = false;
                if (OnInteraction != null)
                    OnInteraction();
            }
            PlayerIndex index = PlayerIndex.One;
            if (waitingConfirm && InputManager.MenuInteract(ref index))
            {
                waitingConfirm = false;
                if (OnInteraction != null)
                    OnInteraction();
            }
        }
    }
}

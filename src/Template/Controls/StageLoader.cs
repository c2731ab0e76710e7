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
    /// game section, then hands it over at once, or after A when NeedsUserConfirm is set.
    /// </summary>
    class StageLoader : InteractiveControl
    {
        public const string Type = "StageLoader";

        private bool needsUserConfirm;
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
        /// Loads synchronously; LoadError is raised instead of LoadFinished when loading throws.
        /// </summary>
        public void startLoading()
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
            if (!waitingConfirm && OnInteraction != null)
                OnInteraction();
        }

        public override void Update()
        {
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

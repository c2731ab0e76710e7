/*
 * A menu control of type "Controls" that never accepts clicks and, on each Update, raises OnCancel
 * when the menu cancel input is reported and a handler is attached.
 */
using System;
using Quasar;
using Microsoft.Xna.Framework;
using Quasar.Meshes.Text;
using Microsoft.Xna.Framework.Graphics;
using Quasar.GUI.Controls;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Quasar.Global;
using AvatarNinja2.Logic.Mode.Arcade;
using Quasar.GameUtils.Meshes;
using Quasar.GUI;
using Quasar.GameUtils.Template;
using Quasar.Language;
using Quasar.GameUtils.Logic.Mode;
using Quasar.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace AvatarNinja2.Template.Controls
{
    class Controls : InteractiveControl
    {
        public const string Type = "Controls";

        #region Constructors
        public Controls(Quasar.GUI.Layout layout)
            : base(layout)
        {
        }
        #endregion

        public override string ControlType
        {
            get { return Type; }
        }

        /// <summary>
        /// No click type or position ever counts as hitting this control.
        /// </summary>
        public override bool CheckClick(ClickType type, Vector2 position)
        {
            return false;
        }

        public event Action OnCancel;

        public override void Update()
        {
            // MenuCancel is polled before the handler check, so the input is read even when nobody
            // listens.
            if (InputManager.MenuCancel() && OnCancel != null)
            {
                OnCancel();
            }
            
        }

    }
}

// Stand-in for the engine's GUI template (Quasar.GameUtils.Template): fonts, colours and sounds of
// the menus, and the factory of the elements of layouts, groups, controls and dialogs.
using Microsoft.Xna.Framework;
using Quasar.Audios;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GUI.Elements;
using Quasar.Meshes.Text;

namespace Quasar.GameUtils.Template
{
    public class GameTemplate
    {
        // Hidden by the game's template ("new" there); nothing reads these.
        public static string Template;
        public static Vector3 HUDTitleColor, HUDChangedColor, HUDColor;
        public static Vector3 TitleColor = Vector3.One;
        public static Vector3 DialogTitleColor { get; set; } = Vector3.One;
        public static Vector3 DialogTitleColorDisabled { get; set; }
        public static float[] HUDRectangleMargins = new float[4];
        public static float[] HUDRectanglePatternSize = new float[2];

        protected const string interactAudioName = "MenuInteract";
        protected const string selectorAudioName = "MenuSelector";
        protected static PooledAudio interactionAudio, selectorAudio, cancelAudio, moveAudio;

        public static BitmapFont TitleFont { get { return BitmapFontManager.Fonts["Title"]; } }
        public static BitmapFont StandardFont { get { return BitmapFontManager.Fonts["Standard"]; } }
        public static PooledAudio InteractionAudio { get { return interactionAudio ?? (interactionAudio = new PooledAudio(null, 1)); } }
        public static PooledAudio SelectorAudio { get { return selectorAudio ?? (selectorAudio = new PooledAudio(null, 1)); } }

        public virtual Vector2 GetButtonSize(Button button) { return new Vector2(400, 64); }

        public virtual GroupControlElement CreateGroupControl(GroupControl control, Group group)
        {
            return new GroupControlElement(control);
        }

        public virtual DialogNode CreateDialog(Layout layout) { return new DialogNode(layout.ActiveDialog); }

        public virtual GroupNode CreateGroup(Group group)
        {
            GroupNode node = new GroupNode(group);
            foreach (GroupControl c in group.Controls) node.Add(c, CreateGroupControl(c, group));
            return node;
        }

        /// <summary>A group's or instruction bar's element; other controls have none here.</summary>
        public virtual Element CreateControl(Control control)
        {
            if (control is Group) return CreateGroup((Group)control);
            if (control is ButtonInstructions) return new ButtonInstructionsElement((ButtonInstructions)control);
            return null;
        }

        protected virtual void CreateElement(Layout layout, LayoutElement element) { }

        internal void InitElement(Layout layout, LayoutElement element) { CreateElement(layout, element); }

        protected void OnControlCancelled()
        {
            if (cancelAudio != null) cancelAudio.Start();
        }
    }

    public class GameDialogNode : DialogNode
    {
        public GameDialogNode(Dialog dialog) : base(dialog) { }
    }
}

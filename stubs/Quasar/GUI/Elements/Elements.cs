// Stand-in for the engine's GUI elements (Quasar.GUI.Elements): the element-tree nodes of layouts,
// groups, group controls and dialogs; texts are TextMeshes so the screen print shows them.
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Template;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Meshes.Text;

namespace Quasar.GUI.Elements
{
    public class LayoutElement : Element { }

    public class GroupNode : Element
    {
        public GroupNode(Group group) { group.Node = this; }

        internal void Add(GroupControl control, GroupControlElement element)
        {
            control.element = element;
            addChild(element);
        }
    }

    /// <summary>The element of one group control; its texts are marked on the screen while it has focus.</summary>
    public class GroupControlElement : Element
    {
        readonly GroupControl control;

        public GroupControlElement(GroupControl control) { this.control = control; }

        internal override bool ScreenFocused { get { return control != null && control.Focused; } }
    }

    /// <summary>A dialog's title, text and answers as text meshes.</summary>
    public class DialogNode : RenderItem
    {
        public DialogNode(Dialog dialog)
        {
            string answers = dialog.Options == DialogOptions.YesNo ? "(A) Yes   (B) No"
                : dialog.Options == DialogOptions.OkCancel ? "(A) OK   (B) Cancel" : "(A) OK";
            AddText(dialog.Title, 60, GameTemplate.DialogTitleColor);
            AddText(dialog.Text, 0, Vector3.One);
            AddText(answers, -60, Vector3.One);
        }

        void AddText(string text, float y, Vector3 color)
        {
            TextMesh mesh = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(1f, new Vector2(0, y), HorizontalAlignment.Center), 200);
            mesh.Text = text;
            mesh.Diffuse = color;
            addMesh(mesh);
        }
    }

    /// <summary>The button-instruction bar as one text mesh, kept in step with its list.</summary>
    internal class ButtonInstructionsElement : RenderItem
    {
        readonly ButtonInstructions instructions;
        readonly TextMesh text = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(HorizontalAlignment.Right), 100);

        public ButtonInstructionsElement(ButtonInstructions instructions)
        {
            this.instructions = instructions;
            text.Text = instructions.Line;
            addMesh(text);
        }

        protected override void DoUpdate() { text.Text = instructions.Line; }
    }
}

// Stand-in for the engine's GUI controls (Quasar.GUI.Controls): interactive controls and the
// button-instruction bar.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Quasar.GUI.Controls
{
    public enum ClickType { }

    /// <summary>A control that handles its own input in Update (called by the layout each frame).</summary>
    public abstract class InteractiveControl : Control
    {
        public InteractiveControl(Layout layout) : base(layout) { }

        public abstract bool CheckClick(ClickType type, Vector2 position);
    }

    /// <summary>The "(A) OK  (B) Back" bar of a menu.</summary>
    public class ButtonInstructions : Control
    {
        public enum InstructionsButtons { A, B, X, Y, Action1, LeftTrigger, RightTrigger }

        public ButtonInstructions(Layout layout) : base(layout) { }

        public List<KeyValuePair<InstructionsButtons, string>> Instructions { get; } = new List<KeyValuePair<InstructionsButtons, string>>();

        public void AddInstructions(InstructionsButtons button, string text)
        {
            Instructions.Add(new KeyValuePair<InstructionsButtons, string>(button, text));
        }

        public static string ButtonToCharacter(InstructionsButtons button)
        {
            switch (button)
            {
                case InstructionsButtons.Action1: return "(A)";
                case InstructionsButtons.LeftTrigger: return "(LT)";
                case InstructionsButtons.RightTrigger: return "(RT)";
                default: return "(" + button + ")";
            }
        }

        /// <summary>The bar as one line of text.</summary>
        internal string Line
        {
            get
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<InstructionsButtons, string> i in Instructions) parts.Add(ButtonToCharacter(i.Key) + " " + i.Value);
                return string.Join("   ", parts);
            }
        }
    }
}

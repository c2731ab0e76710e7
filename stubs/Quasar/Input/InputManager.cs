// Stand-in for the engine's input (Quasar.Input): menu queries, pad binding, gamepad groups and
// pads, all fed one frame at a time by the pad script (PadScript); only pad One is connected.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using B = Quasar.Input.PadScript.Buttons;

namespace Quasar.Input
{
    public class InputManager
    {
        static B current, previous;
        static readonly Dictionary<B, int> heldFrames = new Dictionary<B, int>();
        static readonly List<PlayerIndex> indices = new List<PlayerIndex>();
        static PlayerIndex? forced;

        public static InputManager Instance { get; } = new InputManager();
        /// <summary>The pads the menus are bound to (empty: any pad).</summary>
        public static List<PlayerIndex> PlayerIndices { get { return indices; } }
        public static bool IgnoreIndices { get; set; }

        public static void SetIndex(PlayerIndex index) { indices.Clear(); indices.Add(index); }
        public static void ClearIndices() { indices.Clear(); }
        public static void SetForcedPlayerIndex(PlayerIndex index) { forced = index; }
        public static void ClearForcedPlayerIndex() { forced = null; }

        public DefaultXboxGamepadGroup CreateXboxGamepadGroup(PlayerIndex index) { return new DefaultXboxGamepadGroup(index); }
        public void RemoveGroup(DefaultXboxGamepadGroup group) { }

        /// <summary>Takes the buttons held during the new frame.</summary>
        internal static void NextFrame(B buttons)
        {
            previous = current;
            current = buttons;
            foreach (B dir in new[] { B.Up, B.Down, B.Left, B.Right })
                heldFrames[dir] = (buttons & dir) != 0 ? (heldFrames.TryGetValue(dir, out int h) ? h : 0) + 1 : 0;
        }

        internal static bool Held(PlayerIndex pad, B b) { return pad == PlayerIndex.One && (current & b) != 0; }
        internal static bool Pressed(PlayerIndex pad, B b) { return Held(pad, b) && (previous & b) == 0; }

        /// <summary>A direction fires on its first frame, then after 30 frames held every 6 frames.</summary>
        static bool Repeat(B dir)
        {
            int h = heldFrames.TryGetValue(dir, out int v) ? v : 0;
            return h == 1 || (h >= 31 && (h - 31) % 6 == 0);
        }

        static bool Menu(bool happened, ref PlayerIndex who)
        {
            PlayerIndex pad = PlayerIndex.One;
            bool allowed = forced.HasValue ? forced.Value == pad : IgnoreIndices || indices.Count == 0 || indices.Contains(pad);
            if (!allowed || !happened) return false;
            who = pad;
            return true;
        }

        static bool Menu(bool happened) { PlayerIndex who = PlayerIndex.One; return Menu(happened, ref who); }

        public static bool MenuInteract() { return Menu(Pressed(PlayerIndex.One, B.A)); }
        public static bool MenuInteract(ref PlayerIndex who) { return Menu(Pressed(PlayerIndex.One, B.A), ref who); }
        public static bool MenuCancel() { return Menu(Pressed(PlayerIndex.One, B.B)); }
        public static bool MenuSecondary() { return Menu(Pressed(PlayerIndex.One, B.X)); }
        public static bool MenuTerciary(ref PlayerIndex who) { return Menu(Pressed(PlayerIndex.One, B.Y), ref who); }
        public static bool MenuStart(PlayerIndex pad) { return Pressed(pad, B.Start); }
        public static bool MenuUpRepeat() { return Menu(Repeat(B.Up)); }
        public static bool MenuDownRepeat() { return Menu(Repeat(B.Down)); }
        public static bool MenuLeftRepeat() { return Menu(Repeat(B.Left)); }
        public static bool MenuRightRepeat() { return Menu(Repeat(B.Right)); }
    }

    /// <summary>One pad's buttons: presses this frame, or held (…State).</summary>
    public class DefaultXboxGamepadGroup
    {
        readonly PlayerIndex pad;
        internal DefaultXboxGamepadGroup(PlayerIndex pad) { this.pad = pad; }

        public bool ButtonA() { return InputManager.Pressed(pad, B.A); }
        public bool ButtonB() { return InputManager.Pressed(pad, B.B); }
        public bool ButtonX() { return InputManager.Pressed(pad, B.X); }
        public bool ButtonY() { return InputManager.Pressed(pad, B.Y); }
        public bool ButtonXState() { return InputManager.Held(pad, B.X); }
        public bool ButtonBState() { return InputManager.Held(pad, B.B); }
        public bool LeftTrigger() { return InputManager.Pressed(pad, B.LT); }
        public bool RightTrigger() { return InputManager.Pressed(pad, B.RT); }
    }

    /// <summary>A pad: only One is connected; vibration does nothing.</summary>
    public class Gamepad
    {
        readonly PlayerIndex pad;
        Gamepad(PlayerIndex pad) { this.pad = pad; }

        public static Gamepad Instance(PlayerIndex pad) { return new Gamepad(pad); }
        public static void SetDeadZone(float deadZone) { }

        public bool Connected { get { return pad == PlayerIndex.One; } }
        public void vibrateFor(float left, float right, uint milliseconds) { }
        public void setVibration(float amount) { }
    }
}

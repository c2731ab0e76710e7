// Stand-in for the pad and the display: reads pad One's script one line at a time as frames are
// needed, and prints the screen's texts on `screen` (README.md, "Start").
using System;
using System.Collections.Generic;
using System.IO;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Sections;
using Quasar.Meshes;
using Quasar.Meshes.Text;

namespace Quasar.Input
{
    internal sealed class PadScript
    {
        [Flags]
        internal enum Buttons { None = 0, A = 1, B = 2, X = 4, Y = 8, Start = 16, Back = 32, LT = 64, RT = 128, Up = 256, Down = 512, Left = 1024, Right = 2048 }

        readonly TextReader input;
        readonly TextWriter output;
        readonly Queue<Buttons> frames = new Queue<Buttons>();

        internal PadScript(TextReader input, TextWriter output) { this.input = input; this.output = output; }

        /// <summary>The buttons of the next frame; false when the script has ended.</summary>
        internal bool NextFrame(BaseGame game, out Buttons buttons)
        {
            while (frames.Count == 0)
            {
                string line = input.ReadLine();
                if (line == null) { buttons = Buttons.None; return false; }
                Parse(line.Trim(), game);
            }
            buttons = frames.Dequeue();
            return true;
        }

        void Parse(string line, BaseGame game)
        {
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int n;
            if (words[0].Equals("screen", StringComparison.OrdinalIgnoreCase)) { PrintScreen(game); return; }
            if (words[0].Equals("wait", StringComparison.OrdinalIgnoreCase))
            {
                n = words.Length > 1 && int.TryParse(words[1], out n) ? n : 1;
                for (int i = 0; i < n; i++) frames.Enqueue(Buttons.None);
                return;
            }
            Buttons held = Buttons.None;
            int count = words.Length;
            n = 1;
            // A trailing number counts frames only after another word: "A 3" holds A for 3 frames,
            // while a lone "3" is ignored.
            if (count > 1 && int.TryParse(words[count - 1], out n)) count--; else n = 1;
            for (int i = 0; i < count; i++)
            {
                Buttons b;
                // Numeric words are refused because Enum.TryParse would accept them as flag
                // values.
                if (!int.TryParse(words[i], out _) && Enum.TryParse(words[i], true, out b) && b != Buttons.None) held |= b;
                else Console.Error.WriteLine("pad script: ignored '" + words[i] + "'");
            }
            if (held == Buttons.None) return;
            // The buttons stay held for n frames, then one empty frame follows, so two "A" lines
            // give two presses rather than one long hold.
            for (int i = 0; i < n; i++) frames.Enqueue(held);
            frames.Enqueue(Buttons.None);
        }

        /// <summary>"== section id class", then every visible text of the running sections in tree order.</summary>
        void PrintScreen(BaseGame game)
        {
            GameSection current = game.CurrentSection;
            output.WriteLine("== section " + (current != null ? current.Id + " " + current.GetType().Name : "none"));
            List<GameSection> sections = new List<GameSection>();
            if (current != null) sections.Add(current);
            sections.AddRange(game.ExtraSections);
            foreach (GameSection section in sections)
                foreach (Scene scene in section.Scenes)
                    if (scene.Enabled)
                        foreach (Element e in scene.Elements) Print(e, false);
            output.Flush();
        }

        void Print(Element e, bool focused)
        {
            if (!e.Visible) return;
            focused |= e.ScreenFocused;
            RenderItem item = e as RenderItem;
            if (item != null)
                foreach (Mesh mesh in item.Meshes)
                {
                    TextMesh text = mesh as TextMesh;
                    if (text != null && text.Text.Length > 0) output.WriteLine((focused ? "> " : "") + text.Text);
                }
            foreach (Element child in e.Children) Print(child, focused);
        }
    }
}

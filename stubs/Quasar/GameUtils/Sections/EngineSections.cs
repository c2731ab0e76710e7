// Stand-in for the engine's ready-made screens (Quasar.GameUtils.Sections): credits and stats,
// shown as text; Left/Right browse the items, B goes back to the section they came from.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.GameUtils.Stats;
using Quasar.GameUtils.Template.Controls;
using Quasar.Global;
using Quasar.Input;
using Quasar.Language;
using Quasar.Meshes.Text;
using Quasar.Scenes;

namespace Quasar.GameUtils.Sections
{
    /// <summary>A section's text screen: a Scene2D whose RenderItem shows the current item's lines.</summary>
    internal sealed class TextPage
    {
        internal readonly List<string[]> Items = new List<string[]>();
        readonly RenderItem item = new RenderItem();
        readonly int previousSectionId;
        int index;

        internal TextPage(GameSection section, int previousSectionId)
        {
            this.previousSectionId = previousSectionId;
            Scene2D scene = new Scene2D();
            scene.Add(item);
            section.AddScene(scene);
        }

        internal void Add(params string[] lines) { Items.Add(lines); Show(); }

        internal void Show()
        {
            item.clearMeshes();
            if (Items.Count == 0) return;
            List<string> lines = new List<string>(Items[index]);
            if (Items.Count > 1) lines.Add("< " + (index + 1) + "/" + Items.Count + " >");
            foreach (string line in lines)
                item.addMesh(new TextMesh(null, null, line.Length) { Text = line });
        }

        /// <summary>B goes back; Left/Right move through the items.</summary>
        internal void Update()
        {
            if (InputManager.MenuCancel()) Engine.Game.NextGameSectionId = previousSectionId;
            int old = index;
            if (InputManager.MenuLeftRepeat() && index > 0) index--;
            if (InputManager.MenuRightRepeat() && index < Items.Count - 1) index++;
            if (old != index) Show();
        }
    }

    public class CreditsSection : GameSection
    {
        readonly TextPage page;
        protected CreditList credits;

        public CreditsSection(int previousSectionId, string templateName) : base(2) // ids 2, 3 and 6: the game shows no background section there
        {
            page = new TextPage(this, previousSectionId);
            credits = new CreditList(page);
        }

        protected void OnChange() { page.Show(); }
        public override void MainLoop() { page.Update(); }

        public class CreditList
        {
            readonly TextPage page;
            internal CreditList(TextPage page) { this.page = page; }
            public void AddItem(string name, Texture2D logo, string text) { page.Add(name, text); }
            public void AddItem(string name, string nick, Texture2D photo, CreditsFunctions functions) { page.Add(name, nick, functions.ToString()); }
        }
    }

    public class StatsSection : GameSection
    {
        readonly TextPage page;

        public StatsSection(PlayerIndex player, int previousSectionId, string templateName) : base(6)
        {
            page = new TextPage(this, previousSectionId);
            List<string> lines = new List<string> { LanguageExtender.Translate("STATS") };
            foreach (var stat in StatsManager.Instance.StatsOf(player)) lines.Add(LanguageExtender.Translate(stat.Key) + ": " + stat.Value);
            page.Add(lines.ToArray());
        }

        public override void MainLoop() { page.Update(); }
    }
}

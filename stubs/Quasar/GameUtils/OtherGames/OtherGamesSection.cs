// Stand-in for the engine's "other games" screen (Quasar.GameUtils.OtherGames): the titles as
// text, Left/Right browse, B goes back to the section it came from.
using System.Collections.Generic;
using Quasar.GameUtils.Sections;
using Quasar.Render;

namespace Quasar.GameUtils.OtherGames
{
    public class OtherGamesSection : GameSection
    {
        readonly TextPage page;
        protected GameList otherGames;

        public OtherGamesSection(int previousSectionId, RenderPass2D antialiasPass) : base(3)
        {
            page = new TextPage(this, previousSectionId);
            otherGames = new GameList(page);
        }

        public override void MainLoop() { page.Update(); }

        public class GameList
        {
            readonly TextPage page;
            internal GameList(TextPage page) { this.page = page; }

            public void AddItem(string title, string description, int month, int year, int price, string boxArtKey, List<string> screenshotKeys)
            {
                page.Add(title, description, month + "/" + year, price + " MSP");
            }
        }
    }
}

// Stand-in for the engine's menu section (Quasar.GameUtils.Sections.GUISection): a section showing
// one layout, whose input runs each frame.
using System;
using Microsoft.Xna.Framework;
using Quasar.GUI;
using Quasar.GUI.Controls.GroupControls;

namespace Quasar.GameUtils.Sections
{
    public class GUISection : GameSection
    {
        LayoutScene layoutScene;

        public GUISection(int id, Layout layout) : base(id) { Layout = layout; }

        public Layout Layout { get; private set; }

        protected override void initScenes()
        {
            layoutScene = new LayoutScene(Layout);
            AddScene(layoutScene);
        }

        public override void MainLoop() { Layout.Update(); }

        public void AddButton(Group group, string id, string text, Action<Button, PlayerIndex> onInteraction)
        {
            Button button = new Button(Layout, group);
            button.SetId(id);
            button.Text = text;
            button.OnInteraction += onInteraction;
            group.addControl(button);
        }

        public override void Dispose()
        {
            if (layoutScene != null) layoutScene.Dispose();
            Layout.Dispose();
            base.Dispose();
        }
    }
}

// Stand-in for the engine's splat item (Quasar.GameUtils.Items): a text on a splat texture; the
// text sits in a TextMesh so the screen print shows it. A splat shows for Duration ms (0: until
// the next one); nothing is animated.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Meshes;
using Quasar.Meshes.Text;

namespace Quasar.GameUtils.Items
{
    public class SplatItem : RenderItem
    {
        readonly TextMesh text;

        public SplatItem(Vector2 size, BitmapFont font, Texture2D texture)
        {
            addMesh(new Sized2DRectangleMesh(size, texture));
            text = new TextMesh(font, new TextDrawProperties(HorizontalAlignment.Center), 40);
            addMesh(text);
            Visible = false;
        }

        public string Text { set { text.Text = value; } }
        public int Duration { get; set; }
        long splatTime;

        public void DoSplat()
        {
            splatTime = Quasar.Global.Timer.DefaultTimer.TotalTime;
            Visible = true;
        }

        protected override void DoUpdate()
        {
            if (Duration > 0 && Quasar.Global.Timer.DefaultTimer.TotalTime - splatTime >= Duration)
                Visible = false;
            base.DoUpdate();
        }
    }
}

/*
 * Draws the current layout's title over a highlight background, placed at 40% of the pseudo
 * back-buffer height. On creation its scale is 1.3, and each update eases it toward 1, so the
 * title shrinks into place. Each update also copies the layout's title into the text and hides the
 * item while that title is empty.
 */
using Quasar;
using Quasar.GUI;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Template;
using Quasar.Textures;

namespace AvatarNinja2.Template
{
    class LayoutTitle : RenderItem
    {
        private Layout layout;

        private BasicText text;
        private Sized2DRectangleMesh bgMesh;
        private long startTime;
        private float scale;

        public LayoutTitle(Layout layout)
            : base()
        {
            bgMesh = new Sized2DRectangleMesh(new Vector2(512, 128), TextureManager.Textures["HUD/Menu_SelectedItem"]);
            bgMesh.Offset = new Vector2(0f, -8f);
            addMesh(bgMesh);

            text = new BasicText(GameTemplate.TitleFont, new TextDrawProperties(1f, Vector2.Zero, HorizontalAlignment.Center), 40);
            text.Transform.Translation = new Vector3(5, -10, 0);
            // The root transform places the background and the text together, and the text's own
            // translation above adds a small offset inside it.
            Transform.Translation = new Vector3(0.5f, Quasar.Elements.Cameras.Camera2D.PseudoBackBufferHeight * 0.4f + 0.5f, 0);

            this.layout = layout;
            text.Text = layout.Title;
            text.TextMesh.FirstMaterial.RenderPriority = Quasar.Material.Priority.Opaque + 1;
            text.TextMesh.FirstMaterial.SetForcedAlpha(true);
            text.Diffuse = GameTemplate.TitleColor;

            addChild(text);

            startTime = Quasar.Global.Timer.DefaultTimer.TotalTime;
            scale = 1.3f;
        }

        protected override void DoUpdate()
        {
            // Checked on every update, so the title appears or disappears as soon as the layout's
            // title changes.
            Visible = layout.Title.Length > 0;

            // Uses the library's damping toward 1 with a factor of 0.5, so it repeats on every
            // update until the scale settles.
            scale = Quasar.Global.GameMath.Damping(scale, 1f, 0.5f);

            Transform.Scale = new Vector3(scale);

            // Reassigned every update so that the text follows title changes made after
            // construction.
            text.Text = layout.Title;

            base.DoUpdate();
        }
    }
}

using Quasar;
using Quasar.Global;
using Quasar.Language;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using AvatarNinja2.Logic.Stage;
using Microsoft.Xna.Framework;
using AvatarNinja2.Template;
using Quasar.Textures;

namespace AvatarNinja2.Items.Game.HUD
{
    /// <summary>
    /// Three horizontal bars, from the top: the runner's rhythm, focus and magic against their
    /// maxima, each with a label and its percentage.
    /// </summary>
    class RythmBar : RenderItem
    {
        private const float WIDTH = 300f;

        private Stage stage;
        private BorderedRectangle[] bars = new BorderedRectangle[3];
        private TextMesh[] texts = new TextMesh[3];
        private string[] titles = new string[3];

        public RythmBar(Stage stage)
            : base()
        {
            this.stage = stage;

            titles[0] = LanguageExtender.Translate("HUD_RYTHM");
            titles[1] = LanguageExtender.Translate("HUD_FOCUS");
            titles[2] = LanguageExtender.Translate("MAGIC");
            Vector3[] colors = { new Vector3(1f, 0f, 0f), new Vector3(0f, 1f, 1f), new Vector3(0.6f, 0.2f, 1f) };

            for (int i = 0; i < 3; i++)
            {
                float y = 160f - 50f * i;

                bars[i] = AddBar(this, WIDTH, y, colors[i]);

                texts[i] = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(0.6f, new Vector2(0, y), HorizontalAlignment.Center), 25, true);
                addMesh(texts[i]);
            }
        }

        /// <summary>
        /// Adds a horizontal bar of the given width at height y over its dark background, and
        /// returns the coloured bar to fill.
        /// </summary>
        internal static BorderedRectangle AddBar(RenderItem item, float width, float y, Vector3 color)
        {
            BorderedRectangle barBG = new BorderedRectangle(TextureManager.Textures["HUD/BlackBorderedRect"], new Vector2(width + 16, 48), Vector2.Zero, new float[] { 32f, 32f, 32f, 32f }, new float[] { 32f, 32f, 32f, 32f });
            barBG.Offset = new Vector2(0, y);
            barBG.Alpha = 0.65f;
            item.addMesh(barBG);

            BorderedRectangle bar = new BorderedRectangle(TextureManager.Textures["HUD/ProgressBarBorderedRect"], new Vector2(width, 32), new float[] { 16f, 16f, 16f, 16f });
            bar.Offset = new Vector2(0, y);
            bar.Diffuse = color;
            item.addMesh(bar);
            return bar;
        }

        /// <summary>
        /// A bar is left-anchored and grows from 32 units wide when empty to its full width when
        /// percentage is 1.
        /// </summary>
        internal static void Fill(BorderedRectangle bar, float width, float percentage)
        {
            bar.Size = new Vector2(32f + (width - 32f) * percentage, bar.Size.Y);
            bar.Offset = new Vector2(-(width - 32f) * 0.5f * (1f - percentage), bar.Offset.Y);
        }

        private void SetBar(int i, float value, float max)
        {
            float percentage = MathHelper.Clamp(value / max, 0f, 1f);
            Fill(bars[i], WIDTH, percentage);

            texts[i].StringBuilder.Length = 0;
            texts[i].StringBuilder.Append(titles[i]);
            texts[i].StringBuilder.Append(' ');
            texts[i].StringBuilder.AppendNumber((long)(percentage * 100f));
            texts[i].StringBuilder.Append('%');
        }

        protected override void DoUpdate()
        {
            SetBar(0, stage.Player.Rythm, stage.Player.MaxRythm);
            SetBar(1, stage.Player.Concentration, stage.Player.MaxConcentration);
            // Magic always fills up to 1.
            SetBar(2, stage.Player.Magic, 1f);

            base.DoUpdate();
        }
    }
}

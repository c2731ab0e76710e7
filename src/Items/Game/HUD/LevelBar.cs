/*
 * Draws a vertical progress bar showing the distance left before the next level. A dark backing
 * rectangle stays fixed while the red fill, its end marker and a distance label move with the
 * fraction DistanceForNextLevel / DistanceToAdvance each update. The label shows the distance as a
 * whole number followed by " m", and it sits with its own dark background just past the marker.
 */
using Quasar;
using Quasar.Global;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using AvatarNinja2.Logic.Stage;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Template;
using AvatarNinja2.Template;
using Quasar.Textures;

namespace AvatarNinja2.Items.Game.HUD
{
    class LevelBar : RenderItem
    {
        private BorderedRectangle barBG;
        private BorderedRectangle bar;
        private Sized2DRectangleMesh marker;
        private Stage stage;

        private BorderedRectangle textBG;
        private TextMesh text;

        public LevelBar(Stage stage)
            : base()
        {
            this.stage = stage;

            barBG = new BorderedRectangle(TextureManager.Textures["HUD/BlackBorderedRect"], new Vector2(48, 464), Vector2.Zero, new float[] { 32f, 32f, 32f, 32f }, new float[] { 32f, 32f, 32f, 32f });
            barBG.Offset = new Vector2(0, 200f);
            barBG.Alpha = 0.65f;
            addMesh(barBG);

            bar = new BorderedRectangle(TextureManager.Textures["HUD/ProgressBarBorderedRect"], new Vector2(32, 432), new float[] { 16f, 16f, 16f, 16f });
            bar.Offset = new Vector2(0, 200f);
            bar.Diffuse = new Vector3(1f, 0f, 0f);
            addMesh(bar);

            marker = new Sized2DRectangleMesh(new Vector2(32, 32), TextureManager.Textures["HUD/ProgressBarEndBlob"]);
            marker.Diffuse = new Vector3(1f, 0f, 0f);
            marker.Offset = new Vector2(0, 264f);
            addMesh(marker);

            textBG = new BorderedRectangle(TextureManager.Textures["HUD/BlackBorderedRect"], new Vector2(92, 48), Vector2.Zero, new float[] { 24f, 24f, 24f, 24f }, new float[] { 32f, 32f, 32f, 32f });
            textBG.Offset = new Vector2(0, 200f);
            textBG.Alpha = 0.55f;
            addMesh(textBG);

            text = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(0.7f, HorizontalAlignment.Center), 20, true);
            addMesh(text);
        }

        protected override void DoUpdate()
        {
            // The fraction scales every moving part below: 0 places them at the bottom of the bar
            // and 1 at its far end.
            float distancePercentage = stage.HazardsManager.DistanceForNextLevel / stage.HazardsManager.DistanceToAdvance;

            // Clears the reused builder so the new text replaces last frame's text instead of
            // being appended to it.
            text.StringBuilder.Length = 0;
            text.StringBuilder.AppendNumber(stage.HazardsManager.DistanceForNextLevel, 0, AppendNumberOptions.IntegerNumber);
            text.StringBuilder.Append(" m");

            // The fill is always at least 32 high, so the end cap stays visible at zero progress.
            // Its offset moves by half of the 400 units of growth, which keeps one end in place.
            // At a fraction of 0.5 the height is 232 and the offset is 100.
            bar.Size = new Vector2(bar.Size.X, 400f * distancePercentage + 32f);
            bar.Offset = new Vector2(bar.Offset.X, distancePercentage * 200f);
            // The two 32s cancel, leaving 400 times the fraction: 0.5 puts the marker at 200 and 0
            // puts it at 0.
            marker.Offset = new Vector2(marker.Offset.X, 32f + ((400f * distancePercentage) - 32f));
            // Both label parts share one offset 32 past the marker, so the text and its background
            // move together: at 0.5 that is 232.
            textBG.Offset = text.Offset = marker.Offset + new Vector2(0, 32f);

            base.DoUpdate();
        }
    }
}

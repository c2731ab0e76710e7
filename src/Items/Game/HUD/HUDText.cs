/*
 * Draws one labelled HUD readout: a translucent bordered panel with a title line, a main value
 * line and an optional ordinal line. The constructor builds and adds all meshes once, and the
 * properties later only replace their text. Changed turns the value (and ordinal) to a highlight
 * colour, and every DoUpdate eases them back toward the normal HUD colour.
 */
using System.Text;
using AvatarNinja2.Template;
using Microsoft.Xna.Framework;
using Quasar;
using Quasar.Meshes;
using Quasar.Global;
using Quasar.Meshes.Text;
using Quasar.Textures;

namespace AvatarNinja2.Items.Game.HUD
{
    class HUDText : RenderItem
    {
        private TextMesh dataText;
        private TextMesh titleText;
        private TextMesh ordinalText;

        /// <summary>
        /// Exposes the value mesh's own builder, so callers can edit the text in place instead of
        /// assigning a new string.
        /// </summary>
        public StringBuilder DataBuilder
        {
            get { return dataText.StringBuilder; }
        }

        public string DataText
        {
            set { dataText.Text = value; }
        }

        public string Title
        {
            set { this.titleText.Text = value; }
        }

        /// <summary>
        /// Only usable when the instance was built with ordinal true, because ordinalText is
        /// otherwise never created and stays null.
        /// </summary>
        public string Ordinal
        {
            set { this.ordinalText.Text = value; }
        }

        public HUDText(HorizontalAlignment horizontalAlignment, Vector2 size)
            : this(horizontalAlignment, size, false, false)
        {
        }


        public HUDText(HorizontalAlignment horizontalAlignment, Vector2 size, bool small, bool ordinal)
        {
            // The panel is 96 units wider than the requested size. The 96 and 32 arrays give the
            // same edge sizes on all four sides.
            BorderedRectangle rect = new BorderedRectangle
                (
                    TextureManager.Textures["HUD/BlackBorderedRect"],
                    size + new Vector2(96f, 0),
                    Vector2.Zero,
                    new float[] { 96f, 96f, 96f, 96f },
                    new float[] { 32f, 32f, 32f, 32f }
                );

            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    rect.Offset = Vector2.Zero;
                    break;
                // For left- or right-aligned text the panel is shifted half the requested width
                // toward the text side; with size.X 200 the offset is +100 for Left and -100 for
                // Right.
                case HorizontalAlignment.Left:
                    rect.Offset = new Vector2(size.X * 0.5f, 0);
                    break;
                case HorizontalAlignment.Right:
                    rect.Offset = new Vector2(-size.X * 0.5f, 0);
                    break;
            }

            rect.Alpha = 0.65f;

            this.addMesh(rect);

            this.titleText = new TextMesh
                (
                    ExtendedGameTemplate.HUDFont,
                    new TextDrawProperties(0.7f, new Vector2(0, 25), horizontalAlignment),
                    25,
                    false
                )
            {
                // Small readouts get a cyan title, and the others a pure red one.
                Diffuse = small ? new Vector3(0, 1, 1) : Vector3.UnitX
            };
            this.addMesh(titleText);

            if (ordinal)
            {
                this.ordinalText = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(0.6f, new Vector2(0, 0), horizontalAlignment), 4, false);
                this.addMesh(ordinalText);
            }

            this.dataText = new TextMesh
                (
                    ExtendedGameTemplate.HUDFont,
                    new TextDrawProperties(small ? 0.7f : 1.2f, new Vector2(ordinal ? -35 : 0, 0), horizontalAlignment),
                    25,
                    true
                );

            this.addMesh(this.dataText);
        }

        /// <summary>
        /// Call when the shown value changes, so the change flashes before DoUpdate fades it out.
        /// </summary>
        public void Changed()
        {
            this.dataText.Diffuse = ExtendedGameTemplate.HUDChangedColor;
            if (this.ordinalText != null)
                this.ordinalText.Diffuse = ExtendedGameTemplate.HUDChangedColor;
        }

        protected override void DoUpdate()
        {
            // Each update closes 10% of the remaining gap to HUDColor: a gap of 1.0 becomes 0.9
            // after one update and about 0.35 after ten.
            this.dataText.Diffuse = Vector3.Lerp(this.dataText.Diffuse, ExtendedGameTemplate.HUDColor, 0.1f);
            if (this.ordinalText != null)
                this.ordinalText.Diffuse = Vector3.Lerp(this.ordinalText.Diffuse, ExtendedGameTemplate.HUDColor, 0.1f);

            base.DoUpdate();
        }
    }
}

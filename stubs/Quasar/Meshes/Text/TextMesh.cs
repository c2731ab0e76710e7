// Stand-in for the engine's text meshes (Quasar.Meshes.Text): holds the text and its look; the
// screen print reads Text. Fonts are blank placeholders.
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;

namespace Quasar.Meshes.Text
{
    public enum HorizontalAlignment { Left, Center, Right }

    public class BitmapFont
    {
        public string Name { get; }
        public BitmapFont(string name) { Name = name; }
    }

    public class TextDrawProperties
    {
        public float Scale { get; set; }
        public Vector2 Offset { get; set; }
        public HorizontalAlignment Alignment { get; set; }
        public TextDrawProperties(float scale, Vector2 offset, HorizontalAlignment alignment) { Scale = scale; Offset = offset; Alignment = alignment; }
        public TextDrawProperties(float scale, HorizontalAlignment alignment) : this(scale, Vector2.Zero, alignment) { }
        public TextDrawProperties(HorizontalAlignment alignment) : this(1f, Vector2.Zero, alignment) { }
    }

    public partial class TextMesh : Mesh
    {
        public TextMesh(BitmapFont font, TextDrawProperties properties, int maxChars) : this(font, properties, maxChars, false) { }
        public TextMesh(BitmapFont font, TextDrawProperties properties, int maxChars, bool dynamic)
        {
            Font = font;
            Properties = properties;
            Offset = properties != null ? properties.Offset : Vector2.Zero;
            Scale = properties != null ? properties.Scale : 1f;
        }

        public BitmapFont Font { get; }
        public TextDrawProperties Properties { get; }
        /// <summary>The text, kept in the builder that the game may also edit directly.</summary>
        public StringBuilder StringBuilder { get; } = new StringBuilder();
        public string Text { get { return StringBuilder.ToString(); } set { StringBuilder.Clear(); StringBuilder.Append(value); } }
        public Vector2 Offset { get; set; }
        public float Scale { get; set; }
        public Vector3 Diffuse { get { return FirstMaterial.Diffuse; } set { FirstMaterial.Diffuse = value; } }
        public float Alpha { get { return FirstMaterial.Alpha; } set { FirstMaterial.Alpha = value; } }
    }
}

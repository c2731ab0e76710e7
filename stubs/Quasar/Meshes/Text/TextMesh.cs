// Stand-in for the engine's text meshes (Quasar.Meshes.Text): holds the text and what the game sets
// on it; the screen print reads Text. Fonts and draw properties are blank placeholders.
using System.Text;
using Microsoft.Xna.Framework;

namespace Quasar.Meshes.Text
{
    public enum HorizontalAlignment { Left, Center, Right }

    public class BitmapFont { }

    public class TextDrawProperties
    {
        public TextDrawProperties(float scale, Vector2 offset, HorizontalAlignment alignment) { }
        public TextDrawProperties(float scale, HorizontalAlignment alignment) { }
        public TextDrawProperties(HorizontalAlignment alignment) { }
    }

    public partial class TextMesh : Mesh
    {
        public TextMesh(BitmapFont font, TextDrawProperties properties, int maxChars) { }
        public TextMesh(BitmapFont font, TextDrawProperties properties, int maxChars, bool dynamic) { }

        /// <summary>The text, kept in the builder that the game may also edit directly.</summary>
        public StringBuilder StringBuilder { get; } = new StringBuilder();
        public string Text { get { return StringBuilder.ToString(); } set { StringBuilder.Clear(); StringBuilder.Append(value); } }
        public Vector2 Offset { get; set; }
        public float Scale { get; set; }
        public Vector3 Diffuse { get { return FirstMaterial.Diffuse; } set { FirstMaterial.Diffuse = value; } }
        public float Alpha { set { FirstMaterial.Alpha = value; } }
    }
}

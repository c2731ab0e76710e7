// Stand-in for the engine's fonts and text element (Quasar.Meshes.Text): blank fonts by name and
// a text element holding its TextMesh.
using Microsoft.Xna.Framework;

namespace Quasar.Meshes.Text
{
    public static class BitmapFontManager
    {
        public static AssetCache<BitmapFont> Fonts { get; } = new AssetCache<BitmapFont>(name => new BitmapFont());
    }

    public class BasicText : RenderItem
    {
        public BasicText(BitmapFont font, TextDrawProperties properties, int maxChars)
        {
            TextMesh = new TextMesh(font, properties, maxChars);
            addMesh(TextMesh);
        }

        public TextMesh TextMesh { get; }
        public string Text { set { TextMesh.Text = value; } }
        public Vector3 Diffuse { set { TextMesh.Diffuse = value; } }
    }
}

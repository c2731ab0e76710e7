// Stand-in for the engine's texture manager (Quasar.Textures): there is no art, every texture is null.
using Microsoft.Xna.Framework.Graphics;

namespace Quasar.Textures
{
    public static class TextureManager
    {
        public static AssetCache<Texture2D> Textures { get; } = new AssetCache<Texture2D>(name => null);
        public static Texture2D LoadTexture(string name) { return null; }
    }
}

// Stand-in for the engine's mesh base (Quasar.Meshes): keeps its texture, shader and material;
// draws nothing.
using Microsoft.Xna.Framework.Graphics;
using Quasar.Shaders;

namespace Quasar.Meshes
{
    public partial class Mesh
    {
        public Texture2D Texture { get; set; }
        public Shader Shader { get; set; }
        public Material FirstMaterial { get; } = new Material();
    }
}

// Stand-in for the engine's post-processing scenes (Quasar.Scenes): keep a material, draw nothing.
using Microsoft.Xna.Framework.Graphics;
using Quasar.Shaders;

namespace Quasar.Scenes
{
    public class PostprocessScene : Scene
    {
        public PostprocessScene(Texture2D texture, Shader shader = null)
        {
            PostProcess = new Postprocess(texture, shader);
            Add(PostProcess);
        }

        public Postprocess PostProcess { get; }
    }

    public class Postprocess : Element
    {
        public Postprocess(Texture2D texture, Shader shader) { }

        public Material Material { get; } = new Material();
    }
}

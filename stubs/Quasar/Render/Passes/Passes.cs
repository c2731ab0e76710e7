// Stand-in for the engine's special render passes (Quasar.Render.Passes): plain passes, nothing drawn.
using Microsoft.Xna.Framework;

namespace Quasar.Render.Passes
{
    public class AntialiasRenderPass : RenderPass2D
    {
        public AntialiasRenderPass(Vector2 size, int factor) : base(true) { }
    }

    public class PreserveContentsRenderPass : RenderPass2D
    {
        public PreserveContentsRenderPass(Color clearColor) : base(true) { }
    }
}

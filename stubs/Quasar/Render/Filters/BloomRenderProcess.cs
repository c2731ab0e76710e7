// Stand-in for the engine's bloom filter (Quasar.Render.Filters): keeps its settings, draws nothing.
using Microsoft.Xna.Framework.Graphics;

namespace Quasar.Render.Filters
{
    public class BloomRenderProcess : RenderProcess
    {
        public BloomRenderProcess(RenderTarget2D source) { }

        public float BloomMultiplier { get; set; }
        public RenderTarget2D RenderTarget { get; private set; }
        public void SetRenderTarget(RenderTarget2D target, bool preserve) { RenderTarget = target; }
    }
}

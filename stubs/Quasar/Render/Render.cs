// Stand-in for the engine's render passes and processes (Quasar.Render): keep their settings, draw
// nothing; render targets are null.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Elements;
using Quasar.Render.Sorters;

namespace Quasar.Render
{
    public class RenderPass2D
    {
        public RenderPass2D(bool createRenderTarget) { }

        public static RenderTarget2D CreateRenderTarget(Vector2 size = default(Vector2)) { return null; }

        public Color BackgroundColor { get; set; }
        public bool MustClearColor { get; set; }
        public bool MustClearDepth { get; set; }
        public RenderTarget2D RenderTarget { get; private set; }

        public void addSource(Scene scene) { }
        public void addSource(Scene scene, SimpleSorter sorter) { }
        public void addSource(SceneRenderData data) { }
        public void Clear() { }
        public void SetRenderTarget(RenderTarget2D target, bool preserve) { RenderTarget = target; }
    }

    public class SceneRenderData
    {
        public SceneRenderData(Scene scene, Camera camera) { }

        public void SetIgnoreLayer(string layer) { }
    }

    public class RenderProcess
    {
        public RenderProcess() { }
        public RenderProcess(RenderPass2D pass) { }

        public void addIntermediatePass(RenderPass2D pass) { }
    }
}

// Stand-in for the engine's render passes and processes (Quasar.Render): keep their sources and
// settings, draw nothing; render targets are null.
using System.Collections.Generic;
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

        public List<SceneRenderData> Sources { get; } = new List<SceneRenderData>();
        public Color BackgroundColor { get; set; }
        public bool MustClearColor { get; set; }
        public bool MustClearDepth { get; set; }
        public RenderTarget2D RenderTarget { get; private set; }

        public void addSource(Scene scene) { Sources.Add(new SceneRenderData(scene, null)); }
        public void addSource(Scene scene, SimpleSorter sorter) { addSource(scene); }
        public void addSource(SceneRenderData data) { Sources.Add(data); }
        public void Clear() { Sources.Clear(); }
        public void SetRenderTarget(RenderTarget2D target, bool preserve) { RenderTarget = target; }
    }

    public class SceneRenderData
    {
        public SceneRenderData(Scene scene, Camera camera) { Scene = scene; Camera = camera; }

        public Scene Scene { get; }
        public Camera Camera { get; }
        public List<string> IgnoredLayers { get; } = new List<string>();
        public void SetIgnoreLayer(string layer) { IgnoredLayers.Add(layer); }
    }

    public class RenderProcess
    {
        public RenderProcess() { }
        public RenderProcess(RenderPass2D pass) { Passes.Add(pass); }

        public List<RenderPass2D> Passes { get; } = new List<RenderPass2D>();
        public void addIntermediatePass(RenderPass2D pass) { Passes.Add(pass); }
    }
}

// Stand-in for the engine's sections (Quasar.GameUtils.Sections): a section owns scenes that are
// updated each frame; render passes and processes are kept, never run.
using System.Collections.Generic;
using Quasar.Render;

namespace Quasar.GameUtils.Sections
{
    public class GameSection
    {
        internal readonly List<Scene> Scenes = new List<Scene>();
        internal bool Initialised { get; private set; }
        protected RenderPass2D mainRenderPass;

        public GameSection(int id) { Id = id; }

        public int Id { get; private set; }
        public RenderPass2D MainRenderPass { get { return mainRenderPass; } }

        public virtual void InitSection()
        {
            Initialised = true;
            initScenes();
            initRenderProcesses();
        }

        protected virtual void initScenes() { }
        protected virtual void initRenderProcesses() { mainRenderPass = new RenderPass2D(false); }

        public void AddScene(Scene scene) { AddScene(scene, true); }
        public void AddScene(Scene scene, bool addToMainPass) { if (!Scenes.Contains(scene)) Scenes.Add(scene); }
        public void AddExtraRenderProcess(RenderProcess process) { }

        public virtual void MainLoop() { }

        public virtual void UpdateScenes()
        {
            foreach (Scene scene in Scenes.ToArray())
                if (scene.Enabled) scene.Update();
        }

        /// <summary>Drops the scenes (a section disposes the scenes it owns itself).</summary>
        public virtual void Dispose() { Scenes.Clear(); }
    }

    /// <summary>A section run beside the current one (e.g. a shared background).</summary>
    public class ExtraSection : GameSection
    {
        public enum Priority { Low }

        public ExtraSection(Priority priority) : base(-1) { }
    }
}

/*
 * Renders a background scene and composites avatars over it, using one section instance built by
 * the static constructor. BGScene is drawn into the shared antialias pass, and firstPass copies
 * that result into its own target. avatarPass then redraws the antialias target with the avatar
 * scene. finalPass draws that target through the "BGAvatar" shader onto firstPass's target, which
 * the main pass presents. The steps depend on this order because the antialias target is
 * overwritten after its contents are copied.
 */
using Microsoft.Xna.Framework;
using Quasar.Global;
using Quasar.Render;
using Quasar.Render.Filters;
using Quasar.Shaders;
using Quasar.GUI;
using Quasar.GameUtils;
using Quasar.GUI.Elements;
using Quasar.Scenes;
using AvatarNinja2.Scenes;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Meshes;
using Quasar.GameUtils.Audio;
using Quasar.Input;
using AvatarNinja2.Items.Game;
using Quasar.Render.Sorters;
using Quasar.GameUtils.Sections;
using Quasar.Render.Passes;

namespace AvatarNinja2.Sections
{
    class BGSection : ExtraSection
    {
        private static BGSection instance;

        public static BGSection Instance { get { return instance; } }

        static BGSection() {
            instance = new BGSection();
            // OnDispose disposes the instance and sets it to null, so Instance returns null after
            // engine disposal.
            Engine.RegisterDisposeHandler(OnDispose);
        }

        private static void OnDispose()
        {
            instance.Dispose();
            instance = null;
        }

        private BGAvatarScene avatarRenderScene;

        public BGSection()
            : base(Priority.Low)
        {
        }

        public override void InitSection()
        {
            base.InitSection();
            // AntialiasPass is shared with StageSection, so it is cleared and pointed back at
            // BGScene each time this section initialises.
            RenderPass2D renderPass = AvatarNinja2Game.AntialiasPass;
            renderPass.Clear();
            renderPass.MustClearColor = true;
            renderPass.MustClearDepth = true;
            renderPass.addSource(BGScene.Instance);
        }

        protected override void initScenes()
        {
            AddScene(BGScene.Instance);

            avatarRenderScene = new BGAvatarScene();
            // The avatar scene uses BGScene's camera, so both scenes are viewed from the same
            // position.
            avatarRenderScene.Camera = BGScene.Instance.Camera;
            AddScene(avatarRenderScene, false);
        }

        protected override void initRenderProcesses()
        {

            RenderProcess renderProcess = new RenderProcess();
            renderProcess.addIntermediatePass(AvatarNinja2Game.AntialiasPass);
            // Draws the antialias target's current image, the rendered background, into this
            // pass's own target.
            RenderPass2D firstPass = new Quasar.Render.Passes.PreserveContentsRenderPass(Color.Black);
            firstPass.addSource(new PostprocessScene(AvatarNinja2Game.AntialiasPass.RenderTarget));
            firstPass.MustClearColor = true;
            firstPass.MustClearDepth = true;
            renderProcess.addIntermediatePass(firstPass);

            RenderPass2D avatarPass = new RenderPass2D(false);
            // Reuses the antialias target. By this step its background image has already been
            // copied by firstPass.
            avatarPass.SetRenderTarget(AvatarNinja2Game.AntialiasPass.RenderTarget, false);
            // Wherever no avatar is drawn, the pixels stay at this magenta clear colour when the
            // BGAvatar shader reads the target.
            avatarPass.BackgroundColor = new Color(255, 0, 255);
            avatarPass.MustClearColor = true;
            avatarPass.MustClearDepth = true;
            avatarPass.addSource(avatarRenderScene);
            renderProcess.addIntermediatePass(avatarPass);

            RenderPass2D finalPass = new RenderPass2D(false);
            // Writes into firstPass's target, on top of the copied background.
            finalPass.SetRenderTarget(firstPass.RenderTarget, false);
            finalPass.addSource(new PostprocessScene(AvatarNinja2Game.AntialiasPass.RenderTarget, ShaderManager.Shaders["BGAvatar"]));
            renderProcess.addIntermediatePass(finalPass);

            AddExtraRenderProcess(renderProcess);

            // The main pass only presents firstPass's target, which holds the composited
            // background.
            this.mainRenderPass = new RenderPass2D(false);
            mainRenderPass.BackgroundColor = Color.Red;
            mainRenderPass.addSource(new PostprocessScene(firstPass.RenderTarget));

        }

        public override void UpdateScenes()
        {
            base.UpdateScenes();
        }

        public override void Dispose()
        {
            if (avatarRenderScene != null)
            {
                avatarRenderScene.Dispose();
                avatarRenderScene = null;
            }
            base.Dispose();
        }
    }

}

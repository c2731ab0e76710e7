/*
 * Singleton background scene for the main menu. It is created in the static constructor on first
 * use of the class and disposed through the engine's dispose handler, after which Instance returns
 * null. The constructor assembles a loaded menu scene, a white light, a look-at camera, a single
 * blob shadow and a particle system. Update then sways the camera every frame.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Quasar.Xml;
using Quasar.Elements.Cameras;
using Quasar.Meshes;
using Quasar.Shaders;
using Quasar.Global;
using Quasar.Particles;
using Quasar.Elements;
#endregion

namespace AvatarNinja2.Scenes
{
  /// <summary>
  /// Background Scene for showing the avatar in the main menu
  /// </summary>
  class BGScene : Quasar.Scene
  {
    static BGScene instance;
    LookAtCamera camera;

    /// <summary>
    /// Singleton instance.
    /// </summary>
    public static BGScene Instance { get { return instance; } }

    /// <summary>
    /// The static constructor runs once, before the first access, so Instance is ready without any
    /// explicit setup call.
    /// </summary>
    static BGScene() {
      instance = new BGScene();
      Engine.RegisterDisposeHandler(OnDispose);
    }

    static void OnDispose() {
      // Instance is nulled after disposal, so any later reads of Instance get null.
      instance.Dispose();
      instance = null;
    }

    protected BGScene() {
      /// Menu Scene
      Quasar.Element el = ElementLoader.Load("Scenes/Menu_Scene");
      Add(el);

      // Light
      Light light = new Light();
      light.Ambient = new Vector3(1);
      light.Diffuse = new Vector3(1);
      light.Transform.Translation = new Vector3(0, .5f, -5);
      addLight(light);

      // Camera
      camera = new LookAtCamera();
      // Only the camera position changes in Update, so the camera keeps looking at this fixed
      // target.
      camera.Target = new Vector3(2, 2, 0);
      Camera = camera;
      Add(camera);

      // Blob Shadow
      InstancedMesh blob = new InstancedMesh("blobShadow");
      blob.Shader = ShaderManager.Shaders["Shadow"];
      // One identity instance is added before UpdateData, so the shadow draws once, at the origin
      // of its parent.
      blob.AddInstance(Matrix.Identity, false);
      blob.FirstMaterial.SetForcedAlpha(true);
      // Forced alpha and this priority put the shadow in a transparent render pass.
      blob.FirstMaterial.RenderPriority = Quasar.Material.Priority.Transparent2;
      blob.UpdateData();
      Add(new Quasar.RenderItem(blob));

      // Charge Avatar Particle System
      Add(ParticleSystem.Load("ChargeAvatar"));
    }

    /// <summary>
    /// Updates position of the camera to make it look cool.
    /// </summary>
    public override void Update() {
      // The camera sways sideways between −1 and 1 and rises between 0.4 and 1.4, at a fixed depth
      // of 6.5. For example, at time 0 it sits at (0, 0.4, 6.5).
      Vector3 cameraPosition = new Vector3((float)Math.Sin(Timer.DefaultTimer.CurrentTotalTimeSeconds * .2f), (float)Math.Abs(Math.Sin(Timer.DefaultTimer.CurrentTotalTimeSeconds * .1f)) + .4f, 6.5f);

      camera.Transform.Translation = cameraPosition;

      base.Update();
    }
  }
}

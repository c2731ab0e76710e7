/*
 * Full-screen final pass of the game scene, with a vignette pass added on top of it. Each update,
 * the final shader's first float gets a crash flash that fades out over 500 timer units, and its
 * second float gets a smoothed danger warning. The vignette's float gets a pulse that starts at 1
 * when certain levels are passed and decays every update. The Color setter drives the overlay
 * colour used for fades.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Elements;
using Quasar.Elements.Cameras;
using Quasar.Global;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Language;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using Quasar.Scenes;
using Quasar.Shaders;
using Quasar.GUI.Controls;
using Quasar.GameUtils.Template;
#endregion

namespace AvatarNinja2.Scenes
{
  /// <summary>
  /// The main game scene.
  /// </summary>
  class ANFinalScene : PostprocessScene
  {
    Logic.Stage.Stage stage;
    Camera gameCamera;
    Postprocess vignette;
    /// <summary>
    /// Smoothed value between 0 and 1 that follows the player's danger state.
    /// </summary>
    float warn;
    /// <summary>
    /// Vignette strength. It is set to 1 by the level-passed handler and pulled back towards 0 on
    /// every update.
    /// </summary>
    float fill;

    /// <summary>
    /// Overlay color when fading in and out.
    /// </summary>
    public Vector4 Color { set { PostProcess.Material.DiffuseWithAlpha = value; } }

    /// <summary>
    /// Creates a new scene.
    /// </summary>
    /// <param name="gameCamera"> Camera of the game scene </param>
    /// <param name="texture"> Texture Required to initialize the parent </param>
    public ANFinalScene(Camera gameCamera, Texture2D texture, Logic.Stage.Stage stage)
      : base(texture, ShaderManager.Shaders["Final"])
    {
      this.stage = stage;
      stage.OnLevelPassed += stage_OnLevelPassed;
      this.gameCamera = gameCamera;

      // The order of these adds fixes the slots: Update writes float index 0 for damage and index
      // 1 for warning.
      PostProcess.Material.Vector4Parameters.Add(Vector4.Zero);
      PostProcess.Material.FloatParameters.Add(0);
      PostProcess.Material.FloatParameters.Add(0);

      vignette = new Postprocess(null, ShaderManager.Shaders["Vignette"]);
      vignette.Material.FloatParameters.Add(0);
      Add(vignette);
    }

    void stage_OnLevelPassed(Logic.Stage.Stage obj) {
      // Only levels 1, 5, 9 and so on trigger the pulse. For example, CurrentLevel 5 gives 4 % 4 =
      // 0.
      if ((obj.HazardsManager.CurrentLevel - 1) % 4 == 0)
        fill = 1;
    }

    public override void Update() {
      if (stage != null) {
        float damage = 0;
        // For example, 200 units after a crash flashTimeLeft is 300, so 0.6 is passed to
        // Interpolate.
        long flashTimeLeft = stage.Player.LastCrash + 500L - stage.Timer.TotalTime;
        if (flashTimeLeft > 0)
          damage = GameMath.Interpolate(0, 1, flashTimeLeft / 500f);

        if (!stage.IsInPlayableState)
          damage = 0;

        PostProcess.Material.FloatParameters[0] = damage;

        warn = GameMath.Damping(warn, stage.Player.IsInDanger ? 1 : 0, .1f, Timer.DefaultTimer.LastIntervalSeconds);
        PostProcess.Material.FloatParameters[1] = warn;

        // No interval is passed here, unlike the warn damping, so the decay of the pulse depends
        // on the number of updates.
        fill = GameMath.Damping(fill, 0, .97f);
        vignette.Material.FloatParameters[0] = fill;
      }

      base.Update();
    }
  }
}

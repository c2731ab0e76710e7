/*
 * A HUD line of text, placed 170 units below its parent, that picks one instruction each update
 * from the stage and player state and blinks it while visible. The branches are checked in
 * priority order. If the player is in danger during play, it shows the regenerate prompt when
 * magic is available and the recover-rhythm prompt when it is not. Otherwise it shows the
 * keep-rhythm hint early in the run, and after that the combo prompt while magic is available. The
 * combo prompt shows only until the player's magic-fill event has fired a second time.
 */
using Quasar.Meshes.Text;
using Quasar.Meshes;
using Quasar.Global;
using Quasar.Language;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Quasar.Elements.Cameras;
using Quasar.Shaders;
using Quasar.Elements;
using Quasar.GUI.Controls;
using AvatarNinja2.Logic.Stage;
using Quasar.GameUtils.Template;
using Quasar.GUI.Controls.GroupControls;

namespace AvatarNinja2.Items.Game.HUD {
  class DangerWarning : Quasar.RenderItem {
    Logic.Stage.Stage stage;
    TextMesh mesh;
    /// <summary>
    /// Set by the first magic-fill event, so that the next one can retire the combo prompt.
    /// </summary>
    bool wasMagicAvailable;

    /// <summary>
    /// These texts are translated and formatted once, when the item is created. The triggers are
    /// the ones the player reads: LT casts the combo spell, RT regenerates.
    /// </summary>
    string hintText = string.Format("PRESS_{0}_TO_KEEP_RYTHM".Translate(), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A));
    string dangerText = string.Format("PRESS_{0}_TO_RECOVER_RYTHM".Translate(), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.A));
    string comboText = string.Format("PRESS_{0}_TO_CAST_COMBO_SPELL".Translate(), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.LeftTrigger));
    string regenText = string.Format("PRESS_{0}_TO_CAST_REGENERATE_SPELL".Translate(), ButtonInstructions.ButtonToCharacter(ButtonInstructions.InstructionsButtons.RightTrigger));

    /// <summary>
    /// Cleared on the second magic-fill event, which hides the combo branch in DoUpdate for good.
    /// </summary>
    bool magicMessageAvailable = true;

    public DangerWarning(Logic.Stage.Stage stage) {
      this.stage = stage;
      mesh = new TextMesh(GameTemplate.StandardFont, new TextDrawProperties(HorizontalAlignment.Center), 100, false);
      // The handler counts fills: the first one only sets wasMagicAvailable, and any later one
      // clears magicMessageAvailable.
      stage.Player.OnMagicFill += Player_OnMagicFill;

      addMesh(mesh);

      transform.Translation = new Vector3(0, -170, 0);
    }

    void Player_OnMagicFill(Logic.Stage.Entities.Player obj) {
      if (wasMagicAvailable) {
        magicMessageAvailable = false;
      } else {
        wasMagicAvailable = true;
      }
    }

    protected override void DoUpdate() {
      if (stage.IsInPlayableState && stage.Player.IsInDanger) {
        Visible = true;

        if (stage.Player.IsMagicAvailable) {
          mesh.Text = regenText;
        } else {
          mesh.Text = dangerText;
        }
      } else if (stage.IsInPlayableState && stage.Timer.TotalTime < 10000) {
        Visible = true;
        mesh.Text = hintText;
      } else if (stage.Player.IsMagicAvailable && magicMessageAvailable) {
        Visible = true;
        mesh.Text = comboText;
      } else {
        Visible = false;
      }

      if (Visible) {
        // The alpha alternates between 0 and 1 every 150 units of the default timer: a total time
        // of 0–149 gives alpha 0, and 150–299 gives alpha 1.
        mesh.FirstMaterial.Alpha = ((int)(Timer.DefaultTimer.TotalTime / 150) % 2 == 0 ? .0f : 1f);
      }

      base.DoUpdate();
    }
  }
}

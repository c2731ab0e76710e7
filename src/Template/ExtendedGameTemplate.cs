/*
 * Customizes the shared GUI template for this game. The constructor sets HUD geometry, menu
 * sounds, dialog colours and two group layouts, and registers a HighScores creator. The factory
 * overrides choose which element class renders each control: main-menu selectors and buttons get
 * menu-styled items, those in other groups get settings-styled items, and the main-menu group is
 * drawn tilted. Fonts are fetched lazily on first use and cached in static fields.
 */
using AvatarNinja2.Config;
using AvatarNinja2.Logic.Stage.Entities;
using AvatarNinja2.Scenes;
using AvatarNinja2.Template.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Quasar;
using Quasar.Audios;
using Quasar.Elements;
using Quasar.Elements.Cameras;
using Quasar.Global;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GUI.Elements;
using Quasar.Language;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Particles;
using Quasar.GameUtils.Template;

namespace AvatarNinja2.Template
{
  class ExtendedGameTemplate : GameTemplate
  {
    /// <summary>
    /// These statics hide the GameTemplate members of the same names, so code that reads them
    /// through GameTemplate still sees the base values.
    /// </summary>
    public static new string Template = "Game";

    private static BitmapFont menuFont = null;
    private static BitmapFont hudFont = null;
    public new static Vector3 HUDTitleColor = GameMath.RGBToVector(200, 20, 20);
    public new static Vector3 HUDChangedColor = GameMath.RGBToVector(200, 200, 20);
    public new static Vector3 HUDColor = GameMath.RGBToVector(255, 255, 255);
    /// <summary>
    /// Both font properties look up the Menu font the first time they are read and reuse it
    /// afterwards.
    /// </summary>
    public static BitmapFont MenuFont { get { return menuFont == null ? (menuFont = Quasar.Meshes.Text.BitmapFontManager.Fonts["Menu"]) : menuFont; } }
    public static BitmapFont HUDFont { get { return hudFont == null ? (hudFont = Quasar.Meshes.Text.BitmapFontManager.Fonts["Menu"]) : hudFont; } }

    public override Vector2 GetButtonSize(Button button)
    {
      // Every button gets the same 400 × 64 size, whatever its content.
      return new Vector2(400, 64);
    }
    public ExtendedGameTemplate()
    {
      HUDRectangleMargins[3] = 17;
      HUDRectanglePatternSize[0] = HUDRectanglePatternSize[1] = 128;

      // The first two sounds use names from the base template, and cancel and move use fixed
      // effect names.
      interactionAudio = new PooledAudio(SoundEffectManager.SoundEffects[interactAudioName], 3);
      selectorAudio = new PooledAudio(SoundEffectManager.SoundEffects[selectorAudioName], 5);
      cancelAudio = new PooledAudio(SoundEffectManager.SoundEffects["MenuBack"], 3);
      moveAudio = new PooledAudio(SoundEffectManager.SoundEffects["MenuMove"], 3);

      DialogTitleColor = GameMath.RGBToVector(255, 186, 20);
      DialogTitleColorDisabled = GameMath.RGBToVector(60, 205, 60);

      GroupConfigurationManager.Config.AddConfig("MainMenuGroup", new GroupConfiguration()
      {
        Loop = true,
        NavigateMode = GroupNavigateMode.Selector,
        Position = new Vector2(Camera2D.PseudoBackBufferWidth * 0.375f, Camera2D.PseudoBackBufferHeight * 0.125f),
        Margin = -5,
        HorizontalMode = GroupHorizontalLayoutMode.Central,
      });
      GroupConfigurationManager.Config.AddConfig("MainGroup", new GroupConfiguration()
      {
        Loop = true,
        NavigateMode = GroupNavigateMode.Selector,
        Margin = 10,
      });

      // Creators

      GroupControlCreatorManager.Instance.addFactory("HighScores", Controls.HighScoresCreator.Instance);
    }

    public override GroupControlElement CreateGroupControl(GroupControl control, Group group)
    {
      // HighScores is matched before the group check, so it gets a HighScoresNode in any group.
      // Other types fall through to the base template.
      switch (control.ControlType)
      {
        case "HighScores": return new HighScoresNode(control as HighScores);
      }
      if (group.Id == "MainMenuGroup")
      {
        switch (control.ControlType)
        {
          case "Selector": return new MenuSelectorItem(control as Selector);
          case "Button": return new MenuButtonItem(control as Button);
        }
      }
      else
      {
        switch (control.ControlType)
        {
          case "Selector": return new SettingsSelectorItem(control as Selector);
          case "Button": return new SettingsButtonItem(control as Button);
        }
      }
      return base.CreateGroupControl(control, group);
    }
    public override DialogNode CreateDialog(Layout layout)
    {
      return new GameDialogNode(layout.ActiveDialog);
    }
    public override GroupNode CreateGroup(Group group)
    {
      GroupNode gn = base.CreateGroup(group);
      if (group.Id == "MainMenuGroup")
      {
        // Tilts the whole main-menu group 5 degrees about the view axis.
        gn.Transform.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.ToRadians(-5));
      }
      return gn;
    }

    public override Element CreateControl(Control control)
    {
      switch (control.ControlType)
      {
        // StageLoader controls get no visual element.
        case "StageLoader": return null;
        case "Controls":
          (control as Template.Controls.Controls).OnCancel += OnControlCancelled;
          return new Template.Controls.ControlsItem(control as Template.Controls.Controls);
        case "Shop":
          return new Template.Controls.ShopItem(control as Template.Controls.Shop);
        case "HighScores":
          return new Template.Controls.ProHighScoresNode(control as Template.Controls.ProHighScores);
      }
      return base.CreateControl(control);
    }

    protected override void CreateElement(Layout layout, LayoutElement element)
    {
      // Each layout element receives a title built from its layout.
      element.addChild(new LayoutTitle(layout));
    }
  }
}

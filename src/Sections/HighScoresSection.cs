/*
 * Shows the high-scores screen. A ProHighScores control and a button hint for X (Back) sit in a
 * titled layout. Cancel from either the control or the layout returns to the Extras section. Each
 * main-loop pass shows a one-time warning message until the game config records it as seen, then
 * sets the player's presence.
 */
using AvatarNinja2.Config;
using AvatarNinja2.Template;
using AvatarNinja2.Template.Controls;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Sections;
using Quasar.Language;
using Quasar.GUI;
using Quasar.Global;
using Quasar.GameUtils.Game;
using Quasar.GUI.Controls;
using Quasar.GameUtils.Logic.Mode;
using Quasar.GameUtils.Player;

namespace AvatarNinja2.Sections
{
  class HighScoresSection : GUISection
  {
    ProHighScores highScores;
    public HighScoresSection()
      : base(ExtendedGameState.HighScores, new Layout("", Quasar.Language.LanguageManager.Texts["HIGH_SCORES_TITLE"], ExtendedGameTemplate.Template))
    {
      highScores = new ProHighScores(Layout);
      highScores.OnCancel += highScores_OnCancel;
      Layout.AddControl(highScores);
      ButtonInstructions bi = new ButtonInstructions(Layout);
      bi.Instructions.Add(new System.Collections.Generic.KeyValuePair<ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.X, Quasar.Language.LanguageExtender.Translate("BACK")));
      Layout.AddControl(bi);
      Layout.OnCancel += OnCancel;
    }
    void highScores_OnCancel(ProHighScores arg1, Microsoft.Xna.Framework.PlayerIndex arg2)
    {
      GoBack();
    }
    void ShowWarning()
    {
      // The translated warning text is used as a format string, and its {0} placeholder is filled
      // with the lower-case game title.
      Layout.ShowMessage(Quasar.Language.LanguageExtender.Translate("HIGH_SCORES"), string.Format(Quasar.Language.LanguageExtender.Translate("HIGH_SCORES_WARNING_{0}"), Quasar.Language.LanguageExtender.Translate("GAME_TITLE_LOWCASE")));
      Config.GameConfig.HighScoresWarningIsShown();
    }
    bool OnCancel(Template.Controls.ProHighScores ph, Microsoft.Xna.Framework.PlayerIndex whoPressed)
    {
      GoBack();
      return true;
    }
    bool OnCancel(Layout layout, Microsoft.Xna.Framework.PlayerIndex whoPressed)
    {
      GoBack();
      return true;
    }
    /// <summary>
    /// Leaves the section by setting the game's next section id, so the switch happens outside this
    /// handler.
    /// </summary>
    void GoBack()
    {
      (Quasar.Global.Engine.Game as BaseGame).NextGameSectionId = ExtendedGameState.Extras;
    }

    public override void MainLoop()
    {
      // HighScoresWarningIsShown is called right after the message, so later passes skip it.
      if (!Config.GameConfig.HighScoresWarningShown) ShowWarning();
      Player.SetPresence(GamerPresenceMode.PreferencesMenu);
      base.MainLoop();
    }
    public override void Dispose()
    {
      base.Dispose();
    }
  }
}

/*
 * Builds the Extras menu: five buttons in one group, a legend for the A and B buttons, and cancel
 * handling that returns to the main menu. Settings and High Scores switch sections by state id.
 * Other Games, Credits and Stats each build a new section object and pass it this section's Id.
 * Every main-loop pass sets the player's presence to InShop before running the base loop.
 */
using System.Collections.Generic;
using Quasar.GameUtils.Sections;
using Quasar.Elements.Cameras;
using Quasar.GUI;
using Quasar.Language;
using Quasar.Global;
using Quasar.GUI.Controls;
using Microsoft.Xna.Framework;
using Quasar.GUI.Controls.GroupControls;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Player;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Template;

namespace AvatarNinja2.Sections
{
    class ExtrasSection : GUISection
    {
        public ExtrasSection()
            : base(ExtendedGameState.Extras, new Layout("", LanguageManager.Texts["EXTRAS_TITLE"], ExtendedGameTemplate.Template))
        {
            Group group = new Group(Layout);
            group.SetId("MainMenuGroup");
            // Each button gets an id string, a translated label and a click handler, in the order
            // they appear in the menu.
            AddButton(group, "Settings", "SETTINGS".Translate(), SettingsButtonClick);
            AddButton(group, "Stats", "STATS".Translate(), StatsButtonClick);
            AddButton(group, "Credits", "CREDITS".Translate(), CreditsButtonClick);
            AddButton(group, "HighScores", "HIGH_SCORES".Translate(), HighScoresButtonClick);
            AddButton(group, "OtherGames", "OTHER_GAMES".Translate(), OtherGamesButtonClick);
            group.OnCancel += GroupCancel;
            Layout.AddControl(group);

            ButtonInstructions buttons = new ButtonInstructions(Layout);
            buttons.Instructions.Add(new KeyValuePair<ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.A, "OK".Translate()));
            buttons.Instructions.Add(new KeyValuePair<ButtonInstructions.InstructionsButtons, string>(ButtonInstructions.InstructionsButtons.B, "BACK".Translate()));
            Layout.AddControl(buttons);

            // Cancel is handled both here and on the group, and both paths lead to the main menu.
            Layout.OnCancel += LayoutCancel;
        }

        public bool LayoutCancel(Layout layout, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        public bool GroupCancel(Group group, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        public void BackButtonClick(Button button, PlayerIndex whoPressed)
        {
            Back();
        }

        /// <summary>
        /// Every back path goes through this method, so changing where "back" leads needs changing
        /// only here.
        /// </summary>
        private void Back()
        {
            ((BaseGame)Engine.Game).GoToMainMenu();
        }

        /// <summary>
        /// Navigates by setting the next section id, whereas the handlers below hand over a
        /// ready-built section object.
        /// </summary>
        private void SettingsButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Settings;
        }

        private void HighScoresButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.HighScores;
        }

        public void OtherGamesButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSection = new OtherGamesSection(Id);
        }

        public void CreditsButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSection = new CreditsSection(Id);
        }

        /// <summary>
        /// Passes the player who pressed the button, so the stats page is built for that
        /// controller.
        /// </summary>
        public void StatsButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSection = new StatsSection(whoPressed, Id, ExtendedGameTemplate.Template);
        }

        public override void MainLoop()
        {
            // Set on every pass of the loop rather than once on entry.
            Player.SetPresence(GamerPresenceMode.InShop);

            base.MainLoop();
        }
    }
}

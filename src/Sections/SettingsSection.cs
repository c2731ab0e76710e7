/*
 * Builds the settings menu as a GUI section: one group holding two on/off selectors and a Controls
 * button, plus A/B instructions. Each selector change writes straight to the live setting: the
 * config's vibration flag or the P2P score manager's Enabled flag. Only Back saves the config, so
 * going to the Controls screen leaves changes unsaved until the player later backs out of this
 * menu. Both cancel paths, the group's and the layout's, end in Back, which saves and moves to
 * Extras.
 */
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Sections;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GUI.Controls.GroupControls;
using Quasar.Global;
using Quasar.Language;
using AvatarNinja2.Template;

namespace AvatarNinja2.Sections
{
    /// <summary>
    /// Settings menu: vibration and score sharing selectors and the controls screen. The config is
    /// saved when leaving back to Extras.
    /// </summary>
    class SettingsSection : GUISection
    {
        /// <summary>
        /// Selector with the options off (0) and on (1).
        /// </summary>
        class OnOffSelector : Selector
        {
            /// <summary>
            /// Option keys 0 and 1 are the values VibrationChange and SharingChange compare
            /// against. The starting option comes from the current setting, so the selector opens
            /// showing it.
            /// </summary>
            public OnOffSelector(Layout layout, Group group, string id, string text, bool on)
                : base(layout, group)
            {
                SetId(id);
                Text = text;
                options.Add(0, LanguageExtender.Translate("OFF"));
                options.Add(1, LanguageExtender.Translate("ON"));
                currentOption = on ? 1 : 0;
            }
        }

        public SettingsSection()
            : base(ExtendedGameState.Settings, new Layout("", LanguageExtender.Translate("SETTINGS"), ExtendedGameTemplate.Template))
        {
            Group group = new Group(Layout);
            group.SetId("MainGroup");

            // The selectors open on the current values: vibration from the game config, sharing
            // from the P2P score manager's live flag.
            OnOffSelector vibration = new OnOffSelector(Layout, group, "Vibration", LanguageExtender.Translate("VIBRATION"), Config.GameConfig.VibrationEnabled);
            vibration.OnChange += VibrationChange;
            group.addControl(vibration);

            OnOffSelector sharing = new OnOffSelector(Layout, group, "ScoreSharing", LanguageExtender.Translate("SCORE_SHARING"), Scores.GameP2PScoreManager.Enabled);
            sharing.OnChange += SharingChange;
            group.addControl(sharing);

            AddButton(group, "Controls", LanguageExtender.Translate("CONTROLS"), ControlsButtonClick);
            // Cancel is handled on both the group and the layout, so B leaves the menu whichever
            // of them receives it. Both handlers return true, marking the cancel as handled.
            group.OnCancel += GroupCancel;
            Layout.AddControl(group);

            ButtonInstructions buttons = new ButtonInstructions(Layout);
            buttons.AddInstructions(ButtonInstructions.InstructionsButtons.A, "OK".Translate());
            buttons.AddInstructions(ButtonInstructions.InstructionsButtons.B, "BACK".Translate());
            Layout.AddControl(buttons);

            Layout.OnCancel += LayoutCancel;
        }

        void VibrationChange(Selector selector, int selection, string value)
        {
            Config.GameConfig.VibrationEnabled = selection == 1;
        }

        /// <summary>
        /// Sets the live flag; GameP2PConfig copies it into the config when it is saved.
        /// </summary>
        void SharingChange(Selector selector, int selection, string value)
        {
            Scores.GameP2PScoreManager.Enabled = selection == 1;
        }

        void ControlsButtonClick(Button button, PlayerIndex whoPressed)
        {
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Controls;
        }

        bool LayoutCancel(Layout layout, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        bool GroupCancel(Group group, PlayerIndex whoPressed)
        {
            Back();
            return true;
        }

        void Back()
        {
            Config.GameConfig.SaveConfig();
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Extras;
        }
    }
}

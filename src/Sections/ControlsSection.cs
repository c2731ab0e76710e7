/*
 * Defines the menu section for the Controls game state: its layout holds the template's Controls
 * picture control and a B-for-back instruction. Cancelling the picture control sets the game's
 * next section to Settings, which is the only way out of this screen shown here.
 */
using Quasar.GameUtils.Game;
using Quasar.GameUtils.Sections;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.Global;
using Quasar.Language;
using AvatarNinja2.Template;

namespace AvatarNinja2.Sections
{
    /// <summary>
    /// Shows the controls picture; B goes back to the settings.
    /// </summary>
    class ControlsSection : GUISection
    {
        public ControlsSection()
            : base(ExtendedGameState.Controls, new Layout("", LanguageExtender.Translate("CONTROLS"), ExtendedGameTemplate.Template))
        {
            Template.Controls.Controls controls = new Template.Controls.Controls(Layout);
            controls.OnCancel += Back;
            Layout.AddControl(controls);

            ButtonInstructions buttons = new ButtonInstructions(Layout);
            buttons.AddInstructions(ButtonInstructions.InstructionsButtons.B, "BACK".Translate());
            Layout.AddControl(buttons);
        }

        /// <summary>
        /// Goes to Settings rather than Extras because the settings menu's Controls button is what
        /// opens this screen.
        /// </summary>
        void Back()
        {
            ((BaseGame)Engine.Game).NextGameSectionId = ExtendedGameState.Settings;
        }
    }
}

/*
 * Defines the game's "General" config section with two boolean items. The constructor registers
 * each item with its default. Each property get or set then looks the item up again by the same
 * key constant, so other code reads and writes the stored value directly.
 */
using Quasar.GameUtils.Config;

namespace AvatarNinja2.Config
{
    /// <summary>
    /// Config section holding whether the high-score warning was shown (default off) and whether
    /// vibration is enabled (default on).
    /// </summary>
    public class GeneralConfigSection : ConfigSection
    {
        private const string GENERAL = "General";
        /// <summary>
        /// These strings are both the names the items are registered under and the keys the getters
        /// and setters look them up by, so the two uses must stay identical.
        /// </summary>
        private const string HIGH_SCORES_WARNING_SHOWN = "High_Scores_Warning_Shown";
        private const string VIBRATION_ENABLED = "Vibration_Enabled";

        public bool HighScoresWarningShown
        {
            get { return GetItem<bool>(HIGH_SCORES_WARNING_SHOWN).Value; }
            set { GetItem<bool>(HIGH_SCORES_WARNING_SHOWN).Value = value; }
        }

        public bool VibrationEnabled
        {
            get { return GetItem<bool>(VIBRATION_ENABLED).Value; }
            set { GetItem<bool>(VIBRATION_ENABLED).Value = value; }
        }

        public GeneralConfigSection()
            : base(GENERAL)
        {
            AddItem(ConfigParameter.CreateBoolParameter(HIGH_SCORES_WARNING_SHOWN, false));
            AddItem(ConfigParameter.CreateBoolParameter(VIBRATION_ENABLED, true));
        }
    }
}

/*
 * Stores whether peer-to-peer score sharing is on, as one boolean setting in the "Game_P2P" config
 * section, with a default of true. Gather copies the score manager's live flag into the setting
 * and Apply pushes the setting back. The P2PEnabled property touches only the stored setting, not
 * the manager.
 */
using Quasar.GameUtils;
using Quasar.GameUtils.Config;

namespace AvatarNinja2.Scores
{
    public class GameP2PConfig : ConfigSection
    {
        private const string GAME_P2P = "Game_P2P";
        private const string P2P_SCORES_ENABLED = "P2P_Scores_Enabled";

        public bool P2PEnabled
        {
            get { return GetItem<bool>(P2P_SCORES_ENABLED).Value; }
            set { GetItem<bool>(P2P_SCORES_ENABLED).Value = value; }
        }

        public GameP2PConfig()
            : base(GAME_P2P)
        {
            AddItem(ConfigParameter.CreateBoolParameter(P2P_SCORES_ENABLED, true));
        }

        protected override void Gather()
        {
            GetItem<bool>(P2P_SCORES_ENABLED).Value = GameP2PScoreManager.Enabled;
        }

        protected override void Apply()
        {
            GameP2PScoreManager.Enabled = GetItem<bool>(P2P_SCORES_ENABLED).Value;
        }
    }
}

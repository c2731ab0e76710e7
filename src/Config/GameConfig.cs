/*
 * Keeps the game's saved settings in one shared instance, which the static constructor creates
 * before any static member is used. The base class is given "config.xml" and "Config", and the
 * constructor registers a general section and a P2P section with it through AddItem. The static
 * properties read and write fields on those sections. Changes stay in memory until SaveConfig or
 * HighScoresWarningIsShown calls Save, and LoadConfig calls Load. Gather and Apply are empty
 * overrides.
 */
using Microsoft.Xna.Framework;

using Quasar.Global;
using Quasar.ContentPipeline;

using Quasar.GameUtils;
using Quasar.GameUtils.Config;

namespace AvatarNinja2.Config
{
    class GameConfig : ConfigFile
    {
        static GameConfig()
        {
            GameConfig.instance = new GameConfig();
        }

        private static GameConfig instance;

        public static GameConfig Instance
        {
            get { return GameConfig.instance; }
        }


        private GeneralConfigSection generalConfig;
        private Scores.GameP2PConfig p2pConfig;

        public GameConfig()
            : base("config.xml", "Config")
        {
            generalConfig = new GeneralConfigSection();
            this.AddItem(generalConfig);

            p2pConfig = new Scores.GameP2PConfig();
            this.AddItem(p2pConfig);
        }

        public static bool HighScoresWarningShown
        {
            get { return GameConfig.instance.generalConfig.HighScoresWarningShown; }
            set { GameConfig.instance.generalConfig.HighScoresWarningShown = value; }
        }

        public static bool VibrationEnabled
        {
            get { return GameConfig.instance.generalConfig.VibrationEnabled; }
            set { GameConfig.instance.generalConfig.VibrationEnabled = value; }
        }

        public static bool P2PEnabled
        {
            get { return GameConfig.instance.p2pConfig.P2PEnabled; }
            set { GameConfig.instance.p2pConfig.P2PEnabled = value; }
        }

        /// <summary>
        /// Sets the flag and saves straight away, so the warning state is stored without a separate
        /// SaveConfig call.
        /// </summary>
        public static void HighScoresWarningIsShown()
        {
            GameConfig.HighScoresWarningShown = true;
            GameConfig.instance.Save();
        }

        public static void SaveConfig()
        {
            GameConfig.instance.Save();
        }

        public static void LoadConfig()
        {
            GameConfig.instance.Load();
        }

        protected override void Gather()
        {
        }

        protected override void Apply()
        {
        }

    }
}

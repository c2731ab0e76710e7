/*
 * Builds the in-game HUD for one stage from four corner anchors, each holding text fields or bars.
 * Every update hides the HUD while the stage is starting or finished. The level, score, multiplier
 * and leaderboard-rank texts are rebuilt only when their cached values change. The rank is looked
 * up against a score period that is stepped down while the player sits in first place. The next
 * higher leaderboard entry's gamer and score are shown beside the rank, and in trial mode the rank
 * shows a translated trial notice instead.
 */
using Quasar;
using Quasar.Elements.Cameras;
using Quasar.Language;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Mode.Arcade;
using Quasar.Meshes.Text;
using Quasar.Global;
using AvatarNinja2.Scores;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Logic.Mode;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
namespace AvatarNinja2.Items.Game.HUD
{
    class BasicHUDItem : RenderItem
    {

        private const float HEIGHT = 30;

        private Stage stage;
        private HUDText currentLevel;
        private HUDText currentScore;
        private HUDText globalPosition;
        private HUDText multiplier;
        private HUDText nextGlobal;

        private RenderItem topLeft;
        private RenderItem bottomRight;
        private RenderItem bottomLeft;
        private RenderItem topRight;

        private RythmBar rythmBar;
        private NextBar nextBar;
        private LevelBar levelBar;

        public BasicHUDItem(Stage stage) {
            this.stage = stage;

            // The anchors sit 40% of the pseudo back buffer width and 35% of its height from the
            // centre. For example, a 1280 by 720 buffer gives left -512, right 512, up 252 and
            // down -252.
            float left = -0.40f * Camera2D.PseudoBackBufferWidth;
            float right = 0.4f * Camera2D.PseudoBackBufferWidth;
            float up = 0.35f * Camera2D.PseudoBackBufferHeight;
            float down = -0.35f * Camera2D.PseudoBackBufferHeight;

            topLeft = new RenderItem();
            topLeft.Transform.Translation = new Vector3(left, up, 0);
            // The top-left anchor is rotated -3 degrees about the Z axis, and anything parented to
            // it takes on that rotation.
            topLeft.Transform.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, MathHelper.ToRadians(-3));
            addChild(topLeft);
            
            bottomRight = new RenderItem();
            bottomRight.Transform.Translation = new Vector3(right, down, 0);
            addChild(bottomRight);

            topRight = new RenderItem();
            topRight.Transform.Translation = new Vector3(right, up, 0);
            addChild(topRight);



            rythmBar = new RythmBar(stage);
            // The rhythm bar is offset 110 units left of the bottom-right corner, and the
            // multiplier text below sits 48 units left of it.
            rythmBar.Transform.Translation = new Vector3(-110, 0, 0);
            bottomRight.addChild(rythmBar);


            bottomLeft = new RenderItem();
            bottomLeft.Transform.Translation = new Vector3(left, down, 0);
            addChild(bottomLeft);

            levelBar = new LevelBar(stage);
            levelBar.Transform.Translation = new Vector3(0, 40, 0);
            bottomLeft.addChild(levelBar);

            currentLevel = new HUDText(HorizontalAlignment.Left, new Vector2(128, 100));
            currentLevel.Title = LanguageExtender.Translate("HUD_LEVEL");
            bottomLeft.addChild(currentLevel);

      


            globalPosition = new HUDText(HorizontalAlignment.Center, new Vector2(200, 100), false, true);
            globalPosition.Title = LanguageExtender.Translate("HUD_WORLDPOS");
            globalPosition.Transform.Translation = new Vector3(0, -80, 0);
            topRight.addChild(globalPosition);

            currentScore = new HUDText(HorizontalAlignment.Center, new Vector2(200, 100));
            currentScore.Transform.Translation = new Vector3(0, 0, 0);
            currentScore.Title = LanguageExtender.Translate("HUD_SCORE");
            topRight.addChild(currentScore);

            nextBar = new NextBar();
            nextBar.Transform.Translation = new Vector3(-110, 0, 0);
            topRight.addChild(nextBar);

            multiplier = new HUDText(HorizontalAlignment.Left, new Vector2(128, 100));
            multiplier.Title = LanguageExtender.Translate("HUD_MULTIPLIER");
            multiplier.Transform.Translation = new Vector3(-48, 0, 0);
            bottomRight.addChild(multiplier);

            nextGlobal = new HUDText(HorizontalAlignment.Center, new Vector2(200, 80), true, false);
            nextGlobal.Transform.Translation = new Vector3(-400, 20,0);
            topRight.addChild(nextGlobal);
          
            
        }

        /// <summary>
        /// This starts at -1, which no rank computed below can equal, so the first update always
        /// fills the rank text.
        /// </summary>
        int lastGlobalPosition = -1;
        /// <summary>
        /// This is the period that ranks are looked up in. DoUpdate only ever decrements it, so
        /// once it has moved past Daily, it stays on the wider period for the rest of this item's
        /// life.
        /// </summary>
        ScorePeriod lastPeriod = ScorePeriod.Daily;
 
        /// <summary>
        /// Starts at -1 so the starting score of 0 is shown too.
        /// </summary>
        long lastScore = -1;

        uint lastLevel;
        /// <summary>
        /// This holds the multiplier times ten, truncated. For example, 1.25 and 1.29 both store
        /// 12, so changes smaller than a tenth do not rebuild the text.
        /// </summary>
        int lastMultiplier;
        protected override void DoUpdate()
        {
            ArcadeGameData data = (GameManager.CurrentGame as ArcadeGameData);

            // The HUD is shown in the Created, Playing and Paused states and hidden only in
            // Starting and Finished.
            if (stage.StageState == StageState.Finished || 
                stage.StageState == StageState.Starting)
            {
                Visible = false;
            }
            else {
                Visible = true;
            }


          
            if (stage.HazardsManager.CurrentLevel != lastLevel) {
                lastLevel = stage.HazardsManager.CurrentLevel;

                // Setting Length to 0 empties the builder before the new number is appended, and
                // Changed() is called after each refill.
                currentLevel.DataBuilder.Length = 0;
                currentLevel.DataBuilder.AppendNumber(lastLevel);
                currentLevel.Changed();
            }

            long score = data.Score.CurrentScore;


            if (score != lastScore) {
                lastScore = score;
                currentScore.DataBuilder.Length = 0;
                currentScore.DataBuilder.AppendNumber(score, AppendNumberOptions.CommaSeparated);
                currentScore.Changed();
            }

            // Both values are compared after scaling by ten and truncating, matching how
            // lastMultiplier is stored.
            if ((int)(data.Score.Multiplier*10) != lastMultiplier) {
                lastMultiplier = (int)(data.Score.Multiplier*10);
                multiplier.DataBuilder.Length = 0;
                multiplier.DataBuilder.AppendNumber(data.Score.Multiplier, 1);
                multiplier.Changed();
            }
            
         
     
            // The organizer's position is offset by one to turn it into a rank that starts at 1.
            int position = GameP2PScoreManager.Instance.ScoreOrganizer.PositionForScore(score, lastPeriod) + 1;

            // While the score ranks first in the current period, the code decrements the period
            // and looks again. It stops at the first period where the score is not first, or at
            // AllTime.
            while (position == 1 && lastPeriod > ScorePeriod.AllTime)
            {
                lastPeriod--;
                position = GameP2PScoreManager.Instance.ScoreOrganizer.PositionForScore(score, lastPeriod) + 1;
            }

            // The next bar receives position, period and score on every frame, not only when they
            // change.
            nextBar.GlobalPosition = position;
            nextBar.ScorePeriod = lastPeriod;
            nextBar.CurrentScore = score;

            

            // In trial mode the notice is assigned on every frame and the rank branch is skipped,
            // so lastGlobalPosition is not updated.
            if (Guide.IsTrialMode) {
                globalPosition.DataText = LanguageExtender.Translate("TRIAL_MODE");
                nextGlobal.Visible = false;
            }
            else if (lastGlobalPosition != position) {
                lastGlobalPosition = position;
                globalPosition.DataBuilder.Length = 0;
                globalPosition.DataBuilder.AppendNumber(position, AppendNumberOptions.CommaSeparated);
                globalPosition.Ordinal = GameMath.OrdinalFor(position, true);
                globalPosition.Changed();

                // At rank 1 nobody is ahead, so the next-entry text is hidden.
                nextGlobal.Visible = position > 1;

                if (position > 1) {
                    // Rank r sits at zero-based index r-1, so the entry just above it is at r-2.
                    // For example, at rank 5 this reads index 3, the fourth-placed entry. The
                    // aggregated list for lastPeriod must therefore hold at least position-1
                    // entries.
                    GameHighscore highScore = GameP2PScoreManager.Instance.AggregateHighscores(lastPeriod)[position-2];
                    nextGlobal.Title = highScore.Gamer;
                    nextGlobal.DataBuilder.Length = 0;
                    nextGlobal.DataBuilder.AppendNumber(highScore.Score, AppendNumberOptions.CommaSeparated);
                    nextGlobal.Changed();
                }

                // The title is set inside the position-changed branch, so it reflects the period
                // in use when the rank last changed.
                switch (lastPeriod) {
                    case ScorePeriod.AllTime:
                        globalPosition.Title = LanguageExtender.Translate("HUD_WORLDPOS");
                        break;
                    case ScorePeriod.Daily:
                        globalPosition.Title = LanguageExtender.Translate("HUD_WORLDPOS_DAILY");
                        break;
                    case ScorePeriod.Monthly:
                        globalPosition.Title = LanguageExtender.Translate("HUD_WORLDPOS_MONTHLY");
                        break;
                    case ScorePeriod.Weekly:
                        globalPosition.Title = LanguageExtender.Translate("HUD_WORLDPOS_WEEKLY");
                        break;
                }
            }

            // The base update runs last, after the texts and bars have been given this frame's
            // values.
            base.DoUpdate();
        }

    }
}

/*
 * Keeps the running arcade score for one stage by subscribing to its extra-score and bonus-score
 * events. Each event raises OnScoreChanged with the amount that arrived.
 */
using System;
using AvatarNinja2.Logic.Stage;

namespace AvatarNinja2.Logic.Mode.Arcade
{
    class ArcadeScoreManager
    {
        public event Action<uint> OnScoreChanged;

        protected Stage.Stage stage;
        private long score;

        public ArcadeScoreManager(Stage.Stage stage)
        {
            this.stage = stage;
            this.stage.OnExtraScore += this.OnExtraScore;
            this.stage.OnBonusScore += this.OnBonusScore;
        }

        private void OnBonusScore(Stage.Stage s, uint extraScore)
        {
            // Bonus points are scaled by the player's current multiplier and truncated: 100 at
            // multiplier 1.5 adds 150. Listeners still receive the unscaled 100.
            this.score += (uint)(extraScore * this.stage.Player.Multiplier);
            this.Invoke(extraScore);
        }

        private void OnExtraScore(Stage.Stage s, uint extraScore)
        {
            this.score += extraScore;
            this.Invoke(extraScore);
        }

        public float Multiplier
        {
            get
            {
                return this.stage.Player.Multiplier;
            }
        }

        public long CurrentScore
        {
            get
            {
                return this.score;
            }
        }

        protected void Invoke(uint addedScore)
        {
            if (this.OnScoreChanged != null)
                this.OnScoreChanged(addedScore);
        }
    }
}

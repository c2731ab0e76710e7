using System.Collections.Generic;
using Quasar;
using Quasar.Global;
using Quasar.Meshes;
using Quasar.Meshes.Text;
using Quasar.GameUtils.Scores;
using Microsoft.Xna.Framework;
using AvatarNinja2.Scores;
using AvatarNinja2.Template;

namespace AvatarNinja2.Items.Game.HUD
{
    /// <summary>
    /// Bar filling toward the score of the entry just above the player on the board of
    /// ScorePeriod, with the score still needed to pass it. Hidden at rank 1.
    /// </summary>
    class NextBar : RenderItem
    {
        private const float WIDTH = 200f;

        private BorderedRectangle bar;
        private TextMesh text;

        private int globalPosition;
        private ScorePeriod scorePeriod;
        private long currentScore;

        public int GlobalPosition
        {
            set { globalPosition = value; }
        }

        public ScorePeriod ScorePeriod
        {
            set { scorePeriod = value; }
        }

        public long CurrentScore
        {
            set { currentScore = value; }
        }

        public NextBar()
            : base()
        {
            bar = RythmBar.AddBar(this, WIDTH, -80f, new Vector3(1f, 1f, 0f));

            text = new TextMesh(ExtendedGameTemplate.HUDFont, new TextDrawProperties(0.6f, new Vector2(0, -80f), HorizontalAlignment.Center), 20, true);
            addMesh(text);
        }

        protected override void DoUpdate()
        {
            // Rank N is index N-1 of the board, so the entry just above is at index N-2.
            // The board is built once a frame, and not at all at rank 1.
            List<GameHighscore> board = globalPosition > 1 ? GameP2PScoreManager.Instance.AggregateHighscores(scorePeriod) : null;
            Visible = board != null && globalPosition - 2 < board.Count;

            if (Visible)
            {
                long target = board[globalPosition - 2].Score;
                float percentage = target > 0 ? MathHelper.Clamp((float)currentScore / target, 0f, 1f) : 1f;

                RythmBar.Fill(bar, WIDTH, percentage);

                text.StringBuilder.Length = 0;
                text.StringBuilder.AppendNumber(target - currentScore, AppendNumberOptions.CommaSeparated);
            }

            base.DoUpdate();
        }
    }
}

// Stand-in for the engine's high-score boards (Quasar.GameUtils.Scores): periods, ranking and per-player lookups over the score manager's list.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Player;
using Quasar.GameUtils.XBLIG.Scores;

namespace Quasar.GameUtils.Scores
{
    /// <summary>AllTime &lt; Monthly &lt; Weekly &lt; Daily (the HUD steps from Daily down to AllTime); Global is AllTime; All means none chosen yet.</summary>
    public enum ScorePeriod { All = -1, AllTime = 0, Monthly, Weekly, Daily, Global = AllTime }

    /// <summary>Boards over the scores its XBLIGScoreManager keeps, best first. The world board holds
    /// every score (local and received), the local board only this machine's; no friends are known,
    /// so the friends board holds the player's own scores.</summary>
    public class SimpleScoreOrganizer<T> where T : XBLIGSimpleHighscore, new()
    {
        /// <summary>All known scores, best first (filled and sorted by the score manager).</summary>
        internal readonly List<T> Scores = new List<T>();

        static bool InPeriod(T score, ScorePeriod period)
        {
            DateTime now = DateTime.Now;
            switch (period)
            {
                case ScorePeriod.Daily: return score.When > now.AddDays(-1);
                case ScorePeriod.Weekly: return score.When > now.AddDays(-7);
                case ScorePeriod.Monthly: return score.When > now.AddMonths(-1);
                default: return true;
            }
        }

        /// <summary>The scores of a board (local only or all) within a period, best first.</summary>
        internal List<T> Board(bool localOnly, ScorePeriod period)
        {
            return Scores.FindAll(s => (!localOnly || s.IsLocal) && InPeriod(s, period));
        }

        /// <summary>Fills target with the world (global) or local board; returns the count.</summary>
        public int GetHighscores(List<T> target, bool global, ScorePeriod period)
        {
            target.Clear();
            target.AddRange(Board(!global, period));
            return target.Count;
        }

        /// <summary>Fills target with the scores of the player and friends (no friends here); returns the count.</summary>
        public int GetFriendHighScores(List<T> target, PlayerIndex player, ScorePeriod period)
        {
            string gamer = player.GetPlayerName();
            target.Clear();
            target.AddRange(Board(false, period).FindAll(s => s.CompareGamer(gamer)));
            return target.Count;
        }

        /// <summary>The player's best score on the world (global) or local board, as GetHighscores picks it, with its zero-based position; null (position 0) if none.</summary>
        public T BestEntry(PlayerIndex who, ScorePeriod period, bool global, out uint position)
        {
            string gamer = who.GetPlayerName();
            List<T> board = Board(!global, period);
            int i = board.FindIndex(s => s.CompareGamer(gamer));
            position = i < 0 ? 0 : (uint)i;
            return i < 0 ? null : board[i];
        }

        /// <summary>Zero-based rank a score would take on the world board: the number of higher scores.</summary>
        public int PositionForScore(long score, ScorePeriod period)
        {
            return Board(false, period).FindAll(s => s.Score > score).Count;
        }
    }
}

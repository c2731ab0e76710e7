using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GUI;
using Quasar.GUI.Controls;
using Quasar.GameUtils.Scores;
using Quasar.Input;
using Quasar.Language;
using AvatarNinja2.Scores;

namespace AvatarNinja2.Template.Controls
{
    /// <summary>
    /// High-score board control. Board 0 is local, 1 is world and 2 is friends, chosen with
    /// Left/Right; Up/Down turn pages of EntriesPerPage entries; X raises OnCancel.
    /// </summary>
    class ProHighScores : InteractiveControl
    {
        public const int EntriesPerPage = 5;
        public const string Type = "HighScores";

        public override string ControlType
        {
            get { return Type; }
        }

        public override bool CheckClick(ClickType type, Vector2 position)
        {
            return false;
        }

        public event Action<ProHighScores, PlayerIndex> OnCancel;

        int currentBoard;
        int currentPage;
        List<GameHighscore> scores = new List<GameHighscore>();
        /// <summary>
        /// The number of valid entries in scores, as returned by the organizer.
        /// </summary>
        int scoreCount;

        public int CurrentBoard
        {
            get { return currentBoard; }
        }

        public int CurrentPage
        {
            get { return currentPage; }
        }

        public string BoardName
        {
            get { return LanguageExtender.Translate(currentBoard == 0 ? "LOCAL" : currentBoard == 1 ? "WORLD" : "FRIENDS"); }
        }

        public bool IsGlobal
        {
            get { return currentBoard == 1; }
        }

        public int PageCount
        {
            get { return Math.Max(1, (scoreCount + EntriesPerPage - 1) / EntriesPerPage); }
        }

        public int BaseItem
        {
            get { return currentPage * EntriesPerPage; }
        }

        /// <summary>
        /// The entry at row i of the current page, or null past the last entry.
        /// </summary>
        public GameHighscore GetEntry(int i)
        {
            return BaseItem + i < scoreCount ? scores[BaseItem + i] : null;
        }

        public ProHighScores(Layout layout)
            : base(layout)
        {
            updateData();
        }

        /// <summary>
        /// Refetches the current board and returns to its first page. Friends scores use the first
        /// active player; with none, the board is empty.
        /// </summary>
        private void updateData()
        {
            if (currentBoard != 2)
            {
                scoreCount = GameP2PScoreManager.Instance.ScoreOrganizer.GetHighscores(scores, currentBoard == 1, ScorePeriod.AllTime);
            }
            else
            {
                List<PlayerIndex> indices = InputManager.PlayerIndices;
                scoreCount = indices.Count > 0 ? GameP2PScoreManager.Instance.ScoreOrganizer.GetFriendHighScores(scores, indices[0], ScorePeriod.AllTime) : 0;
            }
            currentPage = 0;
        }

        public override void Update()
        {
            if (InputManager.MenuLeftRepeat() && currentBoard > 0)
            {
                currentBoard--;
                updateData();
            }
            if (InputManager.MenuRightRepeat() && currentBoard < 2)
            {
                currentBoard++;
                updateData();
            }
            if (InputManager.MenuUpRepeat() && currentPage > 0)
            {
                currentPage--;
            }
            if (InputManager.MenuDownRepeat() && currentPage < PageCount - 1)
            {
                currentPage++;
            }
            if (InputManager.MenuSecondary() && OnCancel != null)
            {
                OnCancel(this, InputManager.PlayerIndices.Count > 0 ? InputManager.PlayerIndices[0] : PlayerIndex.One);
            }
        }

        public override void Dispose()
        {
            OnCancel = null;
            base.Dispose();
        }
    }
}

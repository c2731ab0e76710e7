/*
 * High-score selector whose three options pick local, world or friends scores, starting on
 * friends. Each option change runs SendEvent, which refills the shared scores list from the score
 * organizer, stores the count in scoreCount and returns to page 0. Pages hold five entries, and
 * the goTo methods jump to the page of a matching entry without fetching the scores again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Quasar.GUI;
using Quasar.GUI.Controls;
using AvatarNinja2.Scores;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Player;
using Quasar.Input;
using Quasar.GameUtils;
using Quasar.GameUtils.XBLIG;
using System.Xml.Linq;
using Quasar.GUI.Controls.GroupControls;
using AvatarNinja2;
using Quasar.Global;
using Quasar.Language;

namespace AvatarNinja2.Template.Controls
{
    class HighScores : Selector
    {
        public const int EntriesPerPage = 5;
        public const string Type = "HighScores";

        public override string ControlType
        {
            get { return Type; }
        }

        int currentPage ;

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }
        ScorePeriod scorePeriod;

        public ScorePeriod ScorePeriod
        {
            get { return scorePeriod; }
            set { scorePeriod = value; }
        }

        List<GameHighscore> scores;
        /// <summary>
        /// Number of valid entries in scores, as returned by the organizer; paging and searches
        /// stop here.
        /// </summary>
        int scoreCount;

        public bool IsGlobal
        {
            // Option 1 is the world list.
            get { return currentOption == 1; }
        }

        /// <summary>
        /// Reused on each GetEntries call, so a list returned earlier changes on the next call.
        /// </summary>
        List<GameHighscore> scoreList = new List<GameHighscore>(EntriesPerPage);

        public List<GameHighscore> GetEntries()
        {
            scoreList.Clear();
            for (int i = currentPage * EntriesPerPage; i < scoreCount; i++)
            {
                scoreList.Add(scores[i]);
            }
            return scoreList;
        }

        private void updateData()
        {
            if (currentOption != 2)
            {
                // Options 0 and 1 share the general query, with option 1 asking for global scores.
                scoreCount = GameP2PScoreManager.Instance.ScoreOrganizer.GetHighscores(scores, currentOption == 1, scorePeriod);
            }
            else
            {
                List<PlayerIndex> indices = Quasar.Input.InputManager.PlayerIndices;
                if (indices.Count > 0)
                {
                    // Friends are looked up for the first active input index only.
                    scoreCount = GameP2PScoreManager.Instance.ScoreOrganizer.GetFriendHighScores(scores, indices[0], scorePeriod);
                }
            }
            currentPage = 0;
        }

        public int PageCount
        {
            // Ceiling division with at least one page: 0 scores give 1 page, and 11 give 3.
            get { return Math.Max(1,(scoreCount + EntriesPerPage-1) / EntriesPerPage); }
        }

        public int BaseItem
        {
            get { return currentPage * EntriesPerPage; }
        }

        /// <summary>
        /// Goes to the page where the first local entry is located
        /// </summary>
        public void goToFirstLocal()
        {
            currentPage = 0;
            for (int i = 0; i < scoreCount; i++)
            {
                GameHighscore h = scores[i];
                if (h.IsLocal)
                {
                    // For example, a first local entry at position 7 lands on page 7 / 5 = 1.
                    currentPage = i / EntriesPerPage;
                    break;
                }
            }
            // Calls the base event, not the override, because the override's updateData would
            // reset currentPage to 0.
            base.SendEvent();
        }

        /// <summary>
        /// Goes to the page where the first entry of a local player is located
        /// </summary>
        public void goToFirstResult(PlayerIndex index)
        {
            string gamertag = Player.GetPlayerName(index);
            currentPage = 0;
            for (int i = 0; i < scoreCount; i++)
            {
                GameHighscore h = scores[i];
                if (h.CompareGamer(gamertag))
                {
                    currentPage = i / EntriesPerPage;
                    break;
                }
            }
            base.SendEvent();
        }

        /// <summary>
        /// Returns the first matching entry in list order, or null when none matches.
        /// </summary>
        public GameHighscore bestScore(string gamertag)
        {
            for (int i = 0; i < scoreCount; i++)
            {
                GameHighscore h = scores[i];
                if (h.CompareGamer(gamertag))
                {
                    return h;
                }
            }
            return null;
        }

        public HighScores(Layout layout, Group group)
            : base(layout, group)
        {
            // Capacity is the larger of the local and world all-time aggregate counts.
            scores = new List<GameHighscore>(Math.Max(
                GameP2PScoreManager.Instance.LocalAggregateHighscores(ScorePeriod.AllTime).Count,
                GameP2PScoreManager.Instance.AggregateHighscores(ScorePeriod.AllTime).Count));
            // Fill must come first so that updateData reads the friends option it selects.
            Fill();
            updateData();
        }

        public override void parseXml(XElement xe)
        {
            base.parseXml(xe);
            Loop = false;
            // After the XML sets the size, the height grows by 235 and looping between options is
            // turned off.
            size += new Vector2(0, 235);
        }

        public void Fill()
        {
            options.Clear();
            options.Add(0, LanguageExtender.Translate("LOCAL"));
            options.Add(1, LanguageExtender.Translate("WORLD"));
            options.Add(2, LanguageExtender.Translate("FRIENDS"));
            currentOption = 2;
        }

        public void NotifyScores(PlayerIndex who)
        {
            // Ignored while a dialog is open; players not signed in to Live get an error message
            // instead.
            if (!Layout.IsDialogShown)
            {
                if (XBLIGUtils.IsSignedInToLive(who))
                {
                    GameP2PScoreManager.Instance.ScoreOrganizer.NotifyScores(who);
                }
                else
                {
                    Layout.ShowMessage(LanguageExtender.Translate("DOH"), LanguageExtender.Translate("ERROR_CHALLENGE"));
                }
            }
        }

        protected override void SendEvent()
        {
            // Fetches again before notifying, so listeners see the new option's scores on page 0.
            updateData();
            base.SendEvent();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}

/*
 * Tells a player's friends about the player's best all-time score. NotifyScores first calls
 * BestEntry with true. If that finds nothing, it tries again with false and marks the result as
 * local. It then picks a localized text for the case of no score, a ranked score or a local score,
 * and sends it through XBLIGUtils.SendToFriends.
 */
using Quasar.GameUtils.Scores;
using Microsoft.Xna.Framework;
using Quasar.Global;
using Quasar.GameUtils.XBLIG;
using Quasar.Language;

namespace AvatarNinja2.Scores
{
    class GameScoreOrganizer : SimpleScoreOrganizer<GameHighscore>
    {
        public void NotifyScores(PlayerIndex who)
        {
            uint pos;
            bool local = false;
            GameHighscore ghs = this.BestEntry(who, ScorePeriod.AllTime, true, out pos);

            if (ghs == null)
            {
                local = true;
                ghs = this.BestEntry(who, ScorePeriod.AllTime, false, out pos);
            }

            string message;

            if (ghs == null)
            {
                message = LanguageManager.Texts["SCORE_NOTIFY_NO_SCORES"];
            }
            else if (!local)
            {
                // pos is zero-based, so it is shown as pos + 1. For example, pos 0 appears as rank
                // "1".
                message = string.Format(LanguageManager.Texts["SCORE_NOTIFY_{0}_{1}_{2}"], ghs.Score.LongToString("#,0"),
                                                                                            ghs.MaxLevel.UIntToString(),
                                                                                            (pos + 1).UIntToString("#,0"));
            }
            else
            {
                // The local text leaves out the rank, so pos from the second lookup is not used.
                message = string.Format(LanguageManager.Texts["SCORE_LOCAL_NOTIFY_{0}_{1}"], ghs.Score.LongToString("#,0"),
                                                                                            ghs.MaxLevel.UIntToString());
                            
            }

            XBLIGUtils.SendToFriends(who, message);
        }
    }
}

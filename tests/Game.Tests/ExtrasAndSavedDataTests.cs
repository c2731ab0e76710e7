/*
 * Checks the Extras screens and what the game writes to and reads back from its save folder. Each
 * test drives the game with GameRunner, using a script of button names, "wait N" pauses and
 * "screen" captures. GameRunner.Screens splits the output into captured screens, which the asserts
 * index in order. A second Run in the same folder, or a GameRunner.Reload, sees only what the
 * earlier run saved. The last test checks GameHighscore packet writing and reading directly, with
 * no game run.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using AvatarNinja2.Config;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Scores;
using Microsoft.Xna.Framework.Net;
using Quasar.GameUtils.Stats;
using Xunit;

namespace AvatarNinja2.Tests
{
    public class ExtrasAndSavedDataTests
    {
        /// <summary>
        /// From the main menu two Downs reach Extras, the third entry, and A opens it.
        /// </summary>
        const string ToExtras = "Down\nDown\nA\nwait 5\n";
        /// <summary>
        /// Starts a run from the main menu and waits until it ends on the results screen, which is
        /// captured. B then leaves the results for the main menu.
        /// </summary>
        const string PlayRun = "A\nwait 1200\nscreen\nB\nwait 10\n";
        /// <summary>
        /// Folder in which config.xml, highscores.txt and shop_data.xml are looked for.
        /// </summary>
        const string Save = "AvatarNinja2Save";

        /// <summary>The score of the last results screen (the line before the button prompt).</summary>
        static string ResultScore(string output)
        {
            // The results screen prints the score value just above the "(A) Retry" prompt, so the
            // last line before that prompt is the score. LastIndexOf returns -1 when no results
            // screen was captured, and Substring then throws.
            string[] lines = output.Substring(0, output.LastIndexOf("\n(A) Retry", StringComparison.Ordinal)).Split('\n');
            return lines[lines.Length - 1];
        }

        [Fact]
        public void SettingsAreSavedAndInForceAtNextStart()
        {
            GameRunner.NewFolder();
            // Opens Settings, the first Extras entry. Left and Right on the first two options turn
            // both off, and A on the third opens the controls screen. Two Bs then step back
            // through Settings to Extras.
            string[] s = GameRunner.Screens(GameRunner.Run(ToExtras + "A\nwait 5\nLeft\nDown\nRight\nDown\nA\nwait 5\nscreen\nB\nwait 5\nscreen\nB\nwait 5\nscreen\n"));
            Assert.StartsWith("17 ControlsSection", s[0]);
            Assert.Contains("(B) Back", s[0]);
            Assert.StartsWith("12 SettingsSection", s[1]);
            Assert.StartsWith("13 ExtrasSection", s[2]);
            string config = File.ReadAllText(Path.Combine(Save, "config.xml"));
            Assert.Contains("<Item key=\"Vibration_Enabled\">False</Item>", config);
            Assert.Contains("<Item key=\"P2P_Scores_Enabled\">False</Item>", config);

            // No NewFolder call here, so this run starts from the config.xml the first run saved,
            // and the static settings must match it.
            string next = GameRunner.LastScreen(GameRunner.Run(ToExtras + "A\nwait 5\nscreen\n"));
            Assert.Contains("Vibration: < Off >", next);
            Assert.Contains("Score sharing: < Off >", next);
            Assert.False(GameConfig.VibrationEnabled);
            Assert.False(GameP2PScoreManager.Enabled);
        }

        [Fact]
        public void StatsShowTheRecordedCountersByName()
        {
            GameRunner.NewFolder();
            // One played run, then Stats, the second Extras entry, then B back to Extras.
            string output = GameRunner.Run(PlayRun + ToExtras + "Down\nA\nwait 5\nscreen\nB\nwait 5\nscreen\n");
            string[] s = GameRunner.Screens(output);
            // The stats screen is the second to last capture; the last is Extras after B.
            string stats = s[s.Length - 2];
            Assert.StartsWith("6 StatsSection", stats);
            Assert.Contains("Games played: 1", stats);
            // Stats prints totals without thousands separators, so "12,345" from the results must
            // appear as "12345".
            Assert.Contains("Total score: " + ResultScore(output).Replace(",", ""), stats);
            Assert.Contains("Play time (ms): ", stats);
            // Counters are shown by readable names, so no raw key with an underscore may appear.
            Assert.DoesNotContain("_", stats);
            Assert.StartsWith("13 ExtrasSection", s[s.Length - 1]);
        }

        [Fact]
        public void CreditsBrowseAndGoBack()
        {
            GameRunner.NewFolder();
            // Credits is the third entry; Right pages forward and Left pages back through three
            // pages.
            string[] s = GameRunner.Screens(GameRunner.Run(ToExtras + "Down\nDown\nA\nwait 5\nscreen\nRight\nscreen\nLeft\nscreen\nB\nwait 5\nscreen\n"));
            Assert.Contains("Lorrevia Studios", s[0]);
            Assert.Contains("< 1/3 >", s[0]);
            Assert.Contains("Jordan Vale", s[1]);
            Assert.Contains("< 2/3 >", s[1]);
            Assert.Contains("< 1/3 >", s[2]);
            Assert.StartsWith("13 ExtrasSection", s[3]);
        }

        [Fact]
        public void HighScoresWarnOnceAndListTheRunsInPages()
        {
            GameRunner.NewFolder();
            // Six runs fill more than one page of the local list, which shows rows 1 to 5 on its
            // first page.
            string runs = string.Concat(Enumerable.Repeat(PlayRun, 6));
            // High scores is the fourth entry. The first A shows the sharing warning and the
            // second dismisses it; Down pages within Local and each Right moves to the next board.
            string output = GameRunner.Run(runs + ToExtras + "Down\nDown\nDown\nA\nwait 5\nscreen\nA\nwait 3\nscreen\nDown\nscreen\nRight\nscreen\nRight\nscreen\nB\nwait 5\nscreen\n");
            string[] s = GameRunner.Screens(output);
            // The last six captures are the warning, local pages one and two, World, Friends, and
            // Extras after B.
            string[] board = s.Skip(s.Length - 6).ToArray();
            Assert.Contains("are shared with other players", board[0]);
            Assert.DoesNotContain("are shared with other players", board[1]);
            Assert.Contains("Local >\nName\nScore\nLevel\n1.\nPlayer1\n", board[1]);
            Assert.Contains("5.\nPlayer1\n", board[1]);
            Assert.Contains("6.\nPlayer1\n", board[2]);
            // The newest run may sit on either local page, so both pages are searched for its
            // score at level 1.
            Assert.Contains("\nPlayer1\n" + ResultScore(output) + "\n1\n", board[1] + board[2]);
            Assert.DoesNotContain("1.\n", board[2]);
            Assert.Contains("< World >", board[3]);
            Assert.Contains("< Friends\n", board[4]);
            Assert.StartsWith("13 ExtrasSection", board[5]);

            // In the same folder the warning has already been seen, so A opens the board directly.
            string again = GameRunner.LastScreen(GameRunner.Run(ToExtras + "Down\nDown\nDown\nA\nwait 5\nscreen\n"));
            Assert.StartsWith("== section 19", again);
            Assert.DoesNotContain("are shared with other players", again);
        }

        [Fact]
        public void OtherGamesBrowseAndGoBack()
        {
            GameRunner.NewFolder();
            // Other games is the fifth entry; Right moves to the second of ten pages.
            string[] s = GameRunner.Screens(GameRunner.Run(ToExtras + "Down\nDown\nDown\nDown\nA\nwait 5\nscreen\nRight\nscreen\nB\nwait 5\nscreen\n"));
            Assert.Contains("Little Racers", s[0]);
            Assert.Contains("< 1/10 >", s[0]);
            Assert.Contains("Wool", s[1]);
            Assert.Contains("< 2/10 >", s[1]);
            Assert.StartsWith("13 ExtrasSection", s[2]);
        }

        [Fact]
        public void ExitAsksNoStaysYesEndsWithScoresSaved()
        {
            GameRunner.NewFolder();
            // B on the main menu opens the quit prompt and B answers No. Down four times reaches
            // Exit, A opens the prompt and A answers Yes. The final "screen" captures nothing
            // because the game has ended.
            string output = GameRunner.Run(PlayRun + "B\nwait 3\nscreen\nB\nwait 3\nscreen\nDown\nDown\nDown\nDown\nA\nwait 3\nA\nwait 3\nscreen\n");
            // Drops the results screen captured by PlayRun.
            string[] s = GameRunner.Screens(output).Skip(1).ToArray();
            Assert.Equal(2, s.Length);
            Assert.Contains("Do you really want to quit the game?\n(A) Yes   (B) No", s[0]);
            Assert.StartsWith("0 MainMenuSection", s[1]);
            Assert.DoesNotContain("quit the game", s[1]);
            // The ended run leaves exactly one saved line, holding the score between semicolons.
            string[] scores = File.ReadAllLines(Path.Combine(Save, "highscores.txt"));
            Assert.Single(scores);
            Assert.Contains(";" + ResultScore(output).Replace(",", "") + ";", scores[0]);
        }

        /// <summary>
        /// Builds a highscores.txt line as "L|checksum|name;score;ticks;level". A nonzero
        /// checkSumOffset makes the stored sum disagree with the one GameHighscore computes.
        /// </summary>
        static string StoredScore(string gamer, long score, uint level, long checkSumOffset = 0)
        {
            DateTime when = new DateTime(2011, 5, 1);
            long sum = new GameHighscore(gamer, score, when, level, true).CheckSum + checkSumOffset;
            return "L|" + sum + "|" + gamer + ";" + score + ";" + when.Ticks + ";" + level;
        }

        [Fact]
        public void SavedDataComesBackAndBadScoresAreDropped()
        {
            GameRunner.NewFolder();
            Directory.CreateDirectory(Save);
            // Seeds 1000 money with no upgrades bought.
            File.WriteAllText(Path.Combine(Save, "shop_data.xml"), "<Shop money=\"1000\" comboLevel=\"0\" focusLengthLevel=\"0\" focusRecoveryLevel=\"0\" magicRecoveryLevel=\"0\" powerUpsEffectLevel=\"0\" rythmLengthLevel=\"0\" rythmRecoveryLevel=\"0\" />");
            // After a run the script opens the shop, buys the first upgrade and goes back. It then
            // opens Settings and turns the first option off with Left.
            string first = GameRunner.Run(PlayRun + "Down\nA\nwait 5\nA\nwait 3\nscreen\nB\nwait 5\n" + ToExtras + "A\nwait 5\nLeft\nB\nwait 5\n");
            string shop = GameRunner.LastScreen(first);
            Assert.Contains("Focus length  Level 1/5", shop);
            string money = shop.Split('\n').First(l => l.StartsWith("Total money: "));
            // Of these lines only Kept is valid. The others carry a wrong checksum, level 35 or
            // score 75000000, and the World board must drop all three.
            File.AppendAllLines(Path.Combine(Save, "highscores.txt"), new[]
            {
                StoredScore("Kept", 5000, 3),
                StoredScore("CheatSum", 9000, 3, 1),
                StoredScore("CheatLevel", 8000, 35),
                StoredScore("CheatScore", 75000000, 3),
            });

            // Makes the game read the saved files again, so the appended lines are loaded.
            GameRunner.Reload();
            // Captures the shop, Settings and Stats, then High scores. A gets past the warning and
            // Right moves to World.
            string[] s = GameRunner.Screens(GameRunner.Run("Down\nA\nwait 5\nscreen\nB\nwait 5\n" + ToExtras + "A\nwait 5\nscreen\nB\nwait 5\nDown\nA\nwait 5\nscreen\nB\nwait 5\nDown\nDown\nDown\nA\nwait 5\nA\nwait 3\nRight\nscreen\n"));
            Assert.Contains("Focus length  Level 1/5", s[0]);
            Assert.Contains(money + "\n", s[0]);
            Assert.Contains("Vibration: < Off >", s[1]);
            Assert.Contains("Games played: 1", s[2]);
            Assert.Contains("< World >", s[3]);
            // Boards print scores with thousands separators, so 5000 shows as "5,000".
            Assert.Contains("Kept\n5,000\n3\n", s[3]);
            Assert.Contains("Player1\n" + ResultScore(first) + "\n1\n", s[3]);
            Assert.DoesNotContain("Cheat", s[3]);
        }

        [Fact]
        public void ScorePacketsCarryTheLevelWithinThePeerLimits()
        {
            // Score 99999999 at level 34 is accepted. The next two packets go one past that, with
            // score 100000000 or level 35, and Read must return false for each.
            var sent = new GameHighscore("Ninja", 99999999, new DateTime(2012, 1, 1), 34, true);
            var wr = new PacketWriter();
            sent.Write(wr);
            new GameHighscore("Ninja", 100000000, new DateTime(2012, 1, 1), 5, true).Write(wr);
            new GameHighscore("Ninja", 10, new DateTime(2012, 1, 1), 35, true).Write(wr);
            var rd = new PacketReader(wr.ToArray());

            var got = new GameHighscore();
            Assert.True(got.Read(rd));
            Assert.True(got.Equals(sent));
            // A score read from a packet is marked as not local even though the sent one was.
            Assert.False(got.IsLocal);
            Assert.False(new GameHighscore().Read(rd));
            Assert.False(new GameHighscore().Read(rd));
        }
    }
}

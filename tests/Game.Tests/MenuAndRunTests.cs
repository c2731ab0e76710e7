/*
 * Plays the game through GameRunner and checks the menus, a whole run, pausing, results, the shop
 * and Extras. Most tests feed fixed scripts. Pilot is a TextReader that instead chooses each pad
 * line from the live Stage and hands it to GameRunner.Run. Its Started, Frame and Stopped hooks
 * let a test subscribe to stage events, watch each playing frame and queue extra lines. After,
 * Number and Stat read values back out of the captured screen text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AvatarNinja2.Logic;
using AvatarNinja2.Logic.Mode;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Logic.Stage;
using AvatarNinja2.Logic.Stage.Entities;
using Microsoft.Xna.Framework.GamerServices;
using Quasar.GameUtils.Logic.Mode;
using Xunit;
using HT = AvatarNinja2.Logic.Stage.Entities.Hazard.HazardTypes;

namespace AvatarNinja2.Tests
{
    public class MenuAndRunTests
    {
        /// <summary>
        /// Starts a run and waits past the countdown, so the next capture shows a playing stage.
        /// </summary>
        const string Play = "A\nwait 200\n";
        /// <summary>
        /// Long enough for an idle run to end on the results screen.
        /// </summary>
        const string ToResults = "wait 1000\n";
        const string ToExtras = "Down\nDown\nA\nwait 5\n";
        /// <summary>
        /// From the main menu opens Stats and captures it.
        /// </summary>
        const string ShowStats = ToExtras + "Down\nA\nwait 5\nscreen\n";
        const string Save = "AvatarNinja2Save";

        /// <summary>The line after a title line of a screen (the HUD and the results print title, then value).</summary>
        static string After(string screen, string title)
        {
            string[] lines = screen.Split('\n');
            // The last occurrence of the title wins. A missing title gives -1 + 1, so the first
            // line is returned.
            return lines[Array.LastIndexOf(lines, title) + 1];
        }

        /// <summary>
        /// Reads the first signed run of digits and commas, so "Total money: 1,500" gives 1500.
        /// With no digits the match is empty and long.Parse throws.
        /// </summary>
        static long Number(string text) => long.Parse(Regex.Match(text, @"-?[\d,]+").Value.Replace(",", ""));

        static long Stat(string statsScreen, string name)
        {
            Match m = Regex.Match(statsScreen, name + @": (\d+)");
            // A counter not shown yet counts as 0, so a fresh folder's stats compare as zero.
            return m.Success ? long.Parse(m.Groups[1].Value) : 0;
        }

        /// <summary>Plays a run as a player would: before each pad line it looks at the stage ahead and
        /// answers (A for the rhythm, X over logs and for power-ups, B under wood, Y at walls, LT then RT
        /// by turns when magic is full, with a screen before and after each spell).</summary>
        sealed class Pilot : TextReader
        {
            /// <summary>
            /// Starts with "A", which presses Play game on the main menu. Queued lines always go
            /// out before any new decision is made.
            /// </summary>
            public readonly Queue<string> Lines = new Queue<string>(new[] { "A" });
            public Action<Stage> Started, Frame;
            /// <summary>Lines to send when the stage stops playing (paused or finished); null ends the run.</summary>
            public Func<Stage, string[]> Stopped = s => null;
            Stage stage;
            /// <summary>
            /// lastA and lastY start at -9 so the first presses are not held back. spells
            /// alternates LT and RT.
            /// </summary>
            int frame, lastA = -9, lastY = -9, spells;

            public override string ReadLine()
            {
                if (Lines.Count > 0) return Lines.Dequeue();
                Stage s = (GameManager.CurrentGame as BaseGameData)?.Stage;
                // Started fires once for each new Stage object, including one started by a retry.
                if (s != null && s != stage) Started?.Invoke(stage = s);
                // While loading or counting down, Pilot only waits.
                if (s == null || s.StageState == StageState.Created || s.StageState == StageState.Starting) return "wait 1";
                if (s.StageState != StageState.Playing)
                {
                    // When Stopped returns null, a single null is queued, so the next ReadLine
                    // returns null.
                    foreach (string l in Stopped(s) ?? new string[] { null }) Lines.Enqueue(l);
                    return "wait 1";
                }
                Frame?.Invoke(s);
                Player p = s.Player;
                // 99 stands for nothing ahead of that kind within reach.
                float v = p.Speed.X, log = 99, tall = 99, wood = 99, noJump = 99, power = 99;
                var keys = new List<string>();
                frame++;
                foreach (Hazard h in s.Hazards)
                {
                    // half is the hazard's half width plus a 0.3 margin, and gap is the distance
                    // to its near edge, never below 0. dx + half < 0 means the hazard is already
                    // behind.
                    float half = 0.3f + h.Size.X / 2, dx = h.Position.X - p.Position.X, gap = Math.Max(0, dx - half);
                    if (dx + half < 0) continue;
                    // Hittable hazards get Y within 11 units, at most once every 6 frames. Any
                    // other type not named below counts as wood to duck under.
                    if (h.IsHittable) { if (gap < 11 && frame - lastY >= 6) { keys.Add("Y"); lastY = frame; } }
                    else if (h.HazardType == HT.FloatingLog) log = Math.Min(log, gap);
                    else if (h.HazardType == HT.TallLog) tall = Math.Min(tall, gap);
                    else if (h.HazardType == HT.NoJump) noJump = Math.Min(noJump, gap);
                    else wood = Math.Min(wood, gap);
                }
                foreach (PowerUp u in s.PowerUps)
                    if (u.Position.X - p.Position.X > 0.55f) power = Math.Min(power, u.Position.X - p.Position.X - 0.55f);
                float ground = Math.Min(log, tall);
                if (p.IsRunning)
                {
                    // Thresholds scale with speed. At speed 10, X jumps a log closer than 1.2 if
                    // no no-jump zone lies within 7, and B ducks wood closer than 1.0. Otherwise X
                    // jumps for a power-up closer than 1.5, but only when nothing else lies within
                    // 10.
                    if (ground < v * 0.12f && noJump > v * 0.7f) keys.Add("X");
                    else if (wood < v * 0.1f) keys.Add("B");
                    else if (power < v * 0.15f && Math.Min(ground, wood) > v && noJump > v) keys.Add("X");
                }
                else if (p.State == Player.PlayerState.Jumping && tall < v * 0.3f) keys.Add("X");
                else if (p.State == Player.PlayerState.Ducking && wood < v * 0.3f) keys.Add("B");
                // Taps A while the rhythm is more than 0.02 below its maximum, at most every 7
                // frames.
                if (p.Rythm < p.MaxRythm - 0.02f && frame - lastA >= 7) { keys.Add("A"); lastA = frame; }
                // Keys chosen in one frame go out together, as in "X A".
                if (!p.IsMagicAvailable) return keys.Count == 0 ? "wait 1" : string.Join(" ", keys);
                // With magic full, "screen" is returned now and the keys plus LT or RT follow,
                // then another "screen". Each spell is thus captured before and after.
                Lines.Enqueue(string.Join(" ", keys.Append(spells++ % 2 == 0 ? "LT" : "RT")));
                Lines.Enqueue("screen");
                return "screen";
            }
        }

        [Fact]
        public void StartShowsTheMainMenuWithFocusMovingUpAndDown()
        {
            GameRunner.NewFolder();
            // Up twice from Ninja shop passes Play game and wraps to Exit.
            string[] s = GameRunner.Screens(GameRunner.Run("screen\nDown\nscreen\nUp\nUp\nscreen\nDown\nscreen\n"));
            Assert.Equal("0 MainMenuSection\nMain menu\n> Play game\nNinja shop\nExtras\nUnlock full game\nExit\n(A) OK\n", s[0]);
            Assert.Contains("\n> Ninja shop\n", s[1]);
            Assert.Contains("\n> Exit\n", s[2]);
            Assert.Contains("\n> Play game\n", s[3]);
        }

        [Fact]
        public void SoloRunCountsDownDrainsTheRhythmAndEndsInSavedResults()
        {
            GameRunner.NewFolder();
            // Stats are captured first, then B twice returns to the main menu. The run then
            // captures loading, the 3, 2, 1 countdown, GO, the drained rhythm and the results, and
            // Stats is captured again.
            string[] s = GameRunner.Screens(GameRunner.Run(ShowStats + "B\nwait 5\nB\nwait 5\n"
                + "A\nscreen\nwait 3\nscreen\nwait 60\nscreen\nwait 60\nscreen\nwait 60\nscreen\nwait 300\nscreen\nwait 1200\nscreen\n"
                + "B\nwait 5\n" + ShowStats));
            // Stats, loading, three countdown screens, GO, rhythm, results and stats make nine
            // captures.
            Assert.Equal(9, s.Length);
            Assert.Contains("11 LoadingSection\nLoading...", s[1]);
            Assert.Equal(new[] { "3", "2", "1" }, s.Skip(2).Take(3).Select(x => x.Split('\n')[1]));
            string go = s[5];
            Assert.Contains("GO!", go);
            // In trial mode the world rank shows "trial mode" instead of a number.
            Assert.Equal(("1", "0", "1.0", "trial mode"), (After(go, "Level"), After(go, "Score"), After(go, "Multiplier"), After(go, "World rank")));
            Assert.Contains("\n99 m\n", go);
            long rhythm = Number(s[6].Split('\n').First(l => l.StartsWith("Rhythm ")));
            // With no A taps the rhythm has drained to between 1 and 60.
            Assert.InRange(rhythm, 1, 60);

            string[] r = s[7].Split('\n');
            // The results list their titles in order and then values at the odd lines after, with
            // the button prompt last.
            Assert.Equal(new[] { "10 StageSection", "GAME OVER", "Elapsed time", "Level reached", "Total money", "World ranking", "Score" }, r.Take(7));
            Assert.Matches(@"^00:\d\d$", r[7]);
            Assert.Equal(("1", "trial mode", "(A) Retry  (B) Exit  (X) Shop  (Y) Tell friends"), (r[8], r[10], r[12]));
            long money = Number(r[9]), score = Number(r[11]);
            Assert.True(score > 0 && money > 0);
            Assert.Equal(money, ShopManager.Instance.Money);
            Assert.Contains("money=\"" + money + "\"", File.ReadAllText(Path.Combine(Save, "shop_data.xml")));
            Assert.Contains(";" + score + ";", File.ReadAllText(Path.Combine(Save, "highscores.txt")));
            // One more game and exactly this run's score are added to the saved counters.
            Assert.Equal(Stat(s[0], "Games played") + 1, Stat(s[8], "Games played"));
            Assert.Equal(Stat(s[0], "Total score") + score, Stat(s[8], "Total score"));
            Assert.True(Stat(s[8], "Coins collected") > Stat(s[0], "Coins collected"));
        }

        [Fact]
        public void JumpsDucksShurikensSpellsAndPowerUpsAct()
        {
            GameRunner.NewFolder();
            int doubleJumps = 0, slides = 0;
            var broken = new Dictionary<HT, int>();
            var spells = new List<(Player.SpellType, bool)>();
            var powerUps = new List<(PowerUp.PowerUpTypes, bool)>();
            uint extraScore = 0;
            var pilot = new Pilot();
            // Handlers are attached to each new stage, so every effect is judged at the moment its
            // event fires.
            pilot.Started = st =>
            {
                Player p = st.Player;
                p.OnDoubleJump += _ => doubleJumps++;
                p.OnSlide += _ => slides++;
                // A spell counts as working if it is FastCombo or the rhythm is full when the
                // event fires.
                p.OnSpellUsed += (_, t) => spells.Add((t, t == Player.SpellType.FastCombo || p.Rythm == p.MaxRythm));
                // Keeps the WallHits of the last broken hazard of each type.
                st.OnShurikenHit += (_, h, hit) => { if (hit) broken[h.HazardType] = h.WallHits; };
                st.OnExtraScore += (_, n) => extraScore = n;
                // Each pickup records whether its effect is active at once. ExtraScore compares
                // the last extra-score amount with the bonus for the shop's power-up level.
                st.OnPowerUp += (_, u) => powerUps.Add((u.PowerUpType, u.PowerUpType switch
                {
                    PowerUp.PowerUpTypes.ExtraScore => extraScore == GameGlobals.ExtraScoreBonus(ShopManager.Instance.PowerUpLevel),
                    PowerUp.PowerUpTypes.ExtraMultiplier => p.IsExtraMultiplier,
                    PowerUp.PowerUpTypes.Invulnerability => p.IsInvincible && !p.InvulnerabilityDueToCrash,
                    PowerUp.PowerUpTypes.PerfectRythm => p.IsPerfectRythm,
                    PowerUp.PowerUpTypes.Shield => p.Shielded,
                    _ => p.IsRecoveringConcentration,
                }));
            };
            pilot.Frame = st =>
            {
                // Ends the run once level 5 is reached and every behaviour has been seen.
                if (st.HazardsManager.CurrentLevel >= 5 && powerUps.Count > 0 && broken.ContainsKey(HT.Wall) && doubleJumps > 0 && slides > 0)
                    pilot.Lines.Enqueue(null);
            };
            string[] s = GameRunner.Screens(GameRunner.Run(pilot));

            // Captures zero to three are before the combo spell, after it, before the regenerate
            // spell and after it.
            Assert.Contains("Magic 100%", s[0]);
            Assert.Contains("Press (LT) to cast the combo spell", s[0]);
            Assert.Contains("Magic 0%", s[1]);
            // The combo spell raises the multiplier by between 1.0 and 1.2.
            Assert.InRange(decimal.Parse(After(s[1], "Multiplier"), CultureInfo.InvariantCulture) - decimal.Parse(After(s[0], "Multiplier"), CultureInfo.InvariantCulture), 1.0m, 1.2m);
            Assert.Contains("Magic 0%", s[3]);
            Assert.Equal((Player.SpellType.FastCombo, true), spells[0]);
            Assert.Equal((Player.SpellType.Regenerate, true), spells[1]);
            Assert.True(doubleJumps > 0 && slides > 0);
            Assert.Equal(1, broken[HT.Wall]);
            Assert.Equal(20, broken[HT.StrongWall]);
            Assert.NotEmpty(powerUps);
            Assert.All(powerUps, u => Assert.True(u.Item2, u.Item1 + " took no effect"));
        }

        [Fact]
        public void LevelsSpeedUpAndTheTrialStopsAtLevelSevenToTheMainMenu()
        {
            GameRunner.NewFolder();
            var speeds = new List<float>();
            var walls = new List<uint>();
            var slowed = new HashSet<uint>();
            int stops = 0;
            var pilot = new Pilot();
            pilot.Started = st =>
            {
                // Each level passed records the speed and queues a capture of the level-up banner.
                st.OnLevelPassed += x => { speeds.Add(x.HazardsManager.PlayerSpeed); pilot.Lines.Enqueue("screen"); };
                st.OnHazardSpawn += (x, h) => { if (h.HazardType == HT.StrongWall) walls.Add(x.HazardsManager.CurrentLevel); };
            };
            // A time scale under 0.9 marks a level that runs slowed.
            pilot.Frame = st => { if (st.TimeScale < 0.9f) slowed.Add(st.HazardsManager.CurrentLevel); };
            // Only the first stop, at the trial's end, gets a script; later stops end the run. The
            // script captures the trial screen, A and two waits, and the same screen again. B goes
            // to the main menu, then High scores is opened past its warning.
            pilot.Stopped = st => stops++ > 0 ? null
                : (new[] { "screen", "wait 70", "A", "wait 70", "screen", "B", "wait 5", "screen" }).Concat(
                    (ToExtras + "Down\nDown\nDown\nA\nwait 5\nA\nwait 5\nscreen").Split('\n')).Append(null).ToArray();
            string[] s = GameRunner.Screens(GameRunner.Run(pilot));

            for (int n = 2; n <= 6; n++)
                Assert.Contains(s, x => x.Contains("Level up: " + n) && After(x, "Level") == n.ToString() && x.Contains($"\n{74 + 25 * n} m\n"));
            // Six level passes, each one speed faster, starting at 6.
            Assert.Equal(new float[] { 6, 7, 8, 9, 10, 11 }, speeds);
            Assert.Equal(new uint[] { 4 }, walls);
            Assert.Equal(new uint[] { 4 }, slowed);
            string[] end = s.Skip(s.Length - 4).ToArray();
            Assert.Contains("Trial over\nThe trial ends here.", end[0]);
            Assert.DoesNotContain("Rhythm", end[0]);
            Assert.Contains("Trial over", end[1]);
            Assert.True(Guide.IsTrialMode);
            Assert.StartsWith("0 MainMenuSection\nMain menu\n", end[2]);
            // The saved run is listed on the high scores with level 7.
            Assert.Equal("7", end[3].Split('\n')[9]);
        }

        [Fact]
        public void StartPausesResumeGoesOnAndExitEndsTheRunToTheMainMenu()
        {
            GameRunner.NewFolder();
            // Thirty timed A taps keep the rhythm up and earn a score.
            string coins = string.Concat(Enumerable.Repeat("A\nwait 10\n", 30));
            // Start pauses, and after 120 waits the pause is unchanged. A resumes. Start, Down and
            // A then ask to end the run; B cancels, and A A confirm it.
            string[] s = GameRunner.Screens(GameRunner.Run(Play + "screen\nStart\nscreen\nwait 120\nscreen\nA\nscreen\n" + coins
                + "Start\nDown\nA\nscreen\nB\nscreen\nA\nA\nscreen\n" + ShowStats));
            const string menu = "Pause\n> Resume\nExit\n(A) OK   (B) Back\n";
            Assert.Equal("10 StageSection\n" + menu, s[1]);
            Assert.Equal(s[1], s[2]);
            long Rhythm(string x) => Number(x.Split('\n').First(l => l.StartsWith("Rhythm ")));
            // Rhythm after resuming is within 2 of its value before the pause, so pausing stopped
            // the drain.
            Assert.InRange(Rhythm(s[3]), Rhythm(s[0]) - 2, Rhythm(s[0]));
            Assert.EndsWith("Exit\nDo you want to end this run?\n(A) OK   (B) Cancel\n", s[4]);
            Assert.Equal("10 StageSection\nPause\nResume\n> Exit\n(A) OK   (B) Back\n", s[5]);
            Assert.StartsWith("0 MainMenuSection\nMain menu\n", s[6]);
            Assert.Equal(1, Stat(s[7], "Games played"));
            long score = Stat(s[7], "Total score");
            Assert.True(score > 0);
            Assert.Contains(";" + score + ";", File.ReadAllText(Path.Combine(Save, "highscores.txt")));
        }

        [Fact]
        public void ResultsRetryGoToTheMenuOrShopAndTellFriends()
        {
            GameRunner.NewFolder();
            // Y on the results changes nothing captured. X opens the shop, and B from there
            // returns to the main menu. A second run's results get A for a retry, showing loading
            // and the countdown again, and after that run B leaves to the main menu.
            string[] s = GameRunner.Screens(GameRunner.Run(Play + ToResults + "screen\nY\nwait 5\nscreen\nX\nwait 5\nscreen\nB\nwait 5\nscreen\n"
                + Play + ToResults + "A\nscreen\nwait 3\nscreen\nwait 200\n" + ToResults + "B\nwait 5\nscreen\n"));
            Assert.Contains("(A) Retry  (B) Exit  (X) Shop  (Y) Tell friends", s[0]);
            Assert.Equal(s[0], s[1]);
            Assert.StartsWith("18 ShopSection", s[2]);
            Assert.StartsWith("0 MainMenuSection", s[3]);
            Assert.Equal("11 LoadingSection\nLoading...\n", s[4]);
            Assert.Equal("10 StageSection\n3\n", s[5]);
            Assert.StartsWith("0 MainMenuSection", s[6]);
        }

        [Fact]
        public void ShopBuysWhatTheMoneyCoversAndTheNextRunUsesIt()
        {
            GameRunner.NewFolder();
            Directory.CreateDirectory(Save);
            // Seeds 2500 money with Magic already at its top level.
            File.WriteAllText(Path.Combine(Save, "shop_data.xml"), "<Shop money=\"2500\" comboLevel=\"0\" focusLengthLevel=\"0\" focusRecoveryLevel=\"0\" "
                + "magicRecoveryLevel=\"5\" powerUpsEffectLevel=\"0\" rythmLengthLevel=\"0\" rythmRecoveryLevel=\"0\" />");
            // Reloads so the seeded shop file is read.
            GameRunner.Reload();
            try
            {
                // A buys Focus length for 1000; a second A cannot pay 2000 from 1500 and opens the
                // Oops dialog. The script then moves to other entries, and A on the maxed Magic
                // buys nothing.
                string[] s = GameRunner.Screens(GameRunner.Run("Down\nA\nwait 5\nscreen\nA\nscreen\nA\nscreen\nA\nRight\nscreen\n"
                    + "Left\nDown\nDown\nDown\nA\nscreen\nB\nwait 5\nscreen\n" + Play + "screen\n"));
                Assert.Equal("18 ShopSection\nNinja shop\nFocus length  Level 0/5  1,000\nFocus recovery  Level 0/5  1,000\n"
                    + "Rhythm length  Level 0/5  1,000\nRhythm recovery  Level 0/5  1,000\nCombo  Level 0/5  1,000\n"
                    + "Power-ups  Level 0/5  1,000\nMagic  Level 5/5  Maxed out\nFocus length: A longer focus bar, so crashes hurt your rhythm less.\n"
                    + "Total money: 2,500\n(B) Back\n", s[0]);
                Assert.Contains("Focus length  Level 1/5  2,000", s[1]);
                Assert.Contains("Total money: 1,500", s[1]);
                Assert.EndsWith("Oops!\nYou do not have enough money for this upgrade.\n(A) OK\n", s[2]);
                Assert.Contains("Focus recovery: Your focus fills up again faster.\nTotal money: 1,500\n(B) Back\n", s[3]);
                Assert.Contains("Magic: Your magic recharges faster, so you can cast spells more often.\nTotal money: 1,500\n(B) Back\n", s[4]);
                Assert.StartsWith("0 MainMenuSection", s[5]);
                Assert.Contains("Focus 100%", s[6]);
                Assert.Contains("money=\"1500\" comboLevel=\"0\" focusLengthLevel=\"1\"", File.ReadAllText(Path.Combine(Save, "shop_data.xml")));
                Player p = ((BaseGameData)GameManager.CurrentGame).Stage.Player;
                // One Focus length level raises the maximum concentration to 1.2, and the next run
                // starts full.
                Assert.Equal((1.2f, 1.2f), (p.MaxConcentration, p.Concentration));
            }
            finally
            {
                // Resets the folder even on failure, so the seeded purchases do not reach later
                // tests.
                GameRunner.NewFolder();
            }
        }

        [Fact]
        public void ExtrasOpensEachEntryAndGoesBack()
        {
            GameRunner.NewFolder();
            string back = "B\nwait 5\nscreen\n";
            // Up twice from Stats wraps past Settings to Other games. Each entry is then opened
            // and backed out of, and High scores needs an extra B for its warning.
            string[] s = GameRunner.Screens(GameRunner.Run(ToExtras + "screen\nDown\nscreen\nUp\nUp\nscreen\n" + back + ToExtras
                + "A\nwait 5\nscreen\n" + back + "Down\nA\nwait 5\nscreen\n" + back + "Down\nDown\nA\nwait 5\nscreen\n" + back
                + "Down\nDown\nDown\nA\nwait 5\nscreen\nB\nwait 5\n" + back + "Up\nA\nwait 5\nscreen\n" + back + back));
            Assert.Equal("13 ExtrasSection\nExtras\n> Settings\nStats\nCredits\nHigh scores\nOther games\n(A) OK   (B) Back\n", s[0]);
            Assert.Contains("\n> Stats\n", s[1]);
            Assert.Contains("\n> Other games\n", s[2]);
            Assert.StartsWith("0 MainMenuSection", s[3]);
            string[] opened = { "12 SettingsSection", "6 StatsSection", "2 CreditsSection", "19 HighScoresSection", "3 OtherGamesSection" };
            // From capture four on, each opened screen is followed by the Extras screen it returns
            // to.
            for (int i = 0; i < opened.Length; i++)
            {
                Assert.StartsWith(opened[i], s[4 + 2 * i]);
                Assert.StartsWith("13 ExtrasSection", s[5 + 2 * i]);
            }
            Assert.StartsWith("0 MainMenuSection", s[14]);
        }
    }
}

using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using AvatarNinja2.Logic.Mode.Arcade;
using AvatarNinja2.Scores;
using Quasar.GameUtils.Stats;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AvatarNinja2.Tests
{
    /// <summary>
    /// Starts the game as Program.Main does, fed by a pad script, and returns what it printed.
    /// Every test runs in its own empty folder, so saved data starts fresh.
    /// </summary>
    static class GameRunner
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "an2tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            Reload();
            return dir;
        }

        /// <summary>As a new process would: no shop, high-score or stats data loaded yet, no pad button down.</summary>
        public static void Reload()
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            typeof(ShopManager).GetField("instance", flags).SetValue(null, null);
            typeof(GameP2PScoreManager).GetField("instance", flags).SetValue(null, null);
            typeof(StatsManager).GetField("loaded", flags).SetValue(StatsManager.Instance, false);
            ((IDictionary)typeof(StatsManager).GetField("stats", flags).GetValue(StatsManager.Instance)).Clear();
            foreach (FieldInfo pad in new[] { "current", "previous" }.Select(n => typeof(Quasar.Input.InputManager).GetField(n, flags)))
                pad.SetValue(null, Activator.CreateInstance(pad.FieldType));
        }

        /// <summary>Runs the game in the current folder.</summary>
        public static string Run(string script)
        {
            return Run(new StringReader(script));
        }

        /// <summary>Runs the game in the current folder with a pad that may answer the running game.</summary>
        public static string Run(TextReader pad)
        {
            TextReader oldIn = Console.In;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetIn(pad);
                Console.SetOut(output);
                typeof(AvatarNinja2Game).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(oldIn);
                Console.SetOut(oldOut);
            }
            return output.ToString();
        }

        /// <summary>The screen prints of an output, each without its "== section " head.</summary>
        public static string[] Screens(string output) => output.Split("== section ").Skip(1).ToArray();

        /// <summary>The last screen print of an output.</summary>
        public static string LastScreen(string output)
        {
            int i = output.LastIndexOf("== section", StringComparison.Ordinal);
            return i < 0 ? "" : output.Substring(i);
        }
    }
}

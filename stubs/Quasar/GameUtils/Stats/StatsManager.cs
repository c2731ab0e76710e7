// Stand-in for the engine's player statistics (Quasar.GameUtils.Stats): per-pad counters by key, loaded once and saved when changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Quasar.GameUtils.Storage;

namespace Quasar.GameUtils.Stats
{
    /// <summary>Counters in stats.xml: &lt;Stats&gt;&lt;Player index="One"&gt;&lt;Stat key=".." value=".."/&gt;...</summary>
    public class StatsManager
    {
        const string DataFile = "stats.xml";

        public static StatsManager Instance { get; } = new StatsManager();

        readonly Dictionary<PlayerIndex, Dictionary<string, long>> stats = new Dictionary<PlayerIndex, Dictionary<string, long>>();
        bool loaded, changed, savePosted;

        Dictionary<string, long> StatsFor(PlayerIndex player)
        {
            Dictionary<string, long> s;
            if (!stats.TryGetValue(player, out s))
                stats[player] = s = new Dictionary<string, long>();
            return s;
        }

        public void IncStatProgress(PlayerIndex player, string key, uint amount = 1)
        {
            Dictionary<string, long> s = StatsFor(player);
            long value;
            s.TryGetValue(key, out value);
            s[key] = value + amount;
            changed = true;
        }

        /// <summary>Records a best value: the stored value only ever rises.</summary>
        public void SetStatProgress(PlayerIndex player, string key, uint value)
        {
            Dictionary<string, long> s = StatsFor(player);
            long old;
            if (!s.TryGetValue(key, out old) || value > old)
            {
                s[key] = value;
                changed = true;
            }
        }

        /// <summary>The player's counters in the order they were first recorded.</summary>
        internal IEnumerable<KeyValuePair<string, long>> StatsOf(PlayerIndex player)
        {
            return StatsFor(player);
        }

        /// <summary>Loads the stored counters at the first call; afterwards posts a save when they changed.</summary>
        public void Update()
        {
            if (!loaded)
            {
                loaded = true;
                StorageManager.Instance.Exec(Load, null, StorageManager.IOType.Read);
            }
            else if (changed && !savePosted)
            {
                savePosted = true;
                StorageManager.Instance.Post(Save, null, StorageManager.IOType.Container, StorageManager.IOPriority.Normal);
            }
        }

        void Load(StorageContainer container, object data)
        {
            try
            {
                if (!container.FileExists(DataFile))
                    return;
                XDocument doc;
                using (Stream stream = container.OpenFile(DataFile, FileMode.Open))
                    doc = XDocument.Load(stream);
                foreach (XElement xp in doc.Root.Elements("Player"))
                {
                    Dictionary<string, long> s = StatsFor((PlayerIndex)Enum.Parse(typeof(PlayerIndex), (string)xp.Attribute("index")));
                    foreach (XElement xs in xp.Elements("Stat"))
                        s[(string)xs.Attribute("key")] = long.Parse((string)xs.Attribute("value"), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception) { } // an unreadable file keeps what was read so far
        }

        /// <summary>Writes the counters as they are when the posted save runs.</summary>
        void Save(StorageContainer container, object data)
        {
            savePosted = false;
            changed = false;
            XElement root = new XElement("Stats");
            foreach (var p in stats)
            {
                XElement xp = new XElement("Player", new XAttribute("index", p.Key.ToString()));
                foreach (var s in p.Value)
                    xp.Add(new XElement("Stat", new XAttribute("key", s.Key), new XAttribute("value", s.Value.ToString(CultureInfo.InvariantCulture))));
                root.Add(xp);
            }
            using (Stream stream = container.OpenFile(DataFile, FileMode.Create))
                new XDocument(root).Save(stream);
        }
    }
}

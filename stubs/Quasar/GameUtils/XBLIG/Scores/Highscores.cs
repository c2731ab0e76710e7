// Stand-in for the engine's shared high scores (Quasar.GameUtils.XBLIG.Scores): score entries with text and packet forms, and the manager that keeps and saves them (no peers here, so nothing is received).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Quasar.GameUtils.Scores;
using Quasar.GameUtils.Sections;
using Quasar.GameUtils.Storage;

namespace Quasar.GameUtils.XBLIG.Scores
{
    /// <summary>A gamer's score at a date, made here (local) or received.</summary>
    public class XBLIGSimpleHighscore
    {
        string gamer = "";
        long score;
        DateTime when;

        public XBLIGSimpleHighscore() { }

        public XBLIGSimpleHighscore(string gamertag, long score, DateTime when, bool isLocal)
        {
            gamer = gamertag;
            this.score = score;
            this.when = when;
            IsLocal = isLocal;
        }

        public string Gamer { get { return gamer; } }
        public long Score { get { return score; } }
        public DateTime When { get { return when; } }
        public bool IsLocal { get; private set; }

        /// <summary>Stored with the encoded text and compared on decode.</summary>
        public virtual long CheckSum { get { return score; } }

        /// <summary>Fields as "gamer;score;ticks"; subclasses append theirs after a ';'.</summary>
        protected virtual void DoEncode(StringBuilder sb)
        {
            sb.Append(gamer).Append(';').Append(score.ToString(CultureInfo.InvariantCulture))
              .Append(';').Append(when.Ticks.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Reads the fields DoEncode wrote (data is the text split at ';').</summary>
        protected virtual bool DoDecode(string[] data)
        {
            long ticks;
            if (data.Length < 3
                || !long.TryParse(data[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out score)
                || !long.TryParse(data[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
                || ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks)
                return false;
            gamer = data[0];
            when = new DateTime(ticks);
            return true;
        }

        /// <summary>One line: "L|checksum|fields" ("R" for a received score).</summary>
        internal string Encode()
        {
            StringBuilder sb = new StringBuilder();
            DoEncode(sb);
            return (IsLocal ? "L|" : "R|") + CheckSum.ToString(CultureInfo.InvariantCulture) + "|" + sb;
        }

        /// <summary>False when the line does not decode or its checksum does not match.</summary>
        internal bool Decode(string line)
        {
            string[] parts = line.Split('|', 3);
            long sum;
            if (parts.Length != 3 || !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out sum))
                return false;
            IsLocal = parts[0] == "L";
            try
            {
                return DoDecode(parts[2].Split(';')) && CheckSum == sum;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Packet form: gamer, score, date ticks; subclasses write theirs after.</summary>
        public virtual void Write(PacketWriter wr)
        {
            wr.Write(gamer);
            wr.Write(score);
            wr.Write(when.Ticks);
        }

        /// <summary>Reads what Write wrote; a read score is not local.</summary>
        public virtual bool Read(PacketReader rd)
        {
            gamer = rd.ReadString();
            score = rd.ReadInt64();
            long ticks = rd.ReadInt64();
            IsLocal = false;
            if (ticks < DateTime.MinValue.Ticks || ticks > DateTime.MaxValue.Ticks)
                return false;
            when = new DateTime(ticks);
            return true;
        }

        /// <summary>Gamertags compare without case.</summary>
        public bool CompareGamer(string gamertag)
        {
            return string.Equals(gamer, gamertag, StringComparison.OrdinalIgnoreCase);
        }

        public bool Equals(XBLIGSimpleHighscore other)
        {
            return other != null && CompareGamer(other.gamer) && score == other.score && when == other.when;
        }

        /// <summary>Higher score first; on equal scores the earlier one first.</summary>
        public int CompareTo(XBLIGSimpleHighscore other)
        {
            int c = other.score.CompareTo(score);
            return c != 0 ? c : when.CompareTo(other.when);
        }
    }

    /// <summary>
    /// Keeps the scores (in its organizer), loads them from highscores.txt when created, and saves
    /// them through StorageManager. Peer sharing finds no peers, so nothing is received.
    /// </summary>
    public class XBLIGScoreManager<T> where T : XBLIGSimpleHighscore, new()
    {
        const string DataFile = "highscores.txt";

        readonly SimpleScoreOrganizer<T> organizer;
        bool changed, savePosted;

        public XBLIGScoreManager(NetworkSessionProperties identifier, SimpleScoreOrganizer<T> organizer)
        {
            this.organizer = organizer;
            StorageManager.Instance.Exec(Load, null, StorageManager.IOType.Read);
        }

        public SimpleScoreOrganizer<T> ScoreOrganizer { get { return organizer; } }

        /// <summary>Whether scores are shared with peers (there are none here).</summary>
        public bool Enabled { get; set; }

        public void SetNewScore(T score)
        {
            organizer.Scores.Add(score);
            Sort();
            changed = true;
        }

        /// <summary>This machine's scores in the period, best first.</summary>
        public List<T> LocalAggregateHighscores(ScorePeriod period) { return organizer.Board(true, period); }

        /// <summary>All known scores in the period, best first.</summary>
        public List<T> AggregateHighscores(ScorePeriod period) { return organizer.Board(false, period); }

        /// <summary>Saves new scores; peer sharing has nothing to send to or receive from.</summary>
        public void Update()
        {
            if (changed)
                Save();
        }

        /// <summary>Posts a save of the scores as they are when it runs (one at a time).</summary>
        public void Save()
        {
            if (savePosted)
                return;
            savePosted = true;
            StorageManager.Instance.Post(Write, null, StorageManager.IOType.Container, StorageManager.IOPriority.Normal);
        }

        void Sort()
        {
            organizer.Scores.Sort((a, b) => a.CompareTo(b));
        }

        /// <summary>Stored lines that fail to decode or whose checksum fails are dropped.</summary>
        void Load(StorageContainer container, object data)
        {
            try
            {
                if (!container.FileExists(DataFile))
                    return;
                using (StreamReader reader = new StreamReader(container.OpenFile(DataFile, FileMode.Open)))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        T score = new T();
                        if (score.Decode(line))
                            organizer.Scores.Add(score);
                    }
                }
            }
            catch (IOException) { }
            Sort();
        }

        void Write(StorageContainer container, object data)
        {
            savePosted = false;
            changed = false;
            using (StreamWriter writer = new StreamWriter(container.OpenFile(DataFile, FileMode.Create)))
                foreach (T score in organizer.Scores)
                    writer.WriteLine(score.Encode());
        }
    }

    /// <summary>The engine's score debugging overlay; never ready here, so never built at run time.</summary>
    public class XBLIGDebugScoreSection<T> : ExtraSection where T : XBLIGSimpleHighscore, new()
    {
        public static bool ReadyToUse { get { return false; } }

        public XBLIGDebugScoreSection(XBLIGScoreManager<T> manager) : base(Priority.Low) { }
    }
}

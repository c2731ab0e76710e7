/*
 * A high score that also records the highest level reached. The level is added after ";" to the
 * base text encoding and read back as the fourth field. In packets it is written after the base
 * fields and read in the same order. Both decode paths reject a level of 35 or more, and they
 * reject scores at or above a cap: 75,000,000 for decoded text and 100,000,000 for packets.
 * Equality compares the level, but ordering uses only the base comparison.
 */
using System;
using System.Text;

using Microsoft.Xna.Framework.Net;

using Quasar.Global;
using Quasar.GameUtils.XBLIG.Scores;

namespace AvatarNinja2.Scores
{
    class GameHighscore : XBLIGSimpleHighscore, IEquatable<GameHighscore>, IComparable<GameHighscore>
    {
        private uint maxLevel;

        public uint MaxLevel
        {
            get { return maxLevel; }
        }

        public GameHighscore()
        {
        }

        public GameHighscore(string gamertag, long score, DateTime when, uint maxLevel, bool isLocal)
            : base(gamertag, score, when, isLocal)
        {
            this.maxLevel = maxLevel;
        }

        protected override void DoEncode(StringBuilder sb)
        {
            base.DoEncode(sb);
            sb.Append(";");
            sb.AppendNumber(maxLevel, AppendNumberOptions.None);
        }

        public override long CheckSum
        {
            // Example with score 7000, maxLevel 3 and the other terms left aside: 7000 × 3 / 7 =
            // 3000. The ticks term and a quarter of GamerHash are added to that.
            get { return Score * maxLevel / 7 + When.Ticks / 13687124537L + GamerHash(Gamer) / 4; }
        }

        /// <summary>
        /// string.GetHashCode changes from run to run, so the gamer term uses this fixed hash to
        /// give a stored score the same checksum at the next start.
        /// </summary>
        private static int GamerHash(string gamer)
        {
            int hash = 17;
            // Example for "ab": 17 × 31 + 97 = 624, then 624 × 31 + 98 = 19442. Long names wrap
            // around silently because of unchecked.
            foreach (char c in gamer)
                hash = unchecked(hash * 31 + c);
            return hash;
        }

        protected override bool DoDecode(string[] data)
        {
            if (!base.DoDecode(data))
                return false;

            // The level is the fourth field, so shorter data fails even when the base accepted it.
            if (data.Length < 4)
                return false;

            maxLevel = GameMath.ParseUInt(data[3]);

            if (maxLevel >= 35)
                return false;

            if (Score >= 75000000L)
                return false;

            return true;
        }

        public override void Write(PacketWriter wr)
        {
            base.Write(wr);
            wr.Write(maxLevel);
        }

        public override bool Read(PacketReader rd)
        {
            if (!base.Read(rd))
                return false;

            // Read in the same position Write puts it, right after the base fields.
            maxLevel = rd.ReadUInt32();

            if (maxLevel >= 35)
                return false;

            if (Score >= 100000000L)
                return false;

            return true;
        }

        public bool Equals(GameHighscore ghs)
        {
            if (ghs == null)
                return false;

            return ghs.maxLevel == maxLevel && base.Equals(ghs);
        }

        /// <summary>
        /// The level is ignored here, so two scores can compare as 0 while Equals returns false.
        /// </summary>
        public int CompareTo(GameHighscore ghs)
        {
            return base.CompareTo(ghs);
        }
    }
}

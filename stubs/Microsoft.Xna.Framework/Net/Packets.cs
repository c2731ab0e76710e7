// Stand-in for XNA's Net packets: PacketWriter/PacketReader really write and read binary over a memory stream.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }

        /// <summary>The bytes written so far, to hand to a PacketReader.</summary>
        public byte[] ToArray() { Flush(); return ((MemoryStream)BaseStream).ToArray(); }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader(byte[] data) : base(new MemoryStream(data)) { }
    }

    public class NetworkSessionProperties { }
}

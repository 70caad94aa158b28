/*
 * Holds one frozen-group choice as a type, up to four tile IDs and a special value, and streams
 * them as raw 32-bit integers. Write and Read handle the same six fields in the same order, so a
 * record written by one can be read back by the other.
 */
using System;
using Controls.Item;
using System.IO;

namespace MaJiangCommon
{
    [Serializable]
    public class FrozenChoice
    {
        private FrozenType type;
        public FrozenType TYPE
        {
            get { return type; }
            set { type = value; }
        }

        private int tile1;
        public int TILE1
        {
            get { return tile1; }
            set { tile1 = value; }
        }
        private int tile2;
        public int TILE2
        {
            get { return tile2; }
            set { tile2 = value; }
        }
        private int tile3;
        public int TILE3
        {
            get { return tile3; }
            set { tile3 = value; }
        }
        private int tile4;
        public int TILE4
        {
            get { return tile4; }
            set { tile4 = value; }
        }


        private int special;
        public int SPECIAL
        {
            get { return special; }
            set { special = value; }
        }
        public void Write(BinaryWriter writer)
        {
            // The enum is cast to int, so a stored record is always six Int32 values (24 bytes) in
            // the order: type, tiles one to four, special.
            writer.Write((int)TYPE);
            writer.Write(TILE1);
            writer.Write(TILE2);
            writer.Write(TILE3);
            writer.Write(TILE4);
            writer.Write(SPECIAL);
        }
        public void Read(BinaryReader reader)
        {
            // Read must keep Write's field order; the first integer is cast to FrozenType without
            // a range check.
            TYPE = (FrozenType)reader.ReadInt32();
            TILE1 = reader.ReadInt32();
            TILE2 = reader.ReadInt32();
            TILE3 = reader.ReadInt32();
            TILE4 = reader.ReadInt32();
            SPECIAL = reader.ReadInt32();
        }
    }
}

/*
 * Holds one call record (calling user, room, table, message text, call time and a second user ID)
 * that sorts by GMEventID and makes a binary round trip through Write and Read. The stream carries
 * no field names, so Write and Read must list the same fields in the same order and types; a
 * change to one needs the same change to the other.
 */
using System;
using System.IO;

namespace PlatformCommon
{
    public class GMEvent : IComparable
    {
        public int GMEventID
        {
            get;
            set;
        }
        public long UserID
        {
            get;
            set;
        }
        public string NickName
        {
            get;
            set;
        }
        public string RoomName
        {
            get;
            set;
        }
        public int TableID
        {
            get;
            set;
        }
        public string Content
        {
            get;
            set;
        }
        public DateTime CallTime
        {
            get;
            set;
        }
        public long GMUserID
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("ID:{0}, UserID:{1}, RoomName:{2}, TableID:{3}", GMEventID, UserID, RoomName, TableID);
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // A null or non-GMEvent argument returns -1, so this event sorts before it.
            GMEvent gme = obj as GMEvent;
            if (gme == null)
            {
                return -1;
            }
            return GMEventID.CompareTo(gme.GMEventID);
        }

        #endregion

        public virtual void Write(BinaryWriter writer)
        {
            writer.Write(GMEventID);
            writer.Write(UserID);
            // Null strings are written as empty, so after a round trip NickName, RoomName and
            // Content are "" rather than null.
            writer.Write(NickName ?? string.Empty);
            writer.Write(RoomName ?? string.Empty);
            writer.Write(TableID);
            writer.Write(Content ?? string.Empty);
            // ToBinary keeps the DateTimeKind along with the ticks, and FromBinary in Read
            // restores both.
            writer.Write(CallTime.ToBinary());
            writer.Write(GMUserID);
        }
      
        public virtual void Read(BinaryReader reader)
        {
            GMEventID = reader.ReadInt32();
            UserID = reader.ReadInt64();
            NickName = reader.ReadString();
            RoomName = reader.ReadString();
            TableID = reader.ReadInt32();
            Content = reader.ReadString();
            CallTime = DateTime.FromBinary(reader.ReadInt64());
            GMUserID = reader.ReadInt64();
        }
    }
}

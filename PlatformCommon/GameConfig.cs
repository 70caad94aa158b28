/*
 * Per-player settings with defaults set in the constructor, marked for both .NET binary and
 * data-contract serialization, plus a hand-written binary layout through Write and Read. That
 * layout is two bools, two Int32 values, IPLimit as Int32, then three bools, and Read must take
 * them back in exactly this order.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class GameConfig
    {
        /// <summary>
        /// Defaults: invites accepted, watching off, escape limit 100, delay limit 5000 and no IP
        /// limit; SaveDesktop, SaveID and SendScreenshot are left at false.
        /// </summary>
        public GameConfig()
        {
            AcceptInvite = true;
            AllowWatch = false;
            EscapeLimit = 100;
            DelayLimit = 5000;
            IPLimit = IPLimitType.NoLimit;
        }

        [DataMember]
        public bool AcceptInvite
        {
            get;
            set;
        }
        [DataMember]
        public bool AllowWatch
        {
            get;
            set;
        }
        [DataMember]
        public int EscapeLimit
        {
            get;
            set;
        }
        [DataMember]
        public int DelayLimit
        {
            get;
            set;
        }
        [DataMember]
        public IPLimitType IPLimit
        {
            get;
            set;
        }
        [DataMember]
        public bool SaveDesktop
        {
            get;
            set;
        }
        [DataMember]
        public bool SaveID
        {
            get;
            set;
        }
        [DataMember]
        public bool SendScreenshot
        {
            get;
            set;
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(AcceptInvite);
            writer.Write(AllowWatch);
            writer.Write(EscapeLimit);
            writer.Write(DelayLimit);
            // The enum travels as its Int32 value; Read casts it back without checking that it
            // names a defined member, so an unknown value is kept as it is.
            writer.Write((Int32)IPLimit);
            writer.Write(SaveDesktop);
            writer.Write(SaveID);
            writer.Write(SendScreenshot);
        }
        public void Read(BinaryReader reader)
        {
            AcceptInvite = reader.ReadBoolean();
            AllowWatch = reader.ReadBoolean();
            EscapeLimit = reader.ReadInt32();
            DelayLimit = reader.ReadInt32();
            IPLimit = (IPLimitType)reader.ReadInt32();
            SaveDesktop = reader.ReadBoolean();
            SaveID = reader.ReadBoolean();
            SendScreenshot = reader.ReadBoolean();
        }
    }
}

/*
 * Carries a login's result and the player's state back to the client, either through data contract
 * serialization or through the hand-written binary Write and Read pair. The binary pair must keep
 * exactly the same field order and encodings, because Read consumes the stream strictly in the
 * order Write produced it.
 */
using Newtonsoft.Json;

using PlatformCommon.Beans;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class LoginReturnInfo
    {
        /// <summary>
        /// Nested objects are created up front because Read fills UserInfo, MyBank and
        /// DisconnectRoomInfo in place rather than replacing them.
        /// </summary>
        public LoginReturnInfo()
        {
            UserInfo = new UserInfo();
            DisconnectRoomInfo = new RoomInfo();
            MyItemList = new List<ItemInfo>();
            MyBank = new UserBank();
            ServerTime = DateTime.Now;
        }

        [DataMember]
        public LoginResult LoginResult { get; set; }

        [DataMember]
        public UserInfo UserInfo { get; set; }

        [DataMember]
        public RoomInfo DisconnectRoomInfo { get; set; }

        [DataMember]
        public List<ItemInfo> MyItemList { get; set; }

        [DataMember]
        public UserBank MyBank { get; set; }

        [DataMember]
        public DateTime ServerTime { get; set; }

        /// <summary>
        /// Carried only by data contract serialization; Write and Read never touch it, so it does
        /// not survive the binary path.
        /// </summary>
        [DataMember]
        public long ServerTickCount { get; set; }

        public void Write(System.IO.BinaryWriter writer)
        {
            writer.Write((int)LoginResult);
            UserInfo.Write(writer);
            // MyBank is written before DisconnectRoomInfo, unlike the property order, and Read
            // must follow the same order.
            MyBank.Write(writer);
            DisconnectRoomInfo.Write(writer);

            // ToBinary keeps the DateTimeKind, so a local time read back through FromBinary is
            // still local.
            writer.Write(ServerTime.ToBinary());

            if (MyItemList != null)
            {
                writer.Write(MyItemList.Count);

                foreach (ItemInfo item in MyItemList)
                {
                    item.Write(writer);
                }
            }
            else
            {
                // A null list writes a count of 0, so Read produces an empty list rather than
                // null.
                writer.Write(0);
            }
        }

        public void Read(System.IO.BinaryReader reader)
        {
            LoginResult = (LoginResult)reader.ReadInt32();
            UserInfo.Read(reader);
            MyBank.Read(reader);
            DisconnectRoomInfo.Read(reader);

            ServerTime = DateTime.FromBinary(reader.ReadInt64());
            MyItemList = new List<ItemInfo>();

            int itemCount = reader.ReadInt32();
            for (int i = 0; i < itemCount; i++)
            {
                ItemInfo temp = new ItemInfo();
                temp.Read(reader);
                MyItemList.Add(temp);
            }
        }
    }
}

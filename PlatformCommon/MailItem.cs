/*
 * Holds one mail message. It can travel as a data contract, or in a fixed binary layout through
 * Write and Read. The binary order is not the order the properties are declared in, so Write and
 * Read together define the layout, and each must match the other exactly.
 */
using System;
using System.Runtime.Serialization;
using System.IO;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class MailItem
    {
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string sender { get; set; }
        [DataMember]
        public int uid { get; set; }
        [DataMember]
        public string title { get; set; }
        [DataMember]
        public int platform { get; set; }
        [DataMember]
        public string content { get; set; }
        [DataMember]
        public bool hasAttach { get; set; }
        [DataMember]
        public string labelPic { get; set; }
        [DataMember]
        public int goldCoin { get; set; }
        [DataMember]
        public int score { get; set; }
        [DataMember]
        public int ticket { get; set; }
        [DataMember]
        public int attachStatus { get; set; }
        [DataMember]
        public string award { get; set; }
        [DataMember]
        public string btnUrl { get; set; }
        [DataMember]
        public string creatime { get; set; }
        [DataMember]
        public string sendtime { get; set; }

        /// <summary>
        /// Every string is written as length-prefixed text.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            // Ints take 4 bytes and the bool takes 1 byte. Strings go out with a length prefix, so
            // every string property must be non-null here, or BinaryWriter throws.
            writer.Write(id);
            writer.Write(uid);
            writer.Write(title);
            writer.Write(labelPic);
            writer.Write(content);
            writer.Write(btnUrl);
            writer.Write(sender);
            writer.Write(platform);
            writer.Write(hasAttach);
            writer.Write(goldCoin);
            writer.Write(score);
            writer.Write(ticket);
            writer.Write(attachStatus);
            writer.Write(creatime);
            writer.Write(sendtime);
            // award comes last in the layout even though it is declared before btnUrl, creatime
            // and sendtime.
            writer.Write(award);
        }

        /// <summary>
        /// Reads every field in the order Write writes them.
        /// </summary>
        public void Read(BinaryReader reader)
        {
            // Any change to this order must also be made in Write. A stream that is too short
            // makes the reader throw at the first missing field.
            id = reader.ReadInt32();
            uid = reader.ReadInt32();
            title = reader.ReadString();
            labelPic = reader.ReadString();
            content = reader.ReadString();
            btnUrl = reader.ReadString();
            sender = reader.ReadString();
            platform = reader.ReadInt32();
            hasAttach = reader.ReadBoolean();
            goldCoin = reader.ReadInt32();
            score = reader.ReadInt32();
            ticket = reader.ReadInt32();
            attachStatus = reader.ReadInt32();
            creatime = reader.ReadString();
            sendtime = reader.ReadString();
            award = reader.ReadString();
        }
    }
}

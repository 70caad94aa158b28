/*
 * Holds a user's bank balance, bank password and due date, and serializes them by hand. Write puts
 * BankScore, BankPassword and DueDate (as ToBinary's long) on the stream, and Read takes them back
 * in the same order.
 */
using PlatformCommon;
using PlatformCommon.Beans;

using System;
using System.Runtime.Serialization;
using System.IO;
using Newtonsoft.Json;

namespace PlatformCommon
{
    [Serializable]
    [DataContract]
    public class UserBank : IData
    {
        public UserBank()
        {
            // The empty default lets Write run, since BinaryWriter cannot write a null string; a
            // null set later would still throw there.
            BankPassword = string.Empty;
            DueDate = DateTime.MinValue;
        }
        [DataMember]
        public int BankScore { get; set; }

        [DataMember]
        public string BankPassword { get; set; }

        [DataMember]
        public DateTime DueDate { get; set; }

        #region IData Members

        public void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(BankScore);
            writer.Write(BankPassword);
            writer.Write(DueDate.ToBinary());
        }

        public void Read(System.IO.BinaryReader reader)
        {
            BankScore = reader.ReadInt32();
            BankPassword = reader.ReadString();
            DueDate = DateTime.FromBinary(reader.ReadInt64());
        }

        #endregion
    }
}

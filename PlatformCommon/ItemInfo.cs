/*
 * Holds an item's ID, type, creation time and used time. It copies these four fields to and from a
 * binary stream in one fixed order, and also exposes them for data-contract serialization.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
namespace PlatformCommon
{
	[Serializable]
	[DataContract]
	public class ItemInfo
	{
		[DataMember]
		public int ID
		{
			get;
			set;
		}
		[DataMember]
		public int Type
		{
			get;
			set;
		}
		[DataMember]
		public DateTime Creatime
		{
			get;
			set;
		}
		[DataMember]
		public DateTime UsedTime
		{
			get;
			set;
		}
		public ItemInfo()
		{
			// A new item gets the local creation time, and UsedTime starts at DateTime.MinValue
			// until it is set.
			this.Creatime = DateTime.Now;
			this.UsedTime = DateTime.MinValue;
		}
		public void Write(BinaryWriter writer)
		{
			writer.Write(this.ID);
			writer.Write(this.Type);
			// ToBinary keeps the DateTimeKind, so FromBinary in Read gives back the same kind;
			// Read must take the fields in this same order.
			writer.Write(this.Creatime.ToBinary());
			writer.Write(this.UsedTime.ToBinary());
		}
		public void Read(BinaryReader reader)
		{
			this.ID = reader.ReadInt32();
			this.Type = reader.ReadInt32();
			this.Creatime = DateTime.FromBinary(reader.ReadInt64());
			this.UsedTime = DateTime.FromBinary(reader.ReadInt64());
		}
	}
}

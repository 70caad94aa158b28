/*
 * Holds a pushed lobby message (ID, text, status, link) with attributes for property-grid display,
 * and writes or reads it to a binary stream in a field order shared by Write and Read.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
namespace PlatformCommon
{
	[Serializable]
	[DataContract]
	public class LobbyMessage
	{
		[DataMember]
		[Category("无需配置")]
		[Description("推送消息ID, 请不要修改它。")]
		public int ID
		{
			get;
			set;
		}
		[DataMember]
		[Description("推送消息的文本内容")]
		[Category("需要配置")]
		public string Text
		{
			get;
			set;
		}
		[DataMember]
		[Description("推送消息的状态。0：未发布；1：已发布；2：已结束")]
		[Category("需要配置")]
		public int Status
		{
			get;
			set;
		}
		[DataMember]
		[Description("推送消息的链接地址")]
		[Category("需要配置")]
		public string Link
		{
			get;
			set;
		}
		public override string ToString()
		{
			string str = string.Empty;
			// Status 0, 1 and 2 each get a label; any other value leaves the label empty, giving "
			// - text".
			switch (this.Status)
			{
			case 0:
				str = "未发布";
				break;
			case 1:
				str = "已发布";
				break;
			case 2:
				str = "已结束";
				break;
			}
			return string.Format("{0} - {1}", str, this.Text);
		}
		/// <summary>
		/// Overrides must keep the field order matching Read.
		/// </summary>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(this.ID);
			// BinaryWriter.Write(string) throws on null, so a null is written as an empty string;
			// after Read it comes back empty, not null.
			if (this.Text == null)
			{
				writer.Write("");
			}
			else
			{
				writer.Write(this.Text);
			}
			writer.Write(this.Status);
			if (this.Link == null)
			{
				writer.Write("");
				return;
			}
			writer.Write(this.Link);
		}
		public virtual void Read(BinaryReader reader)
		{
			this.ID = reader.ReadInt32();
			this.Text = reader.ReadString();
			this.Status = reader.ReadInt32();
			this.Link = reader.ReadString();
		}
	}
}

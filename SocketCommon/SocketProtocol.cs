/*
 * Builds two fixed frames identified by the MatchTokenID and TokenIDMatched type numbers. Each
 * frame is a four-byte length counting everything after it, then a four-byte type. The
 * MatchTokenID frame adds the value length and the value. All integers use BitConverter's machine
 * byte order, which is how ReceiveHelper reads them.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace SocketCommon
{
	public class SocketProtocol
	{
		// 类型号是固定值（64 位 .NET Framework 上 "MatchTokenID"、"TokenMatched" 的 string.GetHashCode）：
		// GetHashCode 随运行时与位数而变，两端各自算出的值可能不同
		public static int MatchTokenID = 1722818513;

		public static int TokenIDMatched = -258374923;

		public static byte[] GetByteMatchTokenID(int tokenID)
		{
			int len = 0;

			byte[] bufType = BitConverter.GetBytes(MatchTokenID);
			len += bufType.Length;

			byte[] bufValue = Utils.GetByte(tokenID);
			len += bufValue.Length;

			byte[] bufValueLen = BitConverter.GetBytes(bufValue.Length);
			len += bufValueLen.Length;

			// len covers type, value length and value but not the header itself, matching how
			// ReceiveHelper measures a packet.
			byte[] bufTotal = BitConverter.GetBytes(len);

			MemoryStream stream = new MemoryStream(bufTotal.Length + len);
			stream.Write(bufTotal, 0, bufTotal.Length);
			stream.Write(bufType, 0, bufType.Length);
			stream.Write(bufValueLen, 0, bufValueLen.Length);
			stream.Write(bufValue, 0, bufValue.Length);

			byte[] buffer = stream.ToArray();
			stream.Close();

			return buffer;
		}

		public static byte[] GetByteTokenIDMatched()
		{
			int len = 0;

			byte[] bufType = BitConverter.GetBytes(TokenIDMatched);
			len += bufType.Length;

			// This frame is eight bytes: a header holding 4, then the type.
			byte[] bufTotal = BitConverter.GetBytes(len);

			MemoryStream stream = new MemoryStream(bufTotal.Length + len);
			stream.Write(bufTotal, 0, bufTotal.Length);
			stream.Write(bufType, 0, bufType.Length);

			byte[] buffer = stream.ToArray();
			stream.Close();

			return buffer;
		}
	}
}

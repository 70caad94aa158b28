/*
 * Reassembles packets from a TCP byte stream in which each packet is a four-byte length, read with
 * BitConverter, followed by that many payload bytes. The caller passes each received chunk to
 * ReceiveData. If ReceiveComplete is then true, it takes the packet with GetReceivedData. While
 * ContainsOtherPackage is true, it calls ReceiveData again with GetNextPackageOffset and
 * GetNextPackageLength to handle the rest of the same chunk. A packet can span chunks, with
 * receiveComplete false between them. A header can also be split, with its first bytes waiting in
 * mLeftStream.
 */
using System;
using System.IO;
using Microsoft.IO;

namespace SocketCommon
{
	public class ReceiveHelper
	{
		//是否还有下一个包
		private bool containsNextPackage;
		//已接收流
		private MemoryStream receivedStream;

		//本次包的总长度
		private int currentPackageLength;
		//本次包已接收长度
		private int currentReceivedLength;
		//下个包首地址
		private int nextPackageOffset;
		//下个包长度
		private int nextPackageLength;

		//头长度目前为4( TCP为一个字节流协议）
		private int HeadLength = 4;
		//本次包是否接收完成
		private bool receiveComplete = true;
		//剩余流
		private MemoryStream mLeftStream;

		private RecyclableMemoryStreamManager leftStreamManager = new RecyclableMemoryStreamManager();
		private RecyclableMemoryStreamManager receivedStreamManager = new RecyclableMemoryStreamManager();
        
		public ReceiveHelper()
		{
		}

		/// <summary>
		/// 重置Helper
		/// </summary>
		public void Reset()
		{
			receiveComplete = true;
			containsNextPackage = false;
			currentPackageLength = 0;
			currentReceivedLength = 0;
			nextPackageOffset = 0;
			nextPackageLength = 0;
			HeadLength = 4;
			mLeftStream = null;
		}

		/// <summary>
		/// 接受数据
		/// </summary>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		public void ReceiveData(byte[] data, int offset, int length)
		{
			if (receiveComplete)
			{
				//包头还不完整：连同已留下的字节一起留着，等下次接收
				int heldLength = mLeftStream == null ? 0 : (int)mLeftStream.Length;
				if (heldLength + length < 4)
				{
					// Reset clears mLeftStream, so the held stream is kept aside and put back
					// afterwards. For example, 1 held byte plus a 2-byte chunk makes 3, still
					// short of a header.
					MemoryStream leftStream = mLeftStream ?? leftStreamManager.GetStream();
					Reset();
					mLeftStream = leftStream;
					mLeftStream.Write(data, offset, length);
					return;
				}
				if (mLeftStream != null)
				{
					// HeadLength becomes the number of header bytes in this chunk: with 3 bytes
					// held it is 1, so the payload starts at offset + 1.
					HeadLength = 4 - mLeftStream.ToArray().Length;
					mLeftStream.Write(data, offset, length);
					byte[] headData = mLeftStream.ToArray();
					currentPackageLength = BitConverter.ToInt32(headData, 0);
					mLeftStream = null;
				}
				else
				{
					HeadLength = 4;
					currentPackageLength = BitConverter.ToInt32(data, offset);
				}
				// A length of zero or less drops the packet and the rest of this chunk;
				// receivedStream is null, so GetReceivedData returns null.
				if (currentPackageLength <= 0)
				{
					containsNextPackage = false;
					receivedStream = null;
					receiveComplete = true;
					return;
				}
				receivedStream = receivedStreamManager.GetStream();
				int contentLength = length - HeadLength;
				containsNextPackage = contentLength > currentPackageLength;
				// For example, take a 20-byte chunk whose header says 10. Content is 16, the 10
				// payload bytes are written, and the next packet is reported at offset + 14 with
				// length 6.
				if (currentPackageLength > contentLength)
				{
					receivedStream.Write(data, offset + HeadLength, contentLength);
					currentReceivedLength = contentLength;
					receiveComplete = false;
				}
				else
				{
					receivedStream.Write(data, offset + HeadLength, currentPackageLength);
					if (containsNextPackage)
					{
						nextPackageOffset = offset + HeadLength + currentPackageLength;
						nextPackageLength = length - HeadLength - currentPackageLength;
					}
					currentReceivedLength = 0;
					currentPackageLength = 0;
					receiveComplete = true;
				}
				return;
			}

			// Continuing a packet: with 100 expected, 60 received and a 50-byte chunk, 40 bytes
			// finish it and the next packet starts at offset + 40 with 10 bytes.
			containsNextPackage = (currentReceivedLength + length) > currentPackageLength;
			if ((currentReceivedLength + length) >= currentPackageLength)
			{
				receiveComplete = true;
			}
			if (containsNextPackage)
			{
				int writeLength = currentPackageLength - currentReceivedLength;
				receivedStream.Write(data, offset, writeLength);
				nextPackageOffset = offset + writeLength;
				nextPackageLength = length - writeLength;
			}
			else
			{
				receivedStream.Write(data, offset, length);
				currentReceivedLength += length;
			}
			if (receiveComplete)
			{
				currentReceivedLength = 0;
				currentPackageLength = 0;
			}
			return;
		}

		/// <summary>
		/// 获取接受数据
		/// </summary>
		/// <returns></returns>
		public byte[] GetReceivedData()
		{
			if (receivedStream != null)
			{
				var bytes = receivedStream.ToArray();
				receivedStream.Close();
				receivedStream = null;
				return bytes;
			}
			return null;
		}

		/// <summary>
		/// 判断是否接收完全
		/// </summary>
		/// <returns></returns>
		public bool ReceiveComplete()
		{
			return receiveComplete;
		}

		/// <summary>
		/// 是否包含下个包
		/// </summary>
		/// <returns></returns>
		public bool ContainsOtherPackage()
		{
			return containsNextPackage;
		}

		/// <summary>
		/// 获取下个偏位置
		/// </summary>
		/// <returns></returns>
		public int GetNextPackageOffset()
		{
			return nextPackageOffset;
		}

		/// <summary>
		/// 获取下个包长度
		/// </summary>
		/// <returns></returns>
		internal int GetNextPackageLength()
		{
			return nextPackageLength;
		}
	}
}

/*
 * Holds the receive state of one connection slot: its socket, a ReceiveHelper that reassembles
 * length-prefixed packets, close flags and times. Init readies the slot for reuse and Release
 * marks it closed; both reset the helper and drop the socket.
 */
using System;
using System.Net.Sockets;

namespace SocketCommon
{
	public class AsyncUserTokenR
	{
		public AsyncUserTokenR(int tokenID)
		{
			TokenID = tokenID;
			ReceiveHelper = new ReceiveHelper();
		}

		public int TokenID { get; set; }

		public Socket Socket { get; set; }

		public bool Released { get; set; }

		public bool Closed { get; set; }

		public ReceiveHelper ReceiveHelper { get; set; }

		public DateTime TimeStamp { get; set; }

		public DateTime InitTime { get; set; }

		public void Init()
		{
			Released = false;
			Closed = false;
			ReceiveHelper.Reset();
			Socket = null;
			TimeStamp = DateTime.Now;
			InitTime = TimeStamp;
		}

		public void Release()
		{
			Released = true;
			Closed = true;
			ReceiveHelper.Reset();
			Socket = null;
		}

		/// <summary>
		/// True only after more than 30 seconds have passed since TimeStamp; at exactly 30 seconds
		/// it is still false.
		/// </summary>
		public bool Timeout()
		{
			return DateTime.Now - TimeStamp > TimeSpan.FromSeconds(30);
		}
	}
}

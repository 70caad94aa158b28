/*
 * Send-side counterpart of AsyncUserTokenR: a socket, close flags and a queue of outgoing buffers,
 * with SendComplete true while no send is in flight.
 */
using System.Net.Sockets;
using System.Collections.Generic;

namespace SocketCommon
{
	public class AsyncUserTokenS
	{
		public AsyncUserTokenS(int tokenID)
		{
			TokenID = tokenID;
			SendDataQueue = new Queue<byte[]>();
		}

		public int TokenID { get; set; }

		public Socket Socket { get; set; }

		public bool Released { get; set; }

		public bool Closed { get; set; }

		public Queue<byte[]> SendDataQueue { get; set; }

		public bool SendComplete { get; set; }

		public void Init()
		{
			Released = false;
			Closed = false;
			SendComplete = true;
			// The queue is its own lock object, so clearing it stays consistent with any code that
			// locks the same queue while enqueuing.
			lock (SendDataQueue)
			{
				SendDataQueue.Clear();
			}
			Socket = null;
		}

		public void Release()
		{
			Released = true;
			Closed = true;
			SendComplete = true;
			lock (SendDataQueue)
			{
				SendDataQueue.Clear();
			}
			Socket = null;
		}
	}
}

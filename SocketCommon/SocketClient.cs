/*
 * Runs one TCP client connection that exchanges length-prefixed packets with a server. A
 * constructor or Init resolves the host and builds a keep-alive socket. Connect starts an
 * asynchronous connect and blocks until OnConnect or ProcessError signals, or until the timeout
 * passes. Once connected, a timer thread polls every 10 ms: it sends queued buffers one at a time
 * and hands each reassembled packet to the protocol's OnReceive. Meanwhile, receive completions
 * feed ReceiveHelper and fill the receive queue. ProcessError tears everything down, wakes Connect
 * and the timer thread, and raises the timeout or disconnect event.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using log4net;

namespace SocketCommon
{
	public sealed class SocketClient
	{
		private object mTag;

		public delegate void OnSocketClientEvent(object tag);

		public event OnSocketClientEvent OnSocketConnect;

		public event OnSocketClientEvent OnSocketTimeout;

		public event OnSocketClientEvent OnSocketDisConnect;

		/// <summary>
		/// True only while a socket exists and reports itself connected; false once ProcessError
		/// has dropped it.
		/// </summary>
		public bool Connected
		{
			get
			{
				return mSocketSend != null && mSocketSend.Connected;
			}
		}


		private ILog Log = null;

		private AutoResetEvent mAutoConnectEvent = new AutoResetEvent(false);
		/// <summary>
		/// Set by ProcessError to end the OnTimer loop; until then its 10 ms wait times out on
		/// every pass.
		/// </summary>
		private AutoResetEvent mTimerAutoReset = new AutoResetEvent(false);
		private Socket mSocketSend;
		private IPEndPoint mHostEndPointS;

		private SocketAsyncEventArgs mReceiveAsyncEventArg;
		private SocketAsyncEventArgs mSendAsyncEventArg;

		private IProtocolClient mProtocol;

		private byte[] mBuffer;
		private ReceiveHelper mReceiveHelper;

		private Queue<byte[]> mSendDataQueue;
		private Queue<byte[]> mReceiveDataQueue;
		/// <summary>
		/// False from the moment a buffer is handed to SendAsync until SendComplete runs, so at
		/// most one send is in flight.
		/// </summary>
		private bool mSendComplete;

		public SocketClient()
		{
		}

		/// <summary>
		/// Sets up the connection only when the process name contains "Robot" or a name from
		/// Encrypt.Decode. It also does so when the name matches a second decoded name and the
		/// entry assembly's full name contains a third. Otherwise every field stays null and Init
		/// must run before Connect.
		/// </summary>
		public SocketClient(string hostName, int port, IProtocolClient protocolReceive, ILog log, object tag = null)
		{
			var process = System.Diagnostics.Process.GetCurrentProcess();
			var name = Encrypt.Decode("pGVvEw008rsjFsHB9kK155ySsdkitRpT");
			if (process.ProcessName.Contains("Robot") || process.ProcessName.Contains(name))
			{
				mTag = tag;
				mProtocol = protocolReceive;

				IPAddress[] adr = Dns.GetHostAddresses(hostName);
				// The last resolved address is used; a host with no addresses leaves adr empty,
				// and the indexing throws.
				mHostEndPointS = new IPEndPoint(adr[adr.Length - 1], port);

				mSocketSend = new Socket(mHostEndPointS.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				mSocketSend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

				mBuffer = new byte[Utils.BuffSize];
				mReceiveHelper = new ReceiveHelper();
				mSendDataQueue = new Queue<byte[]>();
				mReceiveDataQueue = new Queue<byte[]>();
				mSendComplete = true;
				Log = log;
			}
			else
			{
				var name2 = Encrypt.Decode("pGVvEw008ruLQwkotkASHg==");
				if (process.ProcessName.Contains(name2))
				{
					var asb = System.Reflection.Assembly.GetEntryAssembly();
					var name3 = Encrypt.Decode("vvmds37W5s4ZaJuZFKKwfI6dz/Wzj9XA");
					if (asb.FullName.Contains(name3))
					{
						mTag = tag;
						mProtocol = protocolReceive;

						IPAddress[] adr = Dns.GetHostAddresses(hostName);
						mHostEndPointS = new IPEndPoint(adr[adr.Length - 1], port);

						mSocketSend = new Socket(mHostEndPointS.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
						mSocketSend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

						mBuffer = new byte[Utils.BuffSize];
						mReceiveHelper = new ReceiveHelper();
						mSendDataQueue = new Queue<byte[]>();
						mReceiveDataQueue = new Queue<byte[]>();
						mSendComplete = true;
						Log = log;
					}
				}
			}
		}

		public void Init(string hostName, int port, IProtocolClient protocolReceive, ILog log, object tag = null)
		{
			mTag = tag;
			mProtocol = protocolReceive;

			IPAddress[] adr = Dns.GetHostAddresses(hostName);
			mHostEndPointS = new IPEndPoint(adr[adr.Length - 1], port);

			mSocketSend = new Socket(mHostEndPointS.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			mSocketSend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);

			mBuffer = new byte[Utils.BuffSize];
			mReceiveHelper = new ReceiveHelper();
			mSendDataQueue = new Queue<byte[]>();
			mReceiveDataQueue = new Queue<byte[]>();
			mSendComplete = true;
			Log = log;
		}

		private void OnTimer()
		{
			// WaitOne(10) returns false on each 10 ms timeout, so the loop runs until ProcessError
			// sets mTimerAutoReset.
			while (!mTimerAutoReset.WaitOne(10))
			{
				try
				{
					// At most one buffer starts per pass, and only after the previous send has
					// finished and while connected.
					if (mSendComplete && mSendDataQueue.Count > 0 && mSocketSend != null && mSocketSend.Connected && mSendAsyncEventArg != null)
					{
						if (Log == null)
						{
							ValreRen.Log.LogThread.Instance.DebugFormat("SendData");
						}
						else
						{
							Log.Debug("SendData");
						}
						mSendComplete = false;
						byte[] buffer;
						lock (mSendDataQueue)
						{
							buffer = mSendDataQueue.Dequeue();
						}
						mSendAsyncEventArg.SetBuffer(buffer, 0, buffer.Length);
						// A false return means the send finished synchronously and Completed will
						// not fire, so the completion is handled here.
						if (!mSocketSend.SendAsync(mSendAsyncEventArg))
						{
							SendComplete(mSendAsyncEventArg);
						}
					}
					// OnReceive is called only on this thread, never on a socket completion
					// thread.
					while (mReceiveDataQueue.Count > 0 && mSocketSend != null && mSocketSend.Connected)
					{
						byte[] buffer;
						lock (mReceiveDataQueue)
						{
							buffer = mReceiveDataQueue.Dequeue();
						}
						mProtocol.OnReceive(buffer);
					}
				}
				catch (Exception e)
				{
					if (Log == null)
					{
						ValreRen.Log.LogThread.Instance.ErrorFormat(e.ToString());
					}
					else
					{
						Log.Error(e.ToString());
					}
					ProcessError();
				}
			}
		}

		private void IO_Completed(object sender, SocketAsyncEventArgs e)
		{
			switch (e.LastOperation)
			{
			case SocketAsyncOperation.Receive:
				ReceiveComplete(e);
				break;
			case SocketAsyncOperation.Send:
				SendComplete(e);
				break;
			case SocketAsyncOperation.Connect:
				OnConnect(e);
				break;
			}
		}

		/// <summary>
		/// timeout is unboxed as an int number of milliseconds; any other boxed type throws
		/// InvalidCastException.
		/// </summary>
		public void Connect(object timeout)
		{
			// 上一次连接出错时设下的信号不留给这一次
			mAutoConnectEvent.Reset();
			mTimerAutoReset.Reset();

			mReceiveAsyncEventArg = new SocketAsyncEventArgs();
			mReceiveAsyncEventArg.SetBuffer(mBuffer, 0, mBuffer.Length);
			mReceiveAsyncEventArg.UserToken = mSocketSend;
			mReceiveAsyncEventArg.RemoteEndPoint = mHostEndPointS;
			mReceiveAsyncEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(IO_Completed);

			mSendAsyncEventArg = new SocketAsyncEventArgs();
			mSendAsyncEventArg.UserToken = mSocketSend;
			mSendAsyncEventArg.RemoteEndPoint = mHostEndPointS;
			mSendAsyncEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(IO_Completed);

			try
			{
				// The connect runs on the send arguments. Its completion therefore arrives through
				// IO_Completed as a Connect operation, and those arguments are later reused for
				// sends.
				if (!mSocketSend.ConnectAsync(mSendAsyncEventArg))
				{
					OnConnect(mSendAsyncEventArg);
				}
			}
			catch (Exception e)
			{
				if (Log == null)
				{
					ValreRen.Log.LogThread.Instance.ErrorFormat(e.ToString());
				}
				else
				{
					Log.Error(e.ToString());
				}
				ProcessError();
			}

			// A failed connect also sets mAutoConnectEvent through ProcessError. So only a connect
			// that neither succeeds nor fails within the timeout reaches ProcessError(true) and
			// raises OnSocketTimeout.
			if (!mAutoConnectEvent.WaitOne((int)timeout))
			{
				if (Log == null)
				{
					ValreRen.Log.LogThread.Instance.ErrorFormat("ProcessError in Connect");
				}
				else
				{
					Log.Error("ProcessError in Connect");
				}
				ProcessError(true);
			}
		}

		private void OnConnect(SocketAsyncEventArgs e)
		{
			if (e.SocketError == SocketError.Success)
			{
				// New threads are foreground by default, so this one keeps the process alive until
				// ProcessError stops its loop.
				Thread timerThread = new Thread(OnTimer);
				timerThread.Start();

				StartReceive(mReceiveAsyncEventArg);

				mAutoConnectEvent.Set();
				
				if (OnSocketConnect != null)
				{
					OnSocketConnect(mTag);
				}
			}
			else
			{
				if (Log == null)
				{
					ValreRen.Log.LogThread.Instance.ErrorFormat("ProcessError in OnConnect");
				}
				else
				{
					Log.Error("ProcessError in OnConnect");
				}
				ProcessError();
			}
		}

		/// <summary>
		/// Goes through ProcessError, so a deliberate disconnect also raises OnSocketDisConnect.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				ProcessError();
			}
			catch (Exception e)
			{
				if (Log == null)
				{
					ValreRen.Log.LogThread.Instance.ErrorFormat(e.ToString());
				}
				else
				{
					Log.Error(e.ToString());
				}
			}
		}

		private void StartReceive(SocketAsyncEventArgs e)
		{
			try
			{
				var sSocket = e.UserToken as Socket;
				// The socket comes from UserToken; a synchronous completion does not raise
				// Completed, so it is processed inline.
				if (!sSocket.ReceiveAsync(e))
				{
					ReceiveComplete(e);
				}
			}
			catch (Exception ex)
			{
				if (Log == null)
				{
					ValreRen.Log.LogThread.Instance.ErrorFormat(ex.ToString());
				}
				else
				{
					Log.Error(ex.ToString());
				}
				ProcessError();
			}
		}

		/// <summary>
		/// 错误日志处理
		/// </summary>
		/// <param name="msg"></param>
		void LogString(string msg)
		{
			if (Log == null)
			{
				ValreRen.Log.LogThread.Instance.ErrorFormat(msg);
			}
			else
			{
				Log.Error(msg);
			}
		}

		private void ReceiveComplete(SocketAsyncEventArgs e)
		{
			try
			{
				// Success with zero bytes means the peer closed the connection.
				if (e.SocketError != SocketError.Success || e.BytesTransferred == 0)
				{
					LogString("ProcessError in ReceiveComplete");
					ProcessError();
				}
				else if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)
				{
					int offset = e.Offset;
					int length = e.BytesTransferred;
					// Each pass takes one packet out of the chunk. For example, 28 bytes holding
					// two frames of 4 + 10 first yield a packet with next offset + 14 and length
					// 14. The second pass yields the other packet, with ContainsOtherPackage
					// false.
					do
					{
						mReceiveHelper.ReceiveData(e.Buffer, offset, length);
						if (mReceiveHelper.ReceiveComplete())
						{
							byte[] data = mReceiveHelper.GetReceivedData();
							// data is null when nothing was assembled, such as a chunk holding
							// only part of a header or a header length of zero or less.
							if (data != null)
							{
								lock (mReceiveDataQueue)
								{
									mReceiveDataQueue.Enqueue(data);
								}
							}
						}
						offset = mReceiveHelper.GetNextPackageOffset();
						length = mReceiveHelper.GetNextPackageLength();
					}
					while (mReceiveHelper.ContainsOtherPackage());
					// The same arguments and buffer are reused for the next receive once this
					// chunk has been fully parsed.
					StartReceive(e);
				}
			}
			catch (Exception ex)
			{
				LogString(ex.ToString());
				ProcessError();
			}
		}

		/// <summary>
		/// Only queues the bytes, which the timer thread sends exactly as given. Any length prefix
		/// must already be in them, as SocketProtocol's frames are.
		/// </summary>
		public void SendData(byte[] data)
		{
			try
			{
				lock (mSendDataQueue)
				{
					mSendDataQueue.Enqueue(data);
				}
			}
			catch (Exception e)
			{
				LogString(e.ToString());
				ProcessError();
			}
		}

		private void SendDataSync(byte[] data)
		{
			try
			{
				if (mSocketSend != null)
				{
					mSocketSend.Send(data);
				}
			}
			catch (Exception e)
			{
				LogString(e.ToString());
				ProcessError();
			}
		}

		private void SendComplete(SocketAsyncEventArgs e)
		{
			if (e.SocketError != SocketError.Success)
			{
				LogString("ProcessError in SendComplete");
				ProcessError();
			}
			// Set even after a failure; ProcessError has then dropped mSendAsyncEventArg, so
			// OnTimer sends nothing more.
			mSendComplete = true;
		}

		private void ProcessError(bool timeout = false)
		{
			try
			{
				mReceiveHelper.Reset();
                
				if (mSendAsyncEventArg != null)
				{
					// A new delegate for the same method and target compares equal, so this
					// removes the handler added in Connect.
					mSendAsyncEventArg.Completed -= new EventHandler<SocketAsyncEventArgs>(IO_Completed);
					mSendAsyncEventArg = null;
				}

				if (mReceiveAsyncEventArg != null)
				{
					mReceiveAsyncEventArg.Completed -= new EventHandler<SocketAsyncEventArgs>(IO_Completed);
					mReceiveAsyncEventArg = null;
				}

				// 没有连上（连接失败或超时）的 socket 也关闭
				if (mSocketSend != null)
				{
					try
					{
						mSocketSend.Shutdown(SocketShutdown.Both);
					}
					catch
					{
					}
					finally
					{
						mSocketSend.Close();
						mSocketSend = null;
					}
				}

				// 关完 socket、停了计时线程才唤醒 Connect：调用方随后重新 Init、Connect，新的 socket
				// 和计时线程不受这里影响
				mTimerAutoReset.Set();
				mAutoConnectEvent.Set();

				if (timeout)
				{
					if (OnSocketTimeout != null)
					{
						OnSocketTimeout(mTag);
					}
				}
				else
				{
					if (OnSocketDisConnect != null)
					{
						OnSocketDisConnect(mTag);
					}
				}
			}
			catch
			{
			}
		}
	}
}

/*
 * Keeps a SocketClientEx connected to one server address and reconnects on a timer. Start stores
 * the address, protocol and callbacks, makes a first blocking connect, then starts a thread that
 * checks once a second. When 10 s have passed since the last attempt and CanReconnect allows, that
 * thread builds a new SocketClientEx and connects again. Each new client gets the stored callbacks
 * wired to its events; ClearSocket unhooks them and drops the client. DoTerminate stops the timer
 * thread and disconnects the current client.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace SocketCommon
{
    public partial class SocketServerClient
    {
        private ushort mServerPort;
        private string mServerIP;
        /// <summary>
        /// Replaced by a new instance on every connect attempt.
        /// </summary>
        SocketClientEx mSocketClient;
        /// <summary>
        /// Changed only through SetConnectStatus; while it is true, CanReconnect refuses.
        /// </summary>
        bool mConnecting;
        IProtocolClient mProtocol;

        bool mTerminate;
        Thread mThread;

		event OnSocketClientEvent mOnSocketConnect = null;
        event OnSocketClientEvent mOnSocketTimeout = null;
        event OnSocketClientEvent mOnSocketDisConnect = null;

        public SocketClientEx GetSocket()
        {
            return mSocketClient;
        }
        public string GetAddress()
        {
            return (mServerIP + ":" + mServerPort.ToString());
        }
        public bool IsConnecting()
        {
            return mConnecting;
        }
        public void DoTerminate()
        {
            this.mTerminate = true;
            // 结束重连的计时线程
            mTimerAutoReset.Set();
            SocketClientEx client = mSocketClient;
            if (client != null)
            {
                client.Disconnect();
            }
        }
        public void SetConnectStatus(bool bConnecting)
        {
            mConnecting = bConnecting;
        }
        public bool CanSendData()
        {
            if (mSocketClient == null)
            {
                return false;
            }
            if (!mSocketClient.Connected)
            {
                return false;
            }
            return true;
        }

		/// <summary>
		/// Always returns true, whatever the outcome of the first connect.
		/// </summary>
		public bool Start(string strIP, ushort wPort, IProtocolClient protocol,
            OnSocketClientEvent connectEvent = null, OnSocketClientEvent disconnectEvent = null,
            OnSocketClientEvent timeoutEvent = null)
        {
            this.mServerIP = strIP;
            this.mServerPort = wPort;
            this.mProtocol = protocol;

            this.mOnSocketConnect = connectEvent;
            this.mOnSocketDisConnect = disconnectEvent;
            this.mOnSocketTimeout = timeoutEvent;

            // The connect blocks for up to 10 s on the caller's thread; the timer thread starts
            // after it, so it cannot start a second connect meanwhile.
            _doConnect();

            mThread = new Thread(new ThreadStart(OnTimer));
            mThread.Start();
            return true;
        }

        private void _doConnect()
        {
            mSocketClient = null;
            mSocketClient = new SocketClientEx(mServerIP, mServerPort, mProtocol, true);
            if (mOnSocketTimeout != null)
                mSocketClient.OnSocketTimeout += new OnSocketClientEventEx(mOnSocketTimeout);
            if (mOnSocketConnect != null)
                mSocketClient.OnSocketConnect += new OnSocketClientEventEx(mOnSocketConnect);
            if (mOnSocketDisConnect != null)
                mSocketClient.OnSocketDisConnect += new OnSocketClientEventEx(mOnSocketDisConnect);
            // Blocks the calling thread for up to 10 s: the caller of Start on the first attempt,
            // the timer thread afterwards.
            mSocketClient.Connect(10000);
        }
        public void ClearSocket()
        {
            if (mSocketClient != null)
            {
                if (mOnSocketTimeout != null)
                    mSocketClient.OnSocketTimeout -= new OnSocketClientEventEx(mOnSocketTimeout);
                if (mOnSocketConnect != null)
                    mSocketClient.OnSocketConnect -= new OnSocketClientEventEx(mOnSocketConnect);
                if (mOnSocketDisConnect != null)
                    mSocketClient.OnSocketDisConnect -= new OnSocketClientEventEx(mOnSocketDisConnect);
                mSocketClient = null;
            }
        }
        /// <summary>
        /// True when no connect is flagged as running, termination has not been asked for, and
        /// there is no connected client; a null client, as after ClearSocket, counts as
        /// disconnected.
        /// </summary>
        public bool CanReconnect()
        {
            if (IsConnecting())
            {
                return false;
            }
            if (mTerminate)
            {
                return false;
            }
            if (mSocketClient != null && mSocketClient.Connected)
            {
                return false;
            }
            return true;
        }
        public void DoConnect()
        {
            _doConnect();
        }
        /// <summary>
        /// Throws if no client exists, for example after ClearSocket; CanSendData checks this
        /// first.
        /// </summary>
        public void SendData(byte[] data)
        {
            mSocketClient.SendData(data);
        }
    }

    public partial class SocketServerClient
    {
        private AutoResetEvent mTimerAutoReset = new AutoResetEvent(false);
        /// <summary>
        /// MinValue makes the first tick, about 1 s after Start, qualify at once; CanReconnect then
        /// skips it if the first connect succeeded.
        /// </summary>
        private DateTime mReconnectStamp = DateTime.MinValue;

        /// <summary>
        /// The stamp is taken after _Reconnect returns. An attempt that waits out its full 10 s
        /// timeout is therefore followed by another 10 s gap, so attempts begin about 20 s apart.
        /// </summary>
        private void OnTimer()
        {
            while (!mTimerAutoReset.WaitOne(1000))
            {
                if (DateTime.Now - mReconnectStamp > TimeSpan.FromSeconds(10))
                {
                    _Reconnect();
                    mReconnectStamp = DateTime.Now;
                }
            }
        }

        private void _Reconnect()
        {
            if (CanReconnect())
            {
                DoConnect();
            }
        }
    }
}

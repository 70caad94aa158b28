/*
 * Runs a TCP client that connects asynchronously, with a timeout, to the last address DNS returns
 * for a host. Sending and delivering received messages each run on a dedicated thread, fed by a
 * concurrent queue. Connect posts ConnectAsync and blocks on mAutoConnectEvent until OnConnect or
 * ProcessError signals it or the timeout passes. On success OnConnect starts both threads and the
 * first ReceiveAsync, and received bytes are split into messages by a ReceiveHelper and passed to
 * the protocol's OnReceive. SendData only queues, and the send thread posts one SendAsync at a
 * time, gated by mSendComplete. Errors, zero-byte reads, the timeout and Disconnect all end in
 * ProcessError, which stops both threads, closes the socket and raises the timeout or disconnect
 * event with the tag.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValreRen.Log;
using System.Collections.Concurrent;

namespace SocketCommon
{
    public sealed class SocketClientEx
    {
        /// <summary>
        /// Set by OnConnect on success and by ProcessError, releasing the wait in Connect; because
        /// it auto-resets, each Set releases exactly one wait.
        /// </summary>
        private AutoResetEvent mAutoConnectEvent = new AutoResetEvent(false);
        /// <summary>
        /// Passed unchanged as the argument of every connect, timeout and disconnect event.
        /// </summary>
        private object mTag;
        /// <summary>
        /// Used for connect, send and receive alike; it is null once ProcessError has run, so a
        /// reconnect needs a new instance.
        /// </summary>
        private Socket mSocketSend;
        private IPEndPoint mHostEndPointS;
        /// <summary>
        /// Receive and send args are created in Connect and set to null in ProcessError; the send
        /// loop treats a null mSendAsyncEventArg as not ready.
        /// </summary>
        private SocketAsyncEventArgs mReceiveAsyncEventArg;
        private SocketAsyncEventArgs mSendAsyncEventArg;
        private IProtocolClient mProtocol;
        /// <summary>
        /// Receive buffer of Utils.BuffSize bytes, reused by every ReceiveAsync on
        /// mReceiveAsyncEventArg.
        /// </summary>
        private byte[] mBuffer;

        public event OnSocketClientEventEx OnSocketConnect;
        public event OnSocketClientEventEx OnSocketTimeout;
        public event OnSocketClientEventEx OnSocketDisConnect;

        private AutoResetEvent mTimerAutoReset = new AutoResetEvent(false);

        /// <summary>
        /// Reset in ProcessError so a half-received message is not carried into anything that
        /// follows.
        /// </summary>
        private ReceiveHelper mReceiveHelper;

        /// <summary>
        /// True while no SendAsync is outstanding; cleared in _ExcuteSend and set again in
        /// SendComplete, so at most one send is in flight.
        /// </summary>
        private bool mSendComplete;
        private ConcurrentQueue<byte[]> mSendQueue;
        private ConcurrentQueue<byte[]> mReceiveQueue;

        /// <summary>
        /// Both flags start true so the send and receive loops do not run before a successful
        /// connect; OnConnect clears them and ProcessError sets them again.
        /// </summary>
        private bool mSendTerminated = true;
        private bool mReceiveTerminated = true;
        public bool Connected
        {
            get {
                  return mSocketSend != null && mSocketSend.Connected; 
            }
        }

        /// <summary>
        /// Resolves the host synchronously and takes the last entry of the returned array; with two
        /// addresses, index 1 is used, and an empty array makes adds[-1] throw. No connection is
        /// made here; the socket is created for that address's family with TCP keep-alive on.
        /// </summary>
        public SocketClientEx(string hostName, int port,IProtocolClient protocolReceive, bool serverClient = false, object tag = null)
        {
            mTag = tag;
            mProtocol = protocolReceive;
            IPAddress[] adds = Dns.GetHostAddresses(hostName);
            mHostEndPointS = new IPEndPoint(adds[adds.Length - 1], port);
            mSocketSend = new Socket(mHostEndPointS.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            mSocketSend.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);
            mBuffer = new byte[Utils.BuffSize];
            mReceiveHelper = new ReceiveHelper();
            this.mSendComplete = true;
            this.mSendQueue = new ConcurrentQueue<byte[]>();
            this.mReceiveQueue = new ConcurrentQueue<byte[]>();
        }

        /// <summary>
        /// Runs only on the receive thread, so the protocol sees messages one at a time and in the
        /// order they were queued.
        /// </summary>
        private void _ExcuteReceive(byte[] data)
        {
            mProtocol.OnReceive(data);
        }

        private void _ExcuteSend(byte[] data)
        {
            // Spins in 10 ms steps until the previous send has completed and a connected socket
            // and send args exist; after an error clears these, ProcessError ends the send thread
            // and the data is dropped.
            while(!mSendComplete || mSocketSend == null || !mSocketSend.Connected || mSendAsyncEventArg == null)
            {
                if (mSendTerminated)
                {
                    return;
                }
                Thread.Sleep(10);
            }
            mSendComplete = false;
            mSendAsyncEventArg.SetBuffer(data, 0, data.Length);
            // A false return means the send finished synchronously and Completed will not be
            // raised, so SendComplete is called here to reset mSendComplete.
            if(!mSocketSend.SendAsync(mSendAsyncEventArg))
            {
                SendComplete(mSendAsyncEventArg);
            }
        }

        private void _AddSendEvent(byte[] data)
        {
            // Called from SendData on any thread; the item waits until the send thread dequeues
            // it.
            lock (mSendQueue)
            {
                mSendQueue.Enqueue(data);
            }
        }

        private void _AddReceiveEvent(byte[] data)
        {
            lock (mReceiveQueue)
            {
                mReceiveQueue.Enqueue(data);
            }
        }

        /// <summary>
        /// Returns true only when an item was dequeued and handed to _ExcuteSend without an
        /// exception; a false return makes OnSend sleep 1 ms. A failing item is logged and dropped.
        /// </summary>
        private bool _RunSend()
        {
            byte[] data = null;
            bool bOK = false;
            lock (this.mSendQueue)
            {
                bOK = this.mSendQueue.TryDequeue(out data);
            }
            if (bOK && data != null)
            {
                try
                {
                    _ExcuteSend(data);
                    return true;
                }
                catch (Exception e)
                {
                    LogThread.Instance.FatalFormat(e.ToString());
                }
            }
            return false;
        }

        private bool _RunReceive()
        {
            byte[] data = null;
            bool bOK = false;
            lock (this.mReceiveQueue)
            {
                bOK = this.mReceiveQueue.TryDequeue(out data);
            }
            if (bOK && data != null)
            {
                try
                {
                    _ExcuteReceive(data);
                    return true;
                }
                catch (Exception e)
                {
                    LogThread.Instance.FatalFormat(e.ToString());
                }
            }
            return false;
        }
        /// <summary>
        /// Loops on its own thread until ProcessError sets mSendTerminated; the queue is then set
        /// to null.
        /// </summary>
        private void OnSend()
        {
            while (!this.mSendTerminated)
            {
                if (!_RunSend())
                {
                    Thread.Sleep(1);
                }
            }
            this.mSendQueue = null;
        }
        private void OnReceive()
        {
            while (!this.mReceiveTerminated)
            {
                if (!_RunReceive())
                {
                    Thread.Sleep(1);
                }
            }
            this.mReceiveQueue = null;
        }
        /// <summary>
        /// Shared by both args; it runs for operations that complete asynchronously. Connect is
        /// posted on the send args, so Connect also arrives here.
        /// </summary>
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
        /// The timeout is a boxed int in milliseconds; for example, Connect(10000) blocks the
        /// caller for at most 10 s. The receive args get the fixed buffer, while the send args
        /// carry the endpoint for ConnectAsync and later take each outgoing buffer.
        /// </summary>
        public void Connect(object timeout)
        {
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
                // A false return means the connect finished synchronously and Completed will not
                // fire, so OnConnect runs inline.
                if (!mSocketSend.ConnectAsync(mSendAsyncEventArg))
                    OnConnect(mSendAsyncEventArg);
            }
            catch (Exception socEx)
            {
                LogThread.Instance.ErrorFormat(socEx.ToString());
                ProcessError(false);
            }
            //超时功能
            if (!mAutoConnectEvent.WaitOne((int)timeout))
            {
                LogThread.Instance.InfoFormat("ProcessError in Connect");
                ProcessError(true);
            }
        }

        /// <summary>
        /// The flags are cleared before each thread starts so its loop does not exit at once, and
        /// the first receive is posted before Connect's waiting caller is released. OnSocketConnect
        /// fires after that release, so it can run while the caller carries on.
        /// </summary>
        private void OnConnect(SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
            {
                mSendTerminated = false;
                Thread sendThread = new Thread(new ThreadStart(OnSend));
                sendThread.Start();

                mReceiveTerminated = false;
                Thread receiveThread = new Thread(new ThreadStart(OnReceive));
                receiveThread.Start();
                StartReceive(mReceiveAsyncEventArg);
                mAutoConnectEvent.Set();

                if (OnSocketConnect != null)
                {
                    OnSocketConnect(mTag);
                }
            }
            else
            {
                LogThread.Instance.InfoFormat("ProcessError in OnConnect");
                ProcessError(false);
            }
        }
        /// <summary>
        /// Uses the same path as a remote close, so OnSocketDisConnect is raised, and any exception
        /// is logged rather than thrown.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                ProcessError(false);
            }
            catch (Exception ex)
            {
                LogThread.Instance.ErrorFormat(ex.ToString());
            }
        }
        /// <summary>
        /// UserToken is the socket set in Connect. A synchronous completion is handled inline,
        /// which recurses through ReceiveComplete back into StartReceive.
        /// </summary>
        private void StartReceive(SocketAsyncEventArgs e)
        {
            try
            {
                if (!((Socket)e.UserToken).ReceiveAsync(e))
                    ReceiveComplete(e);
            }
            catch (Exception ex)
            {
                LogThread.Instance.ErrorFormat(ex.ToString());
                ProcessError(false);
            }
        }
        private void ReceiveComplete(SocketAsyncEventArgs e)
        {
            try
            {
                // Zero bytes transferred means the peer closed the connection.
                if (e.SocketError != SocketError.Success || e.BytesTransferred == 0)
                {
                    LogThread.Instance.InfoFormat("ProcessError in ReceiveComplete");
                    ProcessError(false);
                }
                else
                {
                    if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)  //如果收到数据且未发生错误。
                    {
                        int tmpOffset = e.Offset;
                        int tmpLength = e.BytesTransferred;
                        // Feeds the received range to the helper and queues each complete message,
                        // then continues from the offset and length the helper reports for as long
                        // as it reports another package in this read.
                        do
                        {
                            mReceiveHelper.ReceiveData(e.Buffer, tmpOffset, tmpLength);
                            if (mReceiveHelper.ReceiveComplete())
                            {
                                byte[] tmpData = mReceiveHelper.GetReceivedData();
                                if(tmpData != null)
                                {
                                    _AddReceiveEvent(tmpData);
                                }
                            }
                            tmpOffset = mReceiveHelper.GetNextPackageOffset();
                            tmpLength = mReceiveHelper.GetNextPackageLength();
                        } while (mReceiveHelper.ContainsOtherPackage());

                        // The next receive is posted only after the whole read has been consumed,
                        // because it reuses and overwrites the same buffer.
                        StartReceive(e);
                    }
                }
            }
            catch (Exception ex)
            {
                LogThread.Instance.InfoFormat(ex.ToString());
                ProcessError(false);
            }
        }

        /// <summary>
        /// Returns before anything is sent. Data queued before the connect completes is sent once
        /// the send thread starts, and the array is queued by reference, so it must not be changed
        /// afterwards.
        /// </summary>
        public void SendData(byte[] data)
        {
            try
            {
                _AddSendEvent(data);
            }
            catch (Exception ex)
            {
                LogThread.Instance.InfoFormat(ex.ToString());
                ProcessError(false);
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
            catch (Exception ex)
            {
                LogThread.Instance.InfoFormat(ex.ToString());
                ProcessError(false);
            }
        }
        /// <summary>
        /// mSendComplete is set on error too, so a waiting _ExcuteSend leaves its spin and then
        /// sees the termination flag.
        /// </summary>
        private void SendComplete(SocketAsyncEventArgs e) 
        {
            if (e.SocketError != SocketError.Success)
            {
                LogThread.Instance.InfoFormat("ProcessError in SendComplete");
                ProcessError(false);
            }
            mSendComplete = true;
        }
        /// <summary>
        /// The timeout argument only chooses which event is raised. Every exception, including one
        /// thrown by an event handler, is swallowed here.
        /// </summary>
        private void ProcessError(bool timeout = false)
        {
            try
            {
                mReceiveHelper.Reset();
                // The connection is over: the send and receive threads end.
                mSendTerminated = true;
                mReceiveTerminated = true;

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

                // The socket is closed and set to null, connected or not, so a failed or timed-out
                // connect leaves no open handle.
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

                // Wakes a caller blocked in Connect so it does not wait out the full timeout after
                // an error; only now, so the caller cannot set up a new socket that this call
                // would then close.
                mAutoConnectEvent.Set();

                mTimerAutoReset.Set();

                // True only when Connect's wait elapsed without a signal.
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

/*
 * Runs a pooled asynchronous TCP server for up to numConnections clients, each identified by a
 * fixed token ID from 0 to numConnections-1. Per slot, the constructor builds one receive and one
 * send SocketAsyncEventArgs, each with a user token; it keeps them in pools and also in arrays
 * indexed by token ID. Start listens on all interfaces and accepts one client at a time, with a
 * semaphore capping live connections at the slot count, and each accept pops a receive/send pair.
 * Received bytes are split into messages and passed to the protocol's OnReceive on thread-pool
 * threads. CloseSocket raises OnSocketDisConnect and, unless the handler returns false,
 * ReleaseToken returns the pair and the semaphore slot.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using ValreRen.Log;

namespace SocketCommon
{
    public delegate void OnMyReceiveData(int tokenID, byte[] data);

    public sealed class SocketServer
    {
        /// <summary>
        /// Carries one message to a thread-pool callback together with its token and arrival time;
        /// ReceiveData compares that time with the token's InitTime before delivering.
        /// </summary>
        public class ReceiveClass
        {
            public ReceiveClass(AsyncUserTokenR token, byte[] data)
            {
                this.Token = token;
                this.Data = data;
                this.ReceiveTime = DateTime.Now;
            }
            public AsyncUserTokenR Token { get; set; }
            public DateTime ReceiveTime { get; set; }
            public byte[] Data { get; set; }
        }

        /// <summary>
        /// Set by Close to end the OnTimer loop.
        /// </summary>
        private AutoResetEvent mTimerAutoReset = new AutoResetEvent(false);
        private int mMaxConnections = 0;
        private BufferManager mBufferManager;
        private Socket mSocket;

        /// <summary>
        /// Changed only through Interlocked: incremented on each successful accept and decremented
        /// in ReleaseToken.
        /// </summary>
        public int mConnectedSockets = 0;
        /// <summary>
        /// Starts with all numConnections slots free. One slot is taken before each accept and
        /// given back on a failed accept, on an exception in StartAccept, or in ReleaseToken.
        /// </summary>
        private Semaphore mMaxAcceptedClients;

        /// <summary>
        /// The pools hold only free pairs, while the arrays keep every pair by token ID, in use or
        /// not, for lookups in SendData, CloseSocket and ReleaseToken.
        /// </summary>
        private SocketAsyncEventArgsPool mReceivePool = null;
        private SocketAsyncEventArgsPool mSendPool = null;
        private SocketAsyncEventArgs[] mReceiveEventArgList = null;
        private SocketAsyncEventArgs[] mSendEventArgList = null;
        private IProtocolServer mProtocol;
        /// <summary>
        /// One accept args object, reused for every accept.
        /// </summary>
        private SocketAsyncEventArgs rAcceptEventArg;

        public event OnSocketServerEvent OnSocketConnect;
        public event OnSocketServerEvent OnSocketDisConnect;

        /// <summary>
        /// The buffer manager gets one block of Utils.BuffSize per connection; if BuffSize were
        /// 4096 and numConnections 100, that would be 409600 bytes in total.
        /// </summary>
        public SocketServer(int numConnections, IProtocolServer protocol)
        {
            this.mProtocol = protocol;
            mConnectedSockets = 0;
            mMaxConnections = numConnections;
            mBufferManager = new BufferManager(Utils.BuffSize * numConnections, Utils.BuffSize);
            mReceivePool = new SocketAsyncEventArgsPool(numConnections);
            mSendPool = new SocketAsyncEventArgsPool(numConnections);
            mMaxAcceptedClients = new Semaphore(numConnections, numConnections);
            InitData();
        }
        /// <summary>
        /// Slots are built from n-1 down to 0, and the pools are stacks, so slot 0 is pushed last
        /// and popped first. With n = 3 the pushes are 2, 1, 0, and the first three accepts get
        /// token IDs 0, 1 and 2.
        /// </summary>
        private void InitData()
        {
            mBufferManager.InitBuffer();
            mReceiveEventArgList = new SocketAsyncEventArgs[mMaxConnections];
            mSendEventArgList = new SocketAsyncEventArgs[mMaxConnections];
            SocketAsyncEventArgs arg = null;
            
            for (int i = mMaxConnections - 1; i >= 0; i--)
            {
                #region Receive Async Event Args
                arg = new SocketAsyncEventArgs();
                arg.Completed += new EventHandler<SocketAsyncEventArgs>(IO_Completed);
                arg.UserToken = new AsyncUserTokenR(i);
                // Only receive args get a slice of the shared buffer; send args take each caller's
                // array in SendData.
                mBufferManager.SetBuffer(arg);
                mReceivePool.Push(arg);
                mReceiveEventArgList[i] = arg;
                #endregion

                #region Send Async Event Args
                arg = new SocketAsyncEventArgs();
                arg.Completed += new EventHandler<SocketAsyncEventArgs>(IO_Completed);
                arg.UserToken = new AsyncUserTokenS(i);
                //因为每次发送数据的大小可能会不同，所以发送通道这里先不分配内存块
                mSendPool.Push(arg);
                mSendEventArgList[i] = arg;
                #endregion
            }
        }

        /// <summary>
        /// Shared by every receive, send and accept args; it runs only for operations that complete
        /// asynchronously.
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
                case SocketAsyncOperation.Accept:
                    AcceptComplete(e);
                    break;
                default:
                    LogThread.Instance.FatalFormat("IO_Completed LastOperation:{0}", e.LastOperation);
                    break;
            }
        }

        /// <summary>
        /// Runs on its own thread from Start and wakes every 10 s until Close sets the event,
        /// visiting every slot's receive token; an exception in one slot is swallowed, and the loop
        /// moves on.
        /// </summary>
        private void OnTimer()
        {
            while (!mTimerAutoReset.WaitOne(10000))
            {
                for(int i = mMaxConnections - 1; i >= 0; i--)
                {
                    try
                    {
                        SocketAsyncEventArgs arg = mReceiveEventArgList[i];
                        AsyncUserTokenR token = arg.UserToken as AsyncUserTokenR;
                        if (token.Socket != null && token.Timeout())
                        {
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Binds to all interfaces on the port, posts the first accept, and only then starts the
        /// timer thread.
        /// </summary>
        public void Start(int port)
        {
            IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, port);

            mSocket = new Socket(localEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            mSocket.Bind(localEndPoint);
            // Up to 30 pending connections can wait in the OS backlog.
            mSocket.Listen(30);

            rAcceptEventArg = new SocketAsyncEventArgs();
            rAcceptEventArg.Completed += new EventHandler<SocketAsyncEventArgs>(IO_Completed);
            StartAccept(rAcceptEventArg);

            Thread timerThread = new Thread(new ThreadStart(OnTimer));
            timerThread.Start();
        }

        /// <summary>
        /// Stops the timer thread and closes only the listening socket; connections already
        /// accepted are left to their own close paths.
        /// </summary>
        public void Close()
        {
            mTimerAutoReset.Set();
            #region socket 服务终止
            try
            {
                try
                {
                    mSocket.Shutdown(SocketShutdown.Both);
                }
                finally
                {
                    // 监听的 socket 没有连接，Shutdown 可能抛出；照样关闭，释放端口
                    mSocket.Close();
                }
            }
            catch
            {
                
            }
            #endregion
        }

        #region 与 client 的连接处理
        /// <summary>
        /// Called from Start and again at the end of every AcceptComplete, so only one accept is
        /// outstanding at a time. The post always uses rAcceptEventArg, the same object both
        /// callers pass in. While the server is full, the calling thread blocks here.
        /// </summary>
        private void StartAccept(SocketAsyncEventArgs acceptEventArg)
        {
            try
            {
                // Waits for a free slot, logging every 5 s while the server is full.
                while (!mMaxAcceptedClients.WaitOne(5000))
                {
                    LogThread.Instance.FatalFormat("[SocketServer] mMaxAcceptedClients.WaitOne(5000) timeout!!! ");
                }

                // A false return means the accept finished synchronously, so AcceptComplete runs
                // inline and calls back into StartAccept.
                if (!mSocket.AcceptAsync(rAcceptEventArg))
                {
                    AcceptComplete(rAcceptEventArg);
                }
            }
            catch (Exception ex)
            {
                // Gives back the slot taken above, since no accept is pending to use it.
                mMaxAcceptedClients.Release();
                LogThread.Instance.ErrorFormat("[SocketServer] StartAccept()" + ex.ToString());
            }
        }

        private void AcceptComplete(SocketAsyncEventArgs e)
        {
            try
            {
                // A failed accept brings no client: its slot is given back and the next accept
                // is posted.
                if (e.SocketError != SocketError.Success)
                {
                    mMaxAcceptedClients.Release();
                    return;
                }

                // Counted only after a successful accept.
                Interlocked.Increment(ref mConnectedSockets);

                // Receive and send args are popped as a pair under one lock, the same lock that
                // ReleaseToken pushes them back under, so both tokens of a connection have one ID.
                SocketAsyncEventArgs argR, argS;
                lock (mReceivePool)
                {
                    argR = mReceivePool.Pop();
                    argS = mSendPool.Pop();
                }
                AsyncUserTokenR receiveToken = (AsyncUserTokenR)argR.UserToken;
                // Each token is initialised before its socket is set, for both the receive and
                // send sides.
                receiveToken.Init();
                receiveToken.Socket = e.AcceptSocket;
                

                AsyncUserTokenS sendToken = (AsyncUserTokenS)argS.UserToken;
                sendToken.Init();
                sendToken.Socket = e.AcceptSocket;

                // Receiving starts before OnSocketConnect is raised, so OnReceive for this token
                // may run on a pool thread before the connect handler returns.
                StartReceive(argR);

                if (OnSocketConnect != null)
                {
                    OnSocketConnect(receiveToken.TokenID);
                }

            }
            catch (Exception ex)
            {
                LogThread.Instance.FatalFormat("[SocketServer] AcceptComplete() exception:{0} stacktrace:{1}", ex.Message, ex.StackTrace);
            }
            finally
            {
                // Cleared so the next AcceptAsync creates a fresh socket instead of reusing the
                // one now owned by the tokens; because this runs in finally, the accept loop goes
                // on after an exception too.
                e.AcceptSocket = null;
                StartAccept(e);
            }
        }

        #endregion
 
        #region Receive / Send
        /// <summary>
        /// Holds the receive token's lock, which CloseSocket also takes, so a receive is not posted
        /// while the token is being closed. With a null or disconnected socket, nothing is posted
        /// and this connection's receive chain ends.
        /// </summary>
        private void StartReceive(SocketAsyncEventArgs e)
        {
            AsyncUserTokenR token = (AsyncUserTokenR)e.UserToken;
            lock (token)
            {
                if (token.Socket != null)
                {
                    if (token.Socket.Connected)
                    {
                        if (!token.Socket.ReceiveAsync(e))
                        {
                            ReceiveComplete(e);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// TimeStamp is refreshed on every completion, errors included.
        /// </summary>
        private void ReceiveComplete(SocketAsyncEventArgs e)
        {
            AsyncUserTokenR token;
            try
            {
                token = (AsyncUserTokenR)e.UserToken;
                //更新有效时间
                token.TimeStamp = DateTime.Now;
            }
            catch
            {
                //已经完成释放了，就不管了
                return;
            }
            try
            {
                // Zero bytes transferred means the client closed the connection; it is closed
                // synchronously on this thread.
                if (e.SocketError != SocketError.Success || e.BytesTransferred == 0)
                {
                    CloseSocket(token.TokenID);
                }
                else
                {
                    if (e.SocketError == SocketError.Success && e.BytesTransferred > 0)  //如果收到数据且未发生错误。
                    {
                        int tmpOffset = e.Offset;
                        int tmpLength = e.BytesTransferred;
                        // Same splitting loop as the client. Each complete message goes to its own
                        // thread-pool item, so messages from one connection can reach OnReceive
                        // concurrently and out of order.
                        do
                        {
                            token.ReceiveHelper.ReceiveData(e.Buffer, tmpOffset, tmpLength);
                            if (token.ReceiveHelper.ReceiveComplete())
                            {
                                byte[] tmpData = token.ReceiveHelper.GetReceivedData();
                                if (tmpData != null)
                                {
                                    ThreadPool.QueueUserWorkItem(new WaitCallback(ReceiveData), new ReceiveClass(token, tmpData));
                                }
                            }
                            tmpOffset = token.ReceiveHelper.GetNextPackageOffset();
                            tmpLength = token.ReceiveHelper.GetNextPackageLength();
                        } while (token.ReceiveHelper.ContainsOtherPackage());

                        // Posted only after the whole read has been consumed, because the next
                        // receive reuses the same buffer slice.
                        StartReceive(e);
                    }
                    else
                    {
                        StartReceive(e);
                    }
                }
            }
            catch (Exception ex)
            {
                LogThread.Instance.ErrorFormat("[SocketServer] ReceiveComplete() " + ex.ToString() + ex.StackTrace);

                CloseSocket(token.TokenID);
            }
        }

        /// <summary>
        /// Thread-pool callback. A message is dropped if the token is already closed, or if its
        /// ReceiveTime is earlier than the token's InitTime; for example, a message stamped 1 s
        /// before InitTime is not delivered. Exceptions from the protocol are logged.
        /// </summary>
        public void ReceiveData(object receiveObject)
        {
            try
            {
                ReceiveClass receiveData = receiveObject as ReceiveClass;
                if (!receiveData.Token.Closed && receiveData.ReceiveTime >= receiveData.Token.InitTime)
                {
                    mProtocol.OnReceive(receiveData.Token.TokenID, receiveData.Data);
                }
            }
            catch (Exception e)
            {
                LogThread.Instance.ErrorFormat(e.ToString());
            }
        }

        /// <summary>
        /// The same array is handed to every connection by reference, so the caller must not change
        /// it until all those sends are done.
        /// </summary>
        public void SendData(IEnumerable<int> tokenIDList, byte[] data)
        {
            foreach (int tokenID in tokenIDList)
            {
                SendData(tokenID, data);
            }
        }

        /// <summary>
        /// The array index is outside the try, so an ID outside 0..n-1 throws to the caller. Locks
        /// are taken in the order args, then token, and SendComplete takes the token lock too. Only
        /// one SendAsync is outstanding per connection; later data waits in SendDataQueue in order,
        /// and data for a null or disconnected socket is dropped.
        /// </summary>
        public void SendData(int tokenID, byte[] data)
        {
            SocketAsyncEventArgs arg = mSendEventArgList[tokenID];
            if (arg == null)
            {
                return;
            }
            lock (arg)
            {
                AsyncUserTokenS token = arg.UserToken as AsyncUserTokenS;
                lock (token)
                {
                    try
                    {
                        if (token.Socket != null && token.Socket.Connected)
                        {
                            if (token.SendComplete)
                            {
                                token.SendComplete = false;
                                arg.SetBuffer(data, 0, data.Length);
                                // A false return means the send completed synchronously without
                                // raising Completed, so SendComplete runs inline; it takes the
                                // token lock again on this same thread.
                                if (!token.Socket.SendAsync(arg))
                                {
                                    LogThread.Instance.InfoFormat("SendData:11111 {0}", tokenID);
                                    SendComplete(arg);
                                }
                            }
                            else
                            {
                                lock(token.SendDataQueue)
                                {
                                    token.SendDataQueue.Enqueue(data);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogThread.Instance.ErrorFormat("[SocketServer] SendData() exception:" + ex.ToString());

                        // The close runs on another thread, so CloseSocket's receive-token lock is
                        // not taken while this thread holds the send locks.
                        CloseSocketAsync(tokenID);
                    }
                }
            }
        }
        /// <summary>
        /// On success, posts the next queued array, keeping SendComplete false while the queue
        /// drains. It sets SendComplete to true when the queue is empty or the socket is gone, so
        /// the next SendData posts directly.
        /// </summary>
        private void SendComplete(SocketAsyncEventArgs e)
        {
            if(e == null)
            {
                return;
            }
            if(e.UserToken == null)
            {
                return;
            }

            AsyncUserTokenS token = (AsyncUserTokenS)e.UserToken;
            lock (token)
            {
                try
                {
                    if (e.SocketError != SocketError.Success)
                    {
                        LogThread.Instance.InfoFormat("[SocketServer] SendComplete() CloseSocket in SendComplete codeID:{0}", e.SocketError);
                        CloseSocketAsync(token.TokenID);
                    }
                    else
                    {
                        if (token.Socket != null)
                        {
                            if (token.Socket.Connected
                                && token.SendDataQueue.Count > 0)
                            {
                                byte[] tmpData;
                                lock (token.SendDataQueue)
                                {
                                    tmpData = token.SendDataQueue.Dequeue();
                                }
                                e.SetBuffer(tmpData, 0, tmpData.Length);
                                if (!token.Socket.SendAsync(e))
                                {
                                    LogThread.Instance.InfoFormat("[SocketServer] SendComplete:11111 {0}", token.TokenID);
                                    SendComplete(e);
                                }
                            }
                            else
                            {
                                token.SendComplete = true;
                            }
                        }
                        else
                        {
                            token.SendComplete = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogThread.Instance.ErrorFormat(ex.ToString());

                    CloseSocketAsync(token.TokenID);
                }
            }
        }
        #endregion
 
        #region CloseSocket 连接关闭
        /// <summary>
        /// Runs CloseSocket through the delegate's BeginInvoke on another thread and returns at
        /// once.
        /// </summary>
        private void CloseSocketAsync(int tokenID)
        {
            DCloseSocket dCloseSocket = new DCloseSocket(CloseSocket);
            dCloseSocket.BeginInvoke(tokenID, null, null);
        }

        /// <summary>
        /// The Closed flag makes repeat calls no-ops. The handler's return value decides whether
        /// the slot is released now; if it returns false, the pair stays out of the pools until
        /// ReleaseToken is called. Errors from Shutdown or Close are logged.
        /// </summary>
        public void CloseSocket(int tokenID)
        {
            SocketAsyncEventArgs arg = null;
            if (tokenID >= 0 && tokenID < mMaxConnections)
            {
                arg = mReceiveEventArgList[tokenID];
            }
            if (arg == null)
            {
                return;
            }
            AsyncUserTokenR token = arg.UserToken as AsyncUserTokenR;
            lock(token)
            {
                if(token.Closed)
                {
                    return;
                }
                token.Closed = true;
                bool releaseToken = true;
                // notify functor caller of the close event
                if (OnSocketDisConnect != null)
                {
                    releaseToken = OnSocketDisConnect(tokenID);
                }

                if (token.Socket != null)
                {
                    if (token.Socket.Connected)
                    {
                        try
                        {
                            token.Socket.Shutdown(SocketShutdown.Both);
                            token.Socket.Close();
                        }
                        catch (Exception ex)
                        {
                            LogThread.Instance.ErrorFormat(ex.ToString());
                        }
                    }
                }

                if (releaseToken)
                {
                    ReleaseToken(tokenID);
                }
            }
        }

        /// <summary>
        /// Public entry for closing a connection; the close happens asynchronously.
        /// </summary>
        public void CloseToken(int tokenID)
        {
            CloseSocketAsync(tokenID);
        }

        /// <summary>
        /// The Released flags keep each token's Release to one call. Each call decrements the
        /// counter, pushes both args back under the same lock AcceptComplete pops under, and frees
        /// one semaphore slot.
        /// </summary>
        public void ReleaseToken(int tokenID)
        {
            SocketAsyncEventArgs argR = mReceiveEventArgList[tokenID];
            AsyncUserTokenR tokenR = argR.UserToken as AsyncUserTokenR;

            SocketAsyncEventArgs argS = mSendEventArgList[tokenID];
            AsyncUserTokenS tokenS = argS.UserToken as AsyncUserTokenS;


            if (!tokenR.Released)
            {
                tokenR.Release();
            }
            if (!tokenS.Released)
            {
                tokenS.Release();
            }

            try
            {
                Interlocked.Decrement(ref mConnectedSockets);
                lock (mReceivePool)
                {
                    mReceivePool.Push(argR);
                    mSendPool.Push(argS);
                }
                // Frees a slot, so a StartAccept blocked on a full server can post its accept.
                mMaxAcceptedClients.Release();
            }
            catch (Exception ex)
            {
                LogThread.Instance.ErrorFormat("[SocketServer] ReleaseToken({0})" + ex.ToString(), tokenID);
            }
        }
        #endregion

        /// <summary>
        /// Returns "address:port" of a connected client, or an empty string when the slot has no
        /// connected socket or a lookup fails.
        /// </summary>
        public string GetIPAddress(int tokenID)
        {
            string ip = "";
            try
            {
                AsyncUserTokenR tokenR = mReceiveEventArgList[tokenID].UserToken as AsyncUserTokenR;
                if (tokenR.Socket != null && tokenR.Socket.Connected)
                {
                    ip = ((IPEndPoint)(tokenR.Socket.RemoteEndPoint)).Address.ToString() + ":" + ((IPEndPoint)(tokenR.Socket.RemoteEndPoint)).Port.ToString();
                }
            }
            catch (Exception ex)
            {
                LogThread.Instance.InfoFormat("[SocketServer] GetIPAddress() exception:{0}", ex.Message);
            }
            return ip;
        }
    }

    /// <summary>
    /// A stack of args, so the most recently released slot is the first reused; popping an empty
    /// stack throws InvalidOperationException.
    /// </summary>
    internal class SocketAsyncEventArgsPool
    {
        Stack<SocketAsyncEventArgs> m_pool;

        private readonly object syncLocker = new object();

        public SocketAsyncEventArgsPool(int capacity)
        {
            m_pool = new Stack<SocketAsyncEventArgs>(capacity);
        }

        public void Push(SocketAsyncEventArgs item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Items added to a SocketAsyncEventArgsPool cannot be null");
            }
            // We clear the socket information when we put it back to the pool.
            lock (syncLocker)
            {
                if (item.AcceptSocket != null)
                {
                    item.AcceptSocket = null;
                }
                m_pool.Push(item);
            }
        }

        public SocketAsyncEventArgs Pop()
		{
            lock (syncLocker)
            {
                return m_pool.Pop();
            }
		}
        /// <summary>
        /// Read without taking syncLocker.
        /// </summary>
        public int Count
        {
            get { return m_pool.Count; }
        }
    }
}

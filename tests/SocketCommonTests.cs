/*
 * These tests run the socket layer over real loopback TCP connections. A RoomServer wraps a
 * SocketServer with the room protocol and records each connection and disconnection. Each test
 * drives one kind of client against it: SocketClient, SocketClientEx, SocketServerClient or a bare
 * TcpClient. It then waits on the recorders, because delivery and the connect and disconnect
 * events arrive on other threads. The tests cover large messages both ways, reconnection, packets
 * split at awkward byte offsets, connection limits, and reading a token message's payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using PlatformCommon;
using SocketCommon;
using Xunit;

namespace ValreRen.Tests
{
    public class SocketCommonTests
    {
        /// <summary>
        /// 房间服务器一方：SocketServer + RoomProtocol_Server，记录连接和断开
        /// </summary>
        private class RoomServer : IDisposable
        {
            /// <summary>
            /// Each RoomServer gets its own port from FreePort, taken before Start, so tests never
            /// share a listener.
            /// </summary>
            public readonly int Port = Support.FreePort();
            public readonly Recorder<IRoomServerReceive> Received = new Recorder<IRoomServerReceive>();
            public readonly RoomProtocol_Server Protocol;
            public readonly SocketServer Server;
            public readonly List<int> Connected = new List<int>();
            public readonly List<int> Disconnected = new List<int>();

            /// <summary>
            /// The argument caps how many clients the SocketServer keeps connected at once. The
            /// full-server test relies on a cap of 2.
            /// </summary>
            public RoomServer(int connections)
            {
                Protocol = new RoomProtocol_Server(Received.Receiver);
                Server = new SocketServer(connections, Protocol);
                // The events fire on the server's threads while the test thread reads the lists,
                // so each append is done under a lock on the list itself.
                Server.OnSocketConnect += id => { lock (Connected) { Connected.Add(id); } return true; };
                Server.OnSocketDisConnect += id => { lock (Disconnected) { Disconnected.Add(id); } return true; };
                Server.Start(Port);
            }

            public void Dispose()
            {
                // Every test disposes its RoomServer in a using block, so the listener is closed
                // even when an assertion fails.
                Server.Close();
            }
        }

        private static string Big()
        {
            // The text is 1600 characters and is sent in both directions, so the message has to be
            // reassembled on the server and on the client alike.
            return string.Concat(Enumerable.Repeat("跳棋聊天", 400));   // 4800 字节，远大于 1 KB 的接收缓冲
        }

        [Fact]
        public void RoomChatCrossesARealSocketBothWays()
        {
            using (RoomServer room = new RoomServer(4))
            {
                Recorder<IRoomClientReceive> clientReceived = new Recorder<IRoomClientReceive>();
                RoomProtocol_Client protocol = new RoomProtocol_Client(clientReceived.Receiver);
                SocketClient client = new SocketClient();
                // 先连一个没人听的端口：失败后重新 Init 再连，照样收发
                client.Init("127.0.0.1", Support.FreePort(), protocol, null);
                // The port from FreePort has no listener, so this attempt must fail within its
                // timeout and leave Connected false.
                client.Connect(2000);
                Assert.False(client.Connected);
                bool disconnected = false;
                // The handler is attached only after the failed attempt. The flag checked at the
                // end therefore reflects the close made by the server.
                client.OnSocketDisConnect += tag => disconnected = true;
                client.Init("127.0.0.1", room.Port, protocol, null);
                client.Connect(5000);
                Assert.True(client.Connected);

                string text = Big();
                client.SendData(protocol.GetByteRoomChat(5, "张三", text, true));
                object[] chat = room.Received.WaitFor("OnReceiveRoomChat");
                // The server protocol puts the connection's id in front of the fields the client
                // sent. The test reads that id here and reuses it for replies and for closing.
                int token = (int)chat[0];
                Assert.Equal(new object[] { token, 5, "张三", text, true }, chat);
                // Until is needed because the connect event may be raised on another thread after
                // the first message has already been delivered.
                Assert.True(Support.Until(() => room.Connected.Count == 1));
                // The id passed to the connect event must be the same id passed into the receive
                // callback.
                Assert.Equal(new[] { token }, room.Connected.ToArray());

                // The server addresses the reply by the id. The client callback receives that id
                // back as its first argument.
                room.Server.SendData(token, room.Protocol.GetByteRoomChat(token, 5, "房间", text + "!", false));
                Assert.Equal(new object[] { token, 5, "房间", text + "!", false }, clientReceived.WaitFor("OnReceiveRoomChat"));

                room.Server.CloseSocket(token);
                // This is checked without Until, so CloseSocket must raise the disconnect event
                // before it returns. Only the client side is waited on.
                Assert.Equal(new[] { token }, room.Disconnected.ToArray());
                Assert.True(Support.Until(() => disconnected));
            }
        }

        [Fact]
        public void SocketClientExSendsAndReceives()
        {
            using (RoomServer room = new RoomServer(2))
            {
                Recorder<IRoomClientReceive> clientReceived = new Recorder<IRoomClientReceive>();
                RoomProtocol_Client protocol = new RoomProtocol_Client(clientReceived.Receiver);
                SocketClientEx client = new SocketClientEx("127.0.0.1", room.Port, protocol);
                int connects = 0;
                client.OnSocketConnect += tag => connects++;
                client.Connect(5000);
                Assert.True(client.Connected);
                // The connect event may arrive after Connect returns, so the counter is polled
                // rather than read once.
                Assert.True(Support.Until(() => connects == 1));

                client.SendData(protocol.GetByteJoinTableReq(3, 1, "pw"));
                object[] join = room.Received.WaitFor("OnReceiveJoinTableReq");
                // The first argument is the server-assigned id, so only the fields the client sent
                // are compared.
                Assert.Equal(new object[] { 3, 1, "pw" }, join.Skip(1).ToArray());

                // The reply goes back on the id taken from the join request, not on a value
                // remembered from the connect event.
                room.Server.SendData((int)join[0], room.Protocol.GetByteJoinTableResult(0, 3, 1));
                Assert.Equal(new object[] { 0, 3, 1 }, clientReceived.WaitFor("OnReceiveJoinTableResult"));
                client.Disconnect();
                Assert.True(Support.Until(() => room.Disconnected.Count == 1));
                // 断开后收发两个线程结束（结束时丢下各自的队列）
                Assert.True(Support.Until(() => Ui.Field(client, "mSendQueue") == null && Ui.Field(client, "mReceiveQueue") == null));
            }
        }

        [Fact]
        public void ServerLinkReconnectsWhenTheOtherEndGoesAway()
        {
            using (RoomServer room = new RoomServer(2))
            {
                Recorder<IRoomClientReceive> received = new Recorder<IRoomClientReceive>();
                RoomProtocol_Client protocol = new RoomProtocol_Client(received.Receiver);
                SocketServerClient link = new SocketServerClient();
                int connects = 0, disconnects = 0;
                // The two lambdas count connect and disconnect callbacks; reconnection is observed
                // through these counters.
                Assert.True(link.Start("127.0.0.1", (ushort)room.Port, protocol, tag => connects++, tag => disconnects++));
                Assert.True(link.CanSendData());
                Assert.Equal("127.0.0.1:" + room.Port, link.GetAddress());

                Assert.True(Support.Until(() => room.Connected.Count == 1));
                // The server drops the link's only connection, which should start the link's
                // reconnect timer.
                room.Server.CloseSocket(room.Connected[0]);
                Assert.True(Support.Until(() => disconnects == 1));
                // Reconnection runs on the link's own timer, so this wait is allowed 15 seconds
                // instead of the default 5.
                Assert.True(Support.Until(() => connects == 2 && link.CanSendData(), 15000));
                // A reconnect is a new connection to the server, so it appears as a second id in
                // Connected.
                Assert.True(Support.Until(() => room.Connected.Count == 2));

                link.SendData(protocol.GetByteSetBetReq(2, 100));
                // The bet request must arrive on the new connection, so the expected id is
                // Connected[1], not the dropped one.
                Assert.Equal(new object[] { room.Connected[1], 2, 100 }, room.Received.WaitFor("OnReceiveSetBetReq"));
                link.DoTerminate();
                Assert.False(link.CanReconnect());
                // 重连的计时线程随之结束；还没连过的也能终止
                Assert.True(Support.Until(() => !((Thread)Ui.Field(link, "mThread")).IsAlive));
                // DoTerminate on an instance that was never started must return without throwing.
                new SocketServerClient().DoTerminate();
            }
        }

        [Fact]
        public void HeadersSplitAtEveryByteArriveWhole()
        {
            using (RoomServer room = new RoomServer(2))
            {
                RoomProtocol_Client protocol = new RoomProtocol_Client(new Recorder<IRoomClientReceive>().Receiver);
                using (TcpClient client = new TcpClient())
                {
                    // NoDelay makes each small write go out as its own segment, so the server
                    // really does see the data in fragments.
                    client.NoDelay = true;
                    client.Connect("127.0.0.1", room.Port);
                    NetworkStream stream = client.GetStream();

                    // 两个包一个字节一个字节地发
                    byte[] data = protocol.GetByteLeaveTableReq(1, 1).Concat(protocol.GetByteLeaveTableReq(1, 2)).ToArray();
                    foreach (byte b in data)
                    {
                        stream.WriteByte(b);
                        // The pause between bytes gives the server time to read each byte on its
                        // own rather than several bytes together.
                        Thread.Sleep(15);
                    }
                    // 一个包加下一个包头的前两个字节，然后一个字节，然后其余
                    byte[] next = protocol.GetByteLeaveTableReq(2, 1).Concat(protocol.GetByteLeaveTableReq(2, 2)).ToArray();
                    // Both packets come from the same request with the same argument types, so
                    // half the length is one packet. Plus 2 adds the next header's first two
                    // bytes. For example, a 40-byte pair gives first = 22, then byte 22 alone,
                    // then the remaining 17.
                    int first = next.Length / 2 + 2;
                    stream.Write(next, 0, first);
                    Thread.Sleep(30);
                    stream.Write(next, first, 1);
                    Thread.Sleep(30);
                    stream.Write(next, first + 1, next.Length - first - 1);

                    // The loop calls WaitFor with counts 1 to 4. The assertion after it pins the
                    // total at exactly four, so a packet decoded twice would also fail.
                    for (int i = 1; i <= 4; i++)
                    {
                        room.Received.WaitFor("OnReceiveLeaveTableReq", i);
                    }
                    Assert.Equal(4, room.Received.Names.Count(n => n == "OnReceiveLeaveTableReq"));
                }
            }
        }

        [Fact]
        public void FullServerAcceptsAgainOnceAClientLeaves()
        {
            using (RoomServer room = new RoomServer(2))
            {
                TcpClient a = new TcpClient("127.0.0.1", room.Port);
                TcpClient b = new TcpClient("127.0.0.1", room.Port);
                Assert.True(Support.Until(() => room.Connected.Count == 2));
                // The server already has its limit of 2, so this third TCP connection completes
                // but must not yet be counted as connected.
                TcpClient c = new TcpClient("127.0.0.1", room.Port);
                // This gives the server several seconds in which it could wrongly take the third
                // client before the count is checked again.
                Thread.Sleep(7000);
                Assert.True(Support.Until(() => room.Connected.Count == 2));

                a.Close();
                // Connected records every connect event, not the current total, so 3 means the
                // waiting third client was taken once a slot freed.
                Assert.True(Support.Until(() => room.Connected.Count == 3, 8000));
                b.Close();
                c.Close();
                Assert.True(Support.Until(() => room.Disconnected.Count == 3));

                // 关闭服务器：中止的 accept 不算一个连接，端口空出来可以再用
                room.Server.Close();
                Thread.Sleep(500);
                // After Close the counter is back to zero, so the accept that Close cut short was
                // not counted as a connection.
                Assert.Equal(0, room.Server.mConnectedSockets);
                // Starting a new server on the same port proves that Close released it.
                SocketServer again = new SocketServer(1, room.Protocol);
                again.Start(room.Port);
                again.Close();
            }
        }

        [Fact]
        public void TokenMessageCarriesItsIdAndOnlyExpectedTypesAreRead()
        {
            // Offset 8 holds the payload length as an Int32 and the payload starts at offset 12;
            // that is how the id 7 is read back.
            byte[] match = SocketProtocol.GetByteMatchTokenID(7);
            Assert.Equal(7, Utils.GetObject<int>(match, 12, BitConverter.ToInt32(match, 8)));
            byte[] other = Utils.GetByte(new System.Text.StringBuilder("x"));
            // The bytes of a serialized StringBuilder are rejected with SerializationException
            // instead of being cast to int.
            Assert.Throws<System.Runtime.Serialization.SerializationException>(() => Utils.GetObject<int>(other, 0, other.Length));
        }
    }
}

/*
 * Checks that each protocol pair round-trips. A builder on one side makes a length-prefixed
 * packet, Body strips the prefix, and the decoder on the other side calls the matching method on a
 * Recorder proxy with the same arguments. Server-side decoders take a connection token first and
 * pass it back as the first recorded argument; client-side decoders take the body alone. Records
 * and record lists are compared by their serialized bytes. The last test sends a mail list through
 * a real SocketServer and SocketClient and checks that it arrives whole.
 */
using System.Collections.Generic;
using System.Linq;
using PlatformCommon;
using SocketCommon;
using Xunit;

namespace ValreRen.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// 去掉 GetByteWrapped 加上的 4 字节长度，即 SocketServer / SocketClient 交给 OnReceive 的包体
        /// </summary>
        private static byte[] Body(byte[] packet)
        {
            // The first four bytes hold the body length as a BitConverter Int32; a 20-byte packet
            // must start with 16.
            Assert.Equal(packet.Length - 4, System.BitConverter.ToInt32(packet, 0));
            return packet.Skip(4).ToArray();
        }

        private static byte[] Bytes(object record)
        {
            // Uses the same serializer as the records tests, so equal content means equal bytes.
            return PlatformRecordsTests.Bytes(record);
        }

        [Fact]
        public void PortalChannel()
        {
            Recorder<IPortalServerReceive> server = new Recorder<IPortalServerReceive>();
            Recorder<IPortalClientReceive> client = new Recorder<IPortalClientReceive>();
            // The _Client protocol builds requests for the server and decodes what the server
            // sends; the _Server protocol does the reverse.
            PortalProtocol_Client toServer = new PortalProtocol_Client(client.Receiver);
            PortalProtocol_Server toClient = new PortalProtocol_Server(server.Receiver);

            // Token 9 given to OnReceive comes back as the first argument of OnReceiveLogin.
            new PortalProtocol_Server(server.Receiver).OnReceive(9, Body(toServer.GetByteLogin("名字", "pw", "1.0")));
            Assert.Equal(new object[] { 9, "名字", "pw", "1.0" }, server.WaitFor("OnReceiveLogin"));

            List<ItemInfo> items = new List<ItemInfo> { PlatformRecordsTests.Filled<ItemInfo>(), PlatformRecordsTests.Filled<ItemInfo>() };
            UserBank bank = PlatformRecordsTests.Filled<UserBank>();
            toServer.OnReceive(Body(toClient.GetByteItemAndBankNoti(items, bank, 3)));
            object[] noti = client.WaitFor("OnReceiveItemAndBankNoti");
            // Lists are compared item by item through their bytes, and also in order.
            Assert.Equal(items.Select(Bytes), ((List<ItemInfo>)noti[0]).Select(Bytes));
            Assert.Equal(Bytes(bank), Bytes(noti[1]));
            Assert.Equal(3, noti[2]);
        }

        [Fact]
        public void PortalRequestsReachTheirHandlers()
        {
            Recorder<IPortalServerReceive> server = new Recorder<IPortalServerReceive>();
            PortalProtocol_Server decoder = new PortalProtocol_Server(server.Receiver);
            PortalProtocol_Client builder = new PortalProtocol_Client(new Recorder<IPortalClientReceive>().Receiver);

            // All five requests are decoded before any check, so each must reach its own handler
            // even with the others recorded.
            decoder.OnReceive(1, Body(builder.GetByteRequestRoomList()));
            decoder.OnReceive(1, Body(builder.GetByteRequestVoteList()));
            decoder.OnReceive(1, Body(builder.GetByteRequestVoteRecordList("2026-12-01")));
            decoder.OnReceive(1, Body(builder.GetByteVote(7, 2, 10, "A")));
            decoder.OnReceive(1, Body(builder.GetByteWCupGuess(4, "3:1", 5)));

            Assert.Equal(new object[] { 1 }, server.WaitFor("OnReceiveRequestRoomList"));
            Assert.Equal(new object[] { 1 }, server.WaitFor("OnReceiveRequestVoteList"));
            Assert.Equal(new object[] { 1, "2026-12-01" }, server.WaitFor("OnReceiveRequestVoteRecordList"));
            Assert.Equal(new object[] { 1, 7, 2, 10, "A" }, server.WaitFor("OnReceiveVote"));
            Assert.Equal(new object[] { 1, 4, "3:1", 5 }, server.WaitFor("OnReceiveWCupGuess"));
            // No command here may fall through to OnReceiveData.
            Assert.DoesNotContain("OnReceiveData", server.Names);
        }

        [Fact]
        public void RoomChannel()
        {
            Recorder<IRoomServerReceive> server = new Recorder<IRoomServerReceive>();
            Recorder<IRoomClientReceive> client = new Recorder<IRoomClientReceive>();
            RoomProtocol_Client clientSide = new RoomProtocol_Client(client.Receiver);
            RoomProtocol_Server serverSide = new RoomProtocol_Server(server.Receiver);

            serverSide.OnReceive(4, Body(clientSide.GetByteTableChat(12, 6, "李四", "你好", true)));
            Assert.Equal(new object[] { 4, 12, 6, "李四", "你好", true }, server.WaitFor("OnReceiveTableChat"));

            // 123456789012 is above the Int32 range, so this checks that all 64 bits of the long
            // survive.
            clientSide.OnReceive(Body(serverSide.GetByteJoinTableNtf(123456789012L, 12, 3, "李四")));
            Assert.Equal(new object[] { 123456789012L, 12, 3, "李四" }, client.WaitFor("OnReceiveJoinTableNtf"));
        }

        [Fact]
        public void ServerCommonChannel()
        {
            Recorder<IServerCommonProtocolServerReceive> server = new Recorder<IServerCommonProtocolServerReceive>();
            Recorder<IServerCommonProtocolClientReceive> client = new Recorder<IServerCommonProtocolClientReceive>();
            ServerCommonProtocolProtocol_Client clientSide = new ServerCommonProtocolProtocol_Client(client.Receiver);
            ServerCommonProtocolProtocol_Server serverSide = new ServerCommonProtocolProtocol_Server(server.Receiver);

            // Fifteen arguments of mixed types must come back in the same order.
            serverSide.OnReceive(2, Body(clientSide.GetByteGetLoginInfo(11L, 22L, "n", "昵称", true, 1, 2, 3, 4, 5, 6, 7, 8, 9, "key")));
            Assert.Equal(new object[] { 2, 11L, 22L, "n", "昵称", true, 1, 2, 3, 4, 5, 6, 7, 8, 9, "key" }, server.WaitFor("OnReceiveGetLoginInfo"));

            Vote vote = PlatformRecordsTests.Filled<Vote>();
            clientSide.OnReceive(Body(serverSide.GetByteAddVoteRecordAck(11L, 22L, 0, vote, 30)));
            object[] ack = client.WaitFor("OnReceiveAddVoteRecordAck");
            // The first three arguments compare directly; the Vote record is compared by bytes.
            Assert.Equal(new object[] { 11L, 22L, 0 }, ack.Take(3).ToArray());
            Assert.Equal(Bytes(vote), Bytes(ack[3]));
            Assert.Equal(30, ack[4]);
        }

        [Fact]
        public void LobbyGMChannel()
        {
            Recorder<ILobbyGMProtocolServerReceive> server = new Recorder<ILobbyGMProtocolServerReceive>();
            Recorder<ILobbyGMProtocolClientReceive> client = new Recorder<ILobbyGMProtocolClientReceive>();
            LobbyGMProtocolProtocol_Client clientSide = new LobbyGMProtocolProtocol_Client(client.Receiver);
            LobbyGMProtocolProtocol_Server serverSide = new LobbyGMProtocolProtocol_Server(server.Receiver);

            serverSide.OnReceive(8, Body(clientSide.GetByteBanUserLoginReq(100L, 200L, 3)));
            Assert.Equal(new object[] { 8, 100L, 200L, 3 }, server.WaitFor("OnReceiveBanUserLoginReq"));

            List<TableInfo> tables = new List<TableInfo> { PlatformRecordsTests.Filled<TableInfo>() };
            List<UserInfo> users = new List<UserInfo> { PlatformRecordsTests.Filled<UserInfo>(), PlatformRecordsTests.Filled<UserInfo>() };
            clientSide.OnReceive(Body(serverSide.GetByteGetRoomDetailAck("net.tcp://room", tables, users)));
            object[] detail = client.WaitFor("OnReceiveGetRoomDetailAck");
            Assert.Equal("net.tcp://room", detail[0]);
            Assert.Equal(tables.Select(Bytes), ((List<TableInfo>)detail[1]).Select(Bytes));
            Assert.Equal(users.Select(Bytes), ((List<UserInfo>)detail[2]).Select(Bytes));
        }

        [Fact]
        public void MailListCrossesARealSocketWhole()
        {
            int port = Support.FreePort();
            Recorder<IPortalServerReceive> serverReceived = new Recorder<IPortalServerReceive>();
            PortalProtocol_Server serverSide = new PortalProtocol_Server(serverReceived.Receiver);
            SocketServer server = new SocketServer(2, serverSide);
            List<int> connected = new List<int>();
            // Connection tokens are collected so the server can address the client later.
            server.OnSocketConnect += id => { connected.Add(id); return true; };
            server.Start(port);
            try
            {
                Recorder<IPortalClientReceive> clientReceived = new Recorder<IPortalClientReceive>();
                SocketClient client = new SocketClient();
                client.Init("127.0.0.1", port, new PortalProtocol_Client(clientReceived.Receiver), null);
                client.Connect(5000);
                // Connect returning does not mean the server has seen the connection, so the test
                // waits for the handler.
                Assert.True(Support.Until(() => connected.Count == 1));

                List<MailItem> mails = new List<MailItem> { PlatformRecordsTests.Filled<MailItem>(), PlatformRecordsTests.Filled<MailItem>() };
                // SendData gets the whole length-prefixed packet; the client side must deliver it
                // to the decoder as one body.
                server.SendData(connected[0], serverSide.GetByteMainList(mails, 1));
                object[] list = clientReceived.WaitFor("OnReceiveMainList");
                Assert.Equal(mails.Select(Bytes), ((List<MailItem>)list[0]).Select(Bytes));
                Assert.Equal(1, list[1]);
                Assert.True(client.Connected);
                client.Disconnect();
            }
            finally
            {
                // The server is closed in finally, so its port is released even when an assertion
                // fails.
                server.Close();
            }
        }
    }
}

/*
 * Runs a room server and a player in one process over loopback TCP. The player sends a room chat.
 * The server's printing receiver answers it with a welcome chat sent to the sender's token. The
 * player's receiver then sets an event, which Run waits on for up to five seconds before shutting
 * both ends down.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using PlatformCommon;
using SocketCommon;

namespace Examples
{
    /// <summary>
    /// 房间服务器与玩家：SocketServer + RoomProtocol_Server，SocketClient + RoomProtocol_Client，
    /// 玩家发一句房间聊天，服务器的接收者回一句
    /// </summary>
    internal static class SocketExample
    {
        public static void Run()
        {
            // Listening on port 0 makes the system choose a free port. Its number is read and the
            // listener is stopped so that SocketServer can bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // Both start as null so the handler lambda can capture them. They are assigned before
            // Start, so they are set by the time any chat can arrive.
            SocketServer server = null;
            RoomProtocol_Server roomServer = null;
            ManualResetEvent answered = new ManualResetEvent(false);
            PrintingReceiver<IRoomServerReceive> serverReceiver = new PrintingReceiver<IRoomServerReceive>("room server", (method, args) =>
            {
                if (method == "OnReceiveRoomChat")
                {
                    int tokenID = (int)args[0];
                    server.SendData(tokenID, roomServer.GetByteRoomChat(tokenID, -1, "房间", "欢迎, " + args[2], false));
                }
            });
            roomServer = new RoomProtocol_Server(serverReceiver.Receiver);
            server = new SocketServer(10, roomServer);
            server.OnSocketConnect += id => { Console.WriteLine("room server: token {0} connected", id); return true; };
            server.Start(port);

            PrintingReceiver<IRoomClientReceive> clientReceiver = new PrintingReceiver<IRoomClientReceive>("player", (method, args) => answered.Set());
            RoomProtocol_Client roomClient = new RoomProtocol_Client(clientReceiver.Receiver);
            SocketClient client = new SocketClient();
            client.Init("127.0.0.1", port, roomClient, null);
            client.Connect(5000);
            Console.WriteLine("player connected to 127.0.0.1:{0}: {1}", port, client.Connected);

            client.SendData(roomClient.GetByteRoomChat(-1, "张三", "大家好", false));
            Console.WriteLine(answered.WaitOne(5000) ? "answer received" : "no answer");
            client.Disconnect();
            server.Close();
        }
    }
}

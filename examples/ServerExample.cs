/*
 * Drives a game server with no network. A two-seat table gets two players and a super-GM watcher,
 * a game that serves as its own protocol server is attached, and one room packet is fed in. The
 * game answers through each of AGameServer's send methods in turn. The room-server event interface
 * is a printing proxy, so the console shows which sessions each send method reached.
 */
using System;
using PlatformCommon;
using ServerCommon;
using SocketCommon;

namespace Examples
{
    /// <summary>
    /// 房间服务器一方：一张两人桌加一名 GM 旁观，交给一个小游戏；传入一个房间数据包，打印各发送方法到达的会话
    /// </summary>
    internal static class ServerExample
    {
        private class SmallGame : AGameServer, IProtocolServer
        {
            protected override IProtocolServer GetProtocolServer() { return this; }

            // 游戏的协议服务器：收到一个包就用每种发送方法回一次
            public void OnReceive(int tokenID, byte[] data)
            {
                Console.WriteLine("game got {0} bytes from token {1}", data.Length, tokenID);
                Console.WriteLine("- SendData(player 0):"); SendData(PlayerList[0], data);
                Console.WriteLine("- SendDataToNormalPlayers(player 0):"); SendDataToNormalPlayers(PlayerList[0], data);
                Console.WriteLine("- SendDataToManagers:"); SendDataToManagers(data);
                Console.WriteLine("- SendDataToPlayers:"); SendDataToPlayers(data);
                Console.WriteLine("- SendDataToAll:"); SendDataToAll(data);
                Log("answered token " + tokenID);
            }

            /// <summary>
            /// The lifecycle overrides are left empty because this example only exercises the path
            /// from receiving a packet to sending.
            /// </summary>
            public override void StartGame() { }
            public override void OnPlayerDisConnect(GamePlayer player) { }
            public override void OnPlayerResume(GamePlayer player) { }
            public override void OnPlayerWatch(GamePlayer player) { }
            public override void OnPlayerEscape(GamePlayer player, bool isInitiative = false) { }
            public override void OnStop() { }
        }

        public static void Run()
        {
            Table table = new Table(0, 2);
            table.PlayerJoin(new GamePlayer { UserID = 1, NickName = "甲", RoomSessionID = 101 }, 0, "");
            table.PlayerJoin(new GamePlayer { UserID = 2, NickName = "乙", RoomSessionID = 102 }, 1, "");
            table.PlayerWatch(new GamePlayer { UserID = 9, NickName = "GM", RoomSessionID = 109, Role = (int)RoleDef.Role_SUPERGM }, 0);

            SmallGame game = new SmallGame();
            game.Table = table;
            game.RoomInfo = new RoomInfo { RoomName = "example" };
            // The printing proxy is set before the packet is fed in, so whatever the send methods
            // pass to the room-server event interface is printed under the room server label.
            game.SetIGameServerEvent(new PrintingReceiver<IGameServerEvent>("  room server").Receiver);
            game.OnReceiveRoomData(5, new byte[] { 1, 2, 3 });
        }
    }
}

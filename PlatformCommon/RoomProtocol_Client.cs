/*
 * Translates the room protocol both ways for a client. OnReceive takes one incoming message body,
 * reads a 32-bit method code and then that method's fields in a fixed order, and hands the decoded
 * values to the IRoomClientReceive given at construction. The GetByte methods do the reverse: each
 * writes a method code and its arguments with a UTF-8 BinaryWriter and returns the result of
 * passing those bytes through SocketCommon.Utils.GetByteWrapped. Nothing in a body names or
 * delimits its fields, so the order and types on both sides must match what the server writes or
 * reads, byte for byte. The receiver reference is the one field, so encoders can be called at any
 * time and need no setup.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PlatformCommon
{
    /// <summary>
    /// Keeps no per-message state: each OnReceive call builds its own reader over the given array,
    /// and each encoder builds its own stream, so one message never affects how the next is parsed
    /// or built.
    /// </summary>
    public class RoomProtocol_Client : SocketCommon.IProtocolClient
    {
		/// <summary>
		/// Sink for every decoded message, set only by the constructor; a null receiver leads to a
		/// NullReferenceException on the first message OnReceive dispatches, unknown codes
		/// included.
		/// </summary>
		IRoomClientReceive IReceiver;

		//输入角色的逻辑接口
		public RoomProtocol_Client(IRoomClientReceive receiver)
		{
			IReceiver = receiver;
		}

		/// <summary>
		/// Expects the body to begin directly with the method code, so any framing must already be
		/// removed by the caller. Each case reads exactly its own fields and leaves trailing bytes
		/// unread, while a body shorter than its case needs makes the reader throw
		/// EndOfStreamException out of this method before the receiver is called.
		/// </summary>
		public void OnReceive(byte[] data)
		{
			// No encoding is passed, so strings are read as UTF-8, which matches the UTF-8 writers
			// in the encoders below; ReadString expects a 7-bit-encoded length prefix followed by
			// that many bytes.
			BinaryReader br = new BinaryReader(new MemoryStream(data));
			// The cast does not validate the value, so a code with no matching case falls to
			// default. Integers are little-endian, e.g. bytes 05 00 00 00 read as 5.
			RoomProtocolMethod method = (RoomProtocolMethod)br.ReadInt32();

			switch (method)
			{
                case RoomProtocolMethod.LEAVEROOM:
                    {
                        // A room-level leave carries only the 64-bit user ID, 8 bytes after the
                        // code, with no table or seat.
                        long leaveUserID = br.ReadInt64();

                        IReceiver.OnReceiveLeaveRoom(leaveUserID);
                    }
                    break;
                // Layout is code, Int64 user, Int32 table, Int32 seat: 4 + 8 + 4 + 4 = 20 bytes in
                // all.
                case RoomProtocolMethod.LEAVETABLENTF:
                    {
                        long userID = br.ReadInt64();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        IReceiver.OnReceiveLeaveTableNtf(userID,tableID,seatID);
                        
                    } 
                    break;
                case RoomProtocolMethod.JOINTABLENTF:
                    {
                        long userID = br.ReadInt64();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        // The name comes last as the only variable-length field; e.g. a 3-byte
                        // UTF-8 name adds 1 prefix byte plus 3, making a 24-byte body.
                        string name = br.ReadString();
                        IReceiver.OnReceiveJoinTableNtf(userID, tableID, seatID, name);
                    }
                    break;
                case RoomProtocolMethod.JOINTABLERESULT:
                    {
                        // The result code comes before table and seat, whereas the table
                        // notifications above lead with a user ID.
                        int result = br.ReadInt32();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        IReceiver.OnReceiveJoinTableResult(result, tableID, seatID);
                    }
                    break;
                case RoomProtocolMethod.JOINROOMRESULT:
                    {
                        int result = br.ReadInt32();
                        IReceiver.OnReceiveJoinRoomResult(result);
                    }
                    break;
                case RoomProtocolMethod.ROOMKEEPLIVE:
                    {
                        // The keep-live reply carries an int result, while GetByteRoomKeepLive
                        // sends the code alone, so this code has a different layout in each
                        // direction.
                        int result = br.ReadInt32();
                        IReceiver.OnReceiveRoomKeepLive(result);
                    }
                    break;
                case RoomProtocolMethod.PLAYERDISCONNECT:
                    {
                        long userID = br.ReadInt64();
                        IReceiver.OnReceivePlayerDisconnect(userID);
                    }
                    break;
                case RoomProtocolMethod.SETBETNTF:
                    {
                        // The bet is read as a 32-bit int, the same width GetByteSetBetReq writes.
                        long userID = br.ReadInt64();
                        int tableID = br.ReadInt32();
                        int bet = br.ReadInt32();
                        IReceiver.OnReceiveSetBetNtf(userID, tableID, bet);

                    }
                    break;
                case RoomProtocolMethod.GAMEOVER:
                    {
                        int tableID = br.ReadInt32();
                        IReceiver.OnReceiveGameOver(tableID);
                    }
                    break;
                case RoomProtocolMethod.GAMEREADYNTF:
                    {
                        long userID = br.ReadInt64();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        IReceiver.OnReceiveGameReadyNtf(userID,tableID, seatID);
                    }
                    break;
                case RoomProtocolMethod.GAMESTART:
                    {
                        int tableID = br.ReadInt32();
                        IReceiver.OnReceiveGameStart(tableID);
                    }
                    break;
                case RoomProtocolMethod.PLAYERLIST:
                    {
                        List<GamePlayer> list = new List<GamePlayer>();
                        // The count prefix drives the loop: zero or a negative count yields an
                        // empty list, and a count larger than the data holds ends in
                        // EndOfStreamException partway through.
                        int length = br.ReadInt32();
                        for (int i = 0; i < length; i++)
                        {
                            GamePlayer player = new GamePlayer();
                            // GamePlayer.Read consumes its own fields from the shared reader, so
                            // the next player starts exactly where this one ended; its layout must
                            // match the server's for every element.
                            player.Read(br);
                            list.Add(player);
                        }

                        IReceiver.OnReceivePlayerList(list);
                    }
                    break;
                case RoomProtocolMethod.UPDATEPLAYER:
                    {
                        GamePlayer player = new GamePlayer();
                        player.Read(br);
                        IReceiver.OnReceiveUpdatePlayer(player);
                    }
                    break;
                case RoomProtocolMethod.ROOMCHAT:
                    {
                        // The incoming chat has a sender token before the target token, one more
                        // int than GetByteRoomChat writes for the same code.
                        int tokenID = br.ReadInt32();
                        int targetTokenID = br.ReadInt32();
                        string userName = br.ReadString();
                        string content = br.ReadString();
                        bool isDebug = br.ReadBoolean();
                        IReceiver.OnReceiveRoomChat(tokenID,targetTokenID, userName, content, isDebug);
                    }
                    break;

                case RoomProtocolMethod.TABLELIST:
                    {
                        int length = br.ReadInt32();
                        List<Table> tables = new List<Table>();
                        for (int i = 0; i < length; i++)
                        {
                            Table table = new Table();
                            table.Read(br);
                            tables.Add(table);
                        }
                        // The tables are collected in a List and copied to an array because the
                        // receiver is handed Table[].
                        Table[] tableList = tables.ToArray();
                        IReceiver.OnReceiveTableList(tableList);
                    }
                    break;
                case RoomProtocolMethod.TABLECHAT:
                {
                    // Same fields as ROOMCHAT with the table ID first; the break inside the braces
                    // behaves the same as the breaks after them in other cases.
                    int tableID = br.ReadInt32();
                    int tokenID = br.ReadInt32();
                    int targetTokenID = br.ReadInt32();
                    string userName = br.ReadString();
                    string content = br.ReadString();
                    bool isDebug = br.ReadBoolean();
                    IReceiver.OnReceiveTableChat(tableID,tokenID,targetTokenID, userName, content, isDebug);
                    break;
                }
                case RoomProtocolMethod.TABLEBETEVENT:
                    {
                        // Any int passes the cast, so a state TableState does not define still
                        // reaches the receiver.
                        TableState state = (TableState)br.ReadInt32();
                        IReceiver.OnReceiveTableBetEvent(state);
                    }
                    break;
                case RoomProtocolMethod.WATCHTABLE:
                    {
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        int newNum = br.ReadInt32();
                        IReceiver.OnReceiveWatchTable(tableID, seatID,newNum);
                    }
                    break;
                case RoomProtocolMethod.PLAYERRECONNECT:
                    {
                        long userID = br.ReadInt64();
                        int errorCode = br.ReadInt32();
                        IReceiver.OnReceivePlayerReconnect(userID,errorCode);
                    }
                    break;
				case RoomProtocolMethod.ERRORMESSAGE:
					{
						// A length prefix of one byte covers strings up to 127 UTF-8 bytes; longer
						// text uses more prefix bytes before the content.
						string content = br.ReadString();
						IReceiver.OnReceiveErrorMessage( content );
					}
					break;
                case RoomProtocolMethod.POPUPMESSAGE:
                    {
                        string message = br.ReadString();
                        IReceiver.OnReceivePopUpMessage(message);
                    }
                    break;
                case RoomProtocolMethod.ROOMMESSAGE:
                    {
                        string message = br.ReadString();
                        // Two strings in a row: extend starts right after the first string's
                        // bytes, so the first prefix must be exact for extend to be read
                        // correctly.
                        string extend = br.ReadString();
                        IReceiver.OnReceiveRoomMessage( message , extend);
                    }
                    break;
                case RoomProtocolMethod.TABLEMESSAGE:
                    {
                        string message = br.ReadString();
                        string extend = br.ReadString();
                        IReceiver.OnReceiveTableMessage( message , extend);
                    }
                    break;
                case RoomProtocolMethod.INVITE:
                    {
                        // The notification carries both inviter and invited tokens plus the table,
                        // whereas GetByteInvite sends only the invited token and table.
                        int invitorTokenID = br.ReadInt32();
                        int invitedTokenID = br.ReadInt32();
                        int tableID = br.ReadInt32();
                        IReceiver.OnReceiveInvite(invitorTokenID, invitedTokenID, tableID);
                    }
                    break;
                case RoomProtocolMethod.ROOMCONNECTED:
                    {
                        string roomName = br.ReadString();
                        IReceiver.OnReceiveRoomConnected(roomName);
                    }
                    break;
                case RoomProtocolMethod.SETTABLEMINBETRATE:
                    {
                        int tableID = br.ReadInt32();
                        int minBetRate = br.ReadInt32();
                        IReceiver.OnReceiveSetTableMinBetRate(tableID, minBetRate);
                    }
                    break;
                case RoomProtocolMethod.CLEARGAMELEVELRECORD:
                    {
                        int roomGameLevel = br.ReadInt32();
                        IReceiver.OnReceiveClearGameLevelRecord(roomGameLevel);
                    }
                    break;
                case RoomProtocolMethod.NEEDTICKET:
                    {
                        // Ints, a string and two booleans in a fixed mixed order; each ReadBoolean
                        // takes one byte, so the body is 4 code + 4 + 4 + string + 1 + 1 + 4 + 4.
                        int needMinCash = br.ReadInt32();
                        int lastGameLevel = br.ReadInt32();
                        string lastRoomName = br.ReadString();
                        bool canClearGameLevel = br.ReadBoolean();
                        bool changeScoreToCash = br.ReadBoolean();
                        int cashRate = br.ReadInt32();
                        int setGameMoney = br.ReadInt32();
                        IReceiver.OnReceiveNeedTicket(needMinCash, lastGameLevel, lastRoomName, canClearGameLevel, changeScoreToCash,cashRate,setGameMoney);
                    }
                    break;
                case RoomProtocolMethod.UPDATEEXISTPLAYER:
                    {
                        // Parsed exactly like UPDATEPLAYER but passed to a different receiver
                        // method.
                        GamePlayer player = new GamePlayer();
                        player.Read(br);
                        IReceiver.OnReceiveUpDateExistPlayer(player);
                    }
                    break;
                case RoomProtocolMethod.ADDFRIENDORBLACKLISTFAILED:
                    {
                        // Same int, string, int layout as DELETEFRIENDORBLACKLISTFAILED below.
                        int type = br.ReadInt32();
                        string operationName = br.ReadString();
                        int killReason = br.ReadInt32();
                        IReceiver.OnReceiveADDFriendOrBlackListFailed(type, operationName, killReason);
                    }
                    break;
                case RoomProtocolMethod.FRIENDLISTANDBALCKLIST:
                    {
                        List<long> friendList = new List<long>();
                        // Two counted lists back to back, each count followed by 8-byte IDs; e.g.
                        // counts 2 and 1 give 4 + 4 + 16 + 4 + 8 = 36 bytes with the code.
                        int numOfFriends = br.ReadInt32();
                        for (int i = 0; i < numOfFriends; i++)
                        {
                            long friendID = br.ReadInt64();
                            friendList.Add(friendID);
                        }
                        List<long> blackList = new List<long>();
                        int numOfBlacks = br.ReadInt32();
                        for (int i = 0; i < numOfBlacks; i++)
                        {
                            long blackID = br.ReadInt64();
                            blackList.Add(blackID);
                        }
                        IReceiver.OnReceiveFriendListAndBalckList(friendList, blackList);
                    }
                    break;
                case RoomProtocolMethod.GAMENOTICEBLACK:
                    {
                        int roomlevel = br.ReadInt32();
                        IReceiver.OnReceiveGameNoticeBlack(roomlevel);
                    }
                    break;
                case RoomProtocolMethod.DELETEFRIENDORBLACKLISTFAILED:
                    {
                        int type = br.ReadInt32();
                        string operationName = br.ReadString();
                        int killReason = br.ReadInt32();
                        IReceiver.OnReceiveDeleteFriendOrBlackListFailed(type, operationName, killReason);
                    }
                    break;
                case RoomProtocolMethod.REWARDTYPE:
                    {
                        int reward = br.ReadInt32();
                        int now = br.ReadInt32();
                        IReceiver.OnReceiveRewardType(reward, now);
                    }
                    break;
                case RoomProtocolMethod.RANKINGINFO:
                    {
                        List<MatchPlayerInfo> list = new List<MatchPlayerInfo>();
                        int length = br.ReadInt32();
                        for (int i = 0; i < length; i++)
                        {
                            MatchPlayerInfo player = new MatchPlayerInfo();
                            player.Read(br);
                            list.Add(player);
                        }
                        // The match money follows the whole list, so it is read only after every
                        // MatchPlayerInfo.Read has consumed its bytes.
                        int matchMoney = br.ReadInt32();
                        IReceiver.OnReceiveRankingInfo(list, matchMoney);
                    }
                    break;
                case RoomProtocolMethod.REWARDPLAYER:
                    {
                        // No payload: the code alone triggers the callback.
                        IReceiver.OnReceiveRewardPlayer();
                    }
                    break;
                  case RoomProtocolMethod.ROOMLAMPMESSAGE:
                    {
                        int lampType = br.ReadInt32();
                        string lampMessage = br.ReadString();
                        int killerID = br.ReadInt32();
                        string killerName = br.ReadString();
                        IReceiver.OnReceiveRoomLampMessage(lampType, lampMessage, killerID, killerName);
                    }
                    break;
                case RoomProtocolMethod.AUTOJOINTABLEACK:
                    {
                        int errorCode = br.ReadInt32();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        IReceiver.OnReceiveAutoJoinTableAck(errorCode, tableID, seatID);
                    }
                    break;
                case RoomProtocolMethod.ROOMCOMMONERROR:
                    {
                        int errorCode = br.ReadInt32();
                        IReceiver.OnReceiveRoomCommonError(errorCode);
                    }
                    break;
                case RoomProtocolMethod.ROOMHEARTBEAT:
                    {
                        // The heartbeat reply includes a token int, while GetByteRoomHeartbeat
                        // sends only the code.
                        int tokenID = br.ReadInt32();
                        IReceiver.OnReceiveRoomHeartbeat(tokenID);
                    }
                    break;
                case RoomProtocolMethod.ROOMHEARTBEAT3:
                    {
                        int tokenID = br.ReadInt32();
                        IReceiver.OnReceiveRoomHeartbeat3(tokenID);
                    } 
                    break;
                case RoomProtocolMethod.NEWWATCHTABLE:
                    {
                        int nTableID = br.ReadInt32();
                        int nSeatID = br.ReadInt32();
                        int ntableSeats = br.ReadInt32();
                        
                        // The user ID comes last here, after three ints, unlike the notifications
                        // near the top that lead with it.
                        long lUserID = br.ReadInt64();
                        IReceiver.OnReceiveNewWatchTable(nTableID, nSeatID, ntableSeats, lUserID);
                    }
                    break;
                case RoomProtocolMethod.STANDUPNTF:
                    {
                        // STANDUPNTF and SITDOWNNTF share the layout int result, int seat, int
                        // seat count, Int64 user: 4 + 4 + 4 + 4 + 8 = 24 bytes with the code.
                        int nCommonResult = br.ReadInt32();
                        int nSeatID = br.ReadInt32();
                        int nTableSeats = br.ReadInt32();
                        long llUserID = br.ReadInt64();
                        IReceiver.OnReceiveStandUpNtf(nCommonResult, nSeatID, nTableSeats, llUserID);
                    }
                    break;

                case RoomProtocolMethod.SITDOWNNTF:
                    {
                        int nCommonResult = br.ReadInt32();
                        int nSeatID = br.ReadInt32();
                        int nTableSeats=br.ReadInt32();
                        long llUserID=br.ReadInt64();                        
                        IReceiver.OnReceiveSitDownNtf(nCommonResult, nSeatID, nTableSeats,llUserID);
                    }
                    break;
                case RoomProtocolMethod.TABLEGIFTMESSAGE:
                    {
                        int nSeatID = br.ReadInt32();
                        int nTargetSeatID = br.ReadInt32();
                        int nGiftIndex = br.ReadInt32();
                        int nGiftCount = br.ReadInt32();
                        // The notification carries nExtValue between the count and the string;
                        // GetByteTableGiftMessage writes no such int.
                        int nExtValue = br.ReadInt32();
                        string Ext = br.ReadString();                       

                        IReceiver.OnReceiveTableGiftMessage(nSeatID, nTargetSeatID, nGiftIndex, nGiftCount, nExtValue, Ext);
                    }
                    break;
				default:
					{
						// Unknown codes are not decoded here: the receiver gets the whole original
						// array, still starting with the 4-byte code, and must parse it itself.
						IReceiver.OnReceiveData(data);
					}
					break;
			}
		}

        /// <summary>
        /// Every encoder follows one pattern: a fresh MemoryStream and UTF-8 BinaryWriter, the
        /// method code as a 4-byte int, the arguments in the order the server reads them, then the
        /// written bytes passed to GetByteWrapped. Here the body is 4 + 4 + 4 = 12 bytes before
        /// wrapping.
        /// </summary>
        public byte[] GetByteLeaveTableReq(int tableID, int seatID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.LEAVETABLEREQ);

            bw.Write(tableID);
            bw.Write(seatID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// The password goes last with a length prefix, e.g. 6 ASCII characters add 7 bytes for a
        /// 19-byte body; a null password makes BinaryWriter.Write throw ArgumentNullException
        /// before anything is returned.
        /// </summary>
        public byte[] GetByteJoinTableReq(int tableID,int seatID,string password)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.JOINTABLEREQ);

            bw.Write(tableID);
            bw.Write(seatID);
            bw.Write(password);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// User.Write puts the user's fields into the same writer first and key follows right after
        /// them, so the server must read the user in that exact layout before the key string; a
        /// null key throws ArgumentNullException.
        /// </summary>
        public byte[] GetByteJoinRoom(User user,string key)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.JOINROOM);

			user.Write( bw );
			bw.Write( key );
			return SocketCommon.Utils.GetByteWrapped( ms.ToArray() );
		}

        /// <summary>
        /// The request body is only the 4-byte code.
        /// </summary>
        public byte[] GetByteRoomKeepLive()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ROOMKEEPLIVE);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGameReadyReq(int tableID, int seatID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.GAMEREADYREQ);

            bw.Write(tableID);
            bw.Write(seatID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Same shape as the game-ready request, with bet written in place of the seat.
        /// </summary>
        public byte[] GetByteSetBetReq(int tableID, int bet)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.SETBETREQ);

            bw.Write(tableID);
            bw.Write(bet);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// The speaker name, content and debug flag follow the target token; the flag is written as
        /// one byte.
        /// </summary>
        public byte[] GetByteRoomChat(int targetTokenID, string speaker, string content,bool isDebug)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ROOMCHAT);

            bw.Write(targetTokenID);
            bw.Write(speaker);
            bw.Write(content);
            bw.Write(isDebug);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Same as the room chat request with tableID written first.
        /// </summary>
        public byte[] GetByteTableChat(int tableID, int targetTokenID, string speaker, string content, bool isDebug)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.TABLECHAT);

            bw.Write(tableID);
            bw.Write(targetTokenID);
            bw.Write(speaker);
            bw.Write(content);
            bw.Write(isDebug);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        public byte[] GetByteWatchTable(int tableID, int seatID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.WATCHTABLE);

            bw.Write(tableID);
            bw.Write(seatID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// GameConfig serializes itself into the same writer, so the body is the code followed by
        /// whatever its Write emits.
        /// </summary>
        public byte[] GetByteSetGameConfig(GameConfig gameConfig)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.SETGAMECONFIG);

            gameConfig.Write(bw);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// allowWatch is written as a single byte, 1 for true and 0 for false.
        /// </summary>
        public byte[] GetByteAllowWatch(int spectatorTokenID, bool allowWatch)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ALLOWWATCH);

            bw.Write(spectatorTokenID);
            bw.Write(allowWatch);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Only the invited token and table follow the code; the inviter is not written.
        /// </summary>
        public byte[] GetByteInvite(int invitedTokenID, int tableID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.INVITE);

            bw.Write(invitedTokenID);
            bw.Write(tableID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        public byte[] GetByteAcceptInvite( int tableID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ACCEPTINVITE);

            bw.Write(tableID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        //本方法用于取消超过本房间的等级得分，也方便先进行测试
        public byte[] GetByteClearGameLevel(int gamelevelChanged, int scoreChanged)
        {
            // Two ints follow the code, the level change then the score change, 12 bytes in all.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.CLEARGAMELEVEL);

            bw.Write(gamelevelChanged);
            bw.Write(scoreChanged);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// BinaryWriter rejects a null string, so content must be non-null.
        /// </summary>
        public byte[] GetByteCallGM(string content)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.CALLGM);

            bw.Write(content);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// KICKOUTTABLE and KICKOUTROOM requests share this layout and differ only in the code.
        /// </summary>
        public byte[] GetByteKickoutTable(int targetTokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.KICKOUTTABLE);

            bw.Write(targetTokenID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        public byte[] GetByteKickoutRoom(int targetTokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.KICKOUTROOM);

            bw.Write(targetTokenID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// operatedId is written as a 32-bit int, while the friend and black lists parsed in
        /// OnReceive hold 64-bit IDs.
        /// </summary>
        public byte[] GetByteAddFriend(int operatedId)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ADDFRIEND);

            bw.Write(operatedId);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        public byte[] GetByteAddBlackList(int operatedId)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ADDBLACKLIST);

            bw.Write(operatedId);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// A string followed by an int; the string's length prefix is what lets the server find
        /// where the token starts.
        /// </summary>
        public byte[] GetByteGamePlayerGameStateChange (string state, int BlackTokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.GAMEPLAYERGAMESTATECHANGE);

            bw.Write(state);
            bw.Write(BlackTokenID);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// The flag is written after the ID as a single byte.
        /// </summary>
        public byte[] GetByteDeletePlayerRelation(int operatedID, bool isFriend)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.DELETEPLAYERRELATION);

            bw.Write(operatedID);
            bw.Write(isFriend);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Code only, like the keep-live and heartbeat requests.
        /// </summary>
        public byte[] GetByteRewardOpen()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.REWARDOPEN);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
     
        /// <summary>
        /// Sends one int after the code; the two-bound variant below uses a separate method code.
        /// </summary>
        public byte[] GetByteAutoJoinTableReq(int score)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.AUTOJOINTABLEREQ);

            bw.Write(score);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        
        /// <summary>
        /// minBet is written before maxBet, so swapping the arguments changes the range the server
        /// reads.
        /// </summary>
        public byte[] GetByteAutoJoinTableReqNew(int minBet, int maxBet)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.AUTOJOINTABLEREQNEW);

            bw.Write(minBet);
            bw.Write(maxBet);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// userId goes out as 8 bytes, the same 64-bit width the notifications use for user IDs.
        /// </summary>
        public byte[] GetByteRefreshUserInfo(long userId)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.REFRESHUSERINFO);

            bw.Write(userId);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        //心跳数据包 只是用来发送
        public byte[] GetByteRoomHeartbeat()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ROOMHEARTBEAT);
         
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        //心跳数据包,只是用来发送，用来检测用户短线重连
        public byte[] GetByteRoomHeartbeat3()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.ROOMHEARTBEAT3);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        //便捷观战数据包，只是用来发送
        public byte[] GetByteNewWatchTable(int TableID,int SeatID,long UserID)
        {
            // Body is code, table, seat, then the 64-bit user: 4 + 4 + 4 + 8 = 20 bytes; the
            // NEWWATCHTABLE notification parsed above adds a seat count before the user ID.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.NEWWATCHTABLE);

            bw.Write(TableID);
            bw.Write(SeatID);
            bw.Write(UserID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }


        //用户起立数据包,用来发送
        public byte[] GetByteStandUpReq(int ntableID,long lUserID)
        {
            // Stand-up and sit-down requests share the layout table int then 64-bit user, 16 bytes
            // with the code.
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.STANDUPREQ);
            bw.Write(ntableID);
            bw.Write(lUserID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        //坐下请求数据包
        public byte[] GetByteSitDownReq(int nTableID, long llUserID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.SITDOWNREQ);
            bw.Write(nTableID);
            bw.Write(llUserID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }


        /// <summary>
        /// Four ints then the Ext string; a null Ext makes the writer throw ArgumentNullException.
        /// </summary>
        public byte[] GetByteTableGiftMessage(int nSeatID,int nTargetSeatID,int nGiftIndex,int nGiftCount,string Ext)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);
            bw.Write((int)RoomProtocolMethod.TABLEGIFTMESSAGE);

            bw.Write(nSeatID);
            bw.Write(nTargetSeatID);
            bw.Write(nGiftIndex);
            bw.Write(nGiftCount);
            bw.Write(Ext);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
	}
}

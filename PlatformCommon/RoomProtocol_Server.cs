/*
 * Decodes the messages that clients send to a room server and builds the byte messages the server
 * sends back. OnReceive reads a 4-byte method code, then reads that method's fields in a fixed
 * order and passes them to the IRoomServerReceive given to the constructor. Codes that no case
 * matches go to OnReceiveData with the raw buffer. Each GetByte method writes its method code and
 * fields with a UTF-8 BinaryWriter and passes the bytes to SocketCommon.Utils.GetByteWrapped. The
 * only state kept is the receiver, so the field order on both sides is the whole contract.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace PlatformCommon
{
	/// <summary>
	/// 协议处理的服务器端
	/// </summary>
	public class RoomProtocol_Server : SocketCommon.IProtocolServer
	{
		// 服务器端提供的方法集合，优先使用接口类型的该成员
		private IRoomServerReceive IReceiver;

		/// <summary>
		/// Every decoded message is sent to this receiver, so it must be non-null before any data
		/// arrives.
		/// </summary>
		public  RoomProtocol_Server(IRoomServerReceive receiver)
		{
			IReceiver = receiver;
		}

		/// <summary>
		/// 对客户端发来的数据进行解析处理
		/// </summary>
		/// <param name="tokenID"></param>
		/// <param name="data"></param>
		public void OnReceive(int tokenID, Byte[] data)
		{
			// The reader walks the buffer from its start. A buffer shorter than the fields its
			// code expects makes BinaryReader throw out of OnReceive before the receiver is
			// called.
			BinaryReader br = new BinaryReader(new MemoryStream(data));
			// Casting any int to the enum succeeds, so an unknown code reaches the default case
			// instead of failing here.
			RoomProtocolMethod ProtocolMethod = (RoomProtocolMethod)br.ReadInt32();
			switch (ProtocolMethod)
			{
				case RoomProtocolMethod.LEAVETABLEREQ:
					{
						// In this request userid is read as 4 bytes, while the notifications built
						// below write user IDs as 8-byte longs.
						int userid = br.ReadInt32();
						int tableID = br.ReadInt32();
						IReceiver.OnReceiveLeaveTableReq(tokenID, userid, tableID);
					} break;
				case RoomProtocolMethod.JOINROOM:
					{
						// User.Read consumes its own fields first. The device install ID string
						// must come after them in the client's payload.
						User user = new User();
						user.Read(br);
						string deviceInstallID = br.ReadString();
						IReceiver.OnReceiveJoinRoom(tokenID, user, deviceInstallID);
					} break;
				case RoomProtocolMethod.ROOMCHAT:
					{
						// The speaker's own token is not in the payload; it comes from the
						// connection's tokenID. The payload starts with the target token.
						int tarTokenID = br.ReadInt32();
						string speaker = br.ReadString();
						string content = br.ReadString();
						bool isDebug = br.ReadBoolean();
						IReceiver.OnReceiveRoomChat(tokenID, tarTokenID, speaker, content, isDebug);
					} break;
				case RoomProtocolMethod.ROOMKEEPLIVE:
					{
						// Keep-live and the heartbeat codes carry no fields after the code, so
						// only the 4-byte method code is read.
						IReceiver.OnReceiveRoomKeepLive(tokenID);
					} break;
				case RoomProtocolMethod.JOINTABLEREQ:
					{
						int userid = br.ReadInt32();
						int tableID = br.ReadInt32();
						// The password is a length-prefixed UTF-8 string that follows the two
						// ints.
						string password = br.ReadString();
						IReceiver.OnReceiveJoinTableReq(tokenID, userid, tableID, password);
					} break;
				case RoomProtocolMethod.GAMEREADYREQ:
					{
						int userid = br.ReadInt32();
						int tableid = br.ReadInt32();
						IReceiver.OnReceiveGameReadyReq(tokenID, userid, tableid);
					} break;
				case RoomProtocolMethod.SETBETREQ:
					{
						int userid = br.ReadInt32();
						int bet = br.ReadInt32();
						IReceiver.OnReceiveSetBetReq(tokenID, userid, bet);
					} break;
				case RoomProtocolMethod.TABLECHAT:
					{
						// The table ID comes before the target token. GetByteTableChat writes the
						// sender's token before both of them.
						int tableID = br.ReadInt32();
						int tarTokenID = br.ReadInt32();
						string speaker = br.ReadString();
						string content = br.ReadString();
						bool isDebug = br.ReadBoolean();
						IReceiver.OnReceiveTableChat(tokenID, tableID, tarTokenID, speaker, content, isDebug);
					} break;
				case RoomProtocolMethod.SETGAMECONFIG:
					{
						GameConfig config = new GameConfig();
						// GameConfig.Read takes every remaining field of this message, in the
						// order it defines.
						config.Read(br);
						IReceiver.OnReceiveSetGameConfig(tokenID, config);
					} break;
				case RoomProtocolMethod.ALLOWWATCH:
					{
						int tableid = br.ReadInt32();
						bool allow = br.ReadBoolean();
						IReceiver.OnReceiveAllowWatch(tokenID, tableid, allow);
					} break;
				case RoomProtocolMethod.WATCHTABLE:
					{
						int tableid = br.ReadInt32();
						int targetTokenID = br.ReadInt32();
						IReceiver.OnReceiveWatchTable(tokenID, tableid, targetTokenID);
					} break;
				case RoomProtocolMethod.INVITE:
					{
						int tableid = br.ReadInt32();
						int invitedTokenID = br.ReadInt32();
						IReceiver.OnReceiveInvite(tokenID, tableid, invitedTokenID);
					} break;
				case RoomProtocolMethod.ACCEPTINVITE:
					{
						int inviterTokenID = br.ReadInt32();
						IReceiver.OnReceiveAcceptInvite(tokenID, inviterTokenID);
					} break;
				case RoomProtocolMethod.CLEARGAMELEVEL:
					{
						int userid=br.ReadInt32();
						int userlevel = br.ReadInt32();
						IReceiver.OnReceiveClearGameLevel(tokenID,userid,userlevel);
					} break;
				case RoomProtocolMethod.CALLGM:
					{
						string content = br.ReadString();
						IReceiver.OnReceiveCallGM(tokenID, content);
					} break;
				case RoomProtocolMethod.KICKOUTROOM:
					{
						int gmid = br.ReadInt32();
						IReceiver.OnReceiveKickoutRoom(tokenID,gmid);
					} break;
				case RoomProtocolMethod.KICKOUTTABLE:
					{
						int gmid = br.ReadInt32();
						IReceiver.OnReceiveKickoutTable(tokenID, gmid);
					} break;
				case RoomProtocolMethod.ADDFRIEND:
					{
						int userid = br.ReadInt32();
						IReceiver.OnReceiveAddFriend(tokenID, userid);
					} break;
				case RoomProtocolMethod.ADDBLACKLIST:
					{
						int userid = br.ReadInt32();
						IReceiver.OnReceiveAddBlackList(tokenID, userid);
					} break;
				case RoomProtocolMethod.DELETEPLAYERRELATION:
					{
						int userid = br.ReadInt32();
						bool isBlackUser = br.ReadBoolean();
						IReceiver.OnReceiveDeletePlayerRelation(tokenID, userid, isBlackUser);
					} break;
				case RoomProtocolMethod.REWARDOPEN:
					{
						IReceiver.OnReceiveRewardOpen(tokenID);
					} break;
				case RoomProtocolMethod.GAMEPLAYERGAMESTATECHANGE:
					{
						// This message puts a string before an int, the reverse of most requests,
						// and the client must write them in this order.
						string UserState = br.ReadString();
						int tableid = br.ReadInt32();
						IReceiver.OnReceiveGamePlayerGameStateChange(tokenID, UserState,tableid);	
					} break;
                case RoomProtocolMethod.AUTOJOINTABLEREQ:
                    {
                        int level = br.ReadInt32();
                        IReceiver.OnReceiveAutoJoinTableReq(tokenID, level);
                    } break;
                case RoomProtocolMethod.AUTOJOINTABLEREQNEW:
			        {
				        int tableClass = br.ReadInt32();
				        int level = br.ReadInt32();
				        IReceiver.OnReceiveAutoJoinTableReqNew(tokenID, tableClass, level);
			        } break;
				case RoomProtocolMethod.REFRESHUSERINFO:
			        {
				        // The user ID here is read as 8 bytes, unlike the 4-byte IDs in the older
				        // requests above.
				        long TempUserID = br.ReadInt64();
				        IReceiver.OnReceiveRefreshUserInfo(tokenID, TempUserID);
			        } break;
				
				case RoomProtocolMethod.NEWWATCHTABLE:
			        {
				        int nTableID = br.ReadInt32();
				        int nSeatID = br.ReadInt32();
				        // Table and seat are 4 bytes each and the user ID is 8, so this payload is
				        // 16 bytes after the code.
				        long llUserID = br.ReadInt64();
				        IReceiver.OnReceiveNewWatchTable(tokenID, nTableID, nSeatID, llUserID);
			        } break;
				
				case RoomProtocolMethod.STANDUPREQ:
			        {
				        int nTableID = br.ReadInt32();
				        long llUserID = br.ReadInt64();
				        IReceiver.OnReceiveStandUpReq(tokenID, nTableID, llUserID);
			        }  break;
				
				case RoomProtocolMethod.SITDOWNREQ:
			        {
				        int nTableID = br.ReadInt32();
				        long llUserID = br.ReadInt64();
				        IReceiver.OnReceiveSitDownReq(tokenID, nTableID, llUserID);
			        }  break;
			    case RoomProtocolMethod.ROOMHEARTBEAT:
			        {
			            IReceiver.OnReceiveRoomHeartbeat(tokenID);
			        } break;
                case RoomProtocolMethod.ROOMHEARTBEAT3:
                    {
                        IReceiver.OnReceiveRoomHeartbeat3(tokenID);
                    } break;
			    case RoomProtocolMethod.TABLEGIFTMESSAGE:
			        {
			            int seatid = br.ReadInt32();
			            int targetSeatid = br.ReadInt32();
			            int giftIndex = br.ReadInt32();
			            int giftCount = br.ReadInt32();
			            // The free-form ext string comes last, after four 4-byte ints.
			            string ext = br.ReadString();
                        IReceiver.OnReceiveTableGiftMessage(tokenID, seatid, targetSeatid, giftIndex, giftCount, ext);
			        } break;
				default:
					// The whole buffer is passed on, including the 4-byte code already read, so
					// OnReceiveData must skip or reread that code itself.
					IReceiver.OnReceiveData(tokenID, data); break;	
			}
		}

		#region Server 消息回复端

		/// <summary>
		/// 房间玩家离开房间通知
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteLeaveTableNtf(long userid, Int32 tableID, Int32 seatID)
		{
			// Every builder follows the same steps: write the method code, write the fields in
			// order, take the bytes with ToArray, then wrap them. Here the payload is 4 + 8 + 4 +
			// 4 = 20 bytes before wrapping.
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.LEAVETABLENTF);
			sw.Write(userid);
			sw.Write(tableID);
			sw.Write(seatID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 准备离开房间
		/// </summary>
		/// <param name="userid"></param>
		/// <returns></returns>
		public byte[] GetByteLeaveRoom(long userid)
		{
			// The payload is the code plus an 8-byte user ID, 12 bytes in all.
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.LEAVEROOM);
			sw.Write(userid);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家加入牌桌通知
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteJoinTableNtf(long userid, Int32 tableID, Int32 seatID, string password)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.JOINTABLENTF);
			sw.Write(userid);
			sw.Write(tableID);
			sw.Write(seatID);
			// A string is written as a length prefix followed by its UTF-8 bytes, so "abc" takes 1
			// + 3 bytes. A null password makes BinaryWriter throw.
			sw.Write(password);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 请求玩家加入牌桌结果
		/// </summary>
		/// <param name="result"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteJoinTableResult(int result, int tableID, int seatID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.JOINTABLERESULT);
			// The result code comes first so the client can check it before it uses the table and
			// seat.
			sw.Write(result);
			sw.Write(tableID);
			sw.Write(seatID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 维护TCP通道的心跳包
		/// </summary>
		/// <param name="tokenID"></param>
		/// <returns></returns>
		public byte[] GetByteRoomKeepLive(Int32 tokenID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.ROOMKEEPLIVE);
			// The keep-live reply carries the token, while the keep-live request decoded in
			// OnReceive carries no fields.
			sw.Write(tokenID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 对局玩家准备消息
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteGameReadyNtf(long userid, int tableID, int seatID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.GAMEREADYNTF);
			// The user ID is 8 bytes, then table and seat, for 20 bytes with the code.
			sw.Write(userid);
			sw.Write(tableID);
			sw.Write(seatID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家下注通知
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="tableID"></param>
		/// <param name="bet"></param>
		/// <returns></returns>
		public byte[] GetByteSetBetNtf(long userid, int tableID, int bet)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.SETBETNTF);
			sw.Write(userid);
			sw.Write(tableID);
			sw.Write(bet);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}
		/// <summary>
		/// 对局开始通知
		/// </summary>
		/// <param name="tableID"></param>
		/// <returns></returns>
		public byte[] GetByteGameStart(int tableID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.GAMESTART);
			sw.Write(tableID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}
		/// <summary>
		/// 对局结束通知
		/// </summary>
		/// <param name="tableID"></param>
		/// <returns></returns>
		public byte[] GetByteGameOver(int tableID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.GAMEOVER);
			sw.Write(tableID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家列表通知
		/// </summary>
		/// <param name="playerList"></param>
		/// <returns></returns>
		public byte[] GetBytePlayerList(List<GamePlayer> playerList)
		{
            MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.PLAYERLIST);
			// The count goes before the players so the reader knows how many to read. An empty
			// list gives just the code and 0, which is 8 bytes.
			sw.Write(playerList.Count);
			foreach (GamePlayer player in playerList)
			{
				player.Write(sw);
			}
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 单个玩家状态改变通知
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public byte[] GetByteUpdatePlayer(GamePlayer player)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.UPDATEPLAYER);
			// A single player has no count in front of it; GamePlayer.Write defines the rest of
			// the message.
			player.Write(sw);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家断线通知
		/// </summary>
		/// <param name="userid"></param>
		/// <returns></returns>
		public byte[] GetBytePlayerDisconnect(long userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.PLAYERDISCONNECT);
			// The payload is the code and an 8-byte user ID, the same shape as LEAVEROOM but with
			// a different code.
			sw.Write(userid);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 房间聊天
		/// </summary>
		/// <param name="tokenID"></param>
		/// <param name="targetTokenID"></param>
		/// <param name="speaker"></param>
		/// <param name="content"></param>
		/// <param name="isDebug"></param>
		/// <returns></returns>
		public byte[] GetByteRoomChat(Int32 tokenID, Int32 targetTokenID, string speaker, string content, bool isDebug)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.ROOMCHAT);
			// Unlike the ROOMCHAT request, this message begins with the sender's token, so a
			// client can tell who spoke.
			sw.Write(tokenID);
			sw.Write(targetTokenID);
			sw.Write(speaker);
			sw.Write(content);
			sw.Write(isDebug);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 通知玩家加入房间结果
		/// </summary>
		/// <param name="result"></param>
		/// <returns></returns>
		public byte[] GetByteJoinRoomResult(int result)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.JOINROOMRESULT);
			sw.Write(result);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 桌子列表数据
		/// </summary>
		/// <param name="tables"></param>
		/// <returns></returns>
		public byte[] GetByteTableList(Table[] tables)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.TABLELIST);
			// The array length is written first. A null array throws before anything is wrapped.
			sw.Write(tables.Length);
			foreach (Table table in tables)
			{
				table.Write(sw);
			}
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 牌桌聊天数据
		/// </summary>
		/// <param name="tokenID"></param>
		/// <param name="targetTokenID"></param>
		/// <param name="speaker"></param>
		/// <param name="content"></param>
		/// <param name="isDebug"></param>
		/// <returns></returns>
		public byte[] GetByteTableChat(Int32 tokenID, int tableID, Int32 targetTokenID, string speaker, string content, bool isDebug)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.TABLECHAT);
			// The order is sender token, table, target, speaker, content and debug flag, which
			// differs from the incoming TABLECHAT layout.
			sw.Write(tokenID);
			sw.Write(tableID);
			sw.Write(targetTokenID);
			sw.Write(speaker);
			sw.Write(content);
			sw.Write(isDebug);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 牌桌变动通知
		/// </summary>
		/// <param name="Estate"></param>
		/// <returns></returns>
		public byte[] GetByteTableBetEvent(TableState Estate)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.TABLEBETEVENT);
			// The enum goes out as its 4-byte int value, so the client must map the number back
			// with the same TableState values.
			sw.Write((int)Estate);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 观战
		/// </summary>
		/// <param name="tokenID"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteWatchTable(Int32 tokenID, Int32 tableID, Int32 seatID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.WATCHTABLE);
			// Three 4-byte ints follow the code, 16 bytes in all.
			sw.Write(tokenID);
			sw.Write(tableID);
			sw.Write(seatID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家掉线恢复连接
		/// </summary>
		/// <param name="userid"></param>
		/// <param name="resumeTokenID"></param>
		/// <returns></returns>
		public byte[] GetBytePlayerReconnect(long userid, int resumeTokenID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.PLAYERRECONNECT);
			sw.Write(userid);
			// The 8-byte user ID comes before the 4-byte token the player resumes with.
			sw.Write(resumeTokenID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 系统通知
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public byte[] GetBytePopUpMessage(string message)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.POPUPMESSAGE);
			// UTF-8 uses 3 bytes for each common Chinese character, so "你好" is written as a length
			// of 6 followed by 6 bytes.
			sw.Write(message);
			Byte[] bytemessage = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(bytemessage);
		}

		/// <summary>
		/// 服务器错误信息
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public byte[] GetByteErrorMessage(string message)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.ERRORMESSAGE);
			// The layout is the same as POPUPMESSAGE, and only the method code tells the two
			// apart.
			sw.Write(message);
			Byte[] bytemessage = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(bytemessage);
		}

		/// <summary>
		/// 邀请某个玩家进牌桌通知
		/// </summary>
		/// <param name="tokenID"></param>
		/// <param name="invitedTokenID"></param>
		/// <param name="tableID"></param>
		/// <returns></returns>
		public byte[] GetByteInvite(int tokenID, int invitedTokenID, int tableID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.INVITE);
			// The inviter's token comes first, then the invited token, then the table. The INVITE
			// request in OnReceive carries the table before the invited token.
			sw.Write(tokenID);
			sw.Write(invitedTokenID);
			sw.Write(tableID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 全房间广播消息
		/// </summary>
		/// <param name="content"></param>
		/// <param name="csstype"></param>
		/// <returns></returns>
		public byte[] GetByteRoomMessage(string content, string csstype)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.ROOMMESSAGE);
			sw.Write(content);
			// Content comes before the style string, and both must be non-null.
			sw.Write(csstype);
			Byte[] bytemessage = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(bytemessage);
		}

		/// <summary>
		/// 牌桌广播消息
		/// </summary>
		/// <param name="content"></param>
		/// <param name="csstype"></param>
		/// <returns></returns>
		public byte[] GetByteTableMessage(string content, string csstype)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.TABLEMESSAGE);
			sw.Write(content);
			// The layout is the same as ROOMMESSAGE; only the code differs.
			sw.Write(csstype);
			Byte[] bytemessage = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(bytemessage);
		}

		/// <summary>
		/// GM设置房间最小下注通知
		/// </summary>
		/// <param name="tableID"></param>
		/// <returns></returns>
		public byte[] GetByteSetTableMinBetRate(int tableID, int rate)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.SETTABLEMINBETRATE);
			sw.Write(tableID);
			// The table ID comes before the rate, two 4-byte ints.
			sw.Write(rate);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 关卡重置信息
		/// </summary>
		/// <param name="times"></param>
		/// <returns></returns>
		public byte[] GetByteClearGameLevelRecord(int times)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.CLEARGAMELEVELRECORD);
			// The payload is a single 4-byte count after the code.
			sw.Write(times);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 提示玩家道具不足
		/// </summary>
        /// <param name="needscore">所需积分或者竞技点</param>
        /// <param name="itemType">所需道具类型0:是积分 1:是竞技点</param>
        /// <param name="notice">协议中第二个参数字符串为以后添加，如果是字符串的话就发送字符串第一个字段第二个字段给0</param>
		/// <returns></returns>
		public byte[] GetByteNeedTicket(int needscore, int itemType, string notice, bool canApply, bool needUserInfo, int playerCount, int AbstainReason)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            sw.Write((int)RoomProtocolMethod.NEEDTICKET);
			// Seven fields in this order: score needed, item type, notice string, two bools,
			// player count and reason. With an empty notice this is 4+4+4+1+1+1+4+4 = 23 bytes.
			sw.Write(needscore);
            sw.Write(itemType);
            sw.Write(notice);
            sw.Write(canApply);
            sw.Write(needUserInfo);
            sw.Write(playerCount);
            sw.Write(AbstainReason);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 房间登陆成功通知
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public byte[] GetByteRoomConnected(string key)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.ROOMCONNECTED);
            // The key is the only field and is written as a length-prefixed string.
            sw.Write(key);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// ADDFriend黑名单失败返回
		/// </summary>
		/// <param name="operatedId"></param>
		/// <param name="message"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public byte[] GetByteADDFriendOrBlackListFailed(int operatedId, string message, int result)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.ADDFRIENDORBLACKLISTFAILED);
			// The order is ID, message, then result, so the string sits between the two ints.
			sw.Write(operatedId);
			sw.Write(message);
			sw.Write(result);
			Byte[] msg = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(msg);
		}

		/// <summary>
		/// 好友列表和黑名单
		/// </summary>
		/// <param name="FriendList"></param>
		/// <param name="BlackList"></param>
		/// <returns></returns>
		public byte[] GetByteFriendListAndBalckList(List<long> FriendList, List<long> BlackList)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.FRIENDLISTANDBALCKLIST);
			// There are two counted lists in a row, and each ID is 8 bytes. Two friends and one
			// blocked player give 4 + 4 + 16 + 4 + 8 = 36 bytes.
			sw.Write(FriendList.Count);
			foreach (long FriendID in FriendList)
			{
				sw.Write(FriendID);
			}
			sw.Write(BlackList.Count);
			foreach (long BlackID in BlackList)
			{
				sw.Write(BlackID);
			}
			Byte[] msg = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(msg);
		}

		/// <summary>
		/// 玩家被别的玩家拉黑通知
		/// </summary>
		/// <param name="BlackPlayerTokenID"></param>
		/// <returns></returns>
		public byte[] GetByteGameNoticeBlack(int BlackPlayerTokenID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.GAMENOTICEBLACK);
			// The payload is one 4-byte token after the code.
			sw.Write(BlackPlayerTokenID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 单个玩家存在状态改变通知
		/// </summary>
		/// <param name="player"></param>
		/// <returns></returns>
		public byte[] GetByteUpDateExistPlayer(GamePlayer player)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.UPDATEEXISTPLAYER);
			// The body is the same as UPDATEPLAYER; only the method code differs.
			player.Write(sw);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// Remove关系失败
		/// </summary>
		/// <param name="operatedId"></param>
		/// <param name="message"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public byte[] GetByteDeleteFriendOrBlackListFailed(int operatedId, string message, int result)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.DELETEFRIENDORBLACKLISTFAILED);
			// The field order is the same as the add-failure message, under its own code.
			sw.Write(operatedId);
			sw.Write(message);
			sw.Write(result);
			Byte[] msg = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(msg);
		}

		/// <summary>
		/// 领取奖励
		/// </summary>
		/// <returns></returns>
		public byte[] GetByteRewardPlayer()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			// Only the code is written, 4 bytes before wrapping.
			sw.Write((int)RoomProtocolMethod.REWARDPLAYER);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 玩家获得物品数量
		/// </summary>
		/// <param name="type"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public byte[] GetByteRewardType(int type, int count)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.REWARDTYPE);
			// The type comes before the count, both as 4-byte ints.
			sw.Write(type);
			sw.Write(count);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 排名列表
		/// </summary>
		/// <param name="PlayersInfo"></param>
		/// <param name="PlayerCount"></param>
		/// <returns></returns>
		public byte[] GetByteRankingInfo(List<MatchPlayerInfo> PlayersInfo, int PlayerCount)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.RANKINGINFO);
			// The list count and its entries are followed by PlayerCount, a separate total that
			// need not equal the list length.
			sw.Write(PlayersInfo.Count);
			foreach (MatchPlayerInfo playerInfo in PlayersInfo)
			{
				playerInfo.Write(sw);
			}
			sw.Write(PlayerCount);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 房间小喇叭
		/// </summary>
		/// <param name="messageType">小喇叭大小类型</param>
		/// <param name="color">字体颜色</param>
		/// <param name="sizeType">金额size</param>
		/// <param name="messageInfo">content字符串</param>
		/// <returns></returns>
		public byte[] GetByteRoomLampMessage(int messageType, string color, int sizeType, string messageInfo)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((int)RoomProtocolMethod.ROOMLAMPMESSAGE);
			// The two ints and two strings alternate: type, color, size, then text.
			sw.Write(messageType);
			sw.Write(color);
			sw.Write(sizeType);
			sw.Write(messageInfo);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 协议返回，是否能进入其他房间
		/// </summary>
		/// <param name="ret"></param>
		/// <param name="tableID"></param>
		/// <param name="seatID"></param>
		/// <returns></returns>
		public byte[] GetByteAutoJoinTableAck(int ret, int tableID, int seatID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.AUTOJOINTABLEACK);
			// The result comes first, then the table and seat, the same shape as JOINTABLERESULT
			// under another code.
			sw.Write(ret);
			sw.Write(tableID);
			sw.Write(seatID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 房间通用错误
		/// </summary>
		/// <param name="errCode"></param>
		/// <returns></returns>
		public byte[] GetByteRoomCommonError(int errCode)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.ROOMCOMMONERROR);
			// The payload is one 4-byte error code.
			sw.Write(errCode);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

		/// <summary>
		/// 心跳包
		/// </summary>
		/// <param name="tokenID"></param>
		/// <returns></returns>
		public byte[] GetByteRoomHeartbeat(Int32 tokenID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			// The reply echoes the token, while the ROOMHEARTBEAT request carries no fields.
			sw.Write((Int32)RoomProtocolMethod.ROOMHEARTBEAT);
			sw.Write(tokenID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}

        /// <summary>
        /// 心跳包3
        /// </summary>
        /// <param name="tokenID"></param>
        /// <returns></returns>
        public byte[] GetByteRoomHeartbeat3(Int32 tokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            // This works like ROOMHEARTBEAT under its own code, so clients can tell the two
            // heartbeats apart.
            sw.Write((Int32)RoomProtocolMethod.ROOMHEARTBEAT3);
            sw.Write(tokenID);
            Byte[] message = ms.ToArray();
            return SocketCommon.Utils.GetByteWrapped(message);
        }

		#region 观战
		
		/// <summary>
		/// The sender's token comes first, then table, seat and an 8-byte user ID, 24 bytes with
		/// the code. The request in OnReceive carries no token.
		/// </summary>
		public byte[] GetByteNewWatchTable(Int32 tokenID, Int32 TableID, Int32 SeatID, Int64 UserID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.NEWWATCHTABLE);
			sw.Write(tokenID);
			sw.Write(TableID);
			sw.Write(SeatID);
			sw.Write(UserID);
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}
		#endregion
		
		#region 站起坐下
		
		/// <summary>
		/// The result comes first, then table, seat and the 8-byte user ID, 24 bytes in all.
		/// </summary>
		public byte[] GetByteStandUpNtf(Int32 nresult, Int32 ntableID, Int32 nseatID, Int64 llUserID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.STANDUPNTF);
			sw.Write(nresult);
			sw.Write(ntableID);
			sw.Write(nseatID);
			sw.Write(llUserID);
			
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}
		
		/// <summary>
		/// The layout is the same as STANDUPNTF under the SITDOWNNTF code.
		/// </summary>
		public byte[] GetByteSitDownNtf(Int32 nResult, Int32 nTableID, Int32 nSeatID, Int64 llUserID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			sw.Write((Int32)RoomProtocolMethod.SITDOWNNTF);
			sw.Write(nResult);
			sw.Write(nTableID);
			sw.Write(nSeatID);
			sw.Write(llUserID);
			
			Byte[] message = ms.ToArray();
			return SocketCommon.Utils.GetByteWrapped(message);
		}


		/// <summary>
		/// The sender's token is written first, ahead of the fields the TABLEGIFTMESSAGE request
		/// carries, and the ext string stays last.
		/// </summary>
		public byte[] GetByteTableGiftMessage(Int32 tokenID, Int32 nSeatID, Int32 nTargetSeatID,Int32 nGiftIndex,Int32 nGiftCount,String Ext)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter sw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            sw.Write((Int32)RoomProtocolMethod.TABLEGIFTMESSAGE);
            sw.Write(tokenID);
            sw.Write(nSeatID);
            sw.Write(nTargetSeatID);
            sw.Write(nGiftIndex);
            sw.Write(nGiftCount);
            sw.Write(Ext);

            Byte[] message = ms.ToArray();
            return SocketCommon.Utils.GetByteWrapped(message);
        }		
		#endregion

		#endregion
	}
}

/*
 * Turns incoming message buffers into typed callbacks and builds outgoing message buffers for one
 * binary protocol. Every message starts with a 32-bit method code from
 * ServerCommonProtocolProtocolMethod, followed by fields in a fixed order. OnReceive reads that
 * code, decodes the fields for the codes it knows, and hands them to the receiver given at
 * construction. The GetByte methods write the code and fields with a UTF-8 BinaryWriter and pass
 * the raw bytes to Utils.GetByteWrapped. A reader here and the writer on the other side must agree
 * on the exact field order and types, because nothing in the payload names or separates the
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SocketCommon;

namespace PlatformCommon
{
    /// <summary>
    /// Keeps no state of its own except the receiver, so encoding calls can be made in any order
    /// and do not depend on anything received earlier.
    /// </summary>
    public class ServerCommonProtocolProtocol_Client : IProtocolClient
    {
        /// <summary>
        /// Every decoded message goes to this object, including codes that are not recognised. It
        /// is set once in the constructor and never checked for null, so a null receiver fails with
        /// a NullReferenceException on the first dispatch.
        /// </summary>
        private IServerCommonProtocolClientReceive IReceiver;

        /// <summary>
        /// Stores the callback target that OnReceive will use for every message.
        /// </summary>
        public ServerCommonProtocolProtocol_Client(IServerCommonProtocolClientReceive receiver)
        {
            this.IReceiver = receiver;
        }

        /// <summary>
        /// Decodes one message and makes exactly one receiver call per message. Read errors are not
        /// caught: a buffer shorter than its fields needs makes BinaryReader throw
        /// EndOfStreamException to the caller, and no callback runs for that message.
        /// </summary>
        public void OnReceive(byte[] data)
        {
            // BinaryReader defaults to UTF-8, which matches the encoding the GetByte methods pass
            // to their BinaryWriter, so length-prefixed strings written on one side read back the
            // same on the other.
            BinaryReader br = new BinaryReader(new MemoryStream(data));
            // The first four bytes are read as a little-endian int32 and cast to the enum. A value
            // with no named member still casts without error and falls through to the default
            // case.
            ServerCommonProtocolProtocolMethod method = (ServerCommonProtocolProtocolMethod)br.ReadInt32();
            switch (method)
            {
                #region
				case ServerCommonProtocolProtocolMethod.NOTIROOMLIST:
				{
					List<RoomInfo> rooms = new List<RoomInfo>();
					// The list is prefixed by an int32 count, and each RoomInfo then reads its own
					// fields. A count of zero, or a negative count, skips the loop and passes an
					// empty list.
					int iiRooms = br.ReadInt32();
					for (int i = 0; i < iiRooms; i++)
					{
						RoomInfo instance = new RoomInfo();
						instance.Read(br);
						rooms.Add(instance);
					}
					this.IReceiver.OnReceiveNotiRoomList(rooms);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.LOGINROOMACK:
				{
					// The return code comes before the user record, so the sender must write these
					// fields in the same order: int32 code, the User fields, then the int64
					// session id.
					int returncode = br.ReadInt32();
					User robot = new User();
					robot.Read(br);
					// The session id follows the user record, so it is read correctly only if
					// User.Read consumes exactly what the sender's User.Write produced.
					Int64 robotsessionid = br.ReadInt64();
					this.IReceiver.OnReceiveLoginRoomAck(returncode, robot, robotsessionid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.NOTICEMESSAGENOTI:
				{
					// Here the type is read as an int32 and not as a string, so the matching
					// sender must write exactly four bytes before the title.
					int type = br.ReadInt32();
					string title = br.ReadString();
					string content = br.ReadString();
					this.IReceiver.OnReceiveNoticeMessageNoti(type, title, content);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.SERVERGETROOMINFOACK:
				{
					int iReturnCode = br.ReadInt32();
					RoomInfo Info = new RoomInfo();
					Info.Read(br);
					Int64 sessionid = br.ReadInt64();
					this.IReceiver.OnReceiveServerGetRoomInfoAck(iReturnCode, Info, sessionid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.SETLOGINRETURNINFO:
				{
					RoomInfo Info = new RoomInfo();
					Info.Read(br);
					int ServerID = br.ReadInt32();
					Int64 UserID = br.ReadInt64();
					Int64 SessionID = br.ReadInt64();
					this.IReceiver.OnReceiveSetLoginReturnInfo(Info, ServerID, UserID, SessionID);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.NOTIFYKICKOFF:
				{
					Int64 userid = br.ReadInt64();
					Int64 relateuserid = br.ReadInt64();
					this.IReceiver.OnReceiveNotifyKickOff(userid, relateuserid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.ADDVOTERECORDACK:
				{
					// Field order is user id, session id, vote id, the Vote record, and finally
					// the int32 return code. Because of this, Vote.Read must consume exactly what
					// the sender's Vote.Write produced, or the return code is read from the wrong
					// bytes.
					Int64 userid = br.ReadInt64();
					Int64 sessionid = br.ReadInt64();
					int voteid = br.ReadInt32();
					Vote vote = new Vote();
					vote.Read(br);
					int returncode = br.ReadInt32();
					this.IReceiver.OnReceiveAddVoteRecordAck(userid, sessionid, voteid, vote, returncode);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.LOBBYMESSAGENOTI:
				{
					List<LobbyMessage> messages = new List<LobbyMessage>();
					// Same count-then-records layout as the room list. Each LobbyMessage is read
					// in sequence from the shared reader.
					int iiMessages = br.ReadInt32();
					for (int i = 0; i < iiMessages; i++)
					{
						LobbyMessage instance = new LobbyMessage();
						instance.Read(br);
						messages.Add(instance);
					}
					this.IReceiver.OnReceiveLobbyMessageNoti(messages);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.VOTELISTNOTI:
				{
					List<Vote> votes = new List<Vote>();
					int iiVotes = br.ReadInt32();
					for (int i = 0; i < iiVotes; i++)
					{
						Vote instance = new Vote();
						instance.Read(br);
						votes.Add(instance);
					}
					this.IReceiver.OnReceiveVoteListNoti(votes);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMKICKPLAYERFROMROOMREQ:
				{
					Int64 userid = br.ReadInt64();
					// BinaryReader reads each bool from one byte, and any non-zero byte counts as
					// true. The two flags therefore take two bytes between the user id and the
					// room id.
					bool issleeping = br.ReadBoolean();
					bool iskick = br.ReadBoolean();
					Int64 roomid = br.ReadInt64();
					this.IReceiver.OnReceiveGMKickPlayerFromRoomReq(userid, issleeping, iskick, roomid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMBANUSERTALKREQ:
				{
					Int64 userid = br.ReadInt64();
					Int64 roomid = br.ReadInt64();
					// The duration is an int32 in milliseconds, so the largest value it can carry
					// is about 24.8 days (2,147,483,647 ms).
					int timemillisecond = br.ReadInt32();
					this.IReceiver.OnReceiveGMBanUserTalkReq(userid, roomid, timemillisecond);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMBANUSERLOGINREQ:
				{
					Int64 userid = br.ReadInt64();
					Int64 serverid = br.ReadInt64();
					int timemillisecond = br.ReadInt32();
					this.IReceiver.OnReceiveGMBanUserLoginReq(userid, serverid, timemillisecond);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GETNOTICEREQ:
				// This code has no payload after the method code, so nothing more is read from the
				// buffer.
				this.IReceiver.OnReceiveGetNoticeReq();
			
				return;
				case ServerCommonProtocolProtocolMethod.GMTEMPNOTI:
				{
					string title = br.ReadString();
					string content = br.ReadString();
					this.IReceiver.OnReceiveGMTempNoti(title, content);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMTOPNOTI:
				{
					string content = br.ReadString();
					this.IReceiver.OnReceiveGMTopNoti(content);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMGETROOMDETAILREQ:
				{
					string url = br.ReadString();
					this.IReceiver.OnReceiveGMGetRoomDetailReq(url);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMGETASSIGNPERIODREQ:
				{
					string url = br.ReadString();
					int ServerTokenID = br.ReadInt32();
					this.IReceiver.OnReceiveGMGetAssignPeriodReq(url, ServerTokenID);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMUPDATEASSIGNPERIODREQ:
				{
					string url = br.ReadString();
					List<TimePeriod> lstPeriod = new List<TimePeriod>();
					// The token id comes after the variable-length period list. It can only be
					// found once every TimePeriod has been read, so TimePeriod.Read must match its
					// writer exactly.
					int Count = br.ReadInt32();
					for (int i = 0; i < Count; i++)
					{
						TimePeriod instance = new TimePeriod();
						instance.Read(br);
						lstPeriod.Add(instance);
					}
					int tokenid = br.ReadInt32();
					this.IReceiver.OnReceiveGMUpdateAssignPeriodReq(url, lstPeriod, tokenid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMCIRCLENOTIMODIFYNOTI:
				{
					List<CircleNotice> notices = new List<CircleNotice>();
					int iiNotices = br.ReadInt32();
					for (int i = 0; i < iiNotices; i++)
					{
						CircleNotice instance = new CircleNotice();
						instance.Read(br);
						notices.Add(instance);
					}
					// The url follows the notice list, which is the reverse of the GM requests
					// above that put the url first.
					string url = br.ReadString();
					this.IReceiver.OnReceiveGMCircleNotiModifyNoti(notices, url);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.UPDATEUSERINFONOTI:
				{
					// The user id is sent separately, ahead of the full User record, and four more
					// scalar fields follow the record: int32, int64, int32, int32.
					Int64 UserID = br.ReadInt64();
					User user = new User();
					user.Read(br);
					int iCode = br.ReadInt32();
					Int64 iRoomServerID = br.ReadInt64();
					int IType = br.ReadInt32();
					int iMisValue = br.ReadInt32();
					this.IReceiver.OnReceiveUpdateUserInfoNoti(UserID, user, iCode, iRoomServerID, IType, iMisValue);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMCLOSEROOMREQ:
				{
					Int64 roomid = br.ReadInt64();
					this.IReceiver.OnReceiveGMCloseRoomReq(roomid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GMDISMISSTABLEREQ:
				{
					string tableip = br.ReadString();
					int tableport = br.ReadInt32();
					Int64 roomid = br.ReadInt64();
					this.IReceiver.OnReceiveGMDismissTableReq(tableip, tableport, roomid);
				}
			
				return;
				case ServerCommonProtocolProtocolMethod.GETUSERSCOREFROMDB:
				{
					Int64 UserID = br.ReadInt64();
					this.IReceiver.OnReceiveGetUserScoreFromDB(UserID);
				}
			
				return;
                #endregion
                // The cases from here on end with break rather than return. Nothing follows the
                // switch, so the effect is the same.
                case ServerCommonProtocolProtocolMethod.MARQUEENOTI:
                    {
                        string content = br.ReadString();
                        this.IReceiver.OnReceiveMarqueeNoti(content);
                        break;
                    }
                case ServerCommonProtocolProtocolMethod.SCROLLTEXTNOTIFY:
                    {
                        string text = br.ReadString();
                        int showCnt = br.ReadInt32();
                        this.IReceiver.OnReceiveScrollTextNotify(text,showCnt);
                        break;
                    }
                case ServerCommonProtocolProtocolMethod.REDREWARDNOTIFY:
                    {
                        // The layout read here is int32 type, int64 user id, int32, int32, for a
                        // total of 20 bytes after the method code.
                        int type = br.ReadInt32();
                        long userId = br.ReadInt64();
                        int alms = br.ReadInt32();
                        int uiCash = br.ReadInt32();
                        this.IReceiver.OnReceiveRedRewardNotify(type,userId,alms,uiCash);
                        break;
                    }
                default:
                    // The whole original buffer is passed on, including its first four bytes. Any
                    // code not decoded above can therefore be parsed by the receiver itself,
                    // starting from the method code.
                    this.IReceiver.OnReceiveData(data);
                    break;
            }
        }

		/// <summary>
		/// Builds a message by writing the method code first, then each argument in parameter
		/// order. Nothing is sent from here; the caller gets the bytes returned by
		/// Utils.GetByteWrapped.
		/// </summary>
		public byte[] GetByteLoginServer(int ServerID,string ServerName)
		{
			MemoryStream ms = new MemoryStream();
			// An explicit UTF-8 writer means each string is written as a 7-bit-encoded length
			// followed by its UTF-8 bytes. For example, "ab" takes 3 bytes. A null string makes
			// BinaryWriter.Write throw ArgumentNullException.
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.LOGINSERVER);
			bw.Write(ServerID);
			bw.Write(ServerName);
			// ToArray copies only the bytes written so far, not the stream's spare capacity.
			return Utils.GetByteWrapped(ms.ToArray());
		}
		/// <summary>
		/// The payload is only the 4-byte method code.
		/// </summary>
		public byte[] GetByteServerKeepLive()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.SERVERKEEPLIVE);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		/// <summary>
		/// Fifteen fields are written in strict parameter order: two int64 ids, two strings, one
		/// bool byte, ten int32 values, and the VerifyKey string last. The reader on the other side
		/// must follow the same order.
		/// </summary>
		public byte[] GetByteGetLoginInfo(Int64 userid,Int64 sessionid,string Name,string NickName,bool Male,int Head,int Score,int Reputation,int State,int Role,int MemberLevel,int relation,int VScore,int VPoint,string VerifyKey)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GETLOGININFO);
			bw.Write(userid);
			bw.Write(sessionid);
			bw.Write(Name);
			bw.Write(NickName);
			bw.Write(Male);
			bw.Write(Head);
			bw.Write(Score);
			bw.Write(Reputation);
			bw.Write(State);
			bw.Write(Role);
			bw.Write(MemberLevel);
			bw.Write(relation);
			bw.Write(VScore);
			bw.Write(VPoint);
			bw.Write(VerifyKey);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteNotifyLogout(Int64 sessionid,Int64 userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.NOTIFYLOGOUT);
			bw.Write(sessionid);
			bw.Write(userid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteChangeScore(Int64 userid,int scorechange)
		{
			// Example: userid 5 and scorechange -10 produce 4 + 8 + 4 = 16 bytes before wrapping.
			// The change is a signed int32, so negative values are carried as they are.
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.CHANGESCORE);
			bw.Write(userid);
			bw.Write(scorechange);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteChangeVScore(Int64 userid,int vscorechange)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.CHANGEVSCORE);
			bw.Write(userid);
			bw.Write(vscorechange);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteChangeVPoint(Int64 userid,int vpointchnage)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.CHANGEVPOINT);
			bw.Write(userid);
			bw.Write(vpointchnage);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		/// <summary>
		/// The rank string is written last, after three int32 values, so every field before it has
		/// a fixed size. The variable-length string sits only at the end.
		/// </summary>
		public byte[] GetByteAddVoteRecordReq(Int64 userid,Int64 sessionid,int voteid,int choice,int voteunits,string rank)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.ADDVOTERECORDREQ);
			bw.Write(userid);
			bw.Write(sessionid);
			bw.Write(voteid);
			bw.Write(choice);
			bw.Write(voteunits);
			bw.Write(rank);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteRegisterRoomNoti(RoomInfo info)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.REGISTERROOMNOTI);
			// The RoomInfo serialises itself into the same writer right after the method code. The
			// receiving side's RoomInfo.Read has to mirror it field for field.
			info.Write(bw);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteUpdateRoomNoti(RoomInfo info,int index)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.UPDATEROOMNOTI);
			info.Write(bw);
			// The index is written after the room record, so it can only be read once RoomInfo has
			// been fully read.
			bw.Write(index);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetBytePlayerReconnectionNoti(String roomurl,Int64 userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.PLAYERRECONNECTIONNOTI);
			bw.Write(roomurl);
			bw.Write(userid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetBytePlayerResumeNoti(Int64 userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.PLAYERRESUMENOTI);
			bw.Write(userid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteLoginRoomReq(Int64 userid,Int64 sessionid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.LOGINROOMREQ);
			bw.Write(userid);
			bw.Write(sessionid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteLogoutRoomNoti(Int64 userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.LOGOUTROOMNOTI);
			bw.Write(userid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteNoticeMessageNoti(string type,string content)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.NOTICEMESSAGENOTI);
			// Both arguments are written as length-prefixed strings, in the order type, then
			// content.
			bw.Write(type);
			bw.Write(content);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteServerGetRoomInfoReq(String roomtype,int minbet,int maxbet,Int64 sessionid,Int64 userid)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.SERVERGETROOMINFOREQ);
			// The room type string comes first. It is followed by a fixed 24 bytes: two int32 bet
			// limits, then the session and user ids.
			bw.Write(roomtype);
			bw.Write(minbet);
			bw.Write(maxbet);
			bw.Write(sessionid);
			bw.Write(userid);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGetNoticeAck(Notice Notice)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GETNOTICEACK);
			Notice.Write(bw);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGMGetRoomDetailAck(String url,List<TableInfo> lsTable,List<UserInfo> lstUser)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GMGETROOMDETAILACK);
			bw.Write(url);
			// Each list is written as an int32 count followed by its elements, tables first and
			// then users. A null list throws a NullReferenceException here, and nothing is
			// returned.
			bw.Write(lsTable.Count);
			foreach (TableInfo elem0 in lsTable)
			{
				elem0.Write(bw);
			}
			bw.Write(lstUser.Count);
			foreach (UserInfo elem1 in lstUser)
			{
				elem1.Write(bw);
			}
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGMGetAssignPeriodAck(String url,List<TimePeriod> lstPeriod,int GMTokenID)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GMGETASSIGNPERIODACK);
			bw.Write(url);
			// The GM token id is written after the period list, so it has to be read only after
			// all counted TimePeriod records.
			bw.Write(lstPeriod.Count);
			foreach (TimePeriod elem0 in lstPeriod)
			{
				elem0.Write(bw);
			}
			bw.Write(GMTokenID);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGameStartNoti(int TableID,List<long> lstUser)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GAMESTARTNOTI);
			bw.Write(TableID);
			// Example: table 7 with three users writes 4 (code) + 4 (table) + 4 (count) + 3 × 8
			// (ids) = 36 bytes. An empty list writes a zero count and no ids.
			bw.Write(lstUser.Count);
			foreach (Int64 elem1 in lstUser)
			{
				bw.Write(elem1);
			}
			return Utils.GetByteWrapped(ms.ToArray());
		}
		/// <summary>
		/// Uses the same layout as the game start message, table id, count, then int64 user ids.
		/// Only the method code differs.
		/// </summary>
		public byte[] GetByteGameOver(int TableID,List<long> lstUser)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GAMEOVER);
			bw.Write(TableID);
			bw.Write(lstUser.Count);
			foreach (Int64 elem1 in lstUser)
			{
				bw.Write(elem1);
			}
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGMEventNoti(GMEvent gmEvent)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GMEVENTNOTI);
			// The GMEvent writes its own fields directly after the code, so its layout is defined
			// entirely by GMEvent.Write.
			gmEvent.Write(bw);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteUnRegisterRoomNoti(RoomInfo info)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.UNREGISTERROOMNOTI);
			info.Write(bw);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteGetRoomMaxConnect(Int32 maxConnect, string roomWCF)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.GETROOMMAXCONNECT);
			// The connection limit is an int32 and comes before the string, so the reader takes
			// four fixed bytes before the length-prefixed text.
			bw.Write(maxConnect);
			bw.Write(roomWCF);
			return Utils.GetByteWrapped(ms.ToArray());
		}
		public byte[] GetByteRefreshUserInfo(Int64 userId)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
			bw.Write((int)ServerCommonProtocolProtocolMethod.REFRESHUSERINFO);
			bw.Write(userId);
			return Utils.GetByteWrapped(ms.ToArray());
		}
        /// <summary>
        /// Writes int64 user id, int32 type, then int32 score, for 16 bytes after the method code.
        /// This order and field set differ from the REDREWARDNOTIFY layout that OnReceive reads.
        /// </summary>
        public byte[] GetByteRedRewardNotify(long userid, int type, int score)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            bw.Write((int)ServerCommonProtocolProtocolMethod.REDREWARDNOTIFY);
            bw.Write(userid);
            bw.Write(type);
            bw.Write(score);
            return Utils.GetByteWrapped(ms.ToArray());
        }
	
    }
}

/*
 * Decodes binary messages that arrive on a server connection and hands each one to a receiver
 * interface, and also declares a set of delegate types whose parameter lists describe callbacks
 * for received messages. OnReceive reads a little-endian four-byte method code from the start of
 * the byte array and selects a case by that code. The case reads that message's fields in a fixed
 * order and then calls the matching IReceiver method, passing the caller's token id first. The
 * only shared state is the receiver field, which is set in the constructor, so an instance must be
 * built before any message is decoded. Codes that have no case here go to OnReceiveData along with
 * the untouched byte array.
 */
using System;
using System.Collections.Generic;

using System.IO;

using SocketCommon;

namespace PlatformCommon
{
    //声明
    public delegate void DReceiveADDFriendOrBlackListFailed(int operatedId, string message, int result);
    /// <summary>
    /// Each delegate type only fixes a parameter list. Several have identical signatures, such as
    /// the heartbeat and keep-live pairs. These are still distinct delegate types, so an instance
    /// of one cannot be assigned to a variable of another, although the same method can be used to
    /// create either.
    /// </summary>
    public delegate void DReceiveAutoJoinTableAck(int ret, int tableID, int seatID);
    public delegate void DReceiveCommonError(int errCode);
    public delegate void DReceiveErrorMessage(string message);
    public delegate void DReceiveExchangeVScore2Score(int tokenID, int VScore);
    public delegate void DReceiveFriendListAndBalckList(List<long> FriendList, List<long> BlackList);
    public delegate void DReceiveGMBanUserTalkReq(long gmuserid, long userid, int reason);
    public delegate void DReceiveGMBanUserLoginReq(long gmuserid, long userid, int reason);
    public delegate void DReceiveGMCallGMEventNoti(GMEvent gmEvent);
    public delegate void DReceiveGMCircleNotiModifyNoti(List<CircleNotice> lstCircle, string url);
    public delegate void DReceiveGMCloseRoomReq(long gmuserid);
    public delegate void DReceiveGMDismissTableReq(string url, int tableid, long gmuserid);
    public delegate void DReceiveGetAssignPeriodAck(string url, List<TimePeriod> lstPeriod);
    public delegate void DReceiveGMGetRoomDetailReq(string url);
    public delegate void DReceiveGMKickPlayerFromRoomReq(long userid, bool kickoutroom, bool notify, long gmuserid);
    public delegate void DReceiveGMTempNoti(string tempNoti, string url);
    public delegate void DReceiveGMTopNoti(string TopNoti);
    public delegate void DReceiveGMGetAssignPeriodReq(string url, int GMTokenID);
    public delegate void DReceiveGMUpdateAssignPeriodReq(string url, List<TimePeriod> lstTime, int GMTokenID);
    public delegate void DReceiveGameNoticeBlack(int BlackPlayerTokenID);
    public delegate void DReceiveGameOver(int tableID);
    public delegate void DReceiveGameReadyNtf(long userid, int tableID, int seatID);
    public delegate void DReceiveGameStart(int tableID);
    public delegate void DReceiveGetGMEventListAck(List<GMEvent> lstEvent);
    public delegate void DReceiveGetLobbyMessageAck(List<LobbyMessage> lstMsg);
    public delegate void DReceiveGetRoomDetailAck(string url, List<TableInfo> lsTable, List<UserInfo> lstUser);
    public delegate void DReceiveGetRoomInfoAck(int ret, RoomInfo info);
    public delegate void DReceiveGetRoomListAck(List<RoomInfo> lstRoom, int ret);
    public delegate void DReceiveGetVoteListAck(List<Vote> lstVote);
    public delegate void DReceiveGetUserScoreFromDB(long userid);
    public delegate void DReceiveInvite(int tokenID, int invitedTokenID, int tableID);
    public delegate void DReceiveItemAndBankNoti(List<ItemInfo> lstItem, UserBank bank, int MemberLevel);
    public delegate void DReceiveJoinRoomResult(int result);
    public delegate void DReceiveJoinTableNtf(long userid, int tableID, int seatID, string password);
    public delegate void DReceiveJoinTableResult(int result, int tableID, int seatID);
    public delegate void DReceiveLampMessage(int messageType, string color, int sizeType, string messageInfo);
    public delegate void DReceiveLeaveRoom(long userid);
    public delegate void DReceiveLeaveTableNtf(long userid, int tableID, int seatID);
    public delegate void DReceiveLobbyMessage(List<LobbyMessage> messageList);
    public delegate void DReceiveLoginGMAck(int ret, UserInfo info);
    public delegate void DReceiveLoginResult(LoginReturnInfo returnInfo);
    public delegate void DReceiveMailActAck(int ret, int actionState, int index, int score, int vscore);
    public delegate void DReceiveMailReturn(bool success, string errorString, string successString);
    public delegate void DReceiveMainList(List<MailItem> mailList, int count);
    /// <summary>
    /// This delegate takes seven parameters, so a handler must accept all of them in this order,
    /// including the trailing player count and abstain reason.
    /// </summary>
    public delegate void DReceiveNeedTicket(int needscore, int itemType, string notice, bool canApply, bool needUserInfo, int playerCount, int AbstainReason);
    public delegate void DReceiveNewWatchTable(int tokenID, int TableID, int SeatID, long UserID);
    public delegate void DReceiveNoticePlayerMessage(int tokenID, string content);
    public delegate void DReceivePlayerDisconnect(long userid);
    public delegate void DReceivePlayerList(List<GamePlayer> playerList);
    public delegate void DReceivePlayerReconnect(long userid, int resumeTokenID);
    public delegate void DReceivePopUpMessage(string message);
    public delegate void DReceivePortalConnected(string key, string version);
    public delegate void DReceivePortalHeartbeat(int tokenID);
    public delegate void DReceivePortalHeartbeat3(int tokenID);
    public delegate void DReceivePortalKeepLive(int tokenID);
    public delegate void DReceivePortalMarqueeNoti(string Content);
    public delegate void DReceivePortalScrollTextNotify(string content, int type);
    public delegate void DReceiveRankingInfo(List<MatchPlayerInfo> PlayersInfo, int PlayerCount);
    public delegate void DReceiveRewardPlayer();
    public delegate void DReceiveRewardType(int type, int count);
    public delegate void DReceiveRoomChat(int tokenID, int targetTokenID, string speaker, string content, bool isDebug);
    public delegate void DReceiveRoomCommonError(int errCode);
    public delegate void DReceiveRoomConnected(string key);
    public delegate void DReceiveRoomHeartbeat(int tokenID);
    public delegate void DReceiveRoomHeartbeat3(int tokenID);
    public delegate void DReceiveRoomKeepLive(int tokenID);
    public delegate void DReceiveRoomLampMessage(int messageType, string color, int sizeType, string messageInfo);
    public delegate void DReceiveRoomList(List<RoomInfo> roomInfoList);
    public delegate void DReceiveRoomMessage(string content, string csstype);
    public delegate void DReceiveScoreChangeNotice(List<ScoreChangeNotice> scList);
    public delegate void DReceiveScrollTextNotify(string content, int platform);
    public delegate void DReceiveSearchAck(long userid, string name);
    public delegate void DReceiveServerGetRoomInfoAck(int ret, RoomInfo info, long sessionid);
    public delegate void DReceiveServerKey(string key);
    public delegate void DReceiveSetBetNtf(long userid, int tableID, int bet);
    public delegate void DReceiveSetLoginReturnInfo(RoomInfo DisconnectRoomInfo, int Result, long sessionid, long userid);
    public delegate void DReceiveSetTableMinBetRate(int tableID, int rate);
    public delegate void DReceiveSignInAward(string award);
    public delegate void DReceiveSignInList(List<SignInItem> signInList, int count);
    public delegate void DReceiveSitDownNtf(int nResult, int nTableID, int nSeatID, long llUserID);
    public delegate void DReceiveStandUpNtf(int nresult, int ntableID, int nseatID, long llUserID);
    /// <summary>
    /// This delegate takes a single TableState value.
    /// </summary>
    public delegate void DReceiveTableBetEvent(TableState Estate);
    public delegate void DReceiveTableChat(int tokenID, int tableID, int targetTokenID, string speaker, string content, bool isDebug);
    public delegate void DReceiveTableGiftMessage(int tokenID, int nSeatID, int nTargetSeatID, int nGiftIndex, int nGiftCount, string Ext);
    public delegate void DReceiveLoginRoomAck(int nErrorCode, User info, long sessionid);
    public delegate void DReceiveGetNoticeAck(string RoomUrl, Notice Notice);
    public delegate void DReceiveGetNoticeReq();
    public delegate void DReceiveRedRewardNotify(int tokenID, long userid, int type, int score);
    public delegate void DReceiveLobbyMessageNoti(List<LobbyMessage> lstLobbyMessage);
    public delegate void DReceiveAddVoteRecordAck(long userid, long sessionid, int errCode, Vote VoteValue, int voteunits);
    public delegate void DReceiveMarqueeNoti(string Content);
    public delegate void DReceiveChangeHeadInfor(int tokenID, long userID, int head);
    public delegate void DReceiveBuyItem(int tokenID, int type, int score);
    public delegate void DReceiveBuyHourMatchTicket(int tokenID, int score, int type, string starttime);
    public delegate void DReceiveChangeBankScore(int tokenID, int score);
    public delegate void DReceiveClearGameLevelRecord(int times);
    public delegate void DReceiveNoticeMessageNoti(int tokenID, string type, string content);
    public delegate void DReceiveNotiRoomList(List<RoomInfo> lstRoom);
    public delegate void DReceiveDeleteFriendOrBlackListFailed(int operatedId, string message, int result);
    public delegate void DReceiveNotifyKickOff(long userid, long sessionid);
    
    partial class ServerCommonProtocolProtocol_Server : IProtocolServer
    {
        /// <summary>
        /// This receiver gets every decoded message; it is set once in the constructor and never
        /// changed.
        /// </summary>
        private IServerCommonProtocolServerReceive IReceiver;
        /// <summary>
        /// The receiver is stored without a null check. If it is null, the first decoded message
        /// reads its fields and then throws a NullReferenceException when the receiver method is
        /// called.
        /// </summary>
        public ServerCommonProtocolProtocol_Server(IServerCommonProtocolServerReceive receiver)
        {
            IReceiver = receiver;
        }

        /// <summary>
        /// This method decodes one unwrapped message: it takes a four-byte method code, then reads
        /// that method's fields in the exact order the sender wrote them, and passes them to the
        /// receiver along with the caller's token id.
        /// </summary>
        public void OnReceive(int tokenID, byte[] data)
        {
            // MemoryStream wraps the caller's array rather than copying it, and its position
            // starts at zero, so the first four bytes are always the method code.
            MemoryStream ms = new MemoryStream(data);
            // BinaryReader reads integers in little-endian order. ReadString expects a
            // 7-bit-encoded length prefix followed by that many UTF-8 bytes. Any read past the end
            // of the array throws EndOfStreamException, so a truncated message throws before its
            // receiver method is reached.
            BinaryReader br = new BinaryReader(ms);

            // An unknown code still casts to the enum without error and falls through to the
            // default case.
            ServerCommonProtocolProtocolMethod method = (ServerCommonProtocolProtocolMethod)br.ReadInt32();
            // Bytes left over after a case has read its fields are ignored, because nothing checks
            // that the stream was fully consumed. An empty or too-short array fails on the method
            // code itself.
            switch (method)
            {
                case ServerCommonProtocolProtocolMethod.SERVERKEEPLIVE:
                    {
                        // A keep-live message carries no fields after the method code.
                        IReceiver.OnReceiveServerKeepLive(tokenID);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.LOGINSERVER:
                    {
                        // A server name of three ASCII bytes takes one length byte plus three data
                        // bytes, so the whole message is 4 + 4 + 4 = 12 bytes.
                        Int32 platform = br.ReadInt32();
                        string serverName = br.ReadString();
                        IReceiver.OnReceiveLoginServer(tokenID, platform, serverName);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GETLOGININFO:
                    {

                        // These fields must be read in this exact sequence: the user and session
                        // ids, the credentials, a tourist flag, nine four-byte hardware and system
                        // values, and finally the channel string.
                        long userid = br.ReadInt64();
                        long sessionid = br.ReadInt64();
                        string username = br.ReadString();
                        string password = br.ReadString();
                        // ReadBoolean consumes a single byte, and any nonzero byte decodes as
                        // true.
                        bool tourist = br.ReadBoolean();
                        int dwMachineCode = br.ReadInt32();
                        int dwBIOSCode = br.ReadInt32();
                        int dwMainboardCode = br.ReadInt32();
                        int dwMACCode = br.ReadInt32();
                        int dwHardDiskCode = br.ReadInt32();
                        int cpuType = br.ReadInt32();
                        int gpuType = br.ReadInt32();
                        int memorySize = br.ReadInt32();
                        int osVersion = br.ReadInt32();
                        string channel = br.ReadString();
                        // Not counting the method code, the fixed part of this message is 8 + 8 +
                        // 1 + 9 × 4 = 53 bytes. On top of that come three length-prefixed strings:
                        // username, password and channel.
                        IReceiver.OnReceiveGetLoginInfo(tokenID, userid, sessionid, username, password, tourist, dwMachineCode, dwBIOSCode, dwMainboardCode, dwMACCode, dwHardDiskCode, cpuType, gpuType, memorySize, osVersion, channel);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.NOTIFYLOGOUT:
                    {
                        // The payload is two eight-byte ids, user first and session second, for 16
                        // bytes.
                        long userid = br.ReadInt64();
                        long sessionid = br.ReadInt64();
                        IReceiver.OnReceiveNotifyLogout(tokenID, userid, sessionid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.CHANGESCORE:
                    {
                        long userid = br.ReadInt64();
                        // The change is a signed 32-bit value, so decreases arrive directly. For
                        // example, the bytes FF FF FF FF decode as −1.
                        Int32 scorechange = br.ReadInt32();
                        IReceiver.OnReceiveChangeScore(tokenID, userid, scorechange);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.CHANGEVSCORE:
                    {
                        long userid = br.ReadInt64();
                        // This case has the same layout as CHANGESCORE, an eight-byte user id
                        // followed by a four-byte change. Only the method code and the receiver
                        // method differ.
                        Int32 vscorechange = br.ReadInt32();
                        IReceiver.OnReceiveChangeVScore(tokenID, userid, vscorechange);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.CHANGEVPOINT:
                    {
                        long userid = br.ReadInt64();
                        // This case also uses the eight-byte id plus four-byte change layout that
                        // the score cases use.
                        Int32 vpointchange = br.ReadInt32();
                        IReceiver.OnReceiveChangeVPoint(tokenID, userid, vpointchange);
                    }
                    break;
                // The vote text arrives last, after the table, seat and unit counts.
                case ServerCommonProtocolProtocolMethod.ADDVOTERECORDREQ:
                    {
                        long userid = br.ReadInt64();
                        long sessionid = br.ReadInt64();
                        int tableID = br.ReadInt32();
                        int seatID = br.ReadInt32();
                        // Before the vote string there are 8 + 8 + 4 + 4 + 4 = 28 bytes of ids and
                        // counts.
                        int voteunits = br.ReadInt32();
                        string strvote = br.ReadString();
                        IReceiver.OnReceiveAddVoteRecordReq(tokenID, userid, sessionid, tableID, seatID, voteunits, strvote);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.REGISTERROOMNOTI:
                    {
                        // A new RoomInfo is filled by its own Read method from the same reader.
                        // Nothing else is read for this method, so the RoomInfo record is the
                        // entire payload.
                        RoomInfo info = new RoomInfo();
                        info.Read(br);
                        IReceiver.OnReceiveRegisterRoomNoti(tokenID, info);
                    }
                    break;
                // The RoomInfo record is read first and the add/delete kind after it, so
                // RoomInfo.Read must use exactly the bytes its writer produced.
                case ServerCommonProtocolProtocolMethod.UPDATEROOMNOTI:
                    {
                        RoomInfo info = new RoomInfo();
                        info.Read(br);
                        int adddelKind = br.ReadInt32();
                        IReceiver.OnReceiveUpdateRoomNoti(tokenID, info, adddelKind);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.LOGINROOMREQ:
                    {
                        // This case uses the same 16-byte layout as NOTIFYLOGOUT: user id, then
                        // session id.
                        long userid = br.ReadInt64();
                        long sessionid = br.ReadInt64();
                        IReceiver.OnReceiveLoginRoomReq(tokenID, userid, sessionid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.PLAYERRECONNECTIONNOTI:
                    {
                        // The key string comes first, so its length prefix determines where the
                        // user id starts. A 10-byte key takes 11 bytes, which puts the user id at
                        // bytes 15 to 22 of the message.
                        string key = br.ReadString();
                        long userid = br.ReadInt64();
                        IReceiver.OnReceivePlayerReconnectionNoti(tokenID, key, userid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.PLAYERRESUMENOTI:
                    {
                        // The payload is just the eight-byte user id.
                        long userid = br.ReadInt64();
                        IReceiver.OnReceivePlayerResumeNoti(tokenID, userid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.LOGOUTROOMNOTI:
                    {
                        // The payload is just the eight-byte user id.
                        long userid = br.ReadInt64();
                        IReceiver.OnReceiveLogoutRoomNoti(tokenID, userid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.NOTICEMESSAGENOTI:
                    {
                        // Two length-prefixed strings follow one after the other, type first and
                        // then the message text.
                        string type = br.ReadString();
                        string msg = br.ReadString();
                        IReceiver.OnReceiveNoticeMessageNoti(tokenID, type, msg);
                    }
                    break;
                // Two lists are read one after the other, each as a count followed by its entries,
                // tables first and then users; a negative count reads no entries.
                case ServerCommonProtocolProtocolMethod.GMGETROOMDETAILACK:
                    {
                        string url = br.ReadString();
                        // The receiver always gets non-null lists. They are empty when a count is
                        // zero or negative.
                        List<TableInfo> lsTable = new List<TableInfo>();
                        int tablecount = br.ReadInt32();
                        for (int i = 0; i < tablecount; i++)
                        {
                            TableInfo info = new TableInfo();
                            // Each TableInfo.Read must stop exactly at the start of the next
                            // record. Otherwise the user count after the loop is taken from the
                            // wrong bytes.
                            info.Read(br);
                            lsTable.Add(info);
                        }
                        List<UserInfo> lstUser = new List<UserInfo>();
                        int usercount = br.ReadInt32();
                        for (int i = 0; i < usercount; i++)
                        {
                            UserInfo info = new UserInfo();
                            // Each UserInfo record is read by its own Read method from the shared
                            // reader, one after another.
                            info.Read(br);
                            lstUser.Add(info);
                        }
                        IReceiver.OnReceiveGMGetRoomDetailAck(tokenID, url, lsTable, lstUser);
                    }
                    break;
                // The session id is read before the user id here, while other cases such as
                // LOGINROOMREQ read the user id first.
                case ServerCommonProtocolProtocolMethod.SERVERGETROOMINFOREQ:
                    {
                        string ip = br.ReadString();
                        int port = br.ReadInt32();
                        // The count is the second four-byte value after the ip string, following
                        // the port.
                        int count = br.ReadInt32();
                        long sessionid = br.ReadInt64();
                        long userid = br.ReadInt64();
                        IReceiver.OnReceiveServerGetRoomInfoReq(tokenID, ip, port, count, sessionid, userid);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GETNOTICEACK:
                    {
                        // The Notice record, read by its own Read method, is the entire payload.
                        Notice info = new Notice();
                        info.Read(br);
                        IReceiver.OnReceiveGetNoticeAck(tokenID, info);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GMGETASSIGNPERIODACK:
                    {
                        string url = br.ReadString();
                        List<TimePeriod> lstPeriod = new List<TimePeriod>();
                        // As with the room-detail lists, a zero or negative count yields an empty,
                        // non-null list.
                        int count = br.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            TimePeriod period = new TimePeriod();
                            period.Read(br);
                            lstPeriod.Add(period);
                        }
                        // The GM token follows the period list, matching the layout that
                        // GetByteGMUpdateAssignPeriodReq writes.
                        int GMTokenID = br.ReadInt32();
                        IReceiver.OnReceiveGMGetAssignPeriodAck(tokenID, url, lstPeriod, GMTokenID);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GAMESTARTNOTI:
                    {
                        // A start message for three players is 4 (method code) + 4 (table) + 4
                        // (count) + 3 × 8 = 36 bytes long.
                        int tableID = br.ReadInt32();
                        List<long> player = new List<long>();
                        // The count of player ids that follow, each one eight bytes.
                        int playerCount = br.ReadInt32();
                        for (int i = 0; i < playerCount; i++)
                        {
                            long userid = br.ReadInt64();
                            player.Add(userid);
                        }
                        IReceiver.OnReceiveGameStartNoti(tokenID, tableID, player);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GAMEOVER:
                    {
                        // This case has the same layout as GAMESTARTNOTI: a table id, a player
                        // count, then that many eight-byte user ids.
                        int tableID = br.ReadInt32();
                        List<long> player = new List<long>();
                        int playerCount = br.ReadInt32();
                        for (int i = 0; i < playerCount; i++)
                        {
                            long userid = br.ReadInt64();
                            player.Add(userid);
                        }
                        IReceiver.OnReceiveGameOver(tokenID, tableID, player);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GMEVENTNOTI:
                    {
                        // The GMEvent record, read by its own Read method, is the entire payload.
                        GMEvent noti = new GMEvent();
                        noti.Read(br);
                        IReceiver.OnReceiveGMEventNoti(tokenID, noti);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.UNREGISTERROOMNOTI:
                    {
                        // This case uses the same layout as REGISTERROOMNOTI, a single RoomInfo
                        // record, but goes to a different receiver method.
                        RoomInfo info = new RoomInfo();
                        info.Read(br);
                        IReceiver.OnReceiveUnRegisterRoomNoti(tokenID, info);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.GETROOMMAXCONNECT:
                    {
                        // The four-byte count is read before the length-prefixed room name.
                        int count = br.ReadInt32();
                        string roomname = br.ReadString();
                        IReceiver.OnReceiveGetRoomMaxConnect(tokenID, count, roomname);
                    }
                    break;
                case ServerCommonProtocolProtocolMethod.REFRESHUSERINFO:
                    {
                        // The payload is just the eight-byte user id of the user to refresh.
                        long userid = br.ReadInt64();
                        IReceiver.OnReceiveRefreshUserInfo(tokenID, userid);
                    }
                    break;
                // Unlike the outgoing REDREWARDNOTIFY, this payload has no token id; the caller's
                // tokenID is passed in its place.
                case ServerCommonProtocolProtocolMethod.REDREWARDNOTIFY:
                    {
                        // After the method code the payload is 8 + 4 + 4 = 16 bytes: the user id,
                        // then the type, then the score.
                        long userid = br.ReadInt64();
                        int type = br.ReadInt32();
                        int score = br.ReadInt32();
                        IReceiver.OnReceiveRedRewardNotify(tokenID, userid, type, score);
                    }
                    break;
                // Any method without a case here, including codes outside the enum, is passed on
                // to OnReceiveData as the whole raw message, method code included, for the
                // receiver to decode itself.
                default:
                    {
                        // This passes the same array that the MemoryStream wraps. The receiver
                        // therefore sees the message from offset zero, even though the reader has
                        // already consumed the four-byte code.
                        IReceiver.OnReceiveData(tokenID, data);
                    }
                    break;
            }
        }
    }
}

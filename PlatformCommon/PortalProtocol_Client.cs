/*
 * Turns raw portal messages into typed callbacks and builds the byte messages the client sends
 * back. Every message in either direction starts with a 4-byte method id, followed by fields in a
 * fixed order. OnReceive reads the id and then reads that message's fields in sequence, building
 * lists and objects that read themselves from the shared reader. It then hands the results to the
 * IPortalClientReceive given at construction. Each GetByte method writes its id and arguments with
 * a UTF-8 BinaryWriter and returns the bytes after passing them through
 * SocketCommon.Utils.GetByteWrapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace PlatformCommon
{
    /// <summary>
    /// Holds no state beyond the receiver, so one instance can decode any number of messages, and
    /// the GetByte methods can be called at any time independently of OnReceive.
    /// </summary>
    public class PortalProtocol_Client : SocketCommon.IProtocolClient
    {
        /// <summary>
        /// Target of every decoded message; set once in the constructor and never replaced.
        /// </summary>
        IPortalClientReceive IReceiver;
        /// <summary>
        /// The receiver passed here is the one every later OnReceive call reports to.
        /// </summary>
        public PortalProtocol_Client(IPortalClientReceive receiver)
        {
            this.IReceiver = receiver;
        }

        
        /// <summary>
        /// Expects one whole message per call: the id first, then exactly the fields that id's case
        /// reads. Reads use little-endian integers and length-prefixed UTF-8 strings, so the sender
        /// must write fields in the same order and types. A buffer shorter than its case expects
        /// makes the BinaryReader throw EndOfStreamException before any callback runs.
        /// </summary>
        public void OnReceive(byte[] data)
        {
            // The reader's position advances with every Read call, so each case must read its
            // fields in order and nothing may be skipped.
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            // The cast accepts any int, including values with no named member, and such values
            // fall through to the default case below.
            PortalProtocolMethod method = (PortalProtocolMethod)reader.ReadInt32();

            switch (method)
            {
                case PortalProtocolMethod.ROOMLIST:
                    // The count comes before the items; a count of zero or less leaves the loop
                    // body unrun and reports an empty list.
                    int roomCount = reader.ReadInt32();
                    List<RoomInfo> roomList = new List<RoomInfo>();
                    for (int i = 0; i < roomCount; i++)
                    {
                        RoomInfo info = new RoomInfo();
                        // RoomInfo.Read consumes its own fields from the same reader, so the next
                        // room starts exactly where this one ended.
                        info.Read(reader);
                        roomList.Add(info);
                    }
                    IReceiver.OnReceiveRoomList(roomList);
                    break;
                case PortalProtocolMethod.LOGINRESULT:
                    LoginReturnInfo loginInfo = new LoginReturnInfo();
                    loginInfo.Read(reader);
                    IReceiver.OnReceiveLoginResult(loginInfo);
                    break;
                case PortalProtocolMethod.VOTELIST:
                    List<Vote> list = new List<Vote>();
                    // The count is read once in the loop initializer, before any Vote, and is not
                    // re-read on each pass.
                    for (int i = reader.ReadInt32(), j = 0; j < i; j++)
                    {
                        Vote vote = new Vote();
                        vote.Read(reader);
                        list.Add(vote);
                    }
                    // This string follows the last vote, so it can only be read once every vote
                    // has consumed its bytes.
                    String flowerHoturl = reader.ReadString();

                    IReceiver.OnReceiveVoteList(list, flowerHoturl);
                    break;
                case PortalProtocolMethod.BUYITEM:
                    // Three ints, 12 bytes in total, read as item id, then error code, then score.
                    int itemId = reader.ReadInt32();
                    int buyErrorCode = reader.ReadInt32();
                    int buyscore = reader.ReadInt32();
                    IReceiver.OnReceiveBuyItem(itemId, buyErrorCode, buyscore);
                    break;
                case PortalProtocolMethod.PORTALCONNECTED:
                    // Two length-prefixed strings, read in this order and passed on in the same
                    // order.
                    String realIP = reader.ReadString();
                    String loginIP = reader.ReadString();
                    IReceiver.OnReceivePortalConnected(realIP, loginIP);
                    break;
                case PortalProtocolMethod.PORTALKEEPLIVE:
                    // The reply to the request built by GetBytePortalKeepLive is a single 4-byte
                    // result.
                    int keepLiveResult = reader.ReadInt32();
                    IReceiver.OnReceivePortalKeepLive(keepLiveResult);
                    break;
                case PortalProtocolMethod.SERVERKEY:
                    // The key arrives as one length-prefixed string with nothing after it.
                    String key = reader.ReadString();
                    IReceiver.OnReceiveServerKey(key);
                    break;
                case PortalProtocolMethod.SIGNINAWARD:
                    String itemName = reader.ReadString();
                    IReceiver.OnReceiveSignInAward(itemName);
                    break;
                case PortalProtocolMethod.MAINLIST:
                    List<MailItem> mailList = new List<MailItem>();
                    // Same layout as the other lists: a count, then that many MailItem records,
                    // then a trailing index int.
                    for (int i = reader.ReadInt32(), j =0 ; j < i ; j++)
                    {
                        MailItem item = new MailItem();
                        item.Read(reader);
                        mailList.Add(item);
                    }
                    int mailIndex = reader.ReadInt32();
                    IReceiver.OnReceiveMainList(mailList, mailIndex);
                    break;
                case PortalProtocolMethod.MAILRETURN:
                    // ReadBoolean consumes a single byte, and the two strings follow it directly.
                    bool success = reader.ReadBoolean();
                    String errorMsg = reader.ReadString();
                    String successMsg = reader.ReadString();
                    IReceiver.OnReceiveMailReturn(success, errorMsg, successMsg);
                    break;
                case PortalProtocolMethod.MAILACTACK:
                    // Five consecutive ints, 20 bytes in total, forwarded in the order they
                    // arrive.
                    int actionState = reader.ReadInt32();
                    int mType = reader.ReadInt32();
                    int mess = reader.ReadInt32();
                    int mail = reader.ReadInt32();
                    int mailErrorCode = reader.ReadInt32();
                    IReceiver.OnReceiveMailActAck(actionState, mType, mess, mail, mailErrorCode);
                    break;
                case PortalProtocolMethod.LAMPMESSAGE:
                    // Ints and strings alternate here: type int, message string, color int, then
                    // font string.
                    int lampType = reader.ReadInt32();
                    String lampMessage = reader.ReadString();
                    int color = reader.ReadInt32();
                    String fontFamily = reader.ReadString();
                    IReceiver.OnReceiveLampMessage(lampType, lampMessage, color, fontFamily);
                    break;
                case PortalProtocolMethod.ITEMANDBANKNOTI:
                    List<ItemInfo> itemlist = new List<ItemInfo>();
                    // The item list is followed by one UserBank record and then a change-type int,
                    // so all three must be read in this order.
                    for (int itemCount = reader.ReadInt32(), index = 0; index < itemCount; index++)
                    {
                        ItemInfo tempItem = new ItemInfo();
                        tempItem.Read(reader);
                        itemlist.Add(tempItem);
                    }
                    UserBank bankInfo = new UserBank();
                    bankInfo.Read(reader);
                    int chgType = reader.ReadInt32();
                    IReceiver.OnReceiveItemAndBankNoti(itemlist, bankInfo, chgType);
                    break;
                case PortalProtocolMethod.USERINFOMODIFYNOTI:
                    // The user id is 8 bytes, and the UserInfo record that follows it reads its
                    // own fields.
                    Int64 userId = reader.ReadInt64();
                    UserInfo userInfo = new UserInfo();
                    userInfo.Read(reader);
                    IReceiver.OnReceiveUserInfoModifyNoti(userId, userInfo);
                    break;
                case PortalProtocolMethod.CHANGEHEADINFOR:
                    // The reply reads an int, then an Int64, then an int. This differs from
                    // GetByteChangeHeadInfor, which writes the Int64 user id before the int head.
                    int headKey = reader.ReadInt32();
                    Int64 userid = reader.ReadInt64();
                    int value = reader.ReadInt32();
                    IReceiver.OnReceiveChangeHeadInfor(headKey, userid, value);
                    break ;
                case PortalProtocolMethod.PORTALHEARTBEAT:
                    // PORTALHEARTBEAT and PORTALHEARTBEAT3 each carry one int and go to separate
                    // callbacks, matching the two separate heartbeat requests below.
                    int iResult = reader.ReadInt32();
                    IReceiver.OnReceivePortalHeartbeat(iResult);
                    break;
                case PortalProtocolMethod.PORTALHEARTBEAT3:
                    int heartbeat3Result = reader.ReadInt32();
                    IReceiver.OnReceivePortalHeartbeat3(heartbeat3Result);
                    break;
                case PortalProtocolMethod.WCUPRESULT:
                    // An int result followed by a string, forming the reply layout for the request
                    // built by GetByteWCupGuess.
                    int wcupResult = reader.ReadInt32();
                    string wcupStr = reader.ReadString ();
                    IReceiver.OnReceiveWCupResult (wcupResult, wcupStr);
                    break;
                case PortalProtocolMethod.VOTERECORDLIST:
                    List<VoteWinner> myRecordList = new List<VoteWinner>();
                    // Two lists of VoteWinner are sent back to back, each with its own count
                    // prefix. The first count is read before the first list and the second count
                    // only after the first list ends. For example, counts 2 and 0 give two records
                    // in the first list and an empty second list.
                    for (int times =  reader.ReadInt32() , index = 0; index < times; index++)
                    {
                        VoteWinner vote = new VoteWinner();
                        vote.Read(reader);
                        myRecordList.Add(vote);
                    }
                    List<VoteWinner> recordList = new List<VoteWinner>();
                    for (int x = reader.ReadInt32(), y = 0; y < x; y++)
                    {
                        VoteWinner vote = new VoteWinner();
                        vote.Read(reader);
                        recordList.Add(vote);
                    }
                    IReceiver.OnReceiveVoteRecordList(myRecordList, recordList);
                    break;
                case PortalProtocolMethod.VOTERESULT:
                    int voteResult = reader.ReadInt32();
                    // The result int comes before a full Vote record, and the unit count comes
                    // after it.
                    Vote t_vote = new Vote();
	                t_vote.Read(reader);
                    // This unit count follows the Vote record rather than preceding it.
                    int VoteUnits = reader.ReadInt32();
                    IReceiver.OnReceiveVoteResult(voteResult, t_vote, VoteUnits);
                    break;
                case PortalProtocolMethod.SCORECHANGENOTICE:
                    List<ScoreChangeNotice> scoreChangeList = new List<ScoreChangeNotice>();
                    // Each ScoreChangeNotice reads itself in turn, and the count of zero or less
                    // case gives an empty list.
                    for (int scoreChangeCount = reader.ReadInt32 (), scoreChangeIndex = 0; scoreChangeIndex < scoreChangeCount; scoreChangeIndex++) 
                        {
                            ScoreChangeNotice scoreChangeInfo = new ScoreChangeNotice ();
                            scoreChangeInfo.Read (reader);
                            scoreChangeList.Add (scoreChangeInfo);
                        }
                    IReceiver.OnReceiveScoreChangeNotice (scoreChangeList);
                    break;
                case PortalProtocolMethod.LOBBYMESSAGE:
                    List<LobbyMessage> lobbyMessageList = new List<LobbyMessage>();
                    // Same count-then-records layout as the score-change list, here with
                    // LobbyMessage records.
                    for (int lobbyMessageCount = reader.ReadInt32 (), lobbyMessageIndex = 0; lobbyMessageIndex < lobbyMessageCount; lobbyMessageIndex++) 
                        {
                            LobbyMessage lobbyMessageInfo = new LobbyMessage ();
                            lobbyMessageInfo.Read (reader);
                            lobbyMessageList.Add (lobbyMessageInfo);
                        }
                    IReceiver.OnReceiveLobbyMessage (lobbyMessageList);
                    break;
                case PortalProtocolMethod.USEITEM:
                    // Two ints, read as the item id and then the error code.
                    int useTtemId = reader.ReadInt32 ();
                    int useTtemError = reader.ReadInt32 ();
                    IReceiver.OnReceiveUseItem(useTtemId, useTtemError);
                    break;
                case PortalProtocolMethod.CHANGEBANKSCORE:
                    // Unlike BUYITEM, the error code comes first here, followed by the score.
                    int changeBankScoreError = reader.ReadInt32 ();
                    int changeBankScore = reader.ReadInt32 ();
                    IReceiver.OnReceiveChangeBankScore(changeBankScoreError, changeBankScore);
                    break;
                case PortalProtocolMethod.VSCORECHANGENOTICE:
                    List<ScoreChangeNotice> vScoreChangeList = new List<ScoreChangeNotice>(); 
                    // Uses the same ScoreChangeNotice record as SCORECHANGENOTICE but reports
                    // through a separate callback, so the two ids stay distinct to the receiver.
                    for (int vScoreChangeCount = reader.ReadInt32 (), vScoreChangeIndex = 0; vScoreChangeIndex < vScoreChangeCount; vScoreChangeIndex++)
                        {
                            ScoreChangeNotice vscoreChangeInfo = new ScoreChangeNotice ();
                            vscoreChangeInfo.Read (reader);
                            vScoreChangeList.Add (vscoreChangeInfo);
                        }
                    IReceiver.OnReceiveVScoreChangeNotice (vScoreChangeList);
                    break;
                case PortalProtocolMethod.NOTICEPLAYERMESSAGE:
                    // An int read first, then a string, both passed on unchanged.
                    int count = reader.ReadInt32 ();
                    String message = reader.ReadString ();
                    IReceiver.OnReceiveNoticePlayerMessage (count, message);
                    break;
                case PortalProtocolMethod.EXCHANGEVSCORE2SCORE:
                    // Reply to GetByteExchangeVScore2Score: a code int followed by a vscore int.
                    int releaptycode = reader.ReadInt32 ();
                    int vscore=reader.ReadInt32 ();
                    IReceiver.OnReceiveExchangeVScore2Score (releaptycode, vscore);
                    break;
                case PortalProtocolMethod.SIGNINLIST:
                    List<SignInItem> signInItemList=new List<SignInItem>();
                    // A counted list of SignInItem records followed by one int flag, which is read
                    // only after the last record.
                    for (int signInCount=reader.ReadInt32(),signInIndex = 0; signInIndex < signInCount; signInIndex++) 
                        {
                            SignInItem signInItem = new SignInItem ();
                            signInItem.Read (reader);
                            signInItemList.Add (signInItem);
                        }	
                    int todayGotSignInAward = reader.ReadInt32 ();
                    IReceiver.OnReceiveSignInList (signInItemList ,todayGotSignInAward);
                    break;
                case PortalProtocolMethod.COMMONERROR:
                    // A bare error int with no other fields.
                    int error = reader.ReadInt32 ();
                    IReceiver.OnReceiveCommonError (error);
                    break;
                case PortalProtocolMethod.GETROOMINFOACK:
                    // Unlike ROOMLIST, this reply puts an error code before a single RoomInfo and
                    // carries no count.
                    int acErrorCode = reader.ReadInt32();
                    RoomInfo getRoomAckInfo = new RoomInfo();
                    getRoomAckInfo.Read(reader);
                    IReceiver.OnReceiveGetRoomInfoAck(acErrorCode, getRoomAckInfo);
                    break;
                case PortalProtocolMethod.PORTALMARQUEENOTI:
                    // The marquee text is the only field.
                    string marqueeContent = reader.ReadString();
                    IReceiver.OnReceivePortalMarqueeNoti(marqueeContent);
                    break;
                // The braces give this case its own scope, so local names such as errorCode cannot
                // clash with locals declared in other cases.
                case PortalProtocolMethod.BUYHOURMATCHTICKET:
                    {
                        // Three ints followed by a string, matching the order passed to the
                        // callback.
                        int errorCode = reader.ReadInt32();
                        int buyScore = reader.ReadInt32();
                        int vipScore = reader.ReadInt32();
                        string matchId = reader.ReadString();

                        IReceiver.OnReceiveBuyHourMatchTicket(errorCode, buyScore, vipScore,matchId);
                        break;
                    }


                case PortalProtocolMethod.PORTALSCROLLTEXTNOTIFY:
                    {
                        // The string comes before the int here, the reverse of the LAMPMESSAGE
                        // layout.
                        string text = reader.ReadString();
                        int type = reader.ReadInt32();
                        IReceiver.OnReceivePortalScrollTextNotify(text, type);
                        break;
                    }
                //新增VIP等级通知消息
                case PortalProtocolMethod.UPDATEVIPLEVEL:
                    {
                        // A single int level value.
                        int applyvip = reader.ReadInt32();
                        IReceiver.OnReceiveUpdateVipLevel(applyvip);
                        break;
                    }
                // Any id without a case, including undefined values from the cast above, passes
                // the original buffer, id bytes included, to OnReceiveData. Placing default before
                // the USERSTATEINFO case does not change matching, since C# checks case labels
                // regardless of their order.
                default:
                    IReceiver.OnReceiveData(data);
                    break;
                //显示用户当前状态信息
                case PortalProtocolMethod.USERSTATEINFO:
                    {
                        // Reached normally for USERSTATEINFO, even though it appears after the
                        // default label.
                        int loginstate = reader.ReadInt32();
                        IReceiver.OnReceiveUserStateInfo(loginstate);
                        break;
                    }
            }
        }


        #region Call in client
        /// <summary>
        /// Writes the LOGIN id and then three strings, each as a 7-bit length prefix followed by
        /// its UTF-8 bytes. For example, a two-character ASCII name becomes one length byte of 2
        /// followed by two bytes.
        /// </summary>
        public byte[] GetByteLogin(String name, String password, String version)
        {
            // Each builder creates its own stream, so separate calls never share or overwrite each
            // other's buffers.
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOGIN);
            writer.Write(name);
            writer.Write(password);
            writer.Write(version);

            // ToArray returns only the bytes written so far, which are then handed to
            // GetByteWrapped.
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());

        }

        /// <summary>
        /// The payload is 12 bytes: a 4-byte id followed by the 8-byte user id.
        /// </summary>
        public byte[] GetByteLogout(Int64 userID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOGOUT);
            writer.Write(userID);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// The payload is just the 4-byte id, and its reply is read by the PORTALKEEPLIVE case
        /// above.
        /// </summary>
        public byte[] GetBytePortalKeepLive()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);

            writer.Write((int)PortalProtocolMethod.PORTALKEEPLIVE);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

      


        public byte[] GetByteRequestRoomList()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            // The request carries only the method id; the reply comes back as ROOMLIST.
            writer.Write((int)PortalProtocolMethod.REQUESTROOMLIST);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Carries no fields beyond the id.
        /// </summary>
        public byte[] GetByteRequestVoteList()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.REQUESTVOTELIST);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// The vote time is sent as a length-prefixed string and not parsed here.
        /// </summary>
        public byte[] GetByteRequestVoteRecordList(String votetime)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.REQUESTVOTERECORDLIST);
            writer.Write(votetime);

            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Field order is id, choice, units, then the Rank string.
        /// </summary>
        public byte[] GetByteVote(int voteID, int choice, int VoteUnits, String Rank)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            // Votes are sent under the VOTE id; the reply comes back as VOTERESULT.
            writer.Write((int)PortalProtocolMethod.VOTE);
            writer.Write(voteID);
            writer.Write(choice);
            writer.Write(VoteUnits);
            writer.Write(Rank);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Here choice is a string rather than the int used by GetByteVote, and it sits between the
        /// two ints.
        /// </summary>
        public byte[] GetByteWCupGuess(int ID, String choice, int VoteUnits)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            // Guesses are sent under the WCUPGUESS id. Its reply, WCUPRESULT, is an int and a string.
            writer.Write((int)PortalProtocolMethod.WCUPGUESS);
            writer.Write(ID);
            writer.Write(choice);
            writer.Write(VoteUnits);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Sends two ints after the id; its reply, read in the BUYITEM case, carries three.
        /// </summary>
        public byte[] GetByteBuyItem(int type, int score)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.BUYITEM);
            writer.Write(type);
            writer.Write(score);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// One int after the id; the USEITEM case reads the item id and error in reply.
        /// </summary>
        public byte[] GetByteUseItem(int id)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.USEITEM);
            writer.Write(id);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// One score int after the id.
        /// </summary>
        public byte[] GetByteChangeBankScore(int score)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.CHANGEBANKSCORE);
            writer.Write(score);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Same layout as GetByteLogin, but under LOGINPORTAL and with a fourth string, the key,
        /// appended after the version.
        /// </summary>
        public byte[] GetByteLoginPortal(String name, String password, String version, String key)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOGINPORTAL);
            writer.Write(name);
            writer.Write(password);
            writer.Write(version);
            writer.Write(key);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Two strings written in the order IDCard, then phone.
        /// </summary>
        public byte[] GetByteMatchUserDetail(String IDCard, String phone)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.MATCHUSERDETAIL);
            writer.Write(IDCard);
            writer.Write(phone);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// One int after the id; the EXCHANGEVSCORE2SCORE case reads the reply.
        /// </summary>
        public byte[] GetByteExchangeVScore2Score(int VScore)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.EXCHANGEVSCORE2SCORE);
            writer.Write(VScore);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Sends the day as a single int after the id.
        /// </summary>
        public byte[] GetByteSignInUp(int day) 
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write ((int)PortalProtocolMethod.SIGNINUP);
            writer.Write (day);
            return SocketCommon.Utils.GetByteWrapped (ms.ToArray ());

        }
        /// <summary>
        /// Two ints after the id: the action state first, then the index.
        /// </summary>
        public  byte[] GetByteMailActReq(int actionState, int index)
        {
            MemoryStream ms = new MemoryStream();
		    BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
		    writer.Write((int)PortalProtocolMethod.MAILACTREQ);
		    writer.Write(actionState);
		    writer.Write(index);
        
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Five strings in a fixed order: ID, token, version, time, key.
        /// </summary>
        public byte[] GetByteLoginThird(string ID, string token, string version, string time, string key)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOGINTHIRD);
            writer.Write(ID);
            writer.Write(token);
            writer.Write(version);
            writer.Write(time);
            writer.Write(key);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// One string followed by two ints; the reply arrives as GETROOMINFOACK.
        /// </summary>
        public byte[] GetByteGetRoomInfoReq(string roomtype, int minbet, int maxbet)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.GETROOMINFOREQ);
            writer.Write(roomtype);
            writer.Write(minbet);
            writer.Write(maxbet);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Writes the Int64 user id before the int head, for 16 bytes of payload in total.
        /// </summary>
        public byte[] GetByteChangeHeadInfor(Int64 userID,int head)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.CHANGEHEADINFOR);
            writer.Write(userID);
            writer.Write(head);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Carries only the 8-byte user id after the method id.
        /// </summary>
        public byte[] GetByteRefreshUserInfo(Int64 userId)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.REFRESHUSERINFO);
            writer.Write(userId);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Carries no fields; the PORTALHEARTBEAT case reads the reply.
        /// </summary>
        public byte[] GetBytePortalHeartbeat()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALHEARTBEAT );
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Carries no fields and is kept separate from PORTALHEARTBEAT by its own id.
        /// </summary>
        public byte[] GetBytePortalHeartbeat3()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALHEARTBEAT3);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }
        /// <summary>
        /// Two ints followed by the start-time string; the BUYHOURMATCHTICKET case reads the reply.
        /// </summary>
        public byte[] GetByteBuyHourMatchTicket(int score, int type, string starttime)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.BUYHOURMATCHTICKET);
            writer.Write(score);
            writer.Write(type);
            writer.Write(starttime);
            return SocketCommon.Utils.GetByteWrapped(ms.ToArray());
        }

        #endregion
    }
}

/*
 * Turns portal messages into byte frames and back, for the server side of a connection. Each
 * GetByte method writes a four-byte PortalProtocolMethod code and then its fields into a
 * MemoryStream through a UTF-8 BinaryWriter. It hands the raw bytes to Utils.GetByteWrapped and
 * returns the result for the caller to send. OnReceive works the other way on incoming payloads:
 * it reads the same leading code, reads that message's fields in a fixed order and calls the
 * matching method on the IPortalServerReceive given to the constructor. Nothing in a frame names
 * or sizes its fields, so field order and types must match the peer's exactly on both sides.
 */
namespace PlatformCommon
{
    using SocketCommon;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Builders and the dispatcher share only the receiver field, so any builder can be called at
    /// any time, from any point in a session.
    /// </summary>
    public class PortalProtocol_Server : IProtocolServer
    {
        /// <summary>
        /// Every decoded request goes to this receiver. It is set once in the constructor and read
        /// only by OnReceive, so the GetByte builders never touch it.
        /// </summary>
        private IPortalServerReceive IReceiver;

        public PortalProtocol_Server(IPortalServerReceive receiver)
        {
            this.IReceiver = receiver;
        }

        /// <summary>
        /// Payload layout is code, tokenID, score, type, then the start time as a length-prefixed
        /// string. The incoming BUYHOURMATCHTICKET case reads score, type and start time, with no
        /// tokenID in its payload.
        /// </summary>
        public byte[] GetByteBuyHourMatchTicket(int tokenID, int score, int type, string starttime)
        {
            MemoryStream output = new MemoryStream();
            // With UTF8, BinaryWriter writes each string as a 7-bit-encoded length followed by its
            // UTF-8 bytes. A start time of "12:00" therefore takes 1 + 5 = 6 bytes, while each int
            // takes four bytes in little-endian order.
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.BUYHOURMATCHTICKET);
            writer.Write(tokenID);
            writer.Write(score);
            writer.Write(type);
            writer.Write(starttime);
            // ToArray copies only the bytes actually written, not the stream's spare capacity.
            // Here that is 4 + 4 + 4 + 4 + the string's bytes; for "12:00" that is 16 + 6 = 22
            // bytes before wrapping.
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The type is written before the score. The incoming BUYITEM case also reads two ints
        /// after the code, type first.
        /// </summary>
        public byte[] GetByteBuyItem(int tokenID, int type, int score)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.BUYITEM);
            writer.Write(tokenID);
            writer.Write(type);
            writer.Write(score);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Eight-byte payload after the code: tokenID, then the signed score as four little-endian
        /// bytes.
        /// </summary>
        public byte[] GetByteChangeBankScore(int tokenID, int score)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.CHANGEBANKSCORE);
            writer.Write(tokenID);
            writer.Write(score);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// userID is a long, so the payload is 4 (code) + 4 (token) + 8 (user) + 4 (head) = 20
        /// bytes. The incoming CHANGEHEADINFOR case reads a long and then an int in the same order,
        /// without the token.
        /// </summary>
        public byte[] GetByteChangeHeadInfor(int tokenID, long userID, int head)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.CHANGEHEADINFOR);
            writer.Write(tokenID);
            writer.Write(userID);
            writer.Write(head);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Carries no tokenID, only the code and errCode. With errCode 7 the payload is 8 bytes:
        /// the method code, then 07 00 00 00.
        /// </summary>
        public byte[] GetByteCommonError(int errCode)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.COMMONERROR);
            writer.Write(errCode);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Same shape as the bank-score message: code, tokenID, then one int amount.
        /// </summary>
        public byte[] GetByteExchangeVScore2Score(int tokenID, int VScore)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.EXCHANGEVSCORE2SCORE);
            writer.Write(tokenID);
            writer.Write(VScore);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// RoomInfo.Write appends the room's own fields after ret, so the reader must decode a
        /// whole RoomInfo here. A null info throws NullReferenceException before anything is
        /// returned.
        /// </summary>
        public byte[] GetByteGetRoomInfoAck(int ret, RoomInfo info)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.GETROOMINFOACK);
            writer.Write(ret);
            info.Write(writer);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The item count comes first so the reader knows how many ItemInfo records to read before
        /// the bank data. An empty list writes 0 and goes straight to the bank. MemberLevel is the
        /// last field, so it is reached only after every item and the bank have been read.
        /// </summary>
        public byte[] GetByteItemAndBankNoti(List<ItemInfo> lstItem, UserBank bank, int MemberLevel)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.ITEMANDBANKNOTI);
            // Count is taken once, before the loop. The list must not change while it is written,
            // or foreach throws InvalidOperationException.
            writer.Write(lstItem.Count);
            foreach (ItemInfo info in lstItem)
            {
                info.Write(writer);
            }
            bank.Write(writer);
            writer.Write(MemberLevel);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Strings and ints alternate: messageType, color string, sizeType, message string. A
        /// reader that skips a string must first read its length prefix, or every later field
        /// shifts.
        /// </summary>
        public byte[] GetByteLampMessage(int messageType, string color, int sizeType, string messageInfo)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LAMPMESSAGE);
            writer.Write(messageType);
            writer.Write(color);
            writer.Write(sizeType);
            writer.Write(messageInfo);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Lobby messages are counted and then written one after another, with no separator between
        /// records. Each record's size is therefore decided by LobbyMessage.Write alone.
        /// </summary>
        public byte[] GetByteLobbyMessage(List<LobbyMessage> messageList)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOBBYMESSAGE);
            writer.Write(messageList.Count);
            foreach (LobbyMessage message in messageList)
            {
                message.Write(writer);
            }
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Every field after the code comes from LoginReturnInfo.Write, so this frame's layout
        /// changes whenever that method does.
        /// </summary>
        public byte[] GetByteLoginResult(LoginReturnInfo returnInfo)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.LOGINRESULT);
            returnInfo.Write(writer);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Six ints including the code, so the payload is a fixed 24 bytes whatever the values.
        /// </summary>
        public byte[] GetByteMailActAck(int ret, int actionState, int index, int score, int vscore)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.MAILACTACK);
            writer.Write(ret);
            writer.Write(actionState);
            writer.Write(index);
            writer.Write(score);
            writer.Write(vscore);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The bool is written as one byte, 1 or 0. Both strings are always written, whichever
        /// applies. A null string makes BinaryWriter.Write throw ArgumentNullException.
        /// </summary>
        public byte[] GetByteMailReturn(bool success, string errorString, string successString)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.MAILRETURN);
            writer.Write(success);
            writer.Write(errorString);
            writer.Write(successString);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Two counts go on the wire: the list's own Count before the items, and the count argument
        /// after them. The second is independent of the list size, so a reader must not take one as
        /// the other.
        /// </summary>
        public byte[] GetByteMainList(List<MailItem> mailList, int count)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.MAINLIST);
            writer.Write(mailList.Count);
            foreach (MailItem item in mailList)
            {
                item.Write(writer);
            }
            writer.Write(count);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// tokenID, then the content string. A long content with more than 127 UTF-8 bytes gets a
        /// two-byte length prefix; 200 bytes, for example, becomes C8 01.
        /// </summary>
        public byte[] GetByteNoticePlayerMessage(int tokenID, string content)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.NOTICEPLAYERMESSAGE);
            writer.Write(tokenID);
            writer.Write(content);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// key is written before version. A reader taking them the other way round would swap the
        /// two values without any error, since both are plain strings.
        /// </summary>
        public byte[] GetBytePortalConnected(string key, string version)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALCONNECTED);
            writer.Write(key);
            writer.Write(version);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// This and the next two keep-alive builders differ only in the method code. Each payload
        /// is 8 bytes: code and tokenID.
        /// </summary>
        public byte[] GetBytePortalHeartbeat(int tokenID)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALHEARTBEAT);
            writer.Write(tokenID);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Same 8-byte layout as PORTALHEARTBEAT, under its own code so the peer can tell the two
        /// apart.
        /// </summary>
        public byte[] GetBytePortalHeartbeat3(int tokenID)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALHEARTBEAT3);
            writer.Write(tokenID);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Shares its code with the incoming PORTALKEEPLIVE case, which carries no fields after the
        /// code.
        /// </summary>
        public byte[] GetBytePortalKeepLive(int tokenID)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALKEEPLIVE);
            writer.Write(tokenID);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Only the code and one string, with no token, so the same bytes can go to every
        /// connection.
        /// </summary>
        public byte[] GetBytePortalMarqueeNoti(string Content)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALMARQUEENOTI);
            writer.Write(Content);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The content string comes before the type int, the reverse of the lamp message, where
        /// ints lead.
        /// </summary>
        public byte[] GetBytePortalScrollTextNotify(string content, int type)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.PORTALSCROLLTEXTNOTIFY);
            writer.Write(content);
            writer.Write(type);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Rooms are written one after another after a count, each in RoomInfo.Write's layout, so
        /// an empty list gives just code plus 0.
        /// </summary>
        public byte[] GetByteRoomList(List<RoomInfo> roomInfoList)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.ROOMLIST);
            writer.Write(roomInfoList.Count);
            foreach (RoomInfo info in roomInfoList)
            {
                info.Write(writer);
            }
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The same layout as GetByteVScoreChangeNotice. Only the method code tells the two lists
        /// apart on the wire.
        /// </summary>
        public byte[] GetByteScoreChangeNotice(List<ScoreChangeNotice> scList)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.SCORECHANGENOTICE);
            writer.Write(scList.Count);
            foreach (ScoreChangeNotice notice in scList)
            {
                notice.Write(writer);
            }
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The key string is the whole payload after the code. An empty key still writes a single
        /// zero length byte.
        /// </summary>
        public byte[] GetByteServerKey(string key)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.SERVERKEY);
            writer.Write(key);
            return Utils.GetByteWrapped(output.ToArray());
        }

        public byte[] GetByteSignInAward(string award)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.SIGNINAWARD);
            writer.Write(award);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Like the mail list, the item count leads and the separate count argument trails the
        /// records.
        /// </summary>
        public byte[] GetByteSignInList(List<SignInItem> signInList, int count)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.SIGNINLIST);
            writer.Write(signInList.Count);
            foreach (SignInItem item in signInList)
            {
                item.Write(writer);
            }
            writer.Write(count);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Fixed 8-byte payload: code and the level as an int.
        /// </summary>
        public byte[] GetByteUpdateVipLevel(int memberLevel)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.UPDATEVIPLEVEL);
            writer.Write(memberLevel);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// userid goes as an eight-byte long before UserInfo's own fields.
        /// </summary>
        public byte[] GetByteUserInfoModifyNoti(long userid, UserInfo info)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.USERINFOMODIFYNOTI);
            writer.Write(userid);
            info.Write(writer);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// tokenID, then the item id. The incoming USEITEM case reads only the id and takes the
        /// token from the connection.
        /// </summary>
        public byte[] GetByteUseItem(int tokenID, int id)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.USEITEM);
            writer.Write(tokenID);
            writer.Write(id);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// One int after the code, so the payload is always 8 bytes.
        /// </summary>
        public byte[] GetByteUserStateInfo(int nChangPwdCount)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.USERSTATEINFO);
            writer.Write(nChangPwdCount);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The server time string comes after all votes, so the reader reaches it only after
        /// decoding every Vote record.
        /// </summary>
        public byte[] GetByteVoteList(List<Vote> voteList, string servertime)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.VOTELIST);
            writer.Write(voteList.Count);
            foreach (Vote vote in voteList)
            {
                vote.Write(writer);
            }
            writer.Write(servertime);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Two lists, each with its own count prefix. Two empty lists give code, 0, 0 for 12 bytes.
        /// </summary>
        public byte[] GetByteVoteRecordList(List<VoteWinner> votewinlist, List<VoteWinner> voterecordlist)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.VOTERECORDLIST);
            writer.Write(votewinlist.Count);
            foreach (VoteWinner winner in votewinlist)
            {
                winner.Write(writer);
            }
            writer.Write(voterecordlist.Count);
            foreach (VoteWinner record in voterecordlist)
            {
                record.Write(writer);
            }
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// The error code and a full Vote record are written even on failure, so vote must not be
        /// null whatever errorCode is.
        /// </summary>
        public byte[] GetByteVoteResult(int errorCode, Vote vote, int VoteUnits)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.VOTERESULT);
            writer.Write(errorCode);
            vote.Write(writer);
            writer.Write(VoteUnits);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Counted list of ScoreChangeNotice records in the same format as the score notice, under
        /// the VScore code.
        /// </summary>
        public byte[] GetByteVScoreChangeNotice(List<ScoreChangeNotice> scList)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.VSCORECHANGENOTICE);
            writer.Write(scList.Count);
            foreach (ScoreChangeNotice notice in scList)
            {
                notice.Write(writer);
            }
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// Code int, then the message string.
        /// </summary>
        public byte[] GetByteWCupResult(int Code, string Msg)
        {
            MemoryStream output = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(output, Encoding.UTF8);
            writer.Write((int)PortalProtocolMethod.WCUPRESULT);
            writer.Write(Code);
            writer.Write(Msg);
            return Utils.GetByteWrapped(output.ToArray());
        }

        /// <summary>
        /// data must start with the four-byte method code. Each case reads exactly its own fields
        /// from a fresh stream at position 0, and any extra trailing bytes are ignored. Too few
        /// bytes make BinaryReader throw EndOfStreamException. Nothing here catches it, so it
        /// reaches the caller, and no receiver method is called for that frame. tokenID always
        /// comes from the caller, never from the payload.
        /// </summary>
        public void OnReceive(int tokenID, byte[] data)
        {
            BinaryReader input = new BinaryReader(new MemoryStream(data));
            // Casting an int to an enum never fails in C#, so any code reaches the switch, and
            // values with no case land in default.
            switch (((PortalProtocolMethod) input.ReadInt32()))
            {
                // Three strings in order: user name, password, MAC. The receiver gets them with
                // the connection's tokenID.
                case PortalProtocolMethod.LOGIN:
                {
                    string UserName = input.ReadString();
                    string Password = input.ReadString();
                    string Mac = input.ReadString();
                    this.IReceiver.OnReceiveLogin(tokenID, UserName, Password, Mac);
                    break;
                }
                // No fields follow the code. The request is forwarded with only the token.
                case PortalProtocolMethod.REQUESTVOTELIST:
                    this.IReceiver.OnReceiveRequestVoteList(tokenID);
                    break;

                case PortalProtocolMethod.REQUESTVOTERECORDLIST:
                {
                    string startDate = input.ReadString();
                    this.IReceiver.OnReceiveRequestVoteRecordList(tokenID, startDate);
                    break;
                }
                // Fields are read as Code, VoteType, VoteUnits, then the agent string. The client
                // must write them in this order, since the three ints cannot be told apart.
                case PortalProtocolMethod.VOTE:
                {
                    int Code = input.ReadInt32();
                    int VoteType = input.ReadInt32();
                    int VoteUnits = input.ReadInt32();
                    string agent = input.ReadString();
                    this.IReceiver.OnReceiveVote(tokenID, Code, VoteType, VoteUnits, agent);
                    break;
                }
                // int index, guess string, int count: strings between ints mean a wrong order
                // corrupts every field after it.
                case PortalProtocolMethod.WCUPGUESS:
                {
                    int nidx = input.ReadInt32();
                    string strGuess = input.ReadString();
                    int nNum = input.ReadInt32();
                    this.IReceiver.OnReceiveWCupGuess(tokenID, nidx, strGuess, nNum);
                    break;
                }
                // The user id comes from the payload as an eight-byte long and the connection from
                // tokenID, so both reach the receiver.
                case PortalProtocolMethod.LOGOUT:
                {
                    long userID = input.ReadInt64();
                    this.IReceiver.OnReceiveLogout(tokenID, userID);
                    break;
                }
                case PortalProtocolMethod.PORTALKEEPLIVE:
                    this.IReceiver.OnReceivePortalKeepLive(tokenID);
                    break;

                case PortalProtocolMethod.REQUESTROOMLIST:
                    this.IReceiver.OnReceiveRequestRoomList(tokenID);
                    break;

                // Reads two ints, type then num. This matches the two ints that GetByteBuyItem
                // writes after its token, with the second arriving here as num.
                case PortalProtocolMethod.BUYITEM:
                {
                    int type = input.ReadInt32();
                    int num = input.ReadInt32();
                    this.IReceiver.OnReceiveBuyItem(tokenID, type, num);
                    break;
                }
                case PortalProtocolMethod.USEITEM:
                {
                    int id = input.ReadInt32();
                    this.IReceiver.OnReceiveUseItem(tokenID, id);
                    break;
                }
                case PortalProtocolMethod.CHANGEBANKSCORE:
                {
                    int score = input.ReadInt32();
                    this.IReceiver.OnReceiveChangeBankScore(tokenID, score);
                    break;
                }
                // Four strings: user name, password, MAC and key. LOGINTHIRD below adds a fifth,
                // version.
                case PortalProtocolMethod.LOGINPORTAL:
                {
                    string userName = input.ReadString();
                    string passWord = input.ReadString();
                    string mac = input.ReadString();
                    string key = input.ReadString();
                    this.IReceiver.OnReceiveLoginPortal(tokenID, userName, passWord, mac, key);
                    break;
                }
                case PortalProtocolMethod.SIGNINUP:
                {
                    int flag = input.ReadInt32();
                    this.IReceiver.OnReceiveSignInUp(tokenID, flag);
                    break;
                }
                // The user id is read as a string here, but as a long in LOGOUT and
                // REFRESHUSERINFO.
                case PortalProtocolMethod.MATCHUSERDETAIL:
                {
                    string userid = input.ReadString();
                    string key = input.ReadString();
                    this.IReceiver.OnReceiveMatchUserDetail(tokenID, userid, key);
                    break;
                }
                case PortalProtocolMethod.EXCHANGEVSCORE2SCORE:
                {
                    int vscore = input.ReadInt32();
                    this.IReceiver.OnReceiveExchangeVScore2Score(tokenID, vscore);
                    break;
                }
                case PortalProtocolMethod.MAILACTREQ:
                {
                    int index = input.ReadInt32();
                    int action = input.ReadInt32();
                    this.IReceiver.OnReceiveMailActReq(tokenID, index, action);
                    break;
                }
                // Same four strings as LOGINPORTAL, then a version string. A client that leaves
                // out the version makes the fifth ReadString throw at end of stream.
                case PortalProtocolMethod.LOGINTHIRD:
                {
                    string userName = input.ReadString();
                    string passWord = input.ReadString();
                    string mac = input.ReadString();
                    string key = input.ReadString();
                    string version = input.ReadString();
                    this.IReceiver.OnReceiveLoginThird(tokenID, userName, passWord, mac, key, version);
                    break;
                }
                // Reads the site id as a string, then room level and room id as ints.
                case PortalProtocolMethod.GETROOMINFOREQ:
                {
                    string siteID = input.ReadString();
                    int roomLevel = input.ReadInt32();
                    int roomID = input.ReadInt32();
                    this.IReceiver.OnReceiveGetRoomInfoReq(tokenID, siteID, roomLevel, roomID);
                    break;
                }
                // Reads the long uid before the int head: 12 bytes after the code.
                case PortalProtocolMethod.CHANGEHEADINFOR:
                {
                    long uid = input.ReadInt64();
                    int head = input.ReadInt32();
                    this.IReceiver.OnReceiveChangeHeadInfor(tokenID, uid, head);
                    break;
                }
                // Incoming heartbeat with no fields. PORTALHEARTBEAT3 below is handled the same
                // way under a separate receiver method.
                case PortalProtocolMethod.PORTALHEARTBEAT:
                    this.IReceiver.OnReceivePortalHeartbeat(tokenID);
                    break;

                case PortalProtocolMethod.PORTALHEARTBEAT3:
                    this.IReceiver.OnReceivePortalHeartbeat3(tokenID);
                    break;

                case PortalProtocolMethod.REFRESHUSERINFO:
                {
                    long userID = input.ReadInt64();
                    this.IReceiver.OnReceiveRefreshUserInfo(tokenID, userID);
                    break;
                }
                // Reads score, type and start time with no token in the payload, unlike the
                // outgoing frame built by GetByteBuyHourMatchTicket.
                case PortalProtocolMethod.BUYHOURMATCHTICKET:
                {
                    int matchScore = input.ReadInt32();
                    int type = input.ReadInt32();
                    string starttime = input.ReadString();
                    this.IReceiver.OnReceiveBuyHourMatchTicket(tokenID, matchScore, type, starttime);
                    break;
                }
                // Unknown codes pass the original array, still holding its leading four-byte code,
                // so a handler parsing it must skip those bytes first.
                default:
                    this.IReceiver.OnReceiveData(tokenID, data);
                    break;
            }
        }
    }
}

/*
 * Builds the byte messages that this server half of the common protocol sends, one method per
 * message kind. Each method writes into a fresh in-memory stream through a BinaryWriter: first the
 * message's method id as a 4-byte int, then its fields in a fixed order. The finished bytes are
 * passed to Utils.GetByteWrapped, and its result is returned. The methods share no state and can
 * be called in any order. The receiver must read the fields in exactly the order they are written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using SocketCommon;

namespace PlatformCommon
{
    partial class ServerCommonProtocolProtocol_Server : IProtocolServer
    {
        /// <summary>
        /// Room list notification: method id, then a 4-byte room count, then each RoomInfo in list
        /// order using that type's own Write layout.
        /// </summary>
        public byte[] GetByteNotiRoomList(List<RoomInfo> lstRoom)
        {
            MemoryStream ms = new MemoryStream();
            // UTF-8 sets how the string fields are encoded; Write(string) puts a 7-bit-encoded
            // length prefix before the bytes.
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.NOTIROOMLIST);
            // The reader uses the count to know how many RoomInfo records follow; an empty list
            // sends a count of 0 and no records.
            bw.Write(lstRoom.Count);
            foreach(RoomInfo info in lstRoom)
            {
                info.Write(bw);
            }
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Kick-off notification: a 4-byte method id and two 8-byte longs, so the body is 20 bytes
        /// before wrapping.
        /// </summary>
        public byte[] GetByteNotifyKickOff(long userid, long sessionid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.NOTIFYKICKOFF);
            bw.Write(userid);
            bw.Write(sessionid);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Vote acknowledgement: user and session ids, error code, the Vote record written by
        /// Vote.Write, then the vote units last.
        /// </summary>
        public byte[] GetByteAddVoteRecordAck(long userid, long sessionid, int errCode, Vote VoteValue, int voteunits)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.ADDVOTERECORDACK);
            bw.Write(userid);
            bw.Write(sessionid);
            bw.Write(errCode);
            VoteValue.Write(bw);
            bw.Write(voteunits);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Lobby message notification, laid out as a count prefix followed by each LobbyMessage's
        /// own Write output.
        /// </summary>
        public byte[] GetByteLobbyMessageNoti(List<LobbyMessage> lstLobbyMessage)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.LOBBYMESSAGENOTI);
            bw.Write(lstLobbyMessage.Count);
            foreach (LobbyMessage message in lstLobbyMessage)
            {
                message.Write(bw);
            }
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Vote list notification, with the same count-then-records layout as the room list.
        /// </summary>
        public byte[] GetByteVoteListNoti(List<Vote> lstVote)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.VOTELISTNOTI);
            bw.Write(lstVote.Count);
            foreach (Vote vote in lstVote)
            {
                vote.Write(bw);
            }
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Room login acknowledgement: the error code comes first, then the User record, then the
        /// 8-byte session id.
        /// </summary>
        public byte[] GetByteLoginRoomAck(int nErrorCode, User info, long sessionid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.LOGINROOMACK);
            bw.Write(nErrorCode);
            info.Write(bw);
            bw.Write(sessionid);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Notice message: a token id, then two length-prefixed strings, type before content.
        /// </summary>
        public byte[] GetByteNoticeMessageNoti(int tokenID, string type, string content)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.NOTICEMESSAGENOTI);
            bw.Write(tokenID);
            bw.Write(type);
            bw.Write(content);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// User info update: user id, the User record, action, session id, then the two score
        /// deltas as 4-byte ints in that order.
        /// </summary>
        public byte[] GetByteUpdateUserInfoNoti(long userid, User info, int action, long sessionid, int scorechanged, int vscorechanged)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.UPDATEUSERINFONOTI);
            bw.Write(userid);
            info.Write(bw);
            bw.Write(action);
            bw.Write(sessionid);
            bw.Write(scorechanged);
            bw.Write(vscorechanged);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Reply to a room info request: the result code, the RoomInfo record, then the session id.
        /// </summary>
        public byte[] GetByteServerGetRoomInfoAck(int ret, RoomInfo info, long sessionid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.SERVERGETROOMINFOACK);
            bw.Write(ret);
            info.Write(bw);
            bw.Write(sessionid);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Marquee text: only the method id and one string, so "hi" gives 4 + 1 length byte + 2 = 7
        /// body bytes.
        /// </summary>
        public byte[] GetByteMarqueeNoti(string Content)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.MARQUEENOTI);
            bw.Write(Content);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Carries only the method id and the 8-byte user id.
        /// </summary>
        public byte[] GetByteGetUserScoreFromDB(long userid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GETUSERSCOREFROMDB);
            bw.Write(userid);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Scroll text: the string comes before the 4-byte platform value, so the reader has to
        /// read the length-prefixed string first.
        /// </summary>
        public byte[] GetByteScrollTextNotify(string content, int platform)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.SCROLLTEXTNOTIFY);
            bw.Write(content);
            bw.Write(platform);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Login return info: the RoomInfo record is written first, ahead of the result, session id
        /// and user id.
        /// </summary>
        public byte[] GetByteSetLoginReturnInfo(RoomInfo DisconnectRoomInfo, int Result, long sessionid, long userid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.SETLOGINRETURNINFO);
            DisconnectRoomInfo.Write(bw);
            bw.Write(Result);
            bw.Write(sessionid);
            bw.Write(userid);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        /// <summary>
        /// Red reward notification: token id, user id, type, then score, all fixed-size, so the
        /// body is 4 + 4 + 8 + 4 + 4 = 24 bytes.
        /// </summary>
        public byte[] GetByteRedRewardNotify(int tokenID, long userid, int type, int score)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.REDREWARDNOTIFY);
            bw.Write(tokenID);
            bw.Write(userid);
            bw.Write(type);
            bw.Write(score);
            return Utils.GetByteWrapped(ms.ToArray());
        }
    }
}

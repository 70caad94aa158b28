/*
 * Builds request messages as byte arrays, one method per message kind. Each method uses its own
 * MemoryStream and a UTF-8 BinaryWriter, so calls share no state. Every message starts with the
 * int code from ServerCommonProtocolProtocolMethod, then writes the arguments in a fixed order,
 * and passes the bytes to Utils.GetByteWrapped. The receiver must read the fields in exactly this
 * order, because nothing on the wire marks where one field ends and the next begins.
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
        /// The layout is code (4 bytes), url, tableid (4 bytes) and gmuserid (8 bytes). For url
        /// "a", the string takes a 1-byte length prefix plus 1 byte, so the payload is 4+2+4+8 = 18
        /// bytes before wrapping.
        /// </summary>
        public byte[] GetByteGMDismissTableReq(string url, int tableid, long gmuserid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            // The method code comes first so the reader can tell which layout follows.
            bw.Write((int)ServerCommonProtocolProtocolMethod.GMDISMISSTABLEREQ);
            // BinaryWriter writes a string as a 7-bit-encoded byte length followed by its UTF-8
            // bytes, and throws on a null string.
            bw.Write(url);
            bw.Write(tableid);
            bw.Write(gmuserid);
			// ToArray returns only the bytes written so far, not the stream's spare capacity.
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMCloseRoomReq(long gmuserid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMCLOSEROOMREQ);
            bw.Write(gmuserid);
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMUpdateAssignPeriodReq(string url, List<TimePeriod> lstTime, int GMTokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMUPDATEASSIGNPERIODREQ);
            bw.Write(url);
            // The count goes ahead of the elements so the reader knows how many TimePeriod records
            // to read. An empty list writes only 0, and a null list throws here.
            bw.Write(lstTime.Count);
            foreach(TimePeriod info in lstTime)
            {
                // Each TimePeriod writes its own fields into the same writer, so its layout is
                // part of this message.
                info.Write(bw);
            }
            // The token follows the list, so a reader must consume every period before it can
            // reach the token.
            bw.Write(GMTokenID);
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMGetAssignPeriodReq(string url, int GMTokenID)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMGETASSIGNPERIODREQ);
            bw.Write(url);
            bw.Write(GMTokenID);
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMTempNoti(string tempNoti, string url)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMTEMPNOTI);
            // Here the text comes before url, the reverse of the order in the messages where url
            // directly follows the code.
            bw.Write(tempNoti);
            bw.Write(url);
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMCircleNotiModifyNoti(List<CircleNotice> lstCircle, string url)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMCIRCLENOTIMODIFYNOTI);
            bw.Write(lstCircle.Count);
            foreach(CircleNotice noti in lstCircle)
            {
                noti.Write(bw);
            }
            // url is written last, after all the notices.
            bw.Write(url);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMTopNoti(string TopNoti)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMTOPNOTI);
            bw.Write(TopNoti);
			return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMGetRoomDetailReq(string url)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMGETROOMDETAILREQ);
            bw.Write(url);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGetNoticeReq()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            // The payload is just the 4-byte code.
            bw.Write((int)ServerCommonProtocolProtocolMethod.GETNOTICEREQ);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMBanUserTalkReq(long gmuserid, long userid, int reason)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMBANUSERTALKREQ);
            bw.Write(gmuserid);
            bw.Write(userid);
            // The payload is 4+8+8+4 = 24 bytes. GMBanUserLoginReq uses the same layout and
            // differs only in its code.
            bw.Write(reason);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMBanUserLoginReq(long gmuserid, long userid, int reason)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMBANUSERLOGINREQ);
            bw.Write(gmuserid);
            bw.Write(userid);
            bw.Write(reason);
            return Utils.GetByteWrapped(ms.ToArray());
        }

        public byte[] GetByteGMKickPlayerFromRoomReq(long userid, bool kickoutroom, bool notify, long gmuserid)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms, Encoding.UTF8);

            bw.Write((int)ServerCommonProtocolProtocolMethod.GMKICKPLAYERFROMROOMREQ);
            bw.Write(userid);
            // Each bool is written as one byte, 0 or 1. In this message gmuserid is written last.
            bw.Write(kickoutroom);
            bw.Write(notify);
            bw.Write(gmuserid);
			return Utils.GetByteWrapped(ms.ToArray());
        }
    }
}

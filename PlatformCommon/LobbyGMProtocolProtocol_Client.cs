/*
 * Turns lobby GM client traffic into bytes and back again. Each outgoing request is built by its
 * own GetByte method. It writes an Int32 method code from LobbyGMProtocolProtocolMethod, then the
 * arguments in a fixed order, and passes the buffer to SocketCommon.Utils.GetByteWrapped.
 * OnReceive does the reverse for server replies and notifications. It reads the leading code,
 * reads the fields in the same order the server-side writer emitted them, and hands the decoded
 * values to the matching callback on the ILobbyGMProtocolClientReceive given at construction. The
 * two ends only agree if every field is read in exactly the order it was written.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using SocketCommon;
using PlatformCommon;
namespace PlatformCommon
{
  /// <summary>
  /// Client side of the GM protocol. It holds no state beyond the receiver, so one instance can
  /// build any number of requests.
  /// </summary>
  public class LobbyGMProtocolProtocol_Client:IProtocolClient
  {
    /// <summary>
    /// Set once by the constructor and used for every decoded message. Every branch of OnReceive,
    /// including the default branch, calls through it.
    /// </summary>
    private ILobbyGMProtocolClientReceive IReceiver = null;
    public LobbyGMProtocolProtocol_Client(ILobbyGMProtocolClientReceive receiver)
    {
      IReceiver = receiver;
    }
    /// <summary>
    /// Decodes one message whose payload starts with the method code. Each case consumes only the
    /// fields for that code and dispatches them. If the payload is shorter than the fields a case
    /// expects, BinaryReader throws EndOfStreamException and no callback runs for that message.
    /// </summary>
    public void OnReceive(byte[] data)
    {
      System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // Casting an int to an enum never fails in C#. A code with no case below still gets here and
      // falls through to the default branch.
      LobbyGMProtocolProtocolMethod t = (LobbyGMProtocolProtocolMethod)br.ReadInt32();
      switch (t)
      {
        case LobbyGMProtocolProtocolMethod.LOGINGMACK:
          {
            //登陆GM系统返回  
            int ret = 0;
            UserInfo info = new UserInfo();
            // The result code comes before the UserInfo body. Swapping these two reads would
            // misparse every field that follows.
            ret = br.ReadInt32();
            info.Read(br);
            IReceiver.OnReceiveLoginGMAck(ret, info);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETROOMLISTACK:
          {
            List<RoomInfo> lstRoom = new List<RoomInfo>();
            // Lists are sent as an Int32 count followed by that many elements. A count of 0 yields
            // an empty list, and a negative count also skips the loop and gives an empty list.
            int lstRoomLen = br.ReadInt32();
            for (int lstRoomIdx = 0; lstRoomIdx < lstRoomLen; lstRoomIdx++)
            {
              RoomInfo v=new RoomInfo();
              v.Read(br);
              lstRoom.Add(v);
            }
            int ret = 0;
            // Unlike login, this reply puts the result code after the room list. It is read only
            // once every RoomInfo has been consumed.
            ret = br.ReadInt32();
            IReceiver.OnReceiveGetRoomListAck(lstRoom, ret);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETVOTELISTACK:
          {
            List<Vote> lstVote = new List<Vote>();
            int lstVoteLen = br.ReadInt32();
            for (int lstVoteIdx = 0; lstVoteIdx < lstVoteLen; lstVoteIdx++)
            {
              Vote v=new Vote();
              v.Read(br);
              lstVote.Add(v);
            }
            IReceiver.OnReceiveGetVoteListAck(lstVote);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETLOBBYMESSAGEACK:
          {
            List<LobbyMessage> lstMsg = new List<LobbyMessage>();
            int lstMsgLen = br.ReadInt32();
            for (int lstMsgIdx = 0; lstMsgIdx < lstMsgLen; lstMsgIdx++)
            {
              LobbyMessage v=new LobbyMessage();
              v.Read(br);
              lstMsg.Add(v);
            }
            IReceiver.OnReceiveGetLobbyMessageAck(lstMsg);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.SEARCHACK:
          {
            //搜索用户返回
            Int64 userid;
            string name;
            // The search reply is an 8-byte user id followed by a length-prefixed UTF-8 name
            // string.
            userid = br.ReadInt64();
            name = br.ReadString();
            IReceiver.OnReceiveSearchAck(userid, name);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETGMEVENTLISTACK:
          {
            //GM系统返回GMEvent列表  
            List<GMEvent> lstEvent = new List<GMEvent>();
            int lstEventLen = br.ReadInt32();
            for (int lstEventIdx = 0; lstEventIdx < lstEventLen; lstEventIdx++)
            {
              GMEvent v=new GMEvent();
              v.Read(br);
              lstEvent.Add(v);
            }
            IReceiver.OnReceiveGetGMEventListAck(lstEvent);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GMCALLGMEVENTNOTI:
          {
            //有GMEvent需要处理
            GMEvent gmEvent = new GMEvent();
            // A notification is not a reply to any request here. The server can push it at any
            // time, carrying a single GMEvent.
            gmEvent.Read(br);
            IReceiver.OnReceiveGMCallGMEventNoti(gmEvent);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETNOTICEACK:
          {
            //获得公告信息
            string RoomUrl;
            // The room URL comes first and is followed by the Notice body.
            RoomUrl = br.ReadString();
            Notice Notice = new Notice();
            Notice.Read(br);
            IReceiver.OnReceiveGetNoticeAck(RoomUrl, Notice);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETROOMDETAILACK:
          {
            //获得房间详情
            string url;
            // The room detail reply is laid out as the URL, then a TableInfo list, then a UserInfo
            // list, each list prefixed by its own Int32 count.
            url = br.ReadString();
            List<TableInfo> lsTable = new List<TableInfo>();
            int lsTableLen = br.ReadInt32();
            for (int lsTableIdx = 0; lsTableIdx < lsTableLen; lsTableIdx++)
            {
              TableInfo v=new TableInfo();
              v.Read(br);
              lsTable.Add(v);
            }
            List<UserInfo> lstUser = new List<UserInfo>();
            int lstUserLen = br.ReadInt32();
            for (int lstUserIdx = 0; lstUserIdx < lstUserLen; lstUserIdx++)
            {
              UserInfo v=new UserInfo();
              v.Read(br);
              lstUser.Add(v);
            }
            IReceiver.OnReceiveGetRoomDetailAck(url, lsTable, lstUser);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETASSIGNPERIODACK:
          {
            //获得保留比赛时间
            string url;
            // The URL is followed by the counted TimePeriod list, the same layout
            // GetByteUpdateAssignPeriodReq writes in the other direction.
            url = br.ReadString();
            List<TimePeriod> lstPeriod = new List<TimePeriod>();
            int lstPeriodLen = br.ReadInt32();
            for (int lstPeriodIdx = 0; lstPeriodIdx < lstPeriodLen; lstPeriodIdx++)
            {
              TimePeriod v=new TimePeriod();
              v.Read(br);
              lstPeriod.Add(v);
            }
            IReceiver.OnReceiveGetAssignPeriodAck(url, lstPeriod);
            break;
          }
        
        default:
          // Unrecognised codes are not dropped. The whole original buffer, method code included,
          // is passed on so the receiver can handle it itself.
          IReceiver.OnReceiveData(data);
          break;
      }
    }
    
    
    
    /// <summary>
    /// Each string is written as a 7-bit-encoded length followed by its UTF-8 bytes, so "ab" takes
    /// 3 bytes. A null username or password makes BinaryWriter throw ArgumentNullException before
    /// anything is returned.
    /// </summary>
    public byte[] GetByteLoginGMReq(string username, string password)
    {
//登陆GM系统 
      MemoryStream mem = new MemoryStream();
      // The UTF-8 encoding here must match the reader's encoding on the server, which is UTF-8
      // because that is BinaryReader's default.
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.LOGINGMREQ);
      bw.Write(username);
      bw.Write(password);
      // Only the bytes written so far are wrapped. The result of GetByteWrapped is what goes onto
      // the socket.
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// This request has no arguments, so the payload is just the 4-byte method code.
    /// </summary>
    public byte[] GetByteGetRoomListReq()
    {
//查询房间列表 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETROOMLISTREQ);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetVoteListReq(bool update)
    {
//请求获取投票列表 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETVOTELISTREQ);
      // A bool takes one byte on the wire, 1 for true and 0 for false.
      bw.Write(update);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetLobbyMessageReq(bool update)
    {
//请求大厅消息列表 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETLOBBYMESSAGEREQ);
      bw.Write(update);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Fields go in the order gmuserid, userid, reason. The payload is 4 + 8 + 8 + 4 = 24 bytes
    /// before wrapping.
    /// </summary>
    public byte[] GetByteBanUserLoginReq(Int64 gmuserid, Int64 userid, int reason)
    {
//封用户登陆 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.BANUSERLOGINREQ);
      bw.Write(gmuserid);
      bw.Write(userid);
      bw.Write(reason);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteBanUserTalkReq(Int64 gmuserid, Int64 userid, int reason)
    {
//封用户发言 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.BANUSERTALKREQ);
      bw.Write(gmuserid);
      bw.Write(userid);
      bw.Write(reason);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// This is the same layout as the ban requests without the reason field, 4 + 8 + 8 = 20 bytes.
    /// </summary>
    public byte[] GetByteFreeUser(Int64 gmuserid, Int64 userid)
    {
//解除用户封号  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.FREEUSER);
      bw.Write(gmuserid);
      bw.Write(userid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteSearchReq(Int64 userid)
    {
//搜索用户
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.SEARCHREQ);
      bw.Write(userid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The target user id comes before the GM id here, which is the reverse of the ban and free
    /// requests. The server reads them in this same order.
    /// </summary>
    public byte[] GetByteKickOffUser(Int64 userid, Int64 gmiuseid)
    {
//踢用户下线
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.KICKOFFUSER);
      bw.Write(userid);
      bw.Write(gmiuseid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The count is written before the elements so the reader knows how many Vote bodies follow. A
    /// null list throws NullReferenceException on Count.
    /// </summary>
    public byte[] GetByteUpdateVoteList(List<Vote> lstVote)
    {
//修改投票内容  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.UPDATEVOTELIST);
      bw.Write(lstVote.Count);
      foreach(Vote msg in lstVote)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Payload is the code plus a 4-byte vote id, 8 bytes in total.
    /// </summary>
    public byte[] GetByteCalcVote(int voteid)
    {
//计算投票

      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.CALCVOTE);
      bw.Write(voteid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteCreateVote()
    {
//请求发起一个投票  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.CREATEVOTE);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetGMEventListReq()
    {
//请求GM系统返回GMEvent列表  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETGMEVENTLISTREQ);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The 8-byte GM id comes first, then the 4-byte event id.
    /// </summary>
    public byte[] GetByteHandleGMEvent(Int64 gmuserid, int gmeventid)
    {
//GM系统处理GMEvent 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.HANDLEGMEVENT);
      bw.Write(gmuserid);
      bw.Write(gmeventid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// This uses the same counted-list layout as GetByteUpdateVoteList, but with LobbyMessage
    /// elements.
    /// </summary>
    public byte[] GetByteUpdateLobbyMessageList(List<LobbyMessage> lobbyMessageList)
    {
//修改大厅信息  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.UPDATELOBBYMESSAGELIST);
      bw.Write(lobbyMessageList.Count);
      foreach(LobbyMessage msg in lobbyMessageList)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteCreateLobbyMessage()
    {
//请求发不一个大厅信息
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.CREATELOBBYMESSAGE);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Layout is the user id, two one-byte flags, then the GM id. For example, any arguments give 4
    /// + 8 + 1 + 1 + 8 = 22 bytes before wrapping.
    /// </summary>
    public byte[] GetByteKickPlayerFromRoomReq(Int64 userid, bool kickoutroom, bool notify, Int64 gmuserid)
    {
//踢玩家出房间  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.KICKPLAYERFROMROOMREQ);
      bw.Write(userid);
      bw.Write(kickoutroom);
      bw.Write(notify);
      bw.Write(gmuserid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetNoticeReq(string RoomUrl)
    {
//获得公告信息  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETNOTICEREQ);
      bw.Write(RoomUrl);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetRoomDetailReq(string url)
    {
//获得房间详情  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETROOMDETAILREQ);
      bw.Write(url);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The notice text is written before the URL. The server's TOPNOTI case reads them in that
    /// order.
    /// </summary>
    public byte[] GetByteTopNoti(string TopNoti, string url)
    {
//设置置顶公告  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.TOPNOTI);
      bw.Write(TopNoti);
      bw.Write(url);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Here the counted CircleNotice list comes before the URL. This differs from
    /// GetByteUpdateAssignPeriodReq, where the URL leads.
    /// </summary>
    public byte[] GetByteCircleNotiModifyNoti(List<CircleNotice> lstCircle, string url)
    {
//设置循环公告  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.CIRCLENOTIMODIFYNOTI);
      bw.Write(lstCircle.Count);
      foreach(CircleNotice msg in lstCircle)
      {
        msg.Write(bw);
      }
      bw.Write(url);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteTempNoti(string tempNoti, string url)
    {
//设置临时公告  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.TEMPNOTI);
      bw.Write(tempNoti);
      bw.Write(url);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetAssignPeriodReq(string url)
    {
//获得保留比赛时间 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETASSIGNPERIODREQ);
      bw.Write(url);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The URL leads and the counted TimePeriod list follows. The server's UPDATEASSIGNPERIODREQ
    /// case reads them in that order.
    /// </summary>
    public byte[] GetByteUpdateAssignPeriodReq(string url, List<TimePeriod> lstTime)
    {
//修改房间可预约时间  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.UPDATEASSIGNPERIODREQ);
      bw.Write(url);
      bw.Write(lstTime.Count);
      foreach(TimePeriod msg in lstTime)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The URL string is followed by the 8-byte GM id.
    /// </summary>
    public byte[] GetByteCloseRoomReq(string url, Int64 gmuserid)
    {
//GM关闭房间 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.CLOSEROOMREQ);
      bw.Write(url);
      bw.Write(gmuserid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Layout is the URL, a 4-byte table id, then the 8-byte GM id.
    /// </summary>
    public byte[] GetByteDismissTableReq(string url, int tableid, Int64 gmuserid)
    {
//GM解散桌子 
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.DISMISSTABLEREQ);
      bw.Write(url);
      bw.Write(tableid);
      bw.Write(gmuserid);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
  }
}

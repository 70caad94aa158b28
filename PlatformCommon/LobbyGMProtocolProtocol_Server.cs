/*
 * Server-side counterpart of the client codec for the same GM protocol. OnReceive takes a
 * connection token and a payload, reads the leading Int32 method code, and decodes the fields in
 * the order the client's GetByte methods wrote them. It then forwards them, together with the
 * token, to ILobbyGMProtocolServerReceive. The GetByte methods build the replies and notifications
 * that the client's OnReceive decodes. Each one writes the method code, then its fields, then
 * wraps the buffer with SocketCommon.Utils.GetByteWrapped.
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
  /// Server side of the GM protocol. Apart from the receiver it keeps no per-connection state;
  /// tokenID is only passed through to the callbacks.
  /// </summary>
  public class LobbyGMProtocolProtocol_Server:IProtocolServer
  {
    /// <summary>
    /// Assigned by the constructor. Every decoded request, and every unknown one, is dispatched to
    /// it.
    /// </summary>
    private ILobbyGMProtocolServerReceive IReceiver = null;
    public LobbyGMProtocolProtocol_Server(ILobbyGMProtocolServerReceive receiver)
    {
      IReceiver = receiver;
    }
    /// <summary>
    /// tokenID is not read from the payload. It is handed through untouched so the receiver can
    /// tell which connection sent the request.
    /// </summary>
    public void OnReceive(int tokenID, byte[] data)
    {
      System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(data));
      // Any int converts to the enum, so unknown codes land in the default branch rather than
      // failing here.
      LobbyGMProtocolProtocolMethod t = (LobbyGMProtocolProtocolMethod)br.ReadInt32();
      switch (t)
      {
        case LobbyGMProtocolProtocolMethod.LOGINGMREQ:
          {
            //登陆GM系统
            string username;
            string password;
            username = br.ReadString();
            // Both strings are length-prefixed UTF-8, matching the reader's default encoding. The
            // username must be read first.
            password = br.ReadString();
            IReceiver.OnReceiveLoginGMReq(tokenID, username, password);
            break;
          }
        
        // Requests without arguments consume nothing past the code, and only the token is
        // forwarded.
        case LobbyGMProtocolProtocolMethod.GETROOMLISTREQ:
          {
            //请求房间列表
            IReceiver.OnReceiveGetRoomListReq(tokenID);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.KICKOFFUSER:
          {
            //踢用户下线
            Int64 userid;
            Int64 gmiuseid;
            // The target user id is read before the GM id, the reverse of the ban cases below.
            userid = br.ReadInt64();
            gmiuseid = br.ReadInt64();
            IReceiver.OnReceiveKickOffUser(tokenID, userid, gmiuseid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.CALCVOTE:
          {
            //计算投票
            int voteid;
            voteid = br.ReadInt32();
            IReceiver.OnReceiveCalcVote(tokenID, voteid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.CREATEVOTE:
          {
            //请求发起一个投票
            IReceiver.OnReceiveCreateVote(tokenID);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.HANDLEGMEVENT:
          {
            //GM系统处理GMEvent
            Int64 gmuserid;
            int gmeventid;
            gmuserid = br.ReadInt64();
            gmeventid = br.ReadInt32();
            IReceiver.OnReceiveHandleGMEvent(tokenID, gmuserid, gmeventid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETNOTICEREQ:
          {
            //获得公告信息
            string RoomUrl;
            RoomUrl = br.ReadString();
            IReceiver.OnReceiveGetNoticeReq(tokenID, RoomUrl);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETVOTELISTREQ:
          {
            //请求获取投票列表
            bool update;
            // ReadBoolean reads one byte and treats any non-zero value as true.
            update = br.ReadBoolean();
            IReceiver.OnReceiveGetVoteListReq(tokenID, update);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETLOBBYMESSAGEREQ:
          {
            //请求大厅消息列表
            bool update;
            update = br.ReadBoolean();
            IReceiver.OnReceiveGetLobbyMessageReq(tokenID, update);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.BANUSERLOGINREQ:
          {
            //封用户登陆
            Int64 gmuserid;
            Int64 userid;
            int reason;
            // Reads the GM id, the target id and the reason in sequence, 20 bytes after the code.
            gmuserid = br.ReadInt64();
            userid = br.ReadInt64();
            reason = br.ReadInt32();
            IReceiver.OnReceiveBanUserLoginReq(tokenID, gmuserid, userid, reason);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.BANUSERTALKREQ:
          {
            //封用户发言
            Int64 gmuserid;
            Int64 userid;
            int reason;
            gmuserid = br.ReadInt64();
            userid = br.ReadInt64();
            reason = br.ReadInt32();
            IReceiver.OnReceiveBanUserTalkReq(tokenID, gmuserid, userid, reason);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.FREEUSER:
          {
            //解除用户封号 
            Int64 gmuserid;
            Int64 userid;
            gmuserid = br.ReadInt64();
            userid = br.ReadInt64();
            IReceiver.OnReceiveFreeUser(tokenID, gmuserid, userid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.SEARCHREQ:
          {
            //搜索用户
            Int64 userid;
            userid = br.ReadInt64();
            IReceiver.OnReceiveSearchReq(tokenID, userid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.UPDATEVOTELIST:
          {
            //修改投票内容 
            List<Vote> lstVote = new List<Vote>();
            // The Int32 count sets how many Vote bodies follow. Zero or a negative value gives an
            // empty list, and a count larger than the data provides ends in EndOfStreamException.
            int lstVoteLen = br.ReadInt32();
            for (int lstVoteIdx = 0; lstVoteIdx < lstVoteLen; lstVoteIdx++)
            {
              Vote v=new Vote();
              v.Read(br);
              lstVote.Add(v);
            }
            IReceiver.OnReceiveUpdateVoteList(tokenID, lstVote);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETGMEVENTLISTREQ:
          {
            //请求GM系统返回GMEvent列表 
            IReceiver.OnReceiveGetGMEventListReq(tokenID);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.UPDATELOBBYMESSAGELIST:
          {
            //修改大厅信息 
            List<LobbyMessage> lobbyMessageList = new List<LobbyMessage>();
            int lobbyMessageListLen = br.ReadInt32();
            for (int lobbyMessageListIdx = 0; lobbyMessageListIdx < lobbyMessageListLen; lobbyMessageListIdx++)
            {
              LobbyMessage v=new LobbyMessage();
              v.Read(br);
              lobbyMessageList.Add(v);
            }
            IReceiver.OnReceiveUpdateLobbyMessageList(tokenID, lobbyMessageList);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.CREATELOBBYMESSAGE:
          {
            //请求发不一个大厅信息
            IReceiver.OnReceiveCreateLobbyMessage(tokenID);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.KICKPLAYERFROMROOMREQ:
          {
            //踢玩家出房间
            Int64 userid;
            bool kickoutroom;
            bool notify;
            Int64 gmuserid;
            // The two flags sit between the ids as single bytes, so the GM id starts 10 bytes
            // after the user id's start.
            userid = br.ReadInt64();
            kickoutroom = br.ReadBoolean();
            notify = br.ReadBoolean();
            gmuserid = br.ReadInt64();
            IReceiver.OnReceiveKickPlayerFromRoomReq(tokenID, userid, kickoutroom, notify, gmuserid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETROOMDETAILREQ:
          {
            //获得房间详情
            string url;
            url = br.ReadString();
            IReceiver.OnReceiveGetRoomDetailReq(tokenID, url);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.TOPNOTI:
          {
            //设置置顶公告
            string TopNoti;
            string url;
            TopNoti = br.ReadString();
            url = br.ReadString();
            IReceiver.OnReceiveTopNoti(tokenID, TopNoti, url);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.CIRCLENOTIMODIFYNOTI:
          {
            //设置循环公告
            List<CircleNotice> lstCircle = new List<CircleNotice>();
            // The counted CircleNotice list is read first and the URL after it, the reverse of the
            // assign-period update below.
            int lstCircleLen = br.ReadInt32();
            for (int lstCircleIdx = 0; lstCircleIdx < lstCircleLen; lstCircleIdx++)
            {
              CircleNotice v=new CircleNotice();
              v.Read(br);
              lstCircle.Add(v);
            }
            string url;
            url = br.ReadString();
            IReceiver.OnReceiveCircleNotiModifyNoti(tokenID, lstCircle, url);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.TEMPNOTI:
          {
            //设置临时公告
            string tempNoti;
            string url;
            tempNoti = br.ReadString();
            url = br.ReadString();
            IReceiver.OnReceiveTempNoti(tokenID, tempNoti, url);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.GETASSIGNPERIODREQ:
          {
            //房间可预约时间
            string url;
            url = br.ReadString();
            IReceiver.OnReceiveGetAssignPeriodReq(tokenID, url);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.UPDATEASSIGNPERIODREQ:
          {
            //修改房间可预约时间
            string url;
            // Here the URL leads and the TimePeriod list follows.
            url = br.ReadString();
            List<TimePeriod> lstTime = new List<TimePeriod>();
            int lstTimeLen = br.ReadInt32();
            for (int lstTimeIdx = 0; lstTimeIdx < lstTimeLen; lstTimeIdx++)
            {
              TimePeriod v=new TimePeriod();
              v.Read(br);
              lstTime.Add(v);
            }
            IReceiver.OnReceiveUpdateAssignPeriodReq(tokenID, url, lstTime);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.CLOSEROOMREQ:
          {
            //关闭房间
            string url;
            Int64 gmuserid;
            url = br.ReadString();
            gmuserid = br.ReadInt64();
            IReceiver.OnReceiveCloseRoomReq(tokenID, url, gmuserid);
            break;
          }
        
        case LobbyGMProtocolProtocolMethod.DISMISSTABLEREQ:
          {
            //解散桌子
            string url;
            int tableid;
            Int64 gmuserid;
            // The fields are read as a string URL, a 4-byte table id, then an 8-byte GM id.
            url = br.ReadString();
            tableid = br.ReadInt32();
            gmuserid = br.ReadInt64();
            IReceiver.OnReceiveDismissTableReq(tokenID, url, tableid, gmuserid);
            break;
          }
        
        default:
          // The full original payload, including the code, goes to the receiver along with the
          // token.
          IReceiver.OnReceiveData(tokenID, data);
          break;
      }
    }
    
    
    
    /// <summary>
    /// The result code is written before the UserInfo body. A null info throws
    /// NullReferenceException before any bytes are returned.
    /// </summary>
    public byte[] GetByteLoginGMAck(int ret, UserInfo info)
    {
//登陆GM系统返回
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.LOGINGMACK);
      bw.Write(ret);
      info.Write(bw);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// The room list is written first and the result code last. The client reads the code only
    /// after consuming every RoomInfo.
    /// </summary>
    public byte[] GetByteGetRoomListAck(List<RoomInfo> lstRoom, int ret)
    {
//返回房间列表  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETROOMLISTACK);
      bw.Write(lstRoom.Count);
      foreach(RoomInfo msg in lstRoom)
      {
        msg.Write(bw);
      }
      bw.Write(ret);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetVoteListAck(List<Vote> lstVote)
    {
//返回投票列表
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETVOTELISTACK);
      bw.Write(lstVote.Count);
      foreach(Vote msg in lstVote)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetLobbyMessageAck(List<LobbyMessage> lstMsg)
    {
//返回大厅信息  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETLOBBYMESSAGEACK);
      bw.Write(lstMsg.Count);
      foreach(LobbyMessage msg in lstMsg)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteSearchAck(Int64 userid, string name)
    {
//返回搜索  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.SEARCHACK);
      bw.Write(userid);
      bw.Write(name);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetGMEventListAck(List<GMEvent> lstEvent)
    {
//GM系统返回GMEvent列表
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETGMEVENTLISTACK);
      bw.Write(lstEvent.Count);
      foreach(GMEvent msg in lstEvent)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetNoticeAck(string RoomUrl, Notice Notice)
    {
//获得公告信息  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETNOTICEACK);
      bw.Write(RoomUrl);
      Notice.Write(bw);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// Two independently counted lists follow the URL, tables first and users second. For example,
    /// 2 tables and 0 users write the count 2, two TableInfo bodies, then the count 0.
    /// </summary>
    public byte[] GetByteGetRoomDetailAck(string url, List<TableInfo> lsTable, List<UserInfo> lstUser)
    {
//获得房间详情  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETROOMDETAILACK);
      bw.Write(url);
      bw.Write(lsTable.Count);
      foreach(TableInfo msg in lsTable)
      {
        msg.Write(bw);
      }
      bw.Write(lstUser.Count);
      foreach(UserInfo msg in lstUser)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    public byte[] GetByteGetAssignPeriodAck(string url, List<TimePeriod> lstPeriod)
    {
//获得保留比赛时间  
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GETASSIGNPERIODACK);
      bw.Write(url);
      bw.Write(lstPeriod.Count);
      foreach(TimePeriod msg in lstPeriod)
      {
        msg.Write(bw);
      }
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
    
    /// <summary>
    /// This notification is sent without any client request. It carries a single GMEvent body with
    /// no count prefix.
    /// </summary>
    public byte[] GetByteGMCallGMEventNoti(GMEvent gmEvent)
    {
//有GMEvent需要处理
      MemoryStream mem = new MemoryStream();
      BinaryWriter bw = new BinaryWriter(mem, System.Text.Encoding.UTF8);
      bw.Write((int)PlatformCommon.LobbyGMProtocolProtocolMethod.GMCALLGMEVENTNOTI);
      gmEvent.Write(bw);
      return SocketCommon.Utils.GetByteWrapped(mem.ToArray());
    }
    
  }
}

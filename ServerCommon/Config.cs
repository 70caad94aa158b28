/*
 * Serializable settings for the lobby and portal processes. LobbyConfig also builds WCF endpoint
 * addresses and a database connection string from its fields. Its constructor sets defaults for
 * the hosts and the database type, while ports and credentials start at zero or null.
 */
using System;

namespace ServerCommon
{
   [Serializable]
   public class LobbyConfig
   {
       //大厅Ip
       public string LobbyIP { get; set; }
       //大厅房间端口
       public int RoomPort { get; set; }
       //大厅门户端口
       public int PortalPort { get; set; }
       //大厅数据库服务器 hostname:port
       public string DBServer { get; set; }
       //数据库用户名
       public string DBUser { get; set; }
       //数据库密码
       public string DBPassword { get; set; }
       //文件传输服务器
       public string FileTransferServer { get; set; }
       //数据库类型
       public string DBType { get; set; }

       //携带金币的限制数量
       public int MaxLimitBet { get; set; }

       //最大连接数
       public int MaxConnection { get; set; }

       //监听端口
       public int ListenPort { get; set; }

       /// <summary>
       /// The defaults select SQL Server, with every host set to localhost.
       /// </summary>
       public LobbyConfig()
       {
           LobbyIP = "localhost";
           FileTransferServer = "localhost";
           DBServer = "localhost";
           DBType = "sqlserver";
       }

       /// <summary>
       /// These net.tcp addresses are rebuilt on each read from LobbyIP and the port fields, so a
       /// change applies from the next read.
       /// </summary>
       public string PortalURL
       {
           get { return string.Format("net.tcp://{0}:{1}/LobbyWCF_Portal", LobbyIP, PortalPort); }
       }

       //对房间服务器暴露的服务
       public string RoomURL
       {
           get { return string.Format("net.tcp://{0}:{1}/LobbyWCF_Room", LobbyIP, RoomPort); }
       }

       //GM服务器的方位器
       public string GMURL
       {
           // The port is fixed at 19800 rather than taken from a setting.
           get { return string.Format("net.tcp://{0}:19800/LobbyWCF_GM", LobbyIP); }
       }

       public string DBConnectString
       {
           get
           {
               // The match ignores case, so "MySQL" also matches; any other value, including null,
               // falls through to the SQL Server format.
               if (DBType!=null && DBType.ToLower() == "mysql")
               {
                   return string.Format("Database=valrerengame;Data Source={0};User Id={1};Password={2};pooling=false;CharSet=utf8;port=3306",
                       DBServer, DBUser, DBPassword);
               }
               else //mssql
               {
                   return string.Format("server={0};database=ValreRenGame;user id={1};password={2};", DBServer, DBUser, DBPassword);
               }
          }
       }

       public string FileTransferURL
       {
           // The port is fixed at 19808; only the host comes from FileTransferServer.
           get { return string.Format("net.tcp://{0}:{1}/FileUpService", FileTransferServer, 19808); }
       }
   }

   [Serializable]
   public class PortalConfig
   {
       //大厅门户端口
       public int PortalPort { get; set; }

       //最大连接数
       public int MaxConnection { get; set; }

       //大厅Ip
       public string LobbyIP { get; set; }
       //大厅监听端口
       public int LobbyPort { get; set; }

       public PortalConfig()
       {
       }
   }
}

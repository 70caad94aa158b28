using SocketCommon;

namespace PlatformCommon
{
    public partial class ServerCommonProtocolProtocol_Server : SocketCommon.IProtocolServer
    {
    }
}

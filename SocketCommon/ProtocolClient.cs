/*
 * Declares callback delegate types and a byte-receiving interface for socket clients.
 */
using System.Net.Sockets;

namespace SocketCommon
{
    public delegate void OnSocketClientEvent(object tag);
    public delegate void OnSocketClientEventEx(object tag);

    public interface IProtocolClient
    {
        void OnReceive(byte[] data);
    }
}

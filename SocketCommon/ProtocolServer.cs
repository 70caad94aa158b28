/*
 * Declares server callbacks and a receive interface keyed by integer token IDs.
 */
namespace SocketCommon
{
    public delegate bool OnSocketServerEvent(int tokenID);
    public delegate void DCloseSocket(int tokenID);

    public interface IProtocolServer
    {
        void OnReceive(int tokenID, byte[] data);
    }
}

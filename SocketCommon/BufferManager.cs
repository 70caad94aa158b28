/*
 * Hands out consecutive fixed-size slices of one shared byte array to SocketAsyncEventArgs
 * objects. The constructor only records the sizes, so InitBuffer must run before SetBuffer, which
 * moves a cursor forward and refuses a slice that would run past the end.
 */
using System.Net.Sockets;

namespace SocketCommon
{
    /// <summary>
    /// 一整块共享缓冲区，按固定大小切片分给每个接收用的 SocketAsyncEventArgs
    /// </summary>
    public class BufferManager
    {
        private int mTotalBytes;
        private int mBufferSize;
        private int mCurrentIndex;
        private byte[] mBuffer;

        public BufferManager(int totalBytes, int bufferSize)
        {
            mTotalBytes = totalBytes;
            mBufferSize = bufferSize;
        }

        public void InitBuffer()
        {
            mBuffer = new byte[mTotalBytes];
            mCurrentIndex = 0;
        }

        /// <summary>
        /// 分出下一片；缓冲区已分完时返回 false
        /// </summary>
        public bool SetBuffer(SocketAsyncEventArgs args)
        {
            // Example: with 1000 total bytes and 300-byte slices, the slices start at 0, 300 and
            // 600; at 900 the check 1200 > 1000 fails, so the last 100 bytes go unused.
            if (mCurrentIndex + mBufferSize > mTotalBytes)
            {
                return false;
            }
            args.SetBuffer(mBuffer, mCurrentIndex, mBufferSize);
            mCurrentIndex += mBufferSize;
            return true;
        }
    }
}

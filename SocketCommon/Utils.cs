/*
 * Static helpers for a byte-level wire format. Objects are turned into bytes and back with
 * BinaryFormatter, a byte array can be prefixed with its length, and a fixed UTF-8 header can be
 * prepended to or checked in a buffer. The methods share only the static header fields and do not
 * call each other, so callers choose the order of wrapping.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace SocketCommon
{
    public class Utils
    {
        public static int BuffSize = 1024;

        private static string HeaderString = "ValreRenGame";
        /// <summary>
        /// Header bytes are computed once from HeaderString, whose 12 ASCII characters give a
        /// PackageHeaderLength of 12.
        /// </summary>
        public static Byte[] PackageHeader = Encoding.UTF8.GetBytes(HeaderString);
        public static int PackageHeaderLength = PackageHeader.Length;

        /// <summary>
        /// 将缓冲中的字节 转到 对象
        /// </summary>
        /// <typeparam name="T">想转成的对象类型</typeparam>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static T GetObject<T>(byte[] buffer, int offset, int length)
        {
            // The stream covers only the slice from offset for length bytes, so bytes outside it
            // are ignored.
            MemoryStream memStream = new MemoryStream(buffer, offset, length);

            BinaryFormatter binFormatter = new BinaryFormatter();
            // 只建出 T 所需的类型（见 ExpectedTypeBinder）
            binFormatter.Binder = new ExpectedTypeBinder(typeof(T));
            // If the deserialized object is not a T, this cast throws InvalidCastException.
            T ret = (T)binFormatter.Deserialize(memStream);
            memStream.Close();
            return ret;
        }

        /// <summary>
        /// 将对象类型 转成 字节类型
        /// </summary>
        /// <param name="obj">需要转的对象类型</param>
        public static byte[] GetByte(object obj)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();

            bf.Serialize(ms, obj);

            // ToArray copies only the bytes written, not the stream's spare capacity.
            byte[] getData = ms.ToArray();
            ms.Close();
            return getData;
        }

        /// <summary>
        /// 将 一个字节 包装成 长度+数据 格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] GetByteWrapped(byte[] data)
        {
            // The length prefix is four bytes in the machine's byte order, so 10 bytes of data
            // become a 14-byte result.
            byte[] lengthValue = BitConverter.GetBytes(data.Length);

            MemoryStream mm = new MemoryStream(lengthValue.Length + data.Length);
            mm.Write(lengthValue, 0, lengthValue.Length);
            mm.Write(data, 0, data.Length);
            byte[] sendData = mm.ToArray();
            mm.Close();

            return sendData;
        }

        /// <summary>
        /// 将接收到的字节（去除长度值的） 添加到包头
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] AddPackageHeader(Byte[] data)
        {
            MemoryStream mm = new MemoryStream(PackageHeader.Length + data.Length);
            mm.Write(PackageHeader, 0, PackageHeader.Length);
            mm.Write(data, 0, data.Length);
            byte[] retData = mm.ToArray();
            mm.Close();

            return retData;
        }

        /// <summary>
        /// 检测数据包头是否正确
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool HeaderCorrect(byte[] data, int offset)
        {
            try
            {
                // Exactly PackageHeaderLength bytes from offset are compared. If data is null or
                // fewer bytes remain, GetString throws and the catch returns false, so a short
                // buffer counts as a bad header rather than an error.
                return Encoding.UTF8.GetString(data, offset, PackageHeaderLength) == HeaderString;
            }
            catch
            {
                return false;
            }

        }
    }
}

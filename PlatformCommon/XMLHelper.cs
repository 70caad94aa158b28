/*
 * Converts objects to and from bytes or files in three formats: BinaryFormatter graphs, the
 * hand-written IData Write/Read layout, and XML. GetObjectFromByte tries the IData layout first
 * and falls back to BinaryFormatter, so it can read buffers made by either GetByteFromObject or
 * GetByte. The save helpers replace any existing file.
 */
using PlatformCommon.Beans;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace PlatformCommon
{
    public class XMLHelper
    {
        #region Serializer or Deserialize
        /// <summary>
        /// 二进制反序列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static T GetObject<T>(byte[] buffer, int offset, int length)
        {
            //缓冲区
            MemoryStream ms = new MemoryStream(buffer, offset, length);
            // Only the window starting at offset and running for length bytes is read, so the
            // buffer may hold other data around the serialized graph.
            BinaryFormatter bf = new BinaryFormatter();
            //只建出 T 所需的类型（见 SocketCommon.ExpectedTypeBinder）
            bf.Binder = new SocketCommon.ExpectedTypeBinder(typeof(T));

            //对象反序列化
            T temp = (T)bf.Deserialize(ms);
            ms.Close();
            return temp;
        }
        /// <summary>
        /// 二进制序列化
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] GetByte(object obj)
        {
            // The whole object graph is serialized, so every reachable type must be marked
            // [Serializable] or Serialize throws.
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();

            //对象序列化，将序列化到内存中
            bf.Serialize(ms, obj);
            //序列化完成 
            byte[] buffer = ms.ToArray();
            ms.Close();
            return buffer;


        }

        public static T GetObjectFromByte<T>(byte[] buffer, int offset, int length) where T : new()
        {
            try
            {
                T t = new T();

                // When T does not implement IData, idata is null and the Read call throws, which
                // sends the buffer to the BinaryFormatter path below.
                IData idata = t as IData;
                BinaryReader reader = new BinaryReader(new MemoryStream(buffer, offset, length));

                // Any read error, such as running past the end, also triggers the fallback, so the
                // same bytes are then tried as a BinaryFormatter graph and that attempt's
                // exception is the one that reaches the caller.
                idata.Read(reader);

                return t;
            }
            catch
            {
                return GetObject<T>(buffer, offset, length);
            }

        }

        public static byte[] GetByteFromObject(IData obj)
        {
            MemoryStream ms = new MemoryStream();
            // UTF-8 matches the default encoding of the BinaryReader in GetObjectFromByte, so
            // strings round-trip.
            BinaryWriter writer = new BinaryWriter(ms, System.Text.Encoding.UTF8);

            obj.Write(writer);

            return ms.ToArray();
        }

        public static void BinarySerialize(string file, object obj)
        {
            Stream stm = File.Open(file, FileMode.Create);
            BinaryFormatter fmt = new BinaryFormatter();
            fmt.Serialize(stm, obj);
            stm.Close();
        }

        public static T BinaryDeSerialize<T>(string file)
        {
            //读不出时文件也关闭
            using (Stream stm = File.Open(file, FileMode.Open))
            {
                BinaryFormatter fmt = new BinaryFormatter();
                T obj = (T)fmt.Deserialize(stm);
                stm.Close();
                return obj;
            }
        }
        #endregion

        public static void XMLSerialize<T>(string file, T obj)
        {
            FileStream fs = File.Open(file, FileMode.Create);
            // XmlSerializer writes the public read/write fields and properties of T and needs a
            // public parameterless constructor on it.
            XmlSerializer s = new XmlSerializer(typeof(T));
            s.Serialize(fs, obj);
            fs.Close();
        }

        public static T XMLDeSerialize<T>(string file)
        {
            //读不出时文件也关闭
            using (FileStream fs = File.OpenRead(file))
            {
                XmlSerializer s = new XmlSerializer(typeof(T));
                T obj = (T)s.Deserialize(fs);
                fs.Close();

                return obj;
            }
        }
    }
}

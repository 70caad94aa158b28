/*
 * One entry of the server's file list; the updater compares its MD5 with a hash of the local file.
 */
using System.Runtime.Serialization;

namespace MD5Tool
{
    /// <summary>
    /// 更新服务器与更新程序共用的数据合约：文件的相对名（以 / 分隔）和它的 MD5（小写十六进制）
    /// </summary>
    [DataContract]
    public class MD5FileInfo
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string MD5 { get; set; }
    }
}

/*
 * WCF message contract for sending one file as a stream. The file bytes are the only body member,
 * as streamed transfer requires. The save path, file name, user ID, user name and folder travel as
 * SOAP headers marked MustUnderstand, so a receiver that does not recognise them must reject the
 * message.
 */
using System.ServiceModel;
using System.IO;


namespace PlatformCommon
{
    [MessageContract]
    public class FileTransferMessage
    {
        /// <summary>
        /// 文件保存路径
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string SavePath;
        [MessageHeader(MustUnderstand = true)]
        public string FileName;
        /// <summary>
        /// 文件流数据
        /// </summary>
        [MessageBodyMember(Order = 1)]
        public System.IO.Stream FileData;
        /// <summary>
        /// 需要上传用户ID
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string UserID;

        /// <summary>
        /// 需要上传用户name
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string UserName;
        /// <summary>
        /// 需要重新打开的文件夹路径
        /// </summary>
        [MessageHeader(MustUnderstand = true)]
        public string SaveFolder;

        public FileTransferMessage()
        {

        }
    }
}

/*
 * Keeps one shared updater that talks to a patch server over a net.tcp WCF channel. Callers set
 * PatchURL and call GetServerFileList to load the server's MD5 list. GetDiffFileList then picks
 * the entries that are missing or different under the application folder, and DownLoadDiffFileList
 * fetches them chunk by chunk while two events report progress for the current file and for the
 * whole list. Stop sets a volatile flag that both download loops check, and aborts the cached
 * factory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using MD5Tool;
using PatchServer;

namespace Patch
{
    /// <summary>
    /// 更新管理：经 WCF 合约 IPatchWCF 从 PatchURL 的服务器取文件 MD5 列表，
    /// 与游戏所在文件夹比较，分块下载有差异的文件
    /// </summary>
    public class PatchManager
    {
        /// <summary>
        /// Each DownLoad call asks for at most 65536 bytes, and CreateFactory sizes the binding
        /// quotas from this value.
        /// </summary>
        private const int ChunkSize = 64 * 1024;

        private static readonly PatchManager _Instance = new PatchManager();
        public static PatchManager Instance
        {
            get { return _Instance; }
        }

        public event DDownloadProgress DownloadAllEvent;
        public event DDownloadProgress DownloadCurrentEvent;

        public string PatchURL { get; set; }

        private List<MD5FileInfo> mServerFileList = new List<MD5FileInfo>();
        private ChannelFactory<IPatchWCF> mFactory;
        private volatile bool mStop;

        private static ChannelFactory<IPatchWCF> CreateFactory(string url)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            // 4 × 65536 = 262144 bytes per message and 131072 per array, so one full chunk plus
            // the message overhead fits.
            binding.MaxReceivedMessageSize = 4 * ChunkSize;
            binding.ReaderQuotas.MaxArrayLength = 2 * ChunkSize;
            return new ChannelFactory<IPatchWCF>(binding, new EndpointAddress(url));
        }

        /// <summary>
        /// 服务器没有应答（或地址不对）时返回 false
        /// </summary>
        public bool Ping(string url)
        {
            ChannelFactory<IPatchWCF> factory = null;
            try
            {
                factory = CreateFactory(url);
                // Ping builds its own factory and never touches mFactory, so probing an address
                // does not disturb a download that is running.
                bool answered = factory.CreateChannel().Ping();
                factory.Close();
                return answered;
            }
            catch (Exception)
            {
                if (factory != null)
                {
                    factory.Abort();
                }
                return false;
            }
        }

        private IPatchWCF Server()
        {
            // The factory is reused until PatchURL names a different address. new Uri throws if
            // PatchURL is null or not a valid URI.
            if (mFactory == null || mFactory.Endpoint.Address.Uri != new Uri(PatchURL))
            {
                mFactory = CreateFactory(PatchURL);
            }
            return mFactory.CreateChannel();
        }

        public void GetServerFileList()
        {
            // Replaces the cached list. Until this runs the list is empty, so GetDiffFileList
            // returns nothing.
            mServerFileList = Server().GetMD5FileInfoList();
        }

        /// <summary>
        /// 游戏启动所在的文件夹里的文件
        /// </summary>
        private static string LocalPath(string fileName)
        {
            // For example, "data/a.dll" becomes data\a.dll under the startup folder on Windows.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName.Replace('/', Path.DirectorySeparatorChar));
        }

        private static string FileMD5(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                // Each hash byte becomes two lowercase hex digits, so the bytes 0x0A 0xFF give
                // "0aff". The comparison in GetDiffFileList is case-sensitive, so the server must
                // send the same form.
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// 服务器上有而本地没有、或 MD5 不同的文件
        /// </summary>
        public List<MD5FileInfo> GetDiffFileList()
        {
            // Every listed file that exists locally is hashed in full, so this call reads each
            // such file once.
            return mServerFileList.Where(f => !File.Exists(LocalPath(f.FileName)) || FileMD5(LocalPath(f.FileName)) != f.MD5).ToList();
        }

        public void DownLoadDiffFileList(List<MD5FileInfo> fileList)
        {
            mStop = false;
            IPatchWCF server = Server();
            for (int i = 0; i < fileList.Count && !mStop; i++)
            {
                string path = LocalPath(fileList[i].FileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                // For a length of 150000 the chunks start at offsets 0, 65536 and 131072, with
                // sizes 65536, 65536 and 18928. DownloadCurrentEvent receives (150000, 65536),
                // then (150000, 131072), then (150000, 150000).
                int length = server.GetFileLength(fileList[i].FileName);
                // FileMode.Create truncates any existing file. A length of 0 leaves an empty file,
                // because the chunk loop never runs.
                using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    for (int offset = 0; offset < length && !mStop; offset += ChunkSize)
                    {
                        byte[] data = server.DownLoad(fileList[i].FileName, offset, Math.Min(ChunkSize, length - offset));
                        file.Write(data, 0, data.Length);
                        if (DownloadCurrentEvent != null)
                        {
                            DownloadCurrentEvent(length, offset + data.Length);
                        }
                    }
                }
                if (DownloadAllEvent != null)
                {
                    // Reports how many files have been handled against the list total, for example
                    // (5, 1) after the first of five files.
                    DownloadAllEvent(fileList.Count, i + 1);
                }
            }
        }

        /// <summary>
        /// 结束正在进行的下载；空闲时调用也无妨
        /// </summary>
        public void Stop()
        {
            mStop = true;
            if (mFactory != null)
            {
                // Aborting the factory also tears down the channel made from it, so a transfer in
                // progress ends instead of waiting. The next Server() call builds a fresh factory.
                mFactory.Abort();
                mFactory = null;
            }
        }
    }
}

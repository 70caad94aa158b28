// Stand-in for the patch server, which is not in this tree: a small working replacement that serves
// one folder through the WCF contract IPatchWCF (Ping, the MD5 list of the folder's files, their
// lengths and ranged reads) over net.tcp.
// Usage: mono PatchServer.exe <folder> [net.tcp://127.0.0.1:8731/PatchWCF]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using MD5Tool;

namespace PatchServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class PatchService : IPatchWCF
    {
        private readonly string mFolder;

        public PatchService(string folder)
        {
            mFolder = Path.GetFullPath(folder);
        }

        /// <summary>
        /// 在 address 上提供 folder，返回已打开的服务
        /// </summary>
        public static ServiceHost Open(string folder, string address)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = 1024 * 1024;
            binding.ReaderQuotas.MaxArrayLength = 1024 * 1024;
            ServiceHost host = new ServiceHost(new PatchService(folder));
            host.AddServiceEndpoint(typeof(IPatchWCF), binding, address);
            host.Open();
            return host;
        }

        public bool Ping()
        {
            return true;
        }

        public List<MD5FileInfo> GetMD5FileInfoList()
        {
            using (MD5 md5 = MD5.Create())
            {
                return Directory.GetFiles(mFolder, "*", SearchOption.AllDirectories).Select(path => new MD5FileInfo
                {
                    FileName = path.Substring(mFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/'),
                    MD5 = string.Concat(md5.ComputeHash(File.ReadAllBytes(path)).Select(b => b.ToString("x2"))),
                }).ToList();
            }
        }

        private string PathOf(string filename)
        {
            return Path.Combine(mFolder, filename.Replace('/', Path.DirectorySeparatorChar));
        }

        public int GetFileLength(string filename)
        {
            return (int)new FileInfo(PathOf(filename)).Length;
        }

        public byte[] DownLoad(string filename, int offset, int length)
        {
            using (FileStream file = File.OpenRead(PathOf(filename)))
            {
                byte[] data = new byte[Math.Max(0, Math.Min(length, (int)file.Length - offset))];
                file.Seek(offset, SeekOrigin.Begin);
                int read = 0;
                while (read < data.Length)
                {
                    read += file.Read(data, read, data.Length - read);
                }
                return data;
            }
        }

        private static int Main(string[] args)
        {
            if (args.Length < 1 || !Directory.Exists(args[0]))
            {
                Console.WriteLine("usage: PatchServer.exe <folder> [net.tcp://127.0.0.1:8731/PatchWCF]");
                return 2;
            }
            string address = args.Length > 1 ? args[1] : "net.tcp://127.0.0.1:8731/PatchWCF";
            ServiceHost host = Open(args[0], address);
            Console.WriteLine("serving {0} at {1}; Ctrl+C stops", Path.GetFullPath(args[0]), address);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            host.Close();
            return 0;
        }
    }
}

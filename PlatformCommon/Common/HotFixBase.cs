/*
 * Compares the resources listed in a local manifest JSON with those in the server's manifest, and
 * downloads every file that is new or whose md5 differs. The steps share instance fields and must
 * run in order. checkNeedStartMobileGame sets the URLs and clientAssetsList, getServerAssetsList
 * fetches remoteManifestUrl into serverAssetsList, compareAssetsList fills downloadAssetsList, and
 * downloadFileByList fetches each path from packageUrl through HttpDownload. Nothing here clears
 * the three lists, so running the sequence twice on one instance appends to what the first run
 * left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using PlatformCommon.Beans;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Net;
using System.Windows.Forms;
namespace PlatformCommon.Common
{
    public class HotFixBase
    {
        /*
         * 客户端的资产列表
         * */
        List<Asset> clientAssetsList = new List<Asset>();
        /*
         * 服务器端的资产列表
         * */
        List<Asset> serverAssetsList = new List<Asset>();
        /*
         *  需要更新的资产列表
         * */
        List<Asset> downloadAssetsList = new List<Asset>();


        private string engineVersion;
        private string packageUrl;
        private string remoteManifestUrl;
        private string remoteVersionUrl;
        private string version;

        /*
         * 判断是否需要启动移动游戏的方法
         * 方法的作用：从本地的文件中读取配置信息，重心resList.json文件里边读信息
         * 信息包括：引擎版本、下载的更新包url、热更包清单文件url、hotFixVersion.json的url、资源的版本号
         * 将读到的数据分别赋值给 engineVersion、packageUrl、remoteManifestUrl、remoteVersionUrl、version
         * 然后将该客户端的res资源转化成数组，存储到clientAssetsList列表里，clientAssetsList列表里存放的是客户端的所有res资源
         * */
        protected virtual bool checkNeedStartMobileGame(string _hotFixFilePath)
        {
            try
            {
                // The file must be a JSON object with string fields engineVersion, packageUrl,
                // remoteManifestUrl, remoteVersionUrl and version. It also needs an assets object
                // keyed by relative path whose values each hold an md5. A missing key makes
                // ToString run on null, and the catch turns that into false; fields assigned
                // before that point stay set.
                string resJson = File.ReadAllText(Path.Combine(Application.StartupPath, "Release", "res", "version", _hotFixFilePath)); //从本地的版本清单文件中读信息
                JObject rss = (JObject)JsonConvert.DeserializeObject(resJson);
                string assetsList = rss["assets"].ToString();
                this.engineVersion = rss["engineVersion"].ToString();
                this.packageUrl = rss["packageUrl"].ToString();
                this.remoteManifestUrl = rss["remoteManifestUrl"].ToString();
                this.remoteVersionUrl = rss["remoteVersionUrl"].ToString();
                this.version = rss["version"].ToString();

                if (assetsList != null)
                {
                    JObject jos = JObject.Parse(assetsList);
                    // Keys and values come from the same property sequence, so index i names the
                    // same entry in both. Values only supplies the count, and md5 is read again
                    // through jos[key]. For example "res/a.png": {"md5":"x1"} becomes an Asset
                    // with path res/a.png and md5 x1.
                    var keys = jos.Properties().Select(item => item.Name.ToString()).ToArray();
                    var values = jos.Properties().Select(item => item.Value.ToString()).ToArray();
                    for (int i = 0; i < values.Length; i++)
                    {
                        Asset a = new Asset();
                        a.path = keys[i];
                        a.md5 = jos[keys[i]]["md5"].ToString();
                        clientAssetsList.Add(a);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /*
         * 获取远端服务器上的资产列表
         * 方法的作用：先找到serVer端的资源清单文件（即项目梳理中讲到的project.manifest文件），然后通过请求url
         * 下载清单文件，从该清单文件中读取出每个资源的 Md,然后将每个资源赋值给Assets对象，然后将该对象存储到serverAssetsList列表里
         * */
        protected virtual void getServerAssetsList()
        {
            try
            {
                WebClient mywebclient = new WebClient();
                // Any download or JSON error is caught here and nothing is reported.
                // serverAssetsList then holds only the entries added before the failure, possibly
                // none, and an empty server list gives compareAssetsList nothing to download.
                byte[] mybyte = mywebclient.DownloadData(remoteManifestUrl);
                string resJson = System.Text.Encoding.ASCII.GetString(mybyte);
                string assetsList = ((JObject)JsonConvert.DeserializeObject(resJson))["assets"].ToString();

                if (assetsList != null)
                {
                    JObject jos = JObject.Parse(assetsList);
                    var keys = jos.Properties().Select(item => item.Name.ToString()).ToArray();
                    var values = jos.Properties().Select(item => item.Value.ToString()).ToArray();
                    for (int i = 0; i < values.Length; i++)
                    {
                        Asset a = new Asset();
                        a.path = keys[i];
                        a.md5 = jos[keys[i]]["md5"].ToString();
                        serverAssetsList.Add(a);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /*
         * 远端服务器和本地的资源对比
         * 方法作用：
         * 遍历所有服务器端的资源列表，循环里面是遍历所有客户端资源列表的，下面的逻辑是遍历两个列表里所有项目，一一匹配
         * 将资源接收到的客户端资源，与本地资源路径进行
         * 
         * */
        protected virtual void compareAssetsList()
        {
            if (clientAssetsList != null && serverAssetsList != null)
            {
                //遍历服务器的资产列表
                for (int i = 0; i < serverAssetsList.Count; i++)
                {
                    bool found = false;
                    //遍历客户端的资产列表
                    for (int j = 0; j < clientAssetsList.Count; j++)
                    {
                        // Paths are compared with case-sensitive ordinal equality, so "Res/a.png"
                        // and "res/a.png" count as different assets.
                        if (serverAssetsList[i].path == clientAssetsList[j].path)
                        {
                            found = true;
                            if (serverAssetsList[i].md5 == clientAssetsList[j].md5)
                            {
                                //如果MD5值一样，则删除客户端列表中的该项
                                clientAssetsList.Remove(clientAssetsList[j]);
                                break;
                            }
                            else
                            {
                                ///MD5值不同则将该资产存入更新列表
                                downloadAssetsList.Add(serverAssetsList[i]);
                                break;
                            }
                        }
                    }
                    //客户端没有的资产也要更新
                    if (!found)
                    {
                        downloadAssetsList.Add(serverAssetsList[i]);
                    }
                }
            }
        }


        /*
         * 这个方法的作用就是读取downloadAssetsList列表中的资产，然后通过远端url下载,更新操作
         * */
        protected virtual void downloadFileByList()
        {
            for (int i = 0; i < downloadAssetsList.Count; i++)
            {
                // Both strings are built by plain concatenation, so packageUrl must end with a
                // separator. A base ending in "pkg/" plus "res/a.png" gives ".../pkg/res/a.png".
                string url = packageUrl + downloadAssetsList[i].path;
                string path = Application.StartupPath + "/" + downloadAssetsList[i].path;
                // A manifest path that resolves outside the startup folder, such as "../x.dll", is
                // skipped and not downloaded.
                if (!IsInsideFolder(Application.StartupPath, path))
                {
                    continue;
                }
                     HttpDownload(url, path);
            }
        }

        /// <summary>
        /// Both paths go through GetFullPath so ".." segments are resolved before the prefix test.
        /// The separator appended to the base keeps a sibling such as C:\AppData from matching the
        /// base C:\App. Example: base C:\App with C:\App/../x.png resolves to C:\x.png, which lacks
        /// the prefix C:\App\, so the result is false. An invalid path throws inside GetFullPath
        /// and also yields false.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            try
            {
                string root = Path.GetFullPath(baseFolder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #region http 方式下载文件
        /// <summary>
        /// @param url download http path
        /// @param path local temp save path  DirectoriesPath  x/Directory/x.zip
        /// </summary>

        public bool HttpDownload(string url, string path)
        {
            // Bytes go to a "temp" folder beside the target. For example, dir/res/a.png is written
            // to dir/res/temp/a.png.temp, so the target is only replaced once the whole body has
            // arrived.
            string temp = Path.Combine(Path.GetDirectoryName(path), "temp"); // 临时路径按 xxx/xx/xxx/downloading/vv.zip
            string tempFile = Path.Combine(temp, Path.GetFileName(path) + ".temp"); //  xxx/xx/xxx/downloading/vv.zip.temp
            // Since temp sits inside the target's directory, this also creates that directory,
            // which File.Move needs later. It does nothing when the folder already exists.
            Directory.CreateDirectory(temp);// 无目录则创建
           
            // A leftover temp file must go first, because the stream below opens in Append mode
            // and would add the new bytes after the old ones.
            if (File.Exists(tempFile))
            {
                File.Delete(tempFile);//  存在则删除临时文件
            }
            try
            {
                //出错时两个流也都关闭
                using (FileStream fs = new FileStream(tempFile, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))//读写方式创建临时文件流对象,不存在创建
                using (Stream ws = (System.Net.WebRequest.Create(url) as HttpWebRequest).GetResponse().GetResponseStream())
                {
                    byte[] buffer = new byte[1024];
                    int bytelen = ws.Read(buffer, 0, buffer.Length);
                    //下载文件到本地
                    while (bytelen > 0)
                    {
                        fs.Write(buffer, 0, bytelen);
                        bytelen = ws.Read(buffer, 0, buffer.Length);
                    }
                    fs.Close();
                    ws.Close();
                }
                // File.Move throws when the destination exists, so the older copy is deleted
                // first.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                File.Move(tempFile, path); // 下载成功 临时文件移动到根目录
                return true;
            }
            catch (Exception)
            {
                // Any failure returns false: network, HTTP error status, or file access. The
                // target keeps its old content unless the failure came after it was deleted.
                return false;
            }
        }
        #endregion
    }
}

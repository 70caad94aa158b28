using System.Collections.Generic;

namespace Patch
{
    /// <summary>
    /// PatchConfig.xml：可用的更新服务器地址（WCF 的 net.tcp 地址）
    /// </summary>
    public class PatchConfig
    {
        public List<string> PatchList { get; set; }
    }
}

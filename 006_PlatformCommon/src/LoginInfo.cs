using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PlatformCommon
{
    [Serializable]
    [DataContractAttribute]
    public class LoginInfo
    {
        /// <summary>
        /// Every string starts empty rather than null, and LoginType starts as normal login.
        /// </summary>
        public LoginInfo()
        {
            this.Server = "";
            this.Name = "";
            this.Password = "";
            this.UserIDstr = "";
            this.TimeStr = "";
            this.VersionStr = "";
            this.TokenStr = "";
            this.LoginType = enLoginType.enLoginType_Normal;
        }

        public string Server { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public string UserIDstr { get; set; }

        public string TimeStr { get; set; }

        public string VersionStr { get; set; }

        public string TokenStr { get; set; }

        public enLoginType LoginType { get; set; }
    }
}

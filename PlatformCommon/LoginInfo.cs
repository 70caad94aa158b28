/*
 * Holds a set of login strings plus a login type as one serializable object. Every property is a
 * DataMember, so data-contract and binary serialization carry the same eight values.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PlatformCommon
{
    /// <summary>
    /// Serializable lets BinaryFormatter copy the auto-property backing fields. DataContract limits
    /// the contract serializer to members marked DataMember.
    /// </summary>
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

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string UserIDstr { get; set; }

        [DataMember]
        public string TimeStr { get; set; }

        [DataMember]
        public string VersionStr { get; set; }

        [DataMember]
        public string TokenStr { get; set; }

        /// <summary>
        /// DataContractSerializer does not run the constructor on deserialization. A LoginType
        /// absent from the data therefore stays at the enum's default value, and absent strings
        /// stay null instead of empty.
        /// </summary>
        [DataMember]
        public enLoginType LoginType { get; set; }
    }
}

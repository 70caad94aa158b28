/*
 * Holds a user's profile, role and VIP data and moves it in two ways. The first is data-contract
 * serialization of the DataMember properties. The second is a hand-written binary format in which
 * Write and Read must use the same field order. ResetData refreshes the scalar fields from a User,
 * and ResetTaskAndWelfareInfo clears the task and welfare state. Role checks read Role as bit
 * flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace PlatformCommon
{
    [Serializable]
    [DataContractAttribute]
    public class UserInfo : IComparable
    {
        [DataMember]
        public long UserID { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string NickName { get; set; }
        [DataMember]
        public bool Male { get; set; }
        [DataMember]
        public int Head { get; set; }
        [DataMember]
        public int Score { get; set; }
        [DataMember]
        public int Reputation { get; set; }
        [DataMember]
        public UserState State { get; set; }
        [DataMember]
        public int Role { get; set; }
        [DataMember]
        public int MemberLevel { get; set; }
        [DataMember]
        public int VipLeftDays { get; set; }
        [DataMember]
        public int VScore { get; set; }
        [DataMember]
        public int VPoint { get; set; }

        [DataMember]
        public PlatformCommon.Beans.WheelInfo WheelInfo { get; set; }
        [DataMember]
        public PlatformCommon.Beans.WelfareInfo WelfareInfo { get; set; }
        /// <summary>
        /// The property stays null until something assigns it, for example ResetTaskAndWelfareInfo.
        /// </summary>
        [DataMember]
        public Dictionary<PlatformCommon.Beans.kTaskAreaIndex, PlatformCommon.Beans.TaskInfo> TaskInfo { get; set; }

        /* is GM or not */
        public bool IsGM()
        {
            // A Role with either the super GM bit or the admin bit set counts as GM, so IsSuperGM
            // returning true also makes this return true.
            return (this.Role & (int)RoleDef.Role_SUPERGM) > 0 || (this.Role & (int)RoleDef.Role_ADMIN) > 0;
        }
        public bool IsSuperGM()
        {
            return (this.Role & (int)RoleDef.Role_SUPERGM) > 0;
        }
        /// <summary>
        /// 是否是会员
        /// </summary>
        /// <returns></returns>
        public bool IsMember()
        {
            // A level of zero or below means the user is not a member.
            return MemberLevel > 0;
        }
        public override string ToString()
        {
            return NickName;
        }
        /// <summary>
        /// 默认按nickname排序
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual int CompareTo(Object obj)
        {
            UserInfo ta = obj as UserInfo;
            if (ta == null)
            {
                // Any argument that is not a UserInfo, including null, makes this instance sort
                // before it.
                return -1;
            }

            // String.CompareTo uses the current culture, so the order can differ between machines
            // with different locales.
            // string.Compare also takes a nickname that was never set (null sorts first).
            return string.Compare(NickName, ta.NickName);
        }

        /// <summary>
        /// Only these scalar fields are copied. VipLeftDays, WheelInfo, WelfareInfo and TaskInfo
        /// keep their current values, and _user must not be null.
        /// </summary>
        public void ResetData(User _user)
        {
            this.UserID = _user.UserID;
            this.Name = _user.Name;
            this.NickName = _user.NickName;
            this.Male = _user.Male;
            this.Head = _user.Head;
            this.Score = _user.Score;
            this.Reputation = _user.Reputation;
            this.State = _user.State;
            this.Role = _user.Role;
            this.MemberLevel = _user.MemberLevel;
            this.VScore = _user.VScore;
            this.VPoint = _user.VPoint;
        }

        public void ResetTaskAndWelfareInfo()
        {
            // Earlier welfare and task data is dropped and replaced with fresh objects, while
            // WheelInfo is left unchanged.
            this.WelfareInfo = new PlatformCommon.Beans.WelfareInfo();
            this.TaskInfo = new Dictionary<PlatformCommon.Beans.kTaskAreaIndex, PlatformCommon.Beans.TaskInfo>();
        }

        /// <summary>
        /// The order of the writes is the binary layout, and Read takes values in exactly this
        /// sequence. VipLeftDays and the bean members are not part of it.
        /// </summary>
        public virtual void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(UserID);
            // BinaryWriter.Write(string) throws on null, so a missing name is written as an empty
            // string and comes back from Read as "" rather than null.
            if (Name == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(Name);
            }

            if (NickName == null)
            {
                writer.Write("");
            }
            else
            {
                writer.Write(NickName);
            }
            writer.Write(Male);
            writer.Write(Head);
            writer.Write(Score);
            writer.Write(Reputation);
            // The enum is stored as its underlying int and is cast back in Read.
            writer.Write((int)State);
            writer.Write(Role);
            writer.Write(MemberLevel);
            writer.Write(VScore);
            writer.Write(VPoint);
        }
        public virtual void Read(System.IO.BinaryReader reader)
        {
            this.UserID = reader.ReadInt64();
            this.Name = reader.ReadString();
            this.NickName = reader.ReadString();
            this.Male = reader.ReadBoolean();
            this.Head = reader.ReadInt32();
            this.Score = reader.ReadInt32();
            this.Reputation = reader.ReadInt32();
            this.State = (UserState)reader.ReadInt32();
            this.Role = reader.ReadInt32();
            this.MemberLevel = reader.ReadInt32();
            this.VScore = reader.ReadInt32();
            this.VPoint = reader.ReadInt32();
        }
    }
}

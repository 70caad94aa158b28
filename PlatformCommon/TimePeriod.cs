/*
 * A from-to time span that by default covers the next 24 hours from construction. It goes through
 * a binary format of From then To, each written with DateTime.ToBinary so the DateTime kind comes
 * back too.
 */
namespace PlatformCommon
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Runtime.Serialization;

    #endregion

    [Serializable]
    [DataContract]
    public class TimePeriod
    {
        #region Constructors

        public TimePeriod()
        {
            // DateTime.Now is read twice, so To can be slightly more than exactly one day after
            // From.
            this.From = DateTime.Now;
            this.To = DateTime.Now.AddDays( 1 );
        }

        #endregion

        #region Public Properties

        [DataMember]
        public DateTime From { get; set; }

        [DataMember]
        public DateTime To { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both ends use the current culture's default DateTime format.
        /// </summary>
        public override string ToString()
        {
            return this.From.ToString() + "-" + this.To.ToString();
        }

        #endregion

        #region ICULObject Members

        public virtual void Write(BinaryWriter writer)
        {
            writer.Write( this.From.ToBinary() );
            writer.Write( this.To.ToBinary() );
        }

        /// <summary>
        /// Read must match Write: two Int64 values, From first.
        /// </summary>
        public virtual void Read(BinaryReader reader)
        {
            this.From = DateTime.FromBinary( reader.ReadInt64() );
            this.To = DateTime.FromBinary( reader.ReadInt64() );
        }
        #endregion
    }
}

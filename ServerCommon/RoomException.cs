/*
 * Exception that carries a message and a Kickout flag, which defaults to false when the
 * constructor leaves it out.
 */
using System;
using PlatformCommon;

namespace ServerCommon
{
    public class RoomException : Exception
    {
        public bool Kickout { get; set; }

        public RoomException(string message, bool kickout=false) : base(message)
        {
            Kickout = kickout;
        }
    }
}

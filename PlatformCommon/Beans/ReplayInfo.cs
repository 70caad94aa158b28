/*
 * Plain serializable snapshot of one game table: room identity, table number, seat count, bet, the
 * local player with his seat, and every seated player.
 */
using System;
using PlatformCommon;

namespace PlatformCommon.Beans
{
    [Serializable]
    public class ReplayInfo
    {
        public string GameType { get; set; }
        public RoomType RoomType { get; set; }
        public string RoomName { get; set; }
        public int TableID { get; set; }
        public int SeatCount { get; set; }
        public int Bet { get; set; }
        public GamePlayer Me;
        public int MySeatID { get; set; }
        public GamePlayer[] PlayerList { get; set; }
    }
}

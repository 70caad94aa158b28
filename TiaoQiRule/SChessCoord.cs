/*
 * A board coordinate and, in SChessData, a coordinate carrying the piece's color and type.
 */
using System;
using System.Drawing;

namespace TiaoQiRule
{
    [Serializable]
    public class SChessCoord
    {
        public SChessCoord()
        {
            mPoint = new Point(0, 0);
        }

        public Point mPoint
        {
            set;
            get;
        }

        /// <summary>
        /// Compares only mPoint, so pieces of different types on the same square are equal; route
        /// matching depends on this.
        /// </summary>
        public bool Equals(SChessCoord other)
        {
            return this.mPoint == other.mPoint;
        }
    }

    [Serializable]
    public class SChessData : SChessCoord
    {
        public SChessData()
        {
            ChessColor = EChessColor.eChessColor_None;
            ChessType = EChessType.eChessType_None;
            // A fresh SChessData sits at (-1, -1), off the board.
            mPoint = new Point(-1, -1);
        }

        /// <summary>
        /// Point is a value type, so the copy shares nothing with the original.
        /// </summary>
        public SChessData Clone()
        {
            SChessData data = new SChessData();
            data.ChessColor = this.ChessColor;
            data.ChessType = this.ChessType;
            data.mPoint = this.mPoint;

            return data;
        }

        public EChessColor ChessColor
        {
            set;
            get;
        }

        public EChessType ChessType
        {
            set;
            get;
        }

    }
}

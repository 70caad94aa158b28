/*
 * Describes one line of play for a piece: FromChess is the piece as it stood, MyRoute lists the
 * squares it visits starting with its own, and EatRoute lists the pieces it captures, EatRoute[i]
 * being jumped on the way to MyRoute[i + 1]. A plain move has two squares and no capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TiaoQiRule
{
    public class ChessRoute
    {
        public SChessData FromChess = new SChessData();

        public List< SChessData > EatRoute = new List<SChessData>();

        public List< SChessData > MyRoute = new List<SChessData>();

        /// <summary>
        /// Deep copy: each SChessData is cloned, so edits to the copy leave this route intact.
        /// </summary>
        public ChessRoute Clone()
        {
            ChessRoute chessRoute = new ChessRoute();

            chessRoute.FromChess = this.FromChess.Clone();

            foreach (SChessData chessData in this.EatRoute)
            {
                chessRoute.EatRoute.Add(chessData.Clone());
            }

            foreach (SChessData chessData in this.MyRoute)
            {
                chessRoute.MyRoute.Add(chessData.Clone());
            }

            return chessRoute;
        }

        /// <summary>
        /// Compares the piece and both lists element by element; SChessData equality looks at
        /// coordinates only.
        /// </summary>
        public bool Equals(ChessRoute other)
        {
            if (!this.FromChess.Equals(other.FromChess))
            {
                return false;
            }

            if ((this.EatRoute.Count != other.EatRoute.Count) || (this.MyRoute.Count != other.MyRoute.Count))
            {
                return false;
            }

            for (int i = 0; i < this.EatRoute.Count; i ++)
            {
                if (!this.EatRoute[i].Equals(other.EatRoute[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < this.MyRoute.Count; i ++)
            {
                if (!this.MyRoute[i].Equals(other.MyRoute[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

/*
 * A board grid as a list of rows of cell types, indexed [y][x].
 */
using System.Collections.Generic;

namespace TiaoQiRule
{
    public class ChessMap : List< List< EChessType > >
    {
        public ChessMap()
        {
            
        }
    }
}

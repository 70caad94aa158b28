/*
 * One step's board change: pieces written to squares, and squares cleared.
 */
using System.Collections.Generic;

namespace TiaoQiRule
{
    public class SChessChangeResult
    {
        public List< SChessData > AddChessList = new List<SChessData>();
        public List< SChessData > DeadChessList = new List<SChessData>();
    }
}

/*
 * One requested step: the moving piece with its type in From, and the target square in To.
 */
using System;

namespace TiaoQiRule
{
    [Serializable]
    public class SStepData
    {
        public SChessData From = new SChessData();
        public SChessData To = new SChessData();
    }
}

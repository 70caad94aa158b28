using System.Drawing;
using TiaoQiRule;
using Xunit;

namespace ValreRen.Tests
{
    public class TiaoQiRuleTests
    {
        private static SStepData Step(ChessBoard board, int fx, int fy, int tx, int ty)
        {
            SStepData step = new SStepData();
            step.From = board.GetChessData(fx, fy);
            step.To = board.GetChessData(tx, ty);
            return step;
        }

        [Fact]
        public void FirstMoveOfWhite()
        {
            ChessBoard board = new ChessBoard();
            Assert.Equal(40, board.InitChessMap().Count);

            SStepData step = Step(board, 1, 6, 2, 5);
            Assert.True(board.IsValidPick(step.From));
            Assert.True(board.IsValidMove(step));

            SMoveChessResult result = board.MoveChess(step);
            Assert.Equal(EMoveChessResult.eMoveChessResult_OK, result.ResultType);
            Assert.True(result.StepOver);
            Assert.Equal(EChessType.eChessType_WhiteSoldier, board.GetChessData(2, 5).ChessType);
            Assert.True(board.IsCoordEmpty(1, 6));
            // 轮到黑方
            Assert.All(board.GetBestChessRoute(), r => Assert.Equal(EChessColor.eChessColor_Black, r.FromChess.ChessColor));
        }
    }
}

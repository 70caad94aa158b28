/*
 * These tests cover the draughts rules in ChessBoard on the default 10×10 board of 40 pieces, plus
 * one custom size. Some tests start from the opening position. Others clear the board, place
 * chosen pieces, and make one black move so that white is to play and its legal routes have been
 * computed. Play checks a move's pick and legality before making it, so every move also exercises
 * the validation. Snapshot flattens the board into a string, so positions can be compared after
 * replay, undo, redo and cloning.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TiaoQiRule;
using Xunit;

namespace ValreRen.Tests
{
    public class TiaoQiRuleTests
    {
        /// <summary>
        /// These short aliases keep the piece lists in the test positions readable.
        /// </summary>
        private const EChessType BS = EChessType.eChessType_BlackSoldier;
        private const EChessType BK = EChessType.eChessType_BlackKing;
        private const EChessType WS = EChessType.eChessType_WhiteSoldier;
        private const EChessType WK = EChessType.eChessType_WhiteKing;

        private static SStepData Step(ChessBoard board, int fx, int fy, int tx, int ty)
        {
            SStepData step = new SStepData();
            step.From = board.GetChessData(fx, fy);
            step.To = board.GetChessData(tx, ty);
            return step;
        }

        private static SMoveChessResult Play(ChessBoard board, int fx, int fy, int tx, int ty)
        {
            SStepData step = Step(board, fx, fy, tx, ty);
            // Every move made through Play must first pass IsValidPick and IsValidMove, so an
            // illegal scripted move fails the test here.
            Assert.True(board.IsValidPick(step.From));
            Assert.True(board.IsValidMove(step));
            return board.MoveChess(step);
        }

        private static SChessData Piece(int x, int y, EChessType type)
        {
            SChessData chess = new SChessData();
            chess.mPoint = new Point(x, y);
            chess.ChessType = type;
            // The colour follows from the type, so callers give only the type.
            chess.ChessColor = (type == BS || type == BK) ? EChessColor.eChessColor_Black : EChessColor.eChessColor_White;
            return chess;
        }

        /// <summary>
        /// 摆出给定局面：黑方在 (0,7) 的兵先走一步到 (1,8)，规则随之算出白方的路线
        /// </summary>
        private static ChessBoard WhiteToMove(params SChessData[] pieces)
        {
            ChessBoard board = new ChessBoard();
            board.InitChessMap();
            // Wiping the opening position leaves only the given pieces and the one black soldier
            // added next.
            board.Clear(board.GetChessMap(), EChessType.eChessType_None);
            board.AddChess(pieces.ToList());
            board.AddChess(Piece(0, 7, BS));
            // This move makes white the side to move and makes the board compute white's routes.
            // The black soldier stays at (1,8) in every such position, so black is never left
            // without pieces unless white captures it.
            board.MoveChess(Step(board, 0, 7, 1, 8));
            return board;
        }

        private static string Snapshot(ChessBoard board)
        {
            // The board map is a list of rows, flattened row by row into the integer piece types
            // joined by commas.
            return string.Join(",", board.GetChessMap().SelectMany(row => row).Select(t => (int)t));
        }

        private static int CaptureCount(ChessBoard board)
        {
            return board.GetBestChessRoute().Max(r => r.EatRoute.Count);
        }

        [Fact]
        public void SetUpBoardOfAnySize()
        {
            ChessBoard board = new ChessBoard();
            // Setting the size before InitChessMap makes the opening rows fit an 8×8 board.
            board.SetGridSize(8, 8);
            List<SChessData> pieces = board.InitChessMap();

            Assert.Equal(new Size(8, 8), board.GetGridSize());
            Assert.Equal(12, pieces.Count(p => p.ChessType == BS && p.mPoint.Y < 3));
            Assert.Equal(12, pieces.Count(p => p.ChessType == WS && p.mPoint.Y > 4));
            // Every piece stands on a square where x + y is odd, which are the dark squares used
            // for play.
            Assert.All(pieces, p => Assert.Equal(1, (p.mPoint.X + p.mPoint.Y) % 2));
        }

        [Fact]
        public void FirstMoveOfWhiteAndIllegalOnes()
        {
            ChessBoard board = new ChessBoard();
            // The default board holds 40 pieces in the opening position, 20 for each side.
            Assert.Equal(40, board.InitChessMap().Count);

            Assert.False(board.IsValidPick(board.GetChessData(2, 3)));      // 黑方棋子
            Assert.False(board.IsValidPick(board.GetChessData(0, 7)));      // 被挡住的白兵
            Assert.False(board.IsValidMove(Step(board, 1, 6, 1, 5)));       // 不是斜走
            Assert.False(board.IsValidMove(Step(board, 0, 7, 1, 6)));       // 落点有子

            SMoveChessResult result = Play(board, 1, 6, 2, 5);
            Assert.Equal(EMoveChessResult.eMoveChessResult_OK, result.ResultType);
            // StepOver is true because a plain move ends the turn, unlike a hop in the middle of a
            // capture chain.
            Assert.True(result.StepOver);
            Assert.Equal(WS, board.GetChessData(2, 5).ChessType);
            Assert.True(board.IsCoordEmpty(1, 6));
            // 轮到黑方
            Assert.All(board.GetBestChessRoute(), r => Assert.Equal(EChessColor.eChessColor_Black, r.FromChess.ChessColor));
        }

        [Fact]
        public void RoutesCaptureFirstLongestOnlyBackwardsAndKingsFly()
        {
            // (9,8) 能连吃两子，(1,6) 只能吃一子，(5,6) 只能平走：只有最长的连吃算数
            ChessBoard board = WhiteToMove(Piece(9, 8, WS), Piece(8, 7, BS), Piece(8, 5, BS), Piece(1, 6, WS), Piece(2, 5, BS), Piece(5, 6, WS));
            // (9,8) captures over (8,7) to (7,6), then over (8,5) to (9,4). That is two captures,
            // against one for (1,6), so only the two-capture routes are kept.
            Assert.NotEmpty(board.GetBestChessRoute());
            Assert.All(board.GetBestChessRoute(), r => Assert.Equal(2, r.EatRoute.Count));
            Assert.True(board.IsValidPick(board.GetChessData(9, 8)));
            Assert.False(board.IsValidPick(board.GetChessData(1, 6)));
            Assert.False(board.IsValidPick(board.GetChessData(5, 6)));

            // 兵可以向后吃
            board = WhiteToMove(Piece(5, 6, WS), Piece(6, 7, BS), Piece(9, 6, WS));
            ChessRoute back = Assert.Single(board.GetBestChessRoute());
            // White soldiers advance toward smaller y. Capturing over (6,7) to land on (7,8) is
            // therefore a backward capture, and MyRoute[1] is the first landing square.
            Assert.Equal(new Point(7, 8), back.MyRoute[1].mPoint);

            // 王沿斜线飞行
            board = WhiteToMove(Piece(9, 2, WK));
            // From (9,2) a king reaches (8,1) and (7,0) on one diagonal and the seven squares
            // (8,3) to (2,9) on the other, giving 9 routes. The black soldier at (1,8) is on
            // neither.
            Assert.Equal(9, board.GetBestChessRoute().Count);
            Assert.True(board.IsValidMove(Step(board, 9, 2, 2, 9)));
        }

        [Fact]
        public void CaptureChainHopByHopPromotesAtItsEnd()
        {
            ChessBoard board = WhiteToMove(Piece(5, 4, WS), Piece(4, 3, BS), Piece(2, 1, BS));

            SMoveChessResult first = Play(board, 5, 4, 3, 2);
            // The first hop leaves a capture available from (3,2), so the turn is not over and
            // GetTurnOfGame still reads 1.
            Assert.False(first.StepOver);
            Assert.Contains(first.DeadChessList, c => c.mPoint == new Point(4, 3) && c.ChessType == BS);
            Assert.True(board.IsCoordEmpty(4, 3));
            Assert.Equal(1, board.GetTurnOfGame());
            // While the chain is unfinished, only the next capture is accepted from the landing
            // square.
            Assert.False(board.IsValidMove(Step(board, 3, 2, 2, 1)));

            SMoveChessResult second = Play(board, 3, 2, 1, 0);
            Assert.True(second.StepOver);
            Assert.Contains(second.DeadChessList, c => c.mPoint == new Point(2, 1));
            // The chain ends on row 0, so the soldier is promoted there and the new king is
            // reported in AddChessList.
            Assert.Equal(WK, second.AddChessList[0].ChessType);
            Assert.Equal(WK, board.GetChessData(1, 0).ChessType);
            Assert.Equal(2, board.GetTurnOfGame());
            // Black still has its soldier at (1,8), so the game goes on.
            Assert.Equal(EMoveResult.eMoveResult_None, second.MoveResult);
        }

        [Fact]
        public void WinWhenRivalHasNoRouteAndDrawAfterKingOnlyTurns()
        {
            // 吃掉黑方最后一子
            ChessBoard board = WhiteToMove(Piece(0, 9, WS));
            // The white soldier jumps the black soldier at (1,8) and lands on (2,7). That removes
            // black's last piece, and black has no route left.
            Assert.Equal(EMoveResult.eMoveResult_Win, Play(board, 0, 9, 2, 7).MoveResult);

            // 双方只走王，超过 50 个回合判和
            board = WhiteToMove(Piece(9, 2, WK), Piece(9, 6, BK));
            Point[] white = { new Point(9, 2), new Point(8, 3) };
            Point[] black = { new Point(9, 6), new Point(8, 7) };
            int turn = 0;
            EMoveResult last;
            while (true)
            {
                // Even counters are white moves and odd ones black. from flips every two counters,
                // so each king shuttles between its two squares.
                Point[] king = turn % 2 == 0 ? white : black;
                int from = (turn / 2) % 2;
                last = Play(board, king[from].X, king[from].Y, king[1 - from].X, king[1 - from].Y).MoveResult;
                if (last != EMoveResult.eMoveResult_None)
                {
                    break;
                }
                turn ++;
            }
            Assert.Equal(EMoveResult.eMoveResult_Draw, last);
            // The loop stops at counter 50, the 51st king-only move, so 50 such moves alone are
            // not yet a draw.
            Assert.Equal(50, turn);
        }

        /// <summary>
        /// 白 (1,6)-(2,5)，黑 (4,3)-(3,4)，白 (2,5) 吃 (3,4) 落 (4,3)
        /// </summary>
        private static ChessBoard ThreeMoves(out string start, out string end)
        {
            ChessBoard board = new ChessBoard();
            board.InitChessMap();
            start = Snapshot(board);
            Play(board, 1, 6, 2, 5);
            Play(board, 4, 3, 3, 4);
            // The white soldier jumps the black one that has just reached (3,4). After three moves
            // the board holds 39 pieces.
            Play(board, 2, 5, 4, 3);
            end = Snapshot(board);
            return board;
        }

        [Fact]
        public void ReplayGoesBackAndForwardAgain()
        {
            string start, end;
            ChessBoard board = ThreeMoves(out start, out end);
            Assert.Equal(3, board.Replay_GetTotalStep());
            // The current step is a zero-based index into the replay list, so after three moves it
            // is 2.
            Assert.Equal(2, board.Replay_GetCurrentStep());

            // Step -1 is the position before the first recorded move, and PreviousStep from there
            // stays at the start.
            board.Replay_GotoStep(-1);
            Assert.Equal(start, Snapshot(board));
            board.Replay_PreviousStep();
            Assert.Equal(start, Snapshot(board));
            board.Replay_GotoStep(2);
            Assert.Equal(end, Snapshot(board));

            SChessChangeResult back = board.Replay_PreviousStep();
            // Stepping back over the capture reports the restored black soldier; stepping forward
            // removes it again.
            Assert.Contains(back.AddChessList, c => c.mPoint == new Point(3, 4) && c.ChessType == BS);
            Assert.Equal(1, board.Replay_GetCurrentStep());
            SChessChangeResult next = board.Replay_NextStep();
            Assert.Contains(next.DeadChessList, c => c.mPoint == new Point(3, 4));
            Assert.Equal(end, Snapshot(board));
        }

        [Fact]
        public void ReplayNextStepStopsAtTheLastEntry()
        {
            ChessBoard board = new ChessBoard();
            board.InitChessMap();
            string start = Snapshot(board);
            Play(board, 1, 6, 2, 5);

            // With only one recorded move the current step is already the last entry, so NextStep
            // leaves it at 0.
            board.Replay_NextStep();
            Assert.Equal(0, board.Replay_GetCurrentStep());
            Assert.Equal(1, board.Replay_GetTotalStep());
            board.Replay_PreviousStep();
            Assert.Equal(start, Snapshot(board));
        }

        [Fact]
        public void BoardQueriesEditsAndClone()
        {
            string start, end;
            ChessBoard board = ThreeMoves(out start, out end);
            Assert.Equal(39, board.GetChessList().Count);
            // Black has lost one of its 20 pieces to the capture.
            Assert.Equal(19, board.GetChessList(EChessColor.eChessColor_Black).Count);

            ChessBoard clone = board.CloneChessBoard();
            // The map has one entry per row, 10 on the default board.
            Assert.Equal(10, clone.GetChessMap().Count);
            Assert.Equal(39, clone.GetChessList().Count);
            Assert.Equal(end, Snapshot(clone));

            clone.RemoveChess(4, 3);
            clone.AddChess(Piece(5, 4, WK));
            Assert.True(clone.IsCoordEmpty(4, 3));
            Assert.Equal(WK, clone.GetChessData(5, 4).ChessType);
            // Changes to the clone leave the original board untouched.
            Assert.Equal(WS, board.GetChessData(4, 3).ChessType);
            // Coordinates run 0 to 9, so x = 10 is off the board.
            Assert.False(board.IsCoordOnBoard(10, 0));
        }

        [Fact]
        public void KingChainPassesBackOverItsStartSquare()
        {
            // The king captures (4,3) landing on (5,4), then (6,3) landing on (7,2), then (6,1)
            // landing on (5,0). Its fourth capture flies through (4,1) and its own emptied start
            // square (3,2), over (2,3), to (1,4).
            ChessBoard board = WhiteToMove(Piece(3, 2, WK), Piece(4, 3, BS), Piece(6, 3, BS), Piece(6, 1, BS), Piece(2, 3, BS));
            Assert.All(board.GetBestChessRoute(), r => Assert.Equal(4, r.EatRoute.Count));
            Assert.Contains(board.GetBestChessRoute(), r => r.MyRoute.Last().mPoint == new Point(1, 4));
        }

        [Fact]
        public void UndoThenRedoAndRetract()
        {
            ChessBoard board = new ChessBoard();
            board.InitChessMap();
            Assert.False(board.IsUndoEnable());
            // With no moves played, undo is disabled and UndoMove returns null.
            Assert.Null(board.UndoMove(false));
            Play(board, 1, 6, 2, 5);
            Play(board, 4, 3, 3, 4);
            string beforeCapture = Snapshot(board);
            Play(board, 2, 5, 4, 3);
            string afterCapture = Snapshot(board);
            Assert.False(board.IsRedoEnable());

            SChessChangeResult undo = board.UndoMove(false);
            Assert.Contains(undo.AddChessList, c => c.mPoint == new Point(3, 4) && c.ChessType == BS);
            Assert.Equal(beforeCapture, Snapshot(board));
            Assert.True(board.IsRedoEnable());
            // Undoing the capture gives the turn back to white, and the capture obligation is
            // computed again.
            Assert.Equal(2, board.GetTurnOfGame());
            // 又轮到白方，且必须吃子
            Assert.True(board.IsValidMove(Step(board, 2, 5, 4, 3)));
            Assert.All(board.GetBestChessRoute(), r => Assert.Single(r.EatRoute));

            SChessChangeResult redo = board.RedoMove();
            Assert.Contains(redo.DeadChessList, c => c.mPoint == new Point(3, 4));
            Assert.Equal(afterCapture, Snapshot(board));
            Assert.Equal(3, board.GetTurnOfGame());
            Assert.All(board.GetBestChessRoute(), r => Assert.Equal(EChessColor.eChessColor_Black, r.FromChess.ChessColor));
            Assert.False(board.IsRedoEnable());

            // 悔棋把这一步删掉，不能再重做
            board.UndoMove(true);
            Assert.Equal(beforeCapture, Snapshot(board));
            Assert.False(board.IsRedoEnable());
            Assert.Equal(2, board.Replay_GetTotalStep());

            // 撤销后走另一步，被撤销的那一步也不能再重做
            board.UndoMove(false);
            Play(board, 6, 3, 5, 4);
            Assert.False(board.IsRedoEnable());
            Assert.Equal(2, board.Replay_GetTotalStep());
        }
    }
}

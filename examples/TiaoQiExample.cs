/*
 * Plays three moves of international draughts on a fresh board, printing the number of routes
 * before each move and the outcome after it. It then undoes and redoes the last move. Each move is
 * checked with IsValidPick and IsValidMove before MoveChess, so an illegal move is reported and
 * skipped without changing the board.
 */
using System;
using System.Linq;
using TiaoQiRule;

namespace Examples
{
    /// <summary>
    /// 国际跳棋规则：开局后走三步，第三步吃子，打印每一步的结果
    /// </summary>
    internal static class TiaoQiExample
    {
        public static void Run()
        {
            ChessBoard board = new ChessBoard();
            Console.WriteLine("pieces: {0}", board.InitChessMap().Count);

            Move(board, 1, 6, 2, 5);
            Move(board, 4, 3, 3, 4);
            Move(board, 2, 5, 4, 3);

            SChessChangeResult undo = board.UndoMove(false);
            Console.WriteLine("undo: put back {0}", string.Join(" ", undo.AddChessList.Select(c => c.ChessType + "@" + c.mPoint)));
            board.RedoMove();
            Console.WriteLine("redo: {0} pieces on the board, turn {1}", board.GetChessList().Count, board.GetTurnOfGame());
        }

        private static void Move(ChessBoard board, int fx, int fy, int tx, int ty)
        {
            SStepData step = new SStepData();
            step.From = board.GetChessData(fx, fy);
            step.To = board.GetChessData(tx, ty);
            // The first route's piece colour is printed, so the side to move must have at least
            // one route or the indexer throws.
            Console.WriteLine("routes for {0}: {1}", board.GetBestChessRoute()[0].FromChess.ChessColor, board.GetBestChessRoute().Count);
            if (!board.IsValidPick(step.From) || !board.IsValidMove(step))
            {
                Console.WriteLine("({0},{1}) -> ({2},{3}) is not legal", fx, fy, tx, ty);
                return;
            }
            SMoveChessResult result = board.MoveChess(step);
            // The capture count printed is DeadChessList.Count minus one; a list of 2 prints 1.
            Console.WriteLine("({0},{1}) -> ({2},{3}): {4}, captured {5}, step over {6}, result {7}",
                fx, fy, tx, ty, result.ResultType, result.DeadChessList.Count - 1, result.StepOver, result.MoveResult);
        }
    }
}

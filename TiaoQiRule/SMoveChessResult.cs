/*
 * A board change for one step, plus its outcome.
 */
namespace TiaoQiRule
{
    public class SMoveChessResult : SChessChangeResult
    {
        public SMoveChessResult()
        {
            ResultType = EMoveChessResult.eMoveChessResult_Error;
            ErrorType = EMoveErrorType.eMoveErrorType_None;
            // StepOver stays true unless a capture chain still has jumps left; ResultType starts
            // as Error until a move is applied.
            StepOver = true;
            MoveResult = EMoveResult.eMoveResult_None;
        }

        public EMoveChessResult ResultType
        {
            set;
            get;
        }

        public EMoveErrorType ErrorType
        {
            set;
            get;
        }

        public string        ErrorMsg
        {
            set;
            get;
        }

        public bool StepOver
        {
            set;
            get;
        }

        public EMoveResult MoveResult
        {
            set;
            get;
        }

    }
}

/*
 * Enumerations for piece colors, piece types, and the outcomes of a move and of a game.
 */
namespace TiaoQiRule
{
    /// <summary>
    /// Black = 1 and White = 2; ChessBoard relies on this when it takes 3 - color for the opposite
    /// side.
    /// </summary>
    public enum EChessColor
    {
        eChessColor_None,
        eChessColor_Black,
        eChessColor_White
    }

    public enum EChessType
    {
        eChessType_None,
        eChessType_BlackSoldier,
        eChessType_BlackKing,
        eChessType_WhiteSoldier,
        eChessType_WhiteKing,        
    }



    public enum EMoveChessResult
    {
        eMoveChessResult_NotSolved = -1,
        eMoveChessResult_Error,
        eMoveChessResult_OK,
    }
    public enum EMoveErrorType
    {
        eMoveErrorType_None,
        eMoveErrorType_CoordNotEmpty,
        eMoveErrorType_MustEat,
        eMoveErrorType_NotBestRoute,
        eMoveErrorType_ReiterationHomomorphism,
    }

    public enum EMoveResult
    {
        eMoveResult_None,
        eMoveResult_Win,
        eMoveResult_Draw,
    }
}

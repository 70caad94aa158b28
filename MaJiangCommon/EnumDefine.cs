/*
 * Shared enumerations for a mahjong game, covering tile suits, frozen combination kinds, sound
 * requests, tile states, orientations and game types, plus an interface exposing a settable choice
 * index.
 */
using System.Windows.Forms;

namespace MaJiangCommon
{
	public interface OPControl
	{
		int ChoiceIndex
		{
			get; 
			set;
		}
	}
	/// <summary>
	/// Members take implicit values from 0 in order, so TypeNone is 6; reordering them changes any
	/// stored or compared numeric values.
	/// </summary>
	public enum ETileSuit
	{
		CHARACTER,
		BAMBOO,
		BALL,
		WIND,
		DRAGON,
		FLOWER,
        TypeNone,
	}
	public enum FrozenType
	{
		FROZEN_SEQUENCE,
		FROZEN_TRIPLET,
		FROZEN_UPQUADRUPLET,
		FROZEN_LIGHTQUADRUPLET,
		FROZEN_DARKQUADRUPLET,
		FROZEN_RAIDWIN,
		FROZEN_WIN,
        FROZEN_TING,
	}
	public enum ESoundRequest
	{
		eSoundRoundStart,
		eSoundWin,
		eSoundLose,
		eSoundDraw,
		eSoundChi,
		eSoundGang,
		eSoundPeng,
		eSoundHu,
		eSoundTile,
        eSoundGotFlower,
        eSoundSankou,//散口
        eSoundZimo,//自摸
        eSoundTing//听
	}
	public enum ETileState
	{
		eTileState_Stand,
		eTileState_Up,
		ETileState_Down
	}
	public enum ETileOrientation
	{
		eTileOri_Down,
		eTileOri_Right,
		eTileOri_Up,
		eTileOri_Left,
	}
	public enum EMaJiangGameType
	{
		eGameType_ShangHai,
		eGameType_BaiDa,
		eGameType_TuiDaoHu
	}

}

/*
 * A WinForms board control for a four-seat or two-seat mahjong table. OnLoad builds a tree of item
 * containers for hands, walls, rivers, melds, shown tiles and action prompts. The control scales
 * and draws that tree itself in OnPaint, and routes mouse events to items by hit testing. Server
 * seat numbers become screen positions through Chair_S_to_C, which player info, sounds, arrows and
 * wall lookups all use. Timers are created in InitializeComponent and started by the helper
 * methods; their tick handlers are virtual hooks for derived boards. GameReset and the wall
 * helpers rely on the arrays that OnLoad fills, so they must run after it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Controls.Item;
using ValreRen.Controls;


namespace MaJiangCommon
{
	/// <summary>
	/// Base board that derived games extend by overriding the virtual timer, click and result-form
	/// hooks; everything here is layout, seat mapping, wall bookkeeping and input routing.
	/// </summary>
	public class GenericMJBoard : MJBoard
	{
		/// <summary>
		/// Room data is ignored at this level; a derived board must override this to react to it.
		/// </summary>
		public override void OnReceiveRoomData(byte[] data)
		{
		
		}

		////start 成员…………………………
		protected ItemContainer _pRootGame = new ItemContainer();
		/// <summary>
		/// Holds the hand, frozen and show arrays of all four chairs, so they are laid out and
		/// scaled together.
		/// </summary>
		protected ItemContainer _pHandContainer = new ItemContainer();
		protected ItemContainer _pRiverContainer = new ItemContainer();
		protected ItemContainer _pWallContainer = new ItemContainer();
		protected ItemContainer _pActionContainer = new ItemContainer();
		/// <summary>
		/// Each per-player array is indexed by client chair, not server seat. OnLoad gives chair 0
		/// the bottom (Down orientation), 1 the right, 2 the top and 3 the left.
		/// </summary>
		protected HandTiles[] _handTiles = new HandTiles[4];
		protected RiverTiles[] _riverTiles = new RiverTiles[4];
		protected WallTiles[] _wallTiles = new WallTiles[4];
        protected MJActionContainer[] _pActionTiles = new MJActionContainer[4];
        protected ShowTiles[] _showTiles = new ShowTiles[4];
        protected FrozenContainer[] _FrozenTiles = new FrozenContainer[4];
		protected MJPlayerInfo[] _PlayerInfos = new MJPlayerInfo[4];
		/// <summary>
		/// Created outside this file. OnGameFormMoved positions it next to the local hand, and
		/// GameReset closes it and sets it to null.
		/// </summary>
		protected FrozenOPForm _pFrozenOP;
		protected BetAndTimesBoard _BetAndTimes = new BetAndTimesBoard();

		protected ClockBoard _pClock = new ClockBoard();
		protected ResultForm _pGameOver = new ResultForm();
		protected DiceBoard _pDiceBoard1;
		protected DiceBoard _pDiceBoard2;

		protected bool _bIsMyTurn = false;
		/// <summary>
		/// Both lengths are in milliseconds and are set by GameInit: 20000 for a discard, 10000 for
		/// a choice.
		/// </summary>
		protected int _iDiscardTimerLength;
		protected int _iChoiceTimerLength;
		protected string _strSaveFilePathName;
		protected int _iMasterChar = 0;
		protected int _iRound = 0;
		protected int _iDice1 = 0;
		protected int _iDice2 = 0;
		/// <summary>
		/// -1 means no previous dealer; GameInit restores this value each round.
		/// </summary>
		protected int _iOldMaster = -1;
		protected bool _bGameOverPlayerEsc = false;
		protected int _iCurFlowerIndex = 0;
		/// <summary>
		/// TimerDiceUpdate_Tick adds 100 to this on every tick and ends the dice animation once it
		/// reaches 1000.
		/// </summary>
		protected int _iSliceUpdateTime = 0;
		protected List<int> _AddFlowerList = new List<int>();
		protected List<int> _CurBansList = new List<int>();
		protected MJActionContainer  _pIndexImageActionOld = null;
		/// <summary>
		/// The local player's server seat; Chair_S_to_C measures every other seat relative to it.
		/// </summary>
		protected int MySeatNum { get; set; }
		protected bool _bPlaybackMode;
		protected bool _bWatchMode;
		protected Image _bgCenter = null;
		/// <summary>
		/// Becomes true only at the end of OnLoad, so OnSizeChanged does not move the result form
		/// before it is set up.
		/// </summary>
		protected bool _bLoaded = false;
		/// <summary>
		/// Two-player layout: only chairs 0 and 2 are used, and only walls 0 and 2 are filled, with
		/// 72 wall tiles in total.
		/// </summary>
		protected bool _isTwoSite = false;

		//end 成员……………………

        public GenericMJBoard()
		{
			// InitializeComponent must run first because it creates the timers, dice and player
			// panels that OnLoad later picks up.
			this.InitializeComponent();
			this.DoubleBuffered = true;

			
		}

		/// <summary>
		/// Resets per-round turn state; GameReset calls it before clearing the tiles.
		/// </summary>
		protected void GameInit()
		{
			_iOldMaster = -1;
			_pIndexImageActionOld = null;
			_bIsMyTurn = false;
			_iChoiceTimerLength = 10000;
			_iDiscardTimerLength = 20000;
			_strSaveFilePathName = "";
		}

		/// <summary>
		/// In four-seat mode the result equals (iS - MySeatNum + 4) % 4, so the local seat always
		/// lands on chair 0 (bottom). For example, MySeatNum 2 and iS 1 give 3 (left). With
		/// MySeatNum 0 the seat passes through unchanged; any unknown MySeatNum gives 0.
		/// </summary>
		protected int Chair_S_to_C(int iS)
		{
			// With two seats the local player sits at chair 0 and the other player at chair 2
			// (top); any nonzero iS counts as the other seat when MySeatNum is 0.
			if (_isTwoSite)
			{
				if (0 == MySeatNum)
				{
					if (0 == iS)
					{
						return 0;
					}
					else
					{
						return 2;
					}
				}
				else if (1 == MySeatNum)
				{
					if (0 == iS)
					{
						return 2;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return 0;
				}
			}
			else
			{
				if (0 == MySeatNum)
				{
					return iS;
				}
				else if (1 == MySeatNum)
				{
					if (0 == iS)
					{
						return 3;
					}
					else if (1 == iS)
					{
						return 0;
					}
					else if (2 == iS)
					{
						return 1;
					}
					else
					{
						return 2;
					}
				}
				else if (2 == MySeatNum)
				{
					if (0 == iS)
					{
						return 2;
					}
					else if (1 == iS)
					{
						return 3;
					}
					else if (2 == iS)
					{
						return 0;
					}
					else
					{
						return 1;
					}
				}
				else if (3 == MySeatNum)
				{
					if (0 == iS)
					{
						return 1;
					}
					else if (1 == iS)
					{
						return 2;
					}
					else if (2 == iS)
					{
						return 3;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// The clock control receives the chair and value, and the timer ticks once a second into
		/// TimerClock_Tick. Passing bKillOld stops the running timer before it is restarted.
		/// </summary>
		protected void StartClockTimer(int iChar, int iValue, bool bKillOld = false)
		{
			if (bKillOld)
			{
				_uTimerClock.Stop();
			}

			_pClock.NextTurn(iChar, iValue);

			_uTimerClock.Interval = 1000;
			_uTimerClock.Start();
		}

		/// <summary>
		/// Returns the interval actually used, in milliseconds. bAuto shortens it to 2000;
		/// otherwise _iChoiceTimerLength applies. The tick goes to TimerNewChoice_Tick.
		/// </summary>
		protected int StartNewChoiceTimer(int iChar, bool bKillOld = false, bool bAuto = false)
		{
			if (bKillOld)
			{
				_uTimerNewChoice.Stop();
			}

			int i = _iChoiceTimerLength;
			if (bAuto)
			{
				i = 2000;
			}
			_uTimerNewChoice.Interval = i;
			_uTimerNewChoice.Start();
			return i;
		}

        /// <summary>
        /// Same pattern as the choice timer, but it drives _uTimerSelfStandUp with
        /// _iDiscardTimerLength, or 2000 ms when bAuto is set.
        /// </summary>
        protected int StartDiscardTimer(int iChar, bool bKillOld = false, bool bAuto = false)
		{
			if (bKillOld)
			{
                _uTimerSelfStandUp.Stop();
			}

			int i = _iDiscardTimerLength;
			if (bAuto)
			{
				i = 2000;
			}
            _uTimerSelfStandUp.Interval = i;
            _uTimerSelfStandUp.Start();
			return i;
		}
		/// <summary>
		/// Hides the wall tile at a linear wall index and returns the global rectangle of that
		/// whole wall side, which is the area that needs repainting.
		/// </summary>
		protected Rectangle HideUnused(int iIndex)
		{
			int iX = 0;
			int iY = 0;
			Tile pTile = FindUnused(iIndex, ref iX, ref iY);
			pTile.SetShow(false);
			return _wallTiles[iY].GetGlobalRect();
		}

		/// <summary>
		/// Turns a linear wall index into a wall side (iY) and an item slot (iX). Each side holds
		/// 36 tiles, so iY = index / 36. In four-seat mode sides 1 and 3 are swapped before the
		/// seat mapping, because the wall is counted against the seat order.
		/// </summary>
		protected Tile FindUnused(int iIndex, ref int iX, ref int iY)
		{

			iY = iIndex / 36;
			iX = iIndex % 36;
			if (!_isTwoSite)
			{
				if (1 == iY)
				{
					iY = 3;
				}
				else if (3 == iY)
				{
					iY = 1;
				}
			}
			iY = this.Chair_S_to_C(iY);

			// A pair of consecutive indices is split 18 slots apart, one in 18–35 and one in 0–17,
			// counting back from the end of the row. For example, with four seats and MySeatNum 0,
			// index 40 gives side 1, swapped to 3 and then chair 3, iX 4 even, so slot 33. Index
			// 41 lands on slot 15.
			if (0 == iY)
			{
				if (iX % 2 == 0)
				{
					iX = 35 - iX / 2;
				}
				else
				{
					iX = 17 - iX / 2;
				}
			}
			else if (1 == iY)
			{
				if (iX % 2 == 0)
				{
					iX = 17 - iX / 2;
				}
				else
				{
					iX = 35 - iX / 2;
				}
			}
			else if (2 == iY)
			{
				if (iX % 2 == 0)
				{
					iX = 17 - iX / 2;
				}
				else
				{
					iX = 35 - iX / 2;
				}
			}
			else if (3 == iY)
			{
				if (iX % 2 == 0)
				{
					iX = 35 - iX / 2;
				}
				else
				{
					iX = 17 - iX / 2;
				}
			}
			return (Tile)_wallTiles[iY].GetItemByIndex(iX);
		}

		/// <summary>
		/// Bits 8–15 of iSpec hold the taker's server seat; a value of 4 or more returns -1.
		/// iHelper is the seat distance from chair to taker, folded into 1, -1 or 2. A distance of
		/// 0 matches no branch and also returns -1.
		/// </summary>
		protected int FindArrowID(int iSpec, int chair)
		{
			int direction = this.Chair_S_to_C(chair);
			int iRet = -1;
			int iTakerC = (0x0000FF00 & iSpec) >> 8;
			if (iTakerC < 0 || iTakerC >= 4)
				return iRet;
			int iHelper = chair - iTakerC;
			if (iHelper == -3)
				iHelper = 1;
			else if (iHelper == 3)
				iHelper = -1;
			if (iHelper == -2)
				iHelper = 2;

			// The arrow id depends on where the chair sits on screen. For example, MySeatNum 0,
			// chair 2 and taker 1 give direction 2 and iHelper 1, so the result is 1.
			if (0 == direction)
			{
				if (1 == iHelper)
				{
					iRet = 0;
				}
				else if (-1 == iHelper)
				{
					iRet = 1;
				}
				else if (2 == iHelper)
				{
					iRet = 2;
				}
			}
			else if (1 == direction)
			{
				if (1 == iHelper)
				{
					iRet = 3;
				}
				else if (-1 == iHelper)
				{
					iRet = 2;
				}
				else if (2 == iHelper)
				{
					iRet = 0;
				}
			}
			else if (2 == direction)
			{
				if (1 == iHelper)
				{
					iRet = 1;
				}
				else if (-1 == iHelper)
				{
					iRet = 0;
				}
				else if (2 == iHelper)
				{
					iRet = 3;
				}
			}
			else if (3 == direction)
			{
				if (1 == iHelper)
				{
					iRet = 2;
				}
				else if (-1 == iHelper)
				{
					iRet = 3;
				}
				else if (2 == iHelper)
				{
					iRet = 1;
				}
			}
			return iRet;
		}

		/// <summary>
		/// Turns off hit testing on the bottom hand so a spectator cannot pick tiles; the mouse-in
		/// and mouse-out hooks also check _bWatchMode.
		/// </summary>
		protected void SetWatchMode()
		{
			_bWatchMode = true;
			_handTiles[0].IsDoHitTest = false;
			base.Invalidate(false);
		}

		protected void UpdatePlayerInfo(int seatID, PlatformCommon.GamePlayer player, bool bMatch)
		{
			int chair = this.Chair_S_to_C(seatID);
			_PlayerInfos[chair].UpdatePlayerInfo(player, bMatch, _isTwoSite);
		}

		/// <summary>
		/// Builds the key passed to MaJiangConfig.GetSound. It starts with "s"; when a chair is
		/// given, "m" or "f" follows depending on the player's gender. With a chair but no player
		/// seated there, the method returns without playing anything.
		/// </summary>
		protected void MJGameSoundRequest(ESoundRequest eType, int chair = -1, int iParam = -1)
		{
			string str = "";
			str += "s";

			if (chair != -1)
			{
				int dirc = this.Chair_S_to_C(chair);
				if (null == _PlayerInfos[dirc].Player)
					return;
				str += ((PlatformCommon.UserInfo)_PlayerInfos[dirc].Player).Male ? "m" : "f";
			}
			switch (eType)
			{
				// Round start, win and lose replace the whole key, so they get no prefix and no
				// gender letter.
				case ESoundRequest.eSoundRoundStart:
					str = "start";
					break;
				case ESoundRequest.eSoundWin:
					str = "win";
					break;
				case ESoundRequest.eSoundLose:
					str = "lose";
					break;
				case ESoundRequest.eSoundDraw:
					str += "huangfan";
					break;
				case ESoundRequest.eSoundChi:
					str += "chi";
					break;
				case ESoundRequest.eSoundPeng:
					str += "peng";
					break;
				case ESoundRequest.eSoundGang:
					str += "gang";
					break;
				case ESoundRequest.eSoundTing:
					str += "ting";
					break;
				case ESoundRequest.eSoundHu:
					str += "hu";
					break;
				case ESoundRequest.eSoundGotFlower:
					str += "hua";
					break;
				case ESoundRequest.eSoundSankou:
					str += "sankou";
					break;
				case ESoundRequest.eSoundZimo:
					str += "zimo";
					break;
				// iParam / 4 gives the tile kind: 0–8 "wan", 9–17 "tiao", 18–26 "tong", 27–33 the
				// honor names. For example, iParam 45 gives kind 11, so "tiao3", or "smtiao3" for
				// a male chair. A kind of 34 or more adds nothing, and the prefix alone is played.
				case ESoundRequest.eSoundTile:
					string s;
					int tileID = iParam / 4;
					if (tileID < 9)
					{
						s = string.Format("wan{0}", tileID + 1);
						str += s;
					}
					else if (tileID < 18)
					{
						s = string.Format("tiao{0}", tileID + 1 - 9);
						str += s;
					}
					else if (tileID < 27)
					{
						s = string.Format("tong{0}", tileID + 1 - 18);
						str += s;
					}
					else if (tileID < 34)
					{
						if (27 == tileID)
							str += "dong";
						else if (28 == tileID)
							str += "nan";
						else if (29 == tileID)
							str += "xi";
						else if (30 == tileID)
							str += "bei";
						else if (31 == tileID)
							str += "zhong";
						else if (32 == tileID)
							str += "fa";
						else if (33 == tileID)
							str += "bai";
					}
					break;
			}
			ClientCommon.Helper.Media.PlaySound(MaJiangConfig.GetSound(str));
		}

		/// <summary>
		/// Turns the wall tile at a linear index face up as tileID, using the same index mapping as
		/// HideUnused.
		/// </summary>
		protected void ChangeUnusedID(int iIndex, int tileID)
		{
			int iX=0;
			int iY=0;
			Tile pTile = FindUnused(iIndex, ref iX, ref iY);
			pTile.SetTileUp(tileID);

		}
		/// <summary>
		/// The build order matters. The child arrays are created and aligned, then added to their
		/// four containers, the containers are added to the root, and only then is the root sized
		/// and scaled. The root stays hidden until a derived board shows it.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			_pRootGame.SetShow(false);

			// Only the bottom (local) hand gets press and hover callbacks; the other hands cannot
			// be clicked.
			_handTiles[0] = new HandTiles(ETileOrientation.eTileOri_Down, 14);
			_handTiles[0].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignBottom));
			_handTiles[0].InitOnPressCallBack(_FOnClickStandUp);
			_handTiles[0].InitOnMouseInCallBack(_FOnMouseInStandUp);
			_handTiles[0].InitOnMouseOutCallBack(_FOnMouseOutStandUp);

			_handTiles[1] = new HandTiles(ETileOrientation.eTileOri_Right, 14);
			_handTiles[1].SetInitPosAlign(0.0f, 15.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignRight));

			_handTiles[2] = new HandTiles(ETileOrientation.eTileOri_Up, 14);
			_handTiles[2].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignTop));

			_handTiles[3] = new HandTiles(ETileOrientation.eTileOri_Left, 14);
			_handTiles[3].SetInitPosAlign(0.0f, 30.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignLeft));

			_wallTiles[0] = new WallTiles(ETileOrientation.eTileOri_Down, 18);
			_wallTiles[0].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignBottom));

			_wallTiles[1] = new WallTiles(ETileOrientation.eTileOri_Right, 18);
			_wallTiles[1].SetInitPosAlign(0.0f, 7.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignRight));

			_wallTiles[2] = new WallTiles(ETileOrientation.eTileOri_Up, 18);
			_wallTiles[2].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignTop));

			_wallTiles[3] = new WallTiles(ETileOrientation.eTileOri_Left, 18);
			_wallTiles[3].SetInitPosAlign(0.0f, 7.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignLeft));

			_riverTiles[0] = new RiverTiles(ETileOrientation.eTileOri_Down, MaJiangConfig.n_RiverTileCountEachLine);
			_riverTiles[0].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignLeft | ELayoutAlign.eLayoutAlignBottom));

			_riverTiles[1] = new RiverTiles(ETileOrientation.eTileOri_Right, MaJiangConfig.n_RiverTileCountEachLine);
			_riverTiles[1].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignRight | ELayoutAlign.eLayoutAlignBottom));

			_riverTiles[2] = new RiverTiles(ETileOrientation.eTileOri_Up, MaJiangConfig.n_RiverTileCountEachLine);
			_riverTiles[2].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignTop | ELayoutAlign.eLayoutAlignRight));

			_riverTiles[3] = new RiverTiles(ETileOrientation.eTileOri_Left, MaJiangConfig.n_RiverTileCountEachLine);
			_riverTiles[3].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignLeft | ELayoutAlign.eLayoutAlignTop));


			_FrozenTiles[0] = new FrozenContainer(ETileOrientation.eTileOri_Down);
			_FrozenTiles[0].SetInitPosAlign(-30.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignLeft | ELayoutAlign.eLayoutAlignBottom));

			_FrozenTiles[1] = new FrozenContainer(ETileOrientation.eTileOri_Right);
			_FrozenTiles[1].SetInitPosAlign(0.0f, 80.0f, (int)(ELayoutAlign.eLayoutAlignRight | ELayoutAlign.eLayoutAlignBottom));

			_FrozenTiles[2] = new FrozenContainer(ETileOrientation.eTileOri_Up);
			_FrozenTiles[2].SetInitPosAlign(100.0f, 5.0f, (int)(ELayoutAlign.eLayoutAlignTop | ELayoutAlign.eLayoutAlignRight));

			_FrozenTiles[3] = new FrozenContainer(ETileOrientation.eTileOri_Left);
			_FrozenTiles[3].SetInitPosAlign(0.0f, 120.0f, (int)(ELayoutAlign.eLayoutAlignLeft | ELayoutAlign.eLayoutAlignTop));

			_pActionTiles[0] = new MJActionContainer();
			_pActionTiles[0].SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignBottom));

			_pActionTiles[1] = new MJActionContainer();
			_pActionTiles[1].SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignRight));

			_pActionTiles[2] = new MJActionContainer();
			_pActionTiles[2].SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignTop));

			_pActionTiles[3] = new MJActionContainer();
			_pActionTiles[3].SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignLeft));

			_showTiles[0] = new ShowTiles(ETileOrientation.eTileOri_Down, 14);
			_showTiles[0].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignBottom));

			_showTiles[1] = new ShowTiles(ETileOrientation.eTileOri_Right, 14);
			_showTiles[1].SetInitPosAlign(0.0f, 15.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignRight));

			_showTiles[2] = new ShowTiles(ETileOrientation.eTileOri_Up, 14);
			_showTiles[2].SetInitPosAlign(0.0f, 0.0f, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignTop));

			_showTiles[3] = new ShowTiles(ETileOrientation.eTileOri_Left, 14);
			_showTiles[3].SetInitPosAlign(0.0f, 30.0f, (int)(ELayoutAlign.eLayoutAlignVCenter | ELayoutAlign.eLayoutAlignLeft));

			_pHandContainer.SetInitPosAlign(0, MaJiangConfig.n_HandSquareOffset, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));
			Size pSize = new Size(MaJiangConfig.n_HandSquareSize_X, MaJiangConfig.n_HandSquareSize_Y);
			_pHandContainer.SetSize(pSize);

			_pWallContainer.SetInitPosAlign(0, MaJiangConfig.n_WallSquareOffset, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));
			pSize = new Size(MaJiangConfig.n_WallSquareSize_X, MaJiangConfig.n_WallSquareSize_Y);
			_pWallContainer.SetSize(pSize);

			_pRiverContainer.SetInitPosAlign(0, MaJiangConfig.n_WallSquareOffset, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));
			pSize = new Size(MaJiangConfig.n_RiverSquareSize, MaJiangConfig.n_RiverSquareSize);
			_pRiverContainer.SetSize(pSize);

			_pActionContainer.SetInitPosAlign(MaJiangConfig.n_ActionSquareOffset_X, MaJiangConfig.n_ActionSquareOffset_Y, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));
            pSize = new Size(MaJiangConfig.n_ActionSquareSize_X, MaJiangConfig.n_ActionSquareSize_Y);
			_pActionContainer.SetSize(pSize);

			for (int i = 0; i < 4; ++i)
			{
				_pHandContainer.AddItem(_handTiles[i]);
				_pHandContainer.AddItem(_FrozenTiles[i]);
				_pHandContainer.AddItem(_showTiles[i]);
				_pWallContainer.AddItem(_wallTiles[i]);
				_pRiverContainer.AddItem(_riverTiles[i]);
				_pActionContainer.AddItem(_pActionTiles[i]);
			}

			_pRootGame.AddItem(_pWallContainer);
			_pRootGame.AddItem(_pHandContainer);
			_pRootGame.AddItem(_pRiverContainer);
			_pRootGame.AddItem(_pActionContainer);

			// Scale is measured against a 788x721 design size and uses the smaller axis so nothing
			// is clipped. For example, 804x670 gives 1.02 and 0.929, so 0.929.
			float fScaleX = this.Size.Width / 788f;
			float fScaleY = this.Size.Height / 721f;
			float fScale = Math.Min(fScaleX, fScaleY);
			_pRootGame.SetSize(this.Size, fScale);

			// Each used wall side gets 36 placeholder tiles, the layout FindUnused expects. In
			// two-seat mode sides 1 and 3 stay empty.
			for (int j = 0; j < _wallTiles.Length; ++j)
			{
				if (_isTwoSite && 1 == j % 2)
					continue;
				WallTiles pWallTiles = _wallTiles[j];
				for (int ii = 0; ii < 36; ++ii)
				{
					pWallTiles.AddTile(TileDef.InvalidTileID);
				}
			}

			// The designer places panel 0 at the bottom, 1 on the right, 2 at the top and 3 on the
			// left, which matches the chair order of the tile arrays.
			_PlayerInfos[0] = this.mjPlayerInfo_0;
			_PlayerInfos[1] = this.mjPlayerInfo_1;
			_PlayerInfos[2] = this.mjPlayerInfo_2;
			_PlayerInfos[3] = this.mjPlayerInfo_3;

			// The clock is centered 10 pixels above the middle. Anchor None makes WinForms keep
			// its relative position when the board resizes.
			this.Controls.Add(_pClock);
			Point pnt = new Point();
			pnt.X = (this.Size.Width - _pClock.Width) / 2;
			pnt.Y = (this.Size.Height - _pClock.Height) / 2 - 10;
			_pClock.Location = pnt;
			_pClock.Anchor = AnchorStyles.None;

			// The result form is positioned by hand at the board's center in screen coordinates;
			// it is re-centered on resize and when the game form moves.
			_pGameOver.StartPosition = FormStartPosition.Manual;
			_pGameOver.Location = GetScreenPoint(_pGameOver);
			_pGameOver.EOKEvent += new DOnOK(_DGameResultForm_OnOKEvent);
			_pGameOver.ECancelEvent += new DOnCancel(_DGameResultForm_OnCancelEvent);
			_pGameOver.Hide();

			_pDiceBoard1 = this.diceBoard1;
			_pDiceBoard2 = this.diceBoard2;
			_pDiceBoard1.Hide();
			_pDiceBoard2.Hide();
			_bLoaded = true;
		}

		/// <summary>
		/// This can run before OnLoad, for example when InitializeComponent sets Size, so the
		/// result form is only moved once _bLoaded is true. The root rescale uses the same rule as
		/// OnLoad.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.Invalidate();

			if (null != _pGameOver && _bLoaded)
			{
				_pGameOver.Location = GetScreenPoint(_pGameOver);
			}

			float fScaleX = this.Size.Width / 788f;
			float fScaleY = this.Size.Height / 721f;
			float fScale = Math.Min(fScaleX, fScaleY);
			_pRootGame.SetSize(this.Size, fScale);
		}


		/// <summary>
		/// The center image is drawn first, then the whole item tree from the control's origin, so
		/// tiles appear above the background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (null != _bgCenter)
			{
				Point pnt = new Point();
				pnt.X = (this.Size.Width - _bgCenter.Width) / 2;
				pnt.Y = (this.Size.Height - _bgCenter.Height) / 2;
				e.Graphics.DrawImage(_bgCenter, pnt.X, pnt.Y, _bgCenter.Width, _bgCenter.Height);
			}
			Point globalPoint = new Point(0, 0);
			_pRootGame.Draw(e.Graphics, globalPoint);
		}

		/// <summary>
		/// Places the frozen-option form so its top-left sits at the right edge of the local hand
		/// and its bottom lines up with the hand's bottom, converted to screen coordinates.
		/// </summary>
		public override void OnGameFormMoved()
		{
			if (null != _pFrozenOP)
			{
				Point ptFOP = this.PointToScreen(Point.Empty);
				Rectangle testRectangle = _handTiles[0].GetGlobalRect();
				Point ptOffset = new Point(testRectangle.Right, testRectangle.Bottom);
				ptFOP.Offset(ptOffset);
				ptFOP.Offset(0, -_pFrozenOP.Height);
				_pFrozenOP.Location = ptFOP;
			}

			if (null != _pGameOver)
			{
				_pGameOver.Location = GetScreenPoint(_pGameOver);
			}
		}

		/// <summary>
		/// Empty hooks that derived boards override; OnLoad and InitializeComponent already wire
		/// them to the result form, the tiles and the timers.
		/// </summary>
		protected virtual void _DGameResultForm_OnOKEvent()
		{
		}

		protected virtual void _DGameResultForm_OnCancelEvent()
		{
		}
		protected virtual void _FOnClickStandUp(ItemBase pSender)
		{
		}

        protected virtual void _FOnClickFrozenOP(object sender, EventArgs e)
        {

        }

		/// <summary>
		/// Raises the hovered hand tile by n_MouseInTileOffset times its scale. The repaint area
		/// starts from the tile's current rectangle, is stretched upward by the same offset, and
		/// gets a 2-pixel margin so both old and new positions are redrawn.
		/// </summary>
		protected virtual void _FOnMouseInStandUp(ItemBase pSender)
		{
			if (_bWatchMode)
				return;
			Rectangle testRectangle = pSender.GetGlobalRect();
			int offSet = (int)(MaJiangConfig.n_MouseInTileOffset * pSender.Scale);
			testRectangle.Y -= offSet;
			testRectangle.Height += offSet;
			Point pnt = pSender.Position;
			pnt.Offset(0, -offSet);
			pSender.Position = pnt;
			testRectangle.Y -= 2;
			testRectangle.Height += 4;
			testRectangle.X -= 2;
			testRectangle.Width += 4;
			this.Invalidate(testRectangle, false);
		}

		/// <summary>
		/// Undoes the mouse-in raise by the same scaled offset; it must stay paired with
		/// _FOnMouseInStandUp or tiles drift. The rectangle is taken at the raised position and
		/// stretched downward to cover where the tile lands.
		/// </summary>
		protected virtual void _FOnMouseOutStandUp(ItemBase pSender)
		{
			if (_bWatchMode)
				return;
			Rectangle testRectangle = pSender.GetGlobalRect();
			int offSet = (int)(MaJiangConfig.n_MouseInTileOffset * pSender.Scale);
			testRectangle.Height += offSet;
			Point pnt = pSender.Position;
			pnt.Offset(0, offSet);
			pSender.Position = pnt;
			testRectangle.Y -= 2;
			testRectangle.Height += 4;
			testRectangle.X -= 2;
			testRectangle.Width += 4;
			this.Invalidate(testRectangle, false);
		}

		/// <summary>
		/// Runs GameInit, hides the result form, and hides the dice only when bResetDice is set, so
		/// a caller can keep the last roll visible. It then empties every chair's tiles, resets
		/// flower counts and dealer marks, and stops the clock.
		/// </summary>
		protected virtual void GameReset(bool bResetDice=true)
		{
			GameInit();

			_pGameOver.Reset();
			_pGameOver.Hide();
			if(bResetDice)
				{
				_pDiceBoard1.Hide();
				_pDiceBoard2.Hide();
				}

			for (int i = 0; i < 4; ++i)
			{
				if (null != _pFrozenOP)
				{
					_pFrozenOP.Close();
					_pFrozenOP = null;
				}
				_showTiles[i].RemoveAll();
				_showTiles[i].FrozenTimes = 0;
				_handTiles[i].RemoveAll();
				_handTiles[i].FrozenTimes = 0;
				_riverTiles[i].RemoveAll();

				// Every wall tile is turned face down and shown again. The null check ends the
				// scan of a side at the first index with no tile, which covers the empty sides in
				// two-seat mode.
				for (int j = 0; j < 4; j++)
				{
					for (int k = 0; k < 36; k++)
					{
						Tile testTile = (Tile)_wallTiles[j].GetItemByIndex(k);
						if (null == testTile)
							break;

						testTile.SetTileDown();
						testTile.SetShow(true);
					}
				}

				_FrozenTiles[i].RemoveAll();
				_PlayerInfos[i].FlowerCount = 0;
				_PlayerInfos[i].SetMaster(false);
				_pClock.StopClock();
				_pActionTiles[i].SetShow(false);
			}
		}

		/// <summary>
		/// Hides every wall tile outside the live range iStart..iEnd, inclusive; when iStart is
		/// past iEnd, the live range wraps around the end. For example, with four seats, 10..100
		/// hides 0–9 and 101–143, and 130..20 hides 21–129. All walls are then refreshed and the
		/// board repainted.
		/// </summary>
		protected virtual void UpdateUnused(int iStart, int iEnd)
		{
			int iMax = 144;
			if (_isTwoSite)
				iMax = 72;
			Rectangle rectangle = new Rectangle(0, 0, 0, 0);
			if (iStart <= iEnd)
			{
				for (int i = 0; i <= iStart - 1; ++i)
				{
					rectangle.Intersect(HideUnused(i));
				}

				for (int i = iEnd + 1; i < iMax; ++i)
				{
					rectangle.Intersect(HideUnused(i));
				}
			}
			else
			{
				for (int i = iEnd + 1; i <= iStart - 1; ++i)
				{
					rectangle.Intersect(HideUnused(i));
				}
			}
			for (int i = 0; i < 4; ++i)
			{
				_wallTiles[i].UpdateShow();
			}
			this.Invalidate();
		}

		/// <summary>
		/// Returns the screen position that centers the given form over this board.
		/// </summary>
		protected Point GetScreenPoint(Form form)
		{
			Point pntRet = this.PointToScreen(Point.Empty);
			pntRet.X += (this.Width - form.Width) / 2;
			pntRet.Y += (this.Height - form.Height) / 2;
			return pntRet;
		}

		/// <summary>
		/// Virtual tick handlers wired in InitializeComponent; this class only starts the timers,
		/// and derived boards supply the behavior.
		/// </summary>
		protected virtual void TimerSelfStandUp_Tick(object sender, EventArgs e)
		{
		}

		protected virtual void TimerClock_Tick(object sender, EventArgs e)
		{
			
		}

		protected virtual void TimerNewChoice_Tick(object sender, EventArgs e)
		{
		}

		protected virtual void TimerAutoStart_Tick(object sender, EventArgs e)
		{
		}

        protected virtual void TimerAddFlower_Tick(object sender, EventArgs e)
		{
		}

		protected virtual void TimerActionDisplayDelay_Tick(object sender, EventArgs e)
		{
		}


		/// <summary>
		/// Each tick adds 100 to _iSliceUpdateTime. Below 1000 the dice show random faces from 1 to
		/// 6; at 1000 the timer stops and the real values _iDice1 and _iDice2 are shown. Nothing
		/// here resets the counter, so it must be zeroed before the timer is started again.
		/// </summary>
		protected void TimerDiceUpdate_Tick(object sender, EventArgs e)
		{
			_iSliceUpdateTime+=100;
			if (_iSliceUpdateTime >= 1000)
			{
				_uTimerDiceUpdate.Stop();
				_pDiceBoard1.SetDice(_iDice1);
				_pDiceBoard2.SetDice(_iDice2);
			}
			else
			{
				Random rand = new Random();
				int iNum = rand.Next(6);
				int iNum2 = rand.Next(6);
				_pDiceBoard1.SetDice(iNum + 1);
				_pDiceBoard2.SetDice(iNum2 + 1);
			}
			base.Invalidate(false);
		}

		/// <summary>
		/// When an item is under the cursor, its parent's rectangle (or its own if it has no
		/// parent) is marked for repaint, and the move is forwarded to it. When nothing is hit, any
		/// watched or focused item that is not pressed returns to normal, the area it reports is
		/// repainted, and both statics are cleared.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point pntTest = e.Location;
			Point pntOffset = new Point(0, 0);
			Rectangle rectangle = new Rectangle(0, 0, 0, 0);
			Rectangle rectangle2 = new Rectangle(0, 0, 0, 0);
			ItemBase testItem = _pRootGame.HitTest(pntTest, pntOffset);
			if (null != testItem)
			{
				ItemBase pTestP=testItem.Parent;
				if(null==pTestP)
					pTestP = testItem;
				rectangle = pTestP.GetGlobalRect();
				rectangle2 = Union(rectangle2, rectangle);

				testItem.OnMouseMove(pntTest);
			}
			else
			{
				testItem = ItemBase.s_pWatch;
				if (null != testItem)
				{
					if (EItemState.eItemStatePress != testItem.State)
					{
						testItem.SetState(EItemState.eItemStateNormal);
						ItemBase pRet = testItem.OnSetStateNormal();
						if (null != pRet)
						{
							rectangle = pRet.GetGlobalRect();
							rectangle2 = Union(rectangle2, rectangle);
						}
					}
				}
				ItemBase.s_pWatch = null;

				testItem = ItemBase.s_pFocus;
				if (null != testItem)
				{
					if (EItemState.eItemStatePress != testItem.State)
					{
						testItem.SetState(EItemState.eItemStateNormal);
						ItemBase pRet = testItem.OnSetStateNormal();
						if (null != pRet)
						{
							rectangle = pRet.GetGlobalRect();
							rectangle2 = Union(rectangle2, rectangle);
						}
					}
				}
				ItemBase.s_pFocus = null;
			}

            // Repaints synchronously so hover feedback shows before the next mouse message is
            // handled.
            if (!rectangle2.IsEmpty)
			{
				this.Invalidate(rectangle2,false);
				this.Update();
				System.Threading.Thread.Sleep(1);
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// 两块区域的并集，空的一块不算
		/// </summary>
		private static Rectangle Union(Rectangle a, Rectangle b)
		{
			// Rectangle.Union with an empty (0,0,0,0) rectangle would stretch the result to the
			// origin. For example, empty plus (100,100,20,20) must stay (100,100,20,20).
			return a.IsEmpty ? b : (b.IsEmpty ? a : Rectangle.Union(a, b));
		}

		/// <summary>
		/// Only the left button is routed into the item tree.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (MouseButtons.Left == e.Button)
			{
				Point pntTest = e.Location;
				Point pntOffset = new Point(0, 0);
				ItemBase testItem = _pRootGame.HitTest(pntTest, pntOffset);
				if (null != testItem)
				{
					testItem.OnLButtonDown(pntTest);
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// The focused item gets the release even if the cursor has left it, so a press that
		/// started on a tile finishes there; the hit test is only a fallback.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (MouseButtons.Left == e.Button)
			{
				Point pntTest = e.Location;
				Point pntOffset = new Point(0, 0);
				ItemBase testItem = ItemBase.s_pFocus;
				if (null != testItem)
				{
					testItem.OnLButtonUp(pntTest);
				}
				else
				{
					testItem = _pRootGame.HitTest(pntTest, pntOffset);
					if (null != testItem)
					{
						testItem.OnLButtonUp(pntTest);
					}
				}
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Disposing components also disposes every timer created in InitializeComponent.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the timers and wires their ticks, but starts none of them; they run only when
		/// the Start helpers or derived code start them. It also creates the four player panels and
		/// both dice boards.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericMJBoard));
            this._uTimerSelfStandUp = new System.Windows.Forms.Timer(this.components);
            this._uTimerClock = new System.Windows.Forms.Timer(this.components);
            this._uTimerNewChoice = new System.Windows.Forms.Timer(this.components);
            this._uTimerAutoStart = new System.Windows.Forms.Timer(this.components);
            this._uTimerAddFlower = new System.Windows.Forms.Timer(this.components);
            this._uTimerActionDisplayDelay = new System.Windows.Forms.Timer(this.components);
            this.mjPlayerInfo_1 = new MaJiangCommon.MJPlayerInfo_V();
            this.mjPlayerInfo_3 = new MaJiangCommon.MJPlayerInfo_V();
            this.mjPlayerInfo_0 = new MaJiangCommon.MJPlayerInfo_H();
            this.mjPlayerInfo_2 = new MaJiangCommon.MJPlayerInfo_H();
            this.diceBoard1 = new MaJiangCommon.DiceBoard();
            this.diceBoard2 = new MaJiangCommon.DiceBoard();
            this._uTimerDiceUpdate = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // _uTimerSelfStandUp
            // 
            this._uTimerSelfStandUp.Tick += new System.EventHandler(this.TimerSelfStandUp_Tick);
            // 
            // _uTimerClock
            // 
            this._uTimerClock.Tick += new System.EventHandler(this.TimerClock_Tick);
            // 
            // _uTimerNewChoice
            // 
            this._uTimerNewChoice.Tick += new System.EventHandler(this.TimerNewChoice_Tick);
            // 
            // _uTimerAutoStart
            // 
            this._uTimerAutoStart.Tick += new System.EventHandler(this.TimerAutoStart_Tick);
            // 
            // _uTimerAddFlower
            // 
            this._uTimerAddFlower.Tick += new System.EventHandler(this.TimerAddFlower_Tick);
            // 
            // _uTimerActionDisplayDelay
            // 
            this._uTimerActionDisplayDelay.Tick += new System.EventHandler(this.TimerActionDisplayDelay_Tick);
            // 
            // mjPlayerInfo_1
            // 
            this.mjPlayerInfo_1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.mjPlayerInfo_1.BackColor = System.Drawing.Color.Transparent;
            this.mjPlayerInfo_1.BackgroundImage = global::MaJiangCommon.Properties.Resources.Info_V;
            this.mjPlayerInfo_1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mjPlayerInfo_1.FlowerCount = 0;
            this.mjPlayerInfo_1.Location = new System.Drawing.Point(671, 1);
            this.mjPlayerInfo_1.Name = "mjPlayerInfo_1";
            this.mjPlayerInfo_1.Player = null;
            this.mjPlayerInfo_1.PlayerName = null;
            this.mjPlayerInfo_1.Size = new System.Drawing.Size(121, 161);
            this.mjPlayerInfo_1.TabIndex = 3;
            // 
            // mjPlayerInfo_3
            // 
            this.mjPlayerInfo_3.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.mjPlayerInfo_3.BackColor = System.Drawing.Color.Transparent;
            this.mjPlayerInfo_3.BackgroundImage = global::MaJiangCommon.Properties.Resources.Info_V;
            this.mjPlayerInfo_3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mjPlayerInfo_3.FlowerCount = 0;
            this.mjPlayerInfo_3.Location = new System.Drawing.Point(12, 1);
            this.mjPlayerInfo_3.Name = "mjPlayerInfo_3";
            this.mjPlayerInfo_3.Player = null;
            this.mjPlayerInfo_3.PlayerName = null;
            this.mjPlayerInfo_3.Size = new System.Drawing.Size(121, 161);
            this.mjPlayerInfo_3.TabIndex = 2;
            // 
            // mjPlayerInfo_0
            // 
            this.mjPlayerInfo_0.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mjPlayerInfo_0.BackColor = System.Drawing.Color.Transparent;
            this.mjPlayerInfo_0.BackgroundImage = global::MaJiangCommon.Properties.Resources.Info_H;
            this.mjPlayerInfo_0.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mjPlayerInfo_0.FlowerCount = 0;
            this.mjPlayerInfo_0.Location = new System.Drawing.Point(220, 615);
            this.mjPlayerInfo_0.Name = "mjPlayerInfo_0";
            this.mjPlayerInfo_0.Player = null;
            this.mjPlayerInfo_0.PlayerName = null;
            this.mjPlayerInfo_0.Size = new System.Drawing.Size(423, 54);
            this.mjPlayerInfo_0.TabIndex = 1;
            // 
            // mjPlayerInfo_2
            // 
            this.mjPlayerInfo_2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mjPlayerInfo_2.BackColor = System.Drawing.Color.Transparent;
            this.mjPlayerInfo_2.BackgroundImage = global::MaJiangCommon.Properties.Resources.Info_H;
            this.mjPlayerInfo_2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.mjPlayerInfo_2.FlowerCount = 0;
            this.mjPlayerInfo_2.Location = new System.Drawing.Point(220, 0);
            this.mjPlayerInfo_2.Name = "mjPlayerInfo_2";
            this.mjPlayerInfo_2.Player = null;
            this.mjPlayerInfo_2.PlayerName = null;
            this.mjPlayerInfo_2.Size = new System.Drawing.Size(423, 54);
            this.mjPlayerInfo_2.TabIndex = 0;
            // 
            // diceBoard1
            // 
            this.diceBoard1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.diceBoard1.BackColor = System.Drawing.Color.Transparent;
            this.diceBoard1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("diceBoard1.BackgroundImage")));
            this.diceBoard1.Location = new System.Drawing.Point(126, 606);
            this.diceBoard1.Name = "diceBoard1";
            this.diceBoard1.Size = new System.Drawing.Size(29, 32);
            this.diceBoard1.TabIndex = 4;
            // 
            // diceBoard2
            // 
            this.diceBoard2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.diceBoard2.BackColor = System.Drawing.Color.Transparent;
            this.diceBoard2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("diceBoard2.BackgroundImage")));
            this.diceBoard2.Location = new System.Drawing.Point(126, 638);
            this.diceBoard2.Name = "diceBoard2";
            this.diceBoard2.Size = new System.Drawing.Size(29, 32);
            this.diceBoard2.TabIndex = 5;
            // 
            // _uTimerDiceUpdate
            // 
            this._uTimerDiceUpdate.Tick += new System.EventHandler(this.TimerDiceUpdate_Tick);
            // 
            // GenericMJBoard
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::MaJiangCommon.Properties.Resources.beijing1;
            this.Controls.Add(this.diceBoard2);
            this.Controls.Add(this.diceBoard1);
            this.Controls.Add(this.mjPlayerInfo_1);
            this.Controls.Add(this.mjPlayerInfo_3);
            this.Controls.Add(this.mjPlayerInfo_0);
            this.Controls.Add(this.mjPlayerInfo_2);
            this.DoubleBuffered = true;
            this.Name = "GenericMJBoard";
            this.Size = new System.Drawing.Size(804, 670);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Owns the timers, so Dispose frees them with the control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Started by StartDiscardTimer; its tick goes to TimerSelfStandUp_Tick.
        /// </summary>
        protected System.Windows.Forms.Timer _uTimerSelfStandUp;
        protected System.Windows.Forms.Timer _uTimerClock;
        protected System.Windows.Forms.Timer _uTimerNewChoice;
        protected System.Windows.Forms.Timer _uTimerAutoStart;
        protected System.Windows.Forms.Timer _uTimerAddFlower;
        protected System.Windows.Forms.Timer _uTimerActionDisplayDelay;
        /// <summary>
        /// Designer panels that OnLoad copies into _PlayerInfos by chair.
        /// </summary>
        private MJPlayerInfo_H mjPlayerInfo_2;
        private MJPlayerInfo_H mjPlayerInfo_0;
        private MJPlayerInfo_V mjPlayerInfo_3;
        private MJPlayerInfo_V mjPlayerInfo_1;
        private DiceBoard diceBoard1;
        private DiceBoard diceBoard2;
        /// <summary>
        /// Drives the dice roll animation in TimerDiceUpdate_Tick; nothing in this class starts it.
        /// </summary>
        protected System.Windows.Forms.Timer _uTimerDiceUpdate;
	}
}

/*
 * Represents one mahjong tile as a drawable item. SetTileDef turns its ID into a suit and point,
 * and SetTileImg turns it into a background and optional face image chosen by state and table
 * side. The constructor, SetTileUp and SetTileDown each run those two steps in that order, then
 * set the sizing data that Draw reads. Draw stacks the background, the face, a marker for tiles
 * flagged bBaida and a gray overlay, each scaled by the tile scale, the display scale m_scale and
 * per-state factors. Mouse handlers move the item between watch and press states and report a
 * release through _OnPress.
 */
using System;
using Controls.Item;
using System.Drawing;
using System.Windows.Forms;

namespace MaJiangCommon
{
    public class Tile : ItemBase
    {
        TileDef _tileDef;
        int _tileID;
        ETileOrientation _tileDir;
        ETileState _tileState;
        Image _bg;  //背景图片
        Image _img;  //图片上的宠
        Image _BaidaSign;//白搭牌标记
        /// <summary>
        /// When true, Draw covers the tile with the gray image and SetGray turns hit testing off.
        /// </summary>
        bool _isGray;

        //属性
        public TileDef TileValue
        {
            get { return _tileDef; }
        }

        public int TileID
        {
            get { return _tileID; }
        }

        public ETileOrientation TileDir
        {
            get { return _tileDir; }
        }

        public ETileState TileState
        {
            get { return _tileState; }
        }

        Point _imgOffset = new Point(0, 0);  //宠图片相对于背景图片的偏移值
        float _imgScale = 1.0f; //缩放比例
        /// <summary>
        /// scale_x through img_y multiply the drawn background and face sizes in Draw; they stay 1
        /// except after SetTileUp.
        /// </summary>
        float scale_x = 1f;  //图片  宽度缩放比
        float scale_y = 1f;  //图片  高度缩放比
        float img_x = 1f;  //宠图片  宽度缩放比
        float img_y = 1f;  //宠图片  高度缩放比

        /// <summary>
        /// Face offset at display scale 1; SetSize multiplies it by the display scale, so repeated
        /// resizes do not compound.
        /// </summary>
        Point _imgOldOffset = new Point(0, 0);  //大图状态下的宠图片偏移  
        public Tile(int tileID, float tileScale, ETileOrientation tileDir, ETileState tileState, float scale = 1.0f, bool bBaida = false)
            : base(tileID.ToString())
        {
            _tileID = tileID;
            _imgScale = tileScale;
            _tileDir = tileDir;
            _tileState = tileState;

            SetTileDef();
            SetTileImg();

            // Size is the background image size times the tile scale; _oldSize and _imgOldOffset
            // keep these scale-1 values as the base for any later SetSize.
            _szSize = _bg.Size;
            _szSize.Width = (int)(_bg.Width * _imgScale);
            _szSize.Height = (int)(_bg.Height * _imgScale);

            if (bBaida)
                _BaidaSign = MaJiangCommon.Properties.Resources.BaidaSign;

            _oldSize = _szSize;
            _imgOldOffset = _imgOffset;

            // A display scale other than 1 is applied at once; e.g. a 60x80 base at scale 0.5
            // gives 30x40.
            if (scale != 1.0f)
            {
                _szSize.Width = (int)(_oldSize.Width * scale);
                _szSize.Height = (int)(_oldSize.Height * scale);

                SetSize(_szSize, scale);
            }

        }

        public void SetTileUp(int tileID)  //翻牌
        {
            _tileID = tileID;
            _tileState = ETileState.eTileState_Up;

            SetTileDef();
            SetTileImg();
            // SetTileImg gives the face offset at display scale 1; it becomes the new base and is
            // scaled to the display scale as SetSize does.
            _imgOldOffset = _imgOffset;
            _imgOffset.X = (int)(_imgOldOffset.X * m_scale);
            _imgOffset.Y = (int)(_imgOldOffset.Y * m_scale);

            // These factors shrink face-up tiles in Draw, with one set for top and bottom and
            // another for left and right.
            if (_tileDir == ETileOrientation.eTileOri_Down || _tileDir == ETileOrientation.eTileOri_Up)
            {
                scale_x = 0.89830506f;
                scale_y = 0.8131868f;
                img_x = 0.89830506f;
                img_y = 0.7671233f;
            }
            else
            {
                scale_x = 0.9878049f;
                scale_y = 0.84210527f;
                img_x = 0.9878049f;
                img_y = 0.79310346f;
            }
        }

        public void SetTileDown()  //盖牌
        {
            // ID 0 gives SetTileDef and SetTileImg an in-range ID; the face-down branch clears
            // _img, so no face is drawn.
            _tileID = 0;
            _tileState = ETileState.ETileState_Down;
            SetTileDef();
            SetTileImg();

            scale_x = 1.0f;
            scale_y = 1.0f;
            img_x = 1.0f;
            img_y = 1.0f;
        }


        /// <summary>
        /// Maps the ID to a suit and point by range, with four IDs per face; e.g. 41 gives BAMBOO
        /// with (41-36)/4+1 = 2. IDs below 0, or from InvalidTileID up, give TypeNone with point 0.
        /// </summary>
        void SetTileDef()
        {
            // （0-35  万） ||  36 - 71 索条 ||（72-107筒子）  ||  （108-123 东南西北风）||（124-135 中发白）  || 136：春  137：夏  138：秋  139：冬 || 140: 梅  141：兰  142：竹   143：菊
            ETileSuit tileSuit;
            Int32 tilePoint;

            if (TileID >= 136 && TileID < TileDef.InvalidTileID)
            {
                tileSuit = ETileSuit.FLOWER;
                // Flowers are single tiles, so the point is the offset from 135: 136 gives 1 and
                // 143 gives 8.
                tilePoint = TileID - 135;
            }
            else if (TileID >= 124 && TileID < 136)
            {
                tileSuit = ETileSuit.DRAGON;
                tilePoint = (TileID - 124) / 4 + 1;
            }
            else if (TileID >= 108 && TileID < 124)
            {
                tileSuit = ETileSuit.WIND;
                tilePoint = (TileID - 108) / 4 + 1;
            }
            else if (TileID >= 72 && TileID < 108)
            {
                tileSuit = ETileSuit.BALL;
                tilePoint = (TileID - 72) / 4 + 1;
            }
            else if (TileID >= 36 && TileID < 72)
            {
                tileSuit = ETileSuit.BAMBOO;
                tilePoint = (TileID - 36) / 4 + 1;
            }
            else if (TileID >= 0 && TileID < 36)
            {
                tileSuit = ETileSuit.CHARACTER;
                tilePoint = TileID / 4 + 1;
            }
            else
            {
                tileSuit = ETileSuit.TypeNone;
                tilePoint = 0;
            }

            _tileDef = new TileDef(tileSuit, tilePoint);
        }

        void SetTileImg()
        {
            int tilePoint = 0;
            // Below 136, four IDs share one image index, so 40 gives 10; flowers continue from 34,
            // so 136 gives 34. ID 144 gives 42, and -1 gives 0 because integer division truncates
            // toward zero.
            if (TileID < 136)
            {
                tilePoint = TileID / 4;
            }
            else
            {
                tilePoint = TileID - 136 + 34;
            }

            switch (_tileState)
            {
                case ETileState.eTileState_Stand:
                {
                    switch (_tileDir)
                    {
                        case ETileOrientation.eTileOri_Down:
                            {
                                // Index 42 is reached only by InvalidTileID (144), so both -1 and
                                // 144 stand with the back shown.
                                if (TileID == -1 || tilePoint == 42)
                                {
                                    //牌背
                                    _bg = MaJiangCommon.Properties.Resources.Stand_T;
                                }
                                else
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Stand_B;
                                    _img = MaJiangConfig.GetImg(GetTileImageStr(tilePoint));
                                    _imgOffset.X = 6;
                                    _imgOffset.Y = 20;
                                }
                            }
                            break;
                        // Standing tiles on the other three sides show only a back image and load
                        // no face.
                        case ETileOrientation.eTileOri_Right:
                            {
                                //牌背
                                _bg = MaJiangCommon.Properties.Resources.Stand_R;
                            }
                            break;
                        case ETileOrientation.eTileOri_Up:
                            {
                                //牌背
                                _bg = MaJiangCommon.Properties.Resources.Stand_T;
                            }
                            break;
                        case ETileOrientation.eTileOri_Left:
                            {
                                //牌背
                                _bg = MaJiangCommon.Properties.Resources.Stand_L;
                            }
                            break;
                    }
                }
                    break;
                case ETileState.eTileState_Up:
                {
                    switch (_tileDir)
                    {
                        case ETileOrientation.eTileOri_Down:
                        case ETileOrientation.eTileOri_Up:
                            {
                                // ID -1 shows a face-down background even in the up state.
                                if (TileID == -1)
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Down_BT;
                                }
                                else
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Up_BT;
                                    _img = MaJiangConfig.GetImg(GetTileImageStr(tilePoint));
                                    _imgOffset.X = 6;
                                    _imgOffset.Y = 6;
                                }
                            }
                            break;
                        case ETileOrientation.eTileOri_Right:
                        case ETileOrientation.eTileOri_Left:
                            {
                                if (TileID == -1)
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Down_RL;
                                }
                                else
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Up_RL;
                                    _img = MaJiangConfig.GetImg(GetTileImageStr(tilePoint));
                                    _imgOffset.X = 10;
                                    _imgOffset.Y = 7;
                                }

                            }
                            break;
                    }
                }
                    break;
                case ETileState.ETileState_Down:
                    {
                        // Clearing the face here keeps a face-down tile from drawing an earlier
                        // face.
                        _img = null;
                        switch (_tileDir)
                        {
                            case ETileOrientation.eTileOri_Down:
                            case ETileOrientation.eTileOri_Up:
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Down_BT;
                                }
                                break;
                            case ETileOrientation.eTileOri_Right:
                            case ETileOrientation.eTileOri_Left:
                                {
                                    _bg = MaJiangCommon.Properties.Resources.Down_RL;
                                }
                                break;
                        }
                    }
                    break;

            }

            if (_img != null)
            {
                // Offsets are written in unscaled pixels and scaled here by the tile scale; e.g. X
                // 6 at scale 0.5 becomes 3.
                _imgOffset.X = (int)(_imgOffset.X * _imgScale);
                _imgOffset.Y = (int)(_imgOffset.Y * _imgScale);

                switch (_tileDir)
                {
                    case ETileOrientation.eTileOri_Right:
                        // RotateFlip turns the face image in place to match the side's
                        // orientation.
                        _img.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                        break;
                    case ETileOrientation.eTileOri_Up:
                        _img.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                        break;
                    case ETileOrientation.eTileOri_Left:
                        _img.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                        break;
                }
            }
        }

        string GetTileImageStr(int tileID)
        {
            return "_" + tileID;
        }

        public override void Draw(Graphics g, Point ptParentOffset)
        {
            // The tile position is relative to its parent, so the parent offset is added before
            // drawing.
            Point ptDraw = _ptPos;
            ptDraw.Offset(ptParentOffset);
            //画背景
            if (_bg != null)
                g.DrawImage(_bg, ptDraw.X, ptDraw.Y, _bg.Width * _imgScale * m_scale * scale_x, _bg.Height * _imgScale * m_scale * scale_y);

            Point ptImgPos = ptDraw;
            ptImgPos.Offset(_imgOffset);
            if (_img != null)
            {
                g.DrawImage(_img, ptImgPos.X, ptImgPos.Y, _img.Width * _imgScale * m_scale * img_x, _img.Height * _imgScale * m_scale * img_y);
            }

            if (_BaidaSign != null)
            {
                // The marker sits directly above the tile: its top is moved up by its own scaled
                // height.
                g.DrawImage(_BaidaSign, ptDraw.X, ptDraw.Y - _BaidaSign.Height * _imgScale * m_scale, _BaidaSign.Width * _imgScale * m_scale, _BaidaSign.Height * _imgScale * m_scale);
            }

            if (_isGray)
            {
                // The overlay uses the background's drawn size, so it covers the whole tile.
                g.DrawImage(MaJiangCommon.Properties.Resources.gray, ptDraw.X, ptDraw.Y, _bg.Width * _imgScale * m_scale * scale_x, _bg.Height * _imgScale * m_scale * scale_y);
            }
        }

        //  鼠标点的逻辑
        public override Cursor OnMouseMove(Point point)
        {
            // Hover only sets the watch state and returns no cursor.
            SetState(EItemState.eItemStateWatch);

            return null;
        }

        //左键被按下
        public override void OnLButtonDown(Point point)
        {
            // Press is set only when the tile is not already in the watch state, which OnMouseMove
            // sets.
            if (_eState != EItemState.eItemStateWatch)
                SetState(EItemState.eItemStatePress);
        }

        //左键被放开
        public override void OnLButtonUp(Point point)
        {
            // The release is reported through _OnPress, whatever the current state, when a handler
            // is set.
            if (_OnPress != null)
                _OnPress(this);
        }

        public override ItemBase OnSetStateNormal()
        {
            return _pParent;
        }

        public override void SetSize(Size sz, float scale = 1.0f)
        {
            // A zero base means none was stored yet, so the current offset becomes the base. The
            // offset is then recomputed from that base; e.g. base (6,20) at scale 1.5 gives
            // (9,30).
            if (_imgOldOffset.X == 0 && _imgOldOffset.Y == 0)
            {
                _imgOldOffset = _imgOffset;
            }

            _imgOffset.X = (int)(_imgOldOffset.X * scale);
            _imgOffset.Y = (int)(_imgOldOffset.Y * scale);

            base.SetSize(sz, scale);
        }

        public void SetGray(bool bGray)
        {
            _isGray = bGray;
            if (_isGray == true)
            {
                // A grayed tile is excluded from hit testing; clearing gray restores it.
                IsDoHitTest = false;
            }
            else
            {
                IsDoHitTest = true;
            }
        }

    };
}

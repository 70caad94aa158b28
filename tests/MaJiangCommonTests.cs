/*
 * Exercises the mahjong client UI library and its helpers with xUnit. A GenericMJBoard subclass
 * inside a shown form is driven through synthetic mouse events and through its protected seat,
 * layout, timer and sound methods. Tile containers, declared sets, the claim popup, small boards,
 * the result form, config lookups, debug wall commands and the robot base are each checked on
 * their own. Ui.Field and Ui.Call reach private fields and protected handlers by name. Because
 * ItemBase's watch and focus items are static and shared by every test, Table clears them first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Controls.Item;
using MaJiangCommon;
using PlatformCommon;
using RobotAI;
using Xunit;

namespace ValreRen.Tests
{
    public class MaJiangCommonTests
    {
        /// <summary>
        /// 最小的游戏桌面：像游戏自己的桌面那样用到 GenericMJBoard 受保护的成员
        /// </summary>
        private class Board : GenericMJBoard
        {
            /// <summary>
            /// Records tile IDs handed to the overridden stand-up click handler, in the order they
            /// were clicked.
            /// </summary>
            public readonly List<int> Clicked = new List<int>();

            /// <summary>
            /// These members expose GenericMJBoard's protected containers and helpers one to one,
            /// indexed by chair, so tests can read and drive them without changing how the board
            /// behaves.
            /// </summary>
            public HandTiles Hand(int chair) { return _handTiles[chair]; }
            public WallTiles Wall(int chair) { return _wallTiles[chair]; }
            public FrozenContainer Frozen(int chair) { return _FrozenTiles[chair]; }
            public MJPlayerInfo Info(int chair) { return _PlayerInfos[chair]; }
            public ClockBoard Clock { get { return _pClock; } }
            public ResultForm GameOver { get { return _pGameOver; } }
            public int Seat { set { MySeatNum = value; } }
            public bool TwoSite { set { _isTwoSite = value; } }
            public ItemContainer Root { get { return _pRootGame; } }

            public void Start() { _pRootGame.SetShow(true); }
            public int Chair(int seat) { return Chair_S_to_C(seat); }
            public int Arrow(int special, int chair) { return FindArrowID(special, chair); }
            /// <summary>
            /// FindUnused also fills x and y by reference; the tests discard those values.
            /// </summary>
            public Tile Unused(int index) { int x = 0, y = 0; return FindUnused(index, ref x, ref y); }
            public void Unused(int start, int end) { UpdateUnused(start, end); }
            public void Reset() { GameReset(); }
            public void Watch() { SetWatchMode(); }
            public void Player(int seat, GamePlayer player) { UpdatePlayerInfo(seat, player, false); }
            public void Sound(ESoundRequest request, int chair, int tile) { MJGameSoundRequest(request, chair, tile); }
            public Timer TimerNamed(string name) { return (Timer)Ui.Field(this, name); }
            public void Turn(int chair, int seconds) { StartClockTimer(chair, seconds); }
            public int Choice(int chair, bool auto) { return StartNewChoiceTimer(chair, false, auto); }
            public int Discard(int chair) { return StartDiscardTimer(chair); }
            /// <summary>
            /// Stores the popup as the board's claim form, then runs the same repositioning the
            /// board uses when its form moves.
            /// </summary>
            public void Claim(FrozenOPForm form) { _pFrozenOP = form; OnGameFormMoved(); }
            public Point ScreenPointFor(Form form) { return GetScreenPoint(form); }

            /// <summary>
            /// Overrides the stand-up click so it only records the tile ID, which lets a test see
            /// which tile a click reached.
            /// </summary>
            protected override void _FOnClickStandUp(ItemBase pSender) { Clicked.Add(((Tile)pSender).TileID); }
        }

        /// <summary>
        /// 不设偏移的一排牌（游戏自己的牌组这样用）：按牌的大小排开
        /// </summary>
        private class Row : MJGroupContainer
        {
            public Row() : base(ETileOrientation.eTileOri_Down, 14)
            {
                // Sets _szItem to the size of one face-up tile at scale 1, the size the container
                // lays out from when no offset is set.
                _szItem = new Tile(0, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Up).ItemSize;
            }
        }

        /// <summary>
        /// Clears the static watch and focus items left by earlier tests. It then shows a 900x800
        /// form holding a 788x721 board at the given point. Finally it pumps messages once, so
        /// handles and the first layout exist before any asserts.
        /// </summary>
        private static Board Table(Form form, Point at)
        {
            ItemBase.s_pWatch = null;
            ItemBase.s_pFocus = null;
            form.ClientSize = new Size(900, 800);
            Board board = new Board { Location = at, Size = new Size(788, 721) };
            form.Controls.Add(board);
            form.Show();
            Application.DoEvents();
            return board;
        }

        /// <summary>
        /// Centre of the item's global rectangle using integer halves; a rectangle at x 10 that is
        /// 59 wide gives x 39.
        /// </summary>
        private static Point Centre(ItemBase item)
        {
            Rectangle r = item.GetGlobalRect();
            return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        [Fact]
        public void TableLaysOutDealsAndTakesAClick()
        {
            using (Form form = new Form())
            {
                Board board = Table(form, Point.Empty);
                // A fresh board has already dealt 36 tiles into each wall and starts at scale 1.
                Assert.Equal(36, board.Wall(0).ItemCount);
                Assert.Equal(36, board.Wall(1).ItemCount);
                Assert.Equal(1.0f, board.Root.Scale);
                Assert.NotNull(board.Info(3));

                board.Start();
                // The tiles are added in this order, so index 3 is tile 40, which the click
                // assertion expects; 130 is then added as the drawn tile. DrawToBitmap forces a
                // full paint.
                foreach (int id in new[] { 0, 4, 8, 40, 77 })
                {
                    board.Hand(0).AddTile(id);
                }
                board.Hand(0).AddNewTile(130);
                using (Bitmap shot = new Bitmap(788, 721))
                {
                    board.DrawToBitmap(shot, new Rectangle(0, 0, 788, 721));
                }

                Tile tile = (Tile)board.Hand(0).GetItemByIndex(3);
                int y = tile.Position.Y;
                Point at = Centre(tile);
                // Hovering over a hand tile puts it into the watch state and raises it by
                // n_MouseInTileOffset.
                Ui.Call(board, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
                Assert.Equal(EItemState.eItemStateWatch, tile.State);
                Assert.Equal(y - MaJiangConfig.n_MouseInTileOffset, tile.Position.Y);

                // The centre is recomputed because the hover moved the tile up.
                at = Centre(tile);
                // A button down and up at the same point counts as a click and reaches the
                // overridden stand-up handler with the tile's ID.
                Ui.Call(board, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                Ui.Call(board, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                Assert.Equal(new[] { 40 }, board.Clicked.ToArray());

                // 缩放：按 788×721 的较小比例
                board.Size = new Size(394, 721);
                // The width halves while the height stays the same, so the smaller ratio, 394 /
                // 788 = 0.5, becomes the root scale.
                Assert.Equal(0.5f, board.Root.Scale);
            }
        }

        [Fact]
        public void HoverRepaintsTheHandItMovesIn()
        {
            using (Form form = new Form())
            {
                Board board = Table(form, Point.Empty);
                board.Start();
                board.Hand(0).AddTile(12);
                board.Hand(0).AddTile(16);
                List<Rectangle> repainted = new List<Rectangle>();
                // Collects every invalidated rectangle. The hover must repaint at least the whole
                // global rectangle of the hand it moved in.
                board.Invalidated += (s, e) => repainted.Add(e.InvalidRect);
                Point at = Centre(board.Hand(0).GetItemByIndex(1));
                Ui.Call(board, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));
                Assert.Contains(board.Hand(0).GetGlobalRect(), repainted);
            }
        }

        [Fact]
        public void SeatsArrowsAndTheWall()
        {
            using (Form form = new Form())
            {
                Board board = Table(form, Point.Empty);
                board.Seat = 1;
                // With own seat 1, each server seat shifts down by one chair, and seat 0 wraps to
                // chair 3.
                Assert.Equal(new[] { 3, 0, 1, 2 }, Enumerable.Range(0, 4).Select(board.Chair).ToArray());
                Assert.Equal(-1, board.Arrow(0x0100, 1));              // 给牌的就是自己
                Assert.Equal(1, board.Arrow(0x0200 | 1, 1));
                Assert.Equal(2, board.Arrow(0x0300, 1));
                Assert.Equal(-1, board.Arrow(0x0500, 1));
                // Two-seat mode changes the mapping, so seat 0 now goes to chair 2 instead of 3.
                // It is switched off again so the later asserts use four seats.
                board.TwoSite = true;
                Assert.Equal(2, board.Chair(0));
                board.TwoSite = false;

                board.Seat = 0;
                // Unused index 0 is wall 0's last tile (35), and index 1 is tile 17, half a wall
                // earlier.
                Assert.Same(board.Wall(0).GetItemByIndex(35), board.Unused(0));
                Assert.Same(board.Wall(0).GetItemByIndex(17), board.Unused(1));
                // Updating from 10 down to 5 hides unused index 6 but leaves index 10 shown.
                board.Unused(10, 5);
                Assert.False(board.Unused(6).IsShow);
                Assert.True(board.Unused(10).IsShow);

                board.Hand(0).AddTile(3);
                board.Info(0).FlowerCount = 2;
                // GameReset empties the hands, shows the wall tiles again and resets the flower
                // label from 2 to ×0.
                board.Reset();
                Assert.Equal(0, board.Hand(0).ItemCount);
                Assert.True(board.Unused(6).IsShow);
                Assert.Equal("×0", board.Info(0).Hua.Text);

                // Watch mode turns off hit testing on the player's own hand, so a spectator cannot
                // click its tiles.
                board.Watch();
                Assert.False(board.Hand(0).IsDoHitTest);
            }
        }

        [Fact]
        public void TimersPlayerPanelsAndSounds()
        {
            using (Form form = new Form())
            {
                Board board = Table(form, Point.Empty);
                board.Reset();
                // StartClockTimer sets the clock's countdown and enables the private clock timer.
                // The choice and discard starters return 2000 and 20000 here. StopClock brings the
                // remaining time back to 0.
                board.Turn(1, 15);
                Assert.Equal(15, board.Clock.GetSecondRemain());
                Assert.True(board.TimerNamed("_uTimerClock").Enabled);
                Assert.Equal(2000, board.Choice(0, true));
                Assert.Equal(20000, board.Discard(0));
                board.Clock.StopClock();
                Assert.Equal(0, board.Clock.GetSecondRemain());

                GamePlayer player = new GamePlayer { UserID = 77, NickName = "东家", Score = 500, GameLevel = 921, Male = true };
                player.GameAddUp.ScoreChanged = -20;
                // With own seat 2, player seat 3 lands in the info panel for chair 1, the same
                // shift that Chair_S_to_C applies.
                board.Seat = 2;
                board.Player(3, player);
                MJPlayerInfo info = board.Info(1);
                Assert.Same(player, info.Player);
                Assert.Equal("东家", info.NickName.Text);
                Assert.Equal("ID:77", info.ID.Text);
                Assert.Equal("积分:500", info.Score.Text);
                Assert.Equal("累计:-20", info.AccumScore.Text);
                Assert.Equal("举人", info.Grade.Text);
                Assert.NotNull(info.Head.Image);
                info.SetMaster(true);
                Assert.True(info.Zhuang.Visible);

                // Nothing is asserted on these calls; they pass as long as no exception escapes,
                // including a round-level request whose chair is -1.
                board.Sound(ESoundRequest.eSoundTile, 3, 37);       // smtiao1
                board.Sound(ESoundRequest.eSoundPeng, 0, -1);       // 空座：不播放
                board.Sound(ESoundRequest.eSoundRoundStart, -1, -1);
            }
        }

        [Fact]
        public void ClaimAndResultFormsSitOverTheBoardWhereverItIs()
        {
            using (Form form = new Form())
            {
                // The board sits at (50, 40) inside the form, so the screen-point calculation must
                // include the board's own offset, not just the form's.
                Board board = Table(form, new Point(50, 40));
                board.Hand(0).AddTile(1);
                Point origin = board.PointToScreen(Point.Empty);

                Point expected = origin;
                // The result form is centred on the board in screen coordinates: the board origin
                // plus half the width and half the height differences.
                expected.Offset((board.Width - board.GameOver.Width) / 2, (board.Height - board.GameOver.Height) / 2);
                Assert.Equal(expected, board.ScreenPointFor(board.GameOver));

                FrozenOPForm claim = new FrozenOPForm(new List<FrozenChoice>());
                Rectangle hand = board.Hand(0).GetGlobalRect();
                // Placing the claim form puts its left edge at the hand's right edge and its
                // bottom on the hand's bottom. The result form stays at its centred point.
                board.Claim(claim);
                Assert.Equal(new Point(origin.X + hand.Right, origin.Y + hand.Bottom - claim.Height), claim.Location);
                Assert.Equal(expected, board.GameOver.Location);
                claim.Dispose();
            }
        }

        [Fact]
        public void TilesKnowTheirFacesAndStates()
        {
            Tile ball = new Tile(77, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Up);
            Assert.Equal(ETileSuit.BALL, ball.TileValue.Suit);
            Assert.Equal(2, ball.TileValue.Point);
            Assert.Equal(ETileSuit.FLOWER, new Tile(136, 1f, ETileOrientation.eTileOri_Left, ETileState.eTileState_Up).TileValue.Suit);
            Assert.Equal(ETileSuit.DRAGON, new Tile(125, 1f, ETileOrientation.eTileOri_Right, ETileState.eTileState_Stand).TileValue.Suit);
            Assert.Equal(ETileSuit.TypeNone, new Tile(TileDef.InvalidTileID, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Stand).TileValue.Suit);
            Assert.Equal(new Size(59, 91), ball.ItemSize);

            // Turning the tile face down also resets its ID to 0. SetTileUp gives it a new ID, so
            // the tile now reads as tile 5's suit.
            ball.SetTileDown();
            Assert.Equal(ETileState.ETileState_Down, ball.TileState);
            Assert.Equal(0, ball.TileID);
            ball.SetTileUp(5);
            Assert.Equal(ETileSuit.CHARACTER, ball.TileValue.Suit);
            // Graying turns off hit testing. Drawing afterwards only has to complete without
            // throwing.
            ball.SetGray(true);
            Assert.False(ball.IsDoHitTest);
            using (Bitmap canvas = new Bitmap(100, 100))
            using (Graphics g = Graphics.FromImage(canvas))
            {
                ball.Draw(g, Point.Empty);
            }
        }

        [Fact]
        public void HandsRowsAndTheirLayout()
        {
            HandTiles hand = new HandTiles(ETileOrientation.eTileOri_Down, 14);
            int updates = 0;
            // Counts layout notifications. At least four are expected across the two adds, the new
            // tile and the relayout.
            hand._FOnUpdate += () => updates++;
            hand.AddTile(8);
            hand.AddTile(9);
            // Plain hand tiles sit exactly one tile width apart.
            int width = hand.GetItemByIndex(1).Position.X - hand.GetItemByIndex(0).Position.X;
            Assert.Equal(hand.GetItemByIndex(0).ItemSize.Width, width);
            hand.AddNewTile(100);
            Assert.True(hand.HasNewTile);
            // The drawn tile is placed after the two hand tiles: 2 × width plus n_NewTileOffset ×
            // f_MyHandTileScale, truncated to int.
            Assert.Equal(2 * width + (int)(MaJiangConfig.n_NewTileOffset * MaJiangConfig.f_MyHandTileScale), hand.GetItemByIndex(2).Position.X);

            Assert.True(hand.FindTile(new Tile(9, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Stand)));
            Assert.False(hand.FindTile(new Tile(10, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Stand)));
            // AutoDiscard returns the drawn tile while there is one. Without it, it returns 9, the
            // later of the two hand tiles, and it returns InvalidTileID once the hand is empty.
            Assert.Equal(100, hand.AutoDiscard());
            hand.RemoveNewTile();
            Assert.False(hand.HasNewTile);
            Assert.Equal(9, hand.AutoDiscard());
            // One declared set shifts the hand's first tile right by three tile widths on
            // relayout.
            hand.FrozenTimes = 1;
            hand.ReLayout();
            Assert.Equal(3 * width, hand.GetItemByIndex(0).Position.X);
            Assert.True(updates >= 4);
            hand.ClearTiles();
            Assert.Equal(TileDef.InvalidTileID, hand.AutoDiscard());

            HandTiles right = new HandTiles(ETileOrientation.eTileOri_Right, 14);
            // In a right-facing hand, each tile added later is placed above the previous one.
            right.AddTile(-1);
            right.AddTile(-1);
            Assert.True(right.GetItemByIndex(1).Position.Y < right.GetItemByIndex(0).Position.Y);

            WallTiles wall = new WallTiles(ETileOrientation.eTileOri_Down, 18);
            // The wall holds 36 tiles in rows of 18. After UpdateShow, hidden tile 3 is visible
            // again, while tile 21 in the second group of 18 stays hidden.
            for (int i = 0; i < 36; i++) wall.AddTile(144);
            wall.GetItemByIndex(3).SetShow(false);
            wall.UpdateShow();
            Assert.True(wall.GetItemByIndex(3).IsShow);
            Assert.False(wall.GetItemByIndex(21).IsShow);

            RiverTiles river = new RiverTiles(ETileOrientation.eTileOri_Down, 8);
            // A river 8 tiles wide wraps, so the ninth tile starts a new line directly under the
            // first.
            for (int i = 0; i < 9; i++) river.AddTile(i);
            Assert.Equal(river.GetItemByIndex(0).Position.X, river.GetItemByIndex(8).Position.X);
            Assert.True(river.GetItemByIndex(8).Position.Y > river.GetItemByIndex(0).Position.Y);

            // Two declared sets offset a shown hand by six tile widths, three per set, matching
            // the hand's relayout above.
            ShowTiles shown = new ShowTiles(ETileOrientation.eTileOri_Down, 14) { FrozenTimes = 2 };
            shown.AddTile(5);
            Assert.Equal(6 * shown.GetItemByIndex(0).ItemSize.Width, shown.GetItemByIndex(0).Position.X);
            ResultTiles result = new ResultTiles();
            result.AddTile(3);
            result.AddTile(7);
            // Result tiles are packed one tile width apart starting from x 0.
            Assert.Equal(result.GetItemByIndex(0).ItemSize.Width, result.GetItemByIndex(1).Position.X);

            // 先缩放空的一排，发牌后再缩放：仍从原来的大小算起，间距不累积缩小
            Row row = new Row();
            // tileWidth is the second tile's X after scaling the empty row and adding tiles at
            // 0.5. Repeating SetSize with the same scale must leave that position unchanged.
            row.SetSize(row.ItemSize, 0.5f);
            row.AddItem(new Tile(1, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Up, 0.5f));
            row.AddItem(new Tile(2, 1f, ETileOrientation.eTileOri_Down, ETileState.eTileState_Up, 0.5f));
            int tileWidth = row.GetItemByIndex(1).Position.X;
            row.SetSize(row.ItemSize, 0.5f);
            Assert.Equal(tileWidth, row.GetItemByIndex(1).Position.X);
        }

        private static FrozenChoice Choice(FrozenType type, int t1, int t2, int t3, int t4, int special)
        {
            return new FrozenChoice { TYPE = type, TILE1 = t1, TILE2 = t2, TILE3 = t3, TILE4 = t4, SPECIAL = special };
        }

        [Fact]
        public void DeclaredSetsAndThePromotedKong()
        {
            FrozenChoice pung = Choice(FrozenType.FROZEN_TRIPLET, 8, 9, 10, 0, 0x0302);
            MemoryStream ms = new MemoryStream();
            // Writing gives 24 bytes, the size of six 4-byte values. The round trip must restore
            // every tile slot, the special code and the type.
            pung.Write(new BinaryWriter(ms));
            Assert.Equal(24, ms.Length);
            FrozenChoice copy = new FrozenChoice();
            copy.Read(new BinaryReader(new MemoryStream(ms.ToArray())));
            Assert.Equal(new[] { 8, 9, 10, 0, 0x0302 }, new[] { copy.TILE1, copy.TILE2, copy.TILE3, copy.TILE4, copy.SPECIAL });
            Assert.Equal(FrozenType.FROZEN_TRIPLET, copy.TYPE);

            FrozenContainer sets = new FrozenContainer(ETileOrientation.eTileOri_Down);
            // A win choice adds no set to the container, so the count stays at 1.
            sets.AddFrozen(copy, 1);
            sets.AddFrozen(Choice(FrozenType.FROZEN_WIN, 1, 2, 3, 4, 0), 1);
            Assert.Equal(1, sets.ItemCount);
            FrozenTile set = (FrozenTile)sets.GetItemByIndex(0);
            Assert.Equal(3, set.ItemCount);
            Point arrow = (Point)Ui.Field(set, "_ptArrow");
            // The giver arrow is centred on the third tile. The arrow's X minus half of (tile
            // width − 24 × f_OtherFrozenTileScale) equals that tile's X.
            Assert.Equal(set.GetItemByIndex(2).Position.X, arrow.X - (set.GetItemByIndex(2).ItemSize.Width - (int)(24 * MaJiangConfig.f_OtherFrozenTileScale)) / 2);

            // A promoted kong does not add a set. The existing triplet gains a fourth tile and
            // takes the new type.
            sets.AddFrozen(Choice(FrozenType.FROZEN_UPQUADRUPLET, 11, 0, 0, 0, 0), 1);
            Assert.Equal(1, sets.ItemCount);
            Assert.Equal(4, set.ItemCount);
            Assert.Equal(FrozenType.FROZEN_UPQUADRUPLET, set.Choice.TYPE);
        }

        [Fact]
        public void KongArrowStaysOnTheFourthTileAfterAResize()
        {
            // The kong's arrow sits at or to the right of the fourth tile. Resizing to scale 1
            // must not move it.
            FrozenTile kong = new FrozenTile(ETileOrientation.eTileOri_Down, Choice(FrozenType.FROZEN_LIGHTQUADRUPLET, 20, 21, 22, 23, 0x0100), 0);
            Point before = (Point)Ui.Field(kong, "_ptArrow");
            Assert.True(before.X > kong.GetItemByIndex(3).Position.X - 1);
            kong.SetSize(kong.ItemSize, 1.0f);
            Assert.Equal(before, (Point)Ui.Field(kong, "_ptArrow"));
        }

        [Fact]
        public void ClaimPopupReportsTheChoiceClicked()
        {
            List<FrozenChoice> choices = new List<FrozenChoice>
            {
                Choice(FrozenType.FROZEN_SEQUENCE, 4, 8, 12, 0, 0x0201),
                Choice(FrozenType.FROZEN_TRIPLET, 20, 21, 22, 0, 0x0300),
                Choice(FrozenType.FROZEN_WIN, 0, 0, 0, 0, 0),
            };
            List<int> clicked = new List<int>();
            using (FrozenOPForm form = new FrozenOPForm(choices))
            {
                form._OnChoiceClick = (sender, e) => clicked.Add(((OPControl)sender).ChoiceIndex);
                form.Show();
                Application.DoEvents();
                FrozenOPBoard[] boards = form.Controls.OfType<FrozenOPBoard>().ToArray();
                FrozenOPButton[] buttons = form.Controls.OfType<FrozenOPButton>().ToArray();
                Assert.Equal(2, boards.Length);
                // Sorting maps -1 to 9 so the extra -1 button comes last; the two declared sets
                // get boards, and the win choice gets only a button.
                Assert.Equal(new[] { 0, 1, 2, -1 }, buttons.Select(b => b.ChoiceIndex).OrderBy(i => i == -1 ? 9 : i).ToArray());
                Assert.All(buttons, b => Assert.Equal(80, b.Width));

                // 第一组高亮 SPECIAL 低字节指的第 2 张（高字节是给牌的座位）
                HandTiles tiles = (HandTiles)Ui.Field(boards[0], "_pFrozen");
                MJActionContainer special = (MJActionContainer)Ui.Field(boards[0], "_pSpecial");
                Point highlighted = tiles.GetItemByIndex(1).Position;
                // The highlight frame sits 7 pixels up and to the left of the tile it marks.
                highlighted.Offset(-7, -7);
                Assert.Equal(highlighted, special.Position);

                // Clicking the second board reports index 1 through _OnChoiceClick, the same
                // callback the buttons use.
                Ui.Call(boards[1], "OnClick", EventArgs.Empty);
                Ui.Call(buttons.Single(b => b.ChoiceIndex == 2), "OnClick", EventArgs.Empty);
                Ui.Call(buttons.Single(b => b.ChoiceIndex == -1), "OnClick", EventArgs.Empty);
                Assert.Equal(new[] { 1, 2, -1 }, clicked.ToArray());
            }
        }

        [Fact]
        public void SmallBoards()
        {
            // SetImageMJID(2) gives a 90x45 item. Passing -1 with a second argument produces two
            // items.
            MJActionContainer action = new MJActionContainer();
            action.SetImageMJID(2);
            Assert.Equal(new Size(90, 45), action.ItemSize);
            action.SetImageMJID(-1, 40);
            Assert.Equal(2, action.ItemCount);

            using (ClockBoard clock = new ClockBoard())
            {
                clock.Size = new Size(150, 150);
                clock.NextTurn(1, 9);
                Assert.Equal(9, clock.GetSecondRemain());
                // For a 150x150 clock on chair 1's turn, the arrow point is (120, 60): 150 − 20 −
                // 10 across and (150 − 30) / 2 down.
                Assert.Equal(new Point(150 - 20 - 10, (150 - 30) / 2), (Point)Ui.Field(clock, "_ptArrow"));
            }

            using (DiceBoard dice = new DiceBoard())
            {
                // Setting 7 keeps the face shown for 3, so a value outside the six die faces
                // changes nothing.
                dice.SetDice(3);
                Image three = dice.BackgroundImage;
                dice.SetDice(7);
                Assert.Same(three, dice.BackgroundImage);
            }

            using (BetAndTimesBoard bet = new BetAndTimesBoard())
            {
                Label times = (Label)Ui.Field(bet, "TimesText");
                string before = times.Text;
                // A null second argument leaves the times label as it was.
                bet.SetText("底注 10", null);
                Assert.Equal("底注 10", ((Label)Ui.Field(bet, "BetText")).Text);
                Assert.Equal(before, times.Text);
            }

            using (MJPlayerInfo_V side = new MJPlayerInfo_V())
            {
                // This vertical panel shows a different grade text for level 921 than MJPlayerInfo
                // does. It clears its player and nickname when given null.
                side.UpdatePlayerInfo(new GamePlayer { NickName = "西家", GameLevel = 921 }, false, true);
                Assert.Equal("秀才", side.Grade.Text);
                side.FlowerCount = 3;
                Assert.Equal("×3", side.Hua.Text);
                side.UpdatePlayerInfo(null, false, false);
                Assert.Null(side.Player);
                Assert.Equal("", side.NickName.Text);
            }
        }

        [Fact]
        public void ResultFormShowsTheHandAndLeavesOnTimeOut()
        {
            using (ResultForm result = new ResultForm())
            {
                int ok = 0, leave = 0;
                result.EOKEvent += () => ok++;
                result.ECancelEvent += () => leave++;
                // Result index 2 fills the label whose name ends in 3 and is recorded as mMeIndex.
                result.Reset();
                result.SetPlayerResult(2, "南家", 30, 5, true);
                Assert.Equal("南家", ((Label)Ui.Field(result, "labelName_3")).Text);
                Assert.Equal(2, (int)Ui.Field(result, "mMeIndex"));
                result.SetWintype(new List<string> { "自摸", "清一色" });
                Assert.Equal("清一色", ((Label)Ui.Field(result, "labelWinType_2")).Text);
                result.SetDraw();
                Assert.NotNull(((PictureBox)Ui.Field(result, "pictureBox1")).BackgroundImage);

                ShowTiles shown = new ShowTiles(ETileOrientation.eTileOri_Down, 14);
                shown.AddTile(5);
                FrozenContainer sets = new FrozenContainer(ETileOrientation.eTileOri_Down);
                sets.AddFrozen(Choice(FrozenType.FROZEN_TRIPLET, 8, 9, 10, 0, 0), 0);
                // The result row lists the declared set's tiles first, then the shown hand tiles.
                result.SetWinnerTiles(shown, sets);
                ResultTiles tiles = (ResultTiles)Ui.Field(result, "_resultTile");
                Assert.Equal(new[] { 8, 9, 10, 5 }, tiles.Items.Select(t => ((Tile)t).TileID).ToArray());

                result.Show();
                // The continue handler raises EOKEvent once. After StartTimer(1), the form must
                // raise ECancelEvent and hide within three seconds, and Ui.Pump waits for that
                // while pumping messages.
                Ui.Call(result, "btn_continue_Click", result, EventArgs.Empty);
                Assert.Equal(1, ok);
                result.Show();
                result.StartTimer(1);
                Assert.True(Ui.Pump(() => leave == 1, 3000));
                Assert.False(result.Visible);
                result.Reset();
                Assert.Equal("", ((Label)Ui.Field(result, "labelName_3")).Text);
            }
        }

        /// <summary>
        /// Exposes the protected tile conversion and the CacheRobot passed to the base constructor.
        /// </summary>
        private class Robot : AIBaseCommon
        {
            public Robot() : base(new CacheRobot()) { }
            public int Face(int tile) { return ConvertTile(tile); }
            public CacheRobot Cache { get { return _cacheInstance; } }
        }

        [Fact]
        public void ConfigDebugWallAndRobotBase()
        {
            // Image and sound lookups return null for unknown names instead of throwing.
            Assert.Equal(new Size(47, 70), MaJiangConfig.GetImg("_5").Size);
            Assert.Null(MaJiangConfig.GetImg("no such image"));
            Assert.NotNull(MaJiangConfig.GetSound("smtiao1"));
            Assert.Null(MaJiangConfig.GetSound("no such sound"));
            Assert.Equal(-15, MaJiangConfig.n_WallSquareOffset);
            Assert.Equal(-55, MaJiangConfig.n_ActionSquareOffset_Y);

            // The wall starts as 0 to 143 reversed, so every debug swap is visible. The final sort
            // check shows that the commands only rearrange tiles and never add or drop one.
            int[] wall = Enumerable.Range(0, 144).Reverse().ToArray();
            // GetTitleByCommandStr returns four IDs, or four -1s for a string it cannot parse.
            // OperateInputCommand then puts one of the parsed IDs at the given position.
            Assert.Equal(new[] { 44, 45, 46, 47 }, ModifyCardsHelp.GetTitleByCommandStr("santiao"));
            Assert.Equal(new[] { -1, -1, -1, -1 }, ModifyCardsHelp.GetTitleByCommandStr("3 tiao"));
            ModifyCardsHelp.OperateInputCommand("3tiao", ref wall, 0);
            Assert.InRange(wall[0], 44, 47);
            // Moves a tile with an ID from 8 to 11 into slot 5. An ID outside the deck reports
            // false.
            Assert.True(ModifyCardsHelp.SortTilesByDebugInfo(8, ref wall, 5));
            Assert.InRange(wall[5], 8, 11);
            Assert.False(ModifyCardsHelp.SortTilesByDebugInfo(200, ref wall, 5));
            // An unknown command must leave the wall as a permutation of 0 to 143.
            ModifyCardsHelp.OperateInputCommand("nothing", ref wall, 7);
            Assert.Equal(Enumerable.Range(0, 144), wall.OrderBy(t => t));

            Robot robot = new Robot();
            Assert.NotNull(robot.Cache);
            // A one-byte room packet must be accepted without throwing.
            robot.OnReceiveRoomData(new byte[] { 1 });
            // IDs 37 and 135 fit ID / 4 (9 and 33). From 136 up each ID gets its own face, so 136
            // gives 34 and 143 gives 41.
            Assert.Equal(9, robot.Face(37));
            Assert.Equal(33, robot.Face(135));
            Assert.Equal(34, robot.Face(136));
            Assert.Equal(41, robot.Face(143));
        }
    }
}

/*
 * Subclasses the board to reach its protected members. On the window's Shown event it deals
 * thirteen tiles to each of four chairs, adds one declared triplet for chair 0, and opens a claim
 * pop-up offering a sequence and a triplet. It clicks the button for choice 1 by calling the
 * protected Control.OnClick through reflection, and the callback prints the index it receives. The
 * pop-up and the window are then closed, which ends Application.Run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MaJiangCommon;

namespace Examples
{
    /// <summary>
    /// 麻将桌面：游戏自己的桌面（这里是最小的子类）发四家手牌、亮一组碰，弹出吃碰选择框，打印点中的选择
    /// </summary>
    internal static class MaJiangExample
    {
        private class Board : GenericMJBoard
        {
            public void Deal()
            {
                _pRootGame.SetShow(true);
                for (int chair = 0; chair < 4; chair++)
                {
                    for (int i = 0; i < 13; i++)
                    {
                        // 自己的牌面朝上，别家的只见牌背
                        _handTiles[chair].AddTile(chair == 0 ? i * 8 : -1);
                    }
                    Console.WriteLine("chair {0}: {1} tiles", chair, _handTiles[chair].ItemCount);
                }
                FrozenChoice pung = new FrozenChoice { TYPE = FrozenType.FROZEN_TRIPLET, TILE1 = 108, TILE2 = 109, TILE3 = 110, SPECIAL = 0x0301 };
                _FrozenTiles[0].AddFrozen(pung, FindArrowID(pung.SPECIAL, 0));
                _handTiles[0].FrozenTimes = 1;
                _handTiles[0].ReLayout();
                Console.WriteLine("declared sets at chair 0: {0}", _FrozenTiles[0].ItemCount);
                Invalidate();
            }

            public FrozenOPForm Claim(List<FrozenChoice> choices, EventHandler onChoice)
            {
                _pFrozenOP = new FrozenOPForm(choices);
                _pFrozenOP._OnChoiceClick = onChoice;
                OnGameFormMoved();
                // Shown with the board as its owner.
                _pFrozenOP.Show(this);
                return _pFrozenOP;
            }
        }

        public static void Run()
        {
            Form window = new Form { Text = "MaJiangCommon", ClientSize = new Size(788, 721) };
            Board board = new Board { Dock = DockStyle.Fill };
            window.Controls.Add(board);
            window.Shown += (s, e) =>
            {
                board.Deal();
                List<FrozenChoice> choices = new List<FrozenChoice>
                {
                    new FrozenChoice { TYPE = FrozenType.FROZEN_SEQUENCE, TILE1 = 0, TILE2 = 4, TILE3 = 8, SPECIAL = 0x0300 },
                    new FrozenChoice { TYPE = FrozenType.FROZEN_TRIPLET, TILE1 = 40, TILE2 = 41, TILE3 = 42, SPECIAL = 0x0302 },
                };
                FrozenOPForm claim = board.Claim(choices, (sender, args) =>
                {
                    // A negative index is printed as cancel; any other index looks up the same
                    // choices list the pop-up was built from.
                    int index = ((OPControl)sender).ChoiceIndex;
                    Console.WriteLine("choice clicked: {0} ({1})", index, index < 0 ? "cancel" : choices[index].TYPE.ToString());
                });
                Console.WriteLine("claim pop-up at {0} with {1} buttons", claim.Location, claim.Controls.OfType<FrozenOPButton>().Count());

                // 扮演玩家：点“碰”
                FrozenOPButton peng = claim.Controls.OfType<FrozenOPButton>().First(b => b.ChoiceIndex == 1);
                // Control.OnClick is protected, so it is reached through reflection with the
                // non-public instance flags; it raises the button's Click event without any mouse
                // input.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(peng, new object[] { EventArgs.Empty });
                claim.Close();
                // Closing the main window ends Application.Run, and Run returns.
                window.Close();
            };
            Application.Run(window);
        }
    }
}

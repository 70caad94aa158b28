/*
 * Shows an action image picked by index and, for index -1 with a tile ID, a standing tile centered
 * over it. Each call resizes the container to the chosen image and hides the previous tile. A tile
 * is only rebuilt and shown in the -1 case.
 */
using System;
using Controls.Item;
using ValreRen.Controls;
using System.Drawing;

namespace MaJiangCommon
{
    public class MJActionContainer : ItemContainer
    {
        protected int _iMJID;
        protected Tile _pMJ;

        protected ItemImage _pIndexImage;

        public MJActionContainer()
            : base()
        {
            _pIndexImage = new ItemImage();
            AddItem(_pIndexImage);
        }

        /// <summary>
        /// Indexes 0 to 4 pick numbered images, and any other index picks the default one. Only
        /// index -1 together with a tile ID other than -1 replaces the tile; otherwise the old
        /// tile, if any, stays in the container but hidden.
        /// </summary>
        public void SetImageMJID(int iIndex, int iMJID = -1)
        {

            Image img = GetImageByID(iIndex);

            _pIndexImage.SetImage(img);
            _szSize = _pIndexImage.ItemSize;

            if (_pMJ != null)
            {
                _pMJ.SetShow(false);
            }
            if (iIndex == (-1) && iMJID != (-1))
            {
                if(_pMJ!= null)
                {
                    RemoveItem(_pMJ);
                }

                // The tile is built facing down and standing, at the own-hand scale and the
                // container's m_scale.
                _pMJ = new Tile(iMJID, MaJiangConfig.f_MyHandTileScale, ETileOrientation.eTileOri_Down, ETileState.eTileState_Stand, m_scale, false);
                _pMJ.SetInitPosAlign(0, 0, (int)(ELayoutAlign.eLayoutAlignHCenter | ELayoutAlign.eLayoutAlignVCenter));



                AddItem(_pMJ);

                SetSize(_szSize);
                _pMJ.SetShow(true);
            }
                                      
        }
    

        private Image GetImageByID(int iIndex)
        {
            switch (iIndex)
            {
                case (0):
                    return global::MaJiangCommon.Properties.Resources.Action_0;

                case (1):
                    return global::MaJiangCommon.Properties.Resources.Action_1;

                case (2):
                    return global::MaJiangCommon.Properties.Resources.Action_2;

                case (3):
                    return global::MaJiangCommon.Properties.Resources.Action_3;

                case (4):
                    return global::MaJiangCommon.Properties.Resources.Action_4;

                default:
                    return global::MaJiangCommon.Properties.Resources.Action;
            }
        }
    }

}

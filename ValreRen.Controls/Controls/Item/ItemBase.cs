/*
 * Defines the abstract base for items drawn onto a Graphics surface and hit-tested by hand. Each
 * item keeps a position relative to its parent, a size, a visibility flag and a state. SetState
 * keeps at most one watched and one pressed item across all instances in the static s_pWatch and
 * s_pFocus slots, and raises the mouse-in and mouse-out delegates on transitions. HitTest checks a
 * point against the item's rectangle shifted by a parent offset the caller passes.
 * OnParentSizeChange rescales the size and re-anchors the position whenever a parent is resized.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Controls.Item
{
    public abstract class ItemBase
    {
        public Point Position
        {
            get { return _ptPos; }
            set { _ptPos = value; }
        }
        public Size ItemSize
        {
            get { return _szSize; }
        }
        public bool IsShow
        {
            get { return _bShow; }
        }
        public string Name
        {
            get { return _strName; }
            set { _strName = value; }
        }
        public int ZOrder
        {
            get { return _iZOrder; }
            set { _iZOrder = value; }
        }
        public bool IsForceUpdate
        {
            get { return _bForceUpdate; }
            set { _bForceUpdate = value; }
        }
        public EItemState State
        {
            get { return _eState; }
        }
        public EItemState OldState
        {
            get { return _eOldState; }
        }
        public ItemBase Parent
        {
            get { return _pParent; }
            set { _pParent = value; }
        }
        public bool IsDoHitTest
        {
            set { _bDoHitTest = value; }
            get { return _bDoHitTest; }
        }
        public bool IsForceMouseEventProcess
        {
            set { _bForceMouseEventProcess = value; }
            get { return _bForceMouseEventProcess; }
        }
        public float Scale
        {
            get { return m_scale; }
        }
        /// <summary>
        /// When false, HitTest returns null whatever the other flags say.
        /// </summary>
        protected bool _bDoHitTest = true;
        /// <summary>
        /// Scale last passed to SetSize; derived classes multiply drawn sizes by it.
        /// </summary>
        protected float m_scale = 1.0f;

        protected Point _ptPos;
        protected Size _szSize;
        /// <summary>
        /// Unscaled base size, captured on the first OnParentSizeChange; later rescales multiply
        /// this, not the current size, so repeated resizes don't compound (100x40 at scale 1.5
        /// gives 150x60 every time).
        /// </summary>
        protected Size _oldSize;
        protected bool _bShow;
        protected string _strName;
        protected int _iZOrder;
        protected bool _bForceUpdate;
        protected EItemState _eState, _eOldState;
        protected ItemBase _pParent;
        protected bool _bForceMouseEventProcess;
        /// <summary>
        /// ELayoutAlign flags stored as an int, set through SetInitPosAlign.
        /// </summary>
        protected int _uLayoutAlign;
        /// <summary>
        /// A magnitude above 1 is a pixel offset multiplied by scale; 1 or less is a fraction of
        /// the parent's size.
        /// </summary>
        protected float _fInitPosX;
        protected float _fInitPosY;

        /// <summary>
        /// Item most recently set to Press, shared by every item.
        /// </summary>
        public static ItemBase s_pFocus;
        /// <summary>
        /// Item most recently set to Watch, shared by every item.
        /// </summary>
        public static ItemBase s_pWatch;

        /// <summary>
        /// Items start visible, Normal, at the origin with zero size, so no point hits them until
        /// SetSize or SetImage gives them a size.
        /// </summary>
        public ItemBase()
        {
            _ptPos = new Point(0, 0);
            _szSize = new Size(0, 0);
            _oldSize = new Size(0, 0);
            _bShow = true;
            _iZOrder = 0;
            _eState = EItemState.eItemStateNormal;
            _eOldState = EItemState.eItemStateNormal;
            _bForceUpdate = false;
        }
        public ItemBase(string strName)
        {
            _strName = strName;
            _ptPos = new Point(0, 0);
            _szSize = new Size(0, 0);
            _oldSize = new Size(0, 0);
            _bShow = true;
            _iZOrder = 0;
            _eState = EItemState.eItemStateNormal;
            _eOldState = EItemState.eItemStateNormal;
            _bForceUpdate = false;
        }
        public abstract void Draw(System.Drawing.Graphics g, System.Drawing.Point ptParentOffset);

        /// <summary>
        /// Returns false with no side effects when the state is unchanged; otherwise updates the
        /// shared slots and fires mouse delegates.
        /// </summary>
        public bool SetState(EItemState eState)
        {
            if (_eState == eState)
            {
                return false;
            }
            // The old state is saved first because the mouse-in and mouse-out checks below compare
            // against it.
            _eOldState = _eState; _eState = eState;
            if (_eState == EItemState.eItemStateWatch)
            {
                // The previous watched item is forced back to Normal, which fires its mouse-out,
                // and notified through OnSetStateNormal before this item takes the slot; Normal
                // matches none of the slot branches, so that nested call leaves the slots alone.
                if(s_pWatch != null && s_pWatch != this)
                {
                    s_pWatch.SetState(EItemState.eItemStateNormal);
                    s_pWatch.OnSetStateNormal();
                }
                s_pWatch = this;
            }
            if (_eState == EItemState.eItemStatePress)
            {
                // Same hand-over as for Watch, applied to the pressed slot.
                if(s_pFocus != null && s_pFocus != this)
                {
                    s_pFocus.SetState(EItemState.eItemStateNormal);
                    s_pFocus.OnSetStateNormal();
                }
                s_pFocus = this;
            }
            // A disabled item cannot keep focus or stay watched.
            if (_eState == EItemState.eItemStateDisable && s_pFocus == this)
            {
                s_pFocus = null;
            }
            if (_eState == EItemState.eItemStateDisable && s_pWatch == this)
            {
                s_pWatch = null;
            }

            // Mouse-in fires only when entering Watch and mouse-out only when leaving it; Watch to
            // Press fires mouse-out, yet s_pWatch still points at this item.
            if (_eOldState != EItemState.eItemStateWatch && _eState == EItemState.eItemStateWatch && _OnMouseIn != null)
            {
                _OnMouseIn(this);
            }
            if (_eOldState == EItemState.eItemStateWatch && _eState != EItemState.eItemStateWatch && _OnMouseOut != null)
            {
                _OnMouseOut(this);
            }
            return true;
        }
        /// <summary>
        /// layoutAlign holds ELayoutAlign flags: HCenter centers X, VCenter centers Y, Right anchors
        /// to the right edge, Bottom to the bottom edge. With None, the position is left alone on
        /// resize.
        /// </summary>
        public void SetInitPosAlign(float fX, float fY, int layoutAlign)
        {
            _uLayoutAlign = layoutAlign;
            _fInitPosX = fX;
            _fInitPosY = fY;
        }
        /// <summary>
        /// Adds every ancestor's position to this one: an item at (5,5) inside a parent at (10,20)
        /// under a root at (0,0) gives (15,25).
        /// </summary>
        public virtual Rectangle GetGlobalRect()
        {
            Point pt = _ptPos;
            for (ItemBase pItem = _pParent; pItem != null; pItem = pItem.Parent)
            {
                pt.Offset(pItem.Position);
            }
            return new System.Drawing.Rectangle(pt, _szSize);
        }
        /// <summary>
        /// Receives the elapsed tick count; the base does nothing.
        /// </summary>
        public virtual void Update(ulong dwDelTick) { }
        public virtual void OnLButtonDown(System.Drawing.Point point)
        {
        }
        public virtual void OnLButtonUp(System.Drawing.Point point)
        {
        }
        /// <summary>
        /// Returns the cursor to show for this item; null by default.
        /// </summary>
        public virtual System.Windows.Forms.Cursor OnMouseMove(System.Drawing.Point point)
        {
            return null;
        }
        public virtual void SetShow(bool bShow)
        {
            _bShow = bShow;
        }
        /// <summary>
        /// Containers override this to push the new size and scale down to their children.
        /// </summary>
        public virtual void SetSize(Size sz, float scale = 1.0f)
        {
            _szSize = sz;
            m_scale = scale;
        }
        /// <summary>
        /// Called on an item after another item takes its watch or focus slot; returns the item
        /// itself by default.
        /// </summary>
        public virtual ItemBase OnSetStateNormal()
        {
            return this;
        }
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this returns null when hit testing is off, and
        /// otherwise for a hidden or disabled item unless IsForceMouseEventProcess is set.
        /// </summary>
        public virtual ItemBase HitTest(System.Drawing.Point ptLogic, System.Drawing.Point ptParentOffset)
        {
            if ((!_bDoHitTest) || (!_bForceMouseEventProcess) && ((!_bShow) || (_eState == EItemState.eItemStateDisable)))
            {
                return null;
            }
            Point pGlobal = _ptPos;
            pGlobal.Offset(ptParentOffset);
            // Contains includes the left and top edges but not the right and bottom ones.
            Rectangle rGlobal = new Rectangle(pGlobal, _szSize);
            if (rGlobal.Contains(ptLogic))
            {
                return this;
            }
            return null;
        }
        /// <summary>
        /// For a plain item this is just HitTest; containers override it to descend into children.
        /// </summary>
        public virtual ItemBase PostHitTest(System.Drawing.Point ptLogic, System.Drawing.Point ptParentOffset)
        {
            return this.HitTest(ptLogic, ptParentOffset);
        }
        /// <summary>
        /// sz is the parent's new size; scale is applied to the base size and to pixel offsets.
        /// </summary>
        public virtual void OnParentSizeChange(Size sz, float scale)
        {
            if (_oldSize.Width == 0 && _oldSize.Height == 0)
            {
                _oldSize = _szSize;
            }
            Size newSize = new Size(0, 0);
            newSize.Width = (int)(_oldSize.Width * scale);
            newSize.Height = (int)(_oldSize.Height * scale);
            SetSize(newSize, scale);
            // With no alignment the size is still rescaled, but the position stays where it was.
            if (_uLayoutAlign == (int)ELayoutAlign.eLayoutAlignNone)
            {
                return;
            }
            // Example: fX 0.25 with parent width 800 gives 200; fX 40 with scale 1.5 gives 60.
            int iPosX; if (Math.Abs(_fInitPosX) > 1.0f)
            {
                iPosX = (int)(_fInitPosX * scale);
            }
            else
            {
                iPosX = (int)(_fInitPosX * sz.Width);
            }
            int iPosY; if (Math.Abs(_fInitPosY) > 1.0f)
            {
                iPosY = (int)(_fInitPosY * scale);
            }
            else
            {
                iPosY = (int)(_fInitPosY * sz.Height);
            }
            Point newPos = new Point(iPosX, iPosY);
            // Centering adds the offset to the centered spot: parent 800, item 150, iPosX 10 gives
            // 335. Right and Bottom are checked after the center flags, so they win when both are
            // set.
            if ((_uLayoutAlign & (int)ELayoutAlign.eLayoutAlignHCenter) > 0)
            {
                newPos.X = (sz.Width - _szSize.Width) / 2 + iPosX;
            }
            if ((_uLayoutAlign & (int)ELayoutAlign.eLayoutAlignVCenter) > 0)
            {
                newPos.Y = (sz.Height - _szSize.Height) / 2 + iPosY;
            }
            if ((_uLayoutAlign & (int)ELayoutAlign.eLayoutAlignRight) > 0)
            {
                // Example: parent 800, iPosX 10, item 150 gives X = 640.
                newPos.X = sz.Width - iPosX - _szSize.Width;
            }
            if ((_uLayoutAlign & (int)ELayoutAlign.eLayoutAlignBottom) > 0)
            {
                newPos.Y = sz.Height - iPosY - _szSize.Height;
            }
            _ptPos = newPos;
        }

        public DEvent_PItem _OnPress;
        /// <summary>
        /// SetState invokes these with the item as argument when it enters or leaves Watch.
        /// </summary>
        public DEvent_PItem _OnMouseIn;
        public DEvent_PItem _OnMouseOut;
    }
}

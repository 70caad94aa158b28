/*
 * Shows windows one at a time through a process-wide queue of callbacks, each of which opens one
 * window. _isFinish holds queued callbacks back until setIsFinish is called, and _isViewForm marks
 * that a window is open. When a window closes, ViewFormInQueue drops the head and opens the next
 * one, but only if the caller has first cleared the flag with setIsViewForm(false); otherwise the
 * next window waits. Callbacks run on the caller's thread while the list lock is held.
 */
using System.Collections.Generic;

namespace PlatformCommon
{
    public class WindowsControl
    {
        public static readonly WindowsControl Instance = new WindowsControl();
        private List<WindowsViewCallBack> _windowsList;
        private bool _isFinish=false;
        private bool _isViewForm = false;

        private WindowsControl()
        {
            _windowsList = new List<WindowsViewCallBack>();
        }

        public void setIsViewForm(bool b) {
            _isViewForm = b;
        }

        public void setIsFinish()
        {
            lock (_windowsList)
            {
                _isFinish = true;
                // Only the head is opened, and its callback stays in the list until
                // ViewFormInQueue removes it.
                if (_windowsList.Count > 0 && !_isViewForm)
                {
                    _isViewForm = true;
                    WindowsViewCallBack callBackFunc = _windowsList[0];
                    if (callBackFunc == null)
                        return;
                    callBackFunc();
                }
            }
        }

        public void AddFuncInQueue(WindowsViewCallBack callBackFunction, bool isTop = false)
        {
            lock (_windowsList)
            {
                // A top callback bypasses both the finish gate and the open-window flag and runs
                // at once, even while another window is showing.
                if (isTop)
                {
                    _windowsList.Insert(0, callBackFunction);
                    _isViewForm = true;
                    if (callBackFunction != null)
                        callBackFunction();
                }
                else
                {
                    _windowsList.Add(callBackFunction);
                    // The callback runs immediately only when it is the sole entry, loading has
                    // finished and no window is open; otherwise it waits for setIsFinish or
                    // ViewFormInQueue.
                    if (_windowsList.Count == 1 && _isFinish && !_isViewForm)
                    {
                        _isViewForm = true;
                        if (callBackFunction != null)
                            callBackFunction();
                    }
                }
            }
        }

        public void ViewFormInQueue()
        {
            lock (_windowsList)
            {
                if (_windowsList.Count > 0)
                {
                    _windowsList.RemoveAt(0);
                }

                //1-刚刚开启第一个窗口
                if (_windowsList.Count > 0)
                {
                    if (!_isViewForm)
                    {
                        _isViewForm = true;
                        WindowsViewCallBack callBackFunc = _windowsList[0];
                        if (callBackFunc == null)
                            return;
                        callBackFunc();
                    }
                }
                //2-已经全部先序弹出
                else
                {
                    _isViewForm = false;
                }
            }
        }

        public void ClearQueue()
        {
            lock (_windowsList)
            {
                // The finish gate is reset too, so nothing added afterwards opens until
                // setIsFinish is called again.
                _isFinish = false;
                _isViewForm = false;
                if(_windowsList != null) _windowsList.Clear();
            }
        }

    }
}

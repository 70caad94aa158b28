/*
 * Runs callback timers driven by an outside loop; some caller must call Schedule repeatedly, since
 * nothing here fires on its own. The singleton keeps pending timers in _AddList and active ones in
 * _TimerPool. AddTimer only queues under a lock, and KillTimer drops a queued timer or records its
 * ID in _RemoveList. Schedule moves queued timers into the pool, removes killed ones and fires
 * those that are due. Pause stops firing and Continue shifts active timeouts past the pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PlatformCommon {
	public class TimeOutManager {
		private TimeOutManager () {
		}

		#region delegate
		/// <summary>
		/// Gets the firing count starting at 1, the milliseconds since the previous firing (or
		/// since the timer was added), and the timer's ID.
		/// </summary>
		public delegate void TimerCallback (int times, int elapsedMilliseconds, int TimerID);

		private class TimerData {
            public int TimerID;
			public TimerCallback CallBackFunction;
			public int Interval;
			public DateTime LastTime;
			public DateTime TimeOut;
			public int TotalTimes;
			public int Times;
		}
		#endregion

        /// <summary>
        /// 定时器ID自动编号
        /// </summary>
        private static int TimerID = 0;

		private static TimeOutManager _Instance = new TimeOutManager ();
		public static TimeOutManager Instance {
			get {
				return _Instance;
			}
		}

		/// <summary>
		/// Smallest allowed interval: AddTimer treats any shorter request as 1000 ms.
		/// </summary>
		private int _Interval = 1000;

		private ArrayList _TimerPool = new ArrayList ();

		/// <summary>
		/// New timers wait here so the pool only changes inside Schedule. A callback can therefore
		/// add timers without altering the list being walked.
		/// </summary>
		private ArrayList _AddList = new ArrayList ();
		private ArrayList _RemoveList = new ArrayList ();

		public void Schedule (List<string> exceptions) {
			DateTime now = DateTime.Now;

			// Merging runs even while paused, so timers added during a pause are in the pool when
			// Continue shifts timeouts.
			lock (_AddList.SyncRoot) {
				_TimerPool.AddRange (_AddList);
				_AddList.Clear ();
			}

			if (_Paused)
				return;

			// Walking backwards lets RemoveAt(i) drop an entry without skipping the next one.
			for (int i = _TimerPool.Count - 1; i >= 0; i--) {
				TimerData data = _TimerPool [i] as TimerData;
                if (_RemoveList.Contains(data.TimerID))
                {
                    // 定时器已移除，它的 ID 也不必再留着
                    _RemoveList.Remove(data.TimerID);
                    _TimerPool.RemoveAt(i);
                    continue;
                }
				// A due timer fires at most once per call, and TimeOut advances by Interval from
				// its old value rather than from now, so a late timer catches up over later calls.
				// For example, Interval 1000 with TimeOut 10:00:00 and Schedule at 10:00:02.5
				// fires once. It sets TimeOut to 10:00:01, which is still due next call.
				if (data.TimeOut <= now) {
					// A throwing callback is recorded as text in exceptions and still counts as a
					// firing.
					try {
                        data.CallBackFunction(++data.Times, (int)(now - data.LastTime).TotalMilliseconds, data.TimerID);
					} catch (Exception e) {
						exceptions.Add ( e.ToString ());
					}
					data.LastTime = now;
					data.TimeOut += TimeSpan.FromMilliseconds (data.Interval);

					// With TotalTimes 3 the timer is removed right after its third firing. -1
					// keeps it forever, while 0 or any other negative value removes it after the
					// first.
					if (data.Times >= data.TotalTimes && data.TotalTimes != -1)
						_TimerPool.RemoveAt (i);
				}

			}
		}
		/// <summary>
		/// 增加定时器
		/// </summary>
		/// <param name="callBackFunction">回调函数</param>
		/// <param name="intervalMilliseconds">间隔时间</param>
		/// <param name="times">执行次数，-1永久执行</param>
        /// <returns></returns>
        public int AddTimer(TimerCallback callBackFunction, int intervalMilliseconds, int times)
        {   
			if (intervalMilliseconds < _Interval)
				intervalMilliseconds = _Interval;

			// IDs come from one counter starting at 1. The first firing is one interval after this
			// call, at the first Schedule from then on.
			TimerData data = new TimerData ();
            data.TimerID = ++TimerID;
			data.Interval = intervalMilliseconds;
			data.LastTime = DateTime.Now;
			data.TimeOut = DateTime.Now + TimeSpan.FromMilliseconds (intervalMilliseconds);

			data.Times = 0;
			data.TotalTimes = times;
			data.CallBackFunction = callBackFunction;

			lock (_AddList.SyncRoot) {
				_AddList.Add (data);
			}

            return data.TimerID;
		}

        /// <summary>
        /// 永久定时器
        /// </summary>
        /// <param name="callBackFunction"></param>
        /// <param name="intervalMilliseconds"></param>
        /// <returns></returns>
        public int AddTimer(TimerCallback callBackFunction, int intervalMilliseconds)
        {
			return AddTimer (callBackFunction, intervalMilliseconds, -1);
		}
		/// <summary>
		/// 删除定时器
		/// </summary>
		/// <param name="TimerID">定时器ID</param>
		public void KillTimer (int TimerID) 
		{
			// Removing inside the foreach works here because the method returns at once, before
			// the enumerator moves on. An active timer is dropped by the next unpaused Schedule
			// instead.
			lock (_AddList.SyncRoot) {
				foreach (TimerData td in _AddList) {
                    if (td.TimerID == TimerID)
                    {
						_AddList.Remove (td);
						return;
					}
				}
			}

            _RemoveList.Add(TimerID);
		}

        /// <summary>
        /// 想要得到更改定时器属性，建议先delete，然后在ADD一次
        /// </summary>
        /// <param name="timerID"></param>
        /// <returns></returns>
        public int GetTotalTime(int timerID)
        {
            // Returns the timer's Interval in milliseconds, searching queued timers first and then
            // active ones; 0 means no timer has that ID.
            lock (_AddList.SyncRoot)
            {
                foreach (TimerData td in _AddList)
                {
                    if (td.TimerID == timerID)
                    {
                        return td.Interval;
                    }
                }
            }

			for (int i = _TimerPool.Count - 1; i >= 0; i--)
			{
                TimerData data = _TimerPool[i] as TimerData;
                if (data.TimerID == timerID)
                {
                    return data.Interval;
                }
            }
			return 0;
        }

        public int GetTimerTime(int timerID)
        {
            // Milliseconds until the next firing, negative once the timer is overdue. 0 for an
            // unknown ID, which a real timer can also return.
            TimeSpan span;
            lock (_AddList.SyncRoot)
            {
                foreach (TimerData td in _AddList)
                {
                    if (td.TimerID == timerID)
                    {
                        span = td.TimeOut - DateTime.Now;
                        return (int)span.TotalMilliseconds;
                    }
                }
            }

			for (int i = _TimerPool.Count - 1; i >= 0; i--)
			{
                TimerData data = _TimerPool[i] as TimerData;
                if (data.TimerID == timerID)
                {
                    span = data.TimeOut - DateTime.Now;
                    return (int)span.TotalMilliseconds;
                }
            }
			return 0;
        }
		
        /// <summary>
        /// 功能:定时器超时加一段时间
        /// </summary>
        /// <param name="timerID">定时器ID</param>
        /// <param name="prolongTimeMilliseconds">延长时间</param>
        public int ProlongTimer(int timerID, int prolongTimeMilliseconds)
        {
            TimeSpan span;
            // Moves the next due time, and later firings follow from it because Schedule adds
            // Interval to TimeOut. With 400 ms left, prolonging by 1000 returns 1400, and a
            // negative amount brings the firing forward.
            lock (_AddList.SyncRoot)
            {
                foreach (TimerData td in _AddList)
                {
                    if (td.TimerID == timerID)
                    {
                        td.TimeOut += TimeSpan.FromMilliseconds(prolongTimeMilliseconds);
                        span = td.TimeOut - DateTime.Now;
                        return (int)span.TotalMilliseconds;
                    }
                }
            }

			for (int i = _TimerPool.Count - 1; i >= 0; i--) {
				TimerData data = _TimerPool [i] as TimerData;
                if (data.TimerID == timerID)
                {
                    data.TimeOut += TimeSpan.FromMilliseconds(prolongTimeMilliseconds);
                    span = data.TimeOut - DateTime.Now;
                    return (int)span.TotalMilliseconds;
                }
			}
            return 0;
		}

        private bool _Paused = false;
        private DateTime _PausedTime;

        public void Pause()
        {
            _Paused = true;
            _PausedTime = DateTime.Now;
        }

        public void Continue()
        {
            DateTime now = DateTime.Now;
            for (int i = _TimerPool.Count - 1; i >= 0; i--)
            {
                TimerData data = _TimerPool[i] as TimerData;
                // Keeps each timer's remaining time: paused at 10:00:00 with TimeOut 10:00:00.3
                // and resumed at 10:05:00 gives 10:05:00.3. LastTime is not shifted, so the next
                // elapsedMilliseconds includes the pause.
                data.TimeOut = now + (data.TimeOut - _PausedTime);
            }
            _Paused = false;
        }
    }
}

/*
 * Keeps at most one pending one-shot timer per user id. Each timer carries the token, user and
 * table ids, so the Elapsed handler can read them back from the sender. Starting a timer for a
 * user stops and disposes any earlier one, and StopTimer cancels it; both guard the dictionary
 * with the same lock.
 */
using System.Collections.Generic;
using System.Threading;
using System.ServiceModel;

using PlatformCommon.Beans;

using System.Timers;

namespace PlatformCommon
{
    public class CustomTimer : System.Timers.Timer
    {
        public int tokenId = -1;
        public long userId = -1;
        public int tableId = -1;
        public CustomTimer() { }
    }

    public class TimerManager
    {
        private Dictionary<long, CustomTimer> dictMyTimers = new Dictionary<long, CustomTimer>();

        public void StartTimer(int elapse, int tokenId, long userId, int tableId, ElapsedEventHandler eventHandler)
        {
            lock (dictMyTimers)
            {
                CustomTimer t = new CustomTimer();
                // Interval is in milliseconds and must be positive; the setter throws for zero or
                // less, before anything is stored.
                t.Interval = elapse;
                t.tokenId = tokenId;
                t.userId = userId;
                t.tableId = tableId;
                t.Elapsed += eventHandler;
                // The timer fires once, and its entry stays in the dictionary after firing until
                // StopTimer or a newer timer for the same user removes it.
                t.AutoReset = false;
                // Null means Elapsed runs on a thread-pool thread, so the handler must do its own
                // marshaling and locking.
                t.SynchronizingObject = null;
                t.Start();

                if (dictMyTimers.ContainsKey(userId))
                {
                    // StopTimer re-enters the lock already held here, which Monitor allows on the
                    // same thread.
                    StopTimer(userId);
                }

                dictMyTimers[userId] = t;
            }
        }

        public void StopTimer(long userId)
        {
            lock (dictMyTimers)
            {
                if (dictMyTimers.ContainsKey(userId))
                {
                    dictMyTimers[userId].Stop();
                    dictMyTimers[userId].Dispose();
                    dictMyTimers.Remove(userId);
                }
            }
        }
    }

}

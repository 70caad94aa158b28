/*
 * Producers add items under the queue's own lock and signal one background thread. That thread
 * drains the queue under mProcessLock and passes each item to whichever handlers are attached at
 * that moment. Handler removal also drains under the same lock, so it waits for any running call
 * and flushes pending items first.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace ValreRen.Log
{
    /// <summary>
    /// 异步队列：入队的每一项按顺序在队列自己的后台线程上交给 ProcessItemFunction；
    /// 去掉一个处理方法时，它先处理完之前入队的项，且返回时它不再有调用在运行
    /// </summary>
    public class AsynQueue<T>
    {
        private readonly Queue<T> mQueue = new Queue<T>();
        /// <summary>
        /// An AutoResetEvent merges several Sets into one wake-up; that is enough, because each
        /// wake-up drains until the queue is empty.
        /// </summary>
        private readonly AutoResetEvent mSignal = new AutoResetEvent(false);
        private readonly object mProcessLock = new object();
        private Action<T> mHandler;

        public event Action<T> ProcessItemFunction
        {
            add { lock (mProcessLock) { mHandler += value; } }
            // The drain runs on the thread doing the removal, so the handlers process those items
            // there.
            remove { lock (mProcessLock) { ProcessQueued(); mHandler -= value; } }
        }

        public AsynQueue()
        {
            Thread thread = new Thread(Process);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Enqueue(T item)
        {
            lock (mQueue)
            {
                mQueue.Enqueue(item);
            }
            mSignal.Set();
        }

        private void Process()
        {
            while (mSignal.WaitOne())
            {
                lock (mProcessLock)
                {
                    ProcessQueued();
                }
            }
        }

        // 调用方持有 mProcessLock
        private void ProcessQueued()
        {
            while (true)
            {
                T item;
                lock (mQueue)
                {
                    if (mQueue.Count == 0)
                    {
                        break;
                    }
                    item = mQueue.Dequeue();
                }
                // Adding and removing handlers happen under mProcessLock, which is held here, so
                // the delegate cannot change partway through a drain.
                Action<T> handler = mHandler;
                // Items dequeued while no handler is attached are dropped.
                if (handler != null)
                {
                    handler(item);
                }
            }
        }
    }
}

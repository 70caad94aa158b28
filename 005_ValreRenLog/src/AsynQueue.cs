using System;
using System.Collections.Generic;
using System.Threading;

namespace ValreRen.Log
{
    /// <summary>
    /// 异步队列：入队的每一项按顺序在队列自己的后台线程上交给 ProcessItemFunction
    /// </summary>
    public class AsynQueue<T>
    {
        private readonly Queue<T> mQueue = new Queue<T>();
        private readonly AutoResetEvent mSignal = new AutoResetEvent(false);

        public event Action<T> ProcessItemFunction;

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
                    Action<T> handler = ProcessItemFunction;
                    if (handler != null)
                    {
                        handler(item);
                    }
                }
            }
        }
    }
}

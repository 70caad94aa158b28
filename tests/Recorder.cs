/*
 * Stands in for a receive interface T through RealProxy: Receiver is the transparent proxy, and
 * every call on it goes to Invoke. Invoke records the method name and input arguments under a lock
 * and wakes any waiting thread. WaitFor sleeps on that same lock until enough matching calls
 * exist, so decoders may call back on any thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Xunit;

namespace ValreRen.Tests
{
    /// <summary>
    /// 接收接口由使用本库的程序实现；测试交进去的是这个记录器：它记下每次调用的方法名和参数
    /// </summary>
    internal class Recorder<T> : RealProxy
    {
        private readonly List<KeyValuePair<string, object[]>> mCalls = new List<KeyValuePair<string, object[]>>();

        public Recorder() : base(typeof(T))
        {
            Receiver = (T)GetTransparentProxy();
        }

        public T Receiver { get; private set; }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            lock (mCalls)
            {
                mCalls.Add(new KeyValuePair<string, object[]>(call.MethodName, call.InArgs));
                Monitor.PulseAll(mCalls);
            }
            // The reply carries no return value and no out arguments.
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }

        public List<string> Names
        {
            get { lock (mCalls) { return mCalls.Select(c => c.Key).ToList(); } }
        }

        public List<object[]> Calls(string method)
        {
            lock (mCalls) { return mCalls.Where(c => c.Key == method).Select(c => c.Value).ToList(); }
        }

        /// <summary>
        /// 等到第 n 次（从 1 数）调用 method，返回它的参数
        /// </summary>
        public object[] WaitFor(string method, int n = 1, int timeoutMs = 5000)
        {
            lock (mCalls)
            {
                while (true)
                {
                    List<object[]> found = mCalls.Where(c => c.Key == method).Select(c => c.Value).ToList();
                    if (found.Count >= n)
                    {
                        return found[n - 1];
                    }
                    // Monitor.Wait releases the lock so Invoke can add calls. The timeout restarts
                    // after each wakeup, so other calls arriving can stretch the total wait. A
                    // timeout fails the test and lists every method that was called.
                    Assert.True(Monitor.Wait(mCalls, timeoutMs), method + " was not called; calls: " + string.Join(", ", mCalls.Select(c => c.Key)));
                }
            }
        }
    }
}

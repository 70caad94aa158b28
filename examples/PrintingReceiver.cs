/*
 * Wraps interface T in a remoting transparent proxy. Every call made on Receiver is printed with
 * its arguments, then handed to the optional handler as a method name and an argument array. Each
 * call is answered with a null return.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Examples
{
    /// <summary>
    /// 示例交给协议的接收者：打印收到的每个调用，再交给 handler（可为空）
    /// </summary>
    internal class PrintingReceiver<T> : RealProxy
    {
        private readonly string mName;
        private readonly Action<string, object[]> mHandler;

        public PrintingReceiver(string name, Action<string, object[]> handler = null) : base(typeof(T))
        {
            mName = name;
            mHandler = handler;
        }

        public T Receiver
        {
            get { return (T)GetTransparentProxy(); }
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            // Strings over 40 characters print as their first 40 characters plus an ellipsis.
            // Other arguments go through Convert.ToString, so a null argument prints as empty.
            string args = string.Join(", ", call.InArgs.Select(a => a is string && ((string)a).Length > 40 ? ((string)a).Substring(0, 40) + "…" : Convert.ToString(a)));
            Console.WriteLine("{0} got {1}({2})", mName, call.MethodName, args);
            if (mHandler != null)
            {
                mHandler(call.MethodName, call.InArgs);
            }
            return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
        }
    }
}

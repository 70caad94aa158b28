/*
 * Picks one example by its command-line name and runs it. Anything other than exactly one known
 * name prints the list of names and exits with code 2.
 */
using System;
using System.Collections.Generic;

namespace Examples
{
    internal static class Program
    {
        private static readonly Dictionary<string, Action> Examples = new Dictionary<string, Action>
        {
            { "tiaoqi", TiaoQiExample.Run },
            { "log", LogExample.Run },
            { "socket", SocketExample.Run },
            { "server", ServerExample.Run },
            { "controls", ControlsExample.Run },
            { "vote", VoteExample.Run },
            { "majiang", MaJiangExample.Run },
        };

        [STAThread]
        private static int Main(string[] args)
        {
            Action example;
            // The Length check short-circuits before the lookup, so args[0] is never read on an
            // empty array, and example is only used after TryGetValue succeeds.
            if (args.Length != 1 || !Examples.TryGetValue(args[0], out example))
            {
                Console.WriteLine("usage: Examples.exe <" + string.Join("|", Examples.Keys) + ">");
                return 2;
            }
            example();
            return 0;
        }
    }
}

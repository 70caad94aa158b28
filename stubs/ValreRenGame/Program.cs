// Stand-in for the game client, which is not rebuilt here: the updater starts ValreRenGame.exe from its
// own folder, and this program only shows that it was started, by adding a line to
// ValreRenGame.started.txt beside it.
using System;
using System.IO;

namespace ValreRenGame
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string line = string.Format("ValreRenGame started at {0:yyyy-MM-dd HH:mm:ss} in {1}", DateTime.Now, Environment.CurrentDirectory);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ValreRenGame.started.txt"), line + Environment.NewLine);
            Console.WriteLine(line);
        }
    }
}

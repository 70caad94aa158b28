/*
 * Starts the updater by running a PatchForm until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Patch
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new PatchForm());
        }
    }
}

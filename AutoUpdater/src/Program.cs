/*
 * Enables visual styles, then runs the updater window on an STA thread until that window closes.
 */
using System;
using System.Windows.Forms;

namespace AutoUpdater
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Updater());
        }
    }
}

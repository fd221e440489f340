using System;
using System.Windows.Forms;
using MineRia;

namespace BaseballServer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering defaults have to be set before any form is created,
            // so both calls come before the main form.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SingleApplication.Run(new FormMain());
        }
    }
}

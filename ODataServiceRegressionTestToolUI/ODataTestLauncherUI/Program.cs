/*
 * Turns on visual styles and TextRenderer text drawing before any form is made, then runs Form1 as
 * the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace ODataTestLauncherUI
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}

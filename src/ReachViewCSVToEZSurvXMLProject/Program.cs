/*
 * Entry point. It turns on visual styles and GDI text rendering before any window exists, then
 * runs MainForm's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Torvoza.ReachViewCSVToEZSurvXMLProject
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

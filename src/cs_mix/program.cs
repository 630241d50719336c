/*
 * Starts the application with visual styles and GDI+ text rendering turned off, running the
 * message loop until the fmMain form closes.
 */
using System;
using System.Windows.Forms;

namespace cs_mix
{
    static class Program
    {
        /// Главная точка входа для приложения.
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain());
        }
    }
}

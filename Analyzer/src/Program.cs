using System;
using System.Windows.Forms;

namespace Analyzer
{
    static class Program
    {
        /// <summary>
        /// The Analyzer's start: the quiz editor runs Analyzer.exe without arguments.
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

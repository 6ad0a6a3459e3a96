using System;
using System.Windows.Forms;

namespace IQ
{
    static class Program
    {
        /// <summary>
        /// Starts the editor; a quiz file given as the first argument is opened once the main
        /// window is built.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SplashScreen.ShowForm();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
        }
    }
}

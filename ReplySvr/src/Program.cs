using System;
using System.Windows.Forms;

namespace ReplySvr
{
    static class Program
    {
        /// <summary>
        /// The tray program: the hidden form serves the keypad device at ipc://localhost:9090/ReplyServer.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new HiddenForm());
        }
    }
}

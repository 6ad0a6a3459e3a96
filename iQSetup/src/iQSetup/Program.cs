using System;
using System.Windows.Forms;

namespace iQSetup
{
    static class Program
    {
        /// <summary>
        /// Starts Quiz Setup. The form opens the active configuration when it loads; a settings
        /// file given as the first argument is opened after that.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SetupForm form = new SetupForm();
            if (args.Length > 0)
            {
                string file = args[0];
                form.Load += delegate { form.OpenFile(file); };
            }
            Application.Run(form);
        }
    }
}

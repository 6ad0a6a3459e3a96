using System;
using System.Windows.Forms;

namespace iQShell
{
	static class Program
	{
		/// <summary>
		/// De hoofdingang voor de toepassing.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Passes the command-line arguments so the first one can name the quiz file.
			Application.Run(new Mainform(args));
		}
	}
}

/*
 * Starts the quiz show by parsing the command-line options, then creating and starting the quiz
 * form. If that fails, it logs the error and sets exit code 1. Unless AutoRun is set, it also
 * shows a dialog, with a dedicated warning for a protected quiz.
 */
using System;
using System.Windows.Forms;
using Brume;
using torsaNix.Helpers;

namespace torsaNix
{
    static class Program
    {
        /// <summary>
        /// Quiz Show.exe "quiz.qx" [options]; see CommandLineOptions. Brume's Play runs the message
        /// loop, so there is no Application.Run here.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // Parsed first, since both catch handlers read CommandLineOptions.AutoRun.
            CommandLineOptions.Parse(args);
            try
            {
                QuizForm form = new QuizForm();
                form.Start();
            }
            catch (IQLib.LoadNotAuthorizedException)
            {
                BrumeLog.error(typeof(Program), IQLib.Resources.ProtectedQuiz);
                Environment.ExitCode = 1;
                // Under AutoRun no dialog appears, so nothing waits for a click; the exit code
                // alone reports the failure.
                if (!CommandLineOptions.AutoRun)
                {
                    MessageBox.Show(IQLib.Resources.ProtectedQuiz, IQLib.Resources.ProtectedQuizMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // The log gets the full exception text with its stack trace, while the dialog
                // shows only the message.
                BrumeLog.error(typeof(Program), ex.ToString());
                Environment.ExitCode = 1;
                if (!CommandLineOptions.AutoRun)
                {
                    MessageBox.Show(ex.Message, "Quiz Show", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}

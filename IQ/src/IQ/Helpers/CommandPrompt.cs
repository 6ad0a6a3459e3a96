using System.Diagnostics;

namespace IQ.Helpers
{
    /// <summary>Runs a command line through the command interpreter and waits for it.</summary>
    internal static class CommandPrompt
    {
        public static void ExecuteCommandSync(string command)
        {
            var info = new ProcessStartInfo("cmd", "/c " + command) { UseShellExecute = false, CreateNoWindow = true };
            using (var process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }
    }
}

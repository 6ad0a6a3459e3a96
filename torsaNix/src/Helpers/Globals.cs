/*
 * Provides shared folder paths as static properties: a fixed application subfolder under the
 * user's roaming application data, a log subfolder inside it, and the executable's startup folder.
 * The getters create any missing data folder before returning it.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace torsaNix.Helpers
{
    class Globals
    {
        public static string AppDataFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),"QuizXpress");
                if(!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                return folder;
            }
        }
        public static string LogFolder
        {
            get
            {
                // This goes through AppDataFolder, so reading LogFolder alone creates both folder
                // levels.
                string folder = Path.Combine(AppDataFolder,"Logfiles");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                return folder;
            }
        }
        public static string InstallDir
        {
            get
            {
                return Application.StartupPath;
            }
        }
    }
}

// Stand-in for the support upload service of the editor's diagnostics: the editor's log files go to
// the destination of its settings (DF), a folder or an address that WebClient uploads to.
using System;
using System.IO;
using System.Net;
using IQLib;

namespace IQDB.Lib
{
    /// <summary>
    /// Stand-in for the support upload service: sends the log files of the log folder to the
    /// destination the editor gives.
    /// </summary>
    public static class Uploader
    {
        /// <summary>
        /// Sends each *.log of the log folder: a folder takes a copy of each, an address gets each
        /// uploaded under its name (with user and password as credentials when a user is given).
        /// Returns the number of files sent; without a destination there is nowhere to send them.
        /// </summary>
        public static int SendLogfiles(string destination, string user, string password)
        {
            if (string.IsNullOrEmpty(destination))
            {
                throw new InvalidOperationException("No destination is set for uploading diagnostics.");
            }
            string[] files = Directory.GetFiles(QXEnvironment.LogFolder, "*.log");
            if (Directory.Exists(destination))
            {
                foreach (string file in files)
                {
                    File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
                }
                return files.Length;
            }
            using (var client = new WebClient())
            {
                if (!string.IsNullOrEmpty(user))
                {
                    client.Credentials = new NetworkCredential(user, password);
                }
                foreach (string file in files)
                {
                    client.UploadFile(destination.TrimEnd('/') + "/" + Path.GetFileName(file), file);
                }
            }
            return files.Length;
        }
    }
}

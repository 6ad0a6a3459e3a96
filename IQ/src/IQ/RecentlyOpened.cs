/*
 * Keeps the recent quiz paths in memory and rebuilds the panel from them. At construction it loads
 * the paths from RecentFiles.txt, one per line with blank lines skipped. Add moves or inserts a
 * path at the front, trims the list to MaxFiles, writes it back to the file and refreshes the
 * panel. RibbonHelper draws the panel items and wires each one to the given open handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevComponents.DotNetBar;
using IQ.Helpers;
using IQLib;

namespace IQ
{
    /// <summary>
    /// The recently opened quizzes, newest first, kept in the settings folder and shown in the
    /// backstage's recent files panel.
    /// </summary>
    internal class RecentlyOpened
    {
        private const int MaxFiles = 10;
        private readonly ItemPanel _panel;
        private readonly RibbonHelper _ribbonHelper;
        private readonly EventHandler _openHandler;
        private readonly List<string> _files = new List<string>();

        internal RecentlyOpened(ItemPanel panel, RibbonHelper ribbonHelper, EventHandler openHandler)
        {
            _panel = panel;
            _ribbonHelper = ribbonHelper;
            _openHandler = openHandler;
            if (File.Exists(ListFile))
            {
                _files.AddRange(File.ReadAllLines(ListFile).Where(f => f.Length > 0));
            }
            Fill();
        }

        private static string ListFile
        {
            get { return Path.Combine(QXEnvironment.SettingsDir, "RecentFiles.txt"); }
        }

        public void Add(string file)
        {
            // Paths are made absolute and compared without regard to case, so the same quiz
            // reached by a relative path or in other casing is listed only once. For example,
            // opening C:\q\a.qx while c:\Q\A.QX is third moves it to the top.
            string fullPath = Path.GetFullPath(file);
            _files.RemoveAll(f => string.Equals(f, fullPath, StringComparison.OrdinalIgnoreCase));
            _files.Insert(0, fullPath);
            // With 11 entries, RemoveRange(10, 1) drops the oldest one.
            if (_files.Count > MaxFiles)
            {
                _files.RemoveRange(MaxFiles, _files.Count - MaxFiles);
            }
            // If the file cannot be written, the error is logged and the list in memory and the
            // panel are still updated.
            try
            {
                File.WriteAllLines(ListFile, _files);
            }
            catch (Exception ex)
            {
                Utils.LogException(ex);
            }
            Fill();
        }

        private void Fill()
        {
            _ribbonHelper.LoadFilesIntoItemPanel(_panel, _files, _openHandler);
        }
    }
}

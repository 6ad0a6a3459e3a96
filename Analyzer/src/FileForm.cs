/*
 * Shows a dialog that lists the .xml score files in the score-file directory from the settings,
 * newest first, and lets the user open or delete the selected ones. Loading the form adds the
 * columns and calls LoadList, which reloads the settings, scans the directory and tags each row
 * with its FileData. Open, Enter and double-click all go through CommitForm, which copies the
 * selected paths into FileNames and closes with OK only when at least one row is selected. Delete
 * removes the selected files after one confirmation and rebuilds the list.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using IQLib;

using Analyzer.Properties;
using Resources = Analyzer.Properties.Resources;
#endregion

namespace Analyzer
{
    public partial class FileForm : Form
    {
        /// <summary>
        /// Holds the paths chosen by the last CommitForm; null until it runs, and an empty array if
        /// it ran with nothing selected.
        /// </summary>
        private string[] _filenames;

        /// <summary>
        /// Read by the caller after the dialog returns OK to get the full paths of the selected
        /// files.
        /// </summary>
        public string[] FileNames
        {
            get { return _filenames; }
        }

        public FileForm()
        {
            InitializeComponent();
        }

        #region EventHandlers

        private void MainForm_Load (object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Both action buttons start disabled; lvFileList_SelectedIndexChanged turns them
                // on once a row is selected.
                this.buttonOpen.Enabled = false;
                this.buttonDelete.Enabled = false;

                // Column order must match the order of the text and subitems LoadList adds: name,
                // date, size.
                this.lvFileList.Columns.Add (Resources.FileFormListColName);
                this.lvFileList.Columns.Add (Resources.FileFormListColDate);
                this.lvFileList.Columns.Add (Resources.FileFormListColSize);

                LoadList();

                Utils.AutoSizeListView (this.lvFileList);

                this.CenterToScreen();
                this.lvFileList.Focus();

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Utils.ReportException (ex);
            }
            finally
            {
                // Restores the cursor even when loading throws, because the reset inside the try
                // is skipped then.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Sorts newest first: a later fd1 returns -1 so it goes ahead of fd2, e.g. a file created
        /// today precedes one created yesterday; equal times return 0.
        /// </summary>
        private static int CompareDates (FileData fd1, FileData fd2)
        {
            if (fd1.FileDate == fd2.FileDate)
            {
                return 0;
            }
            else if (fd1.FileDate > fd2.FileDate)
            {
                return (-1);
            }
            return (1);
        }

        private void LoadList()
        {
            this.lvFileList.Items.Clear();
            // Settings are reloaded on every call, including the refresh after a delete, so the
            // directory is read afresh each time.
            iQSettings.Settings.Load (iQSettings.Settings.DefaultSettingsFile, Application.StartupPath);

            string dir = iQSettings.Settings.ScoreFileDir;
            // A missing directory leaves the list empty and only sizes the columns to their
            // headers.
            if (Directory.Exists (dir))
            {
                List<FileData> flist = new List<FileData>();
                string[] files = Directory.GetFiles (dir, "*.xml");
                foreach (string f in files)
                {
                    FileInfo fi = new FileInfo (f);
                    FileData fd = new FileData();
                    fd.FileDate = File.GetCreationTime (f);
                    fd.FileLen = fi.Length;
                    fd.FileName = f;
                    flist.Add (fd);
                }
                flist.Sort (CompareDates);

                foreach (FileData fd in flist)
                {

                    ListViewItem lvi = new ListViewItem (Path.GetFileName (fd.FileName));
                    lvi.SubItems.Add (fd.FileDate.ToString());
                    // Size in kilobytes with one decimal, e.g. 2560 bytes gives 2560 / 1024 = 2.5,
                    // shown as "2.5 Kb".
                    lvi.SubItems.Add (String.Format ("{0:0.0} Kb", (float) fd.FileLen / 1024F));
                    // The FileData in Tag is how delete and CommitForm get the full path, since
                    // the row text is only the file name.
                    lvi.Tag = fd;
                    this.lvFileList.Items.Add (lvi);
                }

                this.lvFileList.AutoResizeColumns (ColumnHeaderAutoResizeStyle.ColumnContent);
            }
            else
            {
                this.lvFileList.AutoResizeColumns (ColumnHeaderAutoResizeStyle.HeaderSize);
            }
        }
        private void buttonDelete_Click (object sender, EventArgs e)
        {
            if (this.lvFileList.SelectedItems.Count == 0)
            {
                return;
            }

            if (MessageBox.Show (Resources.ConfirmDelete,
                Resources.AppName,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                foreach (ListViewItem lvi in this.lvFileList.SelectedItems)
                {
                    // Each file is deleted in its own try, so one failure is reported and the
                    // remaining files are still attempted.
                    try
                    {
                        FileData fd = lvi.Tag as FileData;
                        File.Delete (fd.FileName);
                    }
                    catch (Exception ex)
                    {
                        Utils.ReportException (ex);
                    }
                }
                // Rebuilds the list from disk so rows for deleted files disappear.
                this.LoadList();
            }
        }

        // Open the selected file(s)
        private void buttonOpen_Click (object sender, EventArgs e)
        {
            try
            {
                this.CommitForm();
            }
            catch (Exception ex)
            {
                Utils.ReportException (ex);
            }
        }

        private void CommitForm()
        {
            List<string> fnames = new List<string>();
            foreach (ListViewItem lvi in this.lvFileList.SelectedItems)
            {
                FileData fd = lvi.Tag as FileData;
                fnames.Add (fd.FileName);
            }
            _filenames = fnames.ToArray();
            // With nothing selected the dialog stays open, though _filenames has already been
            // replaced with an empty array.
            if (fnames.Count > 0)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void lvFileList_MouseDoubleClick (object sender, MouseEventArgs e)
        {
            CommitForm();
        }

        private void lvFileList_SelectedIndexChanged (object sender, EventArgs e)
        {
            bool enable = (this.lvFileList.SelectedItems.Count > 0);
            this.buttonOpen.Enabled = enable;
            this.buttonDelete.Enabled = enable;
        }

        private void buttonCancel_Click (object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion
    }
}

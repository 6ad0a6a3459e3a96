/*
 * Lists the files in the media folder, plus two fixed entries for the current quiz slide's video
 * and sound, and routes the toolbar and grid actions to one of three handlers chosen by the hidden
 * Tag of the single selected row. External audio is played as BrumeSound music keyed by its file
 * name, and external video through a VideoPlayerControl that QuizForm shows and hides. Slide
 * entries act on the QuizScreen that the ScreenManager currently shows. _currentMusic and
 * _currentVideo hold the full path last started, and StopMusic and StopVideo clear them, so resume
 * decisions depend on these fields. The grid is rebuilt by a BackgroundWorker that fills a
 * DataTable off the UI thread and binds it when the worker completes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Brume;
using IQLib;
using torsaNix.Screens;
using VisioForge.Tools.MediaInfo;

namespace torsaNix.Controls
{
    public partial class MediaPlayerControl : UserControl
    {
        /// <summary>
        /// Full path of the external video last started by PlayFile, or empty after StopVideo.
        /// PlayFile compares it with the selection to decide between resuming and restarting.
        /// </summary>
        private string _currentVideo = string.Empty;
        /// <summary>
        /// Full path of the external music last loaded. A non-empty value is all AudioActive
        /// checks, and BrumeSound calls use only its file-name part as the key.
        /// </summary>
        private string _currentMusic = string.Empty;
        /// <summary>
        /// Taken from QuizForm on load, then replaced by whatever ShowVideoPlayer returns.
        /// VideoActive requires it to be non-null and visible.
        /// </summary>
        private VideoPlayerControl _videoPlayer;
        private ScreenManager _screenManager;

        /// <summary>
        /// Write-only. It must be set before any slide entry is used, because the QuizScreen getter
        /// reads _screenManager without a null check.
        /// </summary>
        internal ScreenManager ScreenManager
        {
            set { _screenManager = value; }
        }

        // ** Constructor
        public MediaPlayerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MediaUnknown, meaning no selected row, matches no case, so the click does nothing.
        /// Errors are reported instead of thrown back into the UI event.
        /// </summary>
        private void toolStripButtonRewind_Click(object sender, EventArgs e)
        {
            try
            {
                switch (SelectedType)
                {
                    case MediaEntryType.MediaExternalFile:
                        RewindFile();
                        break;

                    case MediaEntryType.MediaSlideVideo:
                        RewindSlideVideo();
                        break;

                    case MediaEntryType.MediaSlideSound:
                        RewindSlideSound();
                        break;
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void RewindSlideSound()
        {
            // Does nothing unless the current screen is a QuizScreen whose current question has a
            // sound; every slide helper below guards the same way.
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasSound)
            {
                QuizScreen.CurrentQuestion.Sound.Rewind();
            }
        }

        private void RewindSlideVideo()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasVideo)
            {
                QuizScreen.MovieScreen.Rewind();
            }
        }

        /// <summary>
        /// Acts on whatever is active, not on the selected row. Video is restarted by setting its
        /// position to 0. Music is restarted by reloading it from its full path under its file-name
        /// key. Both steps run when both are active.
        /// </summary>
        private void RewindFile()
        {
            if (VideoActive)
            {
                _videoPlayer.Position = 0;
            }

            if (!string.IsNullOrEmpty(_currentMusic))
            {
                BrumeSound.ReloadMusic(Path.GetFileName(_currentMusic), _currentMusic, true, BrumeSoundParams.DefaultParams);
            }
        }

        private void toolStripButtonPlay_Click(object sender, EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// Shared by the Play button and a double click on the grid.
        /// </summary>
        private void Play()
        {
            try
            {
                switch (SelectedType)
                {
                    case MediaEntryType.MediaExternalFile:
                        PlayFile();
                        break;

                    case MediaEntryType.MediaSlideVideo:
                        PlaySlideVideo();
                        break;

                    case MediaEntryType.MediaSlideSound:
                        PlaySlideSound();
                        break;
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void PlaySlideSound()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasSound)
            {
                // The effect preset is reset to Original before playback, so any earlier effect is
                // dropped.
                QuizScreen.CurrentQuestion.Sound.PresetEffect(SoundItem.EffectPresetType.Original);
                if (QuizScreen.CurrentQuestion.Sound.IsPaused)
                {
                    QuizScreen.CurrentQuestion.Sound.ContinuePlay();
                }
                else
                {
                    QuizScreen.CurrentQuestion.Sound.Play();
                }
            }
        }

        private void PlaySlideVideo()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasVideo)
            {
                if (QuizScreen.MovieScreen.IsPaused)
                {
                    QuizScreen.MovieScreen.Resume();
                }
                else
                {
                    QuizScreen.MovieScreen.Play();
                }
            }
        }

        private void PlayFile()
        {
            // First choice: a paused video resumes, but only if the selected row is that same
            // video; any other selection falls through and starts fresh.
            if (VideoActive && _videoPlayer.State == VideoPlayerControl.PlayerState.Paused && SelectedFile == _currentVideo)
            {
                _videoPlayer.Resume();
                return;
            }

            if (AudioActive && SelectedFile == _currentMusic)
            {
                var fileName = Path.GetFileName(_currentMusic);
                // Music that is loaded but not yet playing reports Initialized and is started in
                // place. Music that is already playing or paused falls through and is reloaded
                // from the start by the audio branch below.
                if (BrumeSound.GetMusicState(fileName) == BrumeSoundState.Initialized)
                {
                    BrumeSound.PlayMusic(fileName);
                    return;
                }
            }

            // Slide rows never reach this method, so an empty selection here means no external
            // file row is selected.
            if (!HasSelection)
                return;

            var selectedFile = SelectedFile;
            var selectedFileName = Path.GetFileName(selectedFile);

            // Starting audio stops any external video and all music first, so only one external
            // medium plays at a time. A file that is neither audio nor video matches neither
            // branch and nothing plays.
            if (FileTypes.IsAudioFile(selectedFile))
            {
                StopVideo();
                BrumeSound.StopAllMusic();
                BrumeSound.ReloadMusic(selectedFileName, selectedFile, true, BrumeSoundParams.DefaultParams);
                _currentMusic = selectedFile;
            }

            if (FileTypes.IsVideoFile(selectedFile))
            {
                StopMusic();
                // ShowVideoPlayer's return value replaces the stored player, so later Pause, Stop
                // and Rewind calls act on this instance.
                _videoPlayer = QuizForm.Instance.ShowVideoPlayer();
                _videoPlayer.Play(selectedFile);
                _currentVideo = selectedFile;
            }
        }

        private void toolStripButtonPause_Click(object sender, EventArgs e)
        {
            try
            {
                // Dispatches the same way as Rewind; an empty selection does nothing.
                switch (SelectedType)
                {
                    case MediaEntryType.MediaExternalFile:
                        Pause();
                        break;

                    case MediaEntryType.MediaSlideVideo:
                        PauseSlideVideo();
                        break;

                    case MediaEntryType.MediaSlideSound:
                        PauseSlideSound();
                        break;
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void PauseSlideSound()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasSound)
            {
                QuizScreen.CurrentQuestion.Sound.Pause();
            }
        }

        private void PauseSlideVideo()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasVideo)
            {
                QuizScreen.MovieScreen.Pause();
            }
        }

        /// <summary>
        /// Works as a toggle on the active media, whatever is selected. A paused video resumes;
        /// otherwise it pauses. Music in the Initialized state is started; in any other state it is
        /// paused.
        /// </summary>
        private void Pause()
        {
            if (VideoActive)
            {
                var state = _videoPlayer.State;
                if (state == VideoPlayerControl.PlayerState.Paused)
                {
                    _videoPlayer.Resume();
                }
                else
                {
                    _videoPlayer.Pause();
                }
            }

            if (AudioActive)
            {
                var fileName = Path.GetFileName(_currentMusic);
                if (BrumeSound.GetMusicState(fileName) == BrumeSoundState.Initialized)
                {
                    BrumeSound.PlayMusic(fileName);
                }
                else
                {
                    BrumeSound.PauseMusic(fileName);
                }
            }
        }

        private void toolStripButtonStop_Click(object sender, EventArgs e)
        {
            try
            {
                // For an external file row, stops both video and music, not only the medium that
                // matches the selected file.
                switch (SelectedType)
                {
                    case MediaEntryType.MediaExternalFile:
                        StopVideo();
                        StopMusic();
                        break;

                    case MediaEntryType.MediaSlideVideo:
            			StopSlideVideo();
                        break;

                    case MediaEntryType.MediaSlideSound:
                    	StopSlideSound();
                        break;
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private QuizScreen QuizScreen
        {
            // Returns null when the current screen is of another type. Each slide helper checks
            // for that before touching CurrentQuestion.
            get
            {
                return _screenManager.CurrentScreen as QuizScreen;
            }
        }

        private void StopSlideSound()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasSound)
            {
                QuizScreen.CurrentQuestion.Sound.Stop();
            }
        }

        private void StopSlideVideo()
        {
            if (QuizScreen != null && QuizScreen.CurrentQuestion.HasVideo)
            {
                QuizScreen.MovieScreen.Stop();
            }
        }

        private void StopMusic()
        {
            // Clearing the path afterwards turns AudioActive off, so Pause and Rewind ignore this
            // music until it is loaded again.
            if (AudioActive)
            {
                var fileName = Path.GetFileName(_currentMusic);
                BrumeSound.StopMusic(fileName);
                _currentMusic = string.Empty;
            }
        }

        private void StopVideo()
        {
            if (VideoActive)
            {
                // The player is hidden as well as stopped. Because VideoActive tests Visible, this
                // is what marks video as inactive.
                _videoPlayer.Stop();
                QuizForm.Instance.HideVideoPlayer();
                _currentVideo = string.Empty;
            }
        }

        // ** Add new file

        private void toolStripButtonAddFiles_Click(object sender, EventArgs e)
        {
            try
            {
                // Multiple files may be picked. Each one is copied into the media folder, which is
                // created first if it does not exist.
                var fopen = new OpenFileDialog { Filter = FileTypes.MediaFileFilter, Multiselect = true };
                if (fopen.ShowDialog() == DialogResult.OK)
                {
                    if (!Directory.Exists(QXEnvironment.MediaFolder))
                    {
                        Directory.CreateDirectory(QXEnvironment.MediaFolder);
                    }

                    foreach (var s in fopen.FileNames)
                    {
                        // Only the file name is kept, so two picked files with the same name from
                        // different folders both land on one path, and the later copy overwrites
                        // the earlier one.
                        var s1 = Path.Combine(QXEnvironment.MediaFolder, Path.GetFileName(s));
                        var fi = new FileInfo(s);
                        // The threshold is 100 × 1024 × 1024 = 104,857,600 bytes. For a larger
                        // file, Yes copies it, No skips just that file, and Cancel abandons the
                        // remaining files. The grid is reloaded even after Cancel.
                        if (fi.Length > 100*1024*1024) // 100 MB
                        {
                            var dr = MessageBox.Show(string.Format(Properties.Resources.LargeMediaFile, Path.GetFileName(s)), Properties.Resources.DirectorName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                            if (dr == DialogResult.Cancel)
                                break;
                            if (dr == DialogResult.No)
                                continue;
                        }

                        using (new WaitCursor()) 
                        {
                            try
                            {
                                // Overwrites an existing file of the same name. A failed copy is
                                // reported, and the loop goes on with the next file.
                                System.IO.File.Copy(s, s1, true);
                            }
                            catch (Exception ex)
                            {
                                ex.ReportDirector();
                            }
                        }
                    }

                    // Reloads once, after all copies, so the grid shows every file that was
                    // copied.
                    LoadGridAsync();
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        // ** Deletes selected file

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Set only when a delete is attempted, so the grid is reloaded only in that case.
            // SelectionChanged enables the Delete button only for external file rows, so f is a
            // full path.
            var refresh = false;
            try
            {
                var f = SelectedFile;
                var result = MessageBox.Show(string.Format(Properties.Resources.DeleteMediaFile, f), Properties.Resources.DirectorName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                    return;

                if (FileTypes.IsAudioFile(f))
                {
                    var fileName = Path.GetFileName(f);
                    // If the file being deleted is the current music, it is stopped and unloaded
                    // first, and AudioActive turns off.
                    if (_currentMusic == f)
                    {
                        BrumeSound.StopMusic(fileName);
                        BrumeSound.UnloadMusic(fileName);
                        _currentMusic = string.Empty;
                    }
                    if (File.Exists(f))
                    {
                        Utils.RetryDelete(f);
                        refresh = true;
                    }
                }
                else
                {
                    // For anything that is not audio, the player is stopped and hidden only if it
                    // is showing this same file. Unlike the audio branch, the delete is tried
                    // without first checking that the file exists.
                    if (VideoActive && _currentVideo == f)
                    {
                        StopVideo();
                    }
                    Utils.RetryDelete(f);
                    refresh = true;
                }

                if (refresh)
                {
                    LoadGridAsync();
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void MediaPlayerControl_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so design time neither fills the grid nor touches
            // QuizForm.Instance.
            if (DesignMode)
                return;

            try
            {
                // Makes the grid a read-only list with single, full-row selection, which
                // SelectedFile and SelectedType rely on.
                dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dataGridView1.AllowUserToAddRows = false;
                dataGridView1.AllowUserToDeleteRows = false;
                dataGridView1.AllowUserToOrderColumns = false;
                dataGridView1.EditMode = DataGridViewEditMode.EditProgrammatically;
                dataGridView1.MultiSelect = false;
                dataGridView1.RowHeadersVisible = false;
                dataGridView1.AllowUserToResizeRows = false;
                dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
                dataGridView1.RowTemplate.DefaultCellStyle.Padding = new Padding(2, 2, 2, 2);
                LoadGridAsync();

                // Assigned after the background load has started, so this does not wait for the
                // grid to fill.
                _videoPlayer = QuizForm.Instance.VideoPlayer;
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void LoadGridAsync()
        {
            // Clearing DataSource makes the Paint handler draw the loading text until the worker's
            // result is bound.
            dataGridView1.DataSource = null;
            dataGridView1.Refresh();
            // Each call creates a new worker. Repeated calls, such as pressing F5 several times,
            // can overlap, and the last one to finish sets the grid.
            var thread = new BackgroundWorker();
            thread.RunWorkerCompleted += worker_RunWorkerCompleted;
            thread.DoWork += worker_DoWork;
            thread.RunWorkerAsync();
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Worker threads do not take the UI thread's cultures, so they are set here to
            // Utils.UICulture for the resource strings and formatting used below.
            Thread.CurrentThread.CurrentUICulture = Utils.UICulture;
            Thread.CurrentThread.CurrentCulture = Utils.UICulture;
            
            var dt = new DataTable();
            try
            {
                dt.Columns.Add("Filetype", typeof(Image));
                dt.Columns.Add("File", typeof(string));
                dt.Columns.Add("Duration", typeof(string));
                dt.Columns.Add("Width", typeof(int));
                dt.Columns.Add("Height", typeof(int));
                dt.Columns.Add("Bitrate", typeof(int));
                dt.Columns.Add("FullPath", typeof(string));
                dt.Columns.Add("Tag", typeof(MediaEntryType));

                if (Directory.Exists(QXEnvironment.MediaFolder))
                {
                    // One MediaInfoNV instance is reused for every file by setting Filename before
                    // each read.
                    var minfo = new MediaInfoNV();
                    
                    var fileEntries = Directory.GetFiles(QXEnvironment.MediaFolder);
                    foreach (var file in fileEntries)
                    {
                        var dr = dt.NewRow();
                        var ic = Icon.ExtractAssociatedIcon(file);

                        minfo.Filename = file;
                        minfo.ReadFileInfo(false, string.Empty, true);

                        dr["Filetype"] = ic.ToBitmap();
                        dr["File"] = Path.GetFileName(file);
                        dr["FullPath"] = file;

                        // A file that is neither video nor audio gets only its icon, name, path
                        // and tag, and its other columns stay empty.
                        if (FileTypes.IsVideoFile(file))
                        {
                            dr["Duration"] = minfo.Video_Duration(0);
                            dr["Width"] = minfo.Video_Width(0);
                            dr["Height"] = minfo.Video_Height(0);
                            // The video bitrate is divided by 1024 in floating point; for example,
                            // 2,048,000 gives 2000.
                            dr["Bitrate"] = (double) minfo.Video_Bitrate(0) / 1024;
                        }

                        if (FileTypes.IsAudioFile(file))
                        {
                            dr["Duration"] = minfo.Audio_Duration(0);
                            dr["Bitrate"] = minfo.Audio_Bitrate(0)/1024;
                        }

                        dr["Tag"] = MediaEntryType.MediaExternalFile;
                        dt.Rows.Add(dr);
                    }
                }

                // The two fixed slide rows come after the files. They have an empty FullPath, and
                // their Tag is what lets the button handlers treat them differently.
                var dr2 = dt.NewRow();
                dr2["Filetype"] = Properties.Resources.slide_movie;
                dr2["File"] = Properties.Resources.SlideVideo;
                dr2["FullPath"] = string.Empty;
                dr2["Tag"] = MediaEntryType.MediaSlideVideo;
                dt.Rows.Add(dr2);

                var dr3 = dt.NewRow();
                dr3["Filetype"] = Properties.Resources.slide_music;
                dr3["File"] = Properties.Resources.SlideSound;
                dr3["FullPath"] = string.Empty;
                dr3["Tag"] = MediaEntryType.MediaSlideSound;
                dt.Rows.Add(dr3);
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }

            e.Result = dt;
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The column names used below must match those DoWork adds. FullPath and Tag stay
                // in the table for the selection properties but are hidden.
                var dt = (e.Result as DataTable);
                dataGridView1.DataSource = dt;

                dataGridView1.Columns["Duration"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dataGridView1.Columns["Width"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dataGridView1.Columns["Height"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                dataGridView1.Columns["Bitrate"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

                dataGridView1.Columns["FullPath"].Visible = false;
                dataGridView1.Columns["Tag"].Visible = false;
                
                dataGridView1.Columns["Filetype"].HeaderText = Properties.Resources.MediaPlayerGridHeaderFileType;
                dataGridView1.Columns["File"].HeaderText = Properties.Resources.MediaPlayerGridHeaderFileName;
                dataGridView1.Columns["Duration"].HeaderText = Properties.Resources.MediaPlayerGridHeaderDuration;
                dataGridView1.Columns["Width"].HeaderText = Properties.Resources.MediaPlayerGridHeaderWidth;
                dataGridView1.Columns["Height"].HeaderText = Properties.Resources.MediaPlayerGridHeaderHeight;
                dataGridView1.Columns["Bitrate"].HeaderText = Properties.Resources.MediaPlayerGridHeaderBitrate;
                // Rows are resized again after the columns, because new column widths can change
                // row heights under AllCellsExceptHeaders.
                dataGridView1.AutoResizeRows();
                dataGridView1.AutoResizeColumns();
                dataGridView1.AutoResizeRows();

            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private string SelectedFile
        {
            get
            {
                var result = string.Empty;
                // MultiSelect is off, so this loop sees at most one row. The result is empty when
                // no row is selected, and empty for slide rows too.
                foreach (var drv in dataGridView1.SelectedRows)
                {
                    var row = (DataGridViewRow) drv;
                    result = row.Cells["FullPath"].Value as string;
                }

                return result;
            }
        }

        private enum MediaEntryType
        {
            MediaUnknown = 0,
            MediaExternalFile = 1,
            MediaSlideVideo = 2,
            MediaSlideSound = 3
        }

        private MediaEntryType SelectedType
        {
            get
            {
                // Unboxes the hidden Tag cell of the only selected row. Without exactly one
                // selected row the result is MediaUnknown, which every button switch ignores.
                return dataGridView1.SelectedRows.Count == 1 ? (MediaEntryType) dataGridView1.SelectedRows[0].Cells["Tag"].Value : MediaEntryType.MediaUnknown;
            }
        }

        public bool HasSelection
        {
            // False for slide rows and for an empty selection, since both yield an empty path.
            get { return !string.IsNullOrEmpty(SelectedFile); }
        }

        public bool VideoActive
        {
            get { return _videoPlayer != null && _videoPlayer.Visible; }
        }

        public bool AudioActive
        {
            // True from load until stop or delete, whether the music is playing, paused or only
            // loaded.
            get { return !string.IsNullOrEmpty(_currentMusic); }
        }

        private void dataGridView1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Play();
        }

        private void dataGridView1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Draws the loading text only while the grid is unbound, that is between
                // LoadGridAsync and the worker's completion. Drawing errors are ignored.
                if (dataGridView1.DataSource == null)
                {
                    e.Graphics.DrawString(Properties.Resources.MediaFilesLoadingStatus, Font, Brushes.Black, new Point(10, 10));
                }
            }
            catch{}
        }

        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F5 rebuilds the grid from the media folder, which picks up files changed outside
                // this control.
                if (e.KeyCode == Keys.F5)
                {
                    LoadGridAsync();
                }
            }
            catch (Exception exc)
            {
                exc.ReportDirector();
            }
        }

        private void dataGridView1_SelectionChanged(object sender, EventArgs e)
        {
            // Only external file rows can be deleted. Slide rows and an empty selection, which
            // yields MediaUnknown, disable the button.
            toolStripButtonDelete.Enabled = SelectedType == MediaEntryType.MediaExternalFile;
        }
    }
}

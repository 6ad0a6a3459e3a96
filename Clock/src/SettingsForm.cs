/*
 * Dialog that edits a Settings object in place. Load copies the mode, timer duration, background
 * image and announcement into the controls, and OK copies them back before closing with
 * DialogResult.OK. Sounds work differently: browsing reads an MP3 into base64 on the settings at
 * once and writes it to a file, and clearing nulls the base64 at once. The two play buttons toggle
 * preview playback through the sink's sound API under the names ClockTick and TimerExpires;
 * starting one preview stops the other, and closing the form unloads both.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using IQLib;

namespace Clock
{
    public partial class SettingsForm : Form
    {
        private IPluginSink _sink;
        Settings _settings;
        IPlugin _plugin;
        /// <summary>
        /// Folder of the last file picked in any browse dialog, shared by image and sound browsing
        /// so that the next dialog opens there.
        /// </summary>
        string _lastFolder = null;

        /// <summary>
        /// File paths of the two sounds that the preview buttons load; they stay null until Load or
        /// a browse sets them.
        /// </summary>
        string musicClock;
        string musicTimerExpires;

        /// <summary>
        /// Toggle state of each preview button; starting one preview resets the other's flag and
        /// icon, because its sound has just been unloaded.
        /// </summary>
        bool _playingClockTick = false;
        bool _playingTimerExpires = false;

        internal SettingsForm(Settings settings, IPlugin plugin, IPluginSink sink)
        {
            _sink = sink;
            _settings = settings;
            _plugin = plugin;
            InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Any exception while filling the controls is reported, and the remaining controls
            // stay unfilled; for example, a stored value outside a NumericUpDown's minimum and
            // maximum makes setting Value throw.
            try
            {
                numericUpDownH.Value = _settings.Hours;
                numericUpDownM.Value = _settings.Minutes;
                numericUpDownS.Value = _settings.Seconds;

                pictureBoxBackground.Image = _settings.BackgroundImage;
                textBoxAnnouncement.Text = _settings.Announcement;

                // Mode is stored as "C" for clock or "T" for timer. Checking a radio button raises
                // CheckedChanged, which runs UpdateUI. Any other stored value leaves both buttons
                // unchecked.
                radioButtonClock.Checked = _settings.Mode == "C";
                radioButtonTimer.Checked = _settings.Mode == "T";

                // The stored sound is written out again so that the preview button has a file to
                // load.
                if (_settings.MusicBase64 != null)
                {
                    musicClock = Utils.SaveSoundDataTemp(_plugin, ClockPlugin.MusicClock, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), false);
                }

                if (_settings.TimerExpiresMusicBase64 != null)
                {
                    musicTimerExpires = Utils.SaveSoundDataTemp(_plugin, ClockPlugin.MusicTimerExpires, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.TimerExpiresMusicBase64), false);
                }

                // Play and clear are enabled for each sound only when that sound is stored, and
                // clearing the background only when an image is set.
                buttonClockTickingPlay.Enabled = _settings.MusicBase64 != null;
                buttonTimerExpiresPlay.Enabled = _settings.TimerExpiresMusicBase64 != null;

                buttonClockTickingClear.Enabled = _settings.MusicBase64 != null;
                buttonTimerExpiresClear.Enabled = _settings.TimerExpiresMusicBase64 != null;
                buttonClearBackground.Enabled = _settings.BackgroundImage != null;
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        /// <summary>
        /// The duration boxes are editable only in timer mode. Both radio buttons' CheckedChanged
        /// handlers call this, so it runs on every mode change, including the ones Load makes.
        /// </summary>
        private void UpdateUI()
        {
            numericUpDownH.Enabled = radioButtonTimer.Checked;
            numericUpDownM.Enabled = radioButtonTimer.Checked;
            numericUpDownS.Enabled = radioButtonTimer.Checked;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // The (int) casts drop any fractional part of the decimal values.
                _settings.Hours = (int)numericUpDownH.Value;
                _settings.Minutes = (int)numericUpDownM.Value;
                _settings.Seconds = (int)numericUpDownS.Value;

                _settings.BackgroundImage = pictureBoxBackground.Image;
                _settings.Announcement = textBoxAnnouncement.Text;

                // Anything but clock mode is saved as "T", so a form with neither radio button
                // checked saves timer mode.
                _settings.Mode = radioButtonClock.Checked ? "C" : "T";

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void radioButtonClock_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void radioButtonTimer_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateUI();
        }

        private void buttonClearBackground_Click(object sender, System.EventArgs e)
        {
            // Only the picture box is cleared here; the settings image becomes null when OK is
            // pressed.
            pictureBoxBackground.Image = null;
            buttonClearBackground.Enabled = false;
        }

        private void buttonBrowseBackground_Click_1(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.ImageFileFilter;

            if (_lastFolder != null)
            {
                openFileDialog.InitialDirectory = _lastFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                buttonClearBackground.Enabled = true;
                // The image goes into the picture box only and reaches the settings on OK. The
                // folder is remembered for the next browse.
                pictureBoxBackground.Image = Image.FromFile(openFileDialog.FileName);

                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        private void ClockTickingBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.Mp3FileFilter;

            if (_lastFolder != null)
            {
                openFileDialog.InitialDirectory = _lastFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Unloads ClockTick before its file is written again with the new bytes.
                _sink.Sound.UnloadMusic("ClockTick");

                byte[] data = File.ReadAllBytes(openFileDialog.FileName);
                // The settings object changes here, before OK, but ClockPlugin.Configure saves the
                // bag only when the dialog returns OK.
                _settings.MusicBase64 = Convert.ToBase64String(data);

                // Decoding the just-encoded string writes exactly the bytes that were read.
                musicClock = Utils.SaveSoundDataTemp(_plugin, ClockPlugin.MusicClock, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), true);

                buttonClockTickingPlay.Enabled = true;
                buttonClockTickingClear.Enabled = true;

                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        private void TimerExpiresBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.Mp3FileFilter;

            if (_lastFolder != null)
            {
                openFileDialog.InitialDirectory = _lastFolder;
            }
            else
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                _sink.Sound.UnloadMusic("TimerExpires");

                byte[] data = File.ReadAllBytes(openFileDialog.FileName);
                _settings.TimerExpiresMusicBase64 = Convert.ToBase64String(data);

                musicTimerExpires = Utils.SaveSoundDataTemp(_plugin, ClockPlugin.MusicTimerExpires, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.TimerExpiresMusicBase64), true);

                buttonTimerExpiresPlay.Enabled = true;
                buttonTimerExpiresClear.Enabled = true;

                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        private void ClockTickingPlay_Click(object sender, EventArgs e)
        {
            // Starting a preview unloads both sounds, loads and plays the tick file from
            // musicClock, shows a stop icon and marks the timer-expires preview as stopped.
            // Stopping only halts ClockTick and restores the play icon.
            if (!_playingClockTick)
            {
                _sink.Sound.UnloadMusic("ClockTick");
                _sink.Sound.UnloadMusic("TimerExpires");

                _sink.Sound.LoadMusic("ClockTick", musicClock, false);
                _sink.Sound.PlayMusic("ClockTick");

                buttonTimerExpiresPlay.Image = Properties.Resources.action_play;
                _playingTimerExpires = false;
                buttonClockTickingPlay.Image = Properties.Resources.action_stop;
            }
            else
            {
                _sink.Sound.StopMusic("ClockTick");
                buttonClockTickingPlay.Image = Properties.Resources.action_play;
            }
            // The flag flips after either branch, so clicks alternate between starting and
            // stopping.
            _playingClockTick = !_playingClockTick;
        }

        private void TimerExpiresPlay_Click(object sender, EventArgs e)
        {
            if (!_playingTimerExpires)
            {
                // Each unload here is wrapped on its own, so a failing unload is ignored and
                // loading and playback still run.
                try
                {
                    _sink.Sound.UnloadMusic("ClockTick");
                }
                catch (Exception)
                {
                }
                try
                {
                    _sink.Sound.UnloadMusic("TimerExpires");
                }
                catch (Exception)
                {
                }

                _sink.Sound.LoadMusic("TimerExpires", musicTimerExpires, false);
                _sink.Sound.PlayMusic("TimerExpires");

                buttonClockTickingPlay.Image = Properties.Resources.action_play;
                _playingClockTick = false;
                buttonTimerExpiresPlay.Image = Properties.Resources.action_stop;
            }
            else
            {
                _sink.Sound.StopMusic("TimerExpires");
                buttonTimerExpiresPlay.Image = Properties.Resources.action_play;
            }
            _playingTimerExpires = !_playingTimerExpires;
        }


        private void ClockTickingClear_Click(object sender, EventArgs e)
        {
            // Only the base64 is cleared. The file and the musicClock path stay as they are, but
            // the play button is disabled.
            _settings.MusicBase64 = null;
            buttonClockTickingPlay.Enabled = false;
            buttonClockTickingClear.Enabled = false;
        }

        private void TimerExpiresClear_Click(object sender, EventArgs e)
        {
            _settings.TimerExpiresMusicBase64 = null;
            buttonTimerExpiresPlay.Enabled = false;
            buttonTimerExpiresClear.Enabled = false;
        }

        /// <summary>
        /// Unloads both preview sounds however the form closes: OK, Cancel or the window's close
        /// box.
        /// </summary>
        private void SettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _sink.Sound.UnloadMusic("ClockTick");
            _sink.Sound.UnloadMusic("TimerExpires");
        }
    }
}

/*
 * Edits a plugin Settings object through a dialog. The dialog has four round rows (active flag,
 * cups, duration, speed, mode, points, points lost, prize text and picture), plus background,
 * logo, table texture, music and participant selection. The constructor gathers each row's
 * controls into parallel arrays indexed by round. ConfigForm_Load copies the Settings lists into
 * those arrays, and buttonOK_Click clears and refills the same lists from them. UpdateUI is the
 * one validation step; it is rerun by the active-box, text and picture handlers and decides
 * whether OK is enabled. Music is written to settings as soon as it is browsed or removed, and is
 * previewed through the sink's sound service under one fixed name that is unloaded when the form
 * closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using IQLib;
using System.IO;
using System.Drawing.Design;

namespace CupsAndBalls
{
    /// <summary>
    /// Configuration form for the plugin.
    /// </summary>
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Takes the Settings instance to edit in place, so OK writes straight into the caller's
        /// object. QXL chooses between the full editor and the restricted setup applied at the end
        /// of ConfigForm_Load; sink supplies file filters, sound and exception reporting.
        /// </summary>
        public ConfigForm(Settings settings, bool QXL, IPluginSink sink, IPlugin plugin)
        {
            // Must run first: the arrays below collect designer-created controls, which are still
            // null before this call.
            InitializeComponent();

            _settings = settings;
            _qxl = QXL;
            _sink = sink;
            _plugin = plugin;

            // Each array holds the four per-round controls in round order, so index 0 is round 1
            // and one index addresses the same round in every array; Load, UpdateUI, OK and the
            // enable helpers all rely on this alignment.
            _roundActiveControls= new CheckBox[] { checkBoxActive1, checkBoxActive2, checkBoxActive3, checkBoxActive4 };
            _cupsControls = new NumericUpDown[] { numericUpDownCups1, numericUpDownCups2, numericUpDownCups3, numericUpDownCups4 };
            _durationControls= new NumericUpDown[] { numericUpDownDuration1, numericUpDownDuration2, numericUpDownDuration3, numericUpDownDuration4 };
            _speedControls = new NumericUpDown[] { numericUpDownSpeed1, numericUpDownSpeed2, numericUpDownSpeed3, numericUpDownSpeed4 };
            _windModeControls = new ComboBox[] { comboBoxPrizeType1, comboBoxPrizeType2, comboBoxPrizeType3, comboBoxPrizeType4 };
            _pointsControls = new NumericUpDown[] { numericUpDownPoints1, numericUpDownPoints2, numericUpDownPoints3, numericUpDownPoints4 };
            _pointsLostControls = new NumericUpDown[] { numericUpDownPointsLost1, numericUpDownPointsLost2, numericUpDownPointsLost3, numericUpDownPointsLost4 };
            _prizeTexts = new TextBox[] { textBoxPrize1, textBoxPrize2, textBoxPrize3, textBoxPrize4 };
            _prizeImages = new PictureBox[] { pictureBox1, pictureBox2, pictureBox3, pictureBox4 };
            _browseButtons= new Button[] { buttonBrowse1, buttonBrowse2, buttonBrowse3, buttonBrowse4 };
            _removeButtons = new Button[] { buttonClear1, buttonClear2, buttonClear3, buttonClear4 };
        }

        private void ConfigForm_Load(object sender, EventArgs e)
        {
            try
            {
                //Preload
                int i = 0;
                // Combo boxes past the saved win-mode count default to index 0, which also fires
                // their SelectedIndexChanged handlers and so sets points/prize enabling for those
                // rows. Example: with 2 saved modes, rounds 3 and 4 start at index 0; with 4
                // saved, the loop body never runs.
                i = _settings.WinModeSequence.Count;
                for (; i < 4; i++)
                {
                    _windModeControls[i].SelectedIndex = 0;
                }

                if (_settings.ActiveSequence != null)
                {
                    i = 0;
                    // Each saved list is copied position by position into its control array; a
                    // list with three entries leaves round 4 at its designer default.
                    foreach (bool active in _settings.ActiveSequence)
                    {
                        _roundActiveControls[i].Checked = active;
                        i++;
                    }
                    i = 0;
                    foreach (int cups in _settings.CupSequence)
                    {
                        // NumericUpDown throws ArgumentOutOfRangeException for a value outside its
                        // Minimum..Maximum (3 to 6 for cups), which ends the rest of the load in
                        // the catch below.
                        _cupsControls[i].Value = cups;
                        i++;
                    }
                    i = 0;
                    foreach(int speed in _settings.SpeedSequence)
                    {
                        _speedControls[i].Value = speed;
                        i++;
                    }
                    i = 0;
                    foreach (int duration in _settings.DurationSequence)
                    {
                        _durationControls[i].Value = duration;
                        i++;
                    }
                    i = 0;
                    foreach (Settings.enumWinMode mode in _settings.WinModeSequence)
                    {
                        // The enum value is used directly as the combo index, so its order must
                        // match the two items: 0 is treated as the points mode and 1 as the prize
                        // mode by the SelectedIndexChanged handlers.
                        _windModeControls[i].SelectedIndex = (int)mode;
                        i++;
                    }
                    i = 0;
                    foreach (int points in _settings.PointSequence)
                    {
                        _pointsControls[i].Value = points;
                        i++;
                    }
                    i = 0;
                    foreach (int pointsLost in _settings.PointLostSequence)
                    {
                        _pointsLostControls[i].Value = pointsLost;
                        i++;
                    }
                    i = 0;
                    foreach (Image img in _settings.PrizeImageSequence)
                    {
                        _prizeImages[i].Image = img;
                        i++;
                    }
                    i = 0;
                    foreach (string prize in _settings.PrizeNamesSequence)
                    {
                        _prizeTexts[i].Text = prize;
                        i++;
                    }
                }

                // With no saved rounds, round 1 is ticked so the first UpdateUI does not start
                // with OK disabled.
                if (_settings.ActiveSequence.Count == 0)
                {
                    checkBoxActive1.Checked = true;
                }
                // The mode's integer value indexes the radio buttons in Controls order, which is
                // the designer's Add order: all, selected, top X (OfType skips the NumericUpDown).
                // buttonOK_Click maps back through the same list, so reordering those controls
                // changes what each stored mode means.
                groupBoxParticipants.Controls.OfType<RadioButton>().ToList()[((int)_settings.PlayerSelectionMode)].Checked = true;

                pictureBoxBackground.Image = _settings.BackgroundImage;
                pictureBoxLogo.Image = _settings.Logo;
                pictureBoxTableTexture.Image = _settings.TableTexture;

                numericTopXPlays.Value = _settings.TopX;
                if (_settings.MusicBase64 != null)
                {
                    // Stored music is decoded from base64 and handed to SaveSoundDataTemp; its
                    // result is what the preview button later loads.
                    _musicDuringGame = Utils.SaveSoundDataTemp(_plugin, CupsAndBallsPlugin.MusicDuringGame, IQLib.QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), false);
                }

                // Play and remove are only offered when there is stored music, and each image's
                // remove button only when that image is set.
                buttonMusicDuringGamePlay.Enabled = _settings.MusicBase64 != null;
                buttonRemoveMusic.Enabled = _settings.MusicBase64 != null;
                buttonRemoveBackground.Enabled = _settings.BackgroundImage != null;
                buttonRemoveLogo.Enabled = _settings.Logo != null;
                buttonRemoveTableTexture.Enabled = _settings.TableTexture != null;
                
                // Runs after every value is loaded so validation sees the final state of all rows.
                UpdateUI();
                CenterToParent();

                // Restricted setup: after the message, image, music and all participant modes
                // except all-play are locked, and points and points-lost fields are locked for
                // every round.
                if (!_qxl)
                {
                    MessageBox.Show(Resources.EvaluationMessage, Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    buttonBrowseBackground.Enabled = false;
                    buttonBrowseLogo.Enabled = false;
                    buttonBrowseTableTexture.Enabled = false;
                    buttonRemoveBackground.Enabled = false;
                    buttonRemoveLogo.Enabled = false;
                    buttonRemoveTableTexture.Enabled = false;

                    buttonBrowseMusic.Enabled = false;
                    buttonMusicDuringGamePlay.Enabled = false;
                    buttonRemoveMusic.Enabled = false;
                    radioSelectedPlay.Enabled = false;
                    radioTopXPlays.Enabled = false;

                    foreach (NumericUpDown ctrl in _pointsControls)
                    {
                        ctrl.Enabled = false;
                    }
                    foreach (NumericUpDown ctrl in _pointsLostControls)
                    {
                        ctrl.Enabled = false;
                    }

                    // j starts at 1, so round 1 (index 0) keeps its active box, duration, speed,
                    // mode and picture buttons while rounds 2 to 4 are locked.
                    for (int j = 1; j < 4; j++)
                    {
                        _roundActiveControls[j].Enabled = false;
                    }

                    for (int j = 1; j < 4; j++)
                    {
                        _durationControls[j].Enabled = false;
                    }
                    for (int j = 1; j < 4; j++)
                    {
                        _speedControls[j].Enabled = false;
                    }
                    for (int j = 1; j < 4; j++)
                    {
                        _windModeControls[j].Enabled = false;
                    }
                    for (int j = 1; j < 4; j++)
                    {
                        _browseButtons[j].Enabled = false;
                    }
                    for (int j = 1; j < 4; j++)
                    {
                        _removeButtons[j].Enabled = false;
                    }
                }
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }

            // Outside the try so the dialog is still centred when loading threw part way.
            CenterToParent();
        }

        /// <summary>
        /// Sets buttonOK.Enabled and returns it. The local 'enabled' really means 'block OK': it is
        /// true when no round is ticked, and is set true for any mode-1 row with neither a picture
        /// nor text, active or not. Example: round 1 ticked in mode 1 with empty text and no
        /// picture gives a red text box, the warning text and a return of false; typing any text
        /// restores the window colour and returns true.
        /// </summary>
        private bool UpdateUI()
        {
            bool enabled = false;

            enabled = _roundActiveControls.ToList().Where(x => x.Checked).Count() < 1;

            int i = 0;
            string strTemp;
            foreach (ComboBox control in _windModeControls)
            {
                // Rows in mode 0 need neither text nor image, so only mode-1 rows are checked.
                if (_windModeControls[i].SelectedIndex == 1)
                {
                    strTemp = _prizeTexts[i].Text;
                    strTemp = strTemp.Trim();
                    if (_prizeImages[i].Image == null && _prizeTexts[i].Text.Length == 0)
                    {
                        labelWarning.Text = Resources.NoTextOrImageForPrize;
                        _prizeTexts[i].BackColor = Color.Red;
                        enabled = true;
                    }
                    else
                    {
                        _prizeTexts[i].BackColor = SystemColors.Window;
                    }
                }
                i++;
            }

            buttonOK.Enabled = !enabled;

            return buttonOK.Enabled;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Revalidates first. The designer gives buttonOK DialogResult.OK, which WinForms copies to
        /// the form before raising Click, so resetting to None here is what keeps the dialog open
        /// when validation fails.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            bool enabled = UpdateUI();
            if (!enabled)
            {
                DialogResult = DialogResult.None;
                return;
            }

            try
            {
                DialogResult = DialogResult.OK;

                // Each list is cleared and refilled from the four controls, so after an error-free
                // OK every sequence has four entries in round order, and Load's preload loop then
                // leaves the combos alone.
                _settings.ActiveSequence.Clear();
                foreach (CheckBox control in _roundActiveControls)
                {
                    _settings.ActiveSequence.Add(control.Checked);
                }
                _settings.CupSequence.Clear();
                foreach (NumericUpDown control in _cupsControls)
                {
                    _settings.CupSequence.Add((int)control.Value);
                }
                _settings.SpeedSequence.Clear();
                foreach (NumericUpDown control in _speedControls)
                {
                    _settings.SpeedSequence.Add((int)control.Value);
                }
                _settings.DurationSequence.Clear();
                foreach (NumericUpDown control in _durationControls)
                {
                    _settings.DurationSequence.Add((int)control.Value);
                }
                _settings.WinModeSequence.Clear();
                foreach (ComboBox control in _windModeControls)
                {
                    // SelectedIndex becomes the enum value, the inverse of the cast in
                    // ConfigForm_Load.
                    _settings.WinModeSequence.Add((Settings.enumWinMode)control.SelectedIndex);
                }
                _settings.PointSequence.Clear();
                foreach (NumericUpDown control in _pointsControls)
                {
                    _settings.PointSequence.Add((int)control.Value);
                }
                _settings.PointLostSequence.Clear();
                foreach (NumericUpDown control in _pointsLostControls)
                {
                    _settings.PointLostSequence.Add((int)control.Value);
                }
                _settings.PrizeImageSequence.Clear();
                foreach (PictureBox control in _prizeImages)
                {
                    // Image references are stored, so settings and the picture boxes share the
                    // same Image objects.
                    _settings.PrizeImageSequence.Add(control.Image);
                }
                _settings.PrizeNamesSequence.Clear();
                foreach (TextBox control in _prizeTexts)
                {
                    _settings.PrizeNamesSequence.Add(control.Text);
                }
                // Position of the checked radio button in Controls order, matching the lookup in
                // ConfigForm_Load.
                RadioButton sel = groupBoxParticipants.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);
                _settings.PlayerSelectionMode = (Settings.enumPlayerSelectionMode)groupBoxParticipants.Controls.OfType<RadioButton>().ToList().IndexOf(sel);
                _settings.TopX = (int)numericTopXPlays.Value;
                _settings.BackgroundImage = pictureBoxBackground.Image;
                _settings.Logo = pictureBoxLogo.Image;
                _settings.TableTexture = pictureBoxTableTexture.Image;
                this.Close();
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }

            // Reached whether or not the copy above threw, so a reported exception still closes
            // with OK and lists already rewritten stay rewritten.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Opens a colour picker seeded with the button's BackColor and applies the choice only on
        /// OK; custom swatches are kept in the static _customColors for the next call.
        /// </summary>
        private void BrowseColor(Button sender)
        {
            try
            {
                ColorDialog dlg = new ColorDialog();
                dlg.Color = sender.BackColor;
                dlg.CustomColors = _customColors;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    sender.BackColor = dlg.Color;
                    _customColors = dlg.CustomColors;
                }
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }
        }

        private void checkBoxMiniMap_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void trackBarDistribution_ValueChanged(object sender, EventArgs e)
        {
        }

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        private void tabPage1_Click_1(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void buttonSetupGames_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ticking or unticking a round can change whether any round is active, so validation is
        /// rerun.
        /// </summary>
        private void checkBoxActive1_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void checkBoxActive2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void checkBoxActive3_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void checkBoxActive4_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void buttonBrowse1_Click(object sender, EventArgs e)
        {
            // Each row's Browse and Clear handlers pass that row's own picture box rather than
            // going through the arrays.
            Browse(pictureBox1);
        }


        private void buttonBrowse2_Click(object sender, EventArgs e)
        {
            Browse(pictureBox2);
        }

        private void buttonBrowse3_Click(object sender, EventArgs e)
        {
            Browse(pictureBox3);
        }

        private void buttonBrowse4_Click(object sender, EventArgs e)
        {
            Browse(pictureBox4);
        }

        /// <summary>
        /// Used by the prize and appearance image buttons. The dialog opens in the last folder used
        /// by any image or music pick, else My Pictures. Image.FromFile keeps the file open while
        /// the Image lives; a file that cannot be loaded is reported through the sink and leaves
        /// the picture unchanged.
        /// </summary>
        private void Browse(PictureBox pictureBox)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = _sink.Utils.ImageFileFilter;
                if (_lastFolder != null)
                {
                    dialog.InitialDirectory = _lastFolder;
                }
                else
                {
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    pictureBox.Image = Image.FromFile(dialog.FileName);
                    _lastFolder = Path.GetDirectoryName(dialog.FileName);
                    // A new picture can satisfy a mode-1 row that has no text, so validation is
                    // rerun.
                    UpdateUI();
                }
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }
        }

        /// <summary>
        /// Clearing a picture can make a mode-1 row with no text invalid, hence the UpdateUI call.
        /// </summary>
        private void ResetPicture(PictureBox pictureBox)
        {
            try
            {
                pictureBox.Image = null;
                UpdateUI();
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }
        }

        private void buttonClear1_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBox1);
        }

        private void buttonClear2_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBox2);
        }
        
        private void buttonClear3_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBox3);
        }

        private void buttonClear4_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBox4);
        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void textBoxPrize1_TextChanged(object sender, EventArgs e)
        {
            // Editing a prize text can satisfy or break the text-or-picture rule for that row.
            UpdateUI();
        }

        private void textBoxPrize2_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void textBoxPrize3_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void textBoxPrize4_TextChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void textBoxLogo_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxTableTexture_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBoxBackgroundImagePath_TextChanged(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        private void button2_Click(object sender, EventArgs e)
        {

        }

        private void buttonBrowseBackground_Click(object sender, EventArgs e)
        {
            Browse(pictureBoxBackground);
            buttonRemoveBackground.Enabled = true;
        }

        private void buttonBrowseLogo_Click(object sender, EventArgs e)
        {
            Browse(pictureBoxLogo);
            buttonRemoveLogo.Enabled = true;
        }

        private void buttonBrowseTableTexture_Click(object sender, EventArgs e)
        {
            Browse(pictureBoxTableTexture);
            buttonRemoveTableTexture.Enabled = true;
        }

        private void buttonRemoveBackground_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBoxBackground);
            buttonRemoveBackground.Enabled = false;
        }
        private void buttonRemoveLogo_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBoxLogo);
            buttonRemoveLogo.Enabled = false;
        }

        private void buttonRemoveTableTexture_Click(object sender, EventArgs e)
        {
            ResetPicture(pictureBoxTableTexture);
            buttonRemoveTableTexture.Enabled = false;
        }

        /// <summary>
        /// Unlike most settings, which reach _settings only in buttonOK_Click, the chosen music is
        /// written into _settings here, so it stays changed even if the dialog is cancelled.
        /// </summary>
        private void buttonBrowseMusic_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = _sink.Utils.Mp3FileFilter;
                if (_lastFolder != null)
                {
                    dialog.InitialDirectory = _lastFolder;
                }
                else
                {
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    //Stop if it is playing
                    _sink.Sound.UnloadMusic("MusicDuringGame");
                    //Load and save the new mp3 file.
                    byte[] originalMP3 = File.ReadAllBytes(dialog.FileName);
                    // The whole file is kept as base64, then decoded again and saved through
                    // SaveSoundDataTemp, whose result becomes the preview source.
                    _settings.MusicBase64 = Convert.ToBase64String(originalMP3);
                    _musicDuringGame = Utils.SaveSoundDataTemp(_plugin, CupsAndBallsPlugin.MusicDuringGame, IQLib.QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), true);

                    buttonMusicDuringGamePlay.Enabled = true;
                    buttonRemoveMusic.Enabled = true;
                    _lastFolder = Path.GetDirectoryName(dialog.FileName);
                }
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }

        }

        private void buttonRemoveMusic_Click(object sender, EventArgs e)
        {
            // Takes effect on _settings at once, outside the OK/Cancel flow.
            _settings.MusicBase64 = null;
            buttonMusicDuringGamePlay.Enabled = false;
            buttonRemoveMusic.Enabled = false;
        }

        private void numericTopXPlays_ValueChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// index is the 0-based round; both point fields of that row follow the flag together.
        /// </summary>
        private void enablePoints(int index, bool enable)
        {
            _pointsControls[index].Enabled = enable;
            _pointsLostControls[index].Enabled = enable;
        }
        /// <summary>
        /// Switches the text, picture and both picture buttons of one prize row together.
        /// </summary>
        private void enablePrize(int index, bool enable)
        {
            _prizeTexts[index].Enabled = enable;
            _prizeImages[index].Enabled = enable;
            _browseButtons[index].Enabled = enable;
            _removeButtons[index].Enabled = enable;
        }
        private void comboBoxPrizeType1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mode 0 enables the points fields and mode 1 the prize fields; with no selection (-1)
            // both groups are disabled.
            enablePoints(0, comboBoxPrizeType1.SelectedIndex == 0);
            enablePrize(0, comboBoxPrizeType1.SelectedIndex == 1);
        }

        private void comboBoxPrizeType2_SelectedIndexChanged(object sender, EventArgs e)
        {
            enablePoints(1, comboBoxPrizeType2.SelectedIndex == 0);
            enablePrize(1, comboBoxPrizeType2.SelectedIndex == 1);
        }

        private void comboBoxPrizeType3_SelectedIndexChanged(object sender, EventArgs e)
        {
            enablePoints(2, comboBoxPrizeType3.SelectedIndex == 0);
            enablePrize(2, comboBoxPrizeType3.SelectedIndex == 1);
        }

        private void comboBoxPrizeType4_SelectedIndexChanged(object sender, EventArgs e)
        {
            enablePoints(3, comboBoxPrizeType4.SelectedIndex == 0);
            enablePrize(3, comboBoxPrizeType4.SelectedIndex == 1);
        }
        
        /// <summary>
        /// Toggles the preview. Starting unloads and reloads the sound under the fixed name from
        /// _musicDuringGame every time, so a newly browsed file is picked up; the button image
        /// shows the next action (stop while playing, play when stopped).
        /// </summary>
        private void buttonClockTickingPlay_Click(object sender, EventArgs e)
        {
            try
            {
                if (!_playing)
                {
                    _sink.Sound.UnloadMusic("MusicDuringGame");
                    _sink.Sound.LoadMusic("MusicDuringGame", _musicDuringGame, false);
                    _sink.Sound.PlayMusic("MusicDuringGame");
                    buttonMusicDuringGamePlay.Image = Resources.action_stop;
                }
                else
                {
                    _sink.Sound.StopMusic("MusicDuringGame");
                    buttonMusicDuringGamePlay.Image = Resources.action_play;
                }
                // Flipped only after the sound calls succeed, so an exception leaves the toggle
                // state unchanged.
                _playing = ! _playing;
            }
            catch (Exception ex) { _sink.Utils.ReportException(ex, _plugin); }
        }

        /// <summary>
        /// Releases the preview sound whatever the dialog result; exceptions are swallowed so
        /// closing cannot fail on sound cleanup.
        /// </summary>
        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                _sink.Sound.UnloadMusic("MusicDuringGame");
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Static, so custom colour swatches are shared by every ConfigForm instance in the
        /// process; starts empty.
        /// </summary>
        static int[] _customColors = new int[0];
        /// <summary>
        /// The caller's settings object, edited in place.
        /// </summary>
        Settings _settings;
        IPluginSink _sink;
        IPlugin _plugin;
        CheckBox[] _roundActiveControls;
        NumericUpDown[] _cupsControls;
        NumericUpDown[] _durationControls;
        NumericUpDown[] _speedControls;
        ComboBox[] _windModeControls;
        NumericUpDown[] _pointsControls;
        NumericUpDown[] _pointsLostControls;
        TextBox[] _prizeTexts;
        PictureBox[] _prizeImages;
        Button[] _browseButtons;
        Button[] _removeButtons;

        /// <summary>
        /// Last folder picked in any image or music dialog; null until the first successful pick,
        /// then used as InitialDirectory.
        /// </summary>
        string _lastFolder;
        /// <summary>
        /// Result of SaveSoundDataTemp for the current music, passed to LoadMusic by the preview
        /// button; null until music is loaded.
        /// </summary>
        string _musicDuringGame;
        /// <summary>
        /// True while the preview is playing, as tracked by buttonClockTickingPlay_Click.
        /// </summary>
        bool _playing;
        /// <summary>
        /// Copy of the QXL argument; false turns on the restricted setup at the end of
        /// ConfigForm_Load.
        /// </summary>
        bool _qxl;
    }
}

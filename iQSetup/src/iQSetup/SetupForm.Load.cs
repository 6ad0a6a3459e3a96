/*
 * Builds the setup form and fills it from the shared iQSettings.Settings object. The constructor
 * sets up the team, keypad-name and group grids with their header rows. SetupForm_Load then opens
 * the active configuration if its file exists, copies the settings into the controls through
 * LoadUI, sizes the team grid and lists the configuration files. While LoadUI runs, _loading is
 * true, so the Dirty and DirtyTeams setters ignore changes made by filling controls.
 * RefreshImageList must run before loadBuzzGrid and ReInitAvatars, because they look up avatar
 * names in _nameToIndexMap and images in the combo's ImageList.
 */
using System;
using System.Windows.Forms;

namespace iQSetup
{
    public partial class SetupForm : Form
    {

        private string _settingsFile = "";
        /// <summary>
        /// Unsaved-change flag. The setter drops every write while _loading is true, so filling
        /// controls in LoadUI does not mark the form as changed.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return _dirty;
            }
            set
            {
                if (!_loading)
                {
                    _dirty = value;
                }
            }
        }
        /// <summary>
        /// Separate unsaved-change flag for team data, with the same rule that writes are ignored
        /// while _loading is set.
        /// </summary>
        public bool DirtyTeams
        {
            get
            {
                return _dirtyTeams;
            }
            set
            {
                if (!_loading)
                {
                    _dirtyTeams = value;
                }
            }
        }
        private string m_currentPath = "";
        /// <summary>
        /// Pixel height of an avatar row. RefreshImageList makes the images 2 pixels smaller (33 by
        /// 33 at 35) so they fit inside the combo items.
        /// </summary>
        private int nItemHeight = 35;
        /// <summary>
        /// Label text of BuzzerSets captured in the constructor. UpdateBuzzCount always appends the
        /// count to this base, so repeated updates never pile up numbers.
        /// </summary>
        private string buzzerText = "";
        private string _header = "QuizXpress Setup - ";

        /// <summary>
        /// Maps an avatar file name without extension to its index in the combo ImageList. Two
        /// files with the same base name but different extensions share one key, and the later
        /// index wins.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, int> _nameToIndexMap = new System.Collections.Generic.Dictionary<string, int>();
        /// <summary>
        /// Maps an ImageList index to the full avatar path. Its keys run from 0 up without gaps,
        /// because only images that loaded get an index.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, string> _itemToFilemap = new System.Collections.Generic.Dictionary<int, string>();
        private TeamsOrGroupsStatus _teamOrGroupsVisible = TeamsOrGroupsStatus.TeamsVisible;

        /// <summary>
        /// Accepts a device string only if it yields at least one id and every id is also among the
        /// ids of the current Settings.KeypadString. For example, if the current string yields A, B
        /// and C and the new one yields B and D, D fails the check. The same message appears for an
        /// empty result and for an unknown id, and the method returns false.
        /// </summary>
        public static bool ValidateKeypadString(string keypadstring)
        {
            System.Collections.Specialized.StringCollection singleKeypadsIds = iQSettings.Settings.GetDeviceIds(iQSettings.Settings.KeypadString);

            System.Collections.Specialized.StringCollection newKeypadIds = iQSettings.Settings.GetDeviceIds(keypadstring);

            if (newKeypadIds.Count == 0)
            {
                MessageBox.Show(iQSetup.Resource1.EnteredKeypadsNotValid, iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            foreach (string keypadId in newKeypadIds)
            {
                if (singleKeypadsIds.Contains(keypadId) == false)
                {
                    MessageBox.Show(iQSetup.Resource1.EnteredKeypadsNotValid, iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }

        public SetupForm()
        {

            try
            {
                InitializeComponent();

                _isHome = false;
                bool licensed = false;
                string regname = string.Empty;
                // Any exception from the license block is swallowed so the form still opens. In
                // that case _isHome stays false, because it is assigned last.
                try
                {
                    QXC.LV licenser = new QXC.LV();
                    licenser.EnableLogging("setup");
                    licenser.ValidateLicenseAtStartup("", ref licensed, ref regname, false);
                    _isHome = licenser.IsHome;
                }
                catch (Exception)
                {
                }


                welcomeTip = new System.Windows.Forms.ToolTip();
                this.gridTeams.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                // Four columns, and row 0 is inserted and fixed as the header row. Team rows
                // therefore start at index 1 throughout this file.
                this.gridTeams.ColumnsCount = 4;
                this.gridTeams.FixedRows = 1;
                this.gridTeams.Rows.Insert(0);
                this.gridTeams.Controller.AddController(new ValueChangedEvent(this));
                this.gridTeams[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.Team);
                this.gridTeams[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.Name);
                this.gridTeams[0, 2] = new SourceGrid.Cells.ColumnHeader(Resource1.Plays);
                this.gridTeams[0, 3] = new SourceGrid.Cells.ColumnHeader(Resource1.Avatar);
                // The webcam button follows the selection and is enabled only when exactly one row
                // is selected; see TeamGrid_SelectionChanged.
                this.gridTeams.Selection.SelectionChanged += new EventHandler(TeamGrid_SelectionChanged);
                // A single editor instance is shared by every avatar cell. RefreshImageList
                // replaces its ImageList and items, and loadBuzzGrid and ReInitAvatars assign it
                // to the cells.
                this._imageCombo = new iQSetup.ImageComboGrid();
                this._imageCombo.EditableMode = SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.F2Key | SourceGrid.EditableMode.AnyKey;

                // These are the dialogs' initial values. LoadUI later overwrites them with the
                // paths stored in the settings.
                this.AvatarDir.Text = this.folderBrowserDialog1.SelectedPath;
                this.SlideShowFolder.Text = this.folderBrowserDialog2.SelectedPath;
                this.WelcomeSound.Text = this.WelcomeMusicDialog.InitialDirectory + "\\" + this.WelcomeMusicDialog.FileName;
                this.ScoreSound.Text = this.ScoreMusicDialog.InitialDirectory + "\\" + this.ScoreMusicDialog.FileName;
                this.CountDownSound.Text = this.CountdownSoundDialog.InitialDirectory + "\\" + this.CountdownSoundDialog.FileName;
                this.buttonWebCam.Enabled = false;
                this.buzzerText = BuzzerSets.Text;

                this.gridSounds.Selection.SelectionChanged += new EventHandler(SoundGrid_SelectionChanged);
                this.AllowDrop = true;

                // Only the header rows are kept here. LoadReplyTeams later resizes gridNamedTeams
                // to one row per keypad id.
                this.gridNamedTeams.Redim(1, 3);
                this.gridGroups.Redim(1, 2);
                this.gridNamedTeams[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.TeamGridHeaderKeypadId);
                this.gridNamedTeams[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.Name);
                this.gridNamedTeams[0, 2] = new SourceGrid.Cells.ColumnHeader(Resource1.Group);
                this.gridGroups[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.Group);
                this.gridGroups[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.Keypads);

                this.gridNamedTeams.Controller.AddController(new ValueChangedEvent(this));
                this.gridGroups.Controller.AddController(new GroupValueChangedEvent(this));

                m_DelegateOpenFile = new DelegateOpenFile(this.OpenFile);


            }
            catch (Exception x)
            {
                // A failure anywhere in construction is reported instead of thrown, so the form
                // can still appear with some controls not set up.
                this.ReportException(x);
            }

        }

        void TeamGrid_SelectionChanged(object sender, EventArgs e)
        {
            int[] rows = this.gridTeams.Selection.GetSelectionRegion().GetRowsIndex();
            bool bCameraable = (rows.Length == 1);
            buttonWebCam.Enabled = bCameraable;
        }

        #region image loading
        /// <summary>
        /// Rebuilds the avatar ImageList, the combo items and both maps from every image in
        /// AvatarDir that loads. With bRefreshAvatars, team i gets the i-th image that loaded.
        /// Afterwards Avatars is padded with the last loaded path until it is as long as TeamNames.
        /// Example: 5 teams and 3 images with refresh gives img0, img1, img2, img2, img2.
        /// </summary>
        private void RefreshImageList(bool bRefreshAvatars)
        {
            if (bRefreshAvatars)
            {
                iQSettings.Settings.Avatars.Clear(); // we will auto set avatars in the Settings default sequence
            }
            this._nameToIndexMap.Clear();
            this._itemToFilemap.Clear();
            this._imageCombo.Control.Items.Clear();
            System.Windows.Forms.ImageList il = new System.Windows.Forms.ImageList();
            il.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
            il.ImageSize = new System.Drawing.Size(nItemHeight - 2, nItemHeight - 2);
            this._imageCombo.Control.ImageList = il;
            this._imageCombo.Control.ItemHeight = nItemHeight;
            // If the folder is missing, the user is warned. The code then falls back to
            // Data\IQ\avatars under the startup path, or the same path three levels up, and sets
            // _missingFolder so SetupForm_Load marks the form dirty.
            if (!System.IO.Directory.Exists(iQSettings.Settings.AvatarDir))
            {
                System.Windows.Forms.MessageBox.Show(string.Format(iQSetup.Resource1.MissingAvatarDir, iQSettings.Settings.AvatarDir), "Quiz Setup", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                string avatarDir = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "Data\\IQ\\avatars");
                if (!System.IO.Directory.Exists(avatarDir))
                {
                    avatarDir = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "..\\..\\..\\Data\\IQ\\avatars");
                }
                iQSettings.Settings.AvatarDir = avatarDir;
                _missingFolder = true;
            }
            string[] files = System.IO.Directory.GetFiles(iQSettings.Settings.AvatarDir);
            int nItem = 0;
            string sImage = string.Empty;
            foreach (string fil in files)
            {
                // Thumbs.db is skipped by name. Other files that are not images fail in
                // Image.FromFile and are skipped by continue, so nItem stays equal to the
                // ImageList index.
                if (System.IO.Path.GetFileName(fil) != "Thumbs.db")
                {
                    System.Drawing.Image img = null;
                    try
                    {
                        img = System.Drawing.Image.FromFile(fil);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    il.Images.Add(img);
                    sImage = fil;

                    string item = System.IO.Path.GetFileNameWithoutExtension(fil);
                    this._imageCombo.Control.Items.Add(new System.Windows.Forms.ImageComboItem(item, nItem));
                    this._nameToIndexMap[item] = nItem;
                    this._itemToFilemap[nItem] = fil;
                    if (bRefreshAvatars)
                    {
                        if (nItem < iQSettings.Settings.TeamNames.Count)
                        {
                            iQSettings.Settings.Avatars.Add(fil);
                        }
                    }
                    nItem++;
                }
            }
            // Padding applies whether or not bRefreshAvatars was set, so existing avatar lists
            // shorter than the team list are also filled out.
            if (iQSettings.Settings.Avatars.Count < iQSettings.Settings.TeamNames.Count)
            {
                int nAdds = iQSettings.Settings.TeamNames.Count - iQSettings.Settings.Avatars.Count;
                for (int n = 0; n < nAdds; n++)
                {
                    iQSettings.Settings.Avatars.Add(sImage);
                }
            }
        }

        /// <summary>
        /// Writes the avatar column from Settings.Avatars, reusing the last avatar for teams beyond
        /// the list. The indexer lookup requires every avatar name to be present in
        /// _nameToIndexMap, so RefreshImageList must have run over the same folder first.
        /// </summary>
        private void ReInitAvatars()
        {
            for (int nteam = 0; nteam < iQSettings.Settings.TeamNames.Count; nteam++)
            {
                int navatar = nteam;
                if (navatar >= iQSettings.Settings.Avatars.Count)
                {
                    navatar = iQSettings.Settings.Avatars.Count - 1;
                }
                string file = System.IO.Path.GetFileNameWithoutExtension(iQSettings.Settings.Avatars[navatar]);
                gridTeams[nteam + 1, 3] = new SourceGrid.Cells.Cell(file);
                if (file != "")
                {
                    int aIndex = this._nameToIndexMap[file];
                    gridTeams[nteam + 1, 3].Image = this._imageCombo.Control.ImageList.Images[aIndex];
                    gridTeams[nteam + 1, 3].Row.Height = nItemHeight;
                    gridTeams[nteam + 1, 3].Editor = this._imageCombo;
                }
            }
            gridTeams.Refresh();
        }
        #endregion
        /// <summary>
        /// One buzzer set is counted per four teams, rounded up, excluding the header row. Example:
        /// 10 rows means 9 teams, 9 / 4 = 2.25, which shows 3.
        /// </summary>
        private void UpdateBuzzCount()
        {
            double nRawCount = ((gridTeams.RowsCount - 1.0) / 4.0);
            int buzzerSetCount = (int)(System.Math.Ceiling(nRawCount));
            BuzzerSets.Text = this.buzzerText + " " + buzzerSetCount;
        }
        /// <summary>
        /// The team-name combo editor is built from the current TeamNames. It is rebuilt at the end
        /// of LoadReplyTeams because StoreFixedKeypads may have changed those names.
        /// </summary>
        private void InitComboTeams()
        {
            this.comboTeams = new SourceGrid.Cells.Editors.ComboBox(typeof(string), iQSettings.Settings.TeamNames, true);
            this.comboTeams.EditableMode = SourceGrid.EditableMode.SingleClick | SourceGrid.EditableMode.Focus | SourceGrid.EditableMode.F2Key | SourceGrid.EditableMode.AnyKey;
        }

        /// <summary>
        /// Rebuilds gridNamedTeams with one row per keypad id parsed from deviceString. With init,
        /// names come from the settings by keypad id. Otherwise the name already shown for that id
        /// is kept, and a missing name becomes "Team &lt;id&gt;". Without init, the grid is then
        /// written back through StoreFixedKeypads and BuzzFileToTeamMap is re-paired against the
        /// new names.
        /// </summary>
        private void LoadReplyTeams(bool init, string deviceString)
        {
            labelTheKeypadDef.Text = deviceString;
            System.Collections.Specialized.StringCollection keypadIds = iQSettings.Settings.GetDeviceIds(deviceString);
            System.Collections.Generic.Dictionary<string, string> originalKeypadMap = new System.Collections.Generic.Dictionary<string, string>();
            System.Collections.Generic.Dictionary<string, string> newKeyMap = new System.Collections.Generic.Dictionary<string, string>();
            // Old names are captured by keypad id before Redim discards the rows. Rows.Count - 1
            // skips the header.
            for (int nrow = 0; nrow < gridNamedTeams.Rows.Count - 1; nrow++)
            {
                originalKeypadMap[gridNamedTeams[nrow + 1, 0].Value.ToString()] = gridNamedTeams[nrow + 1, 1].Value.ToString();
            }
            int nTeam = 0;
            this.gridNamedTeams.Redim(keypadIds.Count + 1, 3);
            foreach (string deviceId in keypadIds)
            {
                this.gridNamedTeams[nTeam + 1, 0] = new SourceGrid.Cells.Cell(deviceId, typeof(string));
                // The keypad id column is read-only; ids only change through deviceString.
                gridNamedTeams[nTeam + 1, 0].Editor.EnableEdit = false;
                string name = "";
                if (init)
                {
                    name = iQSettings.Settings.NameFromKeyPadId(deviceId, IQLib.Resources.Team);
                }
                else if (originalKeypadMap.ContainsKey(deviceId))
                {
                    name = originalKeypadMap[deviceId];
                }
                if (name.Length == 0)
                {
                    name = string.Format("{0} {1}", IQLib.Resources.Team, deviceId);
                }
                this.gridNamedTeams[nTeam + 1, 1] = new SourceGrid.Cells.Cell(name, typeof(string));
				// Groups are matched by row position, not by keypad id. A group cell is created
				// only when Settings.Groups has an entry at that index, which StoreFixedKeypads
				// relies on.
				if (iQSettings.Settings.Groups.Count > nTeam)
				{
					gridNamedTeams[nTeam + 1, 2] = new SourceGrid.Cells.Cell(iQSettings.Settings.Groups[nTeam], typeof(string));
					gridNamedTeams[nTeam + 1, 2].Editor.EnableEdit = false;
				}
                nTeam++;
                // Maps each keypad id to the name now shown. Only its values are used below.
                newKeyMap[deviceId] = name;
            }
            // A loaded configuration brings its own groups: the group column is built from them,
            // not from the groups grid of the configuration shown before.
            if (init)
            {
                LoadGroupsGrid(deviceString);
            }
            RefreshGroupsInTeamsGrid();
            if (!init)
            {
                // Only on a keypad-string change are the edited names and groups copied into the
                // settings, before the groups grid is reloaded.
                StoreFixedKeypads();
            }
            LoadGroupsGrid(deviceString);
			// The group column is shown only when the groups grid has at least one row besides its
			// header.
			gridNamedTeams.Columns[2].Visible = gridGroups.Rows.Count > 1;
            //fix mapping file
            if (!init)
            {
                // The map's values are compared with the team names now in the grid. Entries whose
                // name has gone are blanked and queued. Each new name then fills the oldest
                // blanked entry, and the loop stops when none are left. Example: u1 = Team 1 and
                // u2 = Team 2, with grid names Team 1 and Team 5; u2 is blanked, then gets Team 5.
                var originalMap = iQSettings.Settings.BuzzFileToTeamMap;
                // The keys are copied into a list first, because the loop changes entries of the
                // map it walks.
                var originalUids = new System.Collections.Generic.List<string>(originalMap.Keys);
                var newUndefineds = new System.Collections.Generic.List<string>();
                // remove missing buzzers, make entry blank
                foreach (string uid in originalUids)
                {
                    string devno = originalMap[uid];
                    if (!newKeyMap.ContainsValue(devno))
                    {
                        originalMap[uid] = "";
                        newUndefineds.Add(uid);
                    }
                }
                // add new buzzers to existing blanks
                System.Collections.Generic.List<string> newNos = new System.Collections.Generic.List<string>(newKeyMap.Values);
                foreach (string uid in newNos)
                {
                    if (!originalMap.ContainsValue(uid))
                    {
                        if (newUndefineds.Count > 0)
                        {
                            originalMap[newUndefineds[0]] = uid;
                            newUndefineds.RemoveAt(0);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                // create the ability to map teams back to uids
                iQSettings.Settings.TeamToBuzzFileMap.Clear();
                // The reverse map is built only from entries whose key and value are both
                // non-blank, so blanked entries that got no new name are left out.
                foreach (System.Collections.Generic.KeyValuePair<string, string> kvp in originalMap)
                {
                    if ((kvp.Key.Length > 0) && (kvp.Value.Length > 0))
                    {
                        iQSettings.Settings.TeamToBuzzFileMap.Add(kvp.Value, kvp.Key);
                    }
                }
            }
            InitComboTeams();
        }

        /// <summary>
        /// Copies the settings into every control while _loading suppresses dirty tracking. The
        /// finally block always clears _loading, updates the buzzer-set count and resumes layout,
        /// even after an error.
        /// </summary>
        private void LoadUI(string settingsFile)
        {
            try
            {
                this._loading = true;
                this.Text = this._header + settingsFile;
                this.SuspendLayout();
                InitComboTeams();
                // show current settings
                this.LoadScreenResolution();
                this.LoadWindowMode();

                this.textBoxTitleTop.Text = iQSettings.Settings.TitleTop;
                this.textBoxTitleBottom.Text = iQSettings.Settings.TitleBottom;
                this.checkBoxRotateCarrousel2.Checked = iQSettings.Settings.AutoAdvanceCarrousel;
                // The checkbox shows the inverse of AutoShowTopThree.
                this.checkBoxShowTopUsingSpace.Checked = !iQSettings.Settings.AutoShowTopThree;
                this.checkShow321Countdown.Checked = iQSettings.Settings.ShowQuizCountdown;
                this.checkBoxUseRemote.Checked = iQSettings.Settings.UseRemoteControl;
                this.checkBoxFullscreenSlides.Checked = iQSettings.Settings.FullscreenSlides;
                this.checkBoxRandomize.Checked = iQSettings.Settings.RandomizeQuestions;
                this.textBoxRandomizePercentage.Text = iQSettings.Settings.RandomizationPercentage.ToString();
                this.checkBoxShowHelp.Checked = iQSettings.Settings.ShowQuizMasterHelp;
                this.checkBoxEnableDirector.Checked = iQSettings.Settings.ShowDirector;
                // The director option is disabled in home mode or full screen, and in full screen
                // it is also unchecked, whatever was saved.
                this.checkBoxEnableDirector.Enabled = !_isHome && iQSettings.Settings.ScreenModeWindow != iQSettings.WindowMode.FullScreen;
                if (iQSettings.Settings.ScreenModeWindow == iQSettings.WindowMode.FullScreen)
                {
                    this.checkBoxEnableDirector.Checked = false;
                }
                this.checkBoxAutoAdvance.Checked = iQSettings.Settings.AutoAdvance;
                // NumericUpDown.Value throws if the saved delay lies outside the control's range.
                // The outer catch then reports it and skips the rest of the loading.
                this.numericUpDownAutoAdvanceDelay.Value = (decimal)iQSettings.Settings.AutoAdvanceDelay;
                this.numericUpDownAutoAdvanceDelay.Enabled = checkBoxAutoAdvance.Checked;
                this.labelAutoAdvanceDelay.Enabled = checkBoxAutoAdvance.Checked;
                this.checkBoxAutoRestart.Checked = iQSettings.Settings.AutoRestart;
                this.numericUpDownAutoRestartDelay.Value = (decimal)iQSettings.Settings.AutoRestartDelay;
                this.numericUpDownAutoRestartDelay.Enabled = checkBoxAutoRestart.Checked;
                this.labelAutoRestartDelay.Enabled = checkBoxAutoRestart.Checked;
                this.checkBoxAutoRegisterKeypads.Checked = iQSettings.Settings.AutoRegisterKeypads;
                this.checkBoxFastestFingerMulti.Checked = iQSettings.Settings.FastestFingerMulti;
                this.labelRandomizePercentage.Enabled = checkBoxRandomize.Checked;
                this.textBoxRandomizePercentage.Enabled = checkBoxRandomize.Checked;
                // An avatar-loading error is reported but loading continues, so the remaining
                // settings are still shown.
                try
                {
                    RefreshImageList(false);
                }
                catch (Exception x)
                {
                    ReportException(x);
                }
                this.loadBuzzGrid();
                this.AvatarDir.Text = iQSettings.Settings.AvatarDir;
                this.SlideShowFolder.Text = iQSettings.Settings.SlideShowDir;
                this.WelcomeSound.Text = iQSettings.Settings.StartTune;
                this.ScoreSound.Text = iQSettings.Settings.EndTune;
                this.CountDownSound.Text = iQSettings.Settings.CountdownTune;
                this.textBoxBackgroundMusic.Text = iQSettings.Settings.BackgroundTune;
                this.LogoFile.Text = iQSettings.Settings.Logo;
                this.WelcomeMovie.Text = iQSettings.Settings.WelcomeMovie;
                checkDisableBuzzerSounds.Checked = iQSettings.Settings.NoBuzzerSound;
                checkBoxShowKlappertjes.Checked = iQSettings.Settings.ShowKlappertjes;
                checkBoxNoInfoPanelOnBuzz.Checked = iQSettings.Settings.NoInfoPanelOnBuzz;
                checkBoxShowCorrectAnswer.Checked = iQSettings.Settings.ShowCorrectAnswer;
                checkBoxShowCorrectAnswerInResponseChart.Checked = iQSettings.Settings.ShowCorrectAnswerInResponseChart;
                checkBoxKeepTimerRunning.Checked = iQSettings.Settings.KeepTimerRunning;
				// The remote checkbox is reset to enabled because LoadBuzzerSystem may check and
				// lock it for certain devices.
				radioBuzzerNone.Checked = false;
				checkBoxUseRemote.Enabled = true;
				LoadBuzzerSystem();
				textBoxKeypadString.Text = iQSettings.Settings.KeypadString;
				textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
				int nfreq = iQSettings.Settings.Channel;
				comboBoxChannel.SelectedItem = nfreq.ToString();
				iQSettings.WifiAvoidanceEnum avoid = iQSettings.Settings.WifiAvoidance;
				// The enum's integer value is used as the combo index, so the combo items must
				// follow the enum's order.
				comboBoxWifiAvoidance.SelectedIndex = (int) avoid;
				UpdateAnonymous();
				// init is true, so names come from the settings by keypad id and nothing is
				// written back.
				this.LoadReplyTeams(true, textBoxKeypadString.Text);
                this.gridEndOfQuestionActions.Selection.SelectionChanged += new EventHandler(EndOfQuestionGrid_SelectionChanged);
                this.gridEndOfQuestionActions.Controller.AddController(new EndOfQuestionActionValueChangedEvent(this));
                checkBoxOverrideEndOfQuestionActions.Checked = iQSettings.Settings.OverrideEndofQuestionActions;
                // Called directly so that dependent controls match the checkbox even when setting
                // Checked changed nothing and no event fired.
                checkBoxOverrideEndOfQuestionActions_CheckedChanged(this, null);
                gridEndOfQuestionActions.Redim(6, 3);
                LoadEndOfQuestionActions();


                GroupedKeypadsVotingModeToGui(iQSettings.Settings.GroupedKeypadsVotingMode);
				GroupedKeypadsFastestFingerModeToGui(iQSettings.Settings.GroupedKeypadsFastestFingerMode);

				// The file name is recorded only after every step succeeded, because an exception
				// jumps past this line.
				this._settingsFile = settingsFile;

				this._loading = false;
				// Cancel is enabled only when a buzzer system is configured.
				buttonCancel.Enabled = (iQSettings.Settings.BuzzerSystem != BuzzerHAL.Device.Unknown);
			}
			catch (Exception x)
			{
				ReportException(x);
			}
			finally
			{
				this._loading = false;
				UpdateBuzzCount();
				this.ResumeLayout();
				gridTeams.Refresh();
			}
		}

		/// <summary>
		/// Clears all buzzer radio buttons, then checks the one for Settings.BuzzerSystem. Three of
		/// the device types force remote control on and lock the checkbox. For Unknown, it checks
		/// the none button and starts a one-off 500 ms timer that shows the welcome balloon.
		/// </summary>
		private void LoadBuzzerSystem()
		{
			radioBuzzerSonyWired.Checked = false;
			radioBuzzerSonyWireless.Checked = false;
			radioBuzzerGamePort.Checked = false;
			radioBuzzerReplyCRS940.Checked = false;
			radioBuzzerKeyboard.Checked = false;
			radioBuzzerRF217.Checked = false;
			radioBuzzerRF317.Checked = false;
			radioBuzzerRF215.Checked = false;
			radioBuzzerVirtualKeypads.Checked = false;
			radioBuzzerNone.Checked = false;
			switch (iQSettings.Settings.BuzzerSystem)
			{
				case BuzzerHAL.Device.Sony5:
					radioBuzzerSonyWired.Checked = true;
					break;
				case BuzzerHAL.Device.SonyWireless:
					radioBuzzerSonyWireless.Checked = true;
					break;
				case BuzzerHAL.Device.GamePort:
					radioBuzzerGamePort.Checked = true;
					break;
				case BuzzerHAL.Device.ReplyCRS940:
					radioBuzzerReplyCRS940.Checked = true;
					ShowCRS940Settings(true);
					break;
				case BuzzerHAL.Device.Keyboard:
					radioBuzzerKeyboard.Checked = true;
					break;
				case BuzzerHAL.Device.RF217:
					radioBuzzerRF217.Checked = true;
					this.checkBoxUseRemote.Checked = true;
					this.checkBoxUseRemote.Enabled = false;
					break;
				case BuzzerHAL.Device.RF215:
					radioBuzzerRF215.Checked = true;
					this.checkBoxUseRemote.Checked = true;
					this.checkBoxUseRemote.Enabled = false;
					break;
				case BuzzerHAL.Device.RF317:
					radioBuzzerRF317.Checked = true;
					this.checkBoxUseRemote.Checked = true;
					this.checkBoxUseRemote.Enabled = false;
					break;
				case BuzzerHAL.Device.VirtualSonyKeypads:
					radioBuzzerVirtualKeypads.Checked = true;
					break;
				case BuzzerHAL.Device.Unknown:
					{
						// The timer is created only while the field is null. The tick disposes it
						// without clearing the field, so the tip appears at most once per form.
						if (_NoBuzzTooltipTimer == null)
						{
                            _NoBuzzTooltipTimer = new Timer();
                            _NoBuzzTooltipTimer.Tick += _NoBuzzTooltipTimer_Tick;
                            _NoBuzzTooltipTimer.Interval = 500;
                            _NoBuzzTooltipTimer.Start();
						}
                        radioBuzzerNone.Checked = true;
						break;
					}
			}
		}

        /// <summary>
        /// Stopping and disposing the timer makes it fire once. Literal \n sequences in the
        /// resource become newlines, and the balloon appears at 13% of the width and 60% of the
        /// height for 12 seconds; an 800 by 600 form gives the point (104, 360).
        /// </summary>
        void _NoBuzzTooltipTimer_Tick(object sender, EventArgs e)
        {
            _NoBuzzTooltipTimer.Stop();
            _NoBuzzTooltipTimer.Dispose();
            welcomeTip.IsBalloon = true;
            string welcomeText = Resource1.TooltipWelcome.Replace("\\n", System.Environment.NewLine);
            welcomeTip.Show(welcomeText, this, (int)(this.Width * 0.13), (int)(this.Height * 0.6), 12000);
        }

        /// <summary>
        /// Resets the settings to eight teams, Team 1 to Team 8. Each team gets the file name, not
        /// the full path, of the image at the same position while images remain, and an empty
        /// avatar name after that. The grid is then rebuilt.
        /// </summary>
        private void reinitBuzzGrid()
        {
            iQSettings.Settings.TeamNames.Clear();
            iQSettings.Settings.TeamActive.Clear();
            iQSettings.Settings.Avatars.Clear();
            iQSettings.Settings.Groups.Clear();
            for (int nTeam = 1; nTeam < 9; nTeam++)
            {
                string avatar = "";
                if (nTeam <= _itemToFilemap.Count)
                {
                    avatar = System.IO.Path.GetFileName(_itemToFilemap[nTeam - 1]);
                }
                iQSettings.Settings.AddTeam("Team " + nTeam, avatar);
            }
            loadBuzzGrid();
        }

        /// <summary>
        /// Builds one grid row per team under the header: a read-only number, the name, a Plays
        /// checkbox from TeamActive and the avatar. An avatar name not found in _nameToIndexMap
        /// shows the delete_32 image. TeamActive and Avatars must be at least as long as TeamNames.
        /// </summary>
        private void loadBuzzGrid()
        {
            this.gridTeams.Redim(iQSettings.Settings.TeamNames.Count + 1, 4);
            for (int nTeam = 0; nTeam < iQSettings.Settings.TeamNames.Count; nTeam++)
            {
                this.gridTeams[nTeam + 1, 0] = new SourceGrid.Cells.Cell((nTeam + 1).ToString(), typeof(string));
                gridTeams[nTeam + 1, 0].Editor.EnableEdit = false;
                this.gridTeams[nTeam + 1, 1] = new SourceGrid.Cells.Cell(iQSettings.Settings.TeamNames[nTeam], typeof(string));
                this.gridTeams[nTeam + 1, 2] = new SourceGrid.Cells.CheckBox(null, stringToBool(iQSettings.Settings.TeamActive[nTeam]));
                string fname = System.IO.Path.GetFileNameWithoutExtension(iQSettings.Settings.Avatars[nTeam]);
                this.gridTeams[nTeam + 1, 3] = new SourceGrid.Cells.Cell(fname);
                if (this._nameToIndexMap.ContainsKey(fname))
                {
                    int nFile = this._nameToIndexMap[fname];
                    gridTeams[nTeam + 1, 3].Image = this._imageCombo.Control.ImageList.Images[nFile];
                }
                else
                {
                    gridTeams[nTeam + 1, 3].Image = Resource1.delete_32;
                }
                gridTeams[nTeam + 1, 3].Row.Height = nItemHeight;
                gridTeams[nTeam + 1, 3].Editor = this._imageCombo;
            }
        }


        private void SetupForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                this._missingFolder = false; // until proven otherwise
                this.ShowCRS940Settings( false);
                ShowNumberedDeviceSettings(false);
                // Both tabs are taken out of the tab control at load, before any settings are
                // shown.
                tabControl1.Controls.Remove(tabPageNamedReply);
                tabControl1.Controls.Remove(tabPageTeamsBuzz);
                string actFile = iQSettings.Settings.GetActiveConfig();
                // If the active configuration exists it is opened. Otherwise FileToStoreCurrent is
                // deleted and any failure of that delete is ignored.
                if (System.IO.File.Exists(actFile))
                {
                    this.OpenFile(actFile);
                }
                else
                {
                    try 
                    {
                        System.IO.File.Delete(iQSettings.Settings.FileToStoreCurrent);
                    }
                    catch {}
                }
                this.LoadUI(iQSettings.Settings.SettingsFile);
                UpdateBuzzerImage();
                HideSonyHelpTip();

                this.gridTeams.Left = 10;
                this.gridTeams.Top = buttonAddTeam.Bottom + 10;
				this.gridTeams.Width = this.Width - 35;
                this.gridTeams.Height = checkAnonymous.Top - 10 - this.gridTeams.Top;
                // Set after LoadUI has cleared _loading, so the setter takes effect. It is true
                // only when RefreshImageList had to replace a missing avatar folder.
                this.Dirty = this._missingFolder; // if config wasn't updated, show that it needs it.
                LoadConfigFiles();
            }
            catch (Exception x)
            {
                this.ReportException(x);
            }
        }

        /// <summary>
        /// Lists every *.settings file in the config folder, with the full path in Tag. The active
        /// configuration is bold and the current settings file is shaded. Both tests are exact
        /// string comparisons, so the same path written differently is not marked.
        /// </summary>
        private void LoadConfigFiles()
        {
            listViewFiles.Items.Clear();
            string active = iQSettings.Settings.GetActiveConfig();
            string setting = iQSettings.Settings.SettingsFile;

            foreach (string fil in System.IO.Directory.GetFiles(IQLib.QXEnvironment.ConfigFolder, "*.settings"))
            {
                string fname = System.IO.Path.GetFileName(fil);
                System.Windows.Forms.ListViewItem item = listViewFiles.Items.Add(fname);
                item.Tag = fil;
                bool bactive = (fil == active);
                if (bactive)
                {
                    item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Bold);
                }
                bool bselected = (fil == setting);
                if (bselected)
                {
                    item.BackColor = System.Drawing.SystemColors.ControlLight;
                }
            }
        }

        /// <summary>
        /// Only the exact text "True" gives true. "true", an empty string and null all give false,
        /// which matches the "True" strings that StoreFixedKeypads writes.
        /// </summary>
        public static bool stringToBool(string s)
        {
            bool bTemp = false;
            if (s == "True")
            {
                bTemp = true;
            }
            return bTemp;
        }

        /// <summary>
        /// Copies gridNamedTeams back into the settings. Existing team indices are overwritten,
        /// extra rows are appended with AddTeam, Groups is trimmed to the team count, every team is
        /// set active, and teams beyond the grid are removed from the end. Example: 5 teams and 3
        /// grid rows write indices 0 to 2, then remove indices 4 and 3.
        /// </summary>
        private void StoreFixedKeypads()
        {
            string keypadDesc = "";
			// import the list back first

			for (int irow = 0; irow < this.gridNamedTeams.Rows.Count - 1; irow++)
			{
                if (irow < iQSettings.Settings.TeamNames.Count)
                {
                    string name = gridNamedTeams[irow + 1, 1].Value.ToString();
                    iQSettings.Settings.TeamNames[irow] = name;
					// A group cell exists only where Settings.Groups had that index when the grid
					// was built, so the assignment below has a slot. Rows without a cell get a
					// blank group, appended if Groups is too short.
					if (gridNamedTeams[irow + 1, 2] != null)
					{
						string group = gridNamedTeams[irow + 1, 2].Value.ToString();
						iQSettings.Settings.Groups[irow] = group;
					}
					else
					{
						if (irow < iQSettings.Settings.Groups.Count)
						{
							iQSettings.Settings.Groups[irow] = "";
						}
						else
						{
							iQSettings.Settings.Groups.Add("");
						}
					}
                }
                else
                {
					string group = string.Empty;
					if (gridNamedTeams[irow + 1, 2] != null)
					{
						group = gridNamedTeams[irow + 1, 2].Value.ToString();
					}
                    string name = gridNamedTeams[irow + 1, 1].Value.ToString();
					iQSettings.Settings.AddTeam(name, keypadDesc, group);
                }
            }
			while (iQSettings.Settings.Groups.Count > iQSettings.Settings.TeamNames.Count)
			{
				iQSettings.Settings.Groups.RemoveAt(iQSettings.Settings.Groups.Count - 1);
			}
            // set them all active
            iQSettings.Settings.TeamActive.Clear();
            foreach (string name in iQSettings.Settings.TeamNames)
            {
                iQSettings.Settings.TeamActive.Add("True");
            }
            // delete any rows that the user dropped
            for (int irow = iQSettings.Settings.TeamNames.Count - 1; irow > gridNamedTeams.Rows.Count - 2; irow--)
            {
                iQSettings.Settings.RemoveTeam(iQSettings.Settings.TeamNames[irow]);
            }
        }
    }
}

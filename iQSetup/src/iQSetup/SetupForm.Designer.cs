namespace iQSetup
{
    partial class SetupForm
    {
        /// <summary>
        /// Creates the controls of the form on their tab pages and wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageTeamsBuzz = new System.Windows.Forms.TabPage();
            this.tabPageSound = new System.Windows.Forms.TabPage();
            this.tabPageScreens = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton1600x1200 = new System.Windows.Forms.RadioButton();
            this.radioButton1280x1024 = new System.Windows.Forms.RadioButton();
            this.radioButton800x600 = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBoxTitleTop = new System.Windows.Forms.TextBox();
            this.gridTeams = new SourceGrid.Grid();
            this.buttonRemoveTeam = new System.Windows.Forms.Button();
            this.buttonAddTeam = new System.Windows.Forms.Button();
            this.BuzzerSets = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.AvatarDir = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.SetAvatarDir = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.SlideShowFolder = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.folderBrowserDialog2 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.buttonScoreTheme = new System.Windows.Forms.Button();
            this.ScoreSound = new System.Windows.Forms.TextBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.buttonWelcomeTheme = new System.Windows.Forms.Button();
            this.WelcomeSound = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.WelcomeMusicDialog = new System.Windows.Forms.OpenFileDialog();
            this.ScoreMusicDialog = new System.Windows.Forms.OpenFileDialog();
            this.gridSounds = new SourceGrid.Grid();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.radioIncorrectAnswer = new System.Windows.Forms.RadioButton();
            this.radioCorrectAnswer = new System.Windows.Forms.RadioButton();
            this.radioBuzzer = new System.Windows.Forms.RadioButton();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.LogoFile = new System.Windows.Forms.TextBox();
            this.buttonSelectLogoFile = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTitleBottom = new System.Windows.Forms.TextBox();
            this.buttonNoLogo = new System.Windows.Forms.Button();
            this.buttonDeactivateAll = new System.Windows.Forms.Button();
            this.buttonWebCam = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPageBuzzers = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.radioBuzzerReplyCRS940 = new iQSetup.ManualRadioButton();
            this.radioBuzzerSonyWireless = new iQSetup.ManualRadioButton();
            this.radioBuzzerSonyWired = new iQSetup.ManualRadioButton();
            this.groupBoxCBRS940 = new System.Windows.Forms.GroupBox();
            this.labelKeypadFormat = new System.Windows.Forms.Label();
            this.textBoxKeypadString = new System.Windows.Forms.TextBox();
            this.labelKeypads = new System.Windows.Forms.Label();
            this.buttonTestBuzzers = new System.Windows.Forms.Button();
            this.pictureBoxBuzzerTest = new System.Windows.Forms.PictureBox();
            this.pictureBoxBuzzerSystem = new System.Windows.Forms.PictureBox();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.buttonNoAnimation = new System.Windows.Forms.Button();
            this.buttonSelectAnimation = new System.Windows.Forms.Button();
            this.WelcomeMovie = new System.Windows.Forms.TextBox();
            this.comboBoxChannel = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkDisableBuzzerSounds = new System.Windows.Forms.CheckBox();
            this.checkAnonymous = new System.Windows.Forms.CheckBox();
            this.tabPageNamedReply = new System.Windows.Forms.TabPage();
            this.gridNamedTeams = new SourceGrid.Grid();
            this.labelkeypadstring = new System.Windows.Forms.Label();
            this.labelTheKeypadDef = new System.Windows.Forms.Label();
            this.buttonSaveToPDF = new System.Windows.Forms.Button();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.buttonNoCountdown = new System.Windows.Forms.Button();
            this.buttonCountdownSound = new System.Windows.Forms.Button();
            this.CountDownSound = new System.Windows.Forms.TextBox();
            this.buttonNoFinal = new System.Windows.Forms.Button();
            this.buttonNoWelcome = new System.Windows.Forms.Button();
            this.CountdownSoundDialog = new System.Windows.Forms.OpenFileDialog();
            this.radioButton1920x1080 = new System.Windows.Forms.RadioButton();
            this.radioButton1600x900 = new System.Windows.Forms.RadioButton();
            this.radioButton1365x768 = new System.Windows.Forms.RadioButton();
            this.radioButton1280x720 = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton1920x1200 = new System.Windows.Forms.RadioButton();
            this.radioButton1680x1050 = new System.Windows.Forms.RadioButton();
            this.radioButton1440x900 = new System.Windows.Forms.RadioButton();
            this.radioButton1280x800 = new System.Windows.Forms.RadioButton();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.checkBoxShowKlappertjes = new System.Windows.Forms.CheckBox();
            this.checkBoxShowTopUsingSpace = new System.Windows.Forms.CheckBox();
            this.checkShow321Countdown = new System.Windows.Forms.CheckBox();
            this.checkBoxRotateCarrousel2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBoxNoInfoPanelOnBuzz = new System.Windows.Forms.CheckBox();
            this.checkBoxUseRemote = new System.Windows.Forms.CheckBox();
            this.checkBoxFullscreenSlides = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCorrectAnswer = new System.Windows.Forms.CheckBox();
            this.radioBuzzerGamePort = new iQSetup.ManualRadioButton();
            this.buttonReset = new System.Windows.Forms.Button();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.radioFullscreenExclusive = new System.Windows.Forms.RadioButton();
            this.radioWindowed = new System.Windows.Forms.RadioButton();
            this.radioFullscreenWindowed = new System.Windows.Forms.RadioButton();
            this.groupBoxMonitor = new System.Windows.Forms.GroupBox();
            this.comboBoxMonitor = new System.Windows.Forms.ComboBox();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.comboBoxWifiAvoidance = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonImportReply = new System.Windows.Forms.Button();
            this.groupBoxDeviceSettings = new System.Windows.Forms.GroupBox();
            this.labelDeviceFormat = new System.Windows.Forms.Label();
            this.textBoxDeviceString = new System.Windows.Forms.TextBox();
            this.labelDeviceNumbers = new System.Windows.Forms.Label();
            this.checkBoxRandomize = new System.Windows.Forms.CheckBox();
            this.labelRandomizePercentage = new System.Windows.Forms.Label();
            this.radioBuzzerNone = new iQSetup.ManualRadioButton();
            this.radioBuzzerKeyboard = new iQSetup.ManualRadioButton();
            this.welcomeTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonGenerateNames = new System.Windows.Forms.Button();
            this.namePrefix = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.buttonGroups = new System.Windows.Forms.Button();
            this.groupBoxTeams = new System.Windows.Forms.GroupBox();
            this.GroupboxGroups = new System.Windows.Forms.GroupBox();
            this.gridGroups = new SourceGrid.Grid();
            this.buttonRemoveGroup = new System.Windows.Forms.Button();
            this.buttonAddGroup = new System.Windows.Forms.Button();
            this.checkBoxShowHelp = new System.Windows.Forms.CheckBox();
            this.radioBuzzerRF217 = new iQSetup.ManualRadioButton();
            this.textBoxRandomizePercentage = new System.Windows.Forms.NumericUpDown();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.buttonNoBackgroundMusic = new System.Windows.Forms.Button();
            this.buttonBackgroundMusic = new System.Windows.Forms.Button();
            this.textBoxBackgroundMusic = new System.Windows.Forms.TextBox();
            this.tabPageEndOfQuestion = new System.Windows.Forms.TabPage();
            this.groupBoxEndOfQuestionActions = new System.Windows.Forms.GroupBox();
            this.buttonEndOfQuestionActionDown = new System.Windows.Forms.Button();
            this.buttonEndOfQuestionActionUp = new System.Windows.Forms.Button();
            this.gridEndOfQuestionActions = new SourceGrid.Grid();
            this.buttonActionDown = new System.Windows.Forms.Button();
            this.buttonActionUp = new System.Windows.Forms.Button();
            this.checkBoxOverrideEndOfQuestionActions = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableDirector = new System.Windows.Forms.CheckBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.radioButtonFFNoLockout = new System.Windows.Forms.RadioButton();
            this.radioButtonFFLockout = new System.Windows.Forms.RadioButton();
            this.radioButtonVoteAcceptAllAndAvarage = new System.Windows.Forms.RadioButton();
            this.radioButtonVoteAcceptAllAndSum = new System.Windows.Forms.RadioButton();
            this.radioButtonVoteFirstOnly = new System.Windows.Forms.RadioButton();
            this.radioBuzzerVirtualKeypads = new iQSetup.ManualRadioButton();
            this.radioBuzzerRF317 = new iQSetup.ManualRadioButton();
            this.checkBoxAutoAdvance = new System.Windows.Forms.CheckBox();
            this.numericUpDownAutoAdvanceDelay = new System.Windows.Forms.NumericUpDown();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.loadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.radioBuzzerRF215 = new iQSetup.ManualRadioButton();
            this.checkBoxAutoRegisterKeypads = new System.Windows.Forms.CheckBox();
            this.labelAutoAdvanceDelay = new System.Windows.Forms.Label();
            this.panelSonyTip = new System.Windows.Forms.Panel();
            this.linkLabelOpenDocumentation = new System.Windows.Forms.LinkLabel();
            this.checkBoxFastestFingerMulti = new System.Windows.Forms.CheckBox();
            this.labelAutoRestartDelay = new System.Windows.Forms.Label();
            this.numericUpDownAutoRestartDelay = new System.Windows.Forms.NumericUpDown();
            this.checkBoxAutoRestart = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCorrectAnswerInResponseChart = new System.Windows.Forms.CheckBox();
            this.superTooltip = new DevComponents.DotNetBar.SuperTooltip();
            this.checkBoxKeepTimerRunning = new System.Windows.Forms.CheckBox();
            this.radioButton1360x768 = new System.Windows.Forms.RadioButton();
            this.radioButton1280x960 = new System.Windows.Forms.RadioButton();
            this.radioButton1600x1024 = new System.Windows.Forms.RadioButton();
            this.radioButton1024x768 = new System.Windows.Forms.RadioButton();

            this.SuspendLayout();

            // Form: the tabs above, the configuration files and the Save/Close buttons below.
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Text = "Quiz Setup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Size = new System.Drawing.Size(1000, 720);
            this.splitContainer1.SplitterDistance = 590;
            this.Controls.Add(this.splitContainer1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Size = new System.Drawing.Size(1000, 126);
            this.splitContainer2.SplitterDistance = 520;
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.listViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.MultiSelect = false;
            this.listViewFiles.HideSelection = false;
            this.listViewFiles.ContextMenuStrip = this.contextMenuStrip1;
            this.columnHeader1.Text = "Configurations";
            this.columnHeader1.Width = 480;
            this.listViewFiles.Columns.Add(this.columnHeader1);
            this.splitContainer2.Panel1.Controls.Add(this.listViewFiles);
            this.loadToolStripMenuItem.Text = "Load";
            this.activateToolStripMenuItem.Text = "Activate";
            this.deleteToolStripMenuItem.Text = "Delete";
            this.renameToolStripMenuItem.Text = "Rename...";
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.loadToolStripMenuItem, this.activateToolStripMenuItem, this.deleteToolStripMenuItem, this.renameToolStripMenuItem });
            System.Windows.Forms.Control bottom = this.splitContainer2.Panel2;
            Place(this.buttonSave, bottom, "Save", 10, 10, 105, 30);
            Place(this.buttonSaveAs, bottom, "Save as...", 120, 10, 105, 30);
            Place(this.buttonCancel, bottom, "Cancel", 230, 10, 105, 30);
            Place(this.buttonReset, bottom, "Reset", 340, 10, 105, 30);
            Place(this.linkLabelOpenDocumentation, bottom, "User manual", 12, 55, 200, 20);

            // Tab pages in the order the buzzer handlers put them back.
            this.tabPageBuzzers.Text = "Buzzer system";
            this.tabPageTeamsBuzz.Text = "Teams";
            this.tabPageNamedReply.Text = "Keypads";
            this.tabPageSound.Text = "Sounds";
            this.tabPageScreens.Text = "Screen";
            this.tabPageAdvanced.Text = "Advanced";
            this.tabPageEndOfQuestion.Text = "End of question";
            this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] { this.tabPageBuzzers, this.tabPageTeamsBuzz, this.tabPageNamedReply, this.tabPageSound, this.tabPageScreens, this.tabPageAdvanced, this.tabPageEndOfQuestion });

            // Buzzer system. The radio buttons do not check themselves (ManualRadioButton):
            // handleRadioClick does, so that a No to its warning keeps the previous system. The device picture slides
            // beside them from the RF217 row (slot 0) to the None row (slot 11).
            Place(this.groupBox5, this.tabPageBuzzers, "Buzzer system", 10, 10, 460, 520);
            System.Windows.Forms.RadioButton[] buzzerRadios = { this.radioBuzzerRF217, this.radioBuzzerRF215, this.radioBuzzerRF317, this.radioBuzzerReplyCRS940, this.radioBuzzerSonyWireless, this.radioBuzzerSonyWired, this.radioBuzzerGamePort, null, null, this.radioBuzzerVirtualKeypads, this.radioBuzzerKeyboard, this.radioBuzzerNone };
            string[] buzzerTexts = { "RF217 keypads", "RF215 keypads", "RF317 keypads", "Reply CRS940 keypads", "Sony Buzz! wireless", "Sony Buzz! wired", "Game port buzzers", null, null, "Virtual keypads", "Keyboard", "No buzzers" };
            for (int slot = 0; slot < buzzerRadios.Length; slot++)
            {
                if (buzzerRadios[slot] != null)
                {
                    Place(buzzerRadios[slot], this.groupBox5, buzzerTexts[slot], 15, 25 + 40 * slot, 250, 30);
                }
            }
            this.pictureBoxBuzzerSystem.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            Place(this.pictureBoxBuzzerSystem, this.groupBox5, "", 290, 25, 150, 60);
            Place(this.buttonTestBuzzers, this.tabPageBuzzers, "Test buzzers", 490, 20, 150, 30);
            Place(this.pictureBoxBuzzerTest, this.tabPageBuzzers, "", 650, 18, 34, 34);
            Place(this.panelSonyTip, this.tabPageBuzzers, "", 490, 60, 480, 60);
            this.panelSonyTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Place(new System.Windows.Forms.Label(), this.panelSonyTip, "No buzzers found. Plug the buzzers in, wait until they are found and test again.", 5, 5, 465, 45);
            Place(this.groupBoxCBRS940, this.tabPageBuzzers, "Reply CRS940", 490, 130, 480, 120);
            Place(this.labelKeypads, this.groupBoxCBRS940, "Keypads", 10, 25, 80, 20);
            Place(this.textBoxKeypadString, this.groupBoxCBRS940, "", 95, 22, 250, 20);
            Place(this.labelKeypadFormat, this.groupBoxCBRS940, "For example 1-50 or 1,3,5-10", 95, 48, 370, 20);
            Place(this.label3, this.groupBoxCBRS940, "Channel", 10, 80, 80, 20);
            Place(this.comboBoxChannel, this.groupBoxCBRS940, "", 95, 77, 80, 21);
            this.comboBoxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            for (int channel = 1; channel <= 16; channel++)
            {
                this.comboBoxChannel.Items.Add(channel.ToString());
            }
            Place(this.groupBoxDeviceSettings, this.tabPageBuzzers, "Keypads", 490, 130, 480, 120);
            Place(this.labelDeviceNumbers, this.groupBoxDeviceSettings, "Keypads", 10, 25, 80, 20);
            Place(this.textBoxDeviceString, this.groupBoxDeviceSettings, "", 95, 22, 250, 20);
            Place(this.labelDeviceFormat, this.groupBoxDeviceSettings, "", 95, 48, 370, 20);
            Place(this.label7, this.tabPageBuzzers, "Wi-Fi avoidance", 490, 270, 120, 20);
            Place(this.comboBoxWifiAvoidance, this.tabPageBuzzers, "", 615, 267, 150, 21);
            this.comboBoxWifiAvoidance.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxWifiAvoidance.Items.AddRange(System.Enum.GetNames(typeof(iQSettings.WifiAvoidanceEnum)));
            Place(this.checkBoxUseRemote, this.tabPageBuzzers, "Use the quiz master remote", 490, 300, 400, 24);
            Place(this.checkBoxAutoRegisterKeypads, this.tabPageBuzzers, "Register keypads automatically", 490, 330, 400, 24);

            // Teams of the Sony buzzers.
            Place(this.buttonAddTeam, this.tabPageTeamsBuzz, "Add team", 10, 10, 110, 28);
            Place(this.buttonRemoveTeam, this.tabPageTeamsBuzz, "Remove team", 125, 10, 110, 28);
            Place(this.buttonDeactivateAll, this.tabPageTeamsBuzz, "Deactivate all", 240, 10, 130, 28);
            Place(this.buttonWebCam, this.tabPageTeamsBuzz, "Webcam avatar...", 375, 10, 130, 28);
            Place(this.pictureBox1, this.tabPageTeamsBuzz, "", 930, 6, 40, 36);
            Place(this.gridTeams, this.tabPageTeamsBuzz, "", 10, 48, 960, 360);
            Place(this.checkAnonymous, this.tabPageTeamsBuzz, "Anonymous teams", 10, 420, 300, 24);
            Place(this.label17, this.tabPageTeamsBuzz, "Avatar folder", 10, 455, 90, 20);
            Place(this.AvatarDir, this.tabPageTeamsBuzz, "", 105, 452, 600, 20);
            this.AvatarDir.ReadOnly = true;
            Place(this.SetAvatarDir, this.tabPageTeamsBuzz, "Browse...", 710, 450, 90, 25);
            Place(this.BuzzerSets, this.tabPageTeamsBuzz, "Buzzer sets needed:", 10, 490, 300, 20);

            // Named keypads; the groups slide in over them (buttonGroups).
            Place(this.labelkeypadstring, this.tabPageNamedReply, "Keypads:", 10, 12, 70, 20);
            Place(this.labelTheKeypadDef, this.tabPageNamedReply, "", 80, 12, 400, 20);
            Place(this.label8, this.tabPageNamedReply, "Name prefix", 10, 42, 80, 20);
            Place(this.namePrefix, this.tabPageNamedReply, "", 95, 40, 150, 20);
            Place(this.buttonGenerateNames, this.tabPageNamedReply, "Generate names", 250, 38, 120, 25);
            this.buttonGenerateNames.Enabled = false;
            Place(this.buttonImportReply, this.tabPageNamedReply, "Import names...", 375, 38, 120, 25);
            Place(this.buttonSaveToPDF, this.tabPageNamedReply, "Save as PDF...", 500, 38, 120, 25);
            Place(this.buttonGroups, this.tabPageNamedReply, "Groups", 625, 38, 120, 25);
            Place(this.groupBoxTeams, this.tabPageNamedReply, "Teams", GROUP_BOX_LEFT, 72, 960, 450);
            Place(this.gridNamedTeams, this.groupBoxTeams, "", 10, 20, 940, 420);
            Place(this.GroupboxGroups, this.tabPageNamedReply, "Groups", -960, 72, 960, 450);
            Place(this.buttonAddGroup, this.GroupboxGroups, "Add group", 10, 20, 110, 25);
            Place(this.buttonRemoveGroup, this.GroupboxGroups, "Remove group", 125, 20, 110, 25);
            Place(this.gridGroups, this.GroupboxGroups, "", 10, 50, 500, 390);
            Place(this.groupBox14, this.GroupboxGroups, "Grouped keypads", 520, 20, 430, 260);
            Place(this.groupBox15, this.groupBox14, "Voting", 10, 20, 410, 110);
            Place(this.radioButtonVoteFirstOnly, this.groupBox15, "Accept the first vote only", 10, 20, 390, 24);
            Place(this.radioButtonVoteAcceptAllAndSum, this.groupBox15, "Accept all votes and add them up", 10, 47, 390, 24);
            Place(this.radioButtonVoteAcceptAllAndAvarage, this.groupBox15, "Accept all votes and take the average", 10, 74, 390, 24);
            Place(this.groupBox16, this.groupBox14, "Fastest finger", 10, 140, 410, 85);
            Place(this.radioButtonFFLockout, this.groupBox16, "Lock out the other keypads of the group", 10, 20, 390, 24);
            Place(this.radioButtonFFNoLockout, this.groupBox16, "No lockout", 10, 47, 390, 24);

            // Sounds.
            Place(this.groupBox2, this.tabPageSound, "Sound effects", 10, 10, 480, 510);
            Place(this.radioBuzzer, this.groupBox2, "Buzzer", 10, 20, 150, 24);
            this.radioBuzzer.Checked = true;
            Place(this.radioCorrectAnswer, this.groupBox2, "Correct answer", 165, 20, 150, 24);
            Place(this.radioIncorrectAnswer, this.groupBox2, "Incorrect answer", 320, 20, 150, 24);
            Place(this.gridSounds, this.groupBox2, "", 10, 50, 460, 380);
            Place(this.buttonPlay, this.groupBox2, "Play", 10, 440, 90, 26);
            Place(this.buttonAdd, this.groupBox2, "Add...", 105, 440, 90, 26);
            Place(this.checkDisableBuzzerSounds, this.groupBox2, "No buzzer sounds", 205, 442, 260, 24);
            SoundBox(this.groupBox7, "Welcome music", 10, this.WelcomeSound, this.buttonWelcomeTheme, this.buttonNoWelcome);
            SoundBox(this.groupBox8, "End score music", 80, this.ScoreSound, this.buttonScoreTheme, this.buttonNoFinal);
            SoundBox(this.groupBox13, "Countdown", 150, this.CountDownSound, this.buttonCountdownSound, this.buttonNoCountdown);
            SoundBox(this.groupBox12, "Background music", 220, this.textBoxBackgroundMusic, this.buttonBackgroundMusic, this.buttonNoBackgroundMusic);
            this.tabPageSound.Controls.AddRange(new System.Windows.Forms.Control[] { this.groupBox7, this.groupBox8, this.groupBox13, this.groupBox12 });
            // Controls no code uses.
            Place(this.groupBox3, this.tabPageSound, "", 500, 290, 480, 80);
            this.groupBox3.Visible = false;
            Place(this.textBox1, this.groupBox3, "", 10, 20, 300, 20);
            Place(this.button2, this.groupBox3, "", 315, 18, 75, 25);
            Place(this.textBox2, this.groupBox3, "", 10, 50, 300, 20);
            Place(this.button3, this.groupBox3, "", 315, 48, 75, 25);

            // Screen.
            Place(this.groupBox1, this.tabPageScreens, "Resolution", 10, 10, 480, 210);
            Place(this.label4, this.groupBox1, "4:3 and 5:4", 10, 20, 140, 20);
            Place(this.label5, this.groupBox1, "16:9", 160, 20, 140, 20);
            Place(this.label6, this.groupBox1, "16:10", 310, 20, 140, 20);
            System.Windows.Forms.RadioButton[] resolutions = { this.radioButton800x600, this.radioButton1024x768, this.radioButton1280x960, this.radioButton1280x1024, this.radioButton1600x1200,
                this.radioButton1280x720, this.radioButton1360x768, this.radioButton1365x768, this.radioButton1600x900, this.radioButton1920x1080,
                this.radioButton1280x800, this.radioButton1440x900, this.radioButton1600x1024, this.radioButton1680x1050, this.radioButton1920x1200 };
            string[] resolutionTexts = { "800 x 600", "1024 x 768", "1280 x 960", "1280 x 1024", "1600 x 1200", "1280 x 720", "1360 x 768", "1365 x 768", "1600 x 900", "1920 x 1080", "1280 x 800", "1440 x 900", "1600 x 1024", "1680 x 1050", "1920 x 1200" };
            for (int i = 0; i < resolutions.Length; i++)
            {
                Place(resolutions[i], this.groupBox1, resolutionTexts[i], 10 + 150 * (i / 5), 45 + 30 * (i % 5), 140, 24);
            }
            Place(this.groupBox10, this.tabPageScreens, "Window mode", 10, 230, 480, 120);
            Place(this.radioFullscreenExclusive, this.groupBox10, "Full screen (exclusive)", 10, 20, 300, 24);
            Place(this.radioFullscreenWindowed, this.groupBox10, "Full screen (windowed)", 10, 50, 300, 24);
            Place(this.radioWindowed, this.groupBox10, "Window", 10, 80, 300, 24);
            Place(this.groupBoxMonitor, this.tabPageScreens, "Monitor", 10, 360, 480, 60);
            this.groupBoxMonitor.Visible = false;
            Place(this.comboBoxMonitor, this.groupBoxMonitor, "", 10, 25, 300, 21);
            this.comboBoxMonitor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            Place(this.groupBox4, this.tabPageScreens, "Titles", 500, 10, 480, 90);
            Place(this.label1, this.groupBox4, "Top", 10, 25, 60, 20);
            Place(this.textBoxTitleTop, this.groupBox4, "", 75, 22, 395, 20);
            Place(this.label2, this.groupBox4, "Bottom", 10, 55, 60, 20);
            Place(this.textBoxTitleBottom, this.groupBox4, "", 75, 52, 395, 20);
            SoundBox(this.groupBox9, "Logo", 110, this.LogoFile, this.buttonSelectLogoFile, this.buttonNoLogo);
            SoundBox(this.groupBox11, "Welcome movie", 250, this.WelcomeMovie, this.buttonSelectAnimation, this.buttonNoAnimation);
            Place(this.groupBox6, this.tabPageScreens, "Slide show folder", 500, 180, 480, 60);
            Place(this.SlideShowFolder, this.groupBox6, "", 10, 25, 380, 20);
            this.SlideShowFolder.ReadOnly = true;
            Place(this.button1, this.groupBox6, "Browse...", 395, 22, 75, 25);
            this.tabPageScreens.Controls.AddRange(new System.Windows.Forms.Control[] { this.groupBox9, this.groupBox11 });

            // Advanced.
            System.Windows.Forms.CheckBox[] options = { this.checkBoxShowKlappertjes, this.checkBoxShowTopUsingSpace, this.checkShow321Countdown, this.checkBoxRotateCarrousel2,
                this.checkBoxNoInfoPanelOnBuzz, this.checkBoxFullscreenSlides, this.checkBoxShowCorrectAnswer, this.checkBoxShowCorrectAnswerInResponseChart,
                this.checkBoxKeepTimerRunning, this.checkBoxShowHelp, this.checkBoxEnableDirector, this.checkBoxFastestFingerMulti };
            string[] optionTexts = { "Show the clappers", "Show the top three with the space bar", "Show the 3-2-1 countdown", "Turn the team carrousel automatically",
                "No info panel when a team buzzes", "Full-screen slides", "Show the correct answer", "Show the correct answer in the response chart",
                "Keep the timer running", "Show the quiz master help", "Director window", "Fastest finger with more winners" };
            for (int i = 0; i < options.Length; i++)
            {
                Place(options[i], this.tabPageAdvanced, optionTexts[i], 10, 10 + 30 * i, 460, 24);
            }
            Place(this.checkBoxRandomize, this.tabPageAdvanced, "Random questions", 500, 10, 300, 24);
            Place(this.labelRandomizePercentage, this.tabPageAdvanced, "Percentage", 520, 40, 120, 20);
            Place(this.textBoxRandomizePercentage, this.tabPageAdvanced, "", 650, 38, 70, 20);
            this.textBoxRandomizePercentage.Minimum = 1;
            this.textBoxRandomizePercentage.Maximum = 100;
            this.textBoxRandomizePercentage.Value = 100;
            Place(this.checkBoxAutoAdvance, this.tabPageAdvanced, "Go to the next question automatically", 500, 80, 400, 24);
            Place(this.labelAutoAdvanceDelay, this.tabPageAdvanced, "Delay (seconds)", 520, 110, 120, 20);
            Place(this.numericUpDownAutoAdvanceDelay, this.tabPageAdvanced, "", 650, 108, 70, 20);
            this.numericUpDownAutoAdvanceDelay.Maximum = 3600;
            Place(this.checkBoxAutoRestart, this.tabPageAdvanced, "Start the quiz again automatically", 500, 150, 400, 24);
            Place(this.labelAutoRestartDelay, this.tabPageAdvanced, "Delay (seconds)", 520, 180, 120, 20);
            Place(this.numericUpDownAutoRestartDelay, this.tabPageAdvanced, "", 650, 178, 70, 20);
            this.numericUpDownAutoRestartDelay.Maximum = 3600;
            // Controls no code uses.
            System.Windows.Forms.CheckBox[] unused = { this.checkBox1, this.checkBox2, this.checkBox3, this.checkBox4 };
            for (int i = 0; i < unused.Length; i++)
            {
                Place(unused[i], this.tabPageAdvanced, "", 500, 220 + 30 * i, 300, 24);
                unused[i].Visible = false;
            }

            // End-of-question actions.
            Place(this.checkBoxOverrideEndOfQuestionActions, this.tabPageEndOfQuestion, "Use these actions instead of those of the quiz", 10, 10, 500, 24);
            Place(this.groupBoxEndOfQuestionActions, this.tabPageEndOfQuestion, "End-of-question actions", 10, 40, 600, 300);
            Place(this.gridEndOfQuestionActions, this.groupBoxEndOfQuestionActions, "", 10, 20, 480, 270);
            Place(this.buttonEndOfQuestionActionUp, this.groupBoxEndOfQuestionActions, "Up", 500, 20, 90, 26);
            Place(this.buttonEndOfQuestionActionDown, this.groupBoxEndOfQuestionActions, "Down", 500, 52, 90, 26);
            Place(this.buttonActionUp, this.groupBoxEndOfQuestionActions, "Up", 500, 84, 90, 26);
            Place(this.buttonActionDown, this.groupBoxEndOfQuestionActions, "Down", 500, 116, 90, 26);
            this.buttonActionUp.Visible = false;
            this.buttonActionDown.Visible = false;

            // Handlers.
            this.Load += new System.EventHandler(this.SetupForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SetupForm_FormClosing);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SetupForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.SetupForm_DragEnter);
            this.tabControl1.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tabControl1_KeyPress);
            this.tabPageNamedReply.Click += new System.EventHandler(this.tabPageNamedReply_Click);
            this.listViewFiles.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewFiles_MouseDoubleClick);
            this.listViewFiles.SelectedIndexChanged += new System.EventHandler(this.listViewFiles_SelectedIndexChanged);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.loadToolStripMenuItem.Click += new System.EventHandler(this.loadToolStripMenuItem_Click);
            this.activateToolStripMenuItem.Click += new System.EventHandler(this.activateToolStripMenuItem_Click);
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            this.linkLabelOpenDocumentation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOpenDocumentation_LinkClicked);

            this.radioBuzzerRF217.Click += new System.EventHandler(this.radioBuzzerRF217_Click);
            this.radioBuzzerRF217.CheckedChanged += new System.EventHandler(this.radioBuzzerRF217_CheckedChanged);
            this.radioBuzzerRF215.Click += new System.EventHandler(this.radioBuzzerRF215_Click);
            this.radioBuzzerRF215.CheckedChanged += new System.EventHandler(this.radioBuzzerRF215_CheckedChanged);
            this.radioBuzzerRF317.Click += new System.EventHandler(this.radioBuzzerRF317_Click);
            this.radioBuzzerRF317.CheckedChanged += new System.EventHandler(this.radioBuzzerRF317_CheckedChanged);
            this.radioBuzzerReplyCRS940.Click += new System.EventHandler(this.radioBuzzerReplyCRS940_Click);
            this.radioBuzzerReplyCRS940.CheckedChanged += new System.EventHandler(this.radioBuzzerReplyCRS940_CheckedChanged);
            this.radioBuzzerReplyCRS940.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerReplyCRS940_MouseClick);
            this.radioBuzzerSonyWireless.Click += new System.EventHandler(this.radioBuzzerSonyWireless_Click);
            this.radioBuzzerSonyWireless.CheckedChanged += new System.EventHandler(this.radioBuzzerSonyWireless_CheckedChanged);
            this.radioBuzzerSonyWireless.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerSonyWireless_MouseClick);
            this.radioBuzzerSonyWired.Click += new System.EventHandler(this.radioBuzzerSonyWired_Click);
            this.radioBuzzerSonyWired.CheckedChanged += new System.EventHandler(this.radioBuzzerSonyWired_CheckedChanged);
            this.radioBuzzerSonyWired.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerSonyWired_MouseClick);
            this.radioBuzzerGamePort.Click += new System.EventHandler(this.radioBuzzerGamePort_Click);
            this.radioBuzzerGamePort.CheckedChanged += new System.EventHandler(this.radioBuzzerGamePort_CheckedChanged);
            this.radioBuzzerGamePort.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerGamePort_MouseClick);
            this.radioBuzzerVirtualKeypads.Click += new System.EventHandler(this.radioBuzzerVirtualKeypads_Click);
            this.radioBuzzerVirtualKeypads.CheckedChanged += new System.EventHandler(this.radioBuzzerVirtualKeypads_CheckedChanged);
            this.radioBuzzerKeyboard.Click += new System.EventHandler(this.radioBuzzerKeyboard_Click);
            this.radioBuzzerKeyboard.CheckedChanged += new System.EventHandler(this.radioBuzzerKeyboard_CheckedChanged);
            this.radioBuzzerKeyboard.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerKeyboard_MouseClick);
            this.radioBuzzerNone.Click += new System.EventHandler(this.radioBuzzerNone_Click);
            this.radioBuzzerNone.CheckedChanged += new System.EventHandler(this.radioBuzzerNone_CheckedChanged);
            this.radioBuzzerNone.MouseClick += new System.Windows.Forms.MouseEventHandler(this.radioBuzzerNone_MouseClick);
            this.buttonTestBuzzers.Click += new System.EventHandler(this.buttonTestBuzzers_Click);
            this.textBoxKeypadString.TextChanged += new System.EventHandler(this.textBoxKeypadString_TextChanged);
            this.textBoxKeypadString.Leave += new System.EventHandler(this.textBoxKeypadString_Leave);
            this.textBoxKeypadString.Validated += new System.EventHandler(this.textBoxKeypadString_Validated);
            this.textBoxKeypadString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxKeypadString_KeyDown);
            this.textBoxDeviceString.TextChanged += new System.EventHandler(this.textBoxDeviceString_TextChanged);
            this.textBoxDeviceString.Leave += new System.EventHandler(this.textBoxDeviceString_Leave);
            this.textBoxDeviceString.Validated += new System.EventHandler(this.textBoxDeviceString_Validated);
            this.textBoxDeviceString.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxDeviceString_KeyDown);
            this.comboBoxChannel.SelectedValueChanged += new System.EventHandler(this.comboBoxChannel_SelectedValueChanged);
            this.checkBoxUseRemote.CheckedChanged += new System.EventHandler(this.checkBoxUseRemote_CheckedChanged);

            this.buttonAddTeam.Click += new System.EventHandler(this.buttonAddTeam_Click);
            this.buttonRemoveTeam.Click += new System.EventHandler(this.buttonRemoveTeam_Click);
            this.buttonDeactivateAll.Click += new System.EventHandler(this.buttonDeactivateAll_Click);
            this.buttonWebCam.Click += new System.EventHandler(this.buttonWebCam_Click);
            this.gridTeams.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.gridTeams_PreviewKeyDown);
            this.checkAnonymous.CheckedChanged += new System.EventHandler(this.checkAnonymous_CheckedChanged);
            this.SetAvatarDir.Click += new System.EventHandler(this.SetAvatarDir_Click);

            this.namePrefix.TextChanged += new System.EventHandler(this.namePrefix_TextChanged);
            this.buttonGenerateNames.Click += new System.EventHandler(this.buttonGenerateNames_Click);
            this.buttonImportReply.Click += new System.EventHandler(this.buttonImportReply_Click);
            this.buttonSaveToPDF.Click += new System.EventHandler(this.buttonSaveAsPDF_Click);
            this.buttonGroups.Click += new System.EventHandler(this.buttonGroups_Click);
            this.GroupboxGroups.Enter += new System.EventHandler(this.GroupboxGroups_Enter);
            this.buttonAddGroup.Click += new System.EventHandler(this.buttonAddGroup_Click);
            this.buttonRemoveGroup.Click += new System.EventHandler(this.buttonRemoveGroup_Click);
            this.radioButtonVoteFirstOnly.CheckedChanged += new System.EventHandler(this.radioButtonVoteFirstOnly_CheckedChanged);
            this.radioButtonVoteAcceptAllAndSum.CheckedChanged += new System.EventHandler(this.radioButtonVoteAcceptAllAndSum_CheckedChanged);
            this.radioButtonVoteAcceptAllAndAvarage.CheckedChanged += new System.EventHandler(this.radioButtonVoteAcceptAllAndAvarage_CheckedChanged);
            this.radioButtonFFLockout.CheckedChanged += new System.EventHandler(this.radioButtonFFLockout_CheckedChanged);
            this.radioButtonFFNoLockout.CheckedChanged += new System.EventHandler(this.radioButtonFFNoLockout_CheckedChanged);

            this.radioBuzzer.CheckedChanged += new System.EventHandler(this.radioBuzzer_CheckedChanged);
            this.radioCorrectAnswer.CheckedChanged += new System.EventHandler(this.radioCorrectAnswer_CheckedChanged);
            this.radioIncorrectAnswer.CheckedChanged += new System.EventHandler(this.radioIncorrectAnswer_CheckedChanged);
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            this.checkDisableBuzzerSounds.CheckedChanged += new System.EventHandler(this.checkDisableBuzzerSounds_CheckedChanged);
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged_1);
            this.buttonWelcomeTheme.Click += new System.EventHandler(this.buttonWelcomeTheme_Click);
            this.buttonNoWelcome.Click += new System.EventHandler(this.buttonNoWelcome_Click);
            this.buttonScoreTheme.Click += new System.EventHandler(this.buttonScoreTheme_Click);
            this.buttonNoFinal.Click += new System.EventHandler(this.buttonNoFinal_Click);
            this.buttonCountdownSound.Click += new System.EventHandler(this.buttonCountdownSound_Click);
            this.buttonNoCountdown.Click += new System.EventHandler(this.buttonNoCountdown_Click);
            this.buttonBackgroundMusic.Click += new System.EventHandler(this.buttonBackgroundMusic_Click);
            this.buttonNoBackgroundMusic.Click += new System.EventHandler(this.buttonNoBackgroundMusic_Click);

            this.radioButton800x600.CheckedChanged += new System.EventHandler(this.radioButton800x600_CheckedChanged);
            this.radioButton1024x768.CheckedChanged += new System.EventHandler(this.radioButton1024x768_CheckedChanged);
            this.radioButton1280x1024.CheckedChanged += new System.EventHandler(this.radioButton1280x1024_CheckedChanged);
            this.radioButton1600x1200.CheckedChanged += new System.EventHandler(this.radioButton1600x1200_CheckedChanged);
            this.radioFullscreenExclusive.CheckedChanged += new System.EventHandler(this.radioFullscreenExclusive_CheckedChanged);
            this.radioFullscreenWindowed.CheckedChanged += new System.EventHandler(this.radioFullscreenWindowed_CheckedChanged);
            this.radioWindowed.CheckedChanged += new System.EventHandler(this.radioWindowed_CheckedChanged);
            this.comboBoxMonitor.SelectedIndexChanged += new System.EventHandler(this.comboBoxMonitor_SelectedIndexChanged);
            this.textBoxTitleTop.TextChanged += new System.EventHandler(this.textBoxTitleTop_TextChanged);
            this.textBoxTitleBottom.TextChanged += new System.EventHandler(this.textBoxTitleBottom_TextChanged);
            this.buttonSelectLogoFile.Click += new System.EventHandler(this.buttonSelectLogoFile_Click);
            this.buttonNoLogo.Click += new System.EventHandler(this.buttonNoLogo_Click);
            this.buttonSelectAnimation.Click += new System.EventHandler(this.buttonSelectAnimation_Click);
            this.buttonNoAnimation.Click += new System.EventHandler(this.buttonNoAnimation_Click);
            this.button1.Click += new System.EventHandler(this.button1_Click);

            this.checkBoxShowKlappertjes.CheckedChanged += new System.EventHandler(this.checkBoxShowKlappertjes_CheckedChanged);
            this.checkBoxShowTopUsingSpace.CheckedChanged += new System.EventHandler(this.checkBoxShowTopUsingSpace_CheckedChanged);
            this.checkShow321Countdown.CheckedChanged += new System.EventHandler(this.checkShow321Countdown_CheckedChanged);
            this.checkBoxRotateCarrousel2.CheckedChanged += new System.EventHandler(this.checkBoxRotateCarrousel2_CheckedChanged);
            this.checkBoxNoInfoPanelOnBuzz.CheckedChanged += new System.EventHandler(this.checkBoxNoInfoPanelOnBuzz_CheckedChanged);
            this.checkBoxFullscreenSlides.CheckedChanged += new System.EventHandler(this.checkBoxFullscreenSlides_CheckedChanged);
            this.checkBoxShowCorrectAnswer.CheckedChanged += new System.EventHandler(this.checkBoxShowCorrectAnswer_CheckedChanged);
            this.checkBoxShowCorrectAnswerInResponseChart.CheckedChanged += new System.EventHandler(this.checkBoxShowCorrectAnswerInResponseChart_CheckedChanged);
            this.checkBoxKeepTimerRunning.CheckedChanged += new System.EventHandler(this.checkBoxKeepTimerRunning_CheckedChanged);
            this.checkBoxShowHelp.CheckedChanged += new System.EventHandler(this.checkBoxShowHelp_CheckedChanged);
            this.checkBoxEnableDirector.CheckedChanged += new System.EventHandler(this.checkBoxEnableDirector_CheckedChanged);
            this.checkBoxRandomize.CheckedChanged += new System.EventHandler(this.checkBoxRandomize_CheckedChanged);
            this.textBoxRandomizePercentage.TextChanged += new System.EventHandler(this.textBoxRandomizePercentage_TextChanged);
            this.textBoxRandomizePercentage.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxRandomizePercentage_Validating);
            this.checkBoxAutoAdvance.CheckedChanged += new System.EventHandler(this.checkBoxAutoAdvance_CheckedChanged);
            this.checkBoxAutoRestart.CheckedChanged += new System.EventHandler(this.checkBoxAutoRestart_CheckedChanged);

            this.checkBoxOverrideEndOfQuestionActions.CheckedChanged += new System.EventHandler(this.checkBoxOverrideEndOfQuestionActions_CheckedChanged);
            this.buttonEndOfQuestionActionUp.Click += new System.EventHandler(this.buttonActionUp_Click);
            this.buttonEndOfQuestionActionDown.Click += new System.EventHandler(this.buttonEndOfQuestionActionDown_Click);
            this.buttonActionUp.Click += new System.EventHandler(this.buttonActionUp_Click);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets a control's text and bounds and adds it to its parent.
        /// </summary>
        private static void Place(System.Windows.Forms.Control control, System.Windows.Forms.Control parent, string text, int x, int y, int width, int height)
        {
            control.Text = text;
            control.SetBounds(x, y, width, height);
            parent.Controls.Add(control);
        }

        /// <summary>
        /// A group box on the right half of its page holding a file name with Browse and None
        /// buttons. The caller adds the box to its page.
        /// </summary>
        private static void SoundBox(System.Windows.Forms.GroupBox box, string text, int top, System.Windows.Forms.TextBox file, System.Windows.Forms.Button browse, System.Windows.Forms.Button none)
        {
            box.Text = text;
            box.SetBounds(500, top, 480, 60);
            file.ReadOnly = true;
            Place(file, box, "", 10, 25, 300, 20);
            Place(browse, box, "Browse...", 315, 22, 75, 25);
            Place(none, box, "None", 395, 22, 75, 25);
        }
    }
}

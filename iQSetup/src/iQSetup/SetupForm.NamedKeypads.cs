/*
 * Handles the setup form's control events. Nearly every settings control only raises the Dirty
 * flag, which SetupForm_FormClosing and buttonLoad_Click read to offer a save through InternalSave
 * before the form closes or another file is opened. All buzzer radio buttons go through
 * handleRadioClick, which checks the DirtyTeams flag set by key presses in the keypad strings
 * before it lets the selection change. Team names reach column 1 of gridNamedTeams from text or
 * Excel imports or from a name prefix, and the PDF export reads keypad ids from column 0 with
 * names from column 1. Groups flow both ways: LoadGroupsGrid builds gridGroups from
 * iQSettings.Settings.Groups paired with keypad ids, and RefreshGroupsInTeamsGrid writes those
 * groups back into column 2 of the teams grid, so gridGroups must be filled before the refresh
 * runs.
 */
namespace iQSetup
{
    using DevComponents.DotNetBar;
    using IQLib;
    using iQSettings;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using OfficeOpenXml;
    using SourceGrid;
    using SourceGrid.Cells;
    using SourceGrid.Cells.Controllers;
    using SourceGrid.Cells.Editors;
    using System.Collections.Specialized;
    using Transitions;

    public partial class SetupForm : Form
    {
        /// <summary>
        /// Runs only when Dirty is set. Cancel keeps the form open through e.Cancel, Yes saves with
        /// InternalSave and then lets the close go on, and No closes without saving.
        /// </summary>
        private void SetupForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Dirty)
            {
                DialogResult result = MessageBox.Show(string.Format(Resource1.AskSave, _settingsFile), "QuizXpress Setup", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (result == DialogResult.Yes)
                {
                    InternalSave();
				}
            }
        }

        private void comboBoxChannel_SelectedValueChanged(object sender, EventArgs e)
        {
            // Like the other change handlers below, this only raises Dirty and writes nothing to
            // the settings. The flag is what makes closing the form, or loading another file, ask
            // whether to save.
            Dirty = true;
        }

        private void textBoxKeypadString_TextChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void autoShowTopThree_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void textBoxTitleTop_TextChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void textBoxTitleBottom_TextChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxRotateCarrousel_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButton800x600_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButton1024x768_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButton1280x1024_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButton1600x1200_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxShow321_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkDisableBuzzerSounds_CheckedChanged(object sender, EventArgs e)
        {
            // The sound list and the add button follow the inverse of the checkbox. Play is forced
            // off while sounds are disabled; when they are turned back on, its state is left to
            // updateSoundUI rather than simply re-enabled. This handler does not set Dirty.
            gridSounds.Enabled = !checkDisableBuzzerSounds.Checked;
            buttonAdd.Enabled = !checkDisableBuzzerSounds.Checked;
            if (checkDisableBuzzerSounds.Checked)
            {
                buttonPlay.Enabled = false;
            }
            else
            {
                this.updateSoundUI();
            }
        }

        private void checkBox1_CheckedChanged_1(object sender, EventArgs e)
        {
        }

        private void tabPage3_Click(object sender, EventArgs e)
        {
        }

        private void UpdateAnonymous()
        {
            // Reads AnonymousTeams back from the settings and disables every team-editing control
            // when it is true. Setting checkAnonymous.Checked to the value it already has raises
            // no CheckedChanged event in Windows Forms, so calling this from
            // checkAnonymous_CheckedChanged does not loop.
            bool enabled = !iQSettings.Settings.AnonymousTeams;
            gridTeams.Enabled = enabled;
            buttonAddTeam.Enabled = enabled;
            buttonRemoveTeam.Enabled = enabled;
            buttonDeactivateAll.Enabled = enabled;
            buttonWebCam.Enabled = enabled;
            checkAnonymous.Checked = !enabled;
        }

        private void checkAnonymous_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written before UpdateAnonymous runs because that method reads the
            // setting, not the checkbox.
            iQSettings.Settings.AnonymousTeams = checkAnonymous.Checked;
            UpdateAnonymous();
            Dirty = true;
        }

        private void textBoxKeypadString_Leave(object sender, EventArgs e)
        {
            try
            {
                // Passes the typed keypad string to LoadReplyTeams with false when focus leaves
                // the box. Any exception is shown through ReportException instead of escaping the
                // event handler.
                LoadReplyTeams(false, textBoxKeypadString.Text);
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void buttonSaveAsPDF_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "PDF Report (*.pdf)|*.pdf";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    using (new WaitCursor())
                    {
                        Dictionary<string, string> content = new Dictionary<string, string>();
                        // Row 0 of gridNamedTeams is the header, so the loop reads rows 1 to
                        // Rows.Count - 1 through row + 1; with a header and three teams it reads
                        // rows 1, 2 and 3. Column 0 becomes the key and column 1 the text, so a
                        // keypad id that appears twice keeps only the later name.
                        for (int row = 0; row < this.gridNamedTeams.Rows.Count - 1; row++) {
                            content[gridNamedTeams[row + 1, 0].Value.ToString()] = gridNamedTeams[row + 1, 1].Value.ToString();
                        }
                        PdfExport.Export(dlg.FileName, content);
                        // Opening the PDF with its default program is best effort. A failure there
                        // is swallowed so that a written export is not reported as an error.
                        try
                        {
                            Process.Start(dlg.FileName);
                        }
                        catch
                        {
                            // Eat it
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }

        }

        private void buttonNoWelcome_Click(object sender, EventArgs e)
        {
            // Clearing stores an empty string in both the setting and its text box. The three
            // no-tune buttons differ only in which tune they clear.
            iQSettings.Settings.StartTune = "";
            WelcomeSound.Text = "";
            Dirty = true;
        }

        private void buttonNoFinal_Click(object sender, EventArgs e)
        {
            iQSettings.Settings.EndTune = "";
            ScoreSound.Text = "";
            Dirty = true;
        }

        private void buttonNoCountdown_Click(object sender, EventArgs e)
        {
            iQSettings.Settings.CountdownTune = "";
            CountDownSound.Text = "";
            Dirty = true;
        }

        private void buttonCountdownSound_Click(object sender, EventArgs e)
        {
            CountdownSoundDialog.Filter = Resource1.WavAndMp3Sounds;
            // Only a confirmed choice changes the text box, the setting and Dirty. Cancelling the
            // dialog leaves all three as they were.
            if (CountdownSoundDialog.ShowDialog() == DialogResult.OK)
            {
                CountDownSound.Text = CountdownSoundDialog.FileName;
                iQSettings.Settings.CountdownTune = CountDownSound.Text;
                Dirty = true;
            }
        }

        private void checkBoxNoInfoPanelOnBuzz_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }
		
        private void checkBoxRotateCarrousel2_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkShow321Countdown_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxShowTopUsingSpace_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxShowKlappertjes_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            try
            {
                // Only Yes resets; No and Cancel both leave everything untouched. The default
                // settings file is deleted only if it exists, so a missing file is not an error.
                if (MessageBox.Show(Resource1.ConfirmReset, "Quiz Setup", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (File.Exists(iQSettings.Settings.DefaultSettingsFile))
                    {
                        File.Delete(iQSettings.Settings.DefaultSettingsFile);
                    }

                    // Avoid "Do you want to save" dialog
                    Dirty = false; 

                    // The form is hidden before a new process of the same executable starts, and
                    // only then does this instance close.
                    Hide();
                    Process.Start(Application.ExecutablePath);
                    Close();
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void checkBoxUseRemote_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxShowCorrectAnswer_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxShowCorrectAnswerInResponseChart_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxFullscreenSlides_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void checkBoxKeepTimerRunning_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioFullscreenExclusive_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when this button is checked and when it is unchecked.
            // Clearing comboBoxMonitor matters because ShowMonitors refills the list only when it
            // is empty. The director option is disabled and unticked while exclusive fullscreen is
            // selected, and it is re-enabled, still unticked, when another mode is chosen.
            groupBoxMonitor.Visible = false;
            comboBoxMonitor.Items.Clear();
            checkBoxEnableDirector.Enabled = !radioFullscreenExclusive.Checked;
            if (!checkBoxEnableDirector.Enabled)
            {
                checkBoxEnableDirector.Checked = false;
            }
            Dirty = true;
        }

        private void radioFullscreenWindowed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both windowed modes show the monitor choice. If listing the screens throws, the
                // exception is reported and Dirty stays unchanged.
                ShowMonitors();
                Dirty = true;
            }
            catch(Exception ex)
            {
                ReportException(ex);
            }
        }
        private void radioWindowed_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ShowMonitors();
                Dirty = true;
            }
            catch(Exception ex)
            {
                ReportException(ex);
            }
        }

        private void ShowMonitors()
        {
            // Nothing happens on a single-screen system. The list is filled only while it is
            // empty, so repeated mode switches add no duplicate entries until
            // radioFullscreenExclusive_CheckedChanged clears it. A device name such as
            // \\.\DISPLAY2 loses its backslashes and dots and becomes DISPLAY2, and one empty
            // entry is added after the screens.
            if (System.Windows.Forms.Screen.AllScreens.Length > 1)
            {
                if (comboBoxMonitor.Items.Count == 0)
                {
                    groupBoxMonitor.Visible = true;
                    comboBoxMonitor.Items.Clear();
                    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        comboBoxMonitor.Items.Add(screen.DeviceName.Replace("\\", string.Empty).Replace(".", string.Empty));
                    }
                    comboBoxMonitor.Items.Add(string.Empty);
                }
            }
        }

        private void comboBoxMonitor_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private bool HasSettingsFile(string selectedPath)
        {
            // True only for a path that is not null or blank and that holds a file named
            // quizshow.settings, joined with a backslash. A whitespace-only path returns false
            // without touching the disk.
            return (selectedPath != null && selectedPath.Trim().Length > 0 && File.Exists(selectedPath + "\\quizshow.settings"));
        }

        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            ConfigFileNameForm filenameForm = new ConfigFileNameForm(String.Empty);
            if (filenameForm.ShowDialog() == DialogResult.OK)
            {
                string fileName = filenameForm.FileName;
                // The extension is appended unless the name already ends with .settings, so final
                // becomes final.settings and final.settings is kept. The file always goes in
                // QXEnvironment.ConfigFolder.
                if (!fileName.EndsWith(".settings"))
                {
                    fileName += ".settings";
                }
                string folder = QXEnvironment.ConfigFolder;
                string path = Path.Combine(folder, fileName);
                // Both the form's path and the settings object's path are switched before
                // InternalSave runs. The title and the config file list are updated only after the
                // save.
                _settingsFile = path;
                iQSettings.Settings.SettingsFile = path;
                InternalSave();
                Text = _header + _settingsFile;
                LoadConfigFiles();
            }
        }
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Resource1.SettingsFilter;
            dlg.FileName = "quizshow.settings";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The file dialog comes first, so the save question is asked only once a new file
                // has been picked. Cancel abandons the load entirely, No discards pending changes,
                // and Yes saves them to the current file before _settingsFile is replaced.
                if (Dirty)
                {
                    switch (MessageBox.Show(Resource1.SaveSettingFile, Resource1.iQSetup, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Cancel:
                            return;
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            InternalSave();
                            break;
                    }
                }
                _settingsFile = dlg.FileName;
                iQSettings.Settings.SettingsFile = dlg.FileName;
                OpenFile(_settingsFile);
                Text = _header + _settingsFile;
            }
        }

        private void buttonImportReply_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "Excel files (*.xlsx)|*.xlsx|Text files (*.txt)|*.txt";
            try
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    string fileName = openFileDialog1.FileName;
                    // The extension is checked with Contains, so .xlsx goes to the Excel import
                    // and .txt to the text import. Any other extension imports nothing.
                    if (Path.GetExtension(fileName).Contains("xlsx"))
                        ImportFromExcel(fileName);
                    if (Path.GetExtension(fileName).Contains("txt"))
                        ImportFromText(fileName);
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void ImportFromText(string fileName)
        {
            // Line n of the file names the team in grid row n, because row 0 is the header.
            // Reading stops at the end of the file, at the first empty line, or when the grid has
            // no more team rows, so extra lines are ignored. Only column 1 is written; the keypad
            // ids in column 0 stay as they are.
            string[] lines = File.ReadAllLines(fileName);
            int row = 1;
            var added = new List<string>();
            while (true)
            {
                if (row > lines.Length)
                    break;
                var celltext = lines[row - 1];
                if (string.IsNullOrEmpty(celltext))
                    break;
                if (row >= this.gridNamedTeams.RowsCount)
                    break;
                // A name that was already imported is skipped but the row still advances, so the
                // team at that row keeps its old name. Lines A, B, A, C set rows 1, 2 and 4 and
                // leave row 3 as it was.
                if (!added.Contains(celltext))
                {
                    added.Add(celltext);
                    gridNamedTeams[row, 1].Value = celltext;
                    Dirty = true;
                }
                row++;
            }
        }

        private void ImportFromExcel(string fileName)
        {
            StringCollection ids = iQSettings.Settings.GetDeviceIds(this.textBoxKeypadString.Text);
            // .xlsx file
            using (ExcelPackage package = new ExcelPackage(new FileInfo(fileName), true))
            {
                if (package.Workbook.Worksheets.Count > 0)
                {
                    // Reads column A of the worksheet at index 1, with sheet row n going to grid
                    // row n. As in ImportFromText, an empty cell or running out of grid rows stops
                    // the import, and a repeated name leaves its row unchanged while later rows
                    // still advance.
                    ExcelWorksheet sheet = package.Workbook.Worksheets[1];
                    int row = 1;
                    var added = new List<string>();
                    while (true)
                    {
                        if (string.IsNullOrEmpty(sheet.Cells[row, 1].Text) || row >= this.gridNamedTeams.RowsCount)
                            break;
                        var celltext = sheet.Cells[row, 1].Text;
                        if (!added.Contains(celltext))
                        {
                            added.Add(celltext);
                            gridNamedTeams[row, 1].Value = celltext;
                            Dirty = true;
                        }
                        row++;
                    }
                }
            }
        }
		
        private void textBoxDeviceString_TextChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void textBoxDeviceString_Leave(object sender, EventArgs e)
        {
            // Does the same as textBoxKeypadString_Leave but has no try/catch, so an exception
            // from LoadReplyTeams is not passed to ReportException here.
            LoadReplyTeams(false, textBoxDeviceString.Text);
        }

        private void checkBoxRandomize_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
            // The percentage label and box can be used only while randomizing is checked.
            labelRandomizePercentage.Enabled = checkBoxRandomize.Checked;
            textBoxRandomizePercentage.Enabled = checkBoxRandomize.Checked;
        }

        private void textBoxRandomizePercentage_TextChanged(object sender, EventArgs e)
        {
        }

        private void tabControl1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void gridTeams_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Pressing Delete in the teams grid reuses the remove-team button handler, which
                // receives the form as sender and null event args.
                buttonRemoveTeam_Click(this, null);
            }
        }

        private void radioBuzzerReplyCRS940_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerSonyWireless_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerSonyWired_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerGamePort_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerR3_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerWhosFirst_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerKeyboard_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void radioBuzzerNone_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void handleRadioClick(object sender, EventArgs e) {
            // Shared by every buzzer radio Click handler. Clicking the button that is already
            // checked does nothing. Otherwise the loop stops at the first checked RadioButton
            // among the parent's controls and stores it in prev; if none is checked, prev holds
            // whatever the last control cast to.
            welcomeTip.Hide(this);
            HideSonyHelpTip();
            var r = (RadioButton)sender;
            if (!r.Checked)
            {   // Not already checked
                RadioButton prev = null;
                foreach (var c in r.Parent.Controls)
                {
                    prev = c as RadioButton;
                    if (prev != null && prev.Checked)
                        break;
                }
                // Warns only when keypad text was edited (DirtyTeams) and the move is none of
                // these: to Sony wired, from Sony wired to Sony wireless, or from Sony wireless.
                // With DirtyTeams set, R3 to Keyboard warns and Sony wireless to R3 does not. No
                // returns with the old selection. Yes clears DirtyTeams, so later switches pass
                // without a warning until text is typed into the keypad or device box again.
                if (DirtyTeams && r != radioBuzzerSonyWired && !(r == radioBuzzerSonyWireless && prev != null && prev == radioBuzzerSonyWired) && prev != radioBuzzerSonyWireless)
                {   // Warn the user that the change of buzzer system changes the keypad id
                    DialogResult result = MessageBox.Show(Resource1.WarningChangeBuzzerSystem, "QuizXpress Setup", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                    DirtyTeams = false;
                }
                // Sets Checked directly to swap the previous and the clicked buttons, once the
                // warning has been passed or skipped.
                prev.Checked = false;
                r.Checked = true;
            }
        }

        private void radioBuzzerRF215_Click(object sender, EventArgs e) {
            // Each buzzer radio Click handler only forwards to handleRadioClick; the MouseClick
            // handlers above are empty.
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerReplyCRS940_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerSonyWireless_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerSonyWired_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerGamePort_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerR3_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerWhosFirst_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerKeyboard_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }
        private void radioBuzzerNone_Click(object sender, EventArgs e) {
            this.handleRadioClick(sender, e);
        }

        private void textBoxKeypadString_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key press in the keypad or device string box sets DirtyTeams, which makes
            // handleRadioClick warn before most buzzer changes.
            DirtyTeams = true;
        }

        private void textBoxDeviceString_KeyDown(object sender, KeyEventArgs e)
        {
            DirtyTeams = true;
        }

        private void buttonGenerateNames_Click(object sender, EventArgs e)
        {
            // Names rows 1 to Rows.Count - 1 from the prefix and the row number, not from the
            // keypad id in column 0. Prefix Team with three team rows gives Team 1, Team 2 and
            // Team 3 and replaces any names already there.
            for (int i = 1; i < gridNamedTeams.Rows.Count; i++)
            {
                gridNamedTeams[i, 1].Value = namePrefix.Text + " " + i;
            }
        }

        private void namePrefix_TextChanged(object sender, EventArgs e)
        {
            // Generating names needs a non-empty prefix.
            this.buttonGenerateNames.Enabled = this.namePrefix.Text.Length > 0;
        }

        /// <summary>
        /// Reads the keypad ids and groups and update the groups grid.
        /// </summary>
        /// <param name="deviceString">Keypad ids.</param>
        private void LoadGroupsGrid(string deviceString)
        {
            // Resets gridGroups to its header row before rebuilding it. The id at each position in
            // the parsed device string is paired with the Groups entry at the same position, and
            // only positions present in both lists are used. An entry may list several names
            // separated by commas, and the id is added to each. Ids 1, 2, 3 with entries A, "A,B"
            // and an empty entry give A: 1, 2 and B: 2. Int32.Parse throws on an id that is not a
            // number.
            gridGroups.Redim(1, 2);
            StringCollection ids = iQSettings.Settings.GetDeviceIds(deviceString);
            Dictionary<string, List<int>> groups = new Dictionary<string, List<int>>();
            for (int teamIndex = 0; teamIndex < iQSettings.Settings.Groups.Count; teamIndex++)
            {
                if (teamIndex < ids.Count)
                {
                    int index = Int32.Parse(ids[teamIndex]);
                    var groupName = iQSettings.Settings.Groups[teamIndex];
                    string[] titems = groupName.Split(',');
                    foreach (var groupName_ in titems)
                    {
                        if (groups.ContainsKey(groupName_))
                        {
                            groups[groupName_].Add(index);
                        }
                        else
                        {
                            List<int> s = new List<int>();
                            s.Add(index);
                            groups.Add(groupName_, s);
                        }
                    }
                }
            }
            foreach (KeyValuePair<string, List<int>> group in groups)
            {
                String name = group.Key;
                // Empty names, such as one from an empty entry or a trailing comma, get no row.
                // Each kept group adds one row with its name and its ids compressed by
                // MakeKeypadString.
                if (!String.IsNullOrEmpty(name))
                {
                    var value = group.Value;
                    String keypadsString = MakeKeypadString(value);
                    gridGroups.Redim(gridGroups.Rows.Count + 1, 2);
                    int gridRow = gridGroups.Rows.Count - 1;
                    gridGroups[gridRow, 0] = new Cell(name, typeof(String));
                    gridGroups[gridRow, 1] = new Cell(keypadsString, typeof(String));
                    // Gray color displayed
                    if (name == Resource1.GroupOthers)
                    {
                        // The Others group shows gray text in both columns.
                        gridGroups[gridRow, 0].View = new SourceGrid.Cells.Views.Cell();
                        gridGroups[gridRow, 0].View.ForeColor = System.Drawing.SystemColors.GrayText;
                        gridGroups[gridRow, 1].View = new SourceGrid.Cells.Views.Cell();
                        gridGroups[gridRow, 1].View.ForeColor = System.Drawing.SystemColors.GrayText;
                    }
                }
            }
            // Update UI controls based on Groups count
            UpdateGroupedKeypadBehaviorControls();
        }

        /// <summary>
        /// Joins the ids in the order given and writes runs of consecutive numbers as ranges. The
        /// list is not sorted, so only ascending runs become ranges. Traced: [1,2,3] gives 1-3,
        /// [1,2,3,5] gives 1-3,5, [1,3,4,5] gives 1,3-5, a single id gives just that id, and an
        /// empty list gives an empty string. A run of two in the middle closes as a range, so
        /// [1,2,5] gives 1-2,5, but at the end it is written with a comma, so [1,3,4] gives 1,3,4.
        /// </summary>
        string MakeKeypadString(List<int> keypadList)
        {
            var result = string.Empty;
            bool first = true;
            int last = -1;
            bool itemAdded = false;
            int index = -1;
            foreach (int ki in keypadList)
            {
                index++;
                if (first)
                {
                    result += ki;
                    last = ki;
                    first = false;
                    continue;
                }
                // A break in the sequence first closes the open run, if there is one, with -last,
                // then writes the new number after a comma. itemAdded tells whether the current
                // run has more than one member.
                if (ki != last + 1)
                {
                    if (itemAdded)
                    {
                        result += "-";
                        result += last;
                    }
                    result += ",";                    
                    result += ki;
                    itemAdded = false;
                    last = ki;
                    continue;
                }
                // The last id closes its run here because there is no later step to do it. After a
                // run of three or more it is written as -ki; otherwise it follows a comma.
                if (index == keypadList.Count - 1)
                {
                    result += itemAdded ? "-" : ",";
                    result += ki;
                }
                last = ki;
                itemAdded = true;
            }
            return result;
        }

        /// <summary>
        /// Update the groups columns in the teams grid reading keypad ids and groups from UI.
        /// </summary>
        private void RefreshGroupsInTeamsGrid()
        {
            // Refresh column 2 in teams grid
            for (int t = 1; t < gridNamedTeams.Rows.Count; t++)
            {
                // Works in four passes: it clears column 2 of every team row, builds a map from
                // keypad id to group names out of gridGroups, writes those names into rows whose
                // column 0 id belongs to a group, and fills the remaining rows with the Others
                // name. It reads only gridGroups, so that grid must already hold the groups.
                // Existing column 2 cells are replaced with empty cells that have no editor.
                if (gridNamedTeams[t, 2] != null)
                {
                    // Replace with an empty cell without editor
                    Cell iCell = new Cell(string.Empty, typeof(String));
                    iCell.Editor = null;
                    gridNamedTeams[t, 2] = iCell;
                }
            }
            // Set Group column visible only when there are groups
            gridNamedTeams.Columns[2].Visible = (gridGroups.Rows.Count > 1);
            if (gridNamedTeams.Columns[2].Visible)
            {
                // While the group column is shown, the first two columns get 80 and 350 pixels,
                // and column 2 gets the grid width minus those 430.
                gridNamedTeams.Columns[0].Width = 80;
                gridNamedTeams.Columns[1].Width = 350;
                gridNamedTeams.Columns[2].Width = gridNamedTeams.Width - 430;
            }
            // Array of groups associated to the corresponding keypad id
            Dictionary<int, String> teamGroups = new Dictionary<int, String>();
            for (int gr = 1; gr < gridGroups.Rows.Count; gr++)
            {
                String name = gridGroups[gr, 0].DisplayText;
                String keypadString = gridGroups[gr, 1].DisplayText;
                StringCollection ids = iQSettings.Settings.GetDeviceIds(keypadString);
                foreach (var id in ids)
                {
                    // Each id collects the names of every group that lists it, joined by a comma
                    // and a space, so an id in A and B maps to A, B. A real group name replaces an
                    // Others entry that is already stored, but Others arriving after a real name
                    // is appended. Int16.Parse throws on ids that are not numbers or fall outside
                    // the short range.
                    int index = Int16.Parse(id);
                    if (teamGroups.ContainsKey(index))
                    {
                        if (teamGroups[index] == Resource1.GroupOthers)
						{
                            teamGroups[index] = name;
						}
                        else
						{
							teamGroups[index] = teamGroups[index] + ", " + name;
						}
                    }
                    else
                    {
                        teamGroups[index] = name;
                    }
                }
            }
            // Write group assignment in teams grid
            bool groupsAssigned = false;
            if (gridGroups.Rows.Count > 1)
            {
                for (int gr = 1; gr < gridGroups.Rows.Count; gr++)
                {
                    var value = gridGroups[gr, 0].DisplayText;
                    String keypadString = gridGroups[gr, 1].DisplayText;
                    var ids = iQSettings.Settings.GetDeviceIds(keypadString);
                    // Teams assigned to the group
                    for (int t = 1; t < gridNamedTeams.Rows.Count; t++)
                    {
                        if (ids.Count == 0)
                            break;
                        // Column 0 holds the team's keypad id. On a match the cell gets the full
                        // joined text from teamGroups rather than this group's name, so a team in
                        // two groups shows the same text whichever group is visited. The id is
                        // then removed so later rows search fewer ids, and the break right after
                        // Remove ends the enumeration of the changed collection.
                        int c = Int16.Parse(gridNamedTeams[t, 0].Value.ToString());
                        foreach (var o in ids)
                        {
                            if (Int16.Parse(o) == c)
                            {
                                // Add non editable cell with groups
                                Cell iCell = new Cell(teamGroups[Int16.Parse(o)], typeof(String));
                                iCell.Editor = null;
                                gridNamedTeams[t, 2] = iCell;
                                ids.Remove(o);
                                groupsAssigned = true;
                                break;
                            }
                        }
                    }
                }
            }
            // Put cells with group "Others" where there is no group
            if (groupsAssigned)
            {
                // Others is written only if at least one team got a real group. Rows left empty or
                // without a cell then show Others, also without an editor.
                for (int t = 1; t < gridNamedTeams.Rows.Count; t++)
                {
                    if (gridNamedTeams[t, 2] == null || string.IsNullOrEmpty(gridNamedTeams[t, 2].Value as String))
                    {
                        // Add non editable cell with groups
                        Cell iCell = new Cell(Resource1.GroupOthers, typeof(String));
                        iCell.Editor = null;
                        gridNamedTeams[t, 2] = iCell;
                    }
                }
            }
            gridNamedTeams.Refresh();
        }

        private void buttonGroups_Click(object sender, EventArgs e)
        {
            try
            {
				Control visible, hidden;
				// When the teams panel's Left equals GROUP_BOX_LEFT, the teams panel is showing,
				// so the click moves to groups and builds gridGroups from the device string box.
				// Otherwise the click returns to teams and first pushes the group list into column
				// 2 of the teams grid.
				if (groupBoxTeams.Left == GROUP_BOX_LEFT)
				{
                	buttonGroups.Text = Resource1.TeamsSlide;
					visible = groupBoxTeams;
					hidden = GroupboxGroups;
                    _teamOrGroupsVisible = TeamsOrGroupsStatus.GroupsVisible;
                    // Load keypad/groups assignment
                    LoadGroupsGrid(textBoxDeviceString.Text);
				}
				else
				{
		                buttonGroups.Text = Resource1.GroupSlide;
						visible = GroupboxGroups;
						hidden = groupBoxTeams;
                        _teamOrGroupsVisible = TeamsOrGroupsStatus.TeamsVisible;
                        // Refresh groups columns in teams UI grid
                        RefreshGroupsInTeamsGrid();
				}
                // The panel being left, held in visible, goes behind and slides left by its own
                // width. The panel being shown, held in hidden, comes to the front and slides to
                // GROUP_BOX_LEFT in a 1000 ms ease-in-ease-out transition.
                visible.SendToBack();
                hidden.BringToFront();
                Transition t = new Transition(new TransitionType_EaseInEaseOut(1000));
                t.add(visible, "Left", -1 * visible.Width);
                t.add(hidden, "Left", GROUP_BOX_LEFT);
                t.run();
            }
            catch (Exception exception)
            {
                ReportException(exception);
            }
		}

        private void GroupboxGroups_Enter(object sender, EventArgs e)
        {

        }

        private void buttonAddGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // Open dialog to add groups title and teams keypad list
                AddGroupDialog dlg = new AddGroupDialog();
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Add group to UI grid
                    gridGroups.Redim(gridGroups.Rows.Count + 1, 2);
                    gridGroups[gridGroups.Rows.Count - 1, 0] = new Cell(dlg.GroupName, typeof(String));
                    gridGroups[gridGroups.Rows.Count - 1, 1] = new Cell(dlg.KeypadString, typeof(String));
                    // Update UI components
                    UpdateGroupedKeypadBehaviorControls();
                    RefreshGroupsInTeamsGrid();
                    StoreFixedKeypads();
                    // Re-read groups uis so to trim empty spaces and remove the Others group
                    LoadGroupsGrid(iQSettings.Settings.KeypadString);
                    Dirty = true;
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
		}


        private void buttonRemoveGroup_Click(object sender, EventArgs e)
        {
            try
            {
				// There may be more than one selection
				var indices = gridGroups.Selection.GetSelectionRegion().GetRowsIndex();
				// Rows are captured as RowInfo objects before anything is removed, and r.Index is
				// read on each pass instead of the indices gathered up front. The confirmation is
				// asked only when at least one row is selected; with no selection nothing is
				// removed, but the grids are still refreshed.
				RowInfo[] selectedTeams = new RowInfo[indices.Length];
				if (selectedTeams.Length > 0)
                {
	                if (MessageBox.Show(Resource1.WarningRemoveGroup, Resource1.iQSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                 	{
                    	return;
                    }
				}
                for (int i = 0; i < selectedTeams.Length; i++)
                {
                    selectedTeams[i] = gridGroups.Rows[indices[i]];
                }

                int index = 1;
                // Remove selected groups from ini file
                foreach (RowInfo r in selectedTeams)
                {
                    index= r.Index;
                    String groupName = gridGroups[r.Index, 0].DisplayText;
                    String groupsKeypadString = gridGroups[r.Index, 1].DisplayText;
                    // The Others row is never removed here. For every other group, each id in its
                    // keypad string is passed to RemoveGroup minus one, so keypad 3 becomes
                    // position 2, and then the row leaves the grid.
                    if (groupName == Resource1.GroupOthers)
                        continue;
                    // Delete Keypad ids of the group from the string
                    StringCollection ids = iQSettings.Settings.GetDeviceIds(groupsKeypadString);
                    foreach (var id in ids)
                    {
                        var index_ = Int16.Parse(id);
                        iQSettings.Settings.RemoveGroup(index_ - 1, groupName);
                    }
                    // Remove group from the groups list
                    gridGroups.Rows.Remove(r.Index);
                }
                // If has been deleted the only User group, delete automatically the "Others" group
                if (gridGroups.RowsCount == 2)
                {
                    // A RowsCount of 2 means the header plus one row. If that row is Others it is
                    // dropped as well, leaving only the header.
                    String name = gridGroups[1, 0].DisplayText;
                    if (name == Resource1.GroupOthers)
                    {
                        gridGroups.Rows.Remove(1);
                    }
                }
                // Focus moves to the row above the last one removed, for example row 2 after row 3
                // is removed, but only while group rows remain.
                if (gridGroups.RowsCount > 1)
                    gridGroups.Selection.FocusRow(index - 1);
                // Update UI components
                UpdateGroupedKeypadBehaviorControls();
                // Follows the same refresh, store and reload order as buttonAddGroup_Click: the
                // teams grid is refreshed from gridGroups before LoadGroupsGrid rebuilds
                // gridGroups from the settings.
                RefreshGroupsInTeamsGrid();
                StoreFixedKeypads();
                // Re-read groups uis so to trim empty spaces and assign the "Others" group
                LoadGroupsGrid(iQSettings.Settings.KeypadString);
                Dirty = true;
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }        
		}

        // Update UI controls based on Groups count
        private void UpdateGroupedKeypadBehaviorControls()
        {
            // A RowsCount of 1 or less means gridGroups holds only its header. In that case
            // accept-all-and-sum is selected and all five radio buttons below are disabled. With
            // any group rows, all five are enabled and the current choice is kept.
            bool enabled = true;
            if (gridGroups.RowsCount <= 1)
            {
                // Accept all & sum option for one and only group 
                radioButtonVoteAcceptAllAndSum.Checked = true;
                enabled = false;
            }
            radioButtonVoteAcceptAllAndAvarage.Enabled = enabled;
            radioButtonVoteAcceptAllAndSum.Enabled = enabled;
            radioButtonVoteFirstOnly.Enabled = enabled;
            radioButtonFFLockout.Enabled = enabled;
            radioButtonFFNoLockout.Enabled = enabled;
        }
    }
}

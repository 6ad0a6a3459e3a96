/*
 * Event handlers for the setup form's tabs, plus SourceGrid controllers that turn cell edits into
 * changes on the shared iQSettings.Settings object. Most handlers write straight into
 * iQSettings.Settings and set Dirty so the form tracks unsaved changes; the grid controllers do
 * the same through a reference back to the form. The end-of-question actions grid is rebuilt from
 * the settings list by LoadEndOfQuestionActions after every reorder, and grid row N shows list
 * index N-1 because row 0 holds the headers. The Files tab handlers act on the full path stored in
 * the selected list item's Tag and call LoadConfigFiles afterwards to refresh the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;

using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace iQSetup
{
	public partial class SetupForm : Form
	{
		#region Private
		private delegate void DelegateOpenFile(string s);
        private enum TeamsOrGroupsStatus
        {
            Unknown = 0,
            TeamsVisible,
            GroupsVisible
        };
		#endregion

        #region Event Handlers

        #region Connect Tab

        private void textBoxKeypadString_Validated(object sender, EventArgs e)
        {
            // GetDeviceIds parses the entered text; an empty result is treated as invalid input.
            StringCollection ids = iQSettings.Settings.GetDeviceIds(this.textBoxKeypadString.Text);
            if (ids.Count == 0)
            {
                MessageBox.Show(iQSetup.Resource1.EnteredKeypadsNotValid,
                    iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                iQSettings.Settings.KeypadString = this.textBoxKeypadString.Text;
            }
            // The box is always reloaded from the stored setting, so rejected text is replaced by
            // the last accepted value.
            this.textBoxKeypadString.Text = iQSettings.Settings.KeypadString;
        }

        private void textBoxDeviceString_Validated(object sender, EventArgs e)
        {
            // Same check as the keypad box; the accepted text is stored in, and read back from,
            // KeypadString as well.
            StringCollection ids = iQSettings.Settings.GetDeviceIds(this.textBoxDeviceString.Text);
            if (ids.Count == 0)
            {
                MessageBox.Show(iQSetup.Resource1.EnteredKeypadsNotValid,
                    iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                iQSettings.Settings.KeypadString = this.textBoxDeviceString.Text;
            }
            this.textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
        }

        private void checkBoxShowHelp_CheckedChanged(object sender, EventArgs e)
        {
            this.Dirty = true;
        }

        #endregion

        #region Pens Tab

        private void radioBuzzerRF215_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both when this button becomes checked and when it is unchecked,
            // and the current state is passed on each time.
            ConfigureForQXKeypad(radioBuzzerRF215.Checked);
        }

        private void radioBuzzerRF217_Click(object sender, EventArgs e)
        {
            handleRadioClick(sender, e);
        }

        private void radioBuzzerRF317_Click(object sender, EventArgs e)
        {
            handleRadioClick(sender, e);
        }

        #endregion

        #region Random Tab

        /// <summary>
        /// Accepts whole numbers from 1 to 100. For example "50" passes, "0" or "101" fail the
        /// range test, and "abc" or empty text make int.Parse throw, which is swallowed and leaves
        /// valid false. e.Cancel is not set, so focus still leaves the box after the reset.
        /// </summary>
        private void textBoxRandomizePercentage_Validating(object sender, CancelEventArgs e)
        {
            Control textBox = sender as Control;
            bool valid = false;
            try
            {
                int i = int.Parse(textBox.Text);
                valid = (i <= 100) && (i > 0);
            }
            catch
            {
            }
            if (!valid)
            {
                MessageBox.Show(Resource1.PercentageOnetoHundred,
                        Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Any rejected value is replaced by the maximum rather than the old value.
                textBox.Text = "100";
            }
        }

        #endregion

        #region NamedRelpy Tab

        private void tabPageNamedReply_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region Sound Tab

        // Browse for sound file for background music
        private void buttonBackgroundMusic_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Resource1.Mp3Sounds;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.textBoxBackgroundMusic.Text = dlg.FileName;
                // The setting is written at once, not when the form is saved.
                iQSettings.Settings.BackgroundTune = this.textBoxBackgroundMusic.Text;
                Dirty = true;
            }

        }

        // Remove sound file association for background music
        private void buttonNoBackgroundMusic_Click(object sender, EventArgs e)
        {
            this.textBoxBackgroundMusic.Text = string.Empty;
            iQSettings.Settings.BackgroundTune = string.Empty;
            Dirty = true;
        }

        #endregion

        #region Actions Tab
        // Event handler for selection of cells in the Actions Grid
        private void EndOfQuestionGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Grid row indexes of the current selection; row 0 is the header.
            int[] rows = this.gridEndOfQuestionActions.Selection.GetSelectionRegion().GetRowsIndex();
            // Down needs exactly one selected row that is neither the last nor the second-last.
            // With five actions, Rows.Count is 6 and rows 1 to 5 hold actions, so Down works for
            // rows 1 to 3. Together with the Up rule below, the last action, whose checkbox
            // LoadEndOfQuestionActions locks, stays pinned at the end and nothing can be moved
            // past it.
            buttonEndOfQuestionActionDown.Enabled = ((rows.Length == 1) && (rows[0] != this.gridEndOfQuestionActions.Rows.Count - 1) && (rows[0] != (this.gridEndOfQuestionActions.Rows.Count - 2)));
            // Up is blocked on row 1, which is already first, and on the pinned last row.
            buttonEndOfQuestionActionUp.Enabled = ((rows.Length == 1) && (rows[0] != this.gridEndOfQuestionActions.Rows.Count - 1) && (rows[0] != 1));
            this.buttonWebCam.Enabled = ((rows.Length == 1));
            // The override flag is copied into the settings on every selection change, and also
            // when the override checkbox handler calls this method.
            iQSettings.Settings.OverrideEndofQuestionActions = this.checkBoxOverrideEndOfQuestionActions.Checked;
        }

        private void LoadEndOfQuestionActions()
        {
            // Row 0 is rebuilt as headers each time, so repeated calls after reordering just
            // overwrite the existing cells.
            this.gridEndOfQuestionActions[0, 0] = new SourceGrid.Cells.ColumnHeader(iQSetup.Resource1.EndOfQuestionActionSequence);
            this.gridEndOfQuestionActions[0, 1] = new SourceGrid.Cells.ColumnHeader(iQSetup.Resource1.EndOfQuestionActionToggle);
            this.gridEndOfQuestionActions[0, 2] = new SourceGrid.Cells.ColumnHeader(iQSetup.Resource1.EndOfQuestionAction);
            this.gridEndOfQuestionActions.Columns[1].AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSize;

            List<iQSettings.EndOfQuestionAction> actions = iQSettings.Settings.EndofQuestionActions;

            // Rows start at 1, so the sequence shown in column 0 is one-based and row N
            // corresponds to list index N-1.
            int row = 1;
            foreach (iQSettings.EndOfQuestionAction action in actions)
            {
                this.gridEndOfQuestionActions[row, 0] = new SourceGrid.Cells.Cell(row.ToString(), typeof(string));
                SourceGrid.Cells.CheckBox checkBox = new SourceGrid.Cells.CheckBox(null, action.ActionOn);
                this.gridEndOfQuestionActions[row, 1] = checkBox;
                this.gridEndOfQuestionActions[row, 2] = new SourceGrid.Cells.Cell(action.Description, typeof(string));
                // The Tag keeps the action object itself, so EndOfQuestionActionValueChangedEvent
                // can change ActionOn on the settings entry directly.
                this.gridEndOfQuestionActions[row, 1].Tag = action;
                this.gridEndOfQuestionActions[row, 2].Editor.EditableMode = EditableMode.None;
                // The final action's checkbox cannot be toggled; the up and down button rules also
                // keep it in last place.
                if (row == actions.Count)
                {
                    checkBox.Editor.EnableEdit = false;
                }
                row++;
            }
            this.gridEndOfQuestionActions.Refresh();
        }
        #endregion

        private void buttonActionUp_Click(object sender, EventArgs e)
        {
            int[] rows = this.gridEndOfQuestionActions.Selection.GetSelectionRegion().GetRowsIndex();
            if (rows.Length == 1)
            {
                int row = rows[0];
                // Row N maps to list index N-1 because of the header row.
                iQSettings.EndOfQuestionAction action = iQSettings.Settings.EndofQuestionActions[row - 1];
                // For row 3, index 2 is removed and reinserted at index 1, one place earlier. Row
                // 1 never gets here because Up is disabled for it, so the position is never
                // negative.
                int insertPosition = row - 2;
                iQSettings.Settings.EndofQuestionActions.RemoveAt(row - 1);
                iQSettings.Settings.EndofQuestionActions.Insert(insertPosition, action);
                // The grid is rebuilt from the reordered list rather than moving cells, so
                // numbering and Tags stay in step with the settings.
                LoadEndOfQuestionActions();
                // Moves the active cell one row up from the old position so the selection follows
                // the moved action.
                this.gridEndOfQuestionActions.Selection.MoveActiveCell(new SourceGrid.Position(row, 0), -1, 0);
                Dirty = true;
   }
        }

        // Event handler for when the override end of question actions checkbox state changes.
        // Ensures that the grid is disabled/enabled according to the state of the checkbox
        private void checkBoxOverrideEndOfQuestionActions_CheckedChanged(object sender, EventArgs e)
        {
            this.groupBoxEndOfQuestionActions.Enabled = this.checkBoxOverrideEndOfQuestionActions.Checked;
            this.gridEndOfQuestionActions.Enabled = this.checkBoxOverrideEndOfQuestionActions.Checked;
            // Re-evaluates the button states for the new enabled state; the null arguments are not
            // read by that handler.
            EndOfQuestionGrid_SelectionChanged(this, null);
            Dirty = true;
        }

        private void buttonEndOfQuestionActionDown_Click(object sender, EventArgs e)
        {
            int[] rows = this.gridEndOfQuestionActions.Selection.GetSelectionRegion().GetRowsIndex();
            if (rows.Length == 1)
            {
                int row = rows[0];
                iQSettings.EndOfQuestionAction action = iQSettings.Settings.EndofQuestionActions[row - 1];
                // For row 2, index 1 is removed and, after the list shrinks, reinserted at index
                // 2, one place later. Down is disabled for the last two rows, so the position
                // never exceeds the list length.
                int insertPosition = row;
                iQSettings.Settings.EndofQuestionActions.RemoveAt(row - 1);
                iQSettings.Settings.EndofQuestionActions.Insert(insertPosition, action);
                LoadEndOfQuestionActions();
                this.gridEndOfQuestionActions.Selection.MoveActiveCell(new SourceGrid.Position(row, 0), 1, 0);
                Dirty = true;
            }
        }

        #region Director Tab
        private void checkBoxEnableDirector_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButtonVoteAcceptAllAndAvarage_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButtonVoteAcceptAllAndSum_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButtonVoteFirstOnly_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }
        #endregion

        #region FastFinder Tab

        private void radioButtonFFNoLockout_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        private void radioButtonFFLockout_CheckedChanged(object sender, EventArgs e)
        {
            Dirty = true;
        }

        #endregion

        #region Timers Tab
        private void checkBoxAutoAdvance_CheckedChanged(object sender, EventArgs e)
        {
            // The delay controls are usable only while auto-advance is on; this handler does not
            // set Dirty.
            numericUpDownAutoAdvanceDelay.Enabled = checkBoxAutoAdvance.Checked;
            labelAutoAdvanceDelay.Enabled = checkBoxAutoAdvance.Checked;
        }

        private void checkBoxAutoRestart_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownAutoRestartDelay.Enabled = checkBoxAutoRestart.Checked;
            labelAutoRestartDelay.Enabled = checkBoxAutoRestart.Checked;
        }
        #endregion

        #region Files Tab
        // Event handler for a mouse double click on an item in the files list
        private void listViewFiles_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The list is reloaded after the open attempt, whether it succeeded or not.
            LoadFromList();
            LoadConfigFiles();
        }

        private void LoadFromList()
        {
            try
            {
                // Acts only on a single selection; with none or several selected, nothing happens.
                if (this.listViewFiles.SelectedItems.Count == 1)
                {
                    string fileName = this.listViewFiles.SelectedItems[0].Tag as string;
                    if (File.Exists(fileName))
                    {
                        OpenFile(fileName);
                    }
                    else
                    {
                        // A missing file is raised as an exception so it is reported the same way
                        // as a failure inside OpenFile.
                        throw new FileNotFoundException();
                    }
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void listViewFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateFilesContextMenu();
        }

        private void UpdateFilesContextMenu()
        {
            // The menu actions are enabled only for exactly one selected item; the handlers below
            // read SelectedItems[0] and depend on this.
            bool state = this.listViewFiles.SelectedItems.Count == 1;
            this.activateToolStripMenuItem.Enabled = state;
            this.loadToolStripMenuItem.Enabled = state;
            this.deleteToolStripMenuItem.Enabled = state;
            this.renameToolStripMenuItem.Enabled = state;
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LoadFromList();
            LoadConfigFiles();
        }

        private void activateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = this.listViewFiles.SelectedItems[0].Tag as string;
                // Only a successful activation refreshes the list and shows the confirmation.
                if (iQSettings.Settings.Activate(fileName))
                {
                    this.LoadConfigFiles();
                    MessageBox.Show(string.Format(iQSetup.Resource1.SettingsActivated, Path.GetFileName(fileName)),
                        iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string fileName = this.listViewFiles.SelectedItems[0].Tag as string;
                // The active configuration cannot be deleted; the user is told instead.
                if (iQSettings.Settings.IsActive(fileName))
                {
                    MessageBox.Show(iQSetup.Resource1.CannotDeleteActiveConfig,
                        iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    string message = string.Format(iQSetup.Resource1.CorfirmDeleteConfig, Path.GetFileName(fileName));
                    // The file is deleted only after an explicit Yes.
                    if (MessageBox.Show(message,
                        iQSetup.Resource1.iQSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        File.Delete(fileName);
                        this.LoadConfigFiles();
                    }

                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string oldFileName = this.listViewFiles.SelectedItems[0].Tag as string;
                // The dialog starts with the current name without its extension.
                ConfigFileNameForm file = new ConfigFileNameForm(Path.GetFileNameWithoutExtension(oldFileName));
                if (file.ShowDialog() == DialogResult.OK)
                {
                    // Both checks are made against the old path before the move, while that path
                    // still names the file.
                    bool configIsActive = iQSettings.Settings.IsActive(oldFileName);
                    bool isSettingsFile = oldFileName.Equals(iQSettings.Settings.SettingsFile, StringComparison.InvariantCultureIgnoreCase);
                    // The new file stays in the same folder and always gets the ".settings"
                    // extension.
                    string newFileName = Path.Combine(Path.GetDirectoryName(oldFileName), file.FileName + ".settings");
                    // If the move fails, for example because the target already exists, the
                    // exception goes to ReportException and nothing below runs.
                    File.Move(oldFileName, newFileName);
                    if (configIsActive)
                    {
                        // An active configuration is reactivated under its new path.
                        iQSettings.Settings.Activate(newFileName);
                    }
                    if (isSettingsFile)
                    {
                        iQSettings.Settings.SettingsFile = newFileName;
                        // The form title follows the renamed settings file.
                        this.Text = _header + newFileName;
                    }
                    this.LoadConfigFiles();
                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Refreshes item states as the menu opens, so they match the selection at that moment.
            UpdateFilesContextMenu();
        }
        #endregion

        private void linkLabelOpenDocumentation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string dllFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Looks for the manual beside the executing assembly first, then three folders up
                // if it is not there.
                string help = Path.Combine(dllFolder, "help\\User Manual.pdf");
                if (!System.IO.File.Exists(help))
                {
                    help = Path.Combine(dllFolder, "..\\..\\..\\help\\User Manual.pdf");
                }
                // Process.Start opens the PDF with whatever program the system associates with it.
                System.Diagnostics.Process.Start(help);
            }
            catch
            {
                MessageBox.Show("Error", "Quiz Setup", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region Sony Help Wizard Tip

        private void HideSonyHelpTip()
        {
            this.panelSonyTip.Visible = false;
        }

        private void ShowSonyHelpTip()
        {
            this.panelSonyTip.Visible = true;
        }
        #endregion

        #endregion

        #region Supporting Classes

        /// <summary>
        /// Controller for the teams grid: column 1 holds the team name, column 2 the active
        /// checkbox and column 3 an image, and grid row N corresponds to TeamNames[N-1].
        /// </summary>
        internal class ValueChangedEvent : ControllerBase
        {
            private Grid _grid;
            private SetupForm _setupForm;

            public ValueChangedEvent(SetupForm setupForm)
            {
                _setupForm = setupForm;
            }

            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);

                try
                {
                    _grid = sender.Grid as Grid;

                    ImageComboGrid imageComboEditor = sender.Cell.Editor as ImageComboGrid;
                    int sel = -1;
                    // Only when the edited cell's editor is an ImageComboGrid; the chosen image is
                    // copied into column 3 of the same row. No selection stops the handler without
                    // marking anything dirty.
                    if (imageComboEditor != null)
                    {
                        sel = imageComboEditor.Control.SelectedIndex;
                        if (sel == -1) return;
                        _grid[sender.Position.Row, 3].Image = (System.Drawing.Image)imageComboEditor.Control.ImageList.Images[sel];
                    }

                    // Handle Group/Team name
                    if (sender.Position.Column == 1)
                    {
                        string oldName = String.Empty;
                        // A row beyond the end of TeamNames has no previous name, so oldName stays
                        // empty.
                        if (sender.Position.Row - 1 < iQSettings.Settings.TeamNames.Count)
                        {
                            oldName = iQSettings.Settings.TeamNames[sender.Position.Row - 1];
                        }
                        string newName = _grid[sender.Position.Row, 1].DisplayText;
                        // Compares against every other data row, skipping the header. A clash
                        // replaces the edited cell with a plain cell holding the old name and
                        // stops.
                        for (int i = 1; i < _grid.Rows.Count; i++)
                        {
                            if (sender.Position.Row != i && _grid[i, 1].DisplayText == newName)
                            {
                                // OOPS trying to enter a name that is elready in the list
                                MessageBox.Show(iQSetup.Resource1.NoDuplicateNamesAllowed,
                                        iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                _grid[sender.Position.Row, 1] = new SourceGrid.Cells.Cell(oldName, typeof(string));
                                return;
                            }
                        }

                        // An empty name is rejected the same way, restoring the old name.
                        if (newName.Length == 0)
                        {
                            MessageBox.Show(iQSetup.Resource1.ErrorTeamEmpty,
                                    iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            _grid[sender.Position.Row, 1] = new SourceGrid.Cells.Cell(oldName, typeof(string));
                            return;
                        }

                        // This is a name change
                        string associatedSoundFile = String.Empty;
                        // The sound file mapped to the old name moves to the new name; if there
                        // was none, the new name maps to an empty string. For example, renaming
                        // "Red", which owns "buzz1.wav", to "Crimson" leaves TeamToBuzzFileMap
                        // with Crimson to buzz1.wav and BuzzFileToTeamMap with buzz1.wav to
                        // Crimson.
                        if (iQSettings.Settings.TeamToBuzzFileMap.ContainsKey(oldName))
                        {
                            associatedSoundFile = iQSettings.Settings.TeamToBuzzFileMap[oldName];
                            iQSettings.Settings.TeamToBuzzFileMap.Remove(oldName);
                        }
                        iQSettings.Settings.TeamToBuzzFileMap[newName] = associatedSoundFile;

                        if (iQSettings.Settings.BuzzFileToTeamMap.ContainsKey(associatedSoundFile))
                        {
                            iQSettings.Settings.BuzzFileToTeamMap.Remove(associatedSoundFile);
                        }
                        if (!string.IsNullOrEmpty(associatedSoundFile))
                        {
                            iQSettings.Settings.BuzzFileToTeamMap[associatedSoundFile] = newName;
                        }

                        // Update the names of the teams (list) and Buzzers (list)
                        if (sender.Position.Row - 1 < iQSettings.Settings.TeamNames.Count)
                        {
                            iQSettings.Settings.TeamNames[sender.Position.Row - 1] = newName;
                        }
                        else
                        {
                            iQSettings.Settings.TeamNames.Add(newName);
                            iQSettings.Settings.TeamActive.Add("True");
                        }
                        _setupForm.InitComboTeams();
                    }

                    // Handle TeamInGame (Is the Team Active)
                    if (sender.Position.Column == 2)
                    {
                        // Checking a team is always accepted; unchecking is accepted only while
                        // NumPlayers is above 2. Otherwise the checkbox is recreated from the
                        // stored TeamActive value, undoing the click.
                        if (iQSettings.Settings.NumPlayers > 2 || _grid[sender.Position.Row, 2].DisplayText == "True")
                        {
                            iQSettings.Settings.TeamActive[sender.Position.Row - 1] = _grid[sender.Position.Row, 2].DisplayText;
                        }
                        else
                        {
                            MessageBox.Show(iQSetup.Resource1.ErrorMinimalTwoTeamsActive,
                                    iQSetup.Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            _grid[sender.Position.Row, 2] = new SourceGrid.Cells.CheckBox(null, SetupForm.stringToBool(iQSettings.Settings.TeamActive[sender.Position.Row - 1]));
                        }
                    }
                    // Reached only when no check above returned early; both flags are set.
                    _setupForm.Dirty = true;
                    _setupForm.DirtyTeams = true;
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Controller for the groups grid: text entered in column 1 must pass ValidateKeypadString
        /// or the cell is reset to empty.
        /// </summary>
        internal class GroupValueChangedEvent : ControllerBase
        {
            private Grid _grid;
            private SetupForm _setupForm;

            public GroupValueChangedEvent(SetupForm setupForm)
            {
                _setupForm = setupForm;
            }
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);

                try
                {
                    _grid = sender.Grid as Grid;

                    // Handle Group/Team name
                    if (sender.Position.Column == 1)
                    {
                        string newName = _grid[sender.Position.Row, 1].DisplayText;
                        if (!ValidateKeypadString(newName))
                        {
                            _grid[sender.Position.Row, 1] = new SourceGrid.Cells.Cell(string.Empty, typeof(string));
                        }
                    }

                    // Changes in column 2 return here, so they do not mark the form dirty.
                    if (sender.Position.Column == 2)
                    {
                        return;
                    }
                    _setupForm.Dirty = true;
                    _setupForm.DirtyTeams = true;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// One sounds grid serves three modes, chosen by the form's radio buttons. Column 0 holds
        /// the sound's display name, used as the key in every map, and column 1 holds either the
        /// assigned team or a checkbox.
        /// </summary>
        internal class ValueChangedSoundsEvent : ControllerBase
        {
            private Grid _grid;
            private SetupForm _setupForm;

            public ValueChangedSoundsEvent(SetupForm form)
            {
                _setupForm = form;
            }
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);

                try
                {
                    _grid = sender.Grid as Grid;
                    string displayName = _grid[sender.Position.Row, 0].DisplayText;
                    if (_setupForm.radioBuzzer.Checked)
                    {
                        string newName = _grid[sender.Position.Row, 1].DisplayText;
                        // Unchanged?
                        if (iQSettings.Settings.BuzzFileToTeamMap[displayName] == newName)
                        {
                            // Choosing the team the sound already has changes nothing and does not
                            // set Dirty.
                            return;
                        }

                        // Here I am removing an old association
                        for (int i = 1; i < _grid.Rows.Count; i++)
                        {
                            if (sender.Position.Row != i && _grid[i, 1].DisplayText == newName)
                            {
                                _grid[i, 1] = new SourceGrid.Cells.Cell("");
                                _grid[i, 1].Editor = _setupForm.comboTeams;
                                iQSettings.Settings.BuzzFileToTeamMap[_grid[i, 0].DisplayText] = "";
                                break;
                            }
                        }
                        // The team that previously owned this sound loses its file. For example,
                        // moving "Red" from buzz1.wav to buzz2.wav, which belonged to "Blue",
                        // clears buzz1.wav's row, empties Blue's file, and then maps buzz2.wav to
                        // Red and back.
                        string previousTeam = iQSettings.Settings.BuzzFileToTeamMap[displayName];
                        if (!string.IsNullOrEmpty(previousTeam) && iQSettings.Settings.TeamToBuzzFileMap.ContainsKey(previousTeam))
                        {
                            iQSettings.Settings.TeamToBuzzFileMap[previousTeam] = String.Empty;
                        }
                        iQSettings.Settings.BuzzFileToTeamMap[displayName] = newName;
                        iQSettings.Settings.TeamToBuzzFileMap[newName] = displayName;
                    }
                    else if (_setupForm.radioCorrectAnswer.Checked)
                    {
                        // In the answer modes, the checkbox text is turned into a bool and stored
                        // against the sound's name; these modes do not set DirtyTeams.
                        string value = _grid[sender.Position.Row, 1].DisplayText;
                        iQSettings.Settings.CorrectSounds[displayName] = stringToBool(value);
                    }
                    else if (_setupForm.radioIncorrectAnswer.Checked)
                    {
                        string value = _grid[sender.Position.Row, 1].DisplayText;
                        iQSettings.Settings.IncorrectSounds[displayName] = stringToBool(value);
                    }
                    _setupForm.Dirty = true;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Controller for the end-of-question actions grid. A checkbox change updates the action
        /// object kept in the cell's Tag, which is the same entry held in the settings list, so no
        /// reload is needed.
        /// </summary>
        internal class EndOfQuestionActionValueChangedEvent : ControllerBase
        {
            private Grid _grid;
            private SetupForm _setupForm;

            public EndOfQuestionActionValueChangedEvent(SetupForm setupForm)
            {
                _setupForm = setupForm;
            }
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);

                try
                {
                    _grid = sender.Grid as Grid;

                    // Handle Checkbox change
                    if (sender.Position.Column == 1)
                    {
                        iQSettings.EndOfQuestionAction action = _grid[sender.Position.Row, 1].Tag as iQSettings.EndOfQuestionAction;
                        if (action != null)
                        {
                            string value = _grid[sender.Position.Row, 1].DisplayText;
                            action.ActionOn = stringToBool(value);
                        }
                    }
                    // Any change in this grid marks the form dirty, including columns other than
                    // the checkbox.
                    _setupForm.Dirty = true;
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion

    }
}

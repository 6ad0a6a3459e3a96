/*
 * Copies the setup form's controls into the shared iQSettings.Settings store, writes it to disk,
 * and handles the buttons that edit teams, avatars, sounds and tunes. InternalSave is the main
 * path. It refuses to save with fewer than two players, then reads each control into a Settings
 * property. It hands screen resolution, window mode, reply channel and grouped-keypad modes to
 * paired helpers that mirror their Load or ToGui counterparts. It stores either fixed keypads or
 * the team grid rows, and only then calls Settings.Save and rebuilds the groups grid. Handlers
 * that change a setting set Dirty, and the sound grid is rebuilt for whichever sound category
 * radio button is checked.
 */
using System;
using System.Windows.Forms;
using System.Media;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using DevAge.Drawing;

using System.Threading;

using SourceGrid;
using iQSettings;
using DevComponents.Editors;
using System.Drawing.Printing;
using DirectShowLib;

namespace iQSetup
{
    public partial class SetupForm : Form
    {

        #region Save

        /// <summary>
        /// Any exception from a step is passed to ReportException and ends the save. Properties
        /// copied before the failing step stay changed in Settings, but Settings.Save is not called
        /// and Dirty keeps its value.
        /// </summary>
        private void InternalSave()
        {
            try
            {
                // Returning here happens before anything is copied. Because the return is inside
                // the try, the finally block still runs.
                if (iQSettings.Settings.NumPlayers < 2)
                {
                    MessageBox.Show(Resource1.MessageSaveNoTeams, Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);                                        
                    return;
                }
                // The finally block below restores the default cursor on success, on the early
                // return and after an exception.
                Cursor.Current = Cursors.WaitCursor;

                iQSettings.Settings.TitleTop = textBoxTitleTop.Text;
                iQSettings.Settings.TitleBottom = textBoxTitleBottom.Text;
                iQSettings.Settings.Logo = LogoFile.Text;
                iQSettings.Settings.WelcomeMovie = WelcomeMovie.Text;
                
                iQSettings.Settings.AutoAdvanceCarrousel = checkBoxRotateCarrousel2.Checked;
                // The meaning is inverted: ticking the show-top-using-space box turns
                // AutoShowTopThree off.
                iQSettings.Settings.AutoShowTopThree = !checkBoxShowTopUsingSpace.Checked;
                iQSettings.Settings.ShowQuizCountdown = checkShow321Countdown.Checked;
                iQSettings.Settings.NoBuzzerSound = checkDisableBuzzerSounds.Checked;
                iQSettings.Settings.ShowKlappertjes = checkBoxShowKlappertjes.Checked;

                iQSettings.Settings.NoInfoPanelOnBuzz = checkBoxNoInfoPanelOnBuzz.Checked;
                iQSettings.Settings.UseRemoteControl = checkBoxUseRemote.Checked;
                iQSettings.Settings.FullscreenSlides = checkBoxFullscreenSlides.Checked;

                iQSettings.Settings.ShowCorrectAnswer = checkBoxShowCorrectAnswer.Checked;
                iQSettings.Settings.ShowCorrectAnswerInResponseChart = checkBoxShowCorrectAnswerInResponseChart.Checked;

                iQSettings.Settings.KeepTimerRunning = checkBoxKeepTimerRunning.Checked;

                

                iQSettings.Settings.RandomizeQuestions = checkBoxRandomize.Checked;
                // short.Parse throws on empty or non-numeric text and on values above 32767, which
                // sends control to the catch before Settings.Save. No range check is made here, so
                // text such as "150" is stored as 150.
                iQSettings.Settings.RandomizationPercentage = short.Parse(textBoxRandomizePercentage.Text );

                iQSettings.Settings.ShowQuizMasterHelp = checkBoxShowHelp.Checked;
                iQSettings.Settings.ShowDirector = checkBoxEnableDirector.Checked;
                iQSettings.Settings.AutoAdvance = checkBoxAutoAdvance.Checked;
                // NumericUpDown.Value is a decimal, so the cast drops any fraction: 2.5 becomes 2.
                // The same applies to the restart delay below.
                iQSettings.Settings.AutoAdvanceDelay = (int)numericUpDownAutoAdvanceDelay.Value;

                iQSettings.Settings.AutoRestart = checkBoxAutoRestart.Checked;
                iQSettings.Settings.AutoRestartDelay = (int)numericUpDownAutoRestartDelay.Value;

                iQSettings.Settings.AutoRegisterKeypads = checkBoxAutoRegisterKeypads.Checked;

                iQSettings.Settings.FastestFingerMulti = checkBoxFastestFingerMulti.Checked;

                // Both helpers write straight into Settings. If no radio button in a group is
                // checked, the previous value stays in place.
                SaveScreenResolution();
                SaveWindowMode();

                iQSettings.Settings.BuzzerSystem = DeviceFromGUI();

                
                // The keypad string comes from the device text box for these buzzer types and from
                // the keypad text box for every other type. This list differs from the one
                // below that picks StoreFixedKeypads: it has no radioBuzzerReplyCRS940 entry.
                if (radioBuzzerKeyboard.Checked || radioBuzzerRF217.Checked || radioBuzzerRF215.Checked || radioBuzzerRF317.Checked || radioBuzzerVirtualKeypads.Checked || radioBuzzerGamePort.Checked)
                {
                    iQSettings.Settings.KeypadString = textBoxDeviceString.Text;
                }
                else
                {
                    iQSettings.Settings.KeypadString = textBoxKeypadString.Text;
                }
                
                // GetReplyChannel gives 0 when no channel is selected.
                iQSettings.Settings.Channel = GetReplyChannel();
                // The combo box position is cast straight to the enum, so the item order must
                // match the enum values. With nothing selected the index is -1, and that value is
                // cast as is.
                iQSettings.Settings.WifiAvoidance = (iQSettings.WifiAvoidanceEnum)comboBoxWifiAvoidance.SelectedIndex;

                // Both helpers throw when no radio button in their group is checked. The catch
                // then reports it and the save stops here.
                iQSettings.Settings.GroupedKeypadsFastestFingerMode = GroupedKeypadsFastestFingerModeFromGui();
                iQSettings.Settings.GroupedKeypadsVotingMode = GroupedKeypadsVotingModeFromGui();
                

                // For these buzzer types the keypads are stored by StoreFixedKeypads. For every
                // other type, team names, active flags and avatars come row by row from the teams
                // grid.
                if (radioBuzzerReplyCRS940.Checked || radioBuzzerGamePort.Checked || radioBuzzerKeyboard.Checked || radioBuzzerRF317.Checked || radioBuzzerRF215.Checked || radioBuzzerVirtualKeypads.Checked || radioBuzzerRF217.Checked)
                {
                    // RefreshGroupsInTeamsGrid is called only while the groups view is shown, and
                    // always before StoreFixedKeypads.
                    if (_teamOrGroupsVisible == TeamsOrGroupsStatus.GroupsVisible)
                    {
                        RefreshGroupsInTeamsGrid();
                    }
                    StoreFixedKeypads();
                                      
                }
                else
                {
                    // Row 0 of gridTeams is the header, so grid row i + 1 fills settings index i.
                    // With 4 rows (a header and three teams), indexes 0 to 2 are written. Column 1
                    // holds the name, column 2 the active check box and column 3 the avatar
                    // display name.
                    for (int i = 0; i < gridTeams.Rows.Count - 1; i++)
                    {
                        iQSettings.Settings.TeamNames[i] = gridTeams[i + 1, 1].Value.ToString();
                        // The check box cell's DisplayText is stored, a string such as "True".
                        // buttonRemoveTeam_Click compares against that same text.
                        iQSettings.Settings.TeamActive[i] = gridTeams[i + 1, 2].DisplayText;
                        string avatarSelected = gridTeams[i + 1, 3].Value.ToString();

                        string avatarFile = string.Empty;
                        // The avatar display name maps to an image index, and that index maps to a
                        // full path, of which only the file name is kept. For example, "owl" might
                        // give index 3, then ".../owl.png", then "owl.png". A name not found in
                        // the map stores an empty string.
                        if (_nameToIndexMap.ContainsKey(avatarSelected))
                        {
                            int index = _nameToIndexMap[avatarSelected];
                            avatarFile = Path.GetFileName(_itemToFilemap[index]);
                        }
                        iQSettings.Settings.Avatars[i] = avatarFile;
                    }

                    iQSettings.Settings.AnonymousTeams = checkAnonymous.Checked;
                }
                // The groups grid is rebuilt from the KeypadString just saved. Dirty is cleared
                // only after both calls succeed.
                iQSettings.Settings.Save();
                LoadGroupsGrid(iQSettings.Settings.KeypadString);               

                Dirty = false;
            }
            catch (Exception ex)
            {
               ReportException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The three voting radio buttons are tested in order, and the first checked one decides
        /// the result. If none is checked, a plain Exception is thrown, which InternalSave's catch
        /// reports.
        /// </summary>
        private Settings.GroupedKeypadsVotingModeType GroupedKeypadsVotingModeFromGui()
        {
            if (radioButtonVoteFirstOnly.Checked)
            {
                return Settings.GroupedKeypadsVotingModeType.FirstOnly;
            }
            else if (radioButtonVoteAcceptAllAndSum.Checked)
            {
                return Settings.GroupedKeypadsVotingModeType.AcceptAllAndSum;
            }
            else if(radioButtonVoteAcceptAllAndAvarage.Checked)
            {
                return Settings.GroupedKeypadsVotingModeType.AcceptAllAndAvarage;
            }
            throw new Exception();
        }

        /// <summary>
        /// This is the fastest-finger counterpart of the voting mapping. It has two choices and
        /// throws when neither radio button is checked.
        /// </summary>
        private Settings.GroupedKeypadsFastestFingerModeType GroupedKeypadsFastestFingerModeFromGui()
        {
            if (radioButtonFFLockout.Checked)
            {
                return Settings.GroupedKeypadsFastestFingerModeType.LockoutOtherKeypadsInGroup;
            }
            else if (radioButtonFFNoLockout.Checked)
            {
                return Settings.GroupedKeypadsFastestFingerModeType.NoLockout;
            }

            throw new Exception();
        }

        /// <summary>
        /// This reverses GroupedKeypadsVotingModeFromGui. A value outside the three cases leaves
        /// the radio buttons as they were.
        /// </summary>
        private void GroupedKeypadsVotingModeToGui(Settings.GroupedKeypadsVotingModeType mode)
        {
            switch (mode)
            {                
                case Settings.GroupedKeypadsVotingModeType.FirstOnly:
                    radioButtonVoteFirstOnly.Checked = true;
                    break;
                case Settings.GroupedKeypadsVotingModeType.AcceptAllAndSum:
                    radioButtonVoteAcceptAllAndSum.Checked = true;
                    break;
                case Settings.GroupedKeypadsVotingModeType.AcceptAllAndAvarage:
                    radioButtonVoteAcceptAllAndAvarage.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// This reverses GroupedKeypadsFastestFingerModeFromGui. An unlisted value changes nothing
        /// on the form.
        /// </summary>
        private void GroupedKeypadsFastestFingerModeToGui(Settings.GroupedKeypadsFastestFingerModeType mode)
        {
            switch (mode)
            {
                case Settings.GroupedKeypadsFastestFingerModeType.LockoutOtherKeypadsInGroup:
                    radioButtonFFLockout.Checked = true;
                    break;
                case Settings.GroupedKeypadsFastestFingerModeType.NoLockout:
                    radioButtonFFNoLockout.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Checks the radio button that matches Settings.ScreenMode. Radio buttons in one container
        /// clear each other, so only the matching one stays checked. A mode with no case leaves the
        /// current choice untouched.
        /// </summary>
        private void LoadScreenResolution()
        {
            switch (iQSettings.Settings.ScreenMode)
            {
                case ScreenResolution.Resolution_800x600:
                    radioButton800x600.Checked = true; break;
                case ScreenResolution.Resolution_1024x768:
                    radioButton1024x768.Checked = true; break;
                case ScreenResolution.Resolution_1280x1024:
                    radioButton1280x1024.Checked = true; break;
                case ScreenResolution.Resolution_1280x960:
                    radioButton1280x960.Checked = true; break;
                case ScreenResolution.Resolution_1600x1200:
                    radioButton1600x1200.Checked = true; break;
                case ScreenResolution.Resolution_1280x720:
                    radioButton1280x720.Checked = true; break;
                case ScreenResolution.Resolution_1365x768:
                    radioButton1365x768.Checked = true; break;
                case ScreenResolution.Resolution_1600x900:
                    radioButton1600x900.Checked = true; break;
                case ScreenResolution.Resolution_1920x1080:
                    radioButton1920x1080.Checked = true; break;
                case ScreenResolution.Resolution_1360x768:
                    radioButton1360x768.Checked = true; break;
                case ScreenResolution.Resolution_1280x800:
                    radioButton1280x800.Checked = true; break;
                case ScreenResolution.Resolution_1440x900:
                    radioButton1440x900.Checked = true; break;
                case ScreenResolution.Resolution_1680x1050:
                    radioButton1680x1050.Checked = true; break;
                case ScreenResolution.Resolution_1920x1200:
                    radioButton1920x1200.Checked = true; break;
                case ScreenResolution.Resolution_1600x1024:
                    radioButton1600x1024.Checked = true; break;
            }
        }

        /// <summary>
        /// The tests are separate ifs, not else-ifs. If several buttons were checked, the last
        /// match in this order would win. With none checked, ScreenMode keeps its earlier value.
        /// </summary>
        private void SaveScreenResolution()
        {
            if (radioButton800x600.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_800x600;
            }
            if (radioButton1024x768.Checked)
            {   
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1024x768;
            }
            if (radioButton1280x1024.Checked)
            {
                
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1280x1024;
            }
            if (radioButton1600x1200.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1600x1200;
            }
            if (radioButton1280x960.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1280x960;
            }
            if (radioButton1280x720.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1280x720;
            }
            if (radioButton1365x768.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1365x768;
            }
            if (radioButton1600x900.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1600x900;
            }
            if (radioButton1920x1080.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1920x1080;
            }
            if (radioButton1360x768.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1360x768;
            }
            if (radioButton1280x800.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1280x800;
            }
            if (radioButton1440x900.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1440x900;
            }
            if (radioButton1680x1050.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1680x1050;
            }
            if (radioButton1920x1200.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1920x1200;
            }
            if (radioButton1600x1024.Checked)
            {
                iQSettings.Settings.ScreenMode = ScreenResolution.Resolution_1600x1024;
            }
        }

        /// <summary>
        /// ShowMonitors is called only for the two windowed modes; exclusive fullscreen skips it.
        /// </summary>
        private void LoadWindowMode()
        {
            switch (iQSettings.Settings.ScreenModeWindow)
            {
                case WindowMode.Fullscreen_Exclusive:
                    radioFullscreenExclusive.Checked = true;
                    break;
                case WindowMode.Fullscreen_Windowed:
                    radioFullscreenWindowed.Checked = true;
                    ShowMonitors();
                    break;
                case WindowMode.Windowed:
                    radioWindowed.Checked = true;
                    ShowMonitors();
                    break;
            }
            // A null or empty saved monitor leaves the monitor combo box selection as it is.
            if (!String.IsNullOrEmpty(iQSettings.Settings.Monitor))
            {
                comboBoxMonitor.SelectedItem = iQSettings.Settings.Monitor;
            }
        }

        /// <summary>
        /// As with the resolution, the window mode is set by separate ifs, and it is unchanged when
        /// no button is checked. The monitor is always rewritten: no selection stores an empty
        /// string, which LoadWindowMode then skips.
        /// </summary>
        private void SaveWindowMode()
        {
            if (radioFullscreenExclusive.Checked)
            {
                iQSettings.Settings.ScreenModeWindow = WindowMode.Fullscreen_Exclusive;
            }
            if (radioFullscreenWindowed.Checked)
            {
                iQSettings.Settings.ScreenModeWindow = WindowMode.Fullscreen_Windowed;
            }
            if (radioWindowed.Checked)
            {
                iQSettings.Settings.ScreenModeWindow = WindowMode.Windowed;
            }
            if (comboBoxMonitor.SelectedItem != null)
            {
                iQSettings.Settings.Monitor = comboBoxMonitor.SelectedItem.ToString();
            }
            else
            {
                iQSettings.Settings.Monitor = string.Empty;
            }
        }

        /// <summary>
        /// The selected item is used only if it is a string. For example, "12" returns 12, while no
        /// selection or a non-string item returns 0. int.Parse throws on non-numeric text, and
        /// InternalSave's catch reports that.
        /// </summary>
        int GetReplyChannel()
        {
            string channel = (comboBoxChannel.SelectedItem as string);
            if (channel != null)
            {
                var result = int.Parse(channel);
                return result;
            }
            return 0;
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// InternalSave catches and reports its own exceptions, so this handler needs no try block.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            InternalSave();
        }

        /// <summary>
        /// Loops until the user either picks a folder, confirms the warning and that folder yields
        /// avatars, or cancels the folder dialog. Dirty is set before the first dialog opens.
        /// </summary>
        private void SetAvatarDir_Click(object sender, EventArgs e)
        {
            try
            {
                Dirty = true;

                string oldAvatarDir = iQSettings.Settings.AvatarDir;
                // Warn the user that setting a new avatar dir will invalidate all the old avatars
                while (true)
                {
                    // The dialog reopens at the folder in effect when the handler began, and only
                    // if the current setting points at an existing directory. That setting may
                    // already be a new folder from an earlier pass.
                    if (Directory.Exists(iQSettings.Settings.AvatarDir))
                    {
                        folderBrowserDialog1.SelectedPath = oldAvatarDir;
                    }
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // Answering No returns to the folder dialog without changing any setting.
                        if (MessageBox.Show(Resource1.WarningChangeAvatarDir, Resource1.iQSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                            DialogResult.Yes)
                        {
                            AvatarDir.Text = folderBrowserDialog1.SelectedPath;
                            iQSettings.Settings.AvatarDir = AvatarDir.Text;
                            // The image list is refreshed before the avatar count is checked. The
                            // avatar count check below depends on RefreshImageList having updated
                            // Settings.Avatars.
                            RefreshImageList(true);

                            // A non-empty list leaves the loop for ReInitAvatars. An empty list
                            // shows a message and reopens the folder dialog, with the new folder
                            // already stored in Settings.
                            if (iQSettings.Settings.Avatars.Count != 0) break;
                            MessageBox.Show(Resource1.NoAvatarsFound);
                        }
                    }
                    else
                    {
                        // Restore avatars
                        if (iQSettings.Settings.AvatarDir != oldAvatarDir)
                        {
                            // An earlier pass stored a folder with no avatars. The old folder, its
                            // image list and the avatar cells are restored, and Dirty is cleared.
                            iQSettings.Settings.AvatarDir = oldAvatarDir;
                            AvatarDir.Text = oldAvatarDir;
                            RefreshImageList(true);
                            ReInitAvatars();

                            Dirty = false;
                        }
                        // Returning here skips the ReInitAvatars call after the loop.
                        return;
                    }
                }
                ReInitAvatars();
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        /// <summary>
        /// A new row is appended at index Rows.Count. With a header and three teams, that makes it
        /// row 4, numbered "4" in column 0. Column 0 is read-only, column 1 holds the typed name
        /// and column 2 a check box that starts active.
        /// </summary>
        private void buttonAddTeam_Click(object sender, EventArgs e)
        {
            try
            {
                AddTeamDialog na = new AddTeamDialog();
                if (na.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                string newTeamName = na.TeamName;

                int rowIndex = gridTeams.Rows.Count;

                gridTeams.Rows.Insert(rowIndex);
                gridTeams[rowIndex, 0] = new SourceGrid.Cells.Cell(rowIndex.ToString(), typeof(string));
                gridTeams[rowIndex, 0].Editor.EnableEdit = false;
                gridTeams[rowIndex, 1] = new SourceGrid.Cells.Cell(newTeamName, typeof(string));
                gridTeams[rowIndex, 2] = new SourceGrid.Cells.CheckBox(null, true);

                // search for non used avatar
                string newFile = "";
                // The first file in the avatar folder whose name is not yet in Settings.Avatars is
                // taken. Directory.GetFiles returns files in no promised order. If it throws, the
                // row above has already been inserted, but Settings is not yet changed.
                string[] fF = Directory.GetFiles(iQSettings.Settings.AvatarDir);
                foreach (string file in fF)
                {
                    if (!iQSettings.Settings.Avatars.Contains(Path.GetFileName(file)))
                    {
                        newFile = Path.GetFileName(file);
                        break;
                    }
                }
                if (newFile.Length > 0)
                {
                    gridTeams[rowIndex, 3] = new SourceGrid.Cells.Cell(Path.GetFileNameWithoutExtension(newFile));
                }
                else
                {
                    // When every file is in use, the cell shows the first avatar's name, while
                    // newFile stays empty for AddTeam below.
                    gridTeams[rowIndex, 3] = new SourceGrid.Cells.Cell(Path.GetFileNameWithoutExtension(iQSettings.Settings.Avatars[0]));
                }

                // Index 0 matches the fallback to the first avatar. The image and combo editor are
                // set only when the index exists in the image list.
                int index = 0;
                if (newFile.Length > 0)
                {
                    index = _nameToIndexMap[Path.GetFileNameWithoutExtension(newFile)];
                }

                if (index < _imageCombo.Control.ImageList.Images.Count)
                {
                    gridTeams[rowIndex, 3].Image = _imageCombo.Control.ImageList.Images[index];
                    gridTeams[rowIndex, 3].Row.Height = nItemHeight;
                    gridTeams[rowIndex, 3].Editor = _imageCombo;
                }

                string buzzFileWithoutTeam = "";
                // Looks for the first buzzer sound with no team (an empty value), which is how
                // buttonAdd_Click registers new sounds. With no free sound, the key stays the
                // empty string, and both maps below record the team against that empty name.
                foreach (KeyValuePair<string, string> pKV in iQSettings.Settings.BuzzFileToTeamMap)
                {
                    if (pKV.Value.Length == 0)
                    {
                        buzzFileWithoutTeam = pKV.Key;
                        break;
                    }
                }
                iQSettings.Settings.TeamToBuzzFileMap[newTeamName] = buzzFileWithoutTeam;
                iQSettings.Settings.BuzzFileToTeamMap[buzzFileWithoutTeam] = newTeamName;
                // The two map writes come before AddTeam. The team combo box and buzzer count are
                // then refreshed from the updated Settings.
                iQSettings.Settings.AddTeam(newTeamName, newFile);
                InitComboTeams();
                UpdateBuzzCount();
                Dirty = true;
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }

        /// <summary>
        /// The confirmation comes first. Then a grid of three rows or fewer, meaning a header and
        /// at most two teams, refuses any removal.
        /// </summary>
        private void buttonRemoveTeam_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resource1.WarningRemoveTeam, Resource1.iQSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;

            if (gridTeams.Rows.Count <= 3)
            {
                MessageBox.Show(Resource1.MessageRemove, Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
            }
            else
            {
                
                // RowInfo objects are captured before any removal. Removing a row shifts the rows
                // below it, so r.Index is read again each pass to get the current position.
                int[] rowsIndex = gridTeams.Selection.GetSelectionRegion().GetRowsIndex();
                SourceGrid.RowInfo[] itemRows = new SourceGrid.RowInfo[rowsIndex.Length];
                for (int i = 0; i < itemRows.Length; i++)
                    itemRows[i] = gridTeams.Rows[rowsIndex[i]];

                try
                {
                    int newFocusRowIndex = 1;
                    foreach (SourceGrid.RowInfo r in itemRows)
                    {
                        newFocusRowIndex = r.Index;
                        // With two players or fewer, removing an active team is refused. Rows
                        // already removed in this loop stay removed, and the renumbering below is
                        // skipped.
                        if (iQSettings.Settings.NumPlayers <= 2 && gridTeams[r.Index, 2].DisplayText == "True")
                        {
                            MessageBox.Show(Resource1.ErrorRemoveTeamTwoTeamsActive, Resource1.iQSetup, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                        
                        iQSettings.Settings.RemoveTeam(gridTeams[r.Index, 1].DisplayText);

                        gridTeams.Rows.Remove(r.Index);
                    }
                    // Focus moves to the row above the last removed one; removing row 3 focuses
                    // row 2.
                    if (gridTeams.RowsCount > 1)
                    {
                        gridTeams.Selection.FocusRow(newFocusRowIndex - 1);
                    }
                     
                    // Removal leaves gaps in the numbers, so column 0 is rewritten from 1 for
                    // every remaining row.
                    for (int row = 1; row < gridTeams.RowsCount; row++)
                    {
                        gridTeams[row, 0] = new SourceGrid.Cells.Cell(row.ToString(), typeof(string));
                    }
                    InitComboTeams();
                    UpdateBuzzCount();
                    Dirty = true;
                }
                catch (Exception ex)
                {                    
                    ReportException(ex);
                }

                
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Win32 message ids for a key being pressed and released.
        /// </summary>
        const int WM_KEYDOWN = 0x100;
        const int WM_KEYUP = 0x101;

        /// <summary>
        /// Every path returns the base implementation's result, so key preview behaves as in the
        /// base form.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message msg)
        {
		    if (msg.Msg != WM_KEYDOWN && msg.Msg != WM_KEYUP)
                return base.ProcessKeyPreview(ref msg);

            int wp = (int)msg.WParam;
            
            
             return base.ProcessKeyPreview(ref msg);
        }

        /// <summary>
        /// Builds a DirectShow filter graph for the selected sound and runs it. The new graph is
        /// kept in the graphBuilder and mediaControl fields. The Play button is enabled only while
        /// a row is selected, as set by updateSoundUI.
        /// </summary>
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            try
            {
                graphBuilder = (IGraphBuilder)new FilterGraph();
                graphBuilder.RenderFile(selectedFile(), null);
                mediaControl = (IMediaControl)graphBuilder;
                mediaControl.Run();
            }
            catch(Exception ex)
            {
                ReportException(ex);
            }

        }

        /// <summary>
        /// Buzzer sounds use the WavSounds filter; correct and incorrect sounds use
        /// WavAndMp3Sounds. The chosen file is copied into the matching user folder, overwriting a
        /// file with the same name. It is then registered in Settings and the grid is reloaded.
        /// </summary>
        private void buttonAdd_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog o = new OpenFileDialog();
                o.Title = Resource1.SelectSoundFile;
            
                if (radioBuzzer.Checked)
                {
                    o.Filter = Resource1.WavSounds;
                }
                else
                {
                    o.Filter = Resource1.WavAndMp3Sounds;
                }

                if (o.ShowDialog() == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    string newSoundFile = Path.GetFileName(o.FileName);
                    if (radioBuzzer.Checked)
                    {
                        File.Copy(o.FileName, iQSettings.Settings.UserBuzzerSoundsDir + "\\" + newSoundFile, true);
                        // An empty team marks the new sound as unassigned, which is what
                        // buttonAddTeam_Click looks for.
                        iQSettings.Settings.BuzzFileToTeamMap[newSoundFile] = string.Empty;
                        loadBuzzerSounds();
                    }
                    else if (radioCorrectAnswer.Checked)
                    {
                        File.Copy(o.FileName, iQSettings.Settings.UserCorrectSoundsDir + "\\" + newSoundFile, true);
                        // New correct and incorrect sounds start included for use during the quiz.
                        iQSettings.Settings.CorrectSounds[newSoundFile] = true;
                        loadCorrectInCorrect(iQSettings.Settings.CorrectSounds);
                    }
                    else if (radioIncorrectAnswer.Checked)
                    {
                        File.Copy(o.FileName, iQSettings.Settings.UserIncorrectSoundsDir + "\\" + newSoundFile, true);
                        iQSettings.Settings.IncorrectSounds[newSoundFile] = true;
                        loadCorrectInCorrect(iQSettings.Settings.IncorrectSounds);
                    }
                    Dirty = true;

                }
            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is selected; otherwise only the first selected
        /// row's column 0 name is used. The user folder for the current category is tried first,
        /// then the built-in one. For example, "ding.wav" resolves to UserBuzzerSoundsDir\ding.wav
        /// if that file exists, otherwise to ButtonHitSoundsDir\ding.wav.
        /// </summary>
        private string selectedFile()
        {
            
                int[] rowsIndex = gridSounds.Selection.GetSelectionRegion().GetRowsIndex();
                if (rowsIndex.Length == 0)
                {
                    return "";
                }
                SourceGrid.RowInfo[] itemRows = new SourceGrid.RowInfo[rowsIndex.Length];
                for (int i = 0; i < itemRows.Length; i++)
                    itemRows[i] = gridSounds.Rows[rowsIndex[i]];
            // The final else covers the incorrect-answer category and any state where neither of
            // the first two buttons is checked.
            if (radioBuzzer.Checked)
            {
                string resultFile = iQSettings.Settings.UserBuzzerSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
                if (File.Exists(resultFile))
                {
                    return resultFile;
                }
                return iQSettings.Settings.ButtonHitSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
            }
            else if (radioCorrectAnswer.Checked)
            {
                string resultFile = iQSettings.Settings.UserCorrectSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
                if (File.Exists(resultFile))
                {
                    return resultFile;
                }
                return iQSettings.Settings.CorrectSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
            }
            else
            {
                string resultFile = iQSettings.Settings.UserIncorrectSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
                if (File.Exists(resultFile))
                {
                    return resultFile;
                }
                return iQSettings.Settings.IncorrectSoundsDir + "\\" + gridSounds[itemRows[0].Index, 0];
            }
            
        }

        /// <summary>
        /// CheckedChanged fires on both the button being checked and the button being cleared. The
        /// guard does the work only for the one that became checked.
        /// </summary>
        private void radioBuzzer_CheckedChanged(object sender, EventArgs e)
        {
            if (radioBuzzer.Checked)
            {
                m_currentPath = iQSettings.Settings.ButtonHitSoundsDir;
                // Redim to one row clears the old list down to the header before the new column
                // titles and rows are set.
                gridSounds.Redim(1, 2);
                gridSounds[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.SoundFragment);
                gridSounds[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.AssignToTeam);
                loadBuzzerSounds();
                checkDisableBuzzerSounds.Visible = true;

                // While buzzer sounds are disabled, the grid and the Add button are disabled too.
                // The two other categories always turn them back on.
                gridSounds.Enabled = !checkDisableBuzzerSounds.Checked;
                buttonAdd.Enabled = !checkDisableBuzzerSounds.Checked;
                updateSoundUI();
               
            }
        }

        /// <summary>
        /// Same setup as the buzzer case, but column 1 is an included check box and the
        /// disable-buzzer box is hidden.
        /// </summary>
        private void radioCorrectAnswer_CheckedChanged(object sender, EventArgs e)
        {
            if (radioCorrectAnswer.Checked)
            {
                m_currentPath = iQSettings.Settings.CorrectSoundsDir;
                gridSounds.Redim(1, 2);
                gridSounds[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.SoundFragment);
                gridSounds[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.UseDuringQuiz);
                loadCorrectInCorrect(iQSettings.Settings.CorrectSounds);
                updateSoundUI();
                checkDisableBuzzerSounds.Visible = false;
                gridSounds.Enabled = true;
                buttonAdd.Enabled = true;
            }
        }

        /// <summary>
        /// Mirrors the correct-answer handler with the incorrect sounds and folder.
        /// </summary>
        private void radioIncorrectAnswer_CheckedChanged(object sender, EventArgs e)
        {
            if (radioIncorrectAnswer.Checked)
            {
                m_currentPath = iQSettings.Settings.IncorrectSoundsDir;
                gridSounds.Redim(1, 2);
                gridSounds[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.SoundFragment);
                gridSounds[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.UseDuringQuiz);
                loadCorrectInCorrect(iQSettings.Settings.IncorrectSounds);
                updateSoundUI();
                checkDisableBuzzerSounds.Visible = false;
                gridSounds.Enabled = true;
                buttonAdd.Enabled = true;
            }
        }

        /// <summary>
        /// Resizes the grid to one row per map entry plus the header, then fills it in the map's
        /// enumeration order. Names are read-only, and each included flag becomes a check box.
        /// </summary>
        private void loadCorrectInCorrect(Dictionary<string, bool> filesToIncludedMap)
        {
            try
            {
                int row = 1;
                gridSounds.Redim(filesToIncludedMap.Count + 1, 2);
                foreach (KeyValuePair<string, bool> pair in filesToIncludedMap)
                {
                    gridSounds[row, 0] = new SourceGrid.Cells.Cell(Path.GetFileName(pair.Key), typeof(string));
                    gridSounds[row, 0].Editor.EditableMode = SourceGrid.EditableMode.None;

                    gridSounds[row, 1] = new SourceGrid.Cells.CheckBox(null, pair.Value);
                    row++;
                }
            }
            catch (Exception ex)
            {

                ReportException(ex);
            }
        }

        /// <summary>
        /// Fills one row per buzzer sound. Column 1 holds the assigned team name, edited through
        /// the comboTeams editor, so an empty value means no team.
        /// </summary>
        private void loadBuzzerSounds()
        {
            try
            {
                Dictionary<string, string> rslt = iQSettings.Settings.BuzzFileToTeamMap;
                int row = 1;
                gridSounds.Redim(rslt.Count + 1, 2);
                foreach (KeyValuePair<string, string> pair in rslt)
                {
                    gridSounds[row, 0] = new SourceGrid.Cells.Cell(Path.GetFileName(pair.Key), typeof(string));
                    gridSounds[row, 0].Editor.EditableMode = SourceGrid.EditableMode.None;

                    gridSounds[row, 1] = new SourceGrid.Cells.Cell(pair.Value);
                    gridSounds[row, 1].Editor = comboTeams;
                    row++;
                }
            }
            catch (Exception ex)
            {

                ReportException(ex);
            }
        }

        /// <summary>
        /// Tries Data\IQ\default\iqsounds under the startup folder first. For example, "buzz" gives
        /// StartupPath\Data\IQ\default\iqsounds\buzz. If that is missing, it returns the same path
        /// three levels up without checking that it exists.
        /// </summary>
        private string soundFolder(string dir)
        {
            string result = Application.StartupPath + "\\Data\\IQ\\default\\iqsounds\\" + dir;
            if (!Directory.Exists(result))
            {
                result = Application.StartupPath + "\\..\\..\\..\\Data\\IQ\\default\\iqsounds\\" + dir;
            }
            return result;
        }

        private void SoundGrid_SelectionChanged(object sender, EventArgs e)
        {
            updateSoundUI();
        }

        /// <summary>
        /// The Play button is enabled only while at least one row is selected, so selectedFile's
        /// empty-string case is not reached through it.
        /// </summary>
        private void updateSoundUI()
        {
            int[] rowsIndex = gridSounds.Selection.GetSelectionRegion().GetRowsIndex();
            buttonPlay.Enabled = (rowsIndex.Length > 0);

        }

        /// <summary>
        /// The first tab selection sets up the buzzer view and attaches ValueChangedSoundsEvent.
        /// m_soundsLoaded keeps that controller from being added again on later selections. The
        /// Play button state is refreshed on every tab change.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (!m_soundsLoaded)
            {
                gridSounds.Redim(1, 2);
                gridSounds[0, 0] = new SourceGrid.Cells.ColumnHeader(Resource1.SoundFragment);
                gridSounds[0, 1] = new SourceGrid.Cells.ColumnHeader(Resource1.AssignToTeam);
                gridSounds.Controller.AddController(new ValueChangedSoundsEvent(this));
                loadBuzzerSounds();
                m_currentPath = iQSettings.Settings.ButtonHitSoundsDir;
                m_soundsLoaded = true;
            }
            updateSoundUI();
            
        }


        /// <summary>
        /// Cancelling the folder dialog leaves the slide show folder and Dirty untouched.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog2.ShowDialog() == DialogResult.OK)
            {
                this.SlideShowFolder.Text = folderBrowserDialog2.SelectedPath;
                iQSettings.Settings.SlideShowDir = SlideShowFolder.Text;
                Dirty = true;
            }

            
        }

        /// <summary>
        /// The full path of the chosen tune is stored; unlike sound fragments, the file is not
        /// copied.
        /// </summary>
        private void buttonWelcomeTheme_Click(object sender, EventArgs e)
        {
            WelcomeMusicDialog.Filter = Resource1.WavAndMp3Sounds;
            if (WelcomeMusicDialog.ShowDialog() == DialogResult.OK)
            {
                WelcomeSound.Text = WelcomeMusicDialog.FileName;
                iQSettings.Settings.StartTune = WelcomeSound.Text;
                Dirty = true;
            }
            
        }

        /// <summary>
        /// Same as the welcome tune, but for the score tune stored in EndTune.
        /// </summary>
        private void buttonScoreTheme_Click(object sender, EventArgs e)
        {
            ScoreMusicDialog.Filter = Resource1.WavAndMp3Sounds;
            if (ScoreMusicDialog.ShowDialog() == DialogResult.OK)
            {
                ScoreSound.Text = ScoreMusicDialog.FileName;
                iQSettings.Settings.EndTune = ScoreSound.Text;
                Dirty = true;
            }

        }

        #endregion
    }
}

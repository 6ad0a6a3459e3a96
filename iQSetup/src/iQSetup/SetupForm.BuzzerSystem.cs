/*
 * Loads settings files, from code or from a file dropped on the form, and handles picking the
 * logo, animation and webcam avatar files, reporting errors, and choosing the buzzer device. A
 * separate radio handler for each device type rebuilds tabControl1 by removing and re-adding tab
 * pages in a fixed order. Each handler also sets which controls are enabled and, unless _loading
 * is set, writes a default KeypadString into the shared iQSettings.Settings. DeviceFromGUI maps
 * the checked radio to a BuzzerHAL.Device, and both the connection test and the animated device
 * picture are driven by that value. Handlers share the Dirty flag, _loading, _isHome and the
 * _lastUseRemoteControlValue / _useLastUseRemoteControlValue pair used to restore
 * checkBoxUseRemote.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using IQLib;
using System.Security;
using System.Security.Policy;
using BuzzerHAL;
using System.Collections.Generic;

namespace iQSetup
{
    public partial class SetupForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaces the current settings with those in file. When there are unsaved changes, the
        /// user is asked first: Yes saves and then loads, No discards the changes, and Cancel
        /// returns before anything is loaded. Any exception is shown through ReportException and is
        /// not rethrown, so callers such as the drag-drop path never see a failure.
        /// </summary>
        public void OpenFile(string file)
        {
            try
            {
                if (Dirty)
                {
                    switch (MessageBox.Show(Resource1.SaveSettingFile, Resource1.iQSetup, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            InternalSave();
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }

                // Reset before loading so that a flag left over from the previously opened file
                // cannot mark the new file as dirty at the end of this method.
                _missingFolder = false;

                // The selected tab index is captured before the load and written back afterwards,
                // so the user stays on the same tab position after the UI is refilled.
                int oldTabPageSelection = tabControl1.SelectedIndex;

                // The settings are read into the shared iQSettings.Settings object, with the
                // startup path passed alongside the file, and only then is the UI filled for the
                // same file.
                iQSettings.Settings.Load(file, Application.StartupPath);
                LoadUI(file);

                // Only the buzzer sound list is reloaded here. The correct and incorrect answer
                // lists are loaded by tabControl1_Selecting when the user changes tab.
                if (radioBuzzer.Checked)
                {
                    loadBuzzerSounds();
                    gridSounds.Refresh();
                }

                tabControl1.SelectedIndex = oldTabPageSelection;

                // Indicator is MissingImage, if missing => dirty
                _dirty = _missingFolder;
            }
            catch (Exception exc)
            {
                ReportException (exc);
            }
        }

        /// <summary>
        /// Only the first dropped path is used. Opening is deferred with BeginInvoke so the drop
        /// event returns, and the drag source lets go of the file, before the settings are read.
        /// Any exception here is swallowed with no message.
        /// </summary>
        private void SetupForm_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetData(DataFormats.FileDrop) is Array)
                {
                    string firstfile = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                    // Avoid filelock problem during DIR actions
                    BeginInvoke (m_DelegateOpenFile, new object[] { firstfile });
                    // to make the form active after BeginInvoke()
                    Activate();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Decides the cursor effect while dragging. Only the first path is checked, and it is a
        /// substring test rather than an extension test: "quiz.settings.bak" is accepted because it
        /// contains ".settings", while "quiz.txt" gets DragDropEffects.None.
        /// </summary>
        private void SetupForm_DragEnter(object sender, DragEventArgs e)
        {
            // add filetype filtering to only allow certain extensions
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                Array a = (Array) e.Data.GetData(DataFormats.FileDrop);
                if (a != null && a.Length >= 1)
                {
                    string path = a.GetValue(0).ToString();
                    if (path.Contains(".settings"))
                        e.Effect = DragDropEffects.Copy;
                    else
                        e.Effect = DragDropEffects.None;
                }
                else
                    e.Effect = DragDropEffects.None;
            }
            else
                e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// A cancelled dialog leaves both LogoFile and Dirty unchanged. Only an accepted file marks
        /// the settings as modified.
        /// </summary>
        private void buttonSelectLogoFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.Filter = "All image files (*.bmp,*.jpg,*.jpeg,*.png)|*.bmp;*.jpg;*.jpeg;*.png";

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                this.Dirty = true;
                this.LogoFile.Text = fileDialog.FileName;
            }
        }

        /// <summary>
        /// An empty LogoFile means no logo. Clearing it counts as a change that needs saving.
        /// </summary>
        private void buttonNoLogo_Click(object sender, EventArgs e)
        {
            this.LogoFile.Clear();
            this.Dirty = true;
        }

        /// <summary>
        /// Runs on every tab switch and reloads the sound grid from the settings for whichever
        /// sound radio is checked. If none of the three is checked, nothing is loaded.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (radioBuzzer.Checked)
            {
                loadBuzzerSounds();
            }
            else if (radioCorrectAnswer.Checked)
            {
                loadCorrectInCorrect(iQSettings.Settings.CorrectSounds);
            }
            else if (radioIncorrectAnswer.Checked)
            {
                loadCorrectInCorrect(iQSettings.Settings.IncorrectSounds);
            }
        }

        /// <summary>
        /// Team i is stored as the string "False" in TeamActive[i] and shown in grid row i + 1,
        /// column 2. For example, team 0 is in row 1. The checkbox cell is rebuilt from the stored
        /// string through stringToBool, so the grid cannot drift from the settings. If TeamActive
        /// is shorter than TeamNames, the index exception is reported and Dirty stays untouched.
        /// </summary>
        private void buttonDeactivateAll_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < iQSettings.Settings.TeamNames.Count; i++)
                {
                    iQSettings.Settings.TeamActive[i] = "False";
                    gridTeams[i+1, 2] = new SourceGrid.Cells.CheckBox(null, stringToBool(iQSettings.Settings.TeamActive[i]));
                }
                gridTeams.Refresh();
                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Captures a photo and saves it as a JPEG in AvatarDir. The image list is refreshed so the
        /// new name can be found in _nameToIndexMap, and the photo is then assigned to the selected
        /// team. Teams are assigned only when exactly one grid row is selected. Otherwise the file
        /// is still saved and the list refreshed.
        /// </summary>
        private void buttonWebCam_Click(object sender, EventArgs e)
        {
            try
            {
                WebCamCaptureForm form = new WebCamCaptureForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Bitmap bmp = form.Bitmap;
                    // The name comes from the current time with colons replaced. For example, a
                    // long time string of 14:05:09 gives "Cam_14_05_09.jpg". Two captures within
                    // the same second produce the same name.
                    string filename = "Cam_" + DateTime.Now.ToLongTimeString().Replace(":", "_") + ".jpg";
                    bmp.Save(System.IO.Path.Combine(iQSettings.Settings.AvatarDir, filename), System.Drawing.Imaging.ImageFormat.Jpeg);
                    form.Dispose();

                    RefreshImageList(true);
                    // Grid row numbers are one higher than team indexes, which is why the settings
                    // are written at row - 1.
                    var rows = gridTeams.Selection.GetSelectionRegion().GetRowsIndex();
                    int row;
                    int avatarindex;
                    if (rows.Length == 1)
                    {
                        row = rows[0];
                        // The map is keyed by the file name without its extension, and the key
                        // exists only after RefreshImageList(true) has run. A missing key throws,
                        // and the exception is reported by the catch below.
                        avatarindex = _nameToIndexMap[Path.GetFileNameWithoutExtension(filename)];

                        //handle GUI and iQSettings, don't wait for SelectImages to make it appear quicker
                        gridTeams[row, 3].Image = _imageCombo.Control.ImageList.Images[avatarindex];
                        gridTeams[row, 3].Value = Path.GetFileNameWithoutExtension(filename);
                        iQSettings.Settings.Avatars[row - 1] = filename;
                    }

                    Dirty = true;
                }
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Convenience overload that uses the generic setup caption.
        /// </summary>
        private void ReportException(Exception exc)
        {
            ReportException(exc, "Error in Quiz Setup");
        }

        /// <summary>
        /// Appends the timestamped full exception text to setup.log in QXEnvironment.LogFolder. A
        /// failure to write the log is ignored so the error box still appears, and that box names
        /// the log path even when the write failed.
        /// </summary>
        private void ReportException(Exception exc, string caption)
        {
            string logFile = Path.Combine(QXEnvironment.LogFolder, "setup.log");
            try
            {
                File.AppendAllText(logFile, string.Format("{0}: {1}{2}", DateTime.Now.ToString(), exc.ToString(), Environment.NewLine));
            }
            catch
            {
            }
            MessageBox.Show(string.Format("{0}\n\nMore information can be found in the logfile at '{1}'", exc.Message, logFile), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The keypad format label, keypad string, channel combo and CRS940 group are always shown
        /// or hidden together.
        /// </summary>
        private void ShowCRS940Settings(bool bShow)
        {
            labelKeypadFormat.Visible = bShow;
            labelKeypads.Visible = bShow;
            textBoxKeypadString.Visible = bShow;
            comboBoxChannel.Visible = bShow;
            groupBoxCBRS940.Visible = bShow;
        }

        /// <summary>
        /// When shown, the numbered device group is moved to the top of the CRS940 group so that
        /// both occupy the same spot, and it reuses the keypad format label text. Hiding it only
        /// changes visibility.
        /// </summary>
        private void ShowNumberedDeviceSettings(bool bShow)
        {
            if (bShow)
            {
                groupBoxDeviceSettings.Top = groupBoxCBRS940.Top;
                labelDeviceFormat.Text = labelKeypadFormat.Text;
                groupBoxDeviceSettings.Visible = true;
            }
            else
            {
                groupBoxDeviceSettings.Visible = false;
            }
        }

        /// <summary>
        /// Opens a temporary connection to the selected device type and shows an accept or cancel
        /// icon as the result. RF217, RF215, RF317 and virtual keypads pass the device string,
        /// CRS940 passes the keypad string, and all other devices pass an empty string. A failed
        /// connection to either Sony device also shows the help tip.
        /// </summary>
        private void buttonTestBuzzers_Click(object sender, EventArgs e)
        {
            IBuzzerHAL buzzer = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                HideSonyHelpTip();
                pictureBoxBuzzerTest.Image = null;
                // Forces the cleared picture to repaint now, because the connect call below runs
                // on the UI thread and would delay the repaint until it finished.
                pictureBoxBuzzerTest.Update();

                buzzer = BuzzerHAL.Factory.Create(DeviceFromGUI());
                string str = string.Empty;
                if (radioBuzzerRF217.Checked || radioBuzzerRF215.Checked || radioBuzzerRF317.Checked || radioBuzzerVirtualKeypads.Checked)
                {
                    str = textBoxDeviceString.Text;
                }
                else if (radioBuzzerReplyCRS940.Checked)
                {
                    str = textBoxKeypadString.Text;
                }
                // The form itself is passed to Connect together with the reply channel from
                // GetReplyChannel.
                buzzer.Connect(this, str, GetReplyChannel());

                if (buzzer.Connected)
                {
                    pictureBoxBuzzerTest.Image = Resource1.accept_32;
                }
                else
                {
                    pictureBoxBuzzerTest.Image = Resource1.Cancel2_32;
                    if (radioBuzzerSonyWired.Checked || radioBuzzerSonyWireless.Checked)
                        ShowSonyHelpTip();
                }
            }
            catch (Exception exc)
            {
                pictureBoxBuzzerTest.Image = Resource1.Cancel2_32;
                ReportException(exc, "Test Failed");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                // The finally block always disconnects and disposes the test device, whether the
                // test succeeded or threw, so the device is not left open. Errors while closing
                // are ignored.
                try
                {
                    if (buzzer != null)
                    {
                        buzzer.Disconnect();
                        buzzer.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the device for the first checked radio, tested in the order below. If no radio
        /// is checked, it falls back to UDP_USB.
        /// </summary>
        private BuzzerHAL.Device DeviceFromGUI()
        {
            if (radioBuzzerSonyWired.Checked)
                return BuzzerHAL.Device.UDP_USB;
            if (radioBuzzerSonyWireless.Checked)
                return BuzzerHAL.Device.UDP_RF;
            if (radioBuzzerReplyCRS940.Checked)
                return BuzzerHAL.Device.CRS940;
            if (radioBuzzerGamePort.Checked)
                return BuzzerHAL.Device.RETROUSB;
            if (radioBuzzerKeyboard.Checked)
                return BuzzerHAL.Device.KEYBOARD;
            if (radioBuzzerNone.Checked)
                return BuzzerHAL.Device.NONE;
            if (radioBuzzerRF217.Checked)
                return BuzzerHAL.Device.RF217;
            if (radioBuzzerRF215.Checked)
                return BuzzerHAL.Device.RF215;
            if (radioBuzzerRF317.Checked)
                return BuzzerHAL.Device.RF317;
            if (radioBuzzerVirtualKeypads.Checked)
                return BuzzerHAL.Device.QXKEYPAD;              
            return BuzzerHAL.Device.UDP_USB; // never here
        }

        /// <summary>
        /// Shows the picture for the selected device and slides it to a slot next to the matching
        /// radio. The slots run from 0 (RF217) to 11 (NONE), and these cases use 0 to 6 and 9 to
        /// 11. The test result icon is cleared because it belonged to the previously selected
        /// device.
        /// </summary>
        private void UpdateBuzzerImage()
        {
            pictureBoxBuzzerTest.Image = null;
            int idx = 0;
            switch (DeviceFromGUI())
            {
                case BuzzerHAL.Device.RF217:
                    pictureBoxBuzzerSystem.Image = Resource1.rf217;
                    idx = 0;
                    break;
                case BuzzerHAL.Device.RF215:
                    pictureBoxBuzzerSystem.Image = Resource1.rf215;
                    idx = 1;
                    break;
                case BuzzerHAL.Device.RF317:
                    pictureBoxBuzzerSystem.Image = Resource1.rf317;
                    idx = 2;
                    break;
                case BuzzerHAL.Device.CRS940:
                    pictureBoxBuzzerSystem.Image = Resource1.reply;
                    idx = 3;
                    break;
                case BuzzerHAL.Device.UDP_RF:
                    pictureBoxBuzzerSystem.Image = Resource1.buzzwireless;
                    idx = 4;
                    break;
                case BuzzerHAL.Device.UDP_USB:
                    pictureBoxBuzzerSystem.Image = Resource1.buzzwired;
                    idx = 5;
                    break;
                case BuzzerHAL.Device.RETROUSB:
                    pictureBoxBuzzerSystem.Image = Resource1.gameport;
                    idx = 6;
                    break;
                case BuzzerHAL.Device.QXKEYPAD:
                    pictureBoxBuzzerSystem.Image = Resource1.virtualkeypads;
                    idx = 9;
                    break;
                case BuzzerHAL.Device.KEYBOARD:
                    pictureBoxBuzzerSystem.Image = Resource1.keyboard;
                    idx = 10;
                    break;
                case BuzzerHAL.Device.NONE:
                    pictureBoxBuzzerSystem.Image = Resource1.NoBuzzer;
                    idx = 11;
                    break;
            }

            int firstRadioTop = radioBuzzerRF217.Top;
            int lastRadioBottom = radioBuzzerNone.Bottom;
            // The travel range is chosen so that at slot 11 the bottom of the picture lines up
            // with the bottom of the last radio. For example, a first top of 20, a last bottom of
            // 350 and a height of 66 give 264, so the step is 24 and KEYBOARD (slot 10) lands at
            // 20 + 240 = 260.
            int transitionHeight = lastRadioBottom - firstRadioTop - pictureBoxBuzzerSystem.Height;
            float step = transitionHeight / 11.0f;
            int newTop = firstRadioTop + (int)Math.Round(step * (idx));

            // Animates Top over 300 ms with ease-in and ease-out instead of jumping to the new
            // position.
            Transitions.Transition t = new Transitions.Transition(new Transitions.TransitionType_EaseInEaseOut(300));
            t.add(pictureBoxBuzzerSystem, "Top", newTop);
            t.run();
        }

        /// <summary>
        /// CheckedChanged fires both when the radio is checked and when it is unchecked, but the
        /// layout work happens only when it becomes checked. Dirty is set in both cases. The
        /// default range "1-50" is written only when the user makes the change, not while _loading,
        /// so a loaded file keeps its own KeypadString.
        /// </summary>
        private void radioBuzzerReplyCRS940_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioBuzzerReplyCRS940.Checked)
                {
                    if (! _loading)
                    {
                        iQSettings.Settings.KeypadString = "1-50";
                        textBoxKeypadString.Text = iQSettings.Settings.KeypadString;
                        LoadReplyTeams(false, "1-50");
                    }
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    UpdateBuzzerImage();
                    ShowNumberedDeviceSettings(false);

                    // All optional pages are removed and then re-added, so the tab order is always
                    // NamedReply, Sound, Screens, Advanced and then EndOfQuestion, whatever layout
                    // was there before. Removing a page that is not in the collection does
                    // nothing.
                    tabControl1.Controls.Remove(tabPageTeamsBuzz); // not needed => Sony devie settings
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageNamedReply);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);

                    // The end-of-question tab is shown only when _isHome is false. The same rule
                    // appears in every device handler.
                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = false;
                    if (radioBuzzerReplyCRS940.Checked)
                        checkBoxShowKlappertjes.Checked = false;
                    checkBoxNoInfoPanelOnBuzz.Enabled = false;
                    checkBoxShowKlappertjes.Enabled = true;
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    // Gives checkBoxUseRemote back the value saved by a keypad device handler and
                    // enables it again.
                    RestoreUseRemoteCheckbox();
                }

                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Game port devices use the fixed range "1-4", written to textBoxDeviceString rather than
        /// the CRS940 keypad box. The numbered device group is shown, and the carousel and
        /// klappertjes options are unchecked and locked.
        /// </summary>
        private void radioBuzzerGamePort_CheckedChanged(object sender, EventArgs e)
        {
            try
           {
                if (radioBuzzerGamePort.Checked)
                {
                    if (!_loading)
                    {
                        iQSettings.Settings.KeypadString = "1-4";
                        textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
                        LoadReplyTeams(false, "1-4");
                    }
                    UpdateBuzzerImage();
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    ShowNumberedDeviceSettings(true);

                    tabControl1.Controls.Remove(tabPageTeamsBuzz); // not needed => Sony devie settings
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageNamedReply);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);
                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = false;
                    checkBoxRotateCarrousel2.Checked = false;
                    checkBoxNoInfoPanelOnBuzz.Enabled = true;
                    checkBoxShowKlappertjes.Checked = false;
                    checkBoxShowKlappertjes.Enabled = false;
                    buttonTestBuzzers.Enabled = true;

                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    RestoreUseRemoteCheckbox();
                }

                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// There is no Checked test, so this runs when either Sony radio changes state. The tab
        /// rebuild runs only when the TeamsBuzz page is absent, so moving between wired and
        /// wireless keeps the existing tabs and grid. The buzz grid is reinitialised only for a
        /// user change, not during loading.
        /// </summary>
        private void radioBuzzerSonyWired_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateBuzzerImage();
                if (!tabControl1.Controls.Contains(tabPageTeamsBuzz)) //we need to add the tabs
                {
                    if (!_loading)
                        reinitBuzzGrid();
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    ShowNumberedDeviceSettings(false);

                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    // For Sony devices the TeamsBuzz page takes the first position, ahead of
                    // Sound, Screens, Advanced and EndOfQuestion.
                    tabControl1.Controls.Add(tabPageTeamsBuzz);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);
                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = true;
                    checkBoxNoInfoPanelOnBuzz.Enabled = true;
                    checkBoxShowKlappertjes.Enabled = true;
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    RestoreUseRemoteCheckbox();
                }

                // Runs whether or not the tabs were rebuilt, so the numbered device group is
                // hidden after every Sony radio change.
                ShowNumberedDeviceSettings(false);
                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Same flow as the wired Sony handler. This handler likewise runs on both check and
        /// uncheck, and rebuilds the tabs only when the TeamsBuzz page is missing.
        /// </summary>
        private void radioBuzzerSonyWireless_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateBuzzerImage();

                if (!tabControl1.Controls.Contains(tabPageTeamsBuzz)) //we need to add the tabs
                {
                    if (!_loading)
                        reinitBuzzGrid();

                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageTeamsBuzz);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);

                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    ShowNumberedDeviceSettings(false);

                    checkBoxRotateCarrousel2.Enabled = true;
                    checkBoxNoInfoPanelOnBuzz.Enabled = true;
                    checkBoxShowKlappertjes.Enabled = true;
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    RestoreUseRemoteCheckbox();
                }

                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// The keyboard default is an explicit comma list of ten numbers rather than a range, and
        /// the same string is passed to LoadReplyTeams. The carousel and klappertjes options are
        /// unchecked and locked.
        /// </summary>
        private void radioBuzzerKeyboard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioBuzzerKeyboard.Checked)
                {
                    if (!_loading)
                    {
                        iQSettings.Settings.KeypadString = "1,2,3,4,5,6,7,8,9,10";
                        textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
                        LoadReplyTeams(false, iQSettings.Settings.KeypadString);
                    }
                    UpdateBuzzerImage();
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    ShowNumberedDeviceSettings(false);

                    tabControl1.Controls.Remove(tabPageTeamsBuzz); // not needed => Sony devie settings
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageNamedReply);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);

                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = false;
                    checkBoxRotateCarrousel2.Checked = false;
                    checkBoxNoInfoPanelOnBuzz.Enabled = true;
                    checkBoxShowKlappertjes.Checked = false;
                    checkBoxShowKlappertjes.Enabled = false;
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    RestoreUseRemoteCheckbox();
                }

                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Selecting no device removes every optional tab and disables saving and testing. Only the
        /// remaining base tabs stay usable until another device is chosen.
        /// </summary>
        private void radioBuzzerNone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (radioBuzzerNone.Checked)
                {
                    tabControl1.Controls.Remove(tabPageTeamsBuzz);
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    UpdateBuzzerImage();
                    UpdateBuzzerImage();
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    ShowNumberedDeviceSettings(false);

                    buttonCancel.Enabled = false;
                    buttonSave.Enabled = false;
                    buttonSaveAs.Enabled = false;
                    buttonTestBuzzers.Enabled = false;
                    pictureBoxBuzzerTest.Visible = false;
                    RestoreUseRemoteCheckbox();
                }
                Dirty = true;
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }
        /// <summary>
        /// RF217 and RF317 share one configuration routine. Only the checked state of the radio
        /// decides which branch that routine takes.
        /// </summary>
        private void radioBuzzerRF217_CheckedChanged(object sender, EventArgs e)
        {
            ConfigureForQXKeypad(radioBuzzerRF217.Checked);
        }

        private void radioBuzzerRF317_CheckedChanged(object sender, EventArgs e)
        {
            ConfigureForQXKeypad(radioBuzzerRF317.Checked);
        }

        /// <summary>
        /// Marks the settings dirty on both check and uncheck. When checked, it seeds "1-20" unless
        /// loading, uses the named reply tab layout, and forces checkBoxUseRemote on and locked. It
        /// also sets _useLastUseRemoteControlValue so that the next call to
        /// RestoreUseRemoteCheckbox by another device handler puts the saved value back and unlocks
        /// the box. When unchecked, it only hides the numbered device group.
        /// </summary>
        private void ConfigureForQXKeypad(bool isRadioChecked)
        {
            try
            {
                Dirty = true;
                if (isRadioChecked)
                {
                    UpdateBuzzerImage();

                    if (!_loading)
                    {
                        iQSettings.Settings.KeypadString = "1-20";
                        textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
                        LoadReplyTeams(false, iQSettings.Settings.KeypadString);
                    }

                    tabControl1.Controls.Remove(tabPageTeamsBuzz); // not needed => Sony devie settings
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageNamedReply);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);
                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = false;
                    // The klappertjes checkbox takes its value from the settings instead of being
                    // forced off as it is for game port and keyboard.
                    checkBoxShowKlappertjes.Checked = iQSettings.Settings.ShowKlappertjes;
                    checkBoxNoInfoPanelOnBuzz.Enabled = false;
                    checkBoxShowKlappertjes.Enabled = true;
                    checkBoxUseRemote.Checked = true;
                    checkBoxUseRemote.Enabled = false;
                    _lastUseRemoteControlValue = checkBoxUseRemote.Checked;
                    _useLastUseRemoteControlValue = true;
                    checkBoxUseRemote.Checked = true;
                    checkBoxUseRemote.Enabled = false;
                    ShowNumberedDeviceSettings(true);
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                    
                }
                else
                {
                    ShowNumberedDeviceSettings(false);
                }
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }

        /// <summary>
        /// Same pattern as ConfigureForQXKeypad, with a default range of "1-100". The picture
        /// update and Dirty run even when this radio is being unchecked.
        /// </summary>
        private void radioBuzzerVirtualKeypads_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateBuzzerImage();
                Dirty = true;
                if (radioBuzzerVirtualKeypads.Checked)
                {
                    if (!_loading)
                    {
                        iQSettings.Settings.KeypadString = "1-100";
                        textBoxDeviceString.Text = iQSettings.Settings.KeypadString;
                        LoadReplyTeams(false, iQSettings.Settings.KeypadString);
                    }

                    tabControl1.Controls.Remove(tabPageTeamsBuzz); // not needed => Sony devie settings
                    tabControl1.Controls.Remove(tabPageNamedReply);
                    tabControl1.Controls.Remove(tabPageSound);
                    tabControl1.Controls.Remove(tabPageScreens);
                    tabControl1.Controls.Remove(tabPageAdvanced);
                    tabControl1.Controls.Remove(tabPageEndOfQuestion);

                    tabControl1.Controls.Add(tabPageNamedReply);
                    tabControl1.Controls.Add(tabPageSound);
                    tabControl1.Controls.Add(tabPageScreens);
                    tabControl1.Controls.Add(tabPageAdvanced);

                    if (!_isHome)
                        tabControl1.Controls.Add(tabPageEndOfQuestion);

                    checkBoxRotateCarrousel2.Enabled = false;
                    checkBoxShowKlappertjes.Checked = iQSettings.Settings.ShowKlappertjes;
                    checkBoxNoInfoPanelOnBuzz.Enabled = false;
                    checkBoxShowKlappertjes.Enabled = true;
                    checkBoxUseRemote.Checked = true;
                    checkBoxUseRemote.Enabled = false;
                    _lastUseRemoteControlValue = checkBoxUseRemote.Checked;
                    _useLastUseRemoteControlValue = true;
                    checkBoxUseRemote.Checked = true;
                    checkBoxUseRemote.Enabled = false;

                    ShowNumberedDeviceSettings(true);
                    ShowCRS940Settings(radioBuzzerReplyCRS940.Checked);
                    buttonCancel.Enabled = true;
                    buttonSave.Enabled = true;
                    buttonSaveAs.Enabled = true;
                    buttonTestBuzzers.Enabled = true;
                    pictureBoxBuzzerTest.Visible = true;
                }
            }
            catch (Exception exc)
            {
                ReportException(exc);
            }
        }
        /// <summary>
        /// Click is forwarded to the shared radio click handler, separately from the CheckedChanged
        /// handling above.
        /// </summary>
        private void radioBuzzerVirtualKeypads_Click(object sender, EventArgs e)
        {
            handleRadioClick(sender, e);
        }

        /// <summary>
        /// Called by device handlers that do not require the remote. A saved value is applied at
        /// most once, because the flag is cleared right after use. The checkbox is always enabled
        /// again, whether or not a value was restored.
        /// </summary>
        private void RestoreUseRemoteCheckbox()
        {
            if (_useLastUseRemoteControlValue)
            {
                checkBoxUseRemote.Checked = _lastUseRemoteControlValue;
            }
            _useLastUseRemoteControlValue = false; // we used the last value, so no longer needed to store it anymore
            checkBoxUseRemote.Enabled = true;
        }

		/// <summary>
		/// OpenFileDialog filters are alternating description and pattern entries joined by "|".
		/// Joining the two predefined filters with "|" therefore offers both the image and the
		/// video choices, as long as each filter is itself a complete description|pattern pair.
		/// </summary>
		private void buttonSelectAnimation_Click(object sender, System.EventArgs e)
		{
			var fileDialog = new OpenFileDialog();
			var filter1 = FileTypes.TextureImageFileFilter;
			var filter2 = FileTypes.VideoFileFilter;

            fileDialog.Filter = filter1 + "|" + filter2;

			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				WelcomeMovie.Text = fileDialog.FileName;
				Dirty = true;
			}
		}

		/// <summary>
		/// An empty WelcomeMovie means no welcome animation. Clearing it counts as a change that
		/// needs saving.
		/// </summary>
		private void buttonNoAnimation_Click(object sender, System.EventArgs e)
		{
			WelcomeMovie.Clear();
			Dirty = true;
		}
    }
}

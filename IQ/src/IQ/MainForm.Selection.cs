/*
 * Handles selection-driven behaviour of the main ribbon form: applying a chosen image to a picture
 * or to slide backgrounds, mirroring the editor selection into the property grid, enabling ribbon
 * commands and contextual tabs, keyboard shortcuts, opening files, and adding, pasting,
 * re-laying-out and moving between slides. Editor selection changes arrive in
 * slideEditorControl_SelectionChanged, which hands the selection to SelectInPropertyGridMulti and
 * then to the single- or multi-select ribbon update. Property change notifications from selected
 * objects are debounced through a timer before the grid is refreshed. Slide operations call
 * EndRunningTasks first and then keep the editor, thumbnail panel and table grid on the same slide
 * index.
 */
namespace IQ
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;

    using IQ.Dialogs;
    using IQ.Helpers;

    using IQLib;
    using IQLib.Dialogs;
    using IQLib.Helpers;
    using IQLib.Interfaces;
    using IQLib.UndoRedoInfra;
    using Resources = IQ.Properties.Resources;

    public partial class MainForm : RibbonForm, IProgressNotify
    {
        /// <summary>
        /// Puts the image either into the selected Picture or, when forceBackground is set or no
        /// Picture is selected, onto the background of every slide selected in the thumbnail panel;
        /// both paths end by refreshing the property grid and clipboard commands.
        /// </summary>
        private void SetImage(Image image, string fileName, bool forceBackground)
        {
            // A null image returns before any refresh, so nothing in the UI changes.
            if (image == null)
            {
                return;
            }

            // The format is read from the incoming image before any resize, so a PNG or GIF keeps
            // its flag even if a resized bitmap replaces it below.
            bool isPng = image.RawFormat.Guid == ImageFormat.Png.Guid;
            bool isGif = image.RawFormat.Guid == ImageFormat.Gif.Guid;

            // GIFs bypass the size check and are used exactly as given.
            if (!isGif)
            {
                Size maxSize = this.slideEditorControl.SourceDeviceRect.Size;
                // Compares pixel area, not each side: with a 1024x768 source rect (786,432 pixels)
                // a 2000x1000 image (2,000,000) is resized to that size, while a 3000x200 image
                // (600,000) is kept even though it is wider.
                if (image.Width * image.Height > maxSize.Width * maxSize.Height)
                {
                    var resized = BitmapUtils.ResizeImage(image, maxSize);
                    // The incoming image is disposed once replaced, so a caller must not use its
                    // own reference to the image afterwards.
                    image.Dispose();
                    image = resized;
                }
            }

            if (!forceBackground && this.Editor.SelectedItem != null && this.Editor.SelectedItem is Picture)
            {
                Picture pic = this.Editor.SelectedItem as Picture;

                // For a GIF the Picture's Image is not assigned here; the GIF is only loaded
                // through the raw-bytes path below, so a GIF with no existing file leaves the
                // picture's image unchanged.
                if (!isGif)
                {
                    pic.Removebackup();
                    pic.Image = image;
                }

                if (isPng || isGif)
                {
                    bool useAlphaChannel = false;

                    Bitmap bmp = image as Bitmap;
                    if (bmp != null)
                    {
                        // Only the top-left pixel is sampled: a PNG whose corner is opaque keeps
                        // border and drop shadow even if other pixels are transparent, and an
                        // image that is not a Bitmap never switches them off.
                        Color firstPixel = bmp.GetPixel(0, 0);
                        if (firstPixel.A != 255)
                        {
                            useAlphaChannel = true;
                        }
                    }

                    if (useAlphaChannel)
                    {
                        pic.Border = false;
                        pic.DropShadow = false;
                    }

                    // The whole file is read so the picture gets the GIF's original bytes rather
                    // than a decoded single bitmap.
                    if (isGif && !string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                    {
                        byte[] buffer = File.ReadAllBytes(fileName);
                        pic.FromRawBytes(buffer);
                    }
                }
            }
            else
            {
                // The same image instance is assigned to every selected slide, so all of them
                // share one object.
                List<int> selectedIndexes = this.thumbNailPanel1.SelectedIndexes;

                foreach (int i in selectedIndexes)
                {
                    this.Editor[i].BackgroundImage = image;
                }

                this.Refresh();
            }

            // Runs for both branches, after the image has been applied.
            this.OnAfterPropChanged(null);
            this.RefreshPropertyGrid();
            this.UpdateClipboardCommands();
        }

        /// <summary>
        /// Right-click opens a one-item menu for deleting the background whose file path is stored
        /// in the box's Tag; any other click loads that file as the current image.
        /// </summary>
        private void backgroundPickerBox_Click(object sender, EventArgs e)
        {
            try
            {
                MouseEventArgs me = e as MouseEventArgs;
                if (me != null && me.Button == MouseButtons.Right)
                {
                    PictureBox box = sender as PictureBox;
                    string path = box.Tag as string;

                    ContextMenu menu = new ContextMenu();
                    MenuItem mi = new MenuItem();
                    mi.Tag = path;
                    mi.Text = string.Format("{0} '{1}'", Resources.DeleteBackground, Path.GetFileName(path));
                    mi.Click += DeleteBackgroundMenuClick;
                    menu.MenuItems.Add(mi);
                    // Deleting is only enabled when the file's directory string equals the custom
                    // backgrounds folder exactly, so built-in backgrounds show the item greyed
                    // out.
                    mi.Enabled = Path.GetDirectoryName(path) == QXEnvironment.CustomBackgroundsFolder;

                    // Returning here still runs the finally block, which only resets the cursor.
                    menu.Show(sender as Control, me.Location);
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                PictureBox picBox = (PictureBox)sender;
                // Reading the bytes into a MemoryStream first means GDI+ does not keep the file
                // open, unlike loading the image straight from the path.
                using (Bitmap bmp = System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(picBox.Tag as string))) as Bitmap)
                {
                    this.SetImage(bmp);
                }
                // The slide is marked dirty only after the image has been applied without
                // throwing.
                this.slideEditorControl.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void DeleteBackgroundMenuClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A hidden grid is not refreshed; it picks up current values when it is next shown and
        /// selected into.
        /// </summary>
        public void RefreshPropertyGrid()
        {
            if (this.PropertyGrid.Visible)
            {
                this.PropertyGrid.Refresh();
            }
        }

        /// <summary>
        /// Copies the slide items into a List&lt;object&gt; so they can go through the common
        /// multi-select path.
        /// </summary>
        private void SelectSlideItemsInPropertyGrid(List<SlideItem> toSelect)
        {
            List<object> ntoselect = new List<object>();
            toSelect.ForEach(o => ntoselect.Add(o));
            SelectInPropertyGridMulti(ntoselect);
        }

        private void SelectInPropertyGridSingle(object toSelect)
        {
            SelectInPropertyGridMulti(new List<object> { toSelect });
        }

        /// <summary>
        /// Keeps the property grid's selection and this form's PropertyChanged subscriptions in
        /// step: the old objects are unsubscribed before the new ones are subscribed, so an object
        /// that stays selected is not subscribed twice. When the grid is hidden nothing changes,
        /// including subscriptions.
        /// </summary>
        private void SelectInPropertyGridMulti(List<object> toSelect)
        {
            if (this.PropertyGrid.Visible)
            {
                foreach (var o in this.PropertyGrid.SelectedObjects)
                {
                    INotifyPropertyChanged ipc = o as INotifyPropertyChanged;
                    if (ipc != null)
                    {
                        ipc.PropertyChanged -= selectedItem_PropertyChanged;
                    }
                }

                if (toSelect != null)
                {
                    // One object uses SelectedObject and several use SelectedObjects, clearing the
                    // other property first so the grid does not mix the two.
                    if (toSelect.Count == 1)
                    {
                        this.PropertyGrid.SelectedObjects = null;
                        this.PropertyGrid.SelectedObject = toSelect[0];
                    }
                    else
                    {
                        this.PropertyGrid.SelectedObject = null;
                        this.PropertyGrid.SelectedObjects = toSelect.ToArray();
                    }

                    // Reads SelectedObjects back from the grid, which also holds the single object
                    // set through SelectedObject, so both cases are subscribed.
                    foreach (var o in this.PropertyGrid.SelectedObjects)
                    {
                        INotifyPropertyChanged ipc = o as INotifyPropertyChanged;
                        if (ipc != null)
                        {
                            ipc.PropertyChanged += selectedItem_PropertyChanged;
                        }
                    }
                }
                else
                {
                    // A null list clears the grid and leaves no object subscribed from here.
                    this.PropertyGrid.SelectedObject = null;
                    this.PropertyGrid.SelectedObjects = null;
                }
            }
        }

        private void ResetPropertyGrid()
        {
            // Passing null takes the clearing branch of SelectInPropertyGridMulti.
            this.SelectInPropertyGridMulti(null);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Redirects plain letter and digit keys typed while the editor has focus into the text
            // box. Keys.D0 is 48 and Keys.Z is 90; a Shift modifier sets a high bit (Shift+A is
            // 0x10041), so shifted keys fall outside the range and are not redirected.
            if ((keyData & Keys.Control) == 0 && (keyData & Keys.Alt) == 0
                && ((int)keyData) >= ((int)Keys.D0) && ((int)keyData) <= ((int)Keys.Z)
                && !this.textBoxTextItem.Focused && this.textBoxTextItem.Enabled
                && this.Editor.ContainsFocus)
            {
                this.textBoxTextItem.Focus();
                // The key code cast to char gives the upper-case letter (Keys.A becomes 'A'), so
                // it is lower-cased; SendKeys queues it so it arrives after focus has moved to the
                // text box.
                SendKeys.Send(char.ToLowerInvariant((char)keyData).ToString());
                return true;
            }

            // Page keys clear the editor selection before moving so no item stays selected on the
            // slide being left.
            if (keyData == Keys.PageDown)
            {
                this.slideEditorControl.ResetSelection();
                NextSlide();
                return true;
            }
            if (keyData == Keys.PageUp)
            {
                this.slideEditorControl.ResetSelection();
                PrevSlide();
                return true;
            }
            if (keyData == Keys.F1)
            {
                this.applicationButton.Expanded = true;
                this.superTabControl1.SelectedTab = this.superTabItemInfo;
                return true;
            }
            // Alt+R opens the backstage on the recent files tab.
            if (keyData == (Keys.R | Keys.Alt))
            {
                this.applicationButton.Expanded = true;
                this.superTabControl1.SelectedTab = this.superTabItemRecentFiles;
                return true;
            }
            if (keyData == (Keys.F | Keys.Control))
            {
                this._commandFind.Execute();
                return true;
            }
            if (keyData == (Keys.F | Keys.Alt))
            {
                this.applicationButton.Expanded = true;
                return true;
            }
            if (keyData == (Keys.O | Keys.Control))
            {
                this._commandFileOpen.Execute();
                return true;
            }
            if (keyData == (Keys.S | Keys.Control))
            {
                this._commandFileSave.Execute();
                return true;
            }
            if (keyData == (Keys.N | Keys.Control))
            {
                this.applicationButton.Expanded = true;
                this.superTabControl1.SelectedTab = this.superTabItemNew;
                return true;
            }
            if (keyData == (Keys.F3 | Keys.Shift))
            {
                this.ChangeTextCase();
                return true;
            }
            // quid 553 need to check if delete pressed in property grid.
            if (keyData == Keys.Delete && !this.textBoxItemSpeechText.ContainsFocus && !this.textBoxNotes.ContainsFocus
                && !this.textBoxTextItem.ContainsFocus && !this.PropertyGrid.ContainsFocus)
            {
                // Only shapes, sound items and speech items are deleted by the Delete key; any
                // other selection falls through to the base handler.
                if (this.Editor.SelectedItem is Shape)
                {
                    this._commandDeleteShape.Execute();
                    return true;
                }

                if (this.Editor.SelectedItem is SoundItem)
                {
                    this._commandRemoveAudio.Execute();
                    return true;
                }

                if (this.Editor.SelectedItem is IQLib.SpeechItem)
                {
                    this._commandSpeechDelete.Execute();
                    return true;
                }
            }

            // Keys not handled above keep their normal processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void toolStripButtonGrid_Click(object sender, EventArgs e)
        {
            try
            {
                // The command's exceptions are reported here instead of escaping the click
                // handler.
                this._commandViewModeTable.Execute();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void ShowGrid()
        {
            // Does nothing when the grid is already visible; otherwise the browser and editor are
            // hidden and the table is rebuilt before it appears.
            if (!this.Grid.Visible)
            {
                if (this._browser != null)
                {
                    this._browser.Visible = false;
                }
                this.Editor.Visible = false;
                this.Grid.RefreshTable();
                this.Grid.Visible = true;
            }
        }

        private void toolStripButtonEditor_Click(object sender, EventArgs e)
        {
            try
            {
                this._commandViewModeGraphical.Execute();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Unlike ShowGrid this runs every time and, if an item is selected, puts it back into the
        /// property grid.
        /// </summary>
        private void ShowEditor()
        {
            this.Grid.Visible = false;
            this.Editor.Visible = true;
            if (this._browser != null)
            {
                this._browser.Visible = false;
            }
            if (this.Editor.SelectedItem != null)
            {
                this.SelectInPropertyGridMulti(new List<object> { this.Editor.SelectedItem });
            }
        }

        private void slideEditorControl_SelectionChanged(List<object> newSelection)
        {
            try
            {
                // The flag stays set while ribbon controls are being filled in, and the finally
                // block clears it even when an exception is reported.
                this._isLoadingUI = true;

                this.EndRunningTasks();

                // The wait cursor is shown only when a video item is selected.
                bool hasMedia = newSelection.OfType<VideoItem>().Count() > 0;
                if (hasMedia)
                {
                    using (new WaitCursor())
                    {
                        this.SelectInPropertyGridMulti(newSelection);
                    }
                }
                else
                {
                    this.SelectInPropertyGridMulti(newSelection);
                }

                // Only SlideItem objects are counted: two or more enable the align and same-size
                // commands; one or more enable grow, shrink and ordering; zero disables all of
                // them.
                int numSlideItemsSelected = newSelection.OfType<SlideItem>().Count();

                bool multiSelect = numSlideItemsSelected > 1;
                this._commandAlignBottom.Enabled = multiSelect;
                this._commandAlignTop.Enabled = multiSelect;
                this._commandAlignLeft.Enabled = multiSelect;
                this._commandAlignRight.Enabled = multiSelect;
                this._commandMakeSameHeight.Enabled = multiSelect;
                this._commandMakeSameWidth.Enabled = multiSelect;
                this._commandMakeSameWidthAndHeight.Enabled = multiSelect;

                bool singleItemSelected = numSlideItemsSelected > 0;
                this._commandGrowObject.Enabled = singleItemSelected;
                this._commandShrinkObject.Enabled = singleItemSelected;

                this.buttonItemOrder.Enabled = singleItemSelected;
                this._commandBringToFront.Enabled = singleItemSelected;
                this._commandSendToBack.Enabled = singleItemSelected;
                this._commandBringForward.Enabled = singleItemSelected;
                this._commandSendBackward.Enabled = singleItemSelected;

                // The single-select path also handles an empty selection and one whose first
                // object is not a SlideItem, such as a slide.
                if (multiSelect)
                {
                    this.UpdateRibbonForMultiSelect(newSelection);
                }
                else
                {
                    this.UpdateRibbonForSingleSelect(newSelection);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
            finally
            {
                this._isLoadingUI = false;
            }
        }

        /// <summary>
        /// With several items selected the text box is cleared and disabled, and each contextual
        /// tab is enabled if any selected item is of its kind.
        /// </summary>
        private void UpdateRibbonForMultiSelect(List<object> e)
        {
            this.textBoxTextItem.Enabled = false;
            this.textBoxTextItem.Clear();

            bool anyText = e.OfType<ITextItem>().Count() > 0;
            this.EnableTextItemTools(anyText);
            this.EnableGradientFillTools(anyText);

            // The picture tab's items are enabled first and four single-picture commands are
            // disabled after, so this order must stay for them to end up off when two or more
            // pictures are selected.
            int numPictures = e.OfType<Picture>().Count();
            this.ribbonTabItemPictureTools.EnableAllItems(numPictures > 0);
            this.ShowContextualTab(this.ribbonTabItemPictureTools, numPictures > 0);

            if (numPictures > 1)
            {
                this._commandPictureEffectStart.Enabled = false;
                this._commandPictureEffectStop.Enabled = false;
                this._commandPictureSelectPicture.Enabled = false;
                this._commandSelectVideo.Enabled = false;
            }

            // Each shown tab is also made the selected tab, so when several kinds are selected the
            // last one shown in this order wins; pictures plus shapes leave shape tools selected.
            bool anyVideo = e.OfType<VideoItem>().Count() > 0;
            this.ribbonTabItemVideoTools.EnableAllItems(anyVideo);
            this.ShowContextualTab(this.ribbonTabItemVideoTools, anyVideo);

            bool anySoundItem = e.OfType<SoundItem>().Count() > 0;
            this.ribbonTabItemAudioTools.EnableAllItems(anySoundItem);
            this.ShowContextualTab(this.ribbonTabItemAudioTools, anySoundItem);

            bool anySpeechItem = e.OfType<SpeechItem>().Count() > 0;
            this.ribbonTabItemSpeechTools.EnableAllItems(anySpeechItem);
            this.ShowContextualTab(this.ribbonTabItemSpeechTools, anySpeechItem);

            bool anyShapeItem = e.OfType<Shape>().Count() > 0;
            this.ribbonTabItemShapeTools.EnableAllItems(anyShapeItem);
            this.ShowContextualTab(this.ribbonTabItemShapeTools, anyShapeItem);
        }

        private void UpdateRibbonForSingleSelect(List<object> selectedItemsOrEmpty)
        {
            try
            {
                // An empty selection leaves selectedItem null, which fails every type test below:
                // every contextual tab is hidden and the text tools are disabled.
                object selectedItem = null;
                if (selectedItemsOrEmpty.Count > 0)
                {
                    selectedItem = selectedItemsOrEmpty[0];
                }

                // Fill colour and fill type commands apply only to slides, answers and question
                // text.
                this.EnableFillTools(selectedItem is Slide || selectedItem is Answer || selectedItem is QuestionText);

                IQLib.Picture selectedPictureItem = selectedItem as IQLib.Picture;
                if (selectedPictureItem != null)
                {
                    this.ribbonTabItemPictureTools.EnableAllItems();
                    this.UpdatePictureToolsRibbon(selectedPictureItem);
                    this.ShowContextualTab(this.ribbonTabItemPictureTools);
                }
                else
                {
                    this.HideContextualTab(this.ribbonTabItemPictureTools);
                }

                ITextItem selectedTextItem = selectedItem as ITextItem;
                if (selectedTextItem != null)
                {
                    if (!(selectedTextItem is Shape))
                    {
                        this.RibbonGoHome();
                    }

                    this.textBoxTextItem.Enabled = true;
                    this.textBoxTextItem.Text = selectedTextItem.Text;
                    this.textBoxTextItem.SelectAll();

                    // The text box is focused and the item remembered in Tag only when the Home
                    // tab is showing and the item is not the remembered one. Selecting the same
                    // item again clears Tag and focuses the editor, so repeated selections of one
                    // item alternate between the text box and the editor.
                    if (this.textBoxTextItem.Tag != selectedTextItem && this.RibbonControl.SelectedRibbonTabItem == this.ribbonTabItemHome)
                    {
                        this.textBoxTextItem.Focus();
                        this.textBoxTextItem.Tag = selectedTextItem;
                    }
                    else
                    {
                        this.textBoxTextItem.Tag = null;
                        this.Editor.Focus();
                    }

                    this.EnableTextItemTools(true);
                    this.UpdateFontRibbonTools();
                }
                else
                {
                    this.EnableTextItemTools(false);
                    this.textBoxTextItem.Clear();
                    this.textBoxTextItem.Enabled = false;
                    this.textBoxTextItem.Tag = null;
                }

                IQLib.SoundItem selectedSoundItem = selectedItem as IQLib.SoundItem;
                if (selectedSoundItem != null)
                {
                    this.ribbonTabItemAudioTools.EnableAllItems();
                    this.UpdateSoundRibbonTools(selectedSoundItem);
                    this.ShowContextualTab(this.ribbonTabItemAudioTools);
                }
                else
                {
                    this.HideContextualTab(this.ribbonTabItemAudioTools);
                }

                IQLib.VideoItem selectedVideoItem = selectedItem as IQLib.VideoItem;
                if (selectedVideoItem != null)
                {
                    // The video item is given this form's media player before the video ribbon is
                    // updated from it.
                    selectedVideoItem.MediaPlayer = this.MediaPlayer;
                    this.ribbonTabItemVideoTools.EnableAllItems();
                    this.UpdateVideoRibbonTools(selectedVideoItem);
                    this.ShowContextualTab(this.ribbonTabItemVideoTools);
                }
                else
                {
                    this.HideContextualTab(this.ribbonTabItemVideoTools);
                }

                IQLib.SpeechItem selectedSpeechItem = selectedItem as IQLib.SpeechItem;
                if (selectedSpeechItem != null)
                {
                    this.ribbonTabItemSpeechTools.EnableAllItems();
                    this.UpdateSpeechRibbonTools(selectedItem as IQLib.SpeechItem);
                    this.ShowContextualTab(this.ribbonTabItemSpeechTools);
                }
                else
                {
                    this.HideContextualTab(this.ribbonTabItemSpeechTools);
                }

                IQLib.Shape selectedShapeItem = selectedItem as IQLib.Shape;
                if (selectedShapeItem != null)
                {
                    this.ribbonTabItemShapeTools.EnableAllItems();
                    this.UpdateShapeRibbonTools(selectedShapeItem);
                    this.ShowContextualTab(this.ribbonTabItemShapeTools);
                }
                else
                {
                    this.HideContextualTab(this.ribbonTabItemShapeTools);
                }

                IQLib.Answer selectedAnswerItem = selectedItem as IQLib.Answer;
                if (selectedAnswerItem != null)
                {
                    // Gradient tools follow the answer's HasCustomizableFill, and are only filled
                    // from its gradient when that is true.
                    this.EnableGradientFillTools(selectedAnswerItem.HasCustomizableFill);
                    if (selectedAnswerItem.HasCustomizableFill)
                    {
                        this.UpdateGradientFillRibbonTools(selectedAnswerItem.GradientFill);
                    }
                }

                IQLib.QuestionText selectedQuestionItem = selectedItem as IQLib.QuestionText;
                if (selectedQuestionItem != null)
                {
                    this.EnableGradientFillTools(true);
                    this.UpdateGradientFillRibbonTools(selectedQuestionItem.GradientFill);
                }

                IQLib.Slide selectedSlideItem = selectedItem as IQLib.Slide;
                if (selectedSlideItem != null)
                {
                    this.UpdateSlideRibbonTools(selectedSlideItem);
                }

                // Clipboard commands are updated after all tabs have been set for the new
                // selection.
                this.UpdateClipboardCommands();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void ShowContextualTab(RibbonTabItem tabItem, bool show)
        {
            if (show)
            {
                this.ShowContextualTab(tabItem);
            }
            else
            {
                this.HideContextualTab(tabItem);
            }
        }

        /// <summary>
        /// The tab is made visible and the layout recalculated before it is selected.
        /// </summary>
        private void ShowContextualTab(RibbonTabItem tabItem)
        {
            tabItem.Visible = true;
            this.RibbonControl.RecalcLayout();
            this.RibbonControl.SelectedRibbonTabItem = tabItem;
        }

        /// <summary>
        /// Items are disabled before the tab is hidden; if the hidden tab was the selected one, the
        /// ribbon moves to Home so it is not left on an invisible tab.
        /// </summary>
        private void HideContextualTab(RibbonTabItem tabItem)
        {
            tabItem.EnableAllItems(false);
            tabItem.Visible = false;
            this.RibbonControl.RecalcLayout();
            if (this.RibbonControl.SelectedRibbonTabItem == tabItem)
            {
                this.RibbonGoHome();
            }
        }

        /// <summary>
        /// Turns the font, case and transparency commands on or off together.
        /// </summary>
        private void EnableTextItemTools(bool enable)
        {
            this._commandGrowFont.Enabled = enable;
            this._commandShrinkFont.Enabled = enable;
            this._commandChangeCase.Enabled = enable;
            this._commandSetFont.Enabled = enable;
            this._commandFontSize.Enabled = enable;
            this._commandFontBold.Enabled = enable;
            this._commandFontItalic.Enabled = enable;
            this._commandFontStrike.Enabled = enable;
            this._commandFontUnderline.Enabled = enable;
            this._commandFontColor.Enabled = enable;
            this._commandFontShadow.Enabled = enable;

            this.buttonItemTextTransparency.Enabled = enable;
            this._commandTextTransparency.Enabled = enable;
            this._commandBackgroundTransparency.Enabled = enable;
        }

        /// <summary>
        /// Turns both fill colours and every fill type command on or off together.
        /// </summary>
        private void EnableFillTools(bool enable)
        {
            this._commandFillColor1.Enabled = enable;
            this._commandFillColor2.Enabled = enable;

            this._commandFillTypeSolid.Enabled = enable;
            this._commandFillTypeHorizontal.Enabled = enable;
            this._commandFillTypeVertical.Enabled = enable;
            this._commandFillTypeForwardDiagonal.Enabled = enable;
            this._commandFillTypeBackwardDiagonal.Enabled = enable;
            this._commandFillTypeCenter.Enabled = enable;
        }

        /// <summary>
        /// Debounces change notifications: each event restarts the timer, so a burst of property
        /// changes produces one refresh after the interval, and only the last event's arguments are
        /// kept.
        /// </summary>
        private void selectedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this._propertyChangedEventArgs = e;
            this._propertyGridDebounceTimer.Stop();
            this._propertyGridDebounceTimer.Start();
        }

        private void _propertyGridDebounceTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first makes each timer start fire only once.
                this._propertyGridDebounceTimer.Stop();
                this.RefreshPropertyGrid();
                // Only the last stored event's property name is checked, so a Notes change
                // followed quickly by another property change does not update the notes box.
                if (this.textBoxNotes.Visible && this._propertyChangedEventArgs.PropertyName == "Notes")
                {
                    UpdateNotes(this.Editor.Slide as Question);   // temp work around
                }
            }
            catch (Exception ec)
            {
                // Failures are logged rather than reported to the user.
                Utils.LogException(ec);
            }
        }

        internal void OpenFile(String file)
        {
            try
            {
                // A dangling-media window left from the previous file is closed before the new
                // file loads.
                if (this._danglingMediaForm != null)
                {
                    this._danglingMediaForm.Close();
                    this._danglingMediaForm = null;
                }

                this.CloseBackstage();
                // The file is added to the recent list before loading, so it stays there even if
                // the load fails.
                this._recentlyOpenedMgr.Add(file);
                Cursor.Current = Cursors.WaitCursor;
                // The property grid and thumbnail selection are cleared before loading; if loading
                // throws, they stay cleared.
                this.SelectInPropertyGridMulti(null);
                this.ThumbNails.ResetSelection();

                this.Editor.LoadFile(file, this._lv.GetLicenseID());
                this._categoriesDirty = true;

                // A file with more than five slides on a non-activated licence opens with the
                // property grid, exports and saving disabled; six slides triggers this, five does
                // not.
                if (!this.LicActivated && this.Editor.SlideCount > 5)
                {
                    if (!_lv.IsLiveOnly)
                    {
                        MessageBox.Show(Resources.OpenQuizNonActivated, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(Resources.OpenQuizLiveOnly, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    this.PropertyGrid.Enabled = false;
                    this.buttonItemExportToExcel.Enabled = false;
                    this.buttonItemExportToPDF.Enabled = false;
                    this.buttonItemExportToHTML.Enabled = false;
                    this.buttonItemFileSaveAs.Enabled = false;
                    this.buttonItemFileSave.Enabled = false;
                }

                this.ResetThumbNails();
                this.Editor.ResetThumbnailCache();

                if (MainForm.Instance.Grid.Visible)
                {
                    MainForm.Instance.Grid.RefreshTable();
                }

                this.SetCaption();
                // Selects the first slide into the property grid, so the loaded file is expected
                // to have at least one slide.
                this.SelectInPropertyGridSingle(this.Editor[0]);
                this.Editor.Focus();

                // Every blob reference in the store is checked; any reported problems open a
                // modeless window owned by this form.
                BlobValidator sv = new BlobValidator(this.Editor.Store.Storage, null, true);
                this.Editor.Store.visit(sv);
                if (sv.Results.Count > 0)
                {
                    this._danglingMediaForm = new Dialogs.DanglingMediaForm(sv.Results);
                    this._danglingMediaForm.Owner = this;
                    this._danglingMediaForm.Show();
                }
            }
            catch (LoadNotAuthorizedException e)
            {
                // The message depends on whether the protected quiz may still be played; the
                // return still runs the finally block that resets the cursor.
                if (e.CanPlay)
                {
                    MessageBox.Show(IQLib.Resources.ProtectedQuizCanPlay, IQLib.Resources.ProtectedQuizMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show(IQLib.Resources.ProtectedQuiz, IQLib.Resources.ProtectedQuizMessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Inserts at the editor's current slide or appends at the end, adds the matching
        /// thumbnail, pre-formats the slide with a painter using this form's graphics, then moves
        /// the editor, thumbnails and grid to the new index.
        /// </summary>
        public Slide AddSlide(ISlideFormatter formatter, bool insertAtCurrentLocation)
        {
            this.EndRunningTasks();
            Slide newSlideItem = null;
            int newSlideItemIndex = 0;
            if (insertAtCurrentLocation)
            {
                newSlideItem = this.Editor.InsertSlide(formatter);
                newSlideItemIndex = this.Editor.CurrentSlide;
                this.thumbNailPanel1.insertThumbNail(newSlideItemIndex);
            }
            else
            {
                newSlideItem = this.Editor.AddSlide(formatter);
                // An appended slide is the last one, so its index is the slide count minus one.
                newSlideItemIndex = this.Editor.SlideCount - 1;
                this.thumbNailPanel1.addThumbNail();
            }

            // The Graphics object is only used for pre-formatting and is disposed before
            // navigation.
            using (Graphics g = this.CreateGraphics())
            {
                SlidePainter painter = SlidePainterFactory.painterForSlide(newSlideItem, g);
                painter.PreFormat(newSlideItem);
            }

            this.Editor.GotoSlide(newSlideItemIndex);
            this.Editor.MultiSelected = false;
            this.thumbNailPanel1.SelectThumbNail(newSlideItemIndex);
            this.thumbNailPanel1.UpdateThumbNail(newSlideItemIndex);
            if (this.Grid.Visible)
            {
                this.Grid.RefreshTable();
                this.Grid.SelectSlide(newSlideItemIndex);
            }
            return newSlideItem;
        }

        /// <summary>
        /// Paste slide(s) from the clipboard
        /// </summary>
        /// <exception cref="System.Exception">Thrown when the clipboard content cannot be read as slides</exception>
        public void PasteSlide()
        {
            // Pasting is refused on a non-activated licence once there are five slides, so the
            // document can reach five slides but not more.
            using (new WaitCursor())
            {
                this.EndRunningTasks();
                if (!this.LicActivated && Editor.SlideCount >= 5)
                {
                    MessageBox.Show(Resources.MaxQuestionsLimit, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                string format = Question.ClipboardFormat;

                // When masters are shown, category data is read instead of question data.
                if (MainForm.Instance.Editor.Store.ShowMasters)
                {
                    format = Category.ClipboardFormat;
                }

                if (!CopyPasteCommands.IsFormatAvailable(format))
                {
                    return;
                }

                // The format is known to be available, so a result that is not CopyStorage is
                // treated as a failure and thrown to the caller.
                CopyStorage copied = CopyPasteCommands.GetFromClipboard(format) as CopyStorage;
                if (copied == null)
                {
                    throw new Exception(Resources.ClipboardPasteFailed);
                }

                List<Slide> il = new List<Slide>(copied.slides);
                il.Reverse();  // even more of a hack.  to paste in order
                // If the clipboard holds no slides the index stays 0 and the editor moves to the
                // first slide.
                int newSlideItemIndex = 0;
                foreach (Slide newSlideItemSource in il)
                {
                    // Each slide is attached to the current slide store and its blobs are loaded
                    // from the copied storage before it is inserted.
                    newSlideItemSource.FixSlideStoreAfterPaste(this.Editor.Slide.SlideStore);
                    newSlideItemSource.loadBlobsFromStorage(copied);

                    newSlideItemIndex = this.Editor.InsertSlide(newSlideItemSource);
                    this.thumbNailPanel1.insertThumbNail(newSlideItemIndex);
                    this.thumbNailPanel1.UpdateThumbNail(newSlideItemIndex);
                }

                this.Editor.GotoSlide(newSlideItemIndex);
                this.Editor.MultiSelected = false;
                this.thumbNailPanel1.SelectThumbNail(newSlideItemIndex);
                this.thumbNailPanel1.UpdateThumbNail(newSlideItemIndex);
                if (this.Grid.Visible)
                {
                    this.Grid.RefreshTable();
                    this.Grid.SelectSlide(newSlideItemIndex);
                }
            }
        }

        private void ChangeLayoutSlide(ISlideFormatter formatter)
        {
            this.EndRunningTasks();
            // Applies the layout to every slide selected in the thumbnail panel, not only the
            // current one.
            List<int> selectedIndexes = this.thumbNailPanel1.SelectedIndexes;

            foreach (int index in selectedIndexes)
            {
                Slide slide = this.Editor[index];
                slide.format(formatter);
            }

            // The selection is reset and the media player hidden because the layout change may
            // move or replace the slide's items.
            this.Editor.ResetSelection();
            this.MediaPlayer.Hide();
            this.Refresh();
            this.PropertyGrid.Refresh();
            this.UpdateQuestionRibbon();

            if (this.Grid.Visible)
            {
                this.Grid.RefreshTable();
                this.Grid.SelectSlide(this.Editor.CurrentSlide);
            }
        }

        private void NextSlide()
        {
            try
            {
                // Thumbnail selection is cleared before moving and set again at the editor's new
                // current index, so only one thumbnail stays selected.
                this.EndRunningTasks();
                this.ThumbNails.ResetSelection();
                this.Editor.NextSlide();
                this.ThumbNails.SelectThumbNail(this.Editor.CurrentSlide);
                if (this.Grid.Visible)
                {
                    this.Grid.SelectSlide(this.Editor.CurrentSlide);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void PrevSlide()
        {
            try
            {
                // Mirrors NextSlide in the other direction.
                this.EndRunningTasks();
                this.ThumbNails.ResetSelection();
                this.Editor.PrevSlide();
                this.ThumbNails.SelectThumbNail(this.Editor.CurrentSlide);
                if (this.Grid.Visible)
                {
                    this.Grid.SelectSlide(this.Editor.CurrentSlide);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Returns a new array of the same element type: the first min(old, new) elements are
        /// copied and the rest keep their default value. Resizing 5 to 3 keeps elements 0..2;
        /// resizing 3 to 5 leaves the last two at default. A negative size makes
        /// Array.CreateInstance throw.
        /// </summary>
        public static Array ResizeArray(Array oldArray, int newSize)
        {
            int oldSize = oldArray.Length;
            Type elementType = oldArray.GetType().GetElementType();
            Array newArray = Array.CreateInstance(elementType, newSize);
            int preserveLength = Math.Min(oldSize, newSize);
            if (preserveLength > 0)
            {
                Array.Copy(oldArray, newArray, preserveLength);
            }

            return newArray;
        }

        private void thumbNailPanel1_SelectionChanged(List<int> thumbNailSlides)
        {
            // Ignored while the grid is itself changing the row selection.
            if (this._inGridRowSelectionChanged)
            {
                return;
            }

            // A single thumbnail that is already the current slide, with no multi-selection, needs
            // no work.
            if (thumbNailSlides.Count == 1 && thumbNailSlides[0] == this.Editor.CurrentSlide && !this.Editor.MultiSelected)
            {
                return;
            }

            this.EndRunningTasks();
            // Restarting the timer debounces rapid thumbnail clicks; the selection is handled when
            // the timer fires.
            this._thumbnailsDebounceTimer.Stop();
            this._thumbnailsDebounceTimer.Start();
        }
    }
}

/*
 * Ribbon command handlers on the main form that edit the current slide and run the quiz. They
 * cover replacing or inserting audio, pictures, shapes, text and speech, changing backgrounds and
 * font sizes, switching between the quiz-slide, category and browser views, and launching the
 * external show player. Most handlers read `Editor[Editor.CurrentSlide]` as a `Question` or work
 * on `Editor.SelectedItems`, then mark the editor dirty and refresh the ribbon tools or the
 * property grid. Chosen folders are written back to `Properties.Settings.Default` so the next
 * dialog opens there. Exceptions are caught in each handler and passed to `Utils.ReportException`,
 * except where `RunQuiz` shows its own save error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Reflection;
using System.Reflection.Emit;

using DevComponents;
using DevComponents.DotNetBar;

using IQLib;
using IQLib.Interfaces;
using IQLib.Forms;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, IProgressNotify
    {
        /// <summary>
        /// Replaces the file behind the current slide's existing sound and keeps its storage mode:
        /// in-document sounds get the new file's bytes, external ones get only the new path. If the
        /// slide has no sound, nothing happens.
        /// </summary>
        private void _commandSelectAudio_Executed(object sender, EventArgs e)
        {
            try
            {
                Question q = Editor[Editor.CurrentSlide] as Question;
                if (q.Sound != null)
                {
                    // Playback is stopped before the dialog opens and before the sound's data or
                    // path is replaced.
                    q.Sound.Stop();
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = Resources.SoundFilesFilter;
                    ofd.InitialDirectory = Properties.Settings.Default.BrowseSoundDir;
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        using (WaitCursor wc = new WaitCursor())
                        {
                            // The folder is saved at once, so the next sound dialog starts there
                            // even if loading fails below.
                            Properties.Settings.Default.BrowseSoundDir = Path.GetDirectoryName(ofd.FileName);
                            Properties.Settings.Default.Save();

                            // Read before the new data or path is assigned, so it reflects the
                            // state before replacement. It decides below whether a full repaint is
                            // requested.
                            bool sndMissed = q.Sound.SoundDataMissing;

                            if (q.Sound.StorageType == SoundItem.SoundStorageType.InDocument)
                            { 
                                q.Sound.SoundData = File.ReadAllBytes(ofd.FileName);
                            }
                            else
                            {
                                q.Sound.SoundPath = ofd.FileName;
                            }

                            // The type comes from the file extension, and the duration is always
                            // rendered from the file on disk, even when the bytes were embedded.
                            q.Sound.SoundType = SoundItem.SoundTypeFromFileName(ofd.FileName);
                            q.Sound.RenderDuration(ofd.FileName);
                            // Marks the document dirty, then refreshes the grid and the sound
                            // ribbon so they show the replaced sound's values.
                            slideEditorControl.Dirty = true;
                            RefreshPropertyGrid();

                            UpdateSoundRibbonTools(q.Sound);

                            if (sndMissed)
                            {
                                safeInvalidate();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandPictureSelectPicture_Executed(object sender, EventArgs e)
        {
            try
            {
                // Any running tasks are ended before the dialog opens and the slide is changed.
                EndRunningTasks();
                Question q = Editor[Editor.CurrentSlide] as Question;
                if (q == null)
                {
                    return;
                }

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = FileTypes.ImageFileFilter;
                ofd.InitialDirectory = Properties.Settings.Default.BrowseImageDir;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    FileInfo fi = new FileInfo(ofd.FileName);
                    // Files over 100 MB (104,857,600 bytes) need confirmation. The message shows
                    // whole megabytes, so 157,286,400 bytes shows as 150. Answering No returns
                    // before the browse folder is saved.
                    if (fi.Length > 100 * 1024 * 1024)
                    {
                        string warn = string.Format(Resources.BigImageWarning, (int)fi.Length/(1024*1024));
                        if (MessageBox.Show(warn, Resources.iQStudio, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                    }

                    Properties.Settings.Default.BrowseImageDir = Path.GetDirectoryName(ofd.FileName);
                    Properties.Settings.Default.Save();

                    using (WaitCursor wc = new WaitCursor())
                    {
                        // If the selection is not a Picture, it is handled as a VideoItem and
                        // swapped for a new Picture with the same bounds. The picture is added
                        // before the video is removed, and the video is then disposed.
                        Picture pic = Editor.SelectedItem as Picture;
                        if (pic == null)
                        {
                            VideoItem vi = Editor.SelectedItem as VideoItem;
                            pic = new Picture(q);
                            pic.Left = vi.Left;
                            pic.Top = vi.Top;
                            pic.Width = vi.Width;
                            pic.Height = vi.Height;
                            q.addItem(pic);
                            q.removeItem(vi);
                            vi.Dispose();
                        }
                        // SetImage takes no item argument, so the picture is force-selected before
                        // it is called. Property-change handling runs last, once the image is set.
                        Editor.ForceSelection(pic);
                        SetImage(Image.FromFile(ofd.FileName), ofd.FileName, false);
                        OnAfterPropChanged(pic);
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// The three slider handlers copy the slider's Value into the current sound: volume,
        /// TargetPitch and Pitch. While _inUpdateSoundRibbonTools is set they return at once, so
        /// slider changes made during that update are not written back to the sound.
        /// </summary>
        private void _commandSliderAudioVolume_Executed(object sender, EventArgs e)
        {
            if (_inUpdateSoundRibbonTools)
            {
                return;
            }

            try
            {
                SliderItem s = sender as SliderItem;
                Question q = Editor[Editor.CurrentSlide] as Question;
                q.Sound.Volume = s.Value;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Same guard as the volume slider; writes the target pitch.
        /// </summary>
        private void _commandSliderPitchTo_Executed(object sender, EventArgs e)
        {
            if (_inUpdateSoundRibbonTools)
            {
                return;
            }
            try
            {
                SliderItem s = sender as SliderItem;
                Question q = Editor[Editor.CurrentSlide] as Question;
                q.Sound.TargetPitch = s.Value;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Same guard as the volume slider; writes the starting Pitch.
        /// </summary>
        private void _commandSliderPitchFrom_Executed(object sender, EventArgs e)
        {
            if (_inUpdateSoundRibbonTools)
            {
                return;
            }

            try
            {
                SliderItem s = sender as SliderItem;
                Question q = Editor[Editor.CurrentSlide] as Question;
                q.Sound.Pitch = s.Value;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandStopAudio_Executed(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is set here but not reset by this handler.
                Cursor.Current = Cursors.WaitCursor;

                Question q = Editor[Editor.CurrentSlide] as Question;
                q.Sound.Stop();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandPlayAudio_Executed(object sender, EventArgs e)
        {
            try
            {
                // Running tasks are ended before playback starts.
                EndRunningTasks();

                Cursor.Current = Cursors.WaitCursor;

                Question q = Editor[Editor.CurrentSlide] as Question;
                q.Sound.Play();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// The three run commands map onto RunQuiz: test from the start, test from the current
        /// slide, and a full show with no test flags.
        /// </summary>
        private void _commandTestQuiz_Executed(object sender, EventArgs e)
        {
            RunQuiz(true, false);
        }

        private void _commandTestCurrentQuestion_Executed(object sender, EventArgs e)
        {
            RunQuiz(true, true);
        }

        private void _commandRunQuizShow_Executed(object sender, EventArgs e)
        {
            RunQuiz(false, false);
        }

        /// <summary>
        /// Works in two phases. First it writes a copy of the document to a fixed temp file; if
        /// that fails, it shows an error and returns without launching. Then it builds a command
        /// line and starts the show executable with that file.
        /// </summary>
        private void RunQuiz(bool isTest, bool startWithCurrentQuestion)
        {
            // When the check fails, the user can still choose to continue.
            if (!Utils.IsMDXInstalled())
            {
                if (MessageBox.Show("DirectX seems to be missing from this system. Please download and install DirectX (dxwebsetup) from the Microsoft website.\n\nDo you still want to run Quiz Show?", "DirectX missing", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            string temp = "";

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Every run reuses the same file in local application data. Any earlier copy is
                // deleted before the new one is written.
                temp = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\_run.qx";
                if (File.Exists(temp))
                {
                    File.Delete(temp);
                } 
                
                // PrepareSave runs and the thumbnail cache is handed to the editor before the copy
                // is written.
                PrepareSave();

                Editor.CacheThumbnails(ThumbNails.GetThumbnailCache());    
                slideEditorControl.SaveCopy(temp);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.MsgErrorSavingFile + " " + temp + "\n" + ex.Message, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Looks for the executable beside the running assembly. If it is not there, it
                // falls back to a fixed relative path from that folder without checking that path
                // exists, and a failed start is reported by the catch below.
                string fn = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                if (!File.Exists(Path.Combine(fn, "Quiz Show.exe")))
                {
                    fn += "\\..\\..\\..\\torsaNix\\bin\\release\\Quiz Show.exe";
                }
                else
                {
                    fn = Path.Combine(fn, "Quiz Show.exe");
                }

                // The temp path is quoted because a local application data path can contain
                // spaces.
                string arg = string.Format("\"{0}\"", temp);

                // Test runs add flags from the settings. For example, FullscreenWindowed on a
                // secondary screen named \\.\DISPLAY2 adds ` -nosnapshot -windowed -borderless
                // -screen="DISPLAY2"`, because backslashes and dots are stripped from the device
                // name.
                if (isTest)
                {
                    arg += " -nosnapshot";

                    if (Properties.Settings.Default.QuickstartShow)
                    {
                        arg += " -quickstart";
                    }

                    // "Fullscreen" adds -exclusive, "Windowed" adds -windowed, and
                    // "FullscreenWindowed" adds -windowed and -borderless. Any other value adds no
                    // screen flag.
                    if (Properties.Settings.Default.ScreenModeShow == "Fullscreen")
                    {
                        arg += " -exclusive";
                    }
                    else if (Properties.Settings.Default.ScreenModeShow == "Windowed" || 
                             Properties.Settings.Default.ScreenModeShow == "FullscreenWindowed")
                    {
                        arg += " -windowed";

                        if (Properties.Settings.Default.ScreenModeShow == "FullscreenWindowed")
                        {
                            arg += " -borderless";
                        }

                        Screen s = Screen.FromControl(this);
                        // A screen argument is added only when the form is not on the primary
                        // screen.
                        if (!s.Primary)
                        {
                            arg += string.Format(" -screen=\"{0}\"", s.DeviceName.Replace("\\", string.Empty).Replace(".", string.Empty));
                        }
                    }

                    if (Properties.Settings.Default.SimulateAudience)
                    {
                        arg += " -autorun";
                    }

                    if (startWithCurrentQuestion)
                    {
                        // Passes the editor's current slide index as the starting slide.
                        arg += string.Format(" -startwith={0}", Editor.CurrentSlide);
                    }
                }
                // Unlike the flags above, the document's own file name is passed for both test
                // runs and shows whenever it is set.
                if (!string.IsNullOrEmpty(Editor.FileName))
                {
                    arg += string.Format(" -studiofile=\"{0}\"", Editor.FileName);
                }
                // The process is started and not waited for, so the editor stays usable while the
                // show runs.
                Process p = Process.Start(fn, arg);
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

        private void _commandSave_Executed(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Switching to quiz slides only does work when the editor is showing masters (the category
        /// view). It re-enables the insert and tool commands, flips ShowMasters, and rebuilds the
        /// selection, thumbnails and grid. In the slide view it only calls ShowEditor.
        /// </summary>
        private void _commandViewQuizSlides_Executed(object sender, EventArgs e)
        {
            try
            {
                ShowEditor();

                if (Editor.ShowMasters)
                {
                    thumbNailPanel1.AllowMultiSel = true;
                    ribbonBarSlides.Text = Resources.RibbonBarTitleQuizSlides;

                    _commandInsertAudio.Enabled = true;
                    _commandInsertShape.Enabled = true;
                    _commandInsertSpeech.Enabled = true;
                    _commandInsertText.Enabled = true;
                    _commandToolsShuffle.Enabled = true;
                    _commandToolsBanners.Enabled = true;
                    _commandViewModeTable.Enabled = true;
                    _commandViewModeGraphical.Enabled = true;
                    PropertyGrid.Enabled = true;
                    _commandViewCategories.Checked = false;
                    _commandViewQuizSlides.Checked = true;
                    _commandViewBrowser.Checked = false;
                    _commandViewNotes.Enabled = true;

                    buttonItemApplyCategory.Enabled = true;

                    // ShowMasters is true inside this branch, so the toggle sets it to false.
                    Editor.ShowMasters = !Editor.ShowMasters;
                    using (new WaitCursor())
                    {
                        slideEditorControl.ResetSelection();
                        ResetThumbNails();
                        slideGridControl1.RefreshTable();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// The reverse of the quiz-slides switch. It only acts when the editor is not showing
        /// masters, disables the commands that do not apply to categories, and turns ShowMasters
        /// on.
        /// </summary>
        private void _commandViewCategories_Executed(object sender, EventArgs e)
        {
            try
            {
                if (!Editor.ShowMasters)
                {
                    EndRunningTasks();
                    thumbNailPanel1.AllowMultiSel = false;
                    ribbonBarSlides.Text = Resources.RibbonBarTitleCategories;

                    ShowEditor();

                    _commandInsertAudio.Enabled = false;
                    _commandInsertShape.Enabled = false;
                    _commandInsertSpeech.Enabled = false;
                    _commandInsertText.Enabled = false;
                    _commandToolsShuffle.Enabled = false;
                    _commandToolsBanners.Enabled = false;
                    _commandViewModeTable.Enabled = false;
                    _commandViewModeGraphical.Enabled = false;
                    buttonItemApplyCategory.Enabled = false;
                    PropertyGrid.Enabled = true;
                    _commandViewCategories.Checked = true;
                    _commandViewQuizSlides.Checked = false;
                    _commandViewBrowser.Checked = false;
                    // Notes is unchecked and disabled before Execute is called, so that command
                    // runs with the unchecked state.
                    _commandViewNotes.Checked = false;
                    _commandViewNotes.Enabled = false;
                    _commandViewNotes.Execute();

                    // Set on every switch into the category view.
                    _categoriesDirty = true;

                    Editor.ShowMasters = !Editor.ShowMasters;
                    using (new WaitCursor())
                    {
                        slideEditorControl.ResetSelection();
                        ResetThumbNails();
                        slideGridControl1.RefreshTable();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandViewBrowser_Executed(object sender, EventArgs e)
        {
            try
            {
                // The browser view leaves ShowMasters unchanged and only updates which view button
                // is checked.
                ViewBrowser();
                _commandViewCategories.Checked = false;
                _commandViewQuizSlides.Checked = false;
                _commandViewBrowser.Checked = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandSetSlideBackground_Executed(object sender, EventArgs e)
        {
            try
            {
                // The clicked button's Tag holds the background file path. The whole file is read
                // into memory, and the decoded bitmap is disposed once SetBackgroundImage returns.
                ButtonItem item = sender as ButtonItem;
                if (item != null)
                {
                    using (new WaitCursor())
                    using (Bitmap bmp = Image.FromStream(new MemoryStream(File.ReadAllBytes(item.Tag as string))) as Bitmap)
                    {
                        SetBackgroundImage(bmp);
                    }

                    slideEditorControl.Dirty = true;
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandChangeLayout_Executed(object sender, EventArgs e)
        {
            try
            {
                ButtonItem item = sender as ButtonItem;
                if (item != null)
                {
                    // The clicked button's Tag carries the ISlideFormatter for the new layout.
                    ISlideFormatter sf = item.Tag as ISlideFormatter;
                    ChangeLayoutSlide(sf);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandNewSlide_Executed(object sender, EventArgs e)
        {
            try
            {
                ButtonItem item = sender as ButtonItem;
                if (item != null)
                {
                    EndRunningTasks();

                    // In the category view, the dialog's name becomes both the category's Name and
                    // its question text, and the slide limit below does not apply.
                    if (Editor.ShowMasters)
                    {
                        DlgCategoryName dlg = new DlgCategoryName();
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            Category cat = AddSlide(item.Tag as ISlideFormatter, false) as Category;
                            cat.Name = dlg.categoryName.Text;
                            cat.Question.Text = dlg.categoryName.Text;
                        }
                    }
                    else
                    {
                        // Without activation, at most five slides can be added: with SlideCount at
                        // 5 the request is refused.
                        if (!LicActivated && Editor.SlideCount >= 5)
                        {
                            MessageBox.Show(Resources.MaxQuestionsLimit, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }

                        ISlideFormatter sf = item.Tag as ISlideFormatter;
                        AddSlide(sf, true);
                    }
                    RefreshPropertyGrid();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandBrowseSlideBackground_Executed(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "All image files (*.bmp,*.gif,*.jpg,*.jpeg,*.png,*.ico,*.emf,*.wmf)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.ico;*.emf;*.wmf";
                ofd.InitialDirectory = Properties.Settings.Default.BrowseImageDir;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Properties.Settings.Default.BrowseImageDir = Path.GetDirectoryName(ofd.FileName);
                    Properties.Settings.Default.Save();

                    Cursor.Current = Cursors.WaitCursor;
                    // Loads the chosen file into a Bitmap and passes it to the one-argument
                    // SetImage overload; the wait cursor is not reset here.
                    Bitmap bmp = new Bitmap(ofd.FileName);

                    SetImage(bmp);
                    slideEditorControl.Dirty = true;
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Copies the chosen image into the custom backgrounds folder as a PNG under its original
        /// base name, shrinking it if needed. It then applies the image to the slide and reloads
        /// the background list and picker.
        /// </summary>
        private void _commandAddSlideBackground_Executed(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "All image files (*.bmp,*.gif,*.jpg,*.jpeg,*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png";

                // If the saved browse folder no longer exists, the dialog starts in My Pictures.
                if (Directory.Exists(Properties.Settings.Default.BrowseImageDir))
                {
                    ofd.InitialDirectory = Properties.Settings.Default.BrowseImageDir;
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                }

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Settings are only saved when the folder actually changed.
                    if (Path.GetDirectoryName(ofd.FileName) != Properties.Settings.Default.BrowseImageDir)
                    {
                        Properties.Settings.Default.BrowseImageDir = Path.GetDirectoryName(ofd.FileName);
                        Properties.Settings.Default.Save();
                    }

                    string newImagesFolder = QXEnvironment.CustomBackgroundsFolder;
                    string newImageName = Path.GetFileNameWithoutExtension(ofd.FileName);
                    
                    Image im = new Bitmap(ofd.FileName);
 
                    EncoderParameters encParams = new EncoderParameters(1);
                    // A single encoder parameter sets quality to 100.
                    encParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);

                    string targetFn = Path.Combine(newImagesFolder, newImageName + ".png");
                    // A file with the same name is deleted first, and any error from that delete
                    // is ignored.
                    if (File.Exists(targetFn))
                    {
                        try
                        {
                            File.Delete(targetFn);
                        }
                        catch
                        {
                        }
                    }

                    Size sz = slideEditorControl.SourceDeviceRect.Size;
                    // The image is resized only when its pixel area exceeds the slide's. With a
                    // 1024×768 slide (786,432 px), a 1200×700 image (840,000 px) is resized, but a
                    // 2000×300 image (600,000 px) is kept even though it is wider.
                    if (im.Width * im.Height > sz.Width * sz.Height)
                    {
                        Image ims = BitmapUtils.ResizeImage(im, sz);
                        im.Dispose();
                        im = ims;
                    }

                    im.Save(targetFn, BitmapUtils.GetEncoderInfo("image/png"), encParams);

                    // The same image that was saved is applied to the slide and then disposed
                    // right after SetImage.
                    SetImage(im);
                    slideEditorControl.Dirty = true;
                    im.Dispose();

                    Editor.ReloadBackgrounds();
                    ReloadBackgroundPicker();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandRemoveSlideBackground_Executed(object sender, EventArgs e)
        {
            try
            {
                // Clears the background of every slide selected in the thumbnail panel, not only
                // the current slide.
                List<int> sel = thumbNailPanel1.SelectedIndexes;
                foreach (int i in sel)
                {
                    Editor[i].BackgroundImage = null;
                }
                this.Refresh();
                slideEditorControl.Dirty = true;
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Shrinks each selected text item's font to 90%, rounded to a whole number. For example,
        /// 20 pt becomes 18 and 13 pt becomes 12 (11.7 rounded).
        /// </summary>
        private void _commandShrinkFont_Executed(object sender, EventArgs e)
        {
            try
            {
                bool transformed = false;

                List<SlideItem> si = Editor.SelectedItems;
                foreach (SlideItem i in si)
                {
                    if (i is ITextItem)
                    {
                        // The document is marked dirty for every text item, even one whose font is
                        // already at the minimum.
                        slideEditorControl.Dirty = true;
                        ITextItem itext = i as ITextItem;

                        // Minimums by unit: 12 or less for pixels and points, under 1 for
                        // millimetres, under 0.1 for inches. Fonts in other units are always
                        // shrunk.
                        if (!((itext.Font.Unit == GraphicsUnit.Millimeter && itext.Font.Size < 1) ||
                            (itext.Font.Unit == GraphicsUnit.Inch && itext.Font.Size < 0.1f) ||
                             (itext.Font.Unit == GraphicsUnit.Pixel && itext.Font.Size <= 12) ||
                            (itext.Font.Unit == GraphicsUnit.Point && itext.Font.Size <= 12)))
                        {
                            Font fnew = new Font(itext.Font.FontFamily, (float)(Math.Round(itext.Font.Size * 0.9)), itext.Font.Style, itext.Font.Unit);
                            itext.Font = fnew;
                            transformed = true;
                        }
                    }
                }
                // Ribbon, repaint and editor dirty-marking happen only when at least one font
                // changed.
                if (transformed)
                {
                    UpdateFontRibbonTools();
                    InvalidateSelected();

                    Editor.MarkDirty();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Grows each selected text item's font to 110%, rounded to a whole number, with no upper
        /// limit. Sizes of 4 or less stay the same (4 × 1.1 = 4.4 rounds to 4), yet they still
        /// count as transformed.
        /// </summary>
        private void _commandGrowFont_Executed(object sender, EventArgs e)
        {
            try
            {
                bool transformed = false;

                List<SlideItem> si = Editor.SelectedItems;
                foreach (SlideItem i in si)
                {
                    if (i is ITextItem)
                    {
                        slideEditorControl.Dirty = true;
                        ITextItem itext = i as ITextItem;
                        Font fnew = new Font(itext.Font.FontFamily, (float)(Math.Round(itext.Font.Size * 1.1)), itext.Font.Style, itext.Font.Unit);
                        itext.Font = fnew;
                        transformed = true;
                    }
                }
                if (transformed)
                {
                    UpdateFontRibbonTools();
                    InvalidateSelected();

                    Editor.MarkDirty();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandInsertText_Executed(object sender, EventArgs e)
        {
            try
            {
                // The text comes from the dialog. Layout is computed with the editor's graphics
                // before the item is added, so the shape has its size when it is inserted and
                // selected.
                TextShapeForm sh = new TextShapeForm();
                if (sh.ShowDialog() == DialogResult.OK)
                {
                    Question q = Editor[Editor.CurrentSlide] as Question;
                    if (q != null)
                    {
                        TextShape ti = new TextShape(q, sh.ShapeText);

                        using (Graphics g = Editor.CreateGraphics())
                        {
                            ti.RecalcLayout(g);
                        }

                        q.addItem(ti);
                        Editor.ForceSelection(ti);
                        OnAfterPropChanged(ti);

                        Editor.MarkDirty();
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandInsertShape_Executed(object sender, EventArgs e)
        {
            try
            {
                // The slide type is checked before the dialog opens, and the slide is read again
                // afterwards as q2.
                Question q = Editor[Editor.CurrentSlide] as Question;
                if (q == null)
                {
                    return;
                }
                
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "All shape files (*.emf,*.wmf)|*.emf;*.wmf|All image files (*.bmp,*.gif,*.jpg,*.jpeg,*.png|*.bmp;*.gif;*.jpg;*.jpeg;*.png";

                // An empty saved shapes folder falls back to the Shapes folder under the data
                // directory.
                if (!string.IsNullOrEmpty(Properties.Settings.Default.BrowseShapesDir))
                {
                    ofd.InitialDirectory = Properties.Settings.Default.BrowseShapesDir;
                }
                else
                {
                    ofd.InitialDirectory = Path.Combine(QXEnvironment.DataDir, "Shapes");
                }

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Question q2 = null;
                    q2 = Editor[Editor.CurrentSlide] as Question;

                    Properties.Settings.Default.BrowseShapesDir = Path.GetDirectoryName(ofd.FileName);
                    Properties.Settings.Default.Save();

                    // Builds the shape from the chosen file, adds it to the slide, selects it and
                    // runs property-change handling before marking the document dirty.
                    Shape s = new Shape(q2, ofd.FileName);
                    q2.addItem(s);
                    Editor.ForceSelection(s);
                    OnAfterPropChanged(s);

                    slideEditorControl.Dirty = true;
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandInsertSpeech_Executed(object sender, EventArgs e)
        {
            Question q = null;

            try
            {
                SpeechTextForm stf = new SpeechTextForm();
                if (stf.ShowDialog() == DialogResult.OK)
                {
                    // The current slide is read only after the dialog is confirmed; a non-question
                    // slide ends the command silently.
                    q = Editor[Editor.CurrentSlide] as Question;
                    if (q == null)
                    {
                        return;
                    }

                    SpeechItem spi = new SpeechItem(q);
                    spi.Text = stf.TextToSpeek;
                    q.addItem(spi);

                    Editor.ForceSelection(spi);
                    Editor.MarkDirty();
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// A question holds one sound. Any existing sound is stopped, disposed and removed before
        /// the new one is built. The new sound is embedded unless the file is large and the user
        /// chooses to link it.
        /// </summary>
        private void _commandInsertAudio_Executed(object sender, EventArgs e)
        {
            Question q = null;
            SoundItem sound = null;

            try
            {
                q = Editor[Editor.CurrentSlide] as Question;

                if (q == null)
                {
                    return;
                }

                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = Resources.SoundFilesFilter;
                ofd.InitialDirectory = Properties.Settings.Default.BrowseSoundDir;
                
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Properties.Settings.Default.BrowseSoundDir = Path.GetDirectoryName(ofd.FileName);
                    Properties.Settings.Default.Save();

                    if (q.Sound != null)
                    {
                        q.Sound.Stop();
                        q.Sound.Dispose();
                        q.removeSound();
                    }

                    sound = new SoundItem(q, IQLib.Resources.SoundIcon);
                    FileInfo fi = new FileInfo(ofd.FileName);
                    bool insert = true;
                    long size = fi.Length;

                    // The threshold setting is in megabytes; with 10 the limit is 10,485,760
                    // bytes. Only a Yes answer in the dialog stores the path as External; any
                    // other answer embeds the file's bytes.
                    if (size > Properties.Settings.Default.LinkSoundThresholdMb * 1024 * 1024)
                    {
                        LinkSoundDialog dlg = new LinkSoundDialog();
                        if (dlg.ShowDialog() == DialogResult.Yes)
                        {
                            sound.SoundPath = ofd.FileName;
                            sound.StorageType = SoundItem.SoundStorageType.External;
                            insert = false;
                        }
                    }

                    if (insert)
                    {
                        sound.SoundPath = ofd.FileName;
                        sound.SoundData = File.ReadAllBytes(ofd.FileName);
                        sound.StorageType = SoundItem.SoundStorageType.InDocument;
                    }

                    // The type comes from the extension for both storage modes.
                    sound.SoundType = SoundItem.SoundTypeFromFileName(ofd.FileName);

                    q.addItem(sound);
                    // Duration is rendered from the file after the sound is added to the question,
                    // and before it is selected and the sound ribbon is updated.
                    sound.RenderDuration(ofd.FileName);
                    
                    Editor.ForceSelection(sound);
                    UpdateSoundRibbonTools(sound);
                    OnAfterPropChanged(sound);

                    slideEditorControl.Dirty = true;
                }
            }
            catch (Exception ex)
            {
                // On failure, the new sound is removed from the question if it was created,
                // whether or not it had been added yet. Any earlier sound has already been removed
                // by this point.
                if ((q != null) && (sound != null))
                {
                    q.removeItem(sound);
                }

                Utils.ReportException(ex);
            }
        }
    }
}

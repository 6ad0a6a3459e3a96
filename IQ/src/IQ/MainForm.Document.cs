/*
 * Handles the main form's work on the open quiz as a whole. It reacts to the thumbnail panel and
 * the slide grid when slides are selected, moved or deleted. It asks the user to save before
 * closing or starting a new quiz, and it saves through PrepareSave, which records the author
 * details in the metadata. It reports progress on the status bar through OnBegin, OnStep and
 * OnEnd, prints each slide as a scaled bitmap, and moves shapes, gradients, images, GIF bytes and
 * text through the clipboard. EndRunningTasks stops previews, sound, speech and video on the
 * current slide, and it runs before most changes that alter or replace slides.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Resources;
using System.Threading;

using IQLib;
using IQLib.Helpers;
using IQLib.Interfaces;
using IQ.Commands;
using IQ.Questionnaire;
using System.Drawing.Printing;
using DevComponents.DotNetBar;
using IQ.Properties;
using System.ComponentModel;
using System.Reflection;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    public partial class MainForm : RibbonForm, IProgressNotify
    {
        /// <summary>
        /// Runs once a burst of thumbnail selection changes settles, and copies the thumbnail
        /// selection into the slide editor. One selected slide with no multi-selection moves the
        /// editor, and the grid if it is shown, to that slide. Any other selection refreshes the
        /// editor and loads every selected slide into the property grid so they can be edited
        /// together. Exceptions are logged only, so the user sees no error from a timer tick.
        /// </summary>
        void _thumbnailsDebounceTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped first so this handler runs once per debounce period instead
                // of repeating at the timer's interval.
                _thumbnailsDebounceTimer.Stop();

                List<int> indexes = ThumbNails.SelectedIndexes;

                slideEditorControl.MultiSelected = thumbNailPanel1.HasMultiSel;
                slideEditorControl.SelectedCount = indexes.Count;
                slideEditorControl.ResetSelection();

                // For example, a selection of {3} with no multi-selection goes to slide 3. A
                // selection of {1, 4} builds a list of two slide objects for the property grid.
                if (indexes.Count == 1 && !thumbNailPanel1.HasMultiSel)
                {
                    Editor.GotoSlide(indexes[0]);
                    if (Grid.Visible)
                        Grid.SelectSlide(indexes[0]);
                }
                else
                {
                    Editor.Refresh();
                    Editor.Invalidate();
                    List<object> s = new List<object>();
                    indexes.ForEach(delegate(int slideNum)
                    {
                        s.Add(Editor[slideNum]);
                    });
                    SelectInPropertyGridMulti(s);
                }
            }
            catch (Exception ex)
            {
                Utils.LogException(ex);
            }
        }


        /// <summary>
        /// Handles a slide dragged to a new position in the thumbnail panel. Dropping a slide on
        /// its own position changes nothing and does not mark the quiz dirty.
        /// </summary>
        private void thumbNailPanel1_SlidePositionChanged(int nSlide, int nInsertBefore)
        {
            if (nSlide == nInsertBefore)
                return;

            // EndRunningTasks works on Editor.CurrentSlide, so it must run before CurrentSlide is
            // reassigned below.
            EndRunningTasks();
            // moveTo returns the slide's new index, and that index becomes the current slide.
            Editor.CurrentSlide = Editor.moveTo(nSlide, nInsertBefore);

            if (Grid.Visible)
            {
                Grid.RefreshTable();
                Grid.SelectSlide(Editor.CurrentSlide);
            }

            // Setting this makes closing the form or starting a new quiz ask the user to save.
            Editor.Dirty = true;
        }
        /// <summary>
        /// Deletes the slides at the given indexes. An empty list returns at once. When userConfirm
        /// is false, question slides are deleted without asking. Any exception is reported and the
        /// thumbnails are reset.
        /// </summary>
        private void thumbNailPanel1_SlidesDeleted(List<int> indexes, bool userConfirm)
        {
            if (indexes.Count == 0)
                return;

            try
            {
                EndRunningTasks();

                // make sure at least 1 slide is present
                if (Editor.SlideCount == 1 || Editor.SlideCount == indexes.Count)
                {
                    // Refuses a delete that would leave the quiz with no slides. For example, with
                    // 3 slides and indexes {0, 1, 2}, or with a single slide, only the message is
                    // shown.
                    MessageBox.Show(Resources.MsgDeleteLastSlide,
                                    Resources.CaptionDeleteSlide,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    return;
                }

                // In the master (category) view, only the current slide is removed, whatever
                // indexes were passed, and the user is always asked first, even when userConfirm
                // is false.
                if (Editor.ShowMasters)
                {
                    if (MessageBox.Show(Resources.MsgSureDeleteCategory,
                                        Resources.CaptionDeleteCategory,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        thumbNailPanel1.removeThumbNail(Editor.CurrentSlide);
                        Editor.DeleteCurrentSlide();

                        if (Instance.Grid.Visible)
                            Instance.Grid.RefreshTable();
                    }
                }
                else
                {
                    bool doit = true;

                    if (userConfirm)
                        doit = MessageBox.Show(Resources.MsgSureDeleteLastSlide,
                                        Resources.CaptionDeleteSlide,
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes;

                    if (doit)
                    {
                        using (new WaitCursor())
                        {
                            // Sorting and then reversing gives descending order. Each deletion
                            // then leaves the lower indexes still to be deleted unchanged. For
                            // example, {2, 5, 3} becomes {5, 3, 2}.
                            indexes.Sort();
                            indexes.Reverse();

                            // After the reverse, indexes[0] holds the highest deleted index and
                            // the last entry holds the lowest.
                            int minIndex = indexes[0];
                            int maxIndex = indexes[indexes.Count - 1];

                            try
                            {
                                foreach (int index in indexes)
                                {
                                    // The thumbnail and the slide are removed together at the same
                                    // index, so the panel and the editor stay aligned while later
                                    // indexes are processed.
                                    thumbNailPanel1.removeThumbNail(index, false);
                                    Editor.DeleteSlide(index);
                                }

                                int newSlideIndex = -1;
                                // Picks the slide to select after the delete. For example, with 6
                                // slides and {2, 5, 3} deleted, minIndex is 5 and maxIndex is 2.
                                // If the editor then reports 3 slides, 5 is not below 3 and
                                // maxIndex is above 0, so slide 1 is selected.
                                if (minIndex < slideEditorControl.SlideCount)
                                    newSlideIndex = minIndex;
                                else if (maxIndex > 0)
                                    newSlideIndex = maxIndex - 1;
                                else
                                    newSlideIndex = 0;

                                thumbNailPanel1.SelectThumbNail(newSlideIndex);
                                // maxIndex is the lowest deleted position, so every thumbnail
                                // after it, whose position moved, is updated.
                                thumbNailPanel1.UpdateAllThumbNailsAfter(maxIndex);

                                slideEditorControl.CurrentSlide = newSlideIndex;
                                slideEditorControl.MultiSelected = false;
                                slideEditorControl.ResetSelection();
                            }
                            finally
                            {
                                // The panel is repainted in finally, so it is repainted even when
                                // a removal throws and the outer catch resets the thumbnails.
                                thumbNailPanel1.Invalidate();
                            }

                            if (Instance.Grid.Visible)
                                Instance.Grid.RefreshTable();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Utils.ReportException(e);
                ResetThumbNails();
            }
        }

        /// <summary>
        /// Moves the editor and thumbnails to the slide chosen in the grid.
        /// _inGridRowSelectionChanged makes a selection change raised while GotoSlide is running
        /// return without calling GotoSlide again.
        /// </summary>
        private void slideGridControl1_SelectionChanged(int selectedSlideIndex)
        {
            try
            {
                if (_inGridRowSelectionChanged)
                    return;

                _inGridRowSelectionChanged = true;

                GotoSlide(selectedSlideIndex, true);
            }
            catch
            {
                throw;
            }
            finally
            {
                // The flag is cleared in finally, so an exception from GotoSlide cannot leave
                // later grid selections ignored.
                _inGridRowSelectionChanged = false;
            }
    }
    /// <summary>
    /// Selects the thumbnail and editor slide for an index. An index at or past SlideCount does
    /// nothing. When selectSlide is true, the property grid and the slide ribbon tools are also
    /// loaded with that slide.
    /// </summary>
    internal void GotoSlide(int selectedSlideIndex, bool selectSlide)
    {
        if (selectedSlideIndex < Editor.SlideCount)
        {
            thumbNailPanel1.SelectThumbNail(selectedSlideIndex);
            Editor.GotoSlide(selectedSlideIndex);

            if (selectSlide)
            {
                SelectInPropertyGridSingle(Editor[selectedSlideIndex]);
                UpdateSlideRibbonTools(Editor[selectedSlideIndex]);
            }
        }
    }
    /// <summary>
    /// Runs after a slide item's property changes. It marks the quiz dirty, repaints the editor and
    /// its children at once, and updates the selected thumbnails. It then refreshes the ribbon from
    /// the editor's current selection.
    /// </summary>
    private void OnAfterPropChanged(SlideItem si)
    {
        Editor.Dirty = true;

        Editor.Invalidate(true);
        Editor.Update();

        thumbNailPanel1.UpdateSelectedThumbNails();

        // The items are copied one by one because a List<SlideItem> cannot be passed where a
        // List<object> is expected; generic lists are invariant.
        List<object> selected = new List<object>();
        Editor.SelectedItems.ForEach(delegate(SlideItem o)
        {
            selected.Add(o);
        });

        UpdateRibbonForSingleSelect(selected);
    }
    /// <summary>
    /// Regenerates the thumbnail for every slide index that slideEditorControl reports, one at a
    /// time.
    /// </summary>
    public void updateAllThumbnails()
    {
        for (int i = 0; i < slideEditorControl.SlideCount; ++i)
            thumbNailPanel1.UpdateThumbNail(i);
    }
    /// <summary>
    /// Stops everything that may be playing on the current slide: each previewing picture effect,
    /// the sound and the speech. It then calls StopVideo whether or not the slide is a question.
    /// Callers run it before moving, deleting, saving or closing.
    /// </summary>
    private void EndRunningTasks()
    {
        Question q = Editor[Editor.CurrentSlide] as Question;
        if (q != null)
        {
            for (int i = 0; i < q.PictureCount; i++)
            {
                Picture p = q.Picture(i);
                if (p.Previewing)
                {
                    // Each stopped preview also goes through HandleEndOfTransform, which detaches
                    // the transform events from the selected picture and switches the effect
                    // start/stop commands back.
                    p.StopTransform();
                    HandleEndOfTransform();
                }
            }

            if (q.Sound != null)
                q.Sound.Stop();

            if (q.Speech != null)
                q.Speech.Stop();
        }

        StopVideo();
    }
    /// <summary>
    /// Asks whether to save unsaved changes before the form closes. For an untitled quiz, answering
    /// Yes runs Save, which falls through to SaveAs. If the quiz is still dirty afterwards, the
    /// close is cancelled. For a quiz with a file name, only Cancel keeps the form open.
    /// </summary>
    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            EndRunningTasks();

            if (Editor.Dirty)
            {
                if (slideEditorControl.FileName.Length == 0)
                {
                    DialogResult result = MessageBox.Show(String.Format(Resources.AskSave, "New quiz"),
                                                    Resources.iQStudio,
                                                    MessageBoxButtons.YesNoCancel,
                                                    MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                        this.Save();

                    // Cancel, or a save whose file dialog was cancelled, keeps the quiz open.
                    if (result == DialogResult.Cancel || (result == DialogResult.Yes && Editor.Dirty))
                        e.Cancel = true;
                }
                else
                {
                    DialogResult result = MessageBox.Show(String.Format(Resources.AskSave, 
                                                    Path.GetFileName(slideEditorControl.FileName)), 
                                                    Resources.iQStudio, 
                                                    MessageBoxButtons.YesNoCancel, 
                                                    MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                        this.Save();

                    if (result == DialogResult.Cancel)
                        e.Cancel = true;
                }
            }

            // The first-use flag is cleared on every close attempt, including ones cancelled
            // above, because this runs after e.Cancel is set.
            IQLib.QXEnvironment.Product regProd = IQLib.QXEnvironment.Product.QuizXpress4;
            IQLib.QXEnvironment.SetFirstUse(regProd, false);
        }
        catch (Exception ex)
        {
            Utils.ReportException(ex);
        }
    }


    /// <summary>
    /// Shows the text with a time of 0, so it stays until other text or OnEnd replaces it.
    /// </summary>
    public void ShowStatusText(string text)
    {
        ShowStatusText(text, 0);
    }
    /// <summary>
    /// Shows status text and, when timeMs is positive, hides it again after that many milliseconds.
    /// Any pending hide is stopped first, so a new message gets its full time. A call with 0 also
    /// cancels an earlier timed hide. The timer is created on the first timed call and reused after
    /// that.
    /// </summary>
    public void ShowStatusText(string text, int timeMs)
    {
        toolStripStatusLabel.Text = text;
        toolStripStatusLabel.Visible = true;
        statusBar.RecalcLayout();
        statusBar.Refresh();
        toolStripStatusLabel.Refresh();

        if (_statusBarTimer != null)
            _statusBarTimer.Stop();

        if (timeMs > 0)
        {
            if (_statusBarTimer == null)
            {
                _statusBarTimer = new System.Windows.Forms.Timer();
                _statusBarTimer.Tick += new System.EventHandler(_statusBarTimer_Tick);
            }
            _statusBarTimer.Interval = timeMs;
            _statusBarTimer.Start();
        }
    }

    /// <summary>
    /// The tick is one-shot: it stops the timer, then clears and hides the label.
    /// </summary>
    void _statusBarTimer_Tick(object sender, EventArgs e)
    {
        _statusBarTimer.Stop();
        toolStripStatusLabel.Text = String.Empty;
        toolStripStatusLabel.Visible = false;
    }

    /// <summary>
    /// Starts a progress report for nSteps steps. The current status text is saved for OnEnd to
    /// restore. Value is reset to 0 before Maximum changes, so Value stays within the new range.
    /// </summary>
    public void OnBegin(string sText, int nSteps)
    {
        statusBar.SuspendLayout();

        _previousStatusText = toolStripStatusLabel.Text;
        toolStripStatusLabel.Text = sText;
        toolStripProgressBar.Value = 0;
        toolStripProgressBar.Maximum = nSteps;
        toolStripStatusLabel.Visible = true;
        toolStripProgressBar.Visible = true;

        statusBar.ResumeLayout();
        statusBar.Refresh();
    }


    /// <summary>
    /// Advances the bar by one, capped at Maximum. For example, with nSteps 10, twelve calls leave
    /// the bar at 10. Exceptions are swallowed so a progress update never aborts the caller's work.
    /// </summary>
    public void OnStep()
    {
        try
        {
            if (toolStripProgressBar.Value < toolStripProgressBar.Maximum)
            {
                toolStripProgressBar.Value = toolStripProgressBar.Value + 1;
                toolStripProgressBar.Refresh();
            }
        }
        catch { }
    }
    /// <summary>
    /// Hides the bar and the label and puts back the text OnBegin saved. A second OnBegin before
    /// OnEnd would overwrite that saved text.
    /// </summary>
    public void OnEnd()
    {
        toolStripProgressBar.Visible = false;
        toolStripStatusLabel.Visible = false;
        toolStripStatusLabel.Text = _previousStatusText;
        statusBar.RecalcLayout();
        statusBar.Refresh();
    }
    private void printPreviewToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
        PrintPreview();
    }

    /// <summary>
    /// Closes the backstage, then previews the grid's own printout when the grid is shown.
    /// Otherwise it previews printDocument, whose BeginPrint and PrintPage handlers below render
    /// the slides.
    /// </summary>
    private void PrintPreview()
    {
        try
        {
            CloseBackstage();

            if (Instance.Grid.Visible)
            {
                Instance.Grid.PrintPreview();
            }
            else
            {
                printPreviewDialog.Document = printDocument;
                printPreviewDialog.ShowDialog();
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }
    /// <summary>
    /// For real printing, but not for previews, it asks for a printer first and cancels the job if
    /// the dialog is not confirmed. In both cases the page counter is reset, so each run starts at
    /// slide 0.
    /// </summary>
    private void printDocument_BeginPrint(object sender, PrintEventArgs e)
    {
        if (e.PrintAction != PrintAction.PrintToPreview)
        {
            PrintDialog printDialog = new PrintDialog();
            printDialog.PrinterSettings = printDocument.PrinterSettings;
            printDialog.Document = printDocument;
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                printDocument.PrinterSettings = printDialog.PrinterSettings;
            }
            else
                e.Cancel = true;
        }

        _nCurrentPage = 0;
    }

    /// <summary>
    /// Prints one slide per page, scaled to fit the page while keeping the slide's aspect ratio.
    /// For example, a slide of 800x600 has a ratio of 0.75. On a page of 850x1100 this gives w =
    /// 850 and h = 637. The target is then x = 40, y = 40 + 231 = 271, 770 wide and 557 high.
    /// </summary>
    private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
    {
        Graphics g = e.Graphics;

        Rectangle rect = Editor[_nCurrentPage].Rect;

        const int iMargin = 40;
        float fRatio = (float)rect.Height / (float)rect.Width;

        int w, h;
        w = e.PageBounds.Width;
        h = (int)(fRatio * w);

        // When the width-fitted height does not fit, the height is fitted instead. For example, a
        // slide of 600x800 on an 850x1100 page gives h = 1133, which exceeds 1100. The height
        // becomes 1100 and the width 825.
        if (h > e.PageBounds.Height)
        {
            h = e.PageBounds.Height;
            w = (int)(h / fRatio);
        }

        Rectangle to = new Rectangle(
            iMargin + (e.PageBounds.Width - w) / 2,
            iMargin + (e.PageBounds.Height - h) / 2,
            w - iMargin * 2,
            h - iMargin * 2);

        // The margin is taken equally from width and height, so the two scales can differ
        // slightly. In the 800x600 example they are 0.9625 and about 0.928.
        float scaleX = (float)to.Width / (float)rect.Width;
        float scaleY = (float)to.Height / (float)rect.Height;

        // The transform translates first and then scales, so drawing in slide coordinates lands
        // inside the target rectangle.
        Matrix m = new Matrix();
        m.Translate(to.Left, to.Top);
        g.Transform = m;
        g.ScaleTransform(scaleX, scaleY);

        // The slide is drawn at its own size into an off-screen bitmap with a 2-pixel black
        // border, and the bitmap is then drawn through the page transform.
        using (Bitmap b = new Bitmap(rect.Width, rect.Height))
        {
            using (Graphics bg = Graphics.FromImage(b))
            {
                Editor.DrawSlide(bg, _nCurrentPage, false, true);
                bg.DrawRectangle(new Pen(Brushes.Black, 2.0f), rect);
                g.DrawImage(b, 0, 0, rect.Width, rect.Height);
            }
        }
        // HasMorePages stays true while slides remain, so one job prints slides 0 through
        // SlideCount - 1.
        _nCurrentPage++;

        if (_nCurrentPage < Editor.SlideCount)
            e.HasMorePages = true;
    }


    private void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
    {
    }


    /// <summary>
    /// Updates the UI for the newly current slide. _isLoadingUI is true while the ribbon and notes
    /// are loaded and is reset in finally. The property grid is only ever enabled here, never
    /// disabled: this happens outside the master view when the license is activated or the quiz has
    /// 5 slides or fewer.
    /// </summary>
    private void slideEditorControl_CurrentSlideChanged(int nCurrent)
    {
        try
        {
            _isLoadingUI = true;

            int size = Editor.SlideCount;

            if (!Editor.ShowMasters)
            {
                if (LicActivated || Editor.SlideCount <= 5)
                    PropertyGrid.Enabled = true;
            }

            // The label is one-based. For example, nCurrent 0 in a quiz of 12 slides shows "1/12".
            currentPageLabel.Text = (nCurrent + 1).ToString() + "/" + size.ToString();
            currentPageLabel.Refresh();

            Question q = Editor.Slide as Question;
            if (q != null)
            {
                UpdateQuestionRibbon(q);
                UpdateNotes(q);
            }
            else
            {
                // A slide that is not a Question is passed on as a Category. This cast yields null
                // for any other slide type.
                UpdateCategoryRibbon(Editor.Slide as Category);
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
        finally
        {
            _isLoadingUI = false;
        }
    }


    /// <summary>
    /// Stops running tasks, then calls Utils.NYI.
    /// </summary>
    private void taskItemSearchGoogle_Click(object sender, EventArgs e)
    {
        EndRunningTasks();
        Utils.NYI();
    }

    /// <summary>
    /// Picture transform step callback. It repaints the selected items through safeInvalidate,
    /// which marshals the call to the UI thread.
    /// </summary>
    public void Main_TransformStepEvent()
    {
        safeInvalidate();
    }

    /// <summary>
    /// A parameterless delegate type used by safeInvalidate and HandleEndOfTransform to re-invoke
    /// themselves on the UI thread.
    /// </summary>
    private delegate void invalidateCallback();
    private void safeInvalidate()
    {
        // When the editor reports that a cross-thread call is needed, the method re-invokes itself
        // through the form's Invoke, which blocks until the UI thread has run it. Otherwise it
        // repaints directly.
        if (Editor.InvokeRequired)
        {
            invalidateCallback callback = new invalidateCallback(safeInvalidate);
            this.Invoke(callback);
        }
        else
        {
            InvalidateSelected();
        }
    }

    /// <summary>
    /// Picture transform finished callback. Exceptions are logged only, because the caller may not
    /// be on the UI thread.
    /// </summary>
    public void Main_TransformFinishedEvent()
    {
        try
        {
            HandleEndOfTransform();
        }
        catch (Exception ex)
        {
            Utils.LogException(ex);
        }
    }

    /// <summary>
    /// Finishes a picture effect on the UI thread. It detaches this form's step and finished
    /// handlers from the currently selected picture, which is not necessarily the picture that
    /// raised the event. It then enables Start, disables Stop and repaints.
    /// </summary>
    void HandleEndOfTransform()
    {
        if (Editor.InvokeRequired)
        {
            invalidateCallback callback = new invalidateCallback(HandleEndOfTransform);
            this.Invoke(callback);
        }
        else
        {
            Picture picture = GetSelectedPicture();
            if (picture != null)
            {
                // Removing a newly created delegate works because delegate equality compares the
                // target and the method, so it matches the handler attached earlier.
                picture.TransformStepEvent -= new TransformStepDelegate(Main_TransformStepEvent);
                picture.TransformFinishedEvent -= new TransformFinishedDelegate(Main_TransformFinishedEvent);
            }
            _commandPictureEffectStop.Enabled = false;
            _commandPictureEffectStart.Enabled = true;
            InvalidateSelected();
        }
    }


    /// <summary>
    /// shows a dialog to open a new file
    /// </summary>
    void FileOpen()
    {
        try
        {
            this.CloseBackstage();

            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = cFileFilter;
            openFileDialog.InitialDirectory = Properties.Settings.Default.FileOpenDir;


            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen folder is saved to settings before the file is opened, so the next
                // open dialog starts there even if opening fails.
                Properties.Settings.Default.FileOpenDir = Path.GetDirectoryName(openFileDialog.FileName);
                Properties.Settings.Default.Save();
                OpenFile(openFileDialog.FileName);
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    void FileNew()
    {
        FileNew(0, 0);
    }
    /// <summary>
    /// Replaces the open quiz with a new one, after offering to save unsaved changes. This uses the
    /// same rules as closing the form, and returning here keeps the current quiz. The views,
    /// property grid, editor size, metadata, thumbnails, ribbon and caption are then reset, and the
    /// first slide is selected.
    /// </summary>
    void FileNew(int w, int h)
    {
        try
        {
            this.CloseBackstage();
            ShowEditor();

            if (Editor.Dirty)
            {
                if (slideEditorControl.FileName.Length == 0)
                {
                    DialogResult result = MessageBox.Show(String.Format(Resources.AskSave, "New quiz"),
                                                    Resources.iQStudio,
                                                    MessageBoxButtons.YesNoCancel,
                                                    MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                        this.Save();

                    // Cancel, or a save whose file dialog was cancelled, keeps the quiz open.
                    if (result == DialogResult.Cancel || (result == DialogResult.Yes && Editor.Dirty))
                        return;
                }
                else
                {
                    DialogResult result = MessageBox.Show(String.Format(Resources.AskSave,
                                                    Path.GetFileName(slideEditorControl.FileName)),
                                                    Resources.iQStudio,
                                                    MessageBoxButtons.YesNoCancel,
                                                    MessageBoxIcon.Question);


                    if (result == DialogResult.Yes)
                        this.Save();

                    if (result == DialogResult.Cancel)
                        return; 
                }
            }

            _commandViewQuizSlides.Execute();
            _commandViewModeGraphical.Execute();
            ResetPropertyGrid();
            Editor.Reset(w, h);
            // Creator details are filled only here, for new quizzes. Saving updates only the
            // modifier details, in PrepareSave.
            SetAuthorMetaData();
            Editor.RecalcLayout();
            Editor.Invalidate(true);
            Editor.Update();
            ResetThumbNails();
            RibbonGoHome();
            SetCaption();
            Editor.SetSelection(Editor.Slide);
            // The dirty flag is cleared last, after every reset step, so the fresh quiz does not
            // count as changed.
            Editor.Dirty = false;
            Editor.Focus();
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    /// <summary>
    /// Brings the document up to date before it is written. It stops playback, commits unfinished
    /// grid cell edits so they are included, and repaints. It then stamps the license type, the
    /// modifier details from settings and the version of the running assembly into the metadata.
    /// </summary>
    private void PrepareSave()
    {
        EndRunningTasks();
        slideGridControl1.CommitPendingEdits();
        Editor.Invalidate(true);
        Editor.Update();
        Editor.Store.MetaData.LicenseType = LicType;
        Editor.Store.MetaData.ModifierName = Properties.Settings.Default.AuthorName;
        Editor.Store.MetaData.ModifierPhone = Properties.Settings.Default.AuthorPhone;
        Editor.Store.MetaData.ModifierSite = Properties.Settings.Default.AuthorSite;
        Editor.Store.MetaData.ModifierEmail = Properties.Settings.Default.AuthorEmail;
        Editor.Store.MetaData.ProductVersion = Assembly.GetExecutingAssembly().GetName().Version;
    }

    private void SetAuthorMetaData()
    {
        Editor.Store.MetaData.CreatorName = Properties.Settings.Default.AuthorName;
        Editor.Store.MetaData.CreatorPhone = Properties.Settings.Default.AuthorPhone;
        Editor.Store.MetaData.CreatorSite = Properties.Settings.Default.AuthorSite;
        Editor.Store.MetaData.CreatorEmail = Properties.Settings.Default.AuthorEmail;
    }

    /// <summary>
    /// Saves under a name chosen by the user. PrepareSave runs before the dialog, so it also runs
    /// when the dialog is cancelled. The caption, the remembered folder and the recent-files list
    /// are updated only when Editor.SaveAs returns, because a throw jumps to the catch.
    /// </summary>
    private void SaveAs()
    {
        try
        {
            this.CloseBackstage();
            PrepareSave();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = cFileFilter;
            saveFileDialog.InitialDirectory = Properties.Settings.Default.FileSaveDir;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The thumbnail cache is handed to the editor before writing, so it is stored
                    // with the file.
                    Editor.CacheThumbnails(ThumbNails.GetThumbnailCache());
                    Editor.SaveAs(saveFileDialog.FileName);
                    SetCaption();
                    Properties.Settings.Default.FileSaveDir = Path.GetDirectoryName(saveFileDialog.FileName);
                    Properties.Settings.Default.Save();
                    _recentlyOpenedMgr.Add(saveFileDialog.FileName);
                }
                catch (Exception e)
                {
                    // The cursor is restored before the error is reported, so the error dialog
                    // does not show a wait cursor.
                    Cursor.Current = Cursors.Default;
                    String msg = String.Format("{0} '{1}'\r\n{2}", Resources.MsgErrorSavingFile, saveFileDialog.FileName, e.Message);
                    Utils.ReportException(e, msg);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    /// <summary>
    /// Saves to the current file name, or falls back to SaveAs for an untitled quiz. Callers that
    /// prompt on close or on new check Editor.Dirty afterwards to learn whether the save happened.
    /// </summary>
    private void Save()
    {
        try
        {
            this.CloseBackstage();
            if (slideEditorControl.FileName.Length == 0)
            {
                this.SaveAs();
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                PrepareSave();
                Editor.CacheThumbnails(ThumbNails.GetThumbnailCache());
                Editor.Save();
                SetCaption();
            }
        }
        catch (Exception e)
        {
            Cursor.Current = Cursors.Default;
            String msg = String.Format("{0} '{1}'\r\n{2}", Resources.MsgErrorSavingFile, slideEditorControl.FileName, e.Message);
            Utils.ReportException(e, msg);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }
    /// <summary>
    /// Cut is handled only for slides in the focused thumbnail panel, and the commands are
    /// refreshed afterwards.
    /// </summary>
    private void OnCut()
    {
        try
        {
            if (ThumbNails.ContainsFocus)
            {
                ThumbNails.CutToClipboard();
                UpdateClipboardCommands();
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    /// <summary>
    /// Pastes from the clipboard, trying targets in order and stopping at the first that succeeds.
    /// Slides go to the focused thumbnail panel. A shape or gradient applies only when no item is
    /// selected. Text goes to a focused text box or a selected text item. A bitmap or GIF applies
    /// when the selection is not a text item. Any successful paste marks the quiz dirty.
    /// </summary>
    private void OnPaste()
    {
        try
        {
            if (Clipboard.GetDataObject() == null)
                return;

            bool bPasted = false;
            IDataObject iData = Clipboard.GetDataObject();

            // In the master view the slides are categories, so the category clipboard format is
            // used instead of the question format.
            string slideClipboardFormat = Question.ClipboardFormat;
            if (Instance.Editor.Store.ShowMasters)
                slideClipboardFormat = Category.ClipboardFormat;
            if (ThumbNails.ContainsFocus && CopyPasteCommands.IsFormatAvailable(slideClipboardFormat))
            {
                PasteSlide();
                return;
            }

            bool noItemSelected = (Editor.SelectedItem == null);
            if (noItemSelected)
            {
                if (iData.GetDataPresent("QXSHAPE"))
                {
                    Shape shape = CopyPasteCommands.GetFromClipboard("QXSHAPE") as Shape;
                    if (shape != null)
                    {
                        shape.Slide = Editor.Slide;
                        Editor.Slide.addItem(shape);
                        Editor.ForceSelection(shape);
                        bPasted = true;
                    }
                }

                if (iData.GetDataPresent("QXGRADIENT"))
                {
                    byte[] buffer = (byte[])iData.GetData("QXGRADIENT", true);
                    using (MemoryStream stream = new MemoryStream(buffer))
                    {
                        GradientFill fill = Utils.DeserializeFromStream(stream) as GradientFill;

                        Editor.Slide.GradientFill = fill;
                        // Pasting a gradient clears the background image. OnCopy likewise copies
                        // the gradient only when the slide has no background image.
                        Editor.Slide.BackgroundImage = null;
                        EnableGradientFillTools(true);
                        UpdateGradientFillRibbonTools(Editor.Slide.GradientFill);
                    }
                    bPasted = true;
                }
            }

            if (!bPasted &&
                iData.GetDataPresent(DataFormats.Text))
            {
                if (textBoxTextItem.Focused)
                {
                    textBoxTextItem.Paste();
                    bPasted = true;
                }
                else if (textBoxNotes.Visible && textBoxNotes.Focused)
                {
                    textBoxNotes.Paste();
                    bPasted = true;
                }
                else
                {
                    // When the property grid has focus, the paste returns without doing anything
                    // here.
                    if (PropertyGrid.Visible && PropertyGrid.ContainsFocus)
                        return;

                    if (Editor.SelectedItem != null && Editor.SelectedItem is ITextItem)
                    {
                        string s = (string)iData.GetData(DataFormats.Text, true);
                        ITextItem ti = Editor.SelectedItem as ITextItem;
                        ti.Text = s;
                        textBoxTextItem.Text = s;
                        bPasted = true;
                    }
                }
            }

            if (!bPasted && !(Editor.SelectedItem is ITextItem))
            {
                if (iData.GetDataPresent(DataFormats.Bitmap))
                {
                    Image img = (Image)iData.GetData(DataFormats.Bitmap, true);
                    SetImage(img);
                    bPasted = true;
                }

                // The bitmap and GIF checks both run, so a clipboard holding both formats applies
                // both to the selection.
                if (iData.GetDataPresent("QXGIF"))
                {
                    byte[] gif = (byte[])iData.GetData("QXGIF", true);
                    Picture pic = (Picture)Editor.SelectedItem;
                    pic.FromRawBytes(gif);

                    bPasted = true;
                }
            }

            // After any successful paste, the form is repainted through the Refresh override, the
            // property grid is reloaded and the quiz is marked dirty.
            if (bPasted)
            {
                Refresh();
                RefreshPropertyGrid();
                Editor.MarkDirty();
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    /// <summary>
    /// Copies to the clipboard based on focus and selection. Focused thumbnails copy slides, and
    /// focused text boxes copy their own text. With nothing selected, it copies the slide's
    /// background image, or its serialized gradient when there is none. A selected GIF picture
    /// copies raw bytes, other pictures copy their image, answers and question text copy their
    /// text, and shapes are serialized under their own format. The format names match those OnPaste
    /// reads.
    /// </summary>
    private void OnCopy()
    {
        try
        {
            Image image = null;
            String text = null;
            byte[] buffer = null;
            String tag = string.Empty;
            if (ThumbNails.ContainsFocus)
            {
                ThumbNails.CopyToClipboard();
                UpdateClipboardCommands();
                return;
            }

            //check for edit control first
            if (textBoxTextItem.Focused)
            {
                textBoxTextItem.Copy();
                UpdateClipboardCommands();
                return;
            }

            if (textBoxNotes.Visible && textBoxNotes.Focused)
            {
                textBoxNotes.Copy();
                UpdateClipboardCommands();
                return;
            }

            if (Editor.SelectedItem == null)
            {
                image = Editor[Editor.CurrentSlide].BackgroundImage;
                if (image == null)
                {
                    using (MemoryStream stream = Utils.SerializeToStream(Editor[Editor.CurrentSlide].GradientFill))
                    {
                        buffer = stream.GetBuffer();
                    }
                    tag = "QXGRADIENT";
                }
            }
            else
            {
                Picture p = Editor.SelectedItem as Picture;
                if (p != null)
                {
                    if (p.IsGif)
                    {
                        buffer = p.RawBytes;
                        tag = "QXGIF";
                    }
                    else
                    {
                        image = p.Image;
                    }
                }

                Answer a = Editor.SelectedItem as Answer;
                if (a != null)
                {
                    text = a.Text;
                }

                QuestionText t = Editor.SelectedItem as QuestionText;
                if (t != null)
                {
                    text = t.Text;
                }

                Shape shape = Editor.SelectedItem as Shape;
                if (shape != null)
                {
                    try
                    {
                        // PrepareClipboardCopy and EndClipboardCopy are paired through finally, so
                        // the shape is restored even when copying throws.
                        shape.PrepareClipboardCopy();
                        CopyPasteCommands.CopyToClipboard(shape, "QXSHAPE");
                    }
                    finally
                    {
                        shape.EndClipboardCopy();
                    }

                    UpdateClipboardCommands();
                }
            }

            if (buffer != null && !String.IsNullOrEmpty(tag))
            {
                Clipboard.SetData(tag, buffer);
                UpdateClipboardCommands();
            }

            if (image != null)
            {
                // A clone is placed on the clipboard rather than the slide's own Image instance.
                Clipboard.SetImage(image.Clone() as Image);
                UpdateClipboardCommands();
            }

            if (text != null)
            {
                Clipboard.SetText(text);
                UpdateClipboardCommands();
            }
        }
        catch (Exception e)
        {
            Utils.ReportException(e);
        }
    }

    /// <summary>
    /// Enables Copy, Cut, Paste and the correct-answer commands for the current focus, selection
    /// and clipboard. A focused property grid disables all three clipboard commands. Cut is enabled
    /// only for focused thumbnails. Copy is enabled when nothing is selected, for pictures that
    /// have an image, and for answers, shapes and question text. Exceptions are swallowed, which
    /// can leave some commands in their earlier state.
    /// </summary>
    private void UpdateClipboardCommands()
    {
        try
        {
            bool pasteIsEnabled = false;
            if (PropertyGrid.Visible && PropertyGrid.ContainsFocus)
            {
                _commandCopy.Enabled = false;
                _commandCut.Enabled = false;
                _commandPaste.Enabled = false;
                return;
            }


            Slide s = Editor[Editor.CurrentSlide];
            SlideItem si = Editor.SelectedItem;
            IDataObject iData = Clipboard.GetDataObject();

            if (iData != null)
            {
                if (ThumbNails.ContainsFocus)
                {
                    string slideClipboardFormat = Question.ClipboardFormat;
                    if (Instance.Editor.Store.ShowMasters)
                        slideClipboardFormat = Category.ClipboardFormat;
                    pasteIsEnabled = CopyPasteCommands.IsFormatAvailable(slideClipboardFormat);
                }
                else
                {
                    // Each check runs only while paste is still disabled, and they follow the same
                    // format and selection pairs OnPaste accepts. For example, a bitmap with no
                    // item selected enables paste, while text needs a selected ITextItem.
                    if (!pasteIsEnabled && iData.GetDataPresent(DataFormats.Bitmap))
                    {
                        if (si == null || si is Picture)
                            pasteIsEnabled = true;
                    }

                    if (!pasteIsEnabled && iData.GetDataPresent("QXGIF"))
                    {
                        if (si is Picture)
                            pasteIsEnabled = true;
                    }

                    if (!pasteIsEnabled && iData.GetDataPresent("QXGRADIENT"))
                    {
                        if (si == null)
                            pasteIsEnabled = true;
                    }

                    if (!pasteIsEnabled && iData.GetDataPresent("QXSHAPE"))
                    {
                        if (si == null)
                            pasteIsEnabled = true;
                    }

                    if (!pasteIsEnabled && iData.GetDataPresent(DataFormats.Text))
                    {
                        if (si is ITextItem)
                            pasteIsEnabled = true;
                    }
                }
            }

            _commandPaste.Enabled = pasteIsEnabled;

            bool copyIsEnabled = false;
            bool cutIsEnabled = false;
            if (ThumbNails.ContainsFocus)
            {
                copyIsEnabled = true;
                cutIsEnabled = true;
            }
            else if (si != null)
            {
                Picture pic = si as Picture;

                if (pic != null)
                    copyIsEnabled = pic.HasImage;
                else
                    copyIsEnabled = si is Answer || si is Shape || si as QuestionText != null;
            }
            else
            {
                copyIsEnabled = true;
            }
            _commandCopy.Enabled = copyIsEnabled;
            _commandCut.Enabled = cutIsEnabled;


            bool canSetCorrectAnswer = false;
            Question q = s as Question;
            if (q != null)
                canSetCorrectAnswer = q.IsAutoJudge;

            // Setting the correct answer needs an auto-judged question whose correct answer is not
            // hidden. Setting a correct picture also needs the slide to have no answers.
            _commandSetCorrectAnswer.Enabled = (canSetCorrectAnswer && !s.IsHiddenCorrectAnswer);
            _commandSetCorrectPicture.Enabled = (canSetCorrectAnswer && !s.IsHiddenCorrectAnswer && s.AnswerCount == 0);
        }
        catch { }
    }

    /// <summary>
    /// Runs on each activation, so the clipboard commands reflect content copied while another
    /// window was active.
    /// </summary>
    private void MainForm_Activated(object sender, EventArgs e)
    {
        SplashScreen.CloseForm();
        UpdateClipboardCommands();

        this.Activate();
    }

    private void toolTip1_Popup(object sender, PopupEventArgs e)
    {
    }

    /// <summary>
    /// Stops running tasks, then runs a GenerateQuestionsCommand. Failures are reported to the
    /// user.
    /// </summary>
    private void generateQuestionsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            EndRunningTasks();
            GenerateQuestionsCommand cmd = new GenerateQuestionsCommand();
            cmd.Execute();
        }
        catch (Exception ex)
        {
            Utils.ReportException(ex);
        }
    }
    /// <summary>
    /// Repaints the editor at once but only schedules the thumbnail refresh. OnPaste relies on this
    /// override when it calls Refresh.
    /// </summary>
    public override void Refresh()
    {
        Editor.Refresh();
        Editor.Update();

        RefreshThumbnailsDelayed();
    }
}
}

/*
 * Builds the ribbon's picker galleries and lists. Layout thumbnails are rendered from a fixed
 * formatter list into two parallel galleries. Background thumbnails are scaled on a
 * BackgroundWorker and laid out in rows of four. Style thumbnails are read from a disk cache or
 * rendered, then grouped by style group. Each gallery method stores its Command in a field before
 * building buttons, and the matching click handler passes the clicked ButtonItem to whatever
 * command that field holds at click time. An extension class switches the commands of a ribbon
 * tab's items on or off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IQLib;
using System.Drawing;
using DevComponents.DotNetBar;
using System.IO;
using SlideMaster = IQLib.Slide;
using System.ComponentModel;
using IQ.Properties;
using System.Windows.Forms;
using Resources = IQ.Properties.Resources;

namespace IQ.Helpers {
    class RibbonHelper {
        /// <summary>
        /// Thumbnail size shared by the layout, background and style galleries, a 4:3 ratio;
        /// category buttons use their own 40x30 size.
        /// </summary>
        private const int cThumbsWidth = 72;
        private const int cThumbsHeight = 54;
        /// <summary>
        /// Read only by BackgroundLoaderDoWork, which takes the background file paths from the
        /// editor.
        /// </summary>
        private MainForm _mainForm;

	/// <summary>
	/// Each command field is read on every click, so calling a generator again retargets the
	/// buttons it built earlier too; a null command makes the clicks do nothing.
	/// </summary>
	private Command _designPickerCommand;
    private Command _changeDesignPickerCommand;
    private Command _backgroundPickerCommand;
    private Command _styleCommand;

        public RibbonHelper(MainForm mainForm) {
            this._mainForm = mainForm;
        }

    /// <summary>
    /// Генерит галерею слайдов для сброса (выбор одного варианта), и для смены слайда (всегда меняется стиль текущего слайда)
    /// </summary>
    /// <param name="galleryContainer"></param>
    /// <param name="galleryContainerChange"></param>
    /// <param name="slideEditorControl"></param>
    /// <param name="buttonCommand"></param>
    /// <param name="buttonCommandChange"></param>
	internal void GenerateDesignGallery(GalleryContainer galleryContainer, GalleryContainer galleryContainerChange, SlideEditorControl slideEditorControl, Command buttonCommand, Command buttonCommandChange) 
     {
         _designPickerCommand = buttonCommand;
         _changeDesignPickerCommand = buttonCommandChange;
        // Buttons are created and added to both containers in this list's order; each formatter's
        // category then decides its group.
        List<ISlideFormatter> formatters = new List<ISlideFormatter>();
        
        formatters.Add(new SingleQuestionSlideFormatter());
        formatters.Add(new OneQuestionTwoAnswersHorizontalFormatter());
        formatters.Add(new OneQuestionTwoAnswersVerticalFormatter());
        formatters.Add(new OneQuestionThreeAnswersFormatter());
        formatters.Add(new OneQuestionThreeAnswersTraingleFormatter());
        formatters.Add(new OneQuestionFourAnswersSlideFormatter());
        formatters.Add(new OneQuestionFiveAnswersSlideFormatter());
        formatters.Add(new OneQuestionFourAnswersVerticalFormatter());
       
        formatters.Add(new OnePictureTwoAnswersSlideFormatter());
        formatters.Add(new OnePictureThreeAnswersSlideFormatter());
        formatters.Add(new OnePictureFourAnswersSlideFormatter());
        formatters.Add(new OnePictureNoAnswersSlideFormatter());
        formatters.Add(new TwoPicturesNoAnswersSlideFormatter());
        formatters.Add(new FourPicturesNoAnswersSlideFormatter());

        formatters.Add(new QuestionAnswersPictureFormatter());
        formatters.Add(new QuestionPictureAnswersFormatter());

        formatters.Add(new FullScreenVideoFormatter());
        formatters.Add(new BlankSlideFormatter());

        formatters.Add(new OneQuestionFiveAnswersVerticalFormatter());
        formatters.Add(new OnePictureFiveAnswersSlideFormatter());

        formatters.Add(new OneQuestionSixAnswersSlideFormatter());
        formatters.Add(new OneQuestionSixAnswersInTwoRowsSlideFormatter());
        formatters.Add(new OnePictureSixAnswersSlideFormatter());
        formatters.Add(new SixPicturesSlideFormatter());
        // Clearing the buttons first keeps a repeated call from doubling them.
        galleryContainer.SubItems.Clear();
        galleryContainerChange.SubItems.Clear();

        GalleryGroup commonLayouts = new GalleryGroup() { Text = Resources.LayoutgroupCommon, DisplayOrder = 0 };
        GalleryGroup twoAnswerLayouts = new GalleryGroup() { Text = Resources.LayoutgroupTwoAnswers, DisplayOrder = 1 };
        GalleryGroup threeAnswerLayouts = new GalleryGroup() { Text = Resources.LayoutgroupThreeAnswers, DisplayOrder = 2 };
        GalleryGroup fiveAnswerLayouts = new GalleryGroup() { Text = Resources.LayoutgroupFiveAnswers, DisplayOrder = 3 };
        GalleryGroup sixAnswerLayouts = new GalleryGroup() { Text = Resources.LayoutgroupSixAnswers, DisplayOrder = 4 };

        // A second set of groups with the same titles and display order, so the change gallery
        // gets its own group objects rather than sharing the first container's.
        GalleryGroup commonLayouts2 = new GalleryGroup() { Text = Resources.LayoutgroupCommon, DisplayOrder = 0 };
        GalleryGroup twoAnswerLayouts2 = new GalleryGroup() { Text = Resources.LayoutgroupTwoAnswers, DisplayOrder = 1 };
        GalleryGroup threeAnswerLayouts2 = new GalleryGroup() { Text = Resources.LayoutgroupThreeAnswers, DisplayOrder = 2 };
        GalleryGroup fiveAnswerLayouts2 = new GalleryGroup() { Text = Resources.LayoutgroupFiveAnswers, DisplayOrder = 3 };
        GalleryGroup sixAnswerLayouts2 = new GalleryGroup() { Text = Resources.LayoutgroupSixAnswers, DisplayOrder = 4 };

        galleryContainer.GalleryGroups.Add(commonLayouts);
        galleryContainer.GalleryGroups.Add(twoAnswerLayouts);
        galleryContainer.GalleryGroups.Add(threeAnswerLayouts);
        galleryContainer.GalleryGroups.Add(fiveAnswerLayouts);
        galleryContainer.GalleryGroups.Add(sixAnswerLayouts);

        galleryContainerChange.GalleryGroups.Add(commonLayouts2);
        galleryContainerChange.GalleryGroups.Add(twoAnswerLayouts2);
        galleryContainerChange.GalleryGroups.Add(threeAnswerLayouts2);
        galleryContainerChange.GalleryGroups.Add(fiveAnswerLayouts2);
        galleryContainerChange.GalleryGroups.Add(sixAnswerLayouts2);

        // Layout is held off while dozens of buttons are added and released once the loop ends.
        galleryContainer.SuspendLayout = true;
        galleryContainerChange.SuspendLayout = true;

        // One store backs every preview slide and is disposed after the last thumbnail is drawn.
        using (SlideStore store = new SlideStore()) {
            
            foreach (ISlideFormatter format in formatters) {
                // A formatter that fails to render is logged and skipped, and the remaining
                // layouts still get buttons.
                try {
                    using (SlideMaster slide = new SlideMaster(store, store.SourceDeviceRect)) {
                        // Every preview uses the same style, so the thumbnails differ only by
                        // layout.
                        slide.Style = Slide.SlideStyle.SlideStyle4;
                        slide.format(format);
                        // The one bitmap is shared by the button in each gallery.
                        Bitmap bm = IQLib.Utils.Thumbnail(slide, cThumbsWidth, cThumbsHeight);
                        ButtonItem layoutButton = new ButtonItem();
                        layoutButton.Image = bm;
                        // The formatter instance travels in Tag; the command receives the whole
                        // ButtonItem and can read the chosen layout from it.
                        layoutButton.Tag = format;
                        layoutButton.Tooltip = format.description();
                        layoutButton.Click += new EventHandler(designItem_Click);
                        galleryContainer.SubItems.Add(layoutButton);

                        ButtonItem changeLayoutButton = new ButtonItem();
                        changeLayoutButton.Image = bm;
                        changeLayoutButton.Tag = format;
                        changeLayoutButton.Tooltip = format.description();
                        changeLayoutButton.Click += new EventHandler(changeDesignItem_Click);
                        galleryContainerChange.SubItems.Add(changeLayoutButton);

                        switch (format.getCategory()) {
                            case LayoutCategory.CommonLayouts:
                                galleryContainer.SetGalleryGroup(layoutButton, commonLayouts);
                                galleryContainerChange.SetGalleryGroup(changeLayoutButton, commonLayouts2);
                                break;
                            case LayoutCategory.TwoAnswerLayouts:
                                galleryContainer.SetGalleryGroup(layoutButton, twoAnswerLayouts);
                                galleryContainerChange.SetGalleryGroup(changeLayoutButton, twoAnswerLayouts2);
                                break;
                            case LayoutCategory.ThreeAnswerLayouts:
                                galleryContainer.SetGalleryGroup(layoutButton, threeAnswerLayouts);
                                galleryContainerChange.SetGalleryGroup(changeLayoutButton, threeAnswerLayouts2);
                                break;
                            // Formatters in the FourAnswerLayouts category go into the group
                            // titled by LayoutgroupFiveAnswers; a category with no case here
                            // leaves both buttons ungrouped.
                            case LayoutCategory.FourAnswerLayouts:
                                galleryContainer.SetGalleryGroup(layoutButton, fiveAnswerLayouts);
                                galleryContainerChange.SetGalleryGroup(changeLayoutButton, fiveAnswerLayouts2);
                                break;
                            case LayoutCategory.SixAnswerLayouts:
                                galleryContainer.SetGalleryGroup(layoutButton, sixAnswerLayouts);
                                galleryContainerChange.SetGalleryGroup(changeLayoutButton, sixAnswerLayouts2);
                                break;
                        }
                    }
                } catch (Exception e) {
                    Utils.LogException(e);
                }
            }
        }
        galleryContainer.SuspendLayout = false;
        galleryContainerChange.SuspendLayout = false;
	}

    private void designItem_Click(object sender, EventArgs e) {
        // The cast uses as, so a sender that is not a ButtonItem reaches the command as null.
        ButtonItem bt = sender as ButtonItem;
        if (_designPickerCommand != null)
            _designPickerCommand.Execute(bt);
    }

    private void changeDesignItem_Click(object sender, EventArgs e) {
        ButtonItem bt = sender as ButtonItem;
        if (_changeDesignPickerCommand != null)
            _changeDesignPickerCommand.Execute(bt);
    }

    /// <summary>
    /// Генерит галерею подложек
    /// </summary>
    /// <param name="itemContainer"></param>
    /// <param name="parentPanel"></param>
    /// <param name="command"></param>
    internal void GenerateBackGroundsGallery(ButtonItem itemContainer, RibbonPanel parentPanel, Command command) { 
        _backgroundPickerCommand = command;
        // DoWork runs on a pool thread and only decodes and scales bitmaps; RunWorkerCompleted is
        // raised through the creating thread's synchronization context, which is where the ribbon
        // items are built.
        BackgroundWorker worker = new BackgroundWorker();
        worker.DoWork += BackgroundLoaderDoWork;
        worker.RunWorkerCompleted += BackgroundLoaderCompleted;
        // The same result object goes in as the worker argument, is filled with thumbnails, and
        // comes back as e.Result.
        BackgroundLoaderResult result = new BackgroundLoaderResult();
        result.ButtonContainer = itemContainer;
        result.ParentPanel = parentPanel;
        result.CommandToSet = command;
        worker.RunWorkerAsync(result);
    }

    private void BackgroundLoaderCompleted(object sender, RunWorkerCompletedEventArgs e) {
        BackgroundLoaderResult result = e.Result as BackgroundLoaderResult;
        try {
            result.ButtonContainer.ClosePopup();
            result.ButtonContainer.SuspendLayout = true;
            result.ButtonContainer.SubItems.Clear();
            // i counts buttons added, and a new horizontal row starts whenever it is a multiple of
            // four. With 9 images: i=0 opens row one, i=4 stores it and opens row two, i=8 stores
            // that and opens row three, and the last row holding one button is added after the
            // loop. A failed button does not advance i, so rows still fill to four.
            int i = 0;
            ItemContainer container = null;
            foreach (var kv in result.Images) {
                if (i % 4 == 0) {
                    if (container != null) {
                        result.ButtonContainer.SubItems.Add(container);
                    }
                    container = new ItemContainer();
                    container.LayoutOrientation = eOrientation.Horizontal;
                    container.CanCustomize = false; // Disallow adding new items directly
                }
                try {
                    var butt = new ButtonItem();
                    butt.Image = kv.Value;
                    butt.Tag = kv.Key;
                    butt.Click += backgroundItem_Click;
                    container.SubItems.Add(butt);
                    i++;
                } catch (Exception ex) {
                    Utils.LogException(ex);
                }
            }
            // Adds the last, possibly partial row; with no images no row was ever created.
            if (container != null && container.SubItems.Count > 0)
                result.ButtonContainer.SubItems.Add(container);
        } catch (Exception ee) {
            Utils.ReportException(ee);
        } finally {
            result.ButtonContainer.SuspendLayout = false;
            result.ParentPanel.PerformLayout();
            result.ParentPanel.Refresh();
        }
    }

    private void backgroundItem_Click(object sender, EventArgs e) {
        if (_backgroundPickerCommand != null) {
            ButtonItem bt = sender as ButtonItem;
            _backgroundPickerCommand.Execute(bt);
        }
    }

    /// <summary>
    /// Runs on the worker thread. Each background file is decoded, scaled to 72x54 (stretched, not
    /// aspect-preserving), and keyed by its path, and the full-size bitmap is disposed at once.
    /// Files that cannot be read as images are skipped without logging.
    /// </summary>
    private void BackgroundLoaderDoWork(object sender, DoWorkEventArgs e) {
        BackgroundLoaderResult result = e.Argument as BackgroundLoaderResult;
        foreach (var file in _mainForm.Editor.BackGrounds.Values) {
            try {
                using (Bitmap bm = new Bitmap(file)) {
                    result.Images[file] = new Bitmap(bm, new Size(cThumbsWidth, cThumbsHeight));
                }
            } catch {
            }
        }
        e.Result = result;        
    }

    /// <summary>
    /// Генерит галерею стилей рисовки слайдов
    /// </summary>
    /// <param name="galleryContainer"></param>
    /// <param name="parentPanel"></param>
    /// <param name="slideEditorControl"></param>
    /// <param name="command"></param>
    public void GenerateStylesGallery(GalleryContainer galleryContainer, RibbonPanel parentPanel, SlideEditorControl slideEditorControl, Command command) {            
        // Thumbnails are read from the cache or drawn, then added to the gallery. Both run on the
        // UI thread: under Mono, text that libgdiplus draws on a second thread corrupts the font
        // caches the UI thread draws with, and the editor crashes.
        _styleCommand = command;
        BackgroundLoaderResult result = new BackgroundLoaderResult();
        result.TargetContainer = galleryContainer;
        result.ParentPanel = parentPanel;
        result.CommandToSet = command;
        // The two handlers are called directly: the argument object becomes DoWork's Argument,
        // DoWork sets Result, and that value is passed on with no error and no cancellation. With
        // no worker thread involved, an exception DoWork does not catch reaches this method's
        // caller.
        DoWorkEventArgs work = new DoWorkEventArgs(result);
        generateStylesWorker_DoWork(this, work);
        generateStylesWorker_RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(work.Result, null, false));
    }

    private void generateStylesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
        try {
            BackgroundLoaderResult result = e.Result as BackgroundLoaderResult;
            // Buttons are cleared, but groups are only added, one per distinct group name.
            result.TargetContainer.SubItems.Clear();
            Dictionary<string, GalleryGroup> groups = new Dictionary<string, GalleryGroup>();
            int i = 0;
            // Only non-empty group names get a group, numbered in the order Distinct yields them.
            // For groups "A", "B", "A", "" this makes A with order 0 and B with order 1. The name
            // is wrapped in DotNetBar text markup for bold.
            foreach (var group in result.Groups.Values.Distinct()) {
                if (string.IsNullOrEmpty(group)) continue;
                GalleryGroup g = new GalleryGroup() { Text = string.Format("<b>{0}</b>", group), DisplayOrder = i };
                groups[group] = g;
                result.TargetContainer.GalleryGroups.Add(g);
                i++;
            }
            // Every style becomes a button whose Tag and Tooltip are the style name.
            foreach (var single in result.Images) {
                try {
                    ButtonItem butt = new ButtonItem();
                    string name = single.Key;
                    butt.Image = single.Value;
                    butt.Tag = name;
                    butt.Tooltip = name;
                    butt.Click += styleItem_Click;
                    result.TargetContainer.SubItems.Add(butt);
                    string group;
                    if (result.Groups.TryGetValue(name, out group)) {
                        // The button is already added at this point, so this skips only the
                        // grouping and leaves the style ungrouped.
                        if (string.IsNullOrEmpty(group)) continue;
                        GalleryGroup g;
                        if (groups.TryGetValue(group, out g)) {
                            result.TargetContainer.SetGalleryGroup(butt, g);
                        }
                    }
                } catch (Exception ex) {
                    Utils.LogException(ex);
                }
            }
            // Sizes are recalculated after the buttons are in place so the panel can lay itself
            // out again.
            result.TargetContainer.RecalcSize();
            result.ParentPanel.PerformLayout();
        } catch (Exception ee) {
            Utils.ReportException(ee);
        }
    }

    private void styleItem_Click(object sender, EventArgs e) {
        if (_styleCommand != null) {
            ButtonItem bt = sender as ButtonItem;
            _styleCommand.Execute(bt);
        }
    }

    private void generateStylesWorker_DoWork(object sender, DoWorkEventArgs e) {
        BackgroundLoaderResult result = e.Argument as BackgroundLoaderResult;

        // All style previews use the same four-answer layout, so the thumbnails differ only by
        // style.
        ISlideFormatter format = new OneQuestionFourAnswersSlideFormatter();

            // One store backs every preview slide rendered in the loop.
            SlideStore store = new SlideStore();
            foreach (var style in SlidePainterFactory.AvailableStyles)
            {
                try
                {
                    // The cache file name is the group and style name joined by a dot: group
                    // "Classic" and name "Blue" give "Classic.Blue" inside the style cache folder.
                    string fileName = string.Format("{0}.{1}", style.Group, style.Name);
                    fileName = Path.Combine(QXEnvironment.StyleCacheFolder, fileName);
                    Bitmap image = null;
                    bool loaded = false;
                    // A cached thumbnail is used when it can be loaded; a read failure falls
                    // through to rendering. GDI+ keeps a file opened by Image.FromFile locked
                    // while the image is alive.
                    if (File.Exists(fileName))
                    {
                        try
                        {
                            image = Image.FromFile(fileName) as Bitmap;
                            loaded = true;

                        }
                        catch { }
                    }
                    // The slide is formatted first and then given the style name before its
                    // thumbnail is drawn. The thumbnail is saved as PNG for the next start, and a
                    // failed save still leaves the image in use.
                    if (!loaded)
                    {

                        using (Slide slide = new Slide(store, store.SourceDeviceRect))
                        {
                            slide.format(format);
                            slide.StyleName = style.Name;
                            image = IQLib.Utils.Thumbnail(slide, cThumbsWidth, cThumbsHeight);
                            try
                            {
                                image.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
                            }
                            catch { }
                        }
                    }
                    // Entries are keyed by style name alone, so a later style with the same name
                    // replaces an earlier one here even though their cache files differ by group.
                    result.Images[style.Name] = image;
                    result.Groups[style.Name] = style.Group;
                }
                catch (Exception ex)
                {
                    Utils.LogException(ex);
                }
            }
        e.Result = result;
    }
    /// <summary>
    /// Rebuilds the panel with one button per file that still exists; a null panel leaves
    /// everything untouched. Each button's text uses DotNetBar markup to put the file name, last
    /// write time and readable size on three lines, the last two in gray. The full path is kept in
    /// Tag and Tooltip for the caller's handler.
    /// </summary>
    internal void LoadFilesIntoItemPanel(ItemPanel panel, List<string> fileList, EventHandler handler) {
        if (panel != null) {
            panel.Items.Clear();
            foreach (string file in fileList) {
                if (File.Exists(file)) {
                    ButtonItem butt = new ButtonItem();
                    FileInfo finfo = new FileInfo(file);
                    butt.Text = Path.GetFileName(file) + "<br/><font color=\"Gray\">" + finfo.LastWriteTime.ToString() + "</font><br/><font color=\"Gray\">" + Utils.ToReadableFileSize(finfo.Length) + "</font>";
                    butt.Tooltip = file;
                    butt.Tag = file;
                    butt.Click += handler;
                    panel.Items.Add(butt);
                }
            }
        }
    }

    /// <summary>
    /// Creates presets category buttons
    /// </summary>
    /// <param name="owner">Category buttons holder</param>
    /// <param name="editor">Editor</param>
    /// <param name="command">Command assigned to the category buttons</param>
    internal void LoadCategories(ButtonItem owner, SlideEditorControl editor, Command command) {
        // The wait cursor stays up while every category thumbnail is drawn and is restored when
        // the block ends.
        using (WaitCursor wc = new WaitCursor()) {
            owner.SubItems.Clear();
            foreach (SlideMaster category in editor.Store.Masters) {
                ButtonItem butt = new ButtonItem();
                butt.Text = category.Question.Text;
                // The category is wired through DotNetBar's Command and CommandParameter rather
                // than a click handler, so executing the command hands it this master.
                butt.CommandParameter = category;
                butt.Command = command;
                int width = 40;
                int height = 30;
                butt.Image = IQLib.Utils.Thumbnail(category, width, height);
                owner.SubItems.Add(butt);
            }
        }
    }
    }

    static class RibbonTabItemExtensions {

    /// <summary>
    /// Shorthand that enables every command.
    /// </summary>
    internal static void EnableAllItems(this RibbonTabItem ribbonTab) {
        EnableAllItems(ribbonTab, true);
    }

    /// <summary>
    /// Only RibbonBar controls placed directly on the tab's panel and their top-level items are
    /// visited. Items inside nested containers and items without a command are left alone. Toggling
    /// Command.Enabled rather than the item changes every item that shares that command, on any
    /// tab.
    /// </summary>
    internal static void EnableAllItems(this RibbonTabItem ribbonTab, bool enable) {
        RibbonPanel mainPanel = ribbonTab.Panel;
        foreach (var control in mainPanel.Controls) {
            RibbonBar group = control as RibbonBar;
            if (group != null) {
                foreach (BaseItem item in group.Items) {
                    if (item.Command != null) {
                        item.Command.Enabled = enable;
                    }
                }
            }
        }
    }
    }
}

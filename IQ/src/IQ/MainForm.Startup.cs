using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using IQ.Helpers;
using IQLib;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    /// <summary>
    /// The constructor of the main form and the members the other parts use that no part defines.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>Errors the media player raised while _collectMediaPlayerErrors was set.</summary>
        private readonly List<string> _mediaPlayerErrors = new List<string>();

        /// <summary>The categories drop-down must be built again before it opens.</summary>
        private bool _categoriesDirty;

        /// <summary>Status text shown again once a progress report ends.</summary>
        private string _previousStatusText;

        public MainForm()
            : this(null)
        {
        }

        /// <summary>Builds the editor; <paramref name="startupFile"/> (a .qx file, or null) is opened once the window is built.</summary>
        public MainForm(string startupFile)
        {
            _instance = this;
            _startupFile = startupFile;

            InitializeComponent();

            _lv = new QXC.LV();
            _lv.EnableLogging("editor");
            _ribbonHelper = new RibbonHelper(this);
            _recentlyOpenedMgr = new RecentlyOpened(itemPanelRecentFiles, _ribbonHelper, exampleFiles_Click);

            _propertyGridDebounceTimer = new System.Windows.Forms.Timer(components) { Interval = 300 };
            _propertyGridDebounceTimer.Tick += _propertyGridDebounceTimer_Tick;
            _thumbnailsDebounceTimer = new System.Windows.Forms.Timer(components) { Interval = 200 };
            _thumbnailsDebounceTimer.Tick += _thumbnailsDebounceTimer_Tick;
            _thumbnailsDirtyTimer = new System.Windows.Forms.Timer(components) { Interval = 500 };
            _thumbnailsDirtyTimer.Tick += _thumbnailsDirtyTimer_Tick;
            _editorDirtyTimer = new System.Windows.Forms.Timer(components) { Interval = 150 };
            _editorDirtyTimer.Tick += _editorDirtyTimer_Tick;

            BindRibbonCommands();
            _ribbonHelper.GenerateDesignGallery(galleryContainerDesignTemplates, galleryContainerChangeLayout, slideEditorControl, _commandNewSlide, _commandChangeLayout);
            ReloadBackgroundPicker();
            _ribbonHelper.GenerateStylesGallery(galleryContainerStyles, ribbonPanelSlideBackground, slideEditorControl, _commandSetSlideStyle);

            labelLicenseStatus.Text = _lv.LicenseInfo(false, true);
            buttonLicenseMove.Enabled = _lv.FK;

            _commandViewNotes.Checked = Properties.Settings.Default.NotesVisible;
            _commandViewNotes.Execute();
            _commandViewThumbnails.Checked = Properties.Settings.Default.ThumbnailsVisible;
            _commandViewThumbnails.Execute();
            _commandViewPropertyGrid.Checked = Properties.Settings.Default.PropertyGridVisible;
            _commandViewPropertyGrid.Execute();
            _commandQuickStart.Checked = Properties.Settings.Default.QuickstartShow;
            _commandItemSimulate.Checked = Properties.Settings.Default.SimulateAudience;
            ThumbNails.ShowThumbnailDetails = Properties.Settings.Default.ShowThumbnailDetails;
            UpdateScreenMode();
            SetGuiStyle();

        }

        /// <summary>Once the window shows, starts a new quiz in the view last chosen, or opens the startup file.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // FileNew shows the graphical view, which stores itself as the chosen view.
            int selectedTab = Properties.Settings.Default.SelectedTab;
            FileNew();
            if (selectedTab == (int)SelectedTab.GridTab)
            {
                _commandViewModeTable.Execute();
            }

            if (!string.IsNullOrEmpty(_startupFile))
            {
                OpenFile(_startupFile);
            }
        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_instance == this)
                {
                    _instance = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>The editor's main window.</summary>
        public static MainForm Instance
        {
            get { return _instance; }
        }

        public CustomPropertyGrid PropertyGrid
        {
            get { return customPropertyGrid1; }
        }

        public RibbonControl RibbonControl
        {
            get { return ribbonControl1; }
        }

        #region licence
        /// <summary>A licence is activated on this computer; without one a quiz is limited to 5 slides.</summary>
        internal bool LicActivated
        {
            get
            {
                bool licensed = false;
                string message = null;
                _lv.ValidateLicenseAtStartup(string.Empty, ref licensed, ref message, false);
                return licensed;
            }
        }

        private bool HomeLicense
        {
            get { return _lv.IsHome; }
        }

        /// <summary>The edition stamped into a saved quiz.</summary>
        private string LicType
        {
            get
            {
                if (!LicActivated)
                {
                    return "Evaluation";
                }
                return _lv.IsHome ? "Home" : _lv.IsLiveOnly ? "Live" : "Pro";
            }
        }

        /// <summary>The title: the editor, the quiz file and, without an activated licence, the licence state.</summary>
        private void SetCaption()
        {
            string file = Editor.FileName.Length == 0 ? "New quiz" : Path.GetFileName(Editor.FileName);
            string caption = string.Format("{0} - {1}", Resources.iQStudio, file);
            if (!LicActivated)
            {
                caption += string.Format(" ({0})", _lv.LicenseInfo(false, false));
            }
            Text = caption;
        }
        #endregion

        #region media player
        /// <summary>The media player that previews videos over the slide editor, made on first use.</summary>
        private VisioForge.Controls.WinForms.MediaPlayer MediaPlayer
        {
            get
            {
                if (_mediaPlayer == null)
                {
                    _mediaPlayer = new VisioForge.Controls.WinForms.MediaPlayer();
                    _mediaPlayer.Visible = false;
                    _mediaPlayer.Parent = slideEditorControl;
                    _mediaPlayer.OnError += _mediaPlayer_OnError;
                }
                return _mediaPlayer;
            }
        }

        private bool MediaPlayerWasLoaded
        {
            get { return _mediaPlayer != null; }
        }

        private void _mediaPlayer_OnError(object sender, VisioForge.Types.ErrorsEventArgs e)
        {
            if (_collectMediaPlayerErrors)
            {
                _mediaPlayerErrors.Add(e.Message);
            }
            else
            {
                Utils.LogException(new Exception(e.Message));
            }
        }
        #endregion

        #region delayed refreshes
        private System.Windows.Forms.Timer _editorDirtyTimer;

        /// <summary>Redraws the current slide's thumbnail once typing or dragging pauses.</summary>
        private void RefreshThumbnailsDelayed()
        {
            _thumbnailsDirtyTimer.Stop();
            _thumbnailsDirtyTimer.Start();
        }

        private void _thumbnailsDirtyTimer_Tick(object sender, EventArgs e)
        {
            _thumbnailsDirtyTimer.Stop();
            thumbNailPanel1.UpdateSelectedThumbNails();
        }

        /// <summary>Redraws the slide editor once typing pauses.</summary>
        private void RefreshEditorDelayed()
        {
            _editorDirtyTimer.Stop();
            _editorDirtyTimer.Start();
        }

        private void _editorDirtyTimer_Tick(object sender, EventArgs e)
        {
            _editorDirtyTimer.Stop();
            Editor.Invalidate();
        }
        #endregion

        #region backgrounds and screen mode
        /// <summary>Fills the backgrounds drop-down of the Design tab from the editor's background files.</summary>
        private void ReloadBackgroundPicker()
        {
            _ribbonHelper.GenerateBackGroundsGallery(buttonItemBackgrounds, ribbonPanelSlideBackground, _commandSetSlideBackground);
        }

        /// <summary>Puts a picked background on the selected slides.</summary>
        private void SetBackgroundImage(Bitmap bitmap)
        {
            SetImage(new Bitmap(bitmap), null, true);
        }

        private void SetImage(Image image)
        {
            SetImage(image, null, false);
        }

        /// <summary>Checks the screen mode button of the mode the quiz show runs in.</summary>
        private void UpdateScreenMode()
        {
            string mode = Properties.Settings.Default.ScreenModeShow;
            _commandFullScreenExclusive.Checked = mode == "Fullscreen";
            _commandFullscreenWindowed.Checked = mode == "FullscreenWindowed";
            _commandWindowed.Checked = mode == "Windowed";
        }
        #endregion
    }
}

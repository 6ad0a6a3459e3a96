/*
 * Runs the quiz show's main window on the Brume engine. Start calls Prepare, which loads the
 * settings, the licence state, the skin and the quiz, offers to resume a snapshot, sizes the
 * display, connects the buzzers and builds the ScreenManager, the plugins and the optional
 * director window; Play then runs the show. The Brume overrides MoveScene, RenderScene and
 * AfterRendering all hand over to the ScreenManager, and a false from AfterRendering closes the
 * form. Keys reach registered listeners through the form's KeyDown, and mouse events through the
 * render panel. The form and the loaded SlideStore live in static fields, and closing the form
 * saves scores, disposes the plugins and disconnects the buzzers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Brume;
using BuzzerHAL;
using IQLib;
using iQSettings;
using torsaNix.Controls;
using torsaNix.Dialogs;
using torsaNix.Helpers;
using torsaNix.Plugins;

namespace torsaNix
{
    /// <summary>
    /// The big screen: a Brume engine form that loads the settings, the licence, the skin and the
    /// quiz given on the command line, connects the buzzers and hands every frame to the
    /// ScreenManager. Brume's Play runs the message loop until the form closes.
    /// </summary>
    public class QuizForm : Brume.Brume
    {
        /// <summary>
        /// The Windows device-change message and its wParam codes for a device added and for a
        /// device fully removed; WndProc turns them into DeviceArrived and DeviceRemoved.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// Static, so there is one shared value: the constructor overwrites _instance, and the last
        /// form built is the one Engine and Instance return.
        /// </summary>
        private static QuizForm _instance;
        private static SlideStore _slideStore;
        private static int _currentSlide = -1;

        private ScreenManager _screenManager;
        private PluginManager _pluginManager;
        private DirectorForm _directorForm;
        private IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Zero means no USB registration is held; DisconnectBuzzerHAL unregisters only when it is
        /// non-zero and then resets it, so a second disconnect does not unregister twice.
        /// </summary>
        private IntPtr _usbEventHandle = IntPtr.Zero;
        private QXC.LV _licenseValidator;
        private bool _isPro;
        private Panel _renderPanel;
        private VideoPlayerControl _videoPlayer;
        /// <summary>
        /// Tracks whether this form hid the cursor, so ShowCursor and HideCursor each act only once
        /// per change.
        /// </summary>
        private bool _cursorHidden;
        private bool _preProcessed;
        private readonly List<IKeyboardListener> _keyboardListeners = new List<IKeyboardListener>();
        private readonly List<IMouseListener> _mouseListeners = new List<IMouseListener>();

        public event EventHandler DeviceArrived;
        public event EventHandler DeviceRemoved;

        public static QuizForm Engine
        {
            get { return _instance; }
        }

        public static QuizForm Instance
        {
            get { return _instance; }
        }

        public static SlideStore SlideStore
        {
            get { return _slideStore; }
        }

        /// <summary>
        /// Index of the slide being played; -1 before the first.
        /// </summary>
        public static int CurrentSlide
        {
            get { return _currentSlide; }
            set { _currentSlide = value; }
        }

        public static int SlideCount
        {
            // Zero until Prepare has loaded the store, so callers need no null check.
            get { return _slideStore == null ? 0 : _slideStore.LiveCount; }
        }

        public IBuzzerHAL IBuzzerHAL
        {
            get { return _buzzerHAL; }
        }

        public QXC.LV LicenseValidator
        {
            get { return _licenseValidator; }
        }

        public bool IsPro
        {
            get { return _isPro; }
        }

        internal PluginManager PluginManager
        {
            get { return _pluginManager; }
        }

        public Form DirectorForm
        {
            get { return _directorForm; }
        }

        public bool IsDirectorOpen
        {
            // False when no director was made (ShowDirector off), after it was closed and
            // disposed, or while it is hidden.
            get { return _directorForm != null && !_directorForm.IsDisposed && _directorForm.Visible; }
        }

        /// <summary>
        /// The quiz the editor is working on when it passes a temporary copy; otherwise the quiz
        /// file itself. The snapshot is named after it.
        /// </summary>
        public string StudioFile
        {
            // For example, with a studio file on the command line this returns that file; with
            // none it falls back to the quiz file, so both the snapshot name and the media folder
            // follow the editor's quiz.
            get { return string.IsNullOrEmpty(CommandLineOptions.StudioFile) ? CommandLineOptions.QuizFile : CommandLineOptions.StudioFile; }
        }

        public string IQFile
        {
            get { return CommandLineOptions.QuizFile; }
        }

        /// <summary>
        /// Linked (not embedded) media are relative to the folder of the studio file.
        /// </summary>
        public string ExternalResourceDir
        {
            // GetFullPath resolves a relative path against the current directory before the folder
            // is taken.
            get { return Path.GetDirectoryName(Path.GetFullPath(StudioFile)); }
        }

        public bool PreProcessed
        {
            get { return _preProcessed; }
        }

        /// <summary>
        /// Set once a quiz has really started, so its scores are worth saving.
        /// </summary>
        public bool SaveScore { get; set; }

        /// <summary>
        /// The mouse in BrumeWidth x BrumeHeight pixels.
        /// </summary>
        public Point MousePointUnscaled
        {
            get { return new Point(WindowMouseX, WindowMouseY); }
        }

        public VideoPlayerControl VideoPlayer
        {
            get { return _videoPlayer; }
        }

        public QuizForm()
        {
            // Set first, so the static Engine and Instance accessors already return this form
            // during Prepare and everything it builds.
            _instance = this;
            Text = "Quiz Show";
            // With KeyPreview on, the form's KeyDown sees keys before the child controls, so
            // keyboard listeners still get them while the video player has focus.
            KeyPreview = true;
            BackColor = Color.Black;

            // The 3D view is a child panel, so a plug-in can hide it and show its own control in
            // its place.
            _renderPanel = new Panel();
            _renderPanel.Dock = DockStyle.Fill;
            _renderPanel.BackColor = Color.Black;
            Controls.Add(_renderPanel);
            ControlToRender = _renderPanel;

            // Added after the render panel and brought to front, so when made visible it covers
            // the 3D view; it starts hidden.
            _videoPlayer = new VideoPlayerControl();
            _videoPlayer.Dock = DockStyle.Fill;
            _videoPlayer.Visible = false;
            Controls.Add(_videoPlayer);
            _videoPlayer.BringToFront();

            KeyDown += QuizForm_KeyDown;
            _renderPanel.MouseDown += RenderPanel_MouseDown;
            _renderPanel.MouseUp += RenderPanel_MouseUp;
            _renderPanel.MouseMove += RenderPanel_MouseMove;
            // The ratio is recomputed whenever the panel changes size, as well as after each
            // explicit size change in SetupDisplay and SwitchWindowState.
            _renderPanel.Resize += delegate { ComputeControlToScreenRatio(); };
        }

        /// <summary>
        /// Prepares everything the show needs, then runs it until the form closes.
        /// </summary>
        public void Start()
        {
            Prepare();
            // Play takes whether sound is on, read from Silent at this point.
            Play(!CommandLineOptions.Silent);
        }

        /// <summary>
        /// Settings, licence, skin, quiz, snapshot, display, buzzers and the managers, in the order
        /// they depend on each other.
        /// </summary>
        internal void Prepare()
        {
            // A settings file given on the command line is made absolute; otherwise the default
            // settings file is used.
            string settingsFile = string.IsNullOrEmpty(CommandLineOptions.SettingsFile) ? Settings.DefaultSettingsFile : Path.GetFullPath(CommandLineOptions.SettingsFile);
            Settings.Load(settingsFile, Application.StartupPath);

            // Must run before the skin loads, because SkinManager.Load takes _isPro.
            ValidateLicense();
            SkinManager.Instance.Load(_isPro);
            // After the skin is loaded, since the folder list starts with the skin's folder.
            RegisterDataFolders();

            _slideStore = SlideStore.Load(CommandLineOptions.QuizFile);

            string snapshotFile;
            // QuizFile is set before the lookup, and both use the file name only, not the folder.
            SnapShot.Instance.QuizFile = Path.GetFileName(StudioFile);
            if (CommandLineOptions.UseSnapshot && SnapShot.HasFile(Path.GetFileName(StudioFile), out snapshotFile))
            {
                string question = string.Format("A snapshot of this quiz from {0} was found. Resume the quiz where it stopped?", SnapShot.Instance.TimeStamp(snapshotFile));
                // Only Yes loads the snapshot; No leaves the quiz starting from the beginning.
                if (MessageBox.Show(question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SnapShot.Instance.Load(snapshotFile);
                }
            }

            // Runs after any snapshot load, so team 0 ends with the command-line name; the checks
            // avoid indexing when there are no teams or no first team.
            if (CommandLineOptions.SingleUser && TeamTracker.Instance.MaxTeams > 0 && TeamTracker.Instance[0] != null)
            {
                TeamTracker.Instance[0].Name = CommandLineOptions.SingleUserName;
            }

            SetupDisplay();

            // After SetupDisplay, and ConnectBuzzerHAL uses Handle, which makes the window handle
            // if it does not exist yet.
            _buzzerHAL = Factory.Create(Settings.BuzzerSystem);
            ConnectBuzzerHAL();

            _screenManager = new ScreenManager();
            try
            {
                // A failure here is only logged and leaves _pluginManager null, which OnClosing
                // checks before disposing it.
                _pluginManager = new PluginManager(_screenManager, this);
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
            if (Settings.ShowDirector)
            {
                _directorForm = new DirectorForm(_slideStore, _screenManager, this);
            }
        }

        private void ValidateLicense()
        {
            bool licensed = false;
            string message = string.Empty;
            _licenseValidator = new QXC.LV();
            if (CommandLineOptions.DebugQLM)
            {
                _licenseValidator.EnableLogging("quizshow");
            }
            _licenseValidator.ValidateLicenseAtStartup("", ref licensed, ref message, false);
            // _isPro is true only when the startup call reports licensed and the object reports
            // neither IsHome nor IsLiveOnly.
            _isPro = licensed && !_licenseValidator.IsHome && !_licenseValidator.IsLiveOnly;
        }

        /// <summary>
        /// Textures, sounds and data are looked up in the skin folder first, then in the default
        /// folder, both under Data\IQ beside the program; the tunes of the settings in their own.
        /// </summary>
        private void RegisterDataFolders()
        {
            string dataDir = Path.Combine(Application.StartupPath, "Data", "IQ");
            List<string> folders = new List<string>();
            string skinDir = SkinManager.Instance.SkinDir;
            if (!string.IsNullOrEmpty(skinDir))
            {
                // A rooted skin path is used as is; a relative one is taken under Data\IQ.
                folders.Add(Path.IsPathRooted(skinDir) ? skinDir : Path.Combine(dataDir, skinDir));
            }
            // Added after the skin folder, so each search tries the skin first and falls back to
            // default.
            folders.Add(Path.Combine(dataDir, "default"));
            foreach (string folder in folders)
            {
                BrumeFileManager.AddDirForTextures(folder);
                BrumeFileManager.AddDirForData(folder);
                BrumeFileManager.AddDirForSounds(folder);
                BrumeFileManager.AddDirForMusics(folder);
            }
            // The screens load the start and end tunes by file name.
            foreach (string tune in new[] { Settings.StartTune, Settings.EndTune })
            {
                if (!string.IsNullOrEmpty(tune))
                {
                    // Each tune's own folder is added to both sound and music search paths so the
                    // screens can find it by file name alone.
                    BrumeFileManager.AddDirForSounds(Path.GetDirectoryName(tune));
                    BrumeFileManager.AddDirForMusics(Path.GetDirectoryName(tune));
                }
            }
        }

        /// <summary>
        /// Size from the settings' screen mode; windowed, exclusive or borderless from the settings
        /// unless the command line says otherwise; the monitor from the settings or -screen=.
        /// </summary>
        private void SetupDisplay()
        {
            // Drops the first two characters of the enum name and splits the rest on 'x': a name
            // whose characters after the first two are 1280x720 gives 1280 and 720.
            string[] size = Settings.ScreenMode.ToString().Substring(2).Split('x');
            BrumeWidth = int.Parse(size[0]);
            BrumeHeight = int.Parse(size[1]);

            // The command line can force windowed but cannot force a full screen when the settings
            // say windowed; exclusive is only considered when not windowed.
            bool windowed = CommandLineOptions.Windowed || Settings.ScreenModeWindow == WindowMode.Windowed;
            bool exclusive = !windowed && (CommandLineOptions.Exclusive || Settings.ScreenModeWindow == WindowMode.FullscreenExclusive);
            if (exclusive)
            {
                BrumeInitParams mode;
                // Exclusive is kept only when a matching BrumeInitParams name exists and the
                // adapter supports it; otherwise the form becomes a borderless window over the
                // whole screen.
                if (!Enum.TryParse("Mode" + BrumeWidth + "x" + BrumeHeight, out mode) || !ScreenResolutions.Supported(mode, 0))
                {
                    BrumeLog.info(this, string.Format("{0}x{1} is not a display mode of this adapter; using a full-screen window.", BrumeWidth, BrumeHeight));
                    exclusive = false;
                }
            }
            InitStates.Mode = exclusive ? BRUME_FULLSCREEN : BRUME_WINDOWED;

            string monitor = string.IsNullOrEmpty(CommandLineOptions.Screen) ? Settings.Monitor : CommandLineOptions.Screen;
            Screen screen = Screen.PrimaryScreen;
            // No break: the last screen whose device name ends with the text wins, e.g. "2"
            // matches any name ending in 2; an empty value keeps the primary screen.
            foreach (Screen s in Screen.AllScreens)
            {
                if (!string.IsNullOrEmpty(monitor) && s.DeviceName.EndsWith(monitor, StringComparison.OrdinalIgnoreCase))
                {
                    screen = s;
                }
            }

            StartPosition = FormStartPosition.Manual;
            if (windowed)
            {
                // Windowed mode puts the form at the top-left of the chosen screen's working area,
                // with or without a border as the command line says.
                FormBorderStyle = CommandLineOptions.Borderless ? FormBorderStyle.None : FormBorderStyle.FixedSingle;
                Location = screen.WorkingArea.Location;
                UpdateClientSize();
            }
            else
            {
                FormBorderStyle = FormBorderStyle.None;
                // Both exclusive and borderless full-screen cover the screen's full bounds,
                // taskbar included.
                Bounds = screen.Bounds;
            }
            ComputeControlToScreenRatio();
        }

        private void ConnectBuzzerHAL()
        {
            _usbEventHandle = _buzzerHAL.RegisterForUsbEvents(Handle);
            _buzzerHAL.Connect(this, Settings.KeypadString, Settings.Channel);
        }

        private void DisconnectBuzzerHAL()
        {
            if (_usbEventHandle != IntPtr.Zero)
            {
                _buzzerHAL.UnregisterForUsbEvents(_usbEventHandle);
                _usbEventHandle = IntPtr.Zero;
            }
            // Disconnect is called even when no USB registration was held.
            _buzzerHAL.Disconnect();
        }

        /// <summary>
        /// Reconnects the buzzers, e.g. after a team's keypad was changed.
        /// </summary>
        public void StartResetBuzzerHAL()
        {
            try
            {
                // If Disconnect throws, Connect is skipped and the error is only logged, leaving
                // the buzzers disconnected.
                DisconnectBuzzerHAL();
                ConnectBuzzerHAL();
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Toggles between a window and a borderless window over the whole screen.
        /// </summary>
        public void SwitchWindowState()
        {
            // The border style decides the current state: None counts as full screen whatever the
            // mode was at start.
            if (FormBorderStyle == FormBorderStyle.None)
            {
                FormBorderStyle = FormBorderStyle.FixedSingle;
                // Going windowed keeps the current size and moves the form to the top-left of the
                // working area of the screen it is on.
                Bounds = new Rectangle(Screen.FromControl(this).WorkingArea.Location, Size);
                UpdateClientSize();
            }
            else
            {
                FormBorderStyle = FormBorderStyle.None;
                // Going full screen covers the whole bounds of the screen the form is on.
                Bounds = Screen.FromControl(this).Bounds;
            }
            ComputeControlToScreenRatio();
        }

        #region listeners and cursor

        /// <summary>
        /// Takes an IKeyboardListener, an IMouseListener or an object that is both.
        /// </summary>
        internal void RegisterListener(object listener)
        {
            // An object implementing both interfaces lands in both lists; registering again adds
            // no duplicate, so each listener is called once per event.
            if (listener is IKeyboardListener && !_keyboardListeners.Contains((IKeyboardListener)listener))
            {
                _keyboardListeners.Add((IKeyboardListener)listener);
            }
            if (listener is IMouseListener && !_mouseListeners.Contains((IMouseListener)listener))
            {
                _mouseListeners.Add((IMouseListener)listener);
            }
        }

        internal void UnregisterListener(object listener)
        {
            // Removing an object that was never registered does nothing.
            if (listener is IKeyboardListener)
            {
                _keyboardListeners.Remove((IKeyboardListener)listener);
            }
            if (listener is IMouseListener)
            {
                _mouseListeners.Remove((IMouseListener)listener);
            }
        }

        // Listeners are called from a copy, so one may register or unregister others meanwhile.
        private void QuizForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Iterating a ToArray copy means a listener that registers or unregisters during the
            // call does not break the loop; a change takes effect from the next event.
            foreach (IKeyboardListener listener in _keyboardListeners.ToArray())
            {
                listener.OnKeyDown(e);
            }
        }

        private void RenderPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Mouse events come from the render panel, not the form, so clicks on the video player
            // are not passed on.
            foreach (IMouseListener listener in _mouseListeners.ToArray())
            {
                listener.OnMouseDown(e);
            }
        }

        private void RenderPanel_MouseUp(object sender, MouseEventArgs e)
        {
            foreach (IMouseListener listener in _mouseListeners.ToArray())
            {
                listener.OnMouseUp(e);
            }
        }

        private void RenderPanel_MouseMove(object sender, MouseEventArgs e)
        {
            foreach (IMouseListener listener in _mouseListeners.ToArray())
            {
                listener.OnMouseMove(e);
            }
        }

        public void ShowCursor()
        {
            if (_cursorHidden)
            {
                // Windows counts Show and Hide calls; the flag keeps them paired so one ShowCursor
                // undoes any number of HideCursor calls.
                Cursor.Show();
                _cursorHidden = false;
            }
        }

        public void HideCursor()
        {
            if (!_cursorHidden)
            {
                Cursor.Hide();
                _cursorHidden = true;
            }
        }

        #endregion

        #region video player

        /// <summary>
        /// Shows the shared video player over the 3D view.
        /// </summary>
        public VideoPlayerControl ShowVideoPlayer()
        {
            // Placed over the render panel's bounds and raised above it in z-order; callers get
            // the one shared control and hide it with HideVideoPlayer.
            _videoPlayer.Bounds = ControlToRender.Bounds;
            _videoPlayer.Visible = true;
            _videoPlayer.BringToFront();
            return _videoPlayer;
        }

        public void HideVideoPlayer()
        {
            _videoPlayer.Visible = false;
        }

        #endregion

        #region scores

        /// <summary>
        /// Once a quiz has started: a single user's score goes to the -scorefile XML, otherwise the
        /// analyzer XML is written to the score folder, named after the quiz and the time.
        /// </summary>
        public void SaveScores()
        {
            // Does nothing until SaveScore is set, so closing before a quiz starts writes no file.
            if (!SaveScore)
            {
                return;
            }
            // Cleared before writing, so a second call writes nothing, even when this export
            // failed.
            SaveScore = false;
            try
            {
                if (CommandLineOptions.SingleUser)
                {
                    // A single user with no score file given writes nothing.
                    if (!string.IsNullOrEmpty(CommandLineOptions.ScoreFile))
                    {
                        SoloExporter.Export(CommandLineOptions.ScoreFile);
                    }
                }
                else
                {
                    string dir = Settings.ScoreFileDir;
                    // CreateDirectory does nothing when the folder already exists.
                    Directory.CreateDirectory(dir);
                    // Fourteen digits: day, month, four-digit year, 24-hour hours, minutes and
                    // seconds with no separators; a quiz "final.iq" becomes "final" followed by
                    // those digits and ".xml".
                    string stamp = DateTime.Now.ToString("ddMMyyyyHHmmss");
                    AnalyzerExporter.Export(Path.Combine(dir, Path.GetFileNameWithoutExtension(IQFile) + stamp + ".xml"));
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        #endregion

        #region Brume overrides

        /// <summary>
        /// Runs the pre-flight check before the first screen is made: findings are shown (logged
        /// in an unattended run), and a machine that cannot play sounds runs silent.
        /// </summary>
        protected override void GameInit()
        {
            LaunchChecker checker = new LaunchChecker();
            // Messages are only reported when Check returns true.
            if (checker.Check(this))
            {
                StringBuilder text = new StringBuilder();
                foreach (CheckMessage message in checker.Messages)
                {
                    // Messages tied to a slide (Slide above zero) also show its number; others
                    // show only severity and text.
                    string line = message.Slide > 0 ? string.Format("{0} (slide {1}): {2}", message.Severity, message.Slide, message.Message)
                                                    : string.Format("{0}: {1}", message.Severity, message.Message);
                    BrumeLog.info(this, line);
                    text.AppendLine(line);
                }
                // With AutoRun the findings go to the log only, so an unattended run is not
                // stopped by a dialog.
                if (!CommandLineOptions.AutoRun)
                {
                    MessageBox.Show(text.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            if (!checker.CanPlaySounds)
            {
                // Set before ScreenManager.GameInit, so anything created there that reads Silent
                // sees the change.
                CommandLineOptions.Silent = true;
            }
            _screenManager.GameInit();
        }

        protected override void AfterFirstInit()
        {
            // PreProcessed turns true only here, once Brume has finished its first initialisation.
            _preProcessed = true;
            if (_directorForm != null)
            {
                // Shown with this form as owner, so it stays above the show window and is
                // minimised with it.
                _directorForm.Show(this);
            }
        }

        protected override void MoveScene(float fElapsedTime)
        {
            _screenManager.MoveScene(fElapsedTime);
        }

        protected override void RenderScene()
        {
            _screenManager.RenderScene();
        }

        protected override void AfterRendering()
        {
            // A false from the ScreenManager ends the show by closing the form, which runs
            // OnClosing.
            if (!_screenManager.AfterRendering())
            {
                Close();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The screens are notified first, then scores saved, plugins disposed, buzzers
                // disconnected and the director closed; an exception in one step skips the
                // remaining steps and is only logged.
                _screenManager.OnBeforeCloseApp();
                SaveScores();
                if (_pluginManager != null)
                {
                    _pluginManager.Dispose();
                }
                DisconnectBuzzerHAL();
                if (_directorForm != null && !_directorForm.IsDisposed)
                {
                    _directorForm.Close();
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
            // Runs after the try block, so closing always goes on; Cancel is not set here.
            base.OnClosing(e);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                // For this message the wParam holds the device event code.
                int eventType = m.WParam.ToInt32();
                if (eventType == DBT_DEVICEARRIVAL && DeviceArrived != null)
                {
                    DeviceArrived(this, EventArgs.Empty);
                }
                if (eventType == DBT_DEVICEREMOVECOMPLETE && DeviceRemoved != null)
                {
                    DeviceRemoved(this, EventArgs.Empty);
                }
            }
            // Every message, including device changes, still goes to the base handler afterwards.
            base.WndProc(ref m);
        }

        #endregion
    }
}

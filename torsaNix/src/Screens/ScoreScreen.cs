/*
 * Runs the end-of-quiz score screen. It builds glass score panels for the ranked teams in the
 * Brume engine and reveals the top places by animating them into view. It pages through the
 * remaining teams with two alternating sets of scroll panels, and plays theme and end-tune audio.
 * The constructor creates the light, background, panels, medals, snow, music and buttons. After
 * that MoveScene acts as the clock: it adds each elapsed time to _deltaTime and, at fixed
 * thresholds, reveals places, runs stored remote commands, auto-scrolls, and ramps volume and
 * ambient light. Buttons, keys, remote commands and IScoreScreen calls all go through the same
 * click handlers, which change the shared paging state that MoveScene acts on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using IQLib;

using Brume;
using BuzzerHAL;
using torsaNix.Helpers;
using torsaNix.Meshes;

namespace torsaNix.Screens
{
    using torsaNix.Interfaces;
    using Button = torsaNix.Meshes.Button;

    /// <summary>
    /// Overrides IScreen's MoveScene, RenderScene, Done, ScreenHint and Dispose. It receives keys
    /// through IKeyboardListener, registered in the constructor, and offers restart, next and close
    /// through IScoreScreen.
    /// </summary>
    class ScoreScreen : IScreen, IKeyboardListener, IScoreScreen
    {
        private BrumeLight _light;
        private QuizForm _engine;
        /// <summary>
        /// Set once MoveScene has tried to start the end-tune music, after _deltaTime passes 2000,
        /// so PlayMusic is attempted only once.
        /// </summary>
        private bool _isPlayingTheme = false;

        /// <summary>
        /// Sum of every fElapsedTime passed to MoveScene. All reveal, command and auto-scroll
        /// thresholds are compared against it: 2000, 3000, 4000, 5000 and 6000.
        /// </summary>
        private float _deltaTime = 0.0f;
        private float _delay = 0.0f;
        /// <summary>
        /// In this class it is used only as the start and maximum transparency of the background
        /// video fade, never as a size.
        /// </summary>
        private const int _stripHeight = 100;

        private BrumeSphereTextured _room;
        /// <summary>
        /// Names under which SoundManager loads the theme, the bang effect and the configured end
        /// tune. The same names are used later to play it, stop it and change its volume.
        /// </summary>
        const string scoreTheme = "scoretheme";
        const string bang = "bang";
        const string scoreMusic = "scoremusic";

        /// <summary>
        /// Grey level for _room's ambient light. MoveScene raises it by one per frame up to 150,
        /// but only while _room is set.
        /// </summary>
        private int _roomColorVal = 0;
        /// <summary>
        /// Starts at 0 and is raised by one per frame up to 255. It drives the engine's global
        /// ambient grey, so the scene brightens over 255 frames.
        /// </summary>
        private Byte _ambientColor;
        /// <summary>
        /// Exit signal of the screen, reported through Done and ScreenHint. Restart sets the hint
        /// to "welcome" and close sets it to "abort".
        /// </summary>
        private bool _bDone;
        private string _screenHint = string.Empty;

        /// <summary>
        /// Record whether the theme and the end tune ended up as wav sounds instead of music
        /// streams. Wavs are stopped with StopAllWav and are not faded up.
        /// </summary>
        private bool _bScoreThemeIsWav = false;
        private bool _bScoreMusicIsWav = false;

        /// <summary>
        /// True while a scroll animation runs. It starts true, so paging input is blocked until the
        /// third-place stage in MoveScene or the end of a scroll animation clears it.
        /// </summary>
        private bool _scrolling = true;

        private BrumeSquareMeshTextured _snow1Mesh;
        private BrumeSquareMeshTextured _snow2Mesh;

        private BrumeSnow _snow1;
        private BrumeSnow _snow2;

        /// <summary>
        /// Paging window, as team indices. The next page forward starts at _currentBottomPanel, and
        /// _currentTopPanel is where the current page began; 1 is the value of the initial
        /// top-places view.
        /// </summary>
        private int _currentTopPanel = 1;
        private int _currentBottomPanel = 3;


        private BrumeSquareTextured _bottomStrip;

        private BrumeVideoTexture _videoGold;
        private BrumeSquareTextured _movieScreenGold;

        private BrumeVideoTexture _videoSilver;
        private BrumeSquareTextured _movieScreenSilver;

        private BrumeVideoTexture _videoBronze;
        private BrumeSquareTextured _movieScreenBronze;

        /// <summary>
        /// _topXPanels hold the initially revealed places. _scrollPanels1 and _scrollPanels2 are
        /// two sets of equal size that PositionPanels alternates between, so one page can slide in
        /// while the other slides out. The medal lists hold rank badges matched by index to the two
        /// sets.
        /// </summary>
        private List<ScorePanel> _topXPanels = new List<ScorePanel>();
        private List<ScorePanel> _scrollPanels1 = new List<ScorePanel>();
        private List<ScorePanel> _scrollPanels2 = new List<ScorePanel>();
        private List<BrumeSquareTextured> _nonTopMedals1 = new List<BrumeSquareTextured>();
        private List<BrumeSquareTextured> _nonTopMedals2 = new List<BrumeSquareTextured>();

        /// <summary>
        /// Render-target textures filled by CachePanels. Dispose releases them.
        /// </summary>
        private List<BrumeTexture> _cachedTextures = new List<BrumeTexture>();

        private BrumeSquareTextured _customBackground;
        private float _customBackgroundSizeX;
        private float _customBackgroundSizeY;

        /// <summary>
        /// Pixel size of each rank-badge texture, and also the rectangle that PositionPanels clears
        /// and draws into.
        /// </summary>
        private int w = 128;
        private int h = 128;

        private BrumeTexture _medalTexture1;
        private BrumeTexture _medalTexture2;
        private BrumeTexture _textureAlpha;

        /// <summary>
        /// Duration of each scroll animation, passed to BrumeAnimation.TotalTime. It is 1.3 for
        /// single steps and 0.1 during Begin and End fast runs.
        /// </summary>
        private float _scrollSpeed = 1.3f;
        /// <summary>
        /// Minimum wait in _deltaTime between automatic page steps. It is 10000 normally and 5
        /// during Begin and End runs, so those pages follow back to back.
        /// </summary>
        private int _autoScrollTime = 10000;

        private BrumeLightedObject _background;

        private TransparancyController _transparancyController;
        private BrumeVideoTexture _videoTextureBackground;
        private BrumeSquareTextured _videoMesh;
        private System.Windows.Forms.Timer _backgroundVideoTimer;

        /// <summary>
        /// Layout values computed once by CreatePanels. PositionPanels reuses them to space the top
        /// panels and the scroll pages.
        /// </summary>
        private float _marginTop;
        private float _inBetweenMarginTopX;
        private float _panelHeightTop;
        private float _nonTopHeight;

        /// <summary>
        /// Which scroll set PositionPanels used last. Each call flips it, so consecutive pages use
        /// different panel sets.
        /// </summary>
        private ShownScrollPanels _currentShownPanels = ShownScrollPanels.None;

        /// <summary>
        /// Reveal flags for first, second and third place; the constructor clears them when places
        /// are revealed by hand. _showIndividual chooses between ranked teams and demographic
        /// groups.
        /// </summary>
        private bool _showFirst = true, _showSecond = true, _showThird = true, _showIndividual = true;
        public enum ShownScrollPanels
        {
            None,
            ScrollPanels1, ScrollPanels2
        }

        private IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// _lightUpQuit becomes true in single-user mode after 6000. Only after that does a buzz
        /// set _quit, which MoveScene turns into a close.
        /// </summary>
        private bool _quit = false;
        private bool _lightUpQuit = false;

        /// <summary>
        /// _numTeamsInitial is recomputed in CreatePanels as the number of top panels.
        /// _showNumTeams is the upper limit on the page size.
        /// </summary>
        private int _numTeamsInitial = 3;
        private int _showNumTeams = 8;

        /// <summary>
        /// Page size for the scroll panels: the team count, limited to _showNumTeams. For example,
        /// 5 teams give 5 and 20 teams give 8. It is read live from GetTeams, although the panel
        /// lists were sized when they were created.
        /// </summary>
        private int ShowNumTeams
        {
            get
            {
                int result = Math.Min(GetTeams().Length, this._showNumTeams);
                return result;
            }
        }

        /// <summary>
        /// Auto-scroll state. _continuousscrolling turns paging on in MoveScene, and
        /// _startScrollTime is the _deltaTime at which the current wait began. _autoscrollForward
        /// chooses between next and previous, and _autoEndReached stops forward paging at the last
        /// page until _previousButton_Internal clears it.
        /// </summary>
        private bool _continuousscrolling = false;
        private float _startScrollTime = 0;
        private bool _autoscrollForward = true;
        private bool _autoEndReached = false;

        /// <summary>
        /// Each flag makes sure the matching reveal stage in MoveScene runs only once.
        /// </summary>
        private bool _firstHasAnimated = false;
        private bool _secondHasAnimated = false;
        private bool _thirdHasAnimated = false;

        /// <summary>
        /// One-shot timer for auto-exit and rewind; its tick handler stops it.
        /// </summary>
        System.Windows.Forms.Timer _autoRunTimer;

        /// <summary>
        /// Limits MoveScene exception logging to 15 entries, so an error that repeats every frame
        /// does not flood the log.
        /// </summary>
        private int _moveSceneExceptionsLogged = 0;

        /// <summary>
        /// Lists captured in the constructor. MoveScene uses them only to count entries for the
        /// second and third reveal, while paging re-reads TeamTracker.
        /// </summary>
        private torsaNix.Helpers.Team[] _demographicTeams, _sortedTeams;

        #region buttons

        private Button _closeButton = null;
        private Button _restartButton = null;
        private Button _beginButton = null;
        private Button _endButton = null;
        private Button _previousButton = null;
        private Button _nextButton = null;
        private Button _rotateButton = null;
        private Button _groupResultsButton = null;
        private Button _individualResultsButton = null;

        #endregion

        /// <summary>
        /// Detaches each panel from the screen before disposing it, then empties all three lists so
        /// no disposed panel is reached again.
        /// </summary>
        private void DisposePanels()
        {
            foreach (ScorePanel panel in this._topXPanels)
            {
                RemoveScreenComponent(panel);
                panel.Dispose();
            }
            foreach (ScorePanel panel in this._scrollPanels1)
            {
                RemoveScreenComponent(panel);
                panel.Dispose();
            }
            foreach (ScorePanel panel in this._scrollPanels2)
            {
                RemoveScreenComponent(panel);
                panel.Dispose();
            }
            this._topXPanels.Clear();
            this._scrollPanels1.Clear();
            this._scrollPanels2.Clear();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ScoreScreen()
        {
            // Takes the shared engine and its buzzer device, shows the cursor and registers for
            // keyboard input before the scene is built.
            _engine = QuizForm.Engine;
            // MoveScene overwrites this on the first frame with its own grey ramp, which starts
            // near black.
            _engine.GlobalAmbientLight = Color.LightGray;

            _buzzerHAL = _engine.IBuzzerHAL;
            QuizForm.Engine.ShowCursor();
            QuizForm.Engine.RegisterListener(this);

            CreateLight();
            CreateBackground();

            var inputTeams = GetTeams();

            // With demographic data the screen opens on the grouped list instead of individual
            // teams.
            if (TeamTracker.Instance.HasDemographics) this._showIndividual = false;
            else this._showIndividual = true;

            this._demographicTeams = torsaNix.Helpers.TeamTracker.Instance.DemographicAsTeams;
            this._sortedTeams = torsaNix.Helpers.TeamTracker.Instance.SortedIncludingEndOfRoundLosers;

            // Manual reveal: the places start hidden and each ShowAutoTopThree call reveals one. A
            // place with no team keeps its flag true. For example, with 2 teams _showThird stays
            // true, so the first call sets _showSecond and the second call sets _showFirst.
            if (!iQSettings.Settings.AutoShowTopThree)
            {
                int teamsCount = inputTeams.Length;

                this._showFirst = false;
                if (teamsCount > 1) this._showSecond = false;
                if (teamsCount > 2)
                {
                    this._showThird = false;
                }

                _continuousscrolling = false;
            }

            // CreatePanels must run before CreateMedals, which reads the size and position of
            // _topXPanels[0], and before UpdatePanelTexts, which writes into the panel lists.
            // CreateCustomBackground returns false, so medals and medal snow are always attempted.
            if (!CommandLineOptions.SingleUser)
            {
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomscorestrip.png");
                CreatePanels();
                bool isCustomBackground = CreateCustomBackground();
                if (!isCustomBackground)
                {
                    CreateMedals();
                }
                // Refills the panels from the demographic list, because _showIndividual was set to
                // false above.
                if (TeamTracker.Instance.HasDemographics)
                {
                    UpdatePanelTexts();
                }
                if (!isCustomBackground)
                {
                    CreateMedalSnow();
                }
                CreateMusic();
            }
            else
            {
                // Single-user mode builds two fixed panels for score and time instead of a
                // ranking.
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomscorestrip.png");
                CreateMusic();
                CreateSingleUserPanels();
            }

            CreateMenus();

            // Single-user mode listens for buzzes, so that a press can end the screen once
            // _lightUpQuit is set.
            if (CommandLineOptions.SingleUser)
            {
                _buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.BeginQuestion(0, false, false, false);
            }
            // Remote presses are only stored here. HandleCommand runs them from MoveScene once
            // _deltaTime exceeds 5000.
            _buzzerHAL.OnQuizMasterRemotePressed += new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);

            // && binds tighter than ||, so this reads (AutoRun && AutoExit) || AutoRewind.
            if (CommandLineOptions.AutoRun && CommandLineOptions.AutoExit || CommandLineOptions.AutoRewind)
            {
                _autoRunTimer = new System.Windows.Forms.Timer();
                _autoRunTimer.Tick += new EventHandler(_autoRunTimer_Tick);
                _autoRunTimer.Interval = 10000; // 10 seconds
                _autoRunTimer.Start();
            }
            else if (iQSettings.Settings.AutoRestart)
            {
                Brume.BrumeLog.info(this, String.Format("Rewinding quiz after {0} seconds", iQSettings.Settings.AutoRestartDelay));
                _autoRunTimer = new System.Windows.Forms.Timer();
                _autoRunTimer.Tick += new EventHandler(_autoRunTimer_Tick);
                // AutoRestartDelay is in seconds: 30 gives an interval of 30000 ms.
                _autoRunTimer.Interval = iQSettings.Settings.AutoRestartDelay * 1000;
                _autoRunTimer.Start();
            }
        }

        /// <summary>
        /// Ranked list used for the panels: Sorted when the skin's HideExcluded is set,
        /// SortedIncludingExcluded otherwise. It is re-read on every call, so callers see
        /// TeamTracker's current order.
        /// </summary>
        private static Team[] GetTeams()
        {
            Team[] sortedTeams;
            if (torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.HideExcluded)
                sortedTeams = TeamTracker.Instance.Sorted;
            else
                sortedTeams = TeamTracker.Instance.SortedIncludingExcluded;
            return sortedTeams;
        }

        private void _autoRunTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopped first so the tick runs only once. If AutoExit and a rewind option are both
            // set, restart runs second and its "welcome" hint replaces "abort".
            _autoRunTimer.Stop();

            if (CommandLineOptions.AutoExit)
            {
                _closeButton_Click();
            }
            if (CommandLineOptions.AutoRewind || iQSettings.Settings.AutoRestart)
            {
                _restartButton_Click();
            }
        }

        void _buzzerHAL_QuizMasterRemotePressed(QuizMasterRemoteCommands command)
        {
            // Only the latest command is kept. HandleCommand executes it and resets it to NONE.
            _command = command;
        }

        void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            // Before _lightUpQuit is set, buzzes are ignored.
            if (_lightUpQuit)
            {
                _quit = true;
            }
        }

        #region Create Methods

        /// <summary>
        /// Chooses the background from the skin's lower-cased BackgroundImage. "default" and an
        /// empty value create nothing, an .avi becomes a 16 by 9 video quad whose transparency
        /// pulses, and any other value becomes a full-screen image. A failure while setting up the
        /// video is logged and the screen goes on without it.
        /// </summary>
        private void CreateBackground()
        {
            string backgroundImage = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.BackgroundImage.ToLower();
            if (backgroundImage == "default")
            {
            }
            else if (string.IsNullOrEmpty(backgroundImage))
            {
            }
            else if (Path.GetExtension(backgroundImage) == ".avi")
            {
                try
                {
                    ScreenHelpers.CreateVideo(_engine, backgroundImage, false, 0, 0, 7, ref this._videoTextureBackground, ref this._videoMesh, 720, 405, 0L);
                    this._videoTextureBackground.ApplyAlphaFix = true;

                    this._videoMesh.XSize = 16;
                    this._videoMesh.YSize = 9;
                    this._videoMesh.Pos.Y = 0.55f;
                    this._videoMesh.RenderStates.AmbientLight = Color.Gray;
                    this._videoMesh.RenderStates.Lighted = true;

                    // The controller starts a fade-in of length 4000 from 100. When it ends,
                    // t_FadeDone arms _backgroundVideoTimer, whose tick starts the next fade, so
                    // the pulse loops between these two handlers.
                    this._transparancyController = new TransparancyController(this._videoMesh, TransparancyController.FadeinOutType.fadeIn, 0);
                    this._transparancyController.Transparancy = _stripHeight;
                    this._transparancyController.TransparancyMax = _stripHeight;
                    this._transparancyController.Start();
                    this._transparancyController.FadeDone += new TransparancyController.FadeDoneEventHandler(t_FadeDone);

                    this._videoTextureBackground.Start();

                    this._transparancyController.Time = 4000;
                    this._backgroundVideoTimer = new System.Windows.Forms.Timer();
                    this._backgroundVideoTimer.Tick += new EventHandler(_backgroundVideoTimer_Tick);
                    AddScreenComponent(this._transparancyController);
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }
            }
            else
            {
                this._background = ScreenHelpers.CreateFullScreenBackground(_engine, backgroundImage);
            }
        }

        /// <summary>
        /// Alternates the fade. From a value above 5 it sets Transparancy to 5 with fadeOut;
        /// otherwise it jumps to the maximum with fadeIn. Each fade lasts a random 2000 to 4999.
        /// The timer then disables itself, so only FadeDone re-enables it and there is one fade at
        /// a time.
        /// </summary>
        void _backgroundVideoTimer_Tick(object sender, System.EventArgs e)
        {
            // update transparancy
            this._transparancyController.TransparancyMax = _stripHeight;
            if (this._transparancyController.Transparancy > 5)
            {
                this._transparancyController.Transparancy = 5;
                this._transparancyController.FadeType = TransparancyController.FadeinOutType.fadeOut;
            }
            else
            {
                this._transparancyController.Transparancy = this._transparancyController.TransparancyMax;
                this._transparancyController.FadeType = TransparancyController.FadeinOutType.fadeIn;
            }

            Random r = new Random();
            // update time
            this._transparancyController.Time = 2000 + r.Next(3000);

            this._transparancyController.Start();
            this._backgroundVideoTimer.Enabled = false;
        }

        private void t_FadeDone(object sender)
        {
            // Waits a random 1000 to 2999 ms before the timer tick starts the next fade.
            Random r = new Random();
            this._backgroundVideoTimer.Enabled = true;
            this._backgroundVideoTimer.Interval = 1000 + r.Next(2000);
        }

        /// <summary>
        /// Draws one stand-alone 900 by 150 panel per team into its own render-target texture and
        /// keeps each texture for Dispose. ReleaseGraphics is in the finally block, so the texture
        /// is released even when drawing throws.
        /// </summary>
        private void CachePanels()
        {
            Team[] teams = GetTeams();
            for (int i = 0; i < teams.Length; i++)
            {
                BrumeTexture bt = new BrumeTexture(QuizForm.Engine, ObjectName.Unique("cachedpanel"), 900, 150, 1, BrumeTextureParams.BT_TRUECOLOR | BrumeTextureParams.BT_DYNAMIC | BrumeTextureParams.BT_RENDERTARGET);
                ScorePanel panel = CreateStandAlonePanel(teams[i], 900, 150);
                try
                {
                    using (Graphics g = bt.GetGraphics())
                    {
                        panel.draw(g);
                        this._cachedTextures.Add(bt);
                    }
                }
                finally
                {
                    bt.ReleaseGraphics();
                }
            }
        }

        /// <summary>
        /// Refills every panel from the current list, demographic groups or ranked teams, without
        /// moving anything vertically. Entries 0 to 2 go to the top panels and entries 3 onward go
        /// to _scrollPanels1 and then _scrollPanels2. A panel or medal video without an entry is
        /// pushed to Z 500, outside the view. A top panel returns to Z 0.5 only when the reveal
        /// flags tested for it are already set, so switching lists does not reveal a place early.
        /// </summary>
        private void UpdatePanelTexts()
        {
            Team[] teams;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
                teams = TeamTracker.Instance.DemographicAsTeams;
            else
                teams = GetTeams();

            int teamscount = teams.Length;

            if (teamscount > 0)
            {
                this._topXPanels[0].Team = teams[0];
                if (this._firstHasAnimated) this._topXPanels[0].Z = 0.5f;
            }
            if (teamscount > 1)
            {
                this._topXPanels[1].Team = teams[1];
                if (this._firstHasAnimated && this._showFirst) this._topXPanels[1].Z = 0.5f;

                if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Z = 0.5f;
            }
            else if (this._topXPanels.Count > 1)
            {
                this._topXPanels[1].Z = 500; // position it outside the camera view
                if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Z = 500;
            }

            if (teamscount > 2)
            {
                this._topXPanels[2].Team = teams[2];
                if (this._secondHasAnimated && this._showSecond) this._topXPanels[2].Z = 0.5f;

                if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Z = 0.5f;
            }
            else if (this._topXPanels.Count > 2)
            {
                this._topXPanels[2].Z = 500; // position it outside the camera view
                if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Z = 500;
            }

            // Scroll panels continue after the three top places. With 12 entries and 8 panels per
            // set, _scrollPanels1 gets indices 3 to 10, _scrollPanels2 gets index 11, and its
            // other seven panels go to Z 500.
            int i = 3;
            for (int p = 0; p < this._scrollPanels1.Count; p++)
            {
                if (i >= teams.Length)
                {
                    this._scrollPanels1[p].Z = 500;
                }
                else
                {
                    this._scrollPanels1[p].Team = teams[i];
                }
                i++;
            }
            for (int p = 0; p < this._scrollPanels2.Count; p++)
            {
                if (i >= teams.Length)
                {
                    this._scrollPanels2[p].Z = 500;
                }
                else
                {
                    this._scrollPanels2[p].Team = teams[i];
                }
                i++;
            }
        }

        /// <summary>
        /// Marks the winner's handset. A slow device blinks only the winner; other devices blink up
        /// to three handsets with patterns 1, 2 and 3 by place.
        /// </summary>
        private void LightUpTopThree()
        {
            Team[] teams = GetTeams();
            if (teams.Length > 0)
            {
                _buzzerHAL.SetWinner(teams[0].Handset);
                Capabilities caps = this._buzzerHAL.Capabilities;
                if (caps.isSlowDevice)
                {
                    _buzzerHAL.BlinkOn(teams[0].Handset);
                }
                else
                {
                    if (teams.Length > 0) _buzzerHAL.BlinkOn(teams[0].Handset, 1);
                    if (teams.Length > 1) _buzzerHAL.BlinkOn(teams[1].Handset, 2);
                    if (teams.Length > 2) _buzzerHAL.BlinkOn(teams[2].Handset, 3);
                }
            }
        }

        /// <summary>
        /// Lays out the top panels from the top down and creates the scroll panels and their rank
        /// badges. The space left after the skin margin and a 0.5 header is shared among the
        /// initial places, with a quarter of each share used as gap. For example, a margin setting
        /// of 4 gives _marginTop 0.1, ht 2.9, 0.9667 per place, a gap of 0.2417 and a height of
        /// 0.725, limited to 0.6625. The first panel sits at y 1.4 and each next one 0.9042 lower.
        /// </summary>
        private void CreatePanels()
        {
            // Left offset that leaves room for the medal videos; 0 when the skin hides medals.
            float w = 0.30f;
            if (!torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowMedals) w = 0;

            Team[] teams = GetTeams();

            // Number of top panels: the skin's TopXInitial, limited to the number of teams.
            this._numTeamsInitial = Math.Min(torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.TopXInitial, teams.Length);

            this._marginTop = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelMarginTop * 0.025f;
            float headerSpace = 0.5f;
            float ht = 3.5f - this._marginTop - headerSpace;
            this._panelHeightTop = ht / this._numTeamsInitial;
            this._inBetweenMarginTopX = this._panelHeightTop / 4.0f;
            this._panelHeightTop -= this._inBetweenMarginTopX;
            this._panelHeightTop = Math.Min(this._panelHeightTop, 0.6625f);
            float p_xy = 1.5f - this._marginTop;

            int lighterPercentage = 30;
            Color x = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelXColor;
            bool defaultColor = torsaNix.Helpers.SkinManager.IsDefault(x);

            // Each top panel is created at Z 500, outside the view, six heights wide.
            // AnimateTopThree brings it in.
            for (int i = 0; i < this._numTeamsInitial; i++)
            {
                Color c1, c2, c3;
                switch (i)
                {
                    case 0:
                        c1 = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel1Color;
                        c2 = Color.Black;
                        c3 = ColorHelper.Lighter(torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel1Color, lighterPercentage);
                        break;
                    case 1:
                        c1 = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel2Color;
                        c2 = Color.Black;
                        c3 = ColorHelper.Lighter(torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel2Color, lighterPercentage);
                        break;
                    case 2:
                        c1 = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel3Color;
                        c2 = Color.Black;
                        c3 = ColorHelper.Lighter(torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Panel3Color, lighterPercentage);
                        break;
                    default:
                        // Places after the third use PanelXColor and a 30% lighter glow when
                        // IsDefault reports true for it; otherwise they use a fixed PowderBlue and
                        // Yellow.
                        if (defaultColor)
                        {
                            c1 = x;
                            c3 = ColorHelper.Lighter(x, lighterPercentage);
                        }
                        else
                        {
                            c1 = Color.PowderBlue;
                            c3 = Color.Yellow;
                        }
                        c2 = Color.Black;
                        break;
                }

                ScorePanel p = CreatePanel(teams[i], w, p_xy, 500, this._panelHeightTop * 6,
                                           this._panelHeightTop, 900, 150, c1, c2, c3);

                AddScreenComponent(p);
                this._topXPanels.Add(p);

                p_xy -= this._panelHeightTop;
                p_xy -= this._inBetweenMarginTopX;
            }

            // The first forward page will begin at index _numTeamsInitial, right after the top
            // panels.
            this._currentTopPanel = 1;
            this._currentBottomPanel = this._numTeamsInitial;

            // A scroll row is one eighth of 0.8 of the same space: ht 2.9 gives 0.29. Scroll
            // panels are eight heights wide.
            this._nonTopHeight = ((ht * 0.8f) / 8.0f);

            Brume.Brume brume = QuizForm.Engine;
            // Both sets get ShowNumTeams panels, created with teams[0] as a placeholder at Z 500.
            // When the skin's colour is default, each panel draws a new random colour.
            // PositionPanels assigns the real team and position before each scroll.
            for (int i = 0; i < this.ShowNumTeams; i++)
            {
                if (defaultColor) x = RandomColor.Next;

                ScorePanel p1 = CreatePanel(teams[0], 0, 0, 500, this._nonTopHeight * 8, this._nonTopHeight, 1200, 150,
                                            x, Color.Black, ColorHelper.Lighter(x, lighterPercentage));

                AddScreenComponent(p1);
                this._scrollPanels1.Add(p1);

                if (defaultColor) x = RandomColor.Next;

                ScorePanel p2 = CreatePanel(teams[0], 0, 0, 500, this._nonTopHeight * 8, this._nonTopHeight, 1200, 150,
                                            x, Color.Black, ColorHelper.Lighter(x, lighterPercentage));
                AddScreenComponent(p2);
                this._scrollPanels2.Add(p2);

                if (torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowMedals)
                {
                    // Each badge gets its own render-target texture, so PositionPanels can draw a
                    // different rank number into each. Texture stage 1 combines it with
                    // nontopmedal.dds through BT_ALPHAMOD.
                    this._medalTexture1 = new BrumeTexture(brume, ObjectName.Unique("medal1"), this.w, this.h, 1, BrumeTextureParams.BT_TRUECOLOR | BrumeTextureParams.BT_DYNAMIC | BrumeTextureParams.BT_RENDERTARGET);
                    this._medalTexture1.TextureFormat = BrumeTextureParams.BT_TRUECOLOR | BrumeTextureParams.BT_DYNAMIC | BrumeTextureParams.BT_RENDERTARGET;
                    this._textureAlpha = brume.GetTexture("nontopmedal.dds");

                    // This material, with global transparency 255, is shared by the two badges of
                    // this row.
                    BrumeMaterial fallMaterial = new BrumeMaterial(brume, Guid.NewGuid().ToString());
                    fallMaterial.SetGlobalTransparency(255);

                    BrumeSquareTextured t1 = new BrumeSquareTextured(brume, "nontopmedal.png");
                    t1.RenderStates.Texture[0] = this._medalTexture1;
                    t1.RenderStates.AlphaBlending = BrumeRenderParams.BR_REPLACE | BrumeRenderParams.BR_ALPHABLEND;
                    t1.RenderStates.Texture[1] = this._textureAlpha;
                    t1.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.BT_CURRENT;
                    t1.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.BT_ALPHAMOD;
                    t1.RenderStates.material = fallMaterial;
                    t1.Size = 0.30f;
                    t1.Pos.X = -1.6f;
                    t1.Pos.Y = 0;
                    // Badges start at Z 500; PositionPanels shows them.
                    t1.Pos.Z = 500;

                    this._nonTopMedals1.Add(t1);
                    brume.InitObject(t1);

                    this._medalTexture2 = new BrumeTexture(brume, ObjectName.Unique("medal2"), this.w, this.h, 1, BrumeTextureParams.BT_TRUECOLOR | BrumeTextureParams.BT_DYNAMIC | BrumeTextureParams.BT_RENDERTARGET);
                    this._medalTexture2.TextureFormat = BrumeTextureParams.BT_TRUECOLOR | BrumeTextureParams.BT_DYNAMIC | BrumeTextureParams.BT_RENDERTARGET;

                    BrumeSquareTextured t2 = new BrumeSquareTextured(brume, "nontopmedal.png");
                    t2.RenderStates.Texture[0] = this._medalTexture2;

                    t2.RenderStates.AlphaBlending = BrumeRenderParams.BR_REPLACE | BrumeRenderParams.BR_ALPHABLEND;
                    t2.RenderStates.Texture[1] = this._textureAlpha;
                    t2.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.BT_CURRENT;
                    t2.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.BT_ALPHAMOD;
                    t2.RenderStates.material = fallMaterial;
                    t2.Size = 0.30f;

                    t2.Pos.X = -1.6f;
                    t2.Pos.Y = 0;
                    t2.Pos.Z = 500;

                    this._nonTopMedals2.Add(t2);
                    brume.InitObject(t2);
                }
            }
        }

        /// <summary>
        /// Places the next page just outside the view before scroll moves it in. It returns false
        /// only when fromTeam lies past the end of the list. With positionAfter the page starts 2.2
        /// below and will rise by 3.9; otherwise it starts at 5.7 and will fall by 4. So with
        /// _marginTop 0.1 both directions land at 1.6. A negative fromTeam means the top panels
        /// return instead of a scroll set.
        /// </summary>
        private bool PositionPanels(int fromTeam, bool positionAfter)
        {
            Team[] teams;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
                teams = TeamTracker.Instance.DemographicAsTeams;
            else
                teams = GetTeams();

            int teamscount = teams.Length;
            float y = 0;

            float m = this._nonTopHeight + (this._nonTopHeight / 4.0f);
            if (positionAfter)
            {
                y = -2.2f - this._marginTop;
            }
            else
            {
                y = 5.7f - this._marginTop;
            }

            List<ScorePanel> panels;
            List<BrumeSquareTextured> medals;
            // The set flips before the range check, so even a call that returns false changes
            // which set the next call uses.
            if (this._currentShownPanels == ShownScrollPanels.None ||
                this._currentShownPanels == ShownScrollPanels.ScrollPanels2)
            {
                panels = this._scrollPanels1;
                this._currentShownPanels = ShownScrollPanels.ScrollPanels1;
                medals = this._nonTopMedals1;
            }
            else
            {
                panels = this._scrollPanels2;
                medals = this._nonTopMedals2;
                this._currentShownPanels = ShownScrollPanels.ScrollPanels2;
            }

            if (fromTeam > teamscount) return false;

            // The loop normally fills one page of ShowNumTeams slots. A return to the top fills
            // every top panel with the top-panel spacing instead.
            int j1 = this.ShowNumTeams;
            bool toTop = fromTeam < 0;
            if (toTop)
            {
                panels = this._topXPanels;
                fromTeam = 0;
                j1 = this._topXPanels.Count;

                m = this._inBetweenMarginTopX + this._panelHeightTop;
                // Top panels sit 0.3 lower than a scroll page. The medal videos follow them, one
                // spacing m apart.
                y -= 0.3f;

                if (this._movieScreenGold != null)
                {
                    this._movieScreenGold.Pos.Y = y;
                    if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Y = y - m;
                    if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Y = y - 2.0f * m;
                }

                // The badges of the set chosen above would otherwise stay visible, so they are
                // moved off view while the top panels come back.
                if (medals == this._nonTopMedals1)
                {
                    foreach (BrumeSquareTextured medal in this._nonTopMedals1)
                    {
                        medal.Pos.Z = 500;
                    }
                }
                if (medals == this._nonTopMedals2)
                {
                    foreach (BrumeSquareTextured medal in this._nonTopMedals2)
                    {
                        medal.Pos.Z = 500;
                    }
                }
            }

            Font f = FontHelper.CreateDigital(40);

            // Slot j shows entry j + fromTeam, and each filled slot sits m lower, which is 1.25
            // panel heights (0.3625 for a height of 0.29). Slots past the end of the list are
            // moved to Z 500 together with their badge.
            for (int j = 0; j < j1; j++)
            {
                if (j + fromTeam < teamscount && panels.Count > 0)
                {
                    ScorePanel p = panels[j];
                    p.Y = y;
                    p.Z = 0.5f;

                    Team team = teams[j + fromTeam];
                    p.Team = team;
                    if (!toTop && medals.Count > 0)
                    {
                        BrumeSquareTextured t = medals[j];
                        t.Pos.Y = y;
                        t.Pos.Z = 0.5f;

                        Graphics g_bm = null;
                        try
                        {
                            g_bm = t.RenderStates.Texture[0].GetGraphics();
                            g_bm.SmoothingMode = SmoothingMode.AntiAlias;
                            // clear it
                            g_bm.FillRectangle(Brushes.Black, new Rectangle(0, 0, w, h));
                            string filename = BrumeFileManager.GetFullPathForData("nontopmedal.png");
                            g_bm.DrawImage(Image.FromFile(filename), 0, 0, w, h);
                            // Rank is 1-based: slot 2 of a page that starts at index 11 shows 14.
                            int rank = j + fromTeam + 1;
                            DrawHelper.DrawText(g_bm, new Rectangle(0, 0, this.w, this.h), rank.ToString(), f, 0, true, 1.0f,
                                                Color.Black, Color.Black, 255, StringAlignment.Center);
                        }
                        finally
                        {
                            if (g_bm != null && t != null) t.RenderStates.Texture[0].ReleaseGraphics();
                            g_bm.Dispose();
                        }
                    }

                    y -= m;
                }
                else
                {
                    if (panels.Count > 0)
                    {
                        ScorePanel p = panels[j];
                        p.Z = 500;

                        if (!toTop && medals.Count > 0)
                        {
                            BrumeSquareTextured t = medals[j];
                            t.Pos.Z = 500;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Font sizes follow the texture height. txH 150 gives a generic font of 75 and a digital
        /// score font of (int)(150 / 1.3) = 115. txH / 2 is integer division, so an odd height
        /// rounds down: 151 gives 75.
        /// </summary>
        private ScorePanel CreatePanel(Team team, float x, float y, float z, float w, float h, int txW, int txH, Color clrInset, Color clrBack, Color clrGlow)
        {
            float generic_size = txH / 2;
            float size = (int)(txH / 1.3f);

            Font generic = FontHelper.CreateGeneric(generic_size);
            Font Clock = FontHelper.CreateDigital(size);

            return new ScorePanel((Brume.Brume)_engine, x, y, z, w, h, txW, txH, torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelTransparancy)
            {
                Font = generic,
                ScoreFont = Clock,
                Text = team.Name,
                Score = team.ScoreAsString,
                Avatar = team.Avatar,
                InsetColor1 = clrInset,
                BackColor = clrBack,
                GlowColor = clrGlow,
                FontColor = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.FontColor,
                ScoreFontColor = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ScoreFontColor,
                ShineOpacity = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelShineOpacity
            };
        }

        /// <summary>
        /// Builds a panel that is only a txW by txH drawing, with no placement in the engine,
        /// coloured with the team's own colour. CachePanels draws it into a texture.
        /// </summary>
        private ScorePanel CreateStandAlonePanel(Team team, int txW, int txH)
        {
            float generic_size = txH / 2;
            float size = (int)(txH / 1.3f);
            Font generic = FontHelper.CreateGeneric(generic_size);
            Font Clock = FontHelper.CreateDigital(size);
            return new ScorePanel(txW, txH)
            {
                Font = generic,
                ScoreFont = Clock,
                Text = team.Name,
                Score = team.ScoreAsString,
                Avatar = team.Avatar,
                ShowDir = GlassPanel.Direction.RightToLeft,
                InsetColor1 = Color.Black,
                BackColor = team.Color,
                GlowColor = Color.Yellow,
                FontColor = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.FontColor,
                ScoreFontColor = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ScoreFontColor,
                Transparancy = torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelTransparancy
            };
        }

        /// <summary>
        /// Places the buttons in pixels from the bottom edge, scaled by ScaleFactor. With a factor
        /// of 1 and a window 768 high, y is 673 and the paging row y2 is 693. Group and individual
        /// buttons appear only with demographic data. Paging buttons appear only when there are
        /// more teams than the skin's TopXInitial places.
        /// </summary>
        private void CreateMenus()
        {
            float w = ScreenHelpers.ScaleFactor(_engine);

            int y = _engine.BrumeHeight - (int)(95 * w);
            int y2 = y + (int)(20 * w);

            #region menu buttons

            this._closeButton = new Button("close", "closehover", _engine.BrumeWidth - (int)(135 * w), y, w);
            AddScreenComponent(this._closeButton);
            this._closeButton.Click += new Button.ClickHandler(_closeButton_Click);

            this._restartButton = new Button("reset", "resethover", _engine.BrumeWidth - (int)(215 * w), y, w);
            AddScreenComponent(this._restartButton);
            this._restartButton.Click += new Button.ClickHandler(_restartButton_Click);

            if (TeamTracker.Instance.HasDemographics)
            {
                this._groupResultsButton = new Button("group", "group_hover", (int)(170 * w), y, w);
                AddScreenComponent(this._groupResultsButton);
                this._groupResultsButton.Click += new Button.ClickHandler(_groupResultsButton_Click);

                this._individualResultsButton = new Button("individual", "individual_hover", (int)(230 * w), y, w);
                AddScreenComponent(this._individualResultsButton);
                this._individualResultsButton.Click += new Button.ClickHandler(_individualResultsButton_Click);
            }

            if (TeamTracker.Instance.SortedIncludingEndOfRoundLosers.Length > torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.TopXInitial)
            {
                this._beginButton = new Button("begin", "beginhover", (int)(400 * w), y2, w);
                AddScreenComponent(this._beginButton);
                this._beginButton.Click += new Button.ClickHandler(_beginButton_Click);

                this._previousButton = new Button("previous", "previoushover", (int)(460 * w), y2, w);
                AddScreenComponent(this._previousButton);
                this._previousButton.Click += new Button.ClickHandler(_previousButton_Click);

                this._nextButton = new Button("next", "nexthover", (int)(520 * w), y2, w);
                AddScreenComponent(this._nextButton);
                this._nextButton.Click += new Button.ClickHandler(_nextButton_Click);

                this._endButton = new Button("end", "endhover", (int)(580 * w), y2, w);
                AddScreenComponent(this._endButton);
                this._endButton.Click += new Button.ClickHandler(_endButton_Click);

                this._rotateButton = new Button("rotate", "rotatehover", (int)(640 * w), y2, w);
                AddScreenComponent(this._rotateButton);
                this._rotateButton.Click += new Button.ClickHandler(_rotateButton_Click);
            }
            #endregion
        }

        /// <summary>
        /// Without a configured end tune nothing is loaded at all: no theme, no bang and no end
        /// tune.
        /// </summary>
        private void CreateMusic()
        {
            if (iQSettings.Settings.EndTune.Length == 0)
                return;

            try
            {
                // The theme is a two-bang clip in single-user mode, or a long drumroll when places
                // are revealed automatically. If any of these loads throws, the drumroll is loaded
                // as a wav instead, and _bScoreThemeIsWav switches later play and stop calls to
                // the wav methods.
                if (CommandLineOptions.SingleUser)
                {
                    SoundManager.Instance.LoadMusic(scoreTheme, "scores_2bangs.mp3", false, BrumeSoundParams.BS_2D);
                }
                else if (iQSettings.Settings.AutoShowTopThree)
                {
                    SoundManager.Instance.LoadMusic(scoreTheme, "drumroll_long.mp3", false, BrumeSoundParams.BS_2D);
                }
                SoundManager.Instance.LoadWav(bang, "bang.wav");

            }
            catch (Exception mp3Exception)
            {
                BrumeLog.error(this, mp3Exception.ToString());
                try
                {
                    if (iQSettings.Settings.AutoShowTopThree)
                    {
                        SoundManager.Instance.LoadWav(scoreTheme, "drumroll_long.wav");
                    }
                    this._bScoreThemeIsWav = true;
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }
            }
            try
            {
                // Only the file name of EndTune is used. An .mp3 is loaded as 3D music at minimum
                // volume and faded up in MoveScene; anything else is loaded as a wav and started
                // here. The comparison is case-sensitive, so ".MP3" takes the wav branch.
                string filename = Path.GetFileName(iQSettings.Settings.EndTune);
                string ext = Path.GetExtension(filename);
                if (ext == ".mp3")
                {
                    SoundManager.Instance.LoadMusic(scoreMusic, filename, false, BrumeSoundParams.BS_3D);
                    SoundManager.Instance.SetMusicVolume(scoreMusic, BrumeSound.GetMinVolume());
                }
                else
                {
                    SoundManager.Instance.LoadWav(scoreMusic, filename);
                    SoundManager.Instance.PlayWav(scoreMusic, BrumeSoundParams.BS_3D);
                    this._bScoreMusicIsWav = true;
                }

                // With automatic reveal the theme starts now. top_AnimationEnd stops it when a top
                // panel's reveal ends.
                if (iQSettings.Settings.AutoShowTopThree && iQSettings.Settings.EndTune.Length > 0)
                {
                    if (this._bScoreThemeIsWav) SoundManager.Instance.PlayWav(scoreTheme, BrumeSoundParams.Once);
                    else SoundManager.Instance.PlayMusic(scoreTheme);
                }

            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// A single white directional light is enabled and updated once; Dispose releases it.
        /// </summary>
        private void CreateLight()
        {
            _light = new BrumeDirectionalLight(_engine, "light", new BrumeVector(0f, 0f, 1.0f), new BrumeVector(0f, 1f, 0f), Color.White);
            _light.Specular = Color.FromArgb(255, 255, 255, 255);
            _light.Enabled = true;

            _light.Update();
        }

        private bool CreateCustomBackground()
        {
            return false;
        }

        /// <summary>
        /// Places a gold, silver and bronze video quad beside the first three top panels, one for
        /// each existing place. Each sits to the left by half the panel mesh width plus 0.5, at
        /// size 0.7 with additive blending. The count comes from SortedIncludingEndOfRoundLosers,
        /// not GetTeams. A failure is logged, and the medals after it are not created.
        /// </summary>
        private void CreateMedals()
        {
            try
            {
                if (!torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowMedals) return;

                Team[] teams = null;
                teams = TeamTracker.Instance.SortedIncludingEndOfRoundLosers;
                int teamscount = teams.Length;
                if (teamscount == 0) return;

                float b = this._topXPanels[0].Mesh.XSize / 2 + 0.5f;
                const float c = .7f;
                ScreenHelpers.CreateVideo(_engine, "gold.avi", false, this._topXPanels[0].X - b, this._topXPanels[0].Y, 0.5f, ref this._videoGold, ref this._movieScreenGold, 180, 180, 0L);
                _movieScreenGold.XSize = _movieScreenGold.YSize = c;
                _movieScreenGold.RenderStates.AlphaBlending = BrumeRenderParams.BR_REPLACE | BrumeRenderParams.BR_ADDITIVE;
                _videoGold.ApplyAlphaFix = true;
                _videoGold.Start();

                if (teamscount > 1)
                {
                    ScreenHelpers.CreateVideo(_engine, "silver.avi", false, this._topXPanels[1].X - b, this._topXPanels[1].Y, 0.5f, ref this._videoSilver, ref this._movieScreenSilver, 180, 180, 0L);
                    _movieScreenSilver.XSize = _movieScreenSilver.YSize = c;
                    _movieScreenSilver.RenderStates.AlphaBlending = BrumeRenderParams.BR_REPLACE | BrumeRenderParams.BR_ADDITIVE;
                    _videoSilver.ApplyAlphaFix = true;
                    _videoSilver.Start();
                }

                if (teamscount > 2 && this._topXPanels.Count > 2)
                {
                    ScreenHelpers.CreateVideo(_engine, "bronze.avi", false, this._topXPanels[2].X - b, this._topXPanels[2].Y, 0.5f, ref this._videoBronze, ref this._movieScreenBronze, 180, 180, 0L);
                    _movieScreenBronze.XSize = _movieScreenBronze.YSize = c;
                    _movieScreenBronze.RenderStates.AlphaBlending = BrumeRenderParams.BR_REPLACE | BrumeRenderParams.BR_ADDITIVE;
                    _videoBronze.ApplyAlphaFix = true;
                    _videoBronze.Start();
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Uses the skin's Snow1 and Snow2 layers when they are set; their textures are read from
        /// SignonScreenSkin100. The local isCustomBackground stays true only when neither layer is
        /// set. In that case three snow emitters textured with the medal videos are created
        /// instead, silver only with at least two teams and bronze with at least three.
        /// </summary>
        private void CreateMedalSnow()
        {
            if (!torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowSnow) return;
            bool isCustomBackground = true;

            if (torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Snow1 != string.Empty)
            {
                this._snow1Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique(), 0, 0);
                this._snow1 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                this._snow1.RenderStates.Lighted = true;
                this._snow1.Size = 5;
                this._snow1.Mesh = this._snow1Mesh;
                this._snow1.Pos.Z = 2f;
                this._snow1.Pos.X = 0;

                this._snow1.RenderStates.Texture[0] = _engine.GetTexture(torsaNix.Helpers.SkinManager.Instance.SignonScreenSkin100.Snow1);
                this._snow1.ForcedVisibility = true;
                _engine.InitObject(this._snow1);
                isCustomBackground = false;
            }

            if (torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.Snow2 != string.Empty)
            {
                this._snow2Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique(), 0, 0);
                this._snow2 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                this._snow2.RenderStates.Lighted = true;
                this._snow2.Size = 5;
                this._snow2.Mesh = this._snow2Mesh;
                this._snow2.Pos.Z = 2f;
                this._snow2.Pos.X = 0;
                this._snow2.RenderStates.Texture[0] = _engine.GetTexture(torsaNix.Helpers.SkinManager.Instance.SignonScreenSkin100.Snow2);
                this._snow2.ForcedVisibility = true;
                _engine.InitObject(this._snow2);
                isCustomBackground = false;
            }

            if (isCustomBackground == false) return;

            Brume.Brume engine = QuizForm.Engine;

            BrumeSquareMeshTextured mesh = new BrumeSquareMeshTextured(engine, "snowFlake", 0, 0);

            BrumeSnow snow0 = new BrumeSnow(engine, "snow", 20, .3f, 0.1f);
            snow0.Size = 10;
            snow0.Mesh = mesh;
            snow0.Pos.Z = 2f;
            snow0.Pos.X = 3.63f;
            snow0.RenderStates.Texture[0] = this._videoGold;

            engine.InitObject(snow0);

            int count = TeamTracker.Instance.SortedIncludingEndOfRoundLosers.Length;
            if (count < 2) return;

            BrumeSnow snow1 = new BrumeSnow(engine, "snowSilver", 20, .2f, 0.1f);
            snow1.Size = 10;
            snow1.Mesh = mesh;
            snow1.Pos.Z = 2f;
            snow1.RenderStates.Texture[0] = this._videoSilver;
            snow1.Pos.X = 3.63f;

            engine.InitObject(snow1);

            if (count < 3) return;

            BrumeSnow snow2 = new BrumeSnow(engine, "snowBronze", 20, .1f, 0.1f);
            snow2.Size = 10;
            snow2.Mesh = mesh;
            snow2.Pos.Z = 2f;
            snow2.RenderStates.Texture[0] = this._videoBronze;
            snow2.Pos.X = 3.63f;
            engine.InitObject(snow2);
        }

        /// <summary>
        /// Runs when a top panel's reveal ends. It stops the theme, either all wavs or the theme
        /// music. While the view is still the initial one, it also plays the bang and turns on
        /// continuous scrolling, which MoveScene acts on once the auto-scroll wait has passed.
        /// </summary>
        private void top_AnimationEnd(BrumeObject sender)
        {
            if (iQSettings.Settings.EndTune.Length > 0)
            {
                if (this._bScoreThemeIsWav) SoundManager.Instance.StopAllWav();
                else SoundManager.Instance.StopMusic(scoreTheme);
            }

            if (this._currentTopPanel == 1)
            {
                SoundManager.Instance.PlayWav(bang, BrumeSoundParams.BS_NOTSTREAMED);
            }

            if (this._currentTopPanel == 1) this._continuousscrolling = true;
        }

        /// <summary>
        /// Slides the panel from where it was created (Z 500) to Z 0.5. The animation lasts 2 with
        /// automatic reveal and 1 with manual reveal, in BrumeAnimation time. Only the first three
        /// panels get top_AnimationEnd.
        /// </summary>
        private void AnimateTopThree(int team)
        {
            ScorePanel p = this._topXPanels[team];
            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = Guid.NewGuid().ToString();
            if (!iQSettings.Settings.AutoShowTopThree)
            {
                animation.TotalTime = 1;
            }
            else
            {
                animation.TotalTime = 2;
            }
            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            animation.AnimatedElements[0].TranslationKeys[0].Time = 0;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = new BrumeVector(p.X, p.Y, p.Z);
            animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
            animation.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(p.X, p.Y, 0.5f);

            p.Mesh.Animation = animation;
            p.Mesh.AnimationStates.PlayMode = BrumeAnimationParams.BA_PLAY | BrumeAnimationParams.BA_WAIT_COMPLETION;

            if (team < 3)
            {
                p.Mesh.AnimationEnd += new BrumeObject.BrumeAnimationHandler(top_AnimationEnd);
            }

        }
        #region single user

        /// <summary>
        /// Shows two panels for the one player, score and time, with both reveal flags forced on.
        /// It needs at least one entry in SortedIncludingEndOfRoundLosers.
        /// </summary>
        private void CreateSingleUserPanels()
        {
            this._showFirst = true;
            this._showSecond = true;
            Team[] teams = TeamTracker.Instance.SortedIncludingEndOfRoundLosers;
            float w = 0.3f;
            float h_xy = 0.7f;
            float z = -1.0f;

            // Score is padded to three digits, so 7 shows as "007".
            ScorePanel p = CreateTextValuePanel("Your Score:", teams[0].Score.ToString("000"), "score.bmp", w, h_xy, 500, 4f, 0.6f, 900, 150,
                                                Color.Gold, Color.Black, Color.Yellow);
            AddScreenComponent(p);
            this._topXPanels.Add(p);

            h_xy += z;

            // TimeUsed is in milliseconds and shown as minutes, seconds and tenths: 83450 gives
            // "01:23:4".
            TimeSpan ts = TimeSpan.FromMilliseconds(teams[0].TimeUsed);
            string tenthOfSec = (ts.Milliseconds / 100).ToString();
            string min_sec = string.Format("{0:00}:{1:00}:", ts.Minutes, ts.Seconds);
            ScorePanel p2 = CreateTextValuePanel("Your Time:", min_sec + tenthOfSec, "stopwatch.bmp", w, h_xy, 500, 4f, 0.6f, 900, 150,
                                                 Color.Gold, Color.Black, Color.Yellow);
            AddScreenComponent(p2);
            this._topXPanels.Add(p2);
        }

        /// <summary>
        /// Unlike CreatePanel, it takes a label and a value string and loads the icon from
        /// Data/IQ/default under the startup folder. If that folder does not exist it uses the same
        /// path three levels up. A missing icon file makes Image.FromFile throw. The digital font
        /// is (int)(150 / 2.5) = 60 for txH 150.
        /// </summary>
        private ScorePanel CreateTextValuePanel(string text, string scoreText, string avatar, float x, float y, float z, float w, float h, int txW, int txH, Color clrInset, Color clrBack, Color clrGlow)
        {
            float generic_size = txH / 2;
            float size = (int)(txH / 2.5f);
            Font generic = FontHelper.CreateGeneric(generic_size);
            Font Clock = FontHelper.CreateDigital(size);
            ScorePanel p = new ScorePanel((Brume.Brume)_engine, x, y, z, w, h, txW, txH, torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.PanelTransparancy);
            p.Font = generic;
            p.ScoreFont = Clock;
            string path = Path.Combine(Application.StartupPath, "Data", "IQ", "default") + Path.DirectorySeparatorChar;
            if (!Directory.Exists(path))
            {
                path = Path.Combine(Application.StartupPath, "..", "..", "..", "Data", "IQ", "default") + Path.DirectorySeparatorChar;
            }
            p.Avatar = Image.FromFile(path + avatar) as Bitmap;

            p.Text = text;
            p.Score = scoreText;
            p.ShowDir = GlassPanel.Direction.RightToLeft;
            p.InsetColor1 = clrInset;
            p.BackColor = clrBack;
            p.GlowColor = clrGlow;
            return p;
        }

        #endregion

        #endregion

        #region Click events

        /// <summary>
        /// Ends the buzzer question and signals the exit with hint "welcome". Nothing is released
        /// here; Dispose does that.
        /// </summary>
        private void _restartButton_Click()
        {
            _buzzerHAL.EndQuestion();
            this._screenHint = "welcome";
            this._bDone = true;
        }

        private void _closeButton_Click()
        {
            CloseScreen();
        }

        private void CloseScreen()
        {
            this._screenHint = "abort";
            this._bDone = true;
        }

        /// <summary>
        /// Fast rewind. It does nothing while a scroll runs or while the view is still the initial
        /// one. Otherwise MoveScene calls _previousButton_Internal every 5 units with 0.1-long
        /// scrolls until the top panels are back.
        /// </summary>
        private void _beginButton_Click()
        {
            if (this._scrolling) return;
            if (this._currentTopPanel == 1) return;
            this._continuousscrolling = true;
            this._autoScrollTime = 5;
            this._scrollSpeed = 0.1f;
            this._autoscrollForward = false;
        }

        /// <summary>
        /// Fast forward to the last page in the same way. It does nothing when no team lies below
        /// the current page.
        /// </summary>
        private void _endButton_Click()
        {
            Team[] teams = GetTeams();
            if (this._scrolling || teams.Length <= this._currentBottomPanel) return;
            this._continuousscrolling = true;
            this._autoScrollTime = 5;
            this._scrollSpeed = 0.1f;
            this._autoscrollForward = true;
        }

        /// <summary>
        /// Single manual step: it restores normal speed and stops any continuous run before
        /// stepping back.
        /// </summary>
        private void _previousButton_Click()
        {
            if (this._scrolling) return;
            this._scrollSpeed = 1.3f;
            _continuousscrolling = false;

            _previousButton_Internal();
        }

        /// <summary>
        /// Steps back one page. With 8 per page and _currentTopPanel 11, teams 3 to 10 are placed
        /// above and scrolled down, giving top 3 and bottom 11. From top 3 the start is -5, which
        /// PositionPanels treats as the top panels; top becomes -5, so further calls stop.
        /// _autoEndReached is always cleared.
        /// </summary>
        private void _previousButton_Internal()
        {
            if (this._scrolling) return;

            if (this._currentTopPanel > 1
                && this.PositionPanels(this._currentTopPanel - this.ShowNumTeams, false))
            {
                this.scroll(false);
                this._currentTopPanel -= this.ShowNumTeams;
                this._currentBottomPanel = this._currentTopPanel + this.ShowNumTeams;
            }
            this._autoEndReached = false;
        }

        private void _nextButton_Click()
        {
            Team[] teams = GetTeams();
            if (this._scrolling) return;
            this._scrollSpeed = 1.3f;
            _continuousscrolling = false;

            _nextButton_Internal();
        }

        /// <summary>
        /// With 3 top places, 8 per page and 20 teams, the first call shows indices 3 to 10 and
        /// sets bottom to 11. The next shows 11 to 18 (bottom 19), then index 19 alone (bottom 27).
        /// Then teams.Length &lt;= bottom: forward runs set _autoEndReached, backward runs wrap to
        /// the top panels.
        /// </summary>
        private void _nextButton_Internal()
        {
            Team[] teams;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
                teams = TeamTracker.Instance.DemographicAsTeams;
            else
                teams = GetTeams();

            if (this._scrolling) return;
            if (teams.Length <= this._currentBottomPanel)
            {
                if (this._autoscrollForward)
                {
                    this._autoEndReached = true;
                    return;
                }
                else
                {
                    this._currentBottomPanel = -1;
                    if (this.PositionPanels(this._currentBottomPanel, true))
                    {
                        this.scroll(true);
                        // After the wrap, paging counts again from the end of the initial view.
                        this._currentBottomPanel = this._numTeamsInitial;
                        this._currentTopPanel = this._currentBottomPanel - this.ShowNumTeams;
                    }
                    return;
                }
            }

            if (this._currentBottomPanel < teams.Length
                && this.PositionPanels(this._currentBottomPanel, true))
            {
                this.scroll(true);
                this._currentBottomPanel += this.ShowNumTeams;
                this._currentTopPanel = this._currentBottomPanel - this.ShowNumTeams;
            }
        }

        /// <summary>
        /// Acts only when the view actually changes. It refills the panels from the grouped list
        /// and rewinds to the start.
        /// </summary>
        private void _groupResultsButton_Click()
        {
            if (this._showIndividual)
            {
                this._showIndividual = false;
                UpdatePanelTexts();
                this._beginButton_Click();
            }
        }

        private void _individualResultsButton_Click()
        {

            if (!this._showIndividual)
            {
                this._showIndividual = true;
                UpdatePanelTexts();
                this._beginButton_Click();
            }
        }

        /// <summary>
        /// Continuous forward paging at normal speed, one page every 10000. It halts at the last
        /// page, because only a backward step clears _autoEndReached.
        /// </summary>
        private void _rotateButton_Click()
        {
            this._continuousscrolling = true;
            this._autoScrollTime = 10000;
            this._scrollSpeed = 1.3f;
            this._autoscrollForward = true;
        }

        #endregion

        /// <summary>
        /// The first scroll animation to end clears _scrolling. All scroll animations start
        /// together with the same duration.
        /// </summary>
        private void scroll_AnimationEnd(BrumeObject sender)
        {
            this._scrolling = false;
        }

        /// <summary>
        /// Animates one quad straight up by 3.9 or down by 4 over _scrollSpeed, keeping X and Z. A
        /// null quad, such as a medal video that was never created, is skipped. Setting _scrolling
        /// makes input and auto-scroll wait.
        /// </summary>
        private void scrollMesh(BrumeSquareTextured p, bool up)
        {
            if (p == null) return;
            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = Guid.NewGuid().ToString();
            animation.TotalTime = this._scrollSpeed;
            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            animation.AnimatedElements[0].TranslationKeys[0].Time = 0;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = new BrumeVector(p.Pos.X, p.Pos.Y, p.Pos.Z);
            animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
            float newPos;
            if (up)
            {
                newPos = p.Pos.Y + 3.9f;
            }
            else
            {
                newPos = p.Pos.Y - 4f;
            }
            animation.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(p.Pos.X, newPos, p.Pos.Z);

            this._scrolling = true;
            p.Animation = animation;
            p.AnimationStates.PlayMode = BrumeAnimationParams.BA_PLAY | BrumeAnimationParams.BA_WAIT_COMPLETION;
        }

        /// <summary>
        /// Moves every top panel, both scroll sets, all badges and the medal videos by the same
        /// offset. The page placed by PositionPanels slides in while the current one slides out.
        /// The insert indices expect three top panels and ShowNumTeams panels in the first set,
        /// because InsertRange rejects an index beyond the current count.
        /// </summary>
        private void scroll(bool up)
        {
            List<ScorePanel> allscrollpanels = new List<ScorePanel>();
            allscrollpanels.InsertRange(0, this._topXPanels);
            allscrollpanels.InsertRange(3, this._scrollPanels1);
            allscrollpanels.InsertRange(3 + this.ShowNumTeams, this._scrollPanels2);

            // scroll all the panels
            foreach (ScorePanel scroll_p in allscrollpanels)
            {
                scroll_p.Mesh.AnimationEnd += new BrumeObject.BrumeAnimationHandler(this.scroll_AnimationEnd);
                this.scrollMesh(scroll_p.Mesh, up);
            }
            {
                List<BrumeSquareTextured> allmedals = new List<BrumeSquareTextured>();
                allmedals.InsertRange(0, this._nonTopMedals1);
                if (this._nonTopMedals2.Count > 0)
                {
                    allmedals.InsertRange(this.ShowNumTeams, this._nonTopMedals2);
                }
                foreach (BrumeSquareTextured scroll_p in allmedals)
                {
                    this.scrollMesh(scroll_p, up);
                }
                this.scrollMesh(this._movieScreenGold, up);
                this.scrollMesh(this._movieScreenSilver, up);
                this.scrollMesh(this._movieScreenBronze, up);
            }
        }
        public override void AfterRendering()
        {
            base.AfterRendering();
        }

        private QuizMasterRemoteCommands _command;
        public override void RenderScene()
        {
            base.RenderScene();
        }

        /// <summary>
        /// Maps the stored remote command to the click handlers: END closes, UP goes to previous,
        /// PREV to next, DOWN to begin, NEXT to end, and HOME toggles between group and individual.
        /// OK reveals a place only when reveal is manual. The command is then cleared, so each
        /// press acts once.
        /// </summary>
        private void HandleCommand()
        {
            if (this._command == QuizMasterRemoteCommands.END)
            {
                _closeButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.UP)
            {
                _previousButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.PREV)
            {
                _nextButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.DOWN)
            {
                _beginButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.NEXT)
            {
                _endButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.HOME)
            {
                if (this._showIndividual)
                {
                    _groupResultsButton_Click();
                }
                else
                {
                    _individualResultsButton_Click();
                }
            }
            else if (this._command == QuizMasterRemoteCommands.OK && !iQSettings.Settings.AutoShowTopThree)
            {
                ShowAutoTopThree();
            }
            _command = QuizMasterRemoteCommands.NONE;
        }

        /// <summary>
        /// Per-frame timeline on _deltaTime. Past 2000 it starts the end tune; past 3000 it reveals
        /// first place and lights the handsets; past 4000 it reveals second place. Past 5000 it
        /// reveals third place and the other top panels and runs remote commands; past 6000 in
        /// single-user mode it lights all handsets. Each reveal stage also needs its place's flag,
        /// so with manual reveal a stage waits for ShowAutoTopThree.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            try
            {
                base.MoveScene(fElapsedTime);
                this._delay += fElapsedTime;

                this._deltaTime += fElapsedTime;

                if (this._deltaTime > 5000)
                {
                    HandleCommand();
                }

                Team[] teams;
                if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
                    teams = this._demographicTeams;
                else
                    teams = this._sortedTeams;

                if (this._deltaTime > 3000 && this._topXPanels.Count > 0 && this._topXPanels[0] != null && !this._firstHasAnimated && this._showFirst)
                {
                    AnimateTopThree(0);
                    this._firstHasAnimated = true;
                    this._currentTopPanel = 1;
                    if (!iQSettings.Settings.AutoShowTopThree)
                    {
                        // With manual reveal, the auto-scroll wait is counted from the moment
                        // first place appears.
                        this._startScrollTime = this._deltaTime;
                    }
                    LightUpTopThree();
                }

                if (this._deltaTime > 4000)
                {
                    // Single-user mode has one team but two panels, score and time, so it skips
                    // the team count check.
                    if (teams.Length > 1 || CommandLineOptions.SingleUser)
                    {
                        if (this._topXPanels.Count > 1 && this._topXPanels[1] != null && !this._secondHasAnimated && this._showSecond)
                        {
                            AnimateTopThree(1);
                            this._secondHasAnimated = true;
                        }
                    }
                }

                if (this._deltaTime > 5000 && teams.Length > 2 && this._topXPanels.Count > 2 && this._topXPanels[2] != null && !this._thirdHasAnimated && this._showThird)
                {
                    AnimateTopThree(2);
                    // for now, animate all of them
                    for (int i = 2; i < this._topXPanels.Count; i++)
                    {
                        AnimateTopThree(i);
                    }

                    this._thirdHasAnimated = true;
                    this._scrolling = false;
                }

                // Once the wait has passed, a running scroll restarts the wait from now; otherwise
                // a continuous run steps forward or back. With a wait of 10000, a step at 10001
                // starts a scroll, the next frame resets _startScrollTime, and the following step
                // comes 10000 later. With manual reveal, paging waits until first place has been
                // revealed.
                if (this._deltaTime - this._startScrollTime > this._autoScrollTime)
                {
                    if (this._scrolling)
                    {
                        this._startScrollTime = this._deltaTime;
                    }
                    else if (iQSettings.Settings.AutoShowTopThree || (!iQSettings.Settings.AutoShowTopThree && this._showFirst))
                    {
                        if (this._continuousscrolling && this._autoscrollForward)
                        {
                            if (!this._autoEndReached) this._nextButton_Internal();
                        }
                        else if (this._continuousscrolling && !this._autoscrollForward)
                        {
                            this._previousButton_Internal();
                        }
                    }
                }

                if (!this._isPlayingTheme && this._deltaTime > 2000)
                {
                    // start playing theme
                    _isPlayingTheme = true;
                    try
                    {
                        SoundManager.Instance.PlayMusic(scoreMusic);
                    }
                    catch (Exception e)
                    {
                        BrumeLog.error(this, e.ToString());
                    }
                }
                // Raises the end-tune music by 50 per frame until it reaches the maximum volume.
                // Wav end tunes and silent mode skip this.
                if (!this._bScoreMusicIsWav && !CommandLineOptions.Silent)
                {
                    int volume = BrumeSound.GetMusicVolume(scoreMusic);
                    if (volume < BrumeSound.GetMaxVolume())
                    {
                        BrumeSound.SetMusicVolume(scoreMusic, volume + 50);
                    }
                }

                if (this._roomColorVal < 150 && this._room != null)
                {
                    this._roomColorVal++;
                    this._room.RenderStates.AmbientLight = Color.FromArgb(this._roomColorVal, this._roomColorVal, this._roomColorVal);
                }
                // _ambientColor is a byte that stops at 255, so the ramp takes 255 frames.
                if (this._ambientColor < 255)
                {
                    this._ambientColor++;
                    _engine.GlobalAmbientLight = Color.FromArgb(this._ambientColor, this._ambientColor, this._ambientColor);
                }

                // From 6000 on, all handsets are lit and the next buzz ends the screen.
                if (CommandLineOptions.SingleUser && this._deltaTime > 6000)
                {
                    _buzzerHAL.LigthsOn();
                    this._lightUpQuit = true;
                }

                if (this._quit && CommandLineOptions.SingleUser)
                {
                    _closeButton_Click();
                }
            }
            catch (Exception e)
            {
                if (this._moveSceneExceptionsLogged < 15)
                {
                    BrumeLog.error(this, e.ToString());
                    this._moveSceneExceptionsLogged += 1;
                }
            }
        }

        public override bool Done()
        {
            return _bDone;
        }

        public override string ScreenHint()
        {
            return _screenHint;
        }


        /// <summary>
        /// Undoes the constructor. It stops the blinking and removes the buzzer handlers; removing
        /// them with a new delegate works because delegates to the same method and target compare
        /// equal. It then stops the end tune and releases the light, videos, buttons, strip and
        /// textures before base.Dispose. An exception is logged and the remaining steps are
        /// skipped.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                this._buzzerHAL.StopBlink();
                this._buzzerHAL.OnBuzz -= new BuzzEventHandler(_buzzerHAL_OnBuzz);
                this._buzzerHAL.OnQuizMasterRemotePressed -= new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);

                SoundManager.Instance.StopMusic(scoreMusic);
                SnapShot.Instance.CleanExit();
                DisposeLight(_light);
                if (this._videoGold != null)
                {
                    this._videoGold.Stop();
                    _engine.DestroyObject(this._movieScreenGold);
                    DisposeTexture(this._videoGold);
                }
                if (this._videoSilver != null)
                {
                    this._videoSilver.Stop();
                    _engine.DestroyObject(this._movieScreenSilver);
                    DisposeTexture(this._videoSilver);
                }
                if (this._videoBronze != null)
                {
                    this._videoBronze.Stop();
                    _engine.DestroyObject(this._movieScreenBronze);
                    DisposeTexture(this._videoBronze);
                }
                if (this._videoMesh != null)
                {
                    this._videoTextureBackground.Stop();
                    _engine.DestroyObject(this._videoMesh);
                    DisposeTexture(this._videoTextureBackground);
                }
                DisposeButtons();
                if (this._bottomStrip != null)
                    _engine.DestroyObject(this._bottomStrip);

                DisposeTexture(this._medalTexture1);
                DisposeTexture(this._medalTexture2);
                DisposeTexture(this._textureAlpha);
                foreach (BrumeTexture t in this._cachedTextures)
                    DisposeTexture(t);

                base.Dispose();
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Buttons that exist are unsubscribed and disposed. Null ones, such as the paging buttons
        /// when all teams fit in the top panels, are skipped.
        /// </summary>
        private void DisposeButtons()
        {
            if (this._closeButton != null)
            {
                this._closeButton.Click -= new Button.ClickHandler(_closeButton_Click);
                this._closeButton.Dispose();
                RemoveScreenComponent(this._closeButton);
            }
            if (this._restartButton != null)
            {
                this._restartButton.Click -= new Button.ClickHandler(_restartButton_Click);
                this._restartButton.Dispose();
            }
            if (this._beginButton != null)
            {
                this._beginButton.Click -= new Button.ClickHandler(_beginButton_Click);
                this._beginButton.Dispose();
                RemoveScreenComponent(this._beginButton);
            }
            if (this._endButton != null)
            {
                this._endButton.Click -= new Button.ClickHandler(_endButton_Click);
                this._endButton.Dispose();
                RemoveScreenComponent(this._endButton);
            }
            if (this._previousButton != null)
            {
                this._previousButton.Click -= new Button.ClickHandler(_previousButton_Click);
                this._previousButton.Dispose();
                RemoveScreenComponent(this._previousButton);
            }
            if (this._nextButton != null)
            {
                this._nextButton.Click -= new Button.ClickHandler(_nextButton_Click);
                this._nextButton.Dispose();
                RemoveScreenComponent(this._nextButton);
            }
            if (this._rotateButton != null)
            {
                this._rotateButton.Click -= new Button.ClickHandler(_rotateButton_Click);
                this._rotateButton.Dispose();
                RemoveScreenComponent(this._rotateButton);
            }
            if (this._groupResultsButton != null)
            {
                this._groupResultsButton.Click -= new Button.ClickHandler(_groupResultsButton_Click);
                this._groupResultsButton.Dispose();
                RemoveScreenComponent(this._groupResultsButton);
            }
            if (this._individualResultsButton != null)
            {
                this._individualResultsButton.Click -= new Button.ClickHandler(_individualResultsButton_Click);
                this._individualResultsButton.Dispose();
                RemoveScreenComponent(this._individualResultsButton);
            }
        }

        /// <summary>
        /// Keys reach the same handlers as the buttons. Any exception from a handler is logged and
        /// does not leave this method.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.PageUp:
                        _previousButton_Click();
                        break;
                    case Keys.PageDown:
                        // With a remote-control setup, PageDown first reveals any place still
                        // hidden by manual reveal and pages forward only after that.
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            if (!iQSettings.Settings.AutoShowTopThree && !this._showFirst)
                            {
                                ShowAutoTopThree();
                            }
                            else
                            {
                                _nextButton_Click();
                            }
                        }
                        else
                        {
                            _nextButton_Click();
                        }
                        break;
                    case Keys.Home:
                        _beginButton_Click();
                        break;
                    case Keys.End:
                        _endButton_Click();
                        break;
                    case Keys.I:
                        this._showIndividual = true;
                        UpdatePanelTexts();
                        this._beginButton_Click();
                        break;
                    case Keys.G:
                        this._showIndividual = false;
                        UpdatePanelTexts();
                        this._beginButton_Click();
                        break;
                    case Keys.Escape: // resetten
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            _restartButton_Click();
                        }
                        break;
                    case Keys.OemPeriod: // closen
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            _closeButton_Click();
                        }
                        break;
                    case Keys.F5: // resetten
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            _restartButton_Click();
                        }
                        break;
                    case Keys.Space:
                        if (!iQSettings.Settings.AutoShowTopThree)
                        {
                            ShowAutoTopThree();
                        } break;
                }
            }
            catch (Exception e1)
            {
                BrumeLog.error(this, e1.ToString());
            }
        }

        /// <summary>
        /// Reveals one hidden place per call: third first, then second, then first. It only sets
        /// the flag; MoveScene starts the animation once that place's time threshold has passed.
        /// With all three flags set, a call does nothing.
        /// </summary>
        private void ShowAutoTopThree()
        {
            if (!this._showThird)
            {
                this._showThird = true;
                return;
            }
            else
            {
                if (!this._showSecond)
                {
                    this._showSecond = true;
                    return;
                }
                else
                {
                    if (!this._showFirst)
                    {
                        this._showFirst = true;
                        return;
                    }
                }
            }
        }

        #region IScoreScreen Members

        void IScoreScreen.RestartQuiz()
        {
            this._restartButton_Click();
        }

        bool IScoreScreen.HasNext()
        {
            // Always reports another step; Next decides whether that step is a reveal or a page.
            return true;
        }

        /// <summary>
        /// Reveals top places until first place is shown, then pages forward.
        /// </summary>
        void IScoreScreen.Next()
        {
            if (!this._showFirst)
            {
                this.ShowAutoTopThree();
            }
            else
            {
                this._nextButton_Click();
            }
        }

        void IScoreScreen.Close()
        {
            this.CloseScreen();
        }

        #endregion
    }
}

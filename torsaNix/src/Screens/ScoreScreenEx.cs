/*
 * Runs the end-of-quiz score screen in the 3D engine. It ranks teams as glass panels, reveals the
 * top places with medal videos and snow, and pages through the remaining teams in scrolling panel
 * sets. Space, the next button and the quiz-master remote step through a scoreboard and a banner.
 * The constructor builds every object up front, either a multi-team layout or a single-user
 * score-and-time layout. MoveScene then runs per frame. It uses the elapsed time it accumulates to
 * stage the reveals, the music and the processing of remote commands, and it places objects in
 * depth to match the current sequence step. The surrounding screen loop learns of the outcome
 * through Done and ScreenHint, which the restart and close handlers set together. A shared
 * _scrolling flag is set when scroll animations start and cleared when they end; while it is set,
 * paging requests are ignored.
 */
using System;
using System.Collections.Generic;
using Brume;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torsaNix.Helpers;
using torsaNix.Meshes;
using IQLib;
using torsaNix.Interfaces;
using System.Drawing.Drawing2D;
using torsaNix.Properties;
using Resources = torsaNix.Properties.Resources;
using System.Xml.Serialization;
using QXPlugin;
using BuzzerHAL;
using Button = torsaNix.Meshes.Button;

namespace torsaNix.Screens
{
    /// <summary>
    /// Acts as a screen, a keyboard listener and an IScoreScreen. The IScoreScreen members only
    /// forward to the same handlers that keys and buttons use, so every input path shares one set
    /// of state changes.
    /// </summary>
    class ScoreScreenEx : IScreen, IKeyboardListener, IScoreScreen
    {
        /// <summary>
        /// Keys under which sounds are registered with SoundManager. The score theme key holds the
        /// drumroll or two-bangs tune, the score music key holds the looping end tune, and bang
        /// holds a one-shot WAV played when the winner appears.
        /// </summary>
        const string scoreTheme = "scoretheme";
        const string bang = "bang";
        const string scoreMusic = "scoremusic";

        /// <summary>
        /// HandleSpace steps through these values: eInitTop3 or eScore go to eTop20, eTop20 goes to
        /// eBanner, and eBanner goes back to eScore. eInitTop3 is only the starting value.
        /// MoveScene reads the current value every frame to push the top panels and medal screens
        /// back or bring them forward.
        /// </summary>
        enum ScoreScreenSequence 
        { 
            eInitTop3, 
            eScore, 
            eTop20, 
            eBanner 
        };

        /// <summary>
        /// Records which of the two scroll panel sets PositionPanels used last. Each call takes the
        /// other set, so the page that is leaving can keep its panels while the incoming page is
        /// placed. None means no page has been positioned yet, and the first call then picks set 1.
        /// </summary>
        public enum ShownScrollPanels { None, ScrollPanels1, ScrollPanels2 };

        private QuizForm _engine;
        private BrumeLight _light;
        private ScoreBoard _scoreBoard;

        private bool _isPlayingTheme;

        private int _stripHeight = 100;
        /// <summary>
        /// Sum of every fElapsedTime passed to MoveScene; it is never reset. Fixed thresholds on it
        /// stage the screen: 2000 starts the end tune, 2500 reveals the first panel, 3500 the
        /// second, 4500 the third and the rest, 5000 enables remote commands, and 6000 turns on the
        /// single-user quit lights.
        /// </summary>
        private float _deltaTime;
        private float _delay;
        private BrumeSphereTextured _room;
        /// <summary>
        /// Brightness counters that MoveScene raises by one per frame. _ambientColor is a byte
        /// starting at 0, so the global ambient light restarts from near black on the first frame
        /// and climbs to white, replacing the LightGray set in the constructor.
        /// </summary>
        private int _roomColorVal;
        private byte _ambientColor;
        private bool _bDone;
        private string _screenHint = string.Empty;

        /// <summary>
        /// Set when the WAV fallback was loaded instead of MP3 music. Stopping and playing must
        /// then use the WAV calls rather than the music calls.
        /// </summary>
        private bool _bScoreThemeIsWav;
        private bool _bScoreMusicIsWav;

        /// <summary>
        /// Each medal video texture is paired with the square it plays on, and both are filled by
        /// ScreenHelpers.CreateVideo. A pair stays null when medals are off, when there are too few
        /// teams, or when creation failed, which is why every later use checks for null.
        /// </summary>
        private BrumeVideoTexture _videoGold;
        private BrumeSquareTextured _movieScreenGold;
        private BrumeVideoTexture _videoSilver;
        private BrumeSquareTextured _movieScreenSilver;
        private BrumeVideoTexture _videoBronze;
        private BrumeSquareTextured _movieScreenBronze;

        private BrumeSquareTextured _bottomStrip;
        private BrumeSquareTextured _customBackground;
        private float _customBackgroundSizeX;
        private float _customBackgroundSizeY;

        /// <summary>
        /// Paging cursors into the ranked team array. _currentBottomPanel is the index of the first
        /// team below the visible page, which is where the next page starts; _currentTopPanel is
        /// derived from it after each move. With 3 initial panels, 8 per page and 20 teams, one
        /// step forward shows teams 3 to 10 and leaves bottom at 11 and top at 3.
        /// </summary>
        private int _currentTopPanel = 1;
        private int _currentBottomPanel = 3;
        /// <summary>
        /// Page size for the scroll sets. It is read only through ShowNumTeams, which caps it at
        /// the number of teams.
        /// </summary>
        private int _showNumTeams = 8;
        /// <summary>
        /// Used as the TotalTime of every scroll animation. It is 1.3 for normal paging, and the
        /// begin and end handlers drop it to 0.1.
        /// </summary>
        private float _scrollSpeed = 1.3f;
        /// <summary>
        /// Layout values computed once by CreatePanels and reused by PositionPanels, so that
        /// scrolled pages keep the same row pitch and top margin.
        /// </summary>
        private float _marginTop;
        private float _inBetweenMarginTopX;
        private float _panelHeightTop;
        private float _nonTopHeight;
        /// <summary>
        /// Top-place panels, created in rank order and revealed by AnimateTopThree. The scroll sets
        /// each hold ShowNumTeams panels that start off-camera and receive their teams when a page
        /// is positioned.
        /// </summary>
        private List<ScorePanel> _topXPanels = new List<ScorePanel>();
        private List<ScorePanel> _scrollPanels1 = new List<ScorePanel>();
        private List<ScorePanel> _scrollPanels2 = new List<ScorePanel>();

        /// <summary>
        /// Pixel size of each small medal texture. It is also used as the fill and draw rectangle
        /// when PositionPanels paints the rank number.
        /// </summary>
        private int w = 128;
        private int h = 128;
        /// <summary>
        /// Medal squares run parallel to the scroll panel sets: index i sits beside scroll panel i
        /// of the same set, and PositionPanels and scroll depend on that pairing.
        /// </summary>
        private List<BrumeSquareTextured> _nonTopMedals1 = new List<BrumeSquareTextured>();
        private List<BrumeSquareTextured> _nonTopMedals2 = new List<BrumeSquareTextured>();
        /// <summary>
        /// Each loop iteration in CreatePanels overwrites these two fields, so they refer to the
        /// textures of the last medal pair created; Dispose releases those.
        /// </summary>
        private BrumeTexture _medalTexture1;
        private BrumeTexture _medalTexture2;
        private BrumeTexture _textureAlpha;

        private BrumeSquareMeshTextured _snow1Mesh;
        private BrumeSquareMeshTextured _snow2Mesh;
        private BrumeSnow _snow1;
        private BrumeSnow _snow2;

        /// <summary>
        /// Filled by CachePanels with one pre-drawn texture per team and released one by one in
        /// Dispose.
        /// </summary>
        private List<BrumeTexture> _cachedTextures = new List<BrumeTexture>();

        private bool _showTop20;
        private bool _showBanner;
        private bool _showTop3;
        private ScoreScreenSequence _current = ScoreScreenSequence.eInitTop3;
        /// <summary>
        /// Becomes true only when the third manual press of the top-three reveal shows the first
        /// place. Until then HandleSpace only reveals panels and does not advance the sequence.
        /// </summary>
        private bool _topThreeShown;

        /// <summary>
        /// The skin background is either a static lit object or a video square whose transparency
        /// is faded in a randomized loop by the controller and the timer below.
        /// </summary>
        private BrumeLightedObject _background;
        private TransparancyController _transparancyController;
        private BrumeVideoTexture _videoTextureBackground;
        private BrumeSquareTextured _videoMesh;
        private System.Windows.Forms.Timer _backgroundVideoTimer;

        private int _autoScrollTime = 10000;
        /// <summary>
        /// True while any scroll animation runs. The previous, next, begin and end handlers ignore
        /// input while it is set. It starts true, so paging does nothing until MoveScene clears it
        /// at the third reveal or a scroll animation ends.
        /// </summary>
        private bool _scrolling = true;
        private ShownScrollPanels _currentShownPanels = ShownScrollPanels.None;
        /// <summary>
        /// Permission to reveal each top panel. In manual reveal mode the constructor clears them,
        /// and ShowTopThreeBySpace sets them back in the order third, second, first.
        /// </summary>
        private bool _showFirst = true; //for managing nr. of top3 panels shown
        private bool _showSecond = true;
        private bool _showThird = true;

        /// <summary>
        /// Number of top panels, the smaller of the skin TopXInitial and the team count. After
        /// wrapping around, it is also the value paging resumes from.
        /// </summary>
        private int _numTeamsInitial = 3;
        private IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Single-user exit: after MoveScene reaches 6000 it lights the handsets and sets
        /// _lightUpQuit. Any later buzz then sets _quit, and the next frame closes the screen.
        /// </summary>
        private bool _quit;
        private bool _lightUpQuit;

        /// <summary>
        /// Flags for continuous scrolling, its direction and whether the forward run hit the end.
        /// The begin, end, rotate and reveal handlers set them; _nextButton_Internal reads the
        /// direction to decide between stopping and wrapping.
        /// </summary>
        private bool _continuousscrolling;
        private float _startScrollTime;
        private bool _autoscrollForward;
        private bool _autoEndReached = false;
        private bool _firstHasAnimated;
        private bool _secondHasAnimated;
        private bool _thirdHasAnimated;

        /// <summary>
        /// One-shot timer for unattended runs. It is created only for auto run with auto exit, auto
        /// rewind, or the AutoRestart setting.
        /// </summary>
        private System.Windows.Forms.Timer _autoRunTimer;

        private BrumeSquareTextured _bannerPanel;
        private BrumeTexture _bannerTexture;
        /// <summary>
        /// True shows teams ranked individually; false shows TeamTracker's demographic groups as
        /// teams. The constructor starts in group mode whenever demographics exist.
        /// </summary>
        private bool _showIndividual = true;

        /// <summary>
        /// Latest remote command, stored by the buzzer event and consumed by HandleCommand inside
        /// MoveScene. Only the last command received before a frame is acted on.
        /// </summary>
        private QuizMasterRemoteCommands _command;

        /// <summary>
        /// Construction order matters. Panels come before medals because CreateMedals reads top
        /// panel positions. Medal snow comes after medals because default snow is textured with the
        /// medal videos. Menus and timers come last so that no input or tick can reach a half-built
        /// screen.
        /// </summary>
        public ScoreScreenEx()
        {
            _engine = QuizForm.Engine;
            _engine.GlobalAmbientLight = Color.LightGray;

            _buzzerHAL = _engine.IBuzzerHAL;

            QuizForm.Engine.ShowCursor();
            QuizForm.Engine.RegisterListener(this);
            CreateLight();
            CreateBackground();

            // Counted here only to decide how many top panels the manual reveal hides, using the
            // same exclusion rule as every other ranking in this screen.
            Team[] teams = GetTeams();

            // check if we need to build the demographic panels
            if (TeamTracker.Instance.HasDemographics)
            {
                // With demographics present the screen opens in group mode, and UpdatePanelTexts
                // is called later to swap the group entries into the panels.
                _showIndividual = false;
            }
            else
            {
                _showIndividual = true;
            }

            // Snapshots of the team arrays for MoveScene, which picks among them every frame.
            // Paging and text updates query TeamTracker again instead.
            _demographicTeams = TeamTracker.Instance.DemographicAsTeams;
            _sortedTeams = TeamTracker.Instance.Sorted;
            _sortedIncludingExcluded = TeamTracker.Instance.SortedIncludingExcluded;

            // Manual reveal hides the first place always, and the second and third only if those
            // teams exist. With one team, a single press of ShowTopThreeBySpace finds second and
            // third already allowed and reveals the first at once.
            if (!iQSettings.Settings.AutoShowTopThree)
            {
                int nTeams = teams.Length;
                _showFirst = false;
                if (nTeams > 1)
                {
                    _showSecond = false;
                }
                if (nTeams > 2)
                {
                    _showThird = false;
                }
                _continuousscrolling = false;
            }

            if (!CommandLineOptions.SingleUser)
            {
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomscorestrip.png");
                // In the multi-user layout the strip height is recorded with 20 extra units added
                // to the mesh's YSize.
                _stripHeight = (int)_bottomStrip.YSize + 20;

                CreatePanels();
                CreatePostScoreBanner();
                CreateMedals();

                // CreatePanels filled the panels from the individual ranking, so in group mode the
                // texts must be replaced before the first frame.
                if (TeamTracker.Instance.HasDemographics)
                {
                    UpdatePanelTexts();
                }

                CreateMedalSnow();
                CreateMusic();
            }
            else
            {
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomscorestrip.png");
                CreateMusic();
                // Single-user mode builds only the score and time panels. No medals, banner or
                // scroll sets are created, so those lists stay empty and those fields stay null.
                CreateSingleUserPanels();
            }

            CreateMenus();

            if (CommandLineOptions.SingleUser)
            {
                // Single-user mode listens for buzzes and starts question 0 on the buzzer
                // hardware, so that a press can later trigger the quit path.
                _buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.BeginQuestion(0);
            }

            // The remote handler only stores the command; acting on it waits for MoveScene, so
            // commands run on the frame loop.
            _buzzerHAL.OnQuizMasterRemotePressed += new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);

            // Auto run with auto exit, or auto rewind, fires after a fixed 10000 ms. Otherwise
            // AutoRestart uses its delay in seconds converted to milliseconds, so a delay of 30
            // gives an Interval of 30000.
            if ((CommandLineOptions.AutoRun && CommandLineOptions.AutoExit) || CommandLineOptions.AutoRewind)
            {
               _autoRunTimer = new Timer();
               _autoRunTimer.Tick += new EventHandler(_autoRunTimer_Tick);
               _autoRunTimer.Interval = 10000;
               _autoRunTimer.Start();
            }
            else if (iQSettings.Settings.AutoRestart)
            {
               BrumeLog.info(this, string.Format("Rewinding quiz after {0} seconds", iQSettings.Settings.AutoRestartDelay));
               _autoRunTimer = new Timer();
               _autoRunTimer.Tick += new EventHandler(_autoRunTimer_Tick);
               _autoRunTimer.Interval = iQSettings.Settings.AutoRestartDelay * 1000;
               _autoRunTimer.Start();
            }
        }

        /// <summary>
        /// Restarting through the interface sets the same "welcome" hint as the restart button.
        /// </summary>
        void torsaNix.Interfaces.IScoreScreen.RestartQuiz()
        {
            this._restartButton_Click();
        }

        /// <summary>
        /// Always reports another step, because HandleSpace cycles through the sequence without an
        /// end.
        /// </summary>
        bool torsaNix.Interfaces.IScoreScreen.HasNext()
        {
            return true;
        }

        void torsaNix.Interfaces.IScoreScreen.Next()
        {
            HandleSpace();
        }

        void torsaNix.Interfaces.IScoreScreen.Close()
        {
            CloseScreen();
        }

        /// <summary>
        /// Uses the skin's HideExcluded switch to choose between the ranking without excluded teams
        /// and the ranking that keeps them. All individual-mode code goes through this method so
        /// panel counts and indices agree.
        /// </summary>
        static Team[] GetTeams()
        {
            Team[] teams = null;
            if (SkinManager.Instance.ScoreScreenSkin.HideExcluded)
            {
                teams = TeamTracker.Instance.Sorted;
            }
            else
            {
                teams = TeamTracker.Instance.SortedIncludingExcluded;
            }

            return teams;
        }

        /// <summary>
        /// Caps the page size at the team count: 5 teams gives 5 and 20 teams gives 8. It is
        /// evaluated on every use, so it follows TeamTracker.
        /// </summary>
        private int ShowNumTeams
        {
            get { return System.Math.Min(GetTeams().Length, this._showNumTeams); }
        }

        /// <summary>
        /// Stops itself first, so it fires once. With both exit and rewind enabled, the restart
        /// handler runs last and its "welcome" hint overwrites the "abort" set by close.
        /// </summary>
        private void _autoRunTimer_Tick(object sender, EventArgs e)
        {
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
            _command = command;
        }

        /// <summary>
        /// Buzzes are ignored until MoveScene sets _lightUpQuit in single-user mode.
        /// </summary>
        void _buzzerHAL_OnBuzz(int nKeyPad, BuzzerHAL.ButtonStates state)
        {
            if (_lightUpQuit)
            {
                _quit = true;
            }
        }

        /// <summary>
        /// The skin name is lower-cased before comparison. "default" or empty keeps the built-in
        /// look, a name ending in .avi becomes a 16 by 9 video square, and any other name becomes a
        /// full-screen image. A failure while building the video is logged and the screen continues
        /// without a background.
        /// </summary>
        private void CreateBackground()
        {
            string bgImage = SkinManager.Instance.ScoreScreenSkin.BackgroundImage.ToLower();
            if (bgImage == "default") return; //use standard buildin background
            if (string.IsNullOrEmpty(bgImage)) return;

            if (Path.GetExtension(bgImage) == ".avi")
            {
                try
                {
                    ScreenHelpers.CreateVideo(_engine, bgImage, false, 0, 0, 7, ref _videoTextureBackground, ref _videoMesh);
                    _videoMesh.XSize = 16;
                    _videoMesh.YSize = 9;
                    _videoMesh.Pos.Y = 0.55f;
                    _videoMesh.RenderStates.AmbientLight = Color.Gray;
                    _videoMesh.RenderStates.Lighted = true;

                    // The controller starts at full transparency and fades in over 4000. Its
                    // FadeDone event starts the timer loop that keeps alternating fades, and
                    // registering it as a screen component lets the screen drive it.
                    _transparancyController = new TransparancyController(_videoMesh, TransparancyController.FadeinOutType.fadeIn, 0);
                    _transparancyController.Transparancy = 100; //set it to full
                    _transparancyController.TransparancyMax = 100; //set it to full
                    _transparancyController.Start();
                    _transparancyController.FadeDone += new TransparancyController.FadeDoneEventHandler(t_FadeDone);
                    _videoTextureBackground.Start();
                    _transparancyController.Time = 4000;
                    _backgroundVideoTimer = new Timer();
                    _backgroundVideoTimer.Tick += new EventHandler(_backgroundVideoTimer_Tick);

                    AddScreenComponent(_transparancyController);

                }
                catch (Exception ex)
                {
                    BrumeLog.error(this, ex.ToString());
                }
            }
            else
            {
                _background = ScreenHelpers.CreateFullScreenBackground(_engine, bgImage);
            }
        }

        /// <summary>
        /// Alternates the fade direction. Above 5 the controller jumps to 5 and fades out;
        /// otherwise it jumps to the maximum and fades in. Next(3000) returns 0 to 2999, so each
        /// fade lasts 2000 to 4999. The timer is then disabled until the next FadeDone re-arms it.
        /// </summary>
        private void _backgroundVideoTimer_Tick(object sender, EventArgs e)
        {
            _transparancyController.TransparancyMax = 100;
            if (_transparancyController.Transparancy > 5)
            {
                _transparancyController.Transparancy = 5;
                _transparancyController.FadeType = TransparancyController.FadeinOutType.fadeOut;
            }
            else
            {
                _transparancyController.Transparancy = _transparancyController.TransparancyMax;
                _transparancyController.FadeType = TransparancyController.FadeinOutType.fadeIn;
            }

            Random r = new Random();
            _transparancyController.Time = 2000 + r.Next(3000);
            _transparancyController.Start();
            _backgroundVideoTimer.Enabled = false;
        }

        /// <summary>
        /// Re-arms the pause between fades at 1000 plus 0 to 1999, so each cycle is a fade, a short
        /// random wait, then the next fade from the tick handler.
        /// </summary>
        private void t_FadeDone(object sender)
        {
            Random r = new Random();
            _backgroundVideoTimer.Enabled = true;
            _backgroundVideoTimer.Interval = 1000 + r.Next(2000); //random between 1 and 3 secs
        }

        /// <summary>
        /// Draws one 900 by 150 stand-alone panel per ranked team into its own alpha texture. The
        /// texture is added to the cache only when draw returns, and ReleaseGraphics runs in
        /// finally even when drawing throws.
        /// </summary>
        private void CachePanels()
        {
            Team[] teams = GetTeams();

            for(int i = 0; i<teams.Length; i++)
            {
                BrumeTexture tx = new BrumeTexture(QuizForm.Engine, ObjectName.Unique("cachedpanel"), 900, 150, 1, BrumeTextureParams.TextureFormat_Alpha);
                ScorePanel p = CreateStandAlonePanel(teams[i], 900, 150);
                try
                {
                    using (Graphics g = tx.GetGraphics())
                    {
                        p.draw(g);
                        _cachedTextures.Add(tx);
                    }
                }
                finally
                {
                    tx.ReleaseGraphics();
                }
            }
        }

        private Team[] _demographicTeams;
        private Team[] _sortedTeams;
        private Team[] _sortedIncludingExcluded;

        /// <summary>
        /// Rebinds every panel to the list chosen by the current mode. Top panels take entries 0 to
        /// 2. The scroll sets take entries from index 3 onward, first set 1 and then set 2. Any
        /// slot past the list end is pushed to Z 500. With 5 entries and 8 per page, set 1 gets
        /// entries 3 and 4, its other six panels are moved away, and all of set 2 is moved away.
        /// </summary>
        private void UpdatePanelTexts()
        {
            Team[] teams = null;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
            {
                teams = TeamTracker.Instance.DemographicAsTeams;
            }
            else
            {
                teams = GetTeams();
            }

            int nTeams = teams.Length;

            if (nTeams > 0)
            {
                // Without the count checks a list shorter than three, which group mode can
                // produce, would index past its end.
                _topXPanels[0].Team = teams[0];
            }

            if (nTeams > 1)
            {
                _topXPanels[1].Team = teams[1];
                // The second panel is brought to the front only after the first reveal has run and
                // is allowed. Before that, the reveal animation in MoveScene moves it in.
                if (_firstHasAnimated && _showFirst)
                {
                    _topXPanels[1].Z = 0.5f;
                }
                if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Z = 0.5f;
            }
            else if (_topXPanels.Count > 1)
            {
                _topXPanels[1].Z = 500;
                if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Z = 500;
            }

            if (nTeams > 2)
            {
                _topXPanels[2].Team = teams[2];
                if (_secondHasAnimated && _showSecond)
                {
                    _topXPanels[2].Z = 0.5f;
                }
                if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Z = 0.5f;
            }
            else if (_topXPanels.Count > 2)
            {
                _topXPanels[2].Z = 500;
                if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Z = 500;
            }

            // Scroll slots start at entry 3 whatever the number of top panels, and idx keeps
            // counting across both sets.
            int idx = 3;
            for (int i = 0; i < _scrollPanels1.Count; i++)
            {
                if (idx >= teams.Length)
                {
                    _scrollPanels1[i].Z = 500;
                }
                else
                {
                    _scrollPanels1[i].Team = teams[idx];
                }
                idx++;
            }

            for (int i = 0; i < _scrollPanels2.Count; i++)
            {
                if (idx >= teams.Length)
                {
                    _scrollPanels2[i].Z = 500;
                }
                else
                {
                    _scrollPanels2[i].Team = teams[idx];
                }
                idx++;
            }

            return;
        }

        /// <summary>
        /// Slow devices get a single blink on the winner's handset using the one-argument call.
        /// Other devices blink up to three handsets, with the place number passed as the second
        /// argument.
        /// </summary>
        private void LightUpTopThree()
        {
            Team[] teams = GetTeams();
            Capabilities caps = _buzzerHAL.Capabilities;
            if (caps.isSlowDevice)
            {
                _buzzerHAL.BlinkOn(teams[0].Handset);
                return;
            }

            if (teams.Length > 0)
            {
                _buzzerHAL.BlinkOn(teams[0].Handset, 1);
            }

            if (teams.Length > 1)
            {
                _buzzerHAL.BlinkOn(teams[1].Handset, 2);
            }

            if (teams.Length > 2)
            {
                _buzzerHAL.BlinkOn(teams[2].Handset, 3);
            }
        }

        /// <summary>
        /// Lays out the top panels in the band the code sizes as 3.5 minus the top and bottom
        /// margins. With PanelMarginTop 20 the top margin is 0.5, so the band is 2.5. Five initial
        /// panels get 0.5 each, a quarter of that (0.125) becomes the gap, and the panel height
        /// becomes 0.375; the cap of 0.6625 only matters for few panels.
        /// </summary>
        private void CreatePanels()
        {
            // The x offset of 0.3 leaves room on the left for the medal videos. Without medals the
            // panels start at 0.
            float r = 0.3f;
            if (!SkinManager.Instance.ScoreScreenSkin.ShowMedals)
            {
                r = 0;
            }
            Team[] teams = GetTeams();

            _numTeamsInitial = System.Math.Min(SkinManager.Instance.ScoreScreenSkin.TopXInitial, teams.Length);
            _marginTop = SkinManager.Instance.ScoreScreenSkin.PanelMarginTop * 0.025f;
            float marginBottom = 0.5f;
            float allTopPanelsHeight = 3.5f - _marginTop - marginBottom;
            _panelHeightTop = allTopPanelsHeight / _numTeamsInitial;
            _inBetweenMarginTopX = _panelHeightTop / 4f;
            _panelHeightTop -= _inBetweenMarginTopX;
            _panelHeightTop = System.Math.Min(_panelHeightTop, 0.6625f);

            // The first panel sits at 1.5 minus the margin, and each later one steps down by panel
            // height plus gap. Z 500 keeps them off-camera until AnimateTopThree moves them to
            // 0.5.
            float y = 1.5f - _marginTop;
            int lighten = 30;

            Color c = SkinManager.Instance.ScoreScreenSkin.PanelXColor;
            bool bDefault = SkinManager.IsDefault(c);

            for (int i = 0; i < _numTeamsInitial; i++)
            {
                Color clr1;
                Color clr2;
                Color clr3;
                switch (i)
                {
                    case 0:
                        clr1 = SkinManager.Instance.ScoreScreenSkin.Panel1Color;
                        clr2 = Color.Black;
                        clr3 = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel1Color, lighten);
                        break;
                    case 1:
                        clr1 = SkinManager.Instance.ScoreScreenSkin.Panel2Color;
                        clr2 = Color.Black;
                        clr3 = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel2Color, lighten);
                        break;
                    case 2:
                        clr1 = SkinManager.Instance.ScoreScreenSkin.Panel3Color;
                        clr2 = Color.Black;
                        clr3 = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel3Color, lighten);
                        break;
                    // Places beyond the third use the skin's extra-panel colour when IsDefault
                    // reports true for it, and fixed powder blue with yellow glow otherwise.
                    default:
                        if (bDefault)
                        {
                            clr1 = c;
                            clr3 = ColorHelper.Lighter(c, lighten);
                        }
                        else
                        {
                            clr1 = Color.PowderBlue;
                            clr3 = Color.Yellow;
                        }
                        clr2 = Color.Black;
                        break;
                }

                // Excluded teams are painted red in inset and glow whatever their place.
                if (teams[i].Excluded)
                {
                    clr1 = Color.Red;
                    clr3 = Color.Red;
                }

                ScorePanel p = CreatePanel(teams[i], r, y, 500, this._panelHeightTop * 6, _panelHeightTop, 900, 150, clr1, clr2, clr3);
                AddScreenComponent(p);
                _topXPanels.Add(p);
                y -= _panelHeightTop;
                y -= _inBetweenMarginTopX;
            }

            // The first page is the top panels, so the next page starts at the first team without
            // a top panel.
            _currentTopPanel = 1;
            _currentBottomPanel = _numTeamsInitial;

            // Scroll rows share 80 percent of the top band across eight rows. A 2.5 band gives
            // 0.25 per row, and PositionPanels adds a quarter for spacing.
            _nonTopHeight = (allTopPanelsHeight * 0.8f) / 8;

            Brume.Brume engine = QuizForm.Engine;

            // Each page slot gets one panel in each set, both bound to the winner as a
            // placeholder. PositionPanels or UpdatePanelTexts assign the real teams later. In
            // default colour mode every panel draws a fresh random colour.
            for (int i = 0; i < ShowNumTeams; i++)
            {
                if (bDefault)
                {
                    c = RandomColor.Next;
                }
                ScorePanel p = CreatePanel(teams[0], 0, 0, 500, _nonTopHeight * 8, this._nonTopHeight, 1200, 150, c, Color.Black, ColorHelper.Lighter(c, lighten));
                AddScreenComponent(p);
                _scrollPanels1.Add(p);

                if (bDefault)
                {
                    c = RandomColor.Next;
                }

                ScorePanel p2 = CreatePanel(teams[0], 0, 0, 500, _nonTopHeight * 8, this._nonTopHeight, 1200, 150, c, Color.Black, ColorHelper.Lighter(c, lighten));
                AddScreenComponent(p2);
                _scrollPanels2.Add(p2);

                // add the numbers that will become the medals below the top3
                if (SkinManager.Instance.ScoreScreenSkin.ShowMedals)
                {
                    this._medalTexture1 = new BrumeTexture(engine, ObjectName.Unique("medal1"), w, h, 1, BrumeTextureParams.TextureFormat_Alpha);
                    _medalTexture1.TextureFormat = BrumeTextureParams.TextureFormat_Alpha;
                    this._textureAlpha = engine.GetTexture("nontopmedal.dds");

                    BrumeMaterial material = new BrumeMaterial(engine, Guid.NewGuid().ToString());
                    material.SetGlobalTransparency(255);

                    BrumeSquareTextured t = new BrumeSquareTextured(engine, "nontopmedal.png");
                    t.RenderStates.Texture[0] = _medalTexture1;
                    t.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcAlpha_InvSrcAlpha;
                    t.RenderStates.Texture[1] = _textureAlpha;
                    t.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.TArg0;
                    t.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.BlendTextureAlpha;
                    t.RenderStates.material = material;
                    t.Size = 0.3f;
                    t.Pos.X = -1.6f;
                    t.Pos.Y = 0f;
                    t.Pos.Z = 500f; //out of the cam
                    this._nonTopMedals1.Add(t);
                    engine.InitObject(t);

                    this._medalTexture2 = new BrumeTexture(engine, ObjectName.Unique("medal2"), w, h, 1, BrumeTextureParams.TextureFormat_Alpha);
                    _medalTexture2.TextureFormat = BrumeTextureParams.TextureFormat_Alpha;

                    BrumeSquareTextured t2 = new BrumeSquareTextured(engine, "nontopmedal.png");
                    t2.RenderStates.Texture[0] = _medalTexture2;
                    t2.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcAlpha_InvSrcAlpha;
                    t2.RenderStates.Texture[1] = _textureAlpha;
                    t2.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.TArg0;
                    t2.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.BlendTextureAlpha;
                    t2.RenderStates.material = material;
                    t2.Size = 0.3f;
                    t2.Pos.X = -1.6f;
                    t2.Pos.Y = 0f;
                    t2.Pos.Z = 500f; //out of the cam
                    this._nonTopMedals2.Add(t2);
                    engine.InitObject(t2);
                }
            }
        }

        /// <summary>
        /// Places one page of panels for the next scroll. With positionAfter the page starts below
        /// the view at -2.2 and scroll(true) raises it 3.9; otherwise it starts at 5.7 and
        /// scroll(false) lowers it 4. A negative fromTeam selects head mode, which re-places the
        /// top panels and their medal screens with the top row pitch and hides the selected set's
        /// rank medals. Returns false only when fromTeam exceeds the team count.
        /// </summary>
        bool PositionPanels(int fromTeam, bool positionAfter)
        {
            Team[] teams = null;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
            {
                teams = TeamTracker.Instance.DemographicAsTeams;
            }
            else
            {
                teams = GetTeams();
            }

            int nTeams = teams.Length;

            _scrolling = true;
            float y;
            float scrollHeight = _nonTopHeight * 1.25f;
            if (positionAfter)
            {
                y = -2.2f - _marginTop;
            }
            else
            {
                y = 5.7f - _marginTop;
            }

            List<ScorePanel> scrollPanels;
            List<BrumeSquareTextured> medals;
            // The set is switched before the range check below, so even a call that returns false
            // flips which set the next call uses.
            if ((_currentShownPanels == ShownScrollPanels.None) || (_currentShownPanels == ShownScrollPanels.ScrollPanels2))
            {
                scrollPanels = _scrollPanels1;
                _currentShownPanels = ShownScrollPanels.ScrollPanels1;
                medals = this._nonTopMedals1;
            }
            else
            {
                scrollPanels = _scrollPanels2;
                medals = this._nonTopMedals2;
                _currentShownPanels = ShownScrollPanels.ScrollPanels2;
            }

            // fromTeam equal to the team count passes this check, and then every slot of the
            // chosen set is moved away.
            if (fromTeam > nTeams) return false;

            int showTeams = this.ShowNumTeams;
            bool head = fromTeam < 0;
            // Head mode is used when wrapping back to the start. Its rows use the top panel height
            // plus gap, start 0.3 lower, and the medal videos are lined up with rows 0, 1 and 2.
            if (head)
            {
                scrollPanels = _topXPanels;
                fromTeam = 0;
                showTeams = _topXPanels.Count;
                scrollHeight = _inBetweenMarginTopX + _panelHeightTop;
                y -= 0.3f;
                if (this._movieScreenGold != null)
                {
                    this._movieScreenGold.Pos.Y = y;
                    if (this._movieScreenSilver != null) this._movieScreenSilver.Pos.Y = y - scrollHeight;
                    if (this._movieScreenBronze != null) this._movieScreenBronze.Pos.Y = y - 2f * scrollHeight;
                }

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

            // One digital font is shared by every rank number on the page, and the using block
            // disposes it after the loop.
            Font f = FontHelper.CreateDigital(40);
            using (Font font = f)
            {
                for (int i = 0; i < showTeams; i++)
                {
                    // Slots past the last team are moved to Z 500 together with their medal. With
                    // 20 teams and fromTeam 19, slot 0 shows team 19 and slots 1 to 7 are moved
                    // away.
                    if ((i + fromTeam < nTeams) && (scrollPanels.Count > 0))
                    {
                        ScorePanel p = scrollPanels[i];

                        // position the panel
                        p.Y = y;
                        p.Z = 0.5f;
                        Team team = teams[i + fromTeam];
                        p.Team = team;
                        // Rank medals are redrawn only for scroll pages. Each canvas is cleared to
                        // black, then gets the medal image and the 1-based rank 1 + i + fromTeam,
                        // so team index 3 shows "4".
                        if (!head && (medals.Count > 0)) // head is used when it is called the first time to get rid of the avatars and medals
                        {
                            // add avatar and medal
                            BrumeSquareTextured m = medals[i];
                            m.Pos.Y = y;
                            m.Pos.Z = 0.5f;

                            Graphics g = null;
                            try
                            {
                                g = m.RenderStates.Texture[0].GetGraphics();
                                g.SmoothingMode = SmoothingMode.AntiAlias;
                                g.FillRectangle(Brushes.Black, new Rectangle(0, 0, w, h));
                                g.DrawImage(Resources.nontopmedal, 0, 0, w, h);
                                int p2 = 1 + i + fromTeam;
                                DrawHelper.DrawText(g, new Rectangle(0, 0, w, h), "" + p2, font, 0, true, 1f, Color.Black, Color.Black, 255, StringAlignment.Center);
                            }
                            finally
                            {
                                if ((g != null) && (m != null))
                                {
                                    m.RenderStates.Texture[0].ReleaseGraphics();
                                }
                                g.Dispose();
                            }
                        }
                        // y moves down only after a placed panel, so the placed rows stay
                        // contiguous.
                        y -= scrollHeight;
                    }
                    else 
                    {
                        if (scrollPanels.Count > 0)
                        {
                            ScorePanel p2 = scrollPanels[i];
                            p2.Z = 500; // move out of the cam
                            if (!head && (medals.Count > 0)) // head is used when it is called the first time to get rid of the avatars and medals
                            {
                                BrumeSquareTextured m = medals[i];
                                m.Pos.Z = 500;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Builds an engine-backed glass panel for a team. Font sizes are derived from the texture
        /// height: for 150 the generic font is 75 and the digital font is 115, since 150 / 1.3 =
        /// 115.38 is truncated. The remaining colours and opacity come from the score screen skin.
        /// </summary>
        private ScorePanel CreatePanel(Team team, float x, float y, float z, float w, float h, int txW, int txH, Color clrInset, Color clrBack, Color clrGlow)
        {
            float scoreSize = txH / 2;
            float textSize = (int)(txH / 1.3f);

            Font f = FontHelper.CreateGeneric((int)scoreSize);
            Font scoreF = FontHelper.CreateDigital((int)textSize);

            ScorePanel p = new ScorePanel(_engine, x, y, z, w, h, txW, txH, SkinManager.Instance.ScoreScreenSkin.PanelTransparancy);
            p.Font = f;
            p.ScoreFont = scoreF;
            p.Text = team.Name;
            p.Score = team.ScoreAsString;
            p.Avatar = team.Avatar;
            p.InsetColor1 = clrInset;
            p.BackColor = clrBack;
            p.GlowColor = clrGlow;
            p.FontColor = SkinManager.Instance.ScoreScreenSkin.FontColor;
            p.ScoreFontColor = SkinManager.Instance.ScoreScreenSkin.ScoreFontColor;
            p.ShineOpacity = SkinManager.Instance.ScoreScreenSkin.PanelShineOpacity;
            return p;
        }

        /// <summary>
        /// Builds a panel with only a texture size and no engine position, used by CachePanels to
        /// draw into textures. It reveals right to left on a background of the team's own colour.
        /// </summary>
        private ScorePanel CreateStandAlonePanel(Team team, int txW, int txH)
        {
            float scoreSize = txH / 2;
            float textSize = (int)(txH / 1.3f);

            Font f = FontHelper.CreateGeneric((int)scoreSize);
            Font scoreF = FontHelper.CreateDigital((int)textSize);

            ScorePanel p = new ScorePanel(txW, txH);
            p.Font = f;
            p.ScoreFont = scoreF;
            p.Text = team.Name;
            p.Score = team.ScoreAsString;
            p.Avatar = team.Avatar;
            p.ShowDir = GlassPanel.Direction.RightToLeft;
            p.InsetColor1 = Color.Black;
            p.BackColor = team.Color;
            p.GlowColor = Color.Yellow;
            p.FontColor = SkinManager.Instance.ScoreScreenSkin.FontColor;
            p.ScoreFontColor = SkinManager.Instance.ScoreScreenSkin.ScoreFontColor;
            p.Transparancy = SkinManager.Instance.ScoreScreenSkin.PanelTransparancy;
            return p;
        }

        private Button _closeButton;
        private Button _restartButton;
        private Button _beginButton;
        private Button _endButton;
        private Button _previousButton;
        private Button _nextButton;
        private Button _rotateButton;

        private Button _groupResultsButton;
        private Button _individualResultsButton;

        /// <summary>
        /// Creates only the close, restart and next buttons, anchored to the bottom-right by the
        /// engine scale factor. With factor 1 and a 1280 wide view, close is at 1145, restart at
        /// 1065 and next at 990, five units lower and 1.5 times larger. The other button fields
        /// stay null, and DisposeButtons skips null buttons.
        /// </summary>
        private void CreateMenus()
        {
            float factor = ScreenHelpers.ScaleFactor(_engine);

            // draw buttons
            int Y = _engine.BrumeHeight - (int)(95 * factor);

            _closeButton = new Button("close", "closehover", _engine.BrumeWidth - (int)(135 * factor), Y, factor);
            AddScreenComponent(_closeButton);
            _closeButton.Click += new Button.ClickHandler(_closeButton_Click);

            _restartButton = new Button("reset", "resethover", _engine.BrumeWidth - (int)(215 * factor), Y, factor);
            AddScreenComponent(_restartButton);
            _restartButton.Click += new Button.ClickHandler(_restartButton_Click);

            _nextButton = new Button("next", "nexthover", _engine.BrumeWidth - (int)(290 * factor), Y + 5, factor * 1.5f);
            AddScreenComponent(_nextButton);
            _nextButton.Click += new Button.ClickHandler(_nextButton_Click);
        }

        /// <summary>
        /// Without an end tune nothing is loaded. The theme is two bangs in single-user mode or a
        /// drumroll when the top three reveal automatically, and the bang WAV is always loaded. If
        /// any of these loads throws, a drumroll WAV is tried and the theme is marked as WAV.
        /// </summary>
        private void CreateMusic()
        {
            if (iQSettings.Settings.EndTune.Length == 0) return; //no endtune

            // load theme music
            try
            {
                if (CommandLineOptions.SingleUser)
                {
                    SoundManager.Instance.LoadMusic(scoreTheme, "scores_2bangs.mp3", false, BrumeSoundParams.BS_2D);
                }
                else
                {
                    if (iQSettings.Settings.AutoShowTopThree)
                    {
                        SoundManager.Instance.LoadMusic(scoreTheme, "drumroll_long.mp3", false, BrumeSoundParams.BS_2D);
                    }
                }

                SoundManager.Instance.LoadWav(bang, "bang.wav");
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
                try
                {
                    if (iQSettings.Settings.AutoShowTopThree)
                    {
                        SoundManager.Instance.LoadWav(scoreTheme, "drumroll_long.wav");
                    }
                    _bScoreThemeIsWav = true;
                }
                catch (Exception ex)
                {
                    BrumeLog.error(this, ex.ToString());
                }
            }
            try
            {
                // Only the file name of the end tune is passed on. An MP3 is loaded looping at
                // minimum volume so MoveScene can ramp it up, while any other extension is loaded
                // and played as a looping WAV at once.
                string myFile = Path.GetFileName(iQSettings.Settings.EndTune);
                if (Path.GetExtension(myFile) == ".mp3")
                {
                    SoundManager.Instance.LoadMusic(scoreMusic, myFile, false, BrumeSoundParams.Loop);
                    SoundManager.Instance.SetMusicVolume(scoreMusic, BrumeSound.GetMinVolume());
                }
                else
                {
                    SoundManager.Instance.LoadWav(scoreMusic, myFile);
                    SoundManager.Instance.PlayWav(scoreMusic, BrumeSoundParams.Loop);
                    _bScoreMusicIsWav = true;
                }

                // The theme plays now only with automatic reveal; top_AnimationEnd stops it when a
                // top panel lands.
                if (iQSettings.Settings.AutoShowTopThree && iQSettings.Settings.EndTune.Length > 0)
                {
                    if (_bScoreThemeIsWav)
                    {
                        SoundManager.Instance.PlayWav(scoreTheme, BrumeSoundParams.Once);
                    }
                    else
                    {
                        SoundManager.Instance.PlayMusic(scoreTheme);
                    }
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// One white directional light pointing along +Z, with the same white for specular. Update
        /// applies the settings; Dispose releases the light.
        /// </summary>
        private void CreateLight()
        {
            _light = new BrumeDirectionalLight(_engine, "light",
                                               new BrumeVector(0.0f, 0.0f, 1f),
                                               new BrumeVector(0f, 1, 0),
                                               Color.White);
            _light.Specular = Color.FromArgb(255, 255, 255, 255);
            _light.Enabled = true;
            _light.Update();
        }

        /// <summary>
        /// Skipped when the skin banner is the default value. The banner is a full-screen HUD quad,
        /// unlit and alpha-blended, sized to the view minus 200 in each direction and raised 75; a
        /// 1920 by 1080 view gives 1720 by 880. It starts at Z -100, the same depth MoveScene uses
        /// while _showBanner is false.
        /// </summary>
        private void CreatePostScoreBanner()
        {
            if (SkinManager.Instance.ScoreScreenSkin.PostScoreBanner == SkinManager.Default) return;

            _bannerPanel = ScreenHelpers.CreateFullScreenHUD(_engine);

            _bannerTexture = _engine.GetTexture(SkinManager.Instance.ScoreScreenSkin.PostScoreBanner, 1);
            _bannerPanel.RenderStates.Texture[0] = _bannerTexture;
            _bannerPanel.RenderStates.Perspective = BrumeRenderParams.Perspective_Full_None;
            _bannerPanel.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcAlpha_InvSrcAlpha;
            _bannerPanel.RenderStates.UseOwnAmbientLight = true;
            _bannerPanel.RenderStates.AmbientLight = Color.White;
            _bannerPanel.RenderStates.Lighted = false;
            _bannerPanel.HasGlobalSize = false;
            _bannerPanel.XSize = (float)(_engine.BrumeWidth - 200);
            _bannerPanel.YSize = (float)(_engine.BrumeHeight - 200);
            _bannerPanel.Pos.Z = -100.0f;
            _bannerPanel.Pos.X = 0f;
            _bannerPanel.Pos.Y = 75.0f; //move the panel a little up

            _engine.InitObject(_bannerPanel);
        }

        /// <summary>
        /// Shows a skin image as an opaque, alpha-blended HUD quad that animates from nothing to 85
        /// percent of the view width and 78 percent of its height; 1280 by 720 gives 1088 by 561.6.
        /// </summary>
        private bool CreateCustomBackground(string name)
        {
            Brume.Brume engine = QuizForm.Engine;
            this._customBackground = new BrumeSquareTextured(engine, name);
            BrumeTexture t1 = engine.GetTexture(name, 1);
            this._customBackground.RenderStates.Texture[0] = t1;
            this._customBackground.RenderStates.Perspective = BrumeRenderParams.Perspective_Full_None;
            this._customBackground.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcAlpha_InvSrcAlpha;

            BrumeMaterial material = new BrumeMaterial(engine, Guid.NewGuid().ToString());
            material.SetGlobalTransparency(255);
            this._customBackground.RenderStates.material = material;

            this._customBackground.RenderStates.UseOwnAmbientLight = true;
            this._customBackground.HasGlobalSize = false;
            engine.InitObject(this._customBackground);

            this._customBackgroundSizeX = (float)(_engine.BrumeWidth * 0.85);
            this._customBackgroundSizeY = (float)(_engine.BrumeHeight * 0.78);
            ScreenHelpers.ShowFromNothingAnimate(this._customBackground, this._customBackgroundSizeX, this._customBackgroundSizeY, 0.1f, 0.10000000149011612);
            return true;
        }

        /// <summary>
        /// Reads the top panel positions, so it must run after CreatePanels. Each video sits left
        /// of its panel by half the panel width plus 0.5, is 0.7 square, and uses additive colour
        /// blending. Any exception is logged, and the medals not yet created are skipped.
        /// </summary>
        private void CreateMedals()
        {
            try
            {
                if (!SkinManager.Instance.ScoreScreenSkin.ShowMedals) return;

                Team[] teams = GetTeams();
                int nTeams = teams.Length;

                if (nTeams == 0) return;

                float delta = _topXPanels[0].Mesh.XSize / 2 + 0.5f;

                float size = 0.7f;
                ScreenHelpers.CreateVideo(_engine, "gold.avi", false, _topXPanels[0].X - delta, _topXPanels[0].Y, 0.5f, ref _videoGold, ref _movieScreenGold);
                _movieScreenGold.XSize = _movieScreenGold.YSize = size;
                _movieScreenGold.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcColor_One;
                _videoGold.Start();
                if (nTeams > 1)
                {
                    ScreenHelpers.CreateVideo(_engine, "silver.avi", false, _topXPanels[1].X - delta, _topXPanels[1].Y, 0.5f, ref _videoSilver, ref _movieScreenSilver);
                    _movieScreenSilver.XSize = _movieScreenSilver.YSize = size;
                    _movieScreenSilver.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcColor_One;
                    _videoSilver.Start();
                }
                if ((nTeams > 2) && (_topXPanels.Count > 2))
                {
                    ScreenHelpers.CreateVideo(_engine, "bronze.avi", false, _topXPanels[2].X - delta, _topXPanels[2].Y, 0.5f, ref _videoBronze, ref _movieScreenBronze);
                    _movieScreenBronze.XSize = _movieScreenBronze.YSize = size;
                    _movieScreenBronze.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_SrcColor_One;
                    _videoBronze.Start();
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Skins may set up to two custom snow layers. Either one turns off the default, which
        /// instead drops up to three snow systems textured with the gold, silver and bronze videos.
        /// Silver and bronze depend on how many entries SortedIncludingEndOfRoundLosers has.
        /// </summary>
        private void CreateMedalSnow()
        {
            if (!SkinManager.Instance.ScoreScreenSkin.ShowSnow)
                return;

            bool full = true;

            // if set add the custom _snow1
            if (SkinManager.Instance.ScoreScreenSkin.Snow1 != string.Empty)
            {
                this._snow1Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique());
                this._snow1 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                this._snow1.RenderStates.Lighted = true;
                this._snow1.Size = 5f;
                this._snow1.Mesh = _snow1Mesh;
                this._snow1.Pos.Z = 2f;
                this._snow1.Pos.X = 0f;
                this._snow1.RenderStates.Texture[0] = _engine.GetTexture(SkinManager.Instance.SignonScreenSkin100.Snow1);
                this._snow1.ForcedVisibility = true;
                _engine.InitObject(this._snow1);
                full = false;
            }

            // if set add the custom _snow2
            if (SkinManager.Instance.ScoreScreenSkin.Snow2 != string.Empty)
            {
                this._snow2Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique());
                this._snow2 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                this._snow2.RenderStates.Lighted = true;
                this._snow2.Size = 5f;
                this._snow2.Mesh = _snow2Mesh;
                this._snow2.Pos.Z = 2f;
                this._snow2.Pos.X = 0f;
                this._snow2.RenderStates.Texture[0] = _engine.GetTexture(SkinManager.Instance.SignonScreenSkin100.Snow2);
                this._snow2.ForcedVisibility = true;
                _engine.InitObject(this._snow2);
                full = false;
            }

            if (!full) return;

            // stadard use the medal videos

            Brume.Brume engine = QuizForm.Engine;
            BrumeSquareMeshTextured snowMesh = new BrumeSquareMeshTextured(engine, "snowFlake");
            BrumeSnow snow = new BrumeSnow(engine, "snow", 20, 0.3f, 0.1f);

            snow.Size = 10f;
            snow.Mesh = snowMesh;
            snow.Pos.Z = 2f;
            snow.Pos.X = 3.63f;
            snow.RenderStates.Texture[0] = this._videoGold;
            engine.InitObject(snow);

            int n = TeamTracker.Instance.SortedIncludingEndOfRoundLosers.Length;
            if (n < 2) return;

            BrumeSnow snow2 = new BrumeSnow(engine, "snowSilver", 20, 0.2f, 0.1f);
            snow2.Size = 10f;
            snow2.Mesh = snowMesh;
            snow2.Pos.Z = 2f;
            snow2.RenderStates.Texture[0] = this._videoSilver;
            snow2.Pos.X = 3.63f;
            engine.InitObject(snow2);

            if (n < 3) return;

            BrumeSnow snow3 = new BrumeSnow(engine, "snowBronze", 20, 0.1f, 0.1f);
            snow3.Size = 10f;
            snow3.Mesh = snowMesh;
            snow3.Pos.Z = 2f;
            snow3.RenderStates.Texture[0] = this._videoBronze;
            snow3.Pos.X = 3.63f;
            engine.InitObject(snow3);
        }

        /// <summary>
        /// Attached to the first three top panels. Each arrival stops the theme when an end tune is
        /// set; if the theme is a WAV, every WAV is stopped, which can include a looping end tune
        /// loaded as WAV. The bang and the switch to continuous scrolling happen only while the
        /// first page is showing.
        /// </summary>
        private void top_AnimationEnd(BrumeObject sender)
        {
            if (iQSettings.Settings.EndTune.Length > 0)//stop endtune
            {
                if (_bScoreThemeIsWav)
                {
                    SoundManager.Instance.StopAllWav();
                }
                else
                {
                    SoundManager.Instance.StopMusic(scoreTheme);
                }
            }

            if (_currentTopPanel == 1)
            {
                SoundManager.Instance.PlayWav(bang, BrumeSoundParams.Once);
            }

            if (_currentTopPanel == 1)
            {
                _continuousscrolling = true;
            }
        }

        /// <summary>
        /// Moves a top panel from its current position to Z 0.5, keeping X and Y. The move takes 1
        /// in manual mode and 2 in automatic mode. Only indices below 3 get the arrival handler, so
        /// places beyond the third land silently.
        /// </summary>
        private void AnimateTopThree(int team)
        {
            ScorePanel top;
            top = _topXPanels[team];

            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = Guid.NewGuid().ToString();
            if (!iQSettings.Settings.AutoShowTopThree)
            {
                animation.TotalTime = 1f;
            }
            else
            {
                animation.TotalTime = 2f;
            }

            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            animation.AnimatedElements[0].TranslationKeys[0].Time = 0;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = new BrumeVector(top.X, top.Y, top.Z);
            animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
            animation.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(top.X, top.Y, 0.5f);

            top.Mesh.Animation = animation;
            top.Mesh.AnimationStates.PlayMode = BrumeAnimationParams.Animation_Once_InReverseOrder;

            if (team < 3)
            {
                top.Mesh.AnimationEnd += new BrumeObject.BrumeAnimationHandler(top_AnimationEnd);
            }
        }

        /// <summary>
        /// Single-user layout. Two panels show the player's score and time, one row apart, taken
        /// from the first entry of SortedIncludingEndOfRoundLosers. The first two reveal flags are
        /// forced on so MoveScene animates both panels.
        /// </summary>
        private void CreateSingleUserPanels()
        {
            _showFirst = true;
            _showSecond = true;

            Team[] teams = TeamTracker.Instance.SortedIncludingEndOfRoundLosers;
            float x = 0.3f;
            float y = 0.7f;
            float deltaY = -1.0f;

            //score panel
            ScorePanel p1 = CreateTextValuePanel("Your Score:", teams[0].Score.ToString("000"), "score.bmp", x, y, 500, 4, 0.6f, 900, 150, Color.Gold, Color.Black, Color.Yellow);
            AddScreenComponent(p1);
            _topXPanels.Add(p1);
            y = y + deltaY;

            //time panel
            TimeSpan ts = TimeSpan.FromMilliseconds(teams[0].TimeUsed);
            string millis = ts.Milliseconds.ToString().Substring(0, 1);
            string theTime = string.Format("{0:00}:{1:00}:", ts.Minutes, ts.Seconds);

            ScorePanel p2 = CreateTextValuePanel("Your Time:", theTime + millis, "stopwatch.bmp", x, y, 500, 4, 0.6f, 900, 150, Color.Gold, Color.Black, Color.Yellow);
            AddScreenComponent(p2);
            _topXPanels.Add(p2);
        }

        /// <summary>
        /// Builds a labelled value panel whose icon comes from Data/IQ/default under the startup
        /// folder, or from three levels up when that folder does not exist. Image.FromFile throws
        /// if the icon file is absent.
        /// </summary>
        private ScorePanel CreateTextValuePanel(string text, string scoreText, string avatar, float x, float y, float z, float w, float h, int txW, int txH, Color clrInset, Color clrBack, Color clrGlow)
        {
            float textSize = txH / 2;
            float scoreSize = (int)(txH / 2.5f);

            Font f = FontHelper.CreateGeneric((int)textSize);
            Font scoreF = FontHelper.CreateDigital((int)scoreSize);

            ScorePanel p = new ScorePanel(_engine, x, y, z, w, h, txW, txH, SkinManager.Instance.ScoreScreenSkin.PanelTransparancy);
            p.Font = f;
            p.ScoreFont = scoreF;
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

        /// <summary>
        /// Restart and close only record a hint and the done flag. The screen is left when
        /// something polls Done, so nothing is torn down here.
        /// </summary>
        void _restartButton_Click()
        {
            _screenHint = "welcome";
            _bDone = true;
        }

        void _closeButton_Click()
        {
            CloseScreen();
        }

        void CloseScreen()
        {
            _screenHint = "abort";
            _bDone = true;
        }

        /// <summary>
        /// Asks for a quick continuous scroll back toward the start. It is refused while scrolling
        /// or when the first page is already showing.
        /// </summary>
        private void _beginButton_Click()
        {
            if (_scrolling) return;

            if (_currentTopPanel == 1) return; //Top20 not shown, don't scroll to 1

            _continuousscrolling = true;
            _autoScrollTime = 5;
            _scrollSpeed = 0.1f;
            _autoscrollForward = false;
        }

        /// <summary>
        /// Asks for a quick forward continuous scroll. It is refused while scrolling or when the
        /// last page has already been reached.
        /// </summary>
        private void _endButton_Click()
        {
            Team[] teams = GetTeams();

            if (_scrolling || (teams.Length <= _currentBottomPanel)) return;

            _continuousscrolling = true;
            _autoScrollTime = 5;
            _scrollSpeed = 0.1f;
            _autoscrollForward = true;
        }

        /// <summary>
        /// A manual step back cancels continuous scrolling and restores the normal speed before
        /// paging.
        /// </summary>
        void _previousButton_Click()
        {
            if (_scrolling) return;

            _scrollSpeed = 1.3f;
            _continuousscrolling = false;
            _previousButton_Internal();
        }

        /// <summary>
        /// Steps one page back when not on the first page. From top 11 with 8 per page it positions
        /// from 3 and sets top 3 and bottom 11. From top 3 it asks for -5, which places the head,
        /// and leaves top at -5, so the check stops further steps.
        /// </summary>
        void _previousButton_Internal()
        {
            if (_scrolling) return;

            if (_currentTopPanel > 1)
            {
                if (PositionPanels(_currentTopPanel - ShowNumTeams, false))
                {
                    scroll(false);
                    _currentTopPanel -= ShowNumTeams;
                    _currentBottomPanel = _currentTopPanel + ShowNumTeams;
                }
            }

            _autoEndReached = false;
        }

        /// <summary>
        /// The visible next button follows the space-key sequence, not the page-forward logic.
        /// </summary>
        void _nextButton_Click()
        {
            HandleSpace();
        }

        /// <summary>
        /// Steps one page forward using the list for the current mode. At the end, a forward
        /// continuous scroll stops and flags _autoEndReached; otherwise the view wraps with
        /// PositionPanels(-1), which brings the top panels back up from below. After wrapping,
        /// bottom returns to the initial count and top becomes that count minus the page size, for
        /// example 3 - 8 = -5.
        /// </summary>
        void _nextButton_Internal()
        {
            Team[] teams = null;
            if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
            {
                teams = TeamTracker.Instance.DemographicAsTeams;
            }
            else
            {
                teams = GetTeams();
            }
            if (_scrolling) return;

            if (teams.Length <= _currentBottomPanel)
            {
                if (_autoscrollForward)
                {
                    _autoEndReached = true;
                }
                else
                {
                    _currentBottomPanel = -1;
                    if (PositionPanels(_currentBottomPanel, true))
                    {
                        scroll(true);
                        _currentBottomPanel = _numTeamsInitial;
                        _currentTopPanel = _currentBottomPanel - ShowNumTeams;

                    }
                }
                return;
            }

            if (_currentBottomPanel < teams.Length)
            {
                if (PositionPanels(_currentBottomPanel, true))
                {
                    scroll(true);
                    _currentBottomPanel = _currentBottomPanel + ShowNumTeams;
                    _currentTopPanel = _currentBottomPanel - ShowNumTeams;
                }
            }
        }

        /// <summary>
        /// Switches to group results only when individual results are showing, then rebinds the
        /// panels and asks for a scroll back to the start.
        /// </summary>
        void _groupResultsButton_Click()
        {
            if (_showIndividual)
            {
                _showIndividual = false; //now individual
                this.UpdatePanelTexts();
                this._beginButton_Click();
            }
        }

        /// <summary>
        /// The reverse switch, guarded the same way, so repeated presses do not rebind the panels
        /// again.
        /// </summary>
        void _individualResultsButton_Click()
        {
            if (!_showIndividual)
            {
                _showIndividual = true; //now group
                UpdatePanelTexts();
                this._beginButton_Click();
            }
        }

        /// <summary>
        /// Asks for a slow, forward continuous scroll at normal speed, without the end-of-list
        /// limit checks.
        /// </summary>
        void _rotateButton_Click()
        {
            _continuousscrolling = true;
            _autoScrollTime = 10000;
            _scrollSpeed = 1.3f;
            _autoscrollForward = true;
        }

        /// <summary>
        /// Any panel's scroll animation ending clears the flag. Extra subscriptions added by later
        /// scroll calls only repeat the same assignment.
        /// </summary>
        private void scroll_AnimationEnd(BrumeObject sender)
        {
            _scrolling = false;
        }

        /// <summary>
        /// Animates one mesh from its position straight up by 3.9 or down by 4 over _scrollSpeed,
        /// and raises _scrolling. Null meshes are skipped, so missing medal screens need no checks
        /// in callers.
        /// </summary>
        private void scrollMesh(BrumeSquareTextured p, bool up)
        {
            if (p == null) return;

            BrumeAnimation animation = new BrumeAnimation();
            animation.Name = Guid.NewGuid().ToString();
            animation.TotalTime = _scrollSpeed;

            animation.AnimatedElements = new BrumeAnimatedElement[1];
            animation.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            animation.AnimatedElements[0].TranslationKeys[0].Time = 0;
            animation.AnimatedElements[0].TranslationKeys[0].Translation = new BrumeVector(p.Pos.X, p.Pos.Y, p.Pos.Z);
            animation.AnimatedElements[0].TranslationKeys[1].Time = animation.TotalTime;
            float newY;
            if (up)
            {
                newY = p.Pos.Y + 3.9f;
            }
            else
            {
                newY = p.Pos.Y - 4f;
            }

            animation.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(p.Pos.X, newY, p.Pos.Z);

            _scrolling = true;
            p.Animation = animation;
            p.AnimationStates.PlayMode = BrumeAnimationParams.Animation_Once_InReverseOrder;
        }

        /// <summary>
        /// Moves every panel, medal and medal screen together, visible or not, so their relative
        /// layout is kept between pages. Scroll set 1 is inserted at index 3 and set 2 after a
        /// page-size run, and the panel list is built from the top panels first.
        /// </summary>
        private void scroll(bool up)
        {
            List<ScorePanel> panels = new List<ScorePanel>();
            panels.InsertRange(0, this._topXPanels);
            panels.InsertRange(3, this._scrollPanels1);
            panels.InsertRange(3 + this.ShowNumTeams, this._scrollPanels2);
            foreach (ScorePanel p in panels)
            {
                p.Mesh.AnimationEnd += new BrumeObject.BrumeAnimationHandler(scroll_AnimationEnd);
                scrollMesh(p.Mesh, up);
            }

            List<BrumeSquareTextured> medals = new List<BrumeSquareTextured>();
            medals.InsertRange(0, this._nonTopMedals1);
            if (this._nonTopMedals2.Count > 0)
            {
                medals.InsertRange(this.ShowNumTeams, this._nonTopMedals2);
            }
            foreach (BrumeSquareTextured m in medals)
            {
                scrollMesh(m, up);
            }
            scrollMesh(_movieScreenGold, up);
            scrollMesh(_movieScreenSilver, up);
            scrollMesh(_movieScreenBronze, up);
        }

        public override void AfterRendering()
        {
            base.AfterRendering();
        }

        public override void RenderScene()
        {
            base.RenderScene();
        }

        /// <summary>
        /// Maps each remote command to the same handler as its key or button, then resets the
        /// command to None so each press acts once. IndividualResults toggles between the two
        /// result modes.
        /// </summary>
        private void HandleCommand()
        {
            //ESC
            if (this._command == QuizMasterRemoteCommands.CancelQuiz)
            {
                _closeButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.PreviousTeam)
            {
                _previousButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.NextTeam)
            {
                _nextButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.BeginScroll)
            {
               _beginButton_Click();
            }
            else if (this._command == QuizMasterRemoteCommands.EndScroll)
            {
                _endButton_Click();
            }
            else  if (this._command == QuizMasterRemoteCommands.IndividualResults)
            {
                if (_showIndividual) 
                {
                    _groupResultsButton_Click();
                }
                else
                {
                    _individualResultsButton_Click();
                }
            }
            //continue to next page as in SPACE
            else if (this._command == QuizMasterRemoteCommands.NextQuestion)
            {
               HandleSpace();
            }

            this._command = QuizMasterRemoteCommands.None;
        }

        void ScoreboardShownHandler()
        {
        }

        /// <summary>
        /// Replaces any existing scoreboard. The old one is unsubscribed, removed from the screen
        /// and disposed before the new one is added, so only one board is ever registered.
        /// </summary>
        private void CreateScoreBoard(bool showNextButton)
        {
            if (_scoreBoard != null)
            {
                _scoreBoard.ShowComplete -= ScoreboardShownHandler;
                RemoveScreenComponent(_scoreBoard);
                _scoreBoard.Dispose();
            }
            
            _scoreBoard = new ScoreBoard(false, 0, 0, 0, 0, false, showNextButton);
            AddScreenComponent(_scoreBoard);

            _scoreBoard.ShowComplete += ScoreboardShownHandler;
        }

        /// <summary>
        /// Per-frame driver. It accumulates time, handles remote commands after 5000, runs the
        /// staged top-panel reveals and the medal lights, places objects in depth for the current
        /// sequence step, and ramps the music and light. Exceptions are caught so the frame loop
        /// keeps running.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            try
            {
                base.MoveScene(fElapsedTime);
                _delay += fElapsedTime;

                Brume.Brume engine = QuizForm.Engine;
                _deltaTime += fElapsedTime;

                // handle any valid commands later on
                if (_deltaTime > 5000)
                {
                    HandleCommand();
                }

                // The same selection rule as GetTeams and PositionPanels, but read from the arrays
                // cached in the constructor, so the per-frame path does not query TeamTracker.
                Team[] teams = null;
                if (TeamTracker.Instance.HasDemographics && !this._showIndividual)
                {
                    teams = this._demographicTeams;
                }
                else
                {
                    if (SkinManager.Instance.ScoreScreenSkin.HideExcluded)
                    {
                        teams = _sortedTeams;
                    }
                    else
                    {
                        teams = _sortedIncludingExcluded;
                    }
                }

                // The first reveal waits until 2500 and for permission. In manual mode it also
                // records when scrolling may start. Handset blinking starts at the same moment.
                if ((_deltaTime > 2500) && (_topXPanels.Count > 0) && (_topXPanels[0] != null) && !_firstHasAnimated && _showFirst)
                {
                    AnimateTopThree(0);
                    _firstHasAnimated = true;

                    _currentTopPanel = 1;
                    if (!iQSettings.Settings.AutoShowTopThree)
                    {
                        _startScrollTime = _deltaTime;
                    }

                    LightUpTopThree();
                }

                if (_deltaTime > 3500)
                {
                    // In single-user mode the second panel, the time panel, is revealed even
                    // though there is only one team.
                    if ((teams.Length > 1) || CommandLineOptions.SingleUser)
                    {
                        if ((_topXPanels.Count > 1) && (_topXPanels[1] != null) && !_secondHasAnimated && _showSecond)
                        {
                            AnimateTopThree(1);
                            _secondHasAnimated = true;
                        }
                    }
                }

                // The third stage animates the third panel and every later top panel, then clears
                // _scrolling so paging can start.
                if ((_deltaTime > 4500) && (teams.Length > 2) && (_topXPanels.Count > 2) && (_topXPanels[2] != null) && !_thirdHasAnimated && _showThird)
                {
                    AnimateTopThree(2);
                    for (int i = 2; i < this._topXPanels.Count; i++)
                    {
                        AnimateTopThree(i);
                    }
                    _thirdHasAnimated = true;
                    _scrolling = false;
                }

                // These assignments run every frame, so the top panels and medal screens stay at Z
                // -100 for the scoreboard and banner steps and return to Z 1 in eScore. In
                // eInitTop3 the reveal animations keep control of their depth.
                if ((_current == ScoreScreenSequence.eTop20) || (_current == ScoreScreenSequence.eBanner))
                {
                    if (this._movieScreenGold != null)
                    {
                        this._movieScreenGold.Pos.Z = -100;
                    }
                    if (this._movieScreenSilver != null)
                    {
                        this._movieScreenSilver.Pos.Z = -100;
                    }
                    if (this._movieScreenBronze != null)
                    {
                        this._movieScreenBronze.Pos.Z = -100;
                    }
                    _topXPanels[0].Z = -100;
                    if (_topXPanels.Count > 1)
                    {
                        _topXPanels[1].Z = -100;
                    }

                    if (_topXPanels.Count > 2)
                    {
                        _topXPanels[2].Z = -100;
                    }
                }

                if (_current == ScoreScreenSequence.eScore)
                {
                    if (this._movieScreenGold != null)
                    {
                        this._movieScreenGold.Pos.Z = 1;
                    }
                    if (this._movieScreenSilver != null)
                    {
                        this._movieScreenSilver.Pos.Z = 1;
                    }
                    if (this._movieScreenBronze != null)
                    {
                        this._movieScreenBronze.Pos.Z = 1;
                    }

                    _topXPanels[0].Z = 1;
                    if (_topXPanels.Count > 1)
                    {
                        _topXPanels[1].Z = 1;
                    }

                    if (_topXPanels.Count > 2)
                    {
                        _topXPanels[2].Z = 1;
                    }
                }

                // The banner is moved between Z 0 and Z -100 according to _showBanner, which
                // HandleSpace sets and clears.
                if (_bannerPanel != null)
                {
                    if (_showBanner)
                    {
                        _bannerPanel.Pos.Z = 0;
                    }
                    else
                    {
                        _bannerPanel.Pos.Z = -100;
                    }
                }

                // Starts the end tune once, after 2000. A failing start is logged and not retried,
                // because the flag is already set.
                if (!_isPlayingTheme
                    && (_deltaTime > 2000))
                {
                    _isPlayingTheme = true;
                    // queue up 2nd theme

                    try
                    {
                        SoundManager.Instance.PlayMusic(scoreMusic);
                    }
                    catch (System.Exception e)
                    {
                        BrumeLog.error(this, e.ToString());
                    }
                }

                // An MP3 end tune loaded at minimum volume rises by 50 per frame until it reaches
                // the maximum. Silent mode leaves it at the minimum.
                if (!_bScoreMusicIsWav)
                {
                    if (!CommandLineOptions.Silent)
                    {
                        int vol = BrumeSound.GetMusicVolume(scoreMusic);
                        if (vol < BrumeSound.GetMaxVolume())
                        {
                            BrumeSound.SetMusicVolume(scoreMusic, vol + 50);
                        }
                    }
                }

                // The room brightness climbs by one per frame up to 150 while a room object
                // exists.
                if ((_roomColorVal < 150) && (_room != null))
                {
                    _roomColorVal++;
                    _room.RenderStates.AmbientLight = Color.FromArgb(_roomColorVal, _roomColorVal, _roomColorVal);
                }

                // The byte counter stops at 255, so the ramp cannot wrap back to black.
                if (_ambientColor < 255)
                {
                    _ambientColor++;
                    _engine.GlobalAmbientLight = Color.FromArgb(_ambientColor, _ambientColor, _ambientColor);
                }

                // From 6000 onward the handsets are lit every frame in single-user mode, and that
                // is what lets a buzz set _quit.
                if (CommandLineOptions.SingleUser)
                {
                    if (_deltaTime > 6000)
                    {
                        _buzzerHAL.LigthsOn();
                        _lightUpQuit = true;
                    }
                }

                if (_quit && CommandLineOptions.SingleUser)
                {
                    _closeButton_Click();
                }
            }
            catch (Exception e)
            {
                // Only the first 15 exceptions are logged, so a fault that repeats every frame
                // does not flood the log.
                if (_moveSceneExceptionsLogged < 15)
                {
                    BrumeLog.error(this, e.ToString());
                    _moveSceneExceptionsLogged++;
                }
            }
        }

        private int _moveSceneExceptionsLogged;

        /// <summary>
        /// Polled to leave the screen; the hint tells which screen follows.
        /// </summary>
        public override bool Done()
        {
            return _bDone;
        }

        public override string ScreenHint()
        {
            return _screenHint;
        }

        /// <summary>
        /// Stops the blinking and detaches the buzzer handlers first, so no event reaches a
        /// half-disposed screen. Videos are stopped before their squares and textures are
        /// destroyed, and base.Dispose runs last. An exception is logged and skips every later
        /// step, including base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                _buzzerHAL.StopBlink();
                _buzzerHAL.OnBuzz -= new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.OnQuizMasterRemotePressed -= new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);
                
                SoundManager.Instance.StopMusic(scoreMusic);

                SnapShot.Instance.CleanExit();
                
                DisposeLight(_light);

                if (_videoGold != null)
                {
                    _videoGold.Stop();
                    _engine.DestroyObject(_movieScreenGold);
                    DisposeTexture(_videoGold);
                }
                if (_videoSilver != null)
                {
                    _videoSilver.Stop();
                    _engine.DestroyObject(_movieScreenSilver);
                    DisposeTexture(_videoSilver);
                }
                if (_videoBronze != null)
                {
                    _videoBronze.Stop();
                    _engine.DestroyObject(_movieScreenBronze);
                    DisposeTexture(_videoBronze);
                }
                if (_videoMesh != null)
                {
                    _videoTextureBackground.Stop();
                    _engine.DestroyObject(_videoMesh);
                    DisposeTexture(_videoTextureBackground);
                }

                DisposeButtons();

                DisposeTexture(_medalTexture1);
                DisposeTexture(_medalTexture2);
                DisposeTexture(_textureAlpha);

                if (_bottomStrip != null)
                {
                    _engine.DestroyObject(_bottomStrip);
                }
                foreach (BrumeTexture te in _cachedTextures)
                {
                    DisposeTexture(te);
                }

                base.Dispose();
            }
            catch (System.Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Each created button is detached from its handler before it is disposed. Buttons that
        /// were never created are skipped by their null checks.
        /// </summary>
        private void DisposeButtons()
        {
            if (_closeButton != null)
            {
                _closeButton.Click -= new Button.ClickHandler(_closeButton_Click);
                _closeButton.Dispose();
                RemoveScreenComponent(_closeButton);
            }
            if (_restartButton != null)
            {
                _restartButton.Click -= new Button.ClickHandler(_restartButton_Click);
                _restartButton.Dispose();
            }
            if (_beginButton != null)
            {
                _beginButton.Click -= new Button.ClickHandler(_beginButton_Click);
                _beginButton.Dispose();
                RemoveScreenComponent(_beginButton);
            }
            if (_endButton != null)
            {
                _endButton.Click -= new Button.ClickHandler(_endButton_Click);
                _endButton.Dispose();
                RemoveScreenComponent(_endButton);
            }
            if (_previousButton != null)
            {
                _previousButton.Click -= new Button.ClickHandler(_previousButton_Click);
                _previousButton.Dispose();
                RemoveScreenComponent(_previousButton);
            }
            if (_nextButton != null)
            {
                _nextButton.Click -= new Button.ClickHandler(_nextButton_Click);
                _nextButton.Dispose();
                RemoveScreenComponent(_nextButton);
            }
            if (_rotateButton != null)
            {
                _rotateButton.Click -= new Button.ClickHandler(_rotateButton_Click);
                _rotateButton.Dispose();
                RemoveScreenComponent(_rotateButton);
            }
            if (_groupResultsButton != null)
            {
                _groupResultsButton.Click -= new Button.ClickHandler(_groupResultsButton_Click);
                _groupResultsButton.Dispose();
                RemoveScreenComponent(_groupResultsButton);
            }
            if (_individualResultsButton != null)
            {
                _individualResultsButton.Click -= new Button.ClickHandler(_individualResultsButton_Click);
                _individualResultsButton.Dispose();
                RemoveScreenComponent(_individualResultsButton);
            }

        }

        /// <summary>
        /// Removes and disposes every panel of the three lists, then clears the lists so they hold
        /// no disposed panels.
        /// </summary>
        private void DisposePanels()
        {
            foreach (ScorePanel p in _topXPanels)
            {
                RemoveScreenComponent(p);
                p.Dispose();
            }

            foreach (ScorePanel p in _scrollPanels1)
            {
                RemoveScreenComponent(p);
                p.Dispose();
            }

            foreach (ScorePanel p in _scrollPanels2)
            {
                RemoveScreenComponent(p);
                p.Dispose();
            }

            _topXPanels.Clear();
            _scrollPanels1.Clear();
            _scrollPanels2.Clear();
        }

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
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            if (!iQSettings.Settings.AutoShowTopThree && !_showFirst)
                            {
                                ShowTopThreeBySpace();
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

                    case Keys.I: //show individual
                        _showIndividual = true;
                        UpdatePanelTexts();
                        _beginButton_Click();
                        break;

                    case Keys.G: //show group
                        _showIndividual = false;
                        UpdatePanelTexts();
                        _beginButton_Click();
                        break;

                    case Keys.Escape:
                    case Keys.F5:
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            _restartButton_Click();
                        }
                        break;

                    case Keys.OemPeriod:
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            _closeButton_Click();
                        }
                        break;

                    case Keys.Space:
                        HandleSpace();
                        break;
                }
            }
            catch (System.Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Space first completes the manual top-three reveal. After that it cycles: the score view
        /// opens the scoreboard and moves to eTop20, eTop20 hides it and shows the banner, and
        /// eBanner hides the banner and returns to eScore.
        /// </summary>
        private void HandleSpace()
        {
            // are we waiting to auto show top 3
            if (!iQSettings.Settings.AutoShowTopThree && !_topThreeShown)
            {
                ShowTopThreeBySpace();
                return;
            }

            if (_current == ScoreScreenSequence.eInitTop3 || _current == ScoreScreenSequence.eScore)
            {
                // its not active so show it now
                if (this._scoreBoard == null || (this._scoreBoard != null && !this._scoreBoard.Visible))
                {
                    this.CreateScoreBoard(true);
                }
                this._scoreBoard.Show();
                _current = ScoreScreenSequence.eTop20;
            }
            else if (_current == ScoreScreenSequence.eTop20)
            {
                _scoreBoard.Hide();
                _showBanner = true;
                _current = ScoreScreenSequence.eBanner;
            }
            else if (_current == ScoreScreenSequence.eBanner)
            {
                _showBanner = false;
                _current = ScoreScreenSequence.eScore;
            }
        }

        /// <summary>
        /// Each call reveals one more place, in the order third, second, first. Places that did not
        /// exist were never hidden, so they are passed over. Showing the first also marks the top
        /// three as shown, which lets HandleSpace move on.
        /// </summary>
        private void ShowTopThreeBySpace()
        {
            if (!_showThird)
            {
                _showThird = true;
            }
            else if (!_showSecond)
            {
                _showSecond = true;
            }
            else if (!_showFirst)
            {
                _showFirst = true;
                _topThreeShown = true;
            }
        }
    }

}

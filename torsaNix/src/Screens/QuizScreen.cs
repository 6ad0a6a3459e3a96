/*
 * Runs one quiz session as a screen in the render loop. Buzzer, emulator and remote-control input
 * is recorded under a lock into _buzzerList, _buzzerTimeList and _command. MoveScene then drains
 * that input each frame, fires the timeout, judging, media-preroll, mesh-wobble and pending
 * hardware timers, and advances the child components. _gameState gates nearly every input path,
 * and ChangeState reports each real change to the emulator and OnStateChanged listeners.
 * Multi-step effects (score counting, voting reveals, end-of-round eliminations, delayed answer
 * display) are queued on _taskSeq, and the SeqencerContinueState passed to Execute picks the
 * continuation in _taskSeq_TasksDone. Advance and NextSlide move between slides by drawing the old
 * slide into _tx2 and the new one into _tx1 for a transition, and the last slide fades the light
 * to black so that Done turns true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BuzzerHAL;
using Brume;
using IQLib;
using torsaNix.Helpers;
using torsaNix.Meshes;
using iQSettings;
using torsaNix.Controls;
using Button=torsaNix.Meshes.Button;

namespace torsaNix.Screens
{
    /// <summary>
    /// IScreen acts as a base class here: MoveScene, RenderScene, AfterRendering, Done,
    /// OnBeforeCloseApp and Dispose are overrides, and AddScreenComponent/RemoveScreenComponent
    /// come from it. Components added that way are moved and rendered by the base calls.
    /// </summary>
    internal class QuizScreen : IScreen, IKeyboardListener, IMouseListener, IDisposable
    {
        #region Delegates
        /// <summary>
        /// Raised by NextSlide after the slide index changes; the first argument is null when no
        /// slide was selected before (CurrentSlide below 0).
        /// </summary>
        public delegate void QuestionChangedHandler(Question currentQuestion, Question newQuestion);

        /// <summary>
        /// Raised only from ChangeState, and only when the new state differs from the current one.
        /// </summary>
        public delegate void StateChangedHandler(QuizScreen quizScreen, GameState newState);

        /// <summary>
        /// Parameterless signature for the five notification events; they are raised through the
        /// Fire* helpers, which log any exception a listener throws.
        /// </summary>
        public delegate void DefaultEventHandler();

        private delegate void invalidateCallback();

        #endregion Delegates

        #region Fields

        /// <summary>
        /// Result of CheckAnswer for a buzz; it is stored in _lastCheckResult and applied by
        /// MoveScene once the judge delay has passed. noAnswerSpecified covers open questions,
        /// manual judging and questions without a correct answer.
        /// </summary>
        private enum CheckAnswerResult
        {
            answerCorrect,
            answerInCorrect,
            noAnswerSpecified
        }

        /// <summary>
        /// These four sizes start with 4:3 values but are recalculated by CalculateSlideSize from
        /// the render height/width ratio. ResetSlidePositions uses the banner pair for Video and
        /// EndOfRound slides and the question pair for all others.
        /// </summary>
        private float cBannerXSize = 4.0f;
        private float cBannerYFactor = 0.75f;
        private float cQuestionXSize = 3.7f;
        private float cQuestionYFactor = 0.75f;
        /// <summary>
        /// Delay between an auto-judged buzz and showing the verdict; MoveScene adds frame time to
        /// _judgeTimer while the state is gsWaitingCorrectIncorrect and judges once it passes 1800.
        /// </summary>
        private const float _judgeAfter = 1800.0f; //ms
        /// <summary>
        /// Used in three places: as the fade time to the dimmed light after a correct answer, as
        /// the delay before the quizmaster menu pops up, and as the wait before MoveScene sends a
        /// pending EndQuestion to the hardware.
        /// </summary>
        private const float _timeToDimAfterCorrectAnswer = 5000.0f; // ms
        /// <summary>
        /// Fade time used by NormalLight() and the delay before moving on in single-user mode after
        /// a judged answer.
        /// </summary>
        private const float _delayForNextQuestion = 1500.0f; // ms
        private const float c_pollInterval = 200.0f; // ms
        /// <summary>
        /// Length of the slide wobble in MoveScene. It is also used as the score-board dimming time
        /// and as the pause before the next queued fastest-finger buzz gets its turn.
        /// </summary>
        private const float cMeshDeformTime = 500;

        /// <summary>
        /// Ids for _scheduler tasks, so that a pending confirm panel or menu can be cancelled by id
        /// in HideConfirmPanel and HideMenu.
        /// </summary>
        private enum TaskId
        {
            taskConfirm = 1,
            taskMenu = 2
        }

        /// <summary>
        /// Kept in _gameState. The buzz handler, OnKeyDown, the remote handler and Advance each
        /// test for specific values, so a state not named in a check is ignored by that input.
        /// </summary>
        internal enum GameState
        {
            gsUnknown, // should not occur
            gsIdle, // Doing nothing, nothing present
            gsCountDown, // Waiting for countdown to reach 0 seconds
            gsWaitForAnswer, // Countdown timer stopped, waiting for enter or space bar
            gsAnswered, // Answered handled , making sure everything is cleared
            gsTimeOut, // Countdown timer stopped without an answer
            gsWaiting, // Waiting for Answered handled, only space bar to continue
            gsWaitingCorrectIncorrect, // Waiting for checked of for correct / incorrect response
            gsEndOfRound, // Waiting for end of round actions to complete
            gsSelectingLoser, // Selecting active loser from score panels
            gsCollectVotes, //Collecting
            gsPaused, //Countdown timer paused
            qsTeamControl, // Team control panel shown
            gsWaitForCountdown, // Countdown timer is paused, wating for start
            gsWaitForConfirm
        }

        /// <summary>
        /// Passed as user data to _taskSeq.Execute; when the queued tasks finish,
        /// _taskSeq_TasksDone switches on it to choose what runs next. Execute(null) runs tasks
        /// with no continuation.
        /// </summary>
        private enum SeqencerContinueState
        {
            sqsContinueAfterCorrectAnswer,
            sqsContinueAfterWrongAnswer,
            sqsEndOfRoundActionCompleted,
            sqsEndOfRoundActionCompletedWithMultipleLosers,
            sqsEndOfRoundActionFreeSelect,
            sqsAdvance,
            sqsVotingTaskCompleted,
            sqsContinueAfterDelayBeforeAnswer,
            sqsContinueAfterWrongAnswerTimeoutQuestion
        }

        public event StateChangedHandler OnStateChanged;

        public event QuestionChangedHandler OnQuestionChanged;

        public event DefaultEventHandler OnCorrectAnswer;

        public event DefaultEventHandler OnIncorrectAnswer;

        public event DefaultEventHandler OnTimeout;

        public event DefaultEventHandler OnStartCountdown;

        public event DefaultEventHandler OnEndCountdown;

        /// <summary>
        /// Starting in gsWaiting means buzzes are neither timed nor queued until StartCountDown,
        /// the info panel's StartTimer event or a snapshot load moves the state on.
        /// </summary>
        private GameState _gameState = GameState.gsWaiting;
        /// <summary>
        /// Filled by PushState and emptied by PopState. Only ToggleTeamControlPanel pushes, and
        /// only from gsIdle or gsTimeOut, while a second toggle hides the panel instead, so it
        /// normally holds one entry.
        /// </summary>
        private readonly Queue<GameState> _gameStateQueue = new Queue<GameState>();
        /// <summary>
        /// Reset to noAnswerSpecified in StartCountDown and set by Buzz. Advance also reads it to
        /// skip a reveal-answer action after a correct fastest-finger answer.
        /// </summary>
        private CheckAnswerResult _lastCheckResult = CheckAnswerResult.noAnswerSpecified;
        /// <summary>
        /// Index into _teamTracker of the team whose buzz is being judged. Buzz sets it, NextSlide
        /// resets it to -1, and CorrectAnswer/IncorrectAnswer index with it, so they must only run
        /// after a buzz.
        /// </summary>
        private int _nBuzzTeam = -1;
        /// <summary>
        /// _slide1 shows the current slide from _tx1, and _slide2 shows the previous slide from
        /// _tx2 while Transition animates it away.
        /// </summary>
        private Brume.BrumeSquareTextured _slide1;
        private Brume.BrumeSquareTextured _slide2;
        /// <summary>
        /// Feedback squares that AnimateJudgement moves in a loop; HideCorrectIncorrectIndicators
        /// parks both at Z 1.2 after each sequencer run.
        /// </summary>
        private Brume.BrumeSquareTextured _correct;
        private Brume.BrumeSquareTextured _incorrect;
        /// <summary>
        /// Taken from the settings in the constructor; FullScreenSlide also becomes true for Video
        /// slides with full-screen video.
        /// </summary>
        private bool _fullScreenSlides = true;
        /// <summary>
        /// Buzzes queued by _buzzerHAL_OnBuzz under lock(this) and consumed, then cleared, by
        /// MoveScene under the same lock.
        /// </summary>
        private readonly List<BuzzData> _buzzerList = new List<BuzzData>();
        /// <summary>
        /// First buzz per handset with its time, used for the fastest-finger timing display. With
        /// FastestFingerMulti it survives between frames so IncorrectAnswer can pass the turn to
        /// the next entry.
        /// </summary>
        private readonly List<BuzzTimeData> _buzzerTimeList = new List<BuzzTimeData>();

        private float _judgeTimer;
        private BrumeShader _slideShader;
        /// <summary>
        /// Index of the score panel to blink when loser selection starts or resumes. It is reset to
        /// the last panel and moved by ConfirmLoser.
        /// </summary>
        private int _newPanelSelection;
        /// <summary>
        /// Starts at 1 and is incremented by NextSlide on each EndOfRound slide. It is passed to
        /// DisablePercentageOfPlayers and to the team control panel.
        /// </summary>
        private int _currentRound = 1;

        /// <summary>
        /// Render targets the slide store draws into: _tx1 for the current slide and _tx2 for the
        /// slide being left. Both are sized to SlideStore.SourceDeviceRect in CreateSlides.
        /// </summary>
        private BrumeTexture _tx1;
        private BrumeTexture _tx2;
        /// <summary>
        /// Preroll delays in ms, compared with _totalTime by the HandleMoveScene* methods.
        /// NextSlide only sets the one whose media the new slide has, and the _has* flags stop
        /// stale values from being used. HandleSpaceBar zeroes them to start media at once.
        /// </summary>
        private float _soundPreRoll = -1.0f;
        private float _videoPreRoll = -1.0f;
        private float _speechPreRoll = -1.0f;
        /// <summary>
        /// Counts judged buzzes and votes for the current question. MaxResponsesReached compares it
        /// with ResponseLimit, and NextSlide resets it to 0.
        /// </summary>
        private int _responsesReceived = 0;

        /// <summary>
        /// Returned by Done(). It is set only when the black fade at the end of the quiz completes.
        /// </summary>
        private bool _screenDone = false;
        /// <summary>
        /// Id-keyed delayed callbacks, used for the confirm panel and the quizmaster menu so they
        /// can be cancelled before they appear.
        /// </summary>
        private readonly TaskScheduler _scheduler = new TaskScheduler();
        /// <summary>
        /// Makes the first MoveScene advance the base components with 0 ms instead of the frame's
        /// elapsed time.
        /// </summary>
        private bool _firstFrame = true;

        /// <summary>
        /// Started at the first judged buzz and added to the info panel's elapsed time when
        /// stamping buzz times. Buzz times after the panel stops therefore keep increasing.
        /// ContinueAfterWrongAnswer and NextSlide reset it.
        /// </summary>
        private Stopwatch _stopWatchBuzzTime = new Stopwatch();

        private TeamTracker _teamTracker;
        private QuizForm _engine;
        private BrumeLight _directionalLight;
        private LightController _directionalLightController;

        private ScoreBoard _scoreBoard;
        private ScorePanel _msgBoard;
        private IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Grey 130,130,130 used as the default dim target by DimLight().
        /// </summary>
        private readonly Color _dimmedColor = Color.FromArgb(130, 130, 130);
        private VotingManager _voteManager;
        private ChartMesh _chart;
        private TeamControlPanel _teamControlPanel;
        private QuizmasterHelpPanel _menuPanel;
        private ConfirmPanel _confirmPanel;
        /// <summary>
        /// 1-based indices of answers hidden by the HideAnswersOneByOne mode. While it is
        /// non-empty, slide redraws exclude these answers; NextSlide clears it.
        /// </summary>
        private List<int> _hiddenAnswers = new List<int>();
        private BackgroundMusicPlayer _backgroundMusic;
        private BrumeLightedObject _backGround;
        private BrumeVideoTexture _backgroundVideoTexture;
        private BrumeSquareTextured _backgroundVideoMesh;

        /// <summary>
        /// Set when NextSlide creates a VotingManager. The next Advance first hides the vote panels
        /// and re-enters through sqsAdvance, and HideVotePanels clears the flag so that second pass
        /// proceeds.
        /// </summary>
        private bool _bHideVotePanelsOnNextAdvance;

        /// <summary>
        /// AvgStatTimer time of the last team buzz sound during feedback voting, so at most one
        /// buzz sound plays per second.
        /// </summary>
        private float _voteSoundTimer;
        private bool _isVoting;
        private bool _isMultipleChoice;
        /// <summary>
        /// Values of _isVoting and _isMultipleChoice for the previous slide, copied by NextSlide
        /// before the new values are set.
        /// </summary>
        private bool _wasVoting;
        private bool _wasMultipleChoice;

        /// <summary>
        /// Hides the cursor 2 s after the last mouse movement; OnMouseMove restarts it and
        /// _mouseTimer_Tick stops it after one tick.
        /// </summary>
        private System.Windows.Forms.Timer _autoHideMouseTimer = new System.Windows.Forms.Timer();
        private Point _autoHideMousePos = Point.Empty;

        /// <summary>
        /// Taken from the question in NextSlide, but forced to false on hardware with a red button
        /// and no multi-button support unless AutoRun is on.
        /// </summary>
        private bool _isAutoJudge;
        /// <summary>
        /// Target slide remembered when Advance must first hide the vote panels; Advance() uses it
        /// and puts it back to -1, where -1 means the next slide.
        /// </summary>
        private int _nextQuestionForAdvance = -1;
        private bool _isDemographic;
        private bool _isWager;
        private bool _isAudienceResponse;
        private bool _hasSound;
        private bool _hasSpeech;
        private bool _hasVideo;

        /// <summary>
        /// Remembers whether the info panel was up when the score board was shown, so HideScore
        /// only re-shows it in that case.
        /// </summary>
        private bool _wasInfoPanelVisibleBeforeScore;

        /// <summary>
        /// Milliseconds since NextSlide showed the slide; it drives the media prerolls.
        /// </summary>
        private float _totalTime = 0;
        /// <summary>
        /// These three flags mark media already started for this slide, so the per-frame handlers
        /// start each medium once. NextSlide clears them.
        /// </summary>
        private bool _soundPlaying;
        private bool _videoPlaying;
        private bool _speechSpeaking;
        /// <summary>
        /// True while a synced media slide is loaded but waiting for its delay. Sound and video
        /// handlers then skip playback, and ContinueAfterDelayBeforeAnswer starts it and clears the
        /// flag.
        /// </summary>
        private bool _mediaSyncing;

        /// <summary>
        /// Queue of timed tasks. Clear drops pending tasks, Schedule appends, and Execute starts
        /// the run with a continuation state for _taskSeq_TasksDone.
        /// </summary>
        private TaskSequencer _taskSeq;
        /// <summary>
        /// A-G answer images for the message board, loaded on first use by GetMultipleChoiceBitmap.
        /// </summary>
        private Bitmap[] _stateBitmaps;
        /// <summary>
        /// Set under lock by picture transform steps; MoveScene then redraws the slide texture
        /// once.
        /// </summary>
        private bool _invalidate = false;

        /// <summary>
        /// Set by the info panel's Timeout event; the timeout itself is handled by the next
        /// MoveScene, outside the buzz lock.
        /// </summary>
        private bool _pendingTimeOut = false;
        /// <summary>
        /// Continue and reset buttons for end-of-round elimination. They are created on the first
        /// EndOfRound slide that needs them and moved by MoveScene directly, not as screen
        /// components.
        /// </summary>
        private Button _continueButtonEOR;
        private Button _resetButtonEOR;
        private bool _continueActive;
        /// <summary>
        /// Wobble state for _slide1: _bMeshDeformed is true while _meshDeformer runs, and
        /// _meshDeformTimer counts up to cMeshDeformTime.
        /// </summary>
        private bool _bMeshDeformed = false;
        private float _meshDeformTimer = 0;
        private IMeshDeformer _meshDeformer;
        private IMovieScreen _movieScreen;
        private InfoPanel _infoPanel;
        private BuzzerEmulator _emulator;
        /// <summary>
        /// A key pressed by the emulator is stored here and replayed through OnKeyDown by the next
        /// MoveScene.
        /// </summary>
        private bool _bPendingEmulatorKey = false;
        /// <summary>
        /// Lets StartCountDown ask for the total-score panel; MoveScene opens it on the next frame.
        /// </summary>
        private bool _bPendingShowTotalScore = false;
        private Keys _pendingEmulatorKey;
        /// <summary>
        /// True when the hardware reports HasAutoLockout. The screen then calls BeginQuestion,
        /// ContinueQuestion and EndQuestion on the hardware itself, and the constructor skips the
        /// keypad restore.
        /// </summary>
        private bool _buzzerHack;
        /// <summary>
        /// Set by BuzzerHack; MoveScene sends EndQuestion to the hardware once
        /// _pendingEndQuestionTime passes _timeToDimAfterCorrectAnswer.
        /// </summary>
        private bool _pendingEndQuestion;
        private float _pendingEndQuestionTime;
        /// <summary>
        /// Walks the configured end-of-question actions. Each sequential Advance moves it forward
        /// to the next applicable action, and it is reset by ActionNextQuestion, GotoSlide and,
        /// through a new enumerator, each judged incorrect answer.
        /// </summary>
        private IEnumerator<EndOfQuestionAction> _currrentEOR = iQSettings.Settings.EndofQuestionActions.GetEnumerator();
        /// <summary>
        /// Last remote command received; only the most recent press before a frame is kept, and
        /// Null means nothing is pending.
        /// </summary>
        private BuzzerHAL.QuizMasterRemoteCommands _command;
        /// <summary>
        /// Set in the constructor when the end-of-question override includes an enabled
        /// ActionCorrectAnswer. The answer reveal is then held back (_EOQrevealAnswer false) until
        /// Advance releases it.
        /// </summary>
        private bool _hasEOQrevealAnswerAction = false;
        private bool _EOQrevealAnswer = true;
        private bool _resetActive;
        /// <summary>
        /// Teams dropped on a Fun question, filled after voting. They are counted into vote
        /// statistics and charts and cleared by Advance.
        /// </summary>
        private List<Team> _droppedTeams;
        /// <summary>
        /// Teams dismissed in the current end-of-round selection; the reset button re-enables them
        /// and clears the list.
        /// </summary>
        private List<Team> _dismissedTeamsOnEOR = new List<Team>();
        /// <summary>
        /// Elimination mode of the current EndOfRound slide, copied in StartCountDown and read by
        /// the loser-selection methods.
        /// </summary>
        private Slide.EndOfRoundActionEnum _endOfRoundAction;
        #endregion Fields

        #region Properties

        /// <summary>
        /// True while the end-of-round continue button is highlighted; Enter, Space and the loser
        /// navigation read it.
        /// </summary>
        public bool ContinueActive
        {
            get { return _continueActive; }
        }

        /// <summary>
        /// True while the end-of-round reset button is highlighted.
        /// </summary>
        public bool ResetActive
        {
            get { return _resetActive; }
        }

        /// <summary>
        /// The CurrentSlide check comes first, so CurrentQuestion is only read once a slide is
        /// selected.
        /// </summary>
        public bool FullScreenSlide
        {
            get
            {
                return _fullScreenSlides || (QuizForm.CurrentSlide >= 0 && CurrentQuestion.isFullScreenVideo() &&
                                             CurrentQuestion.Type == Slide.SlideType.Video);
            }
        }

        /// <summary>
        /// A ResponseLimit of 0 or less means no limit. With a limit of 3, the third counted
        /// response makes this true.
        /// </summary>
        public bool MaxResponsesReached
        {
            get
            {
                Question q = CurrentQuestion;
                return q.ResponseLimit > 0 && _responsesReceived >= q.ResponseLimit;
            }
        }

        /// <summary>
        /// Looked up from the slide store on every call; the as-cast yields null when the live
        /// slide is not a Question.
        /// </summary>
        public Question CurrentQuestion
        {
            get
            {
                IQLib.SlideStore sCol = QuizForm.SlideStore;
                return (sCol.getLiveSlide(QuizForm.CurrentSlide) as Question);
            }
        }

        internal IMovieScreen MovieScreen
        {
            get { return _movieScreen; }
        }

        /// <summary>
        /// Chooses per-team vote panels through VotingManager (true) or blind voting (false) for
        /// voting questions.
        /// </summary>
        private bool ShowVoteFeedback
        {
            get { return iQSettings.Settings.ShowKlappertjes; }
        }
        //new: NoInfoPanelOnBuzzs setting ignored in case of fixed keypads
        private bool NoInfoPanelOnBuzz
        {
            // When true, the info panel is hidden on a buzz and shown again after auto-judging.
            // Hardware with fixed keypads always gives false.
            get { return !_buzzerHAL.HasFixedKeypads() && iQSettings.Settings.NoInfoPanelOnBuzz; }
        }

        /// <summary>
        /// Read-only view of _gameState for other classes.
        /// </summary>
        internal GameState QuizGameState
        {
            get { return _gameState; }
        }

        #endregion Properties

        #region Init

        /// <summary>
        /// Wires hardware events, builds the slide order, lighting, panels and textures, then shows
        /// the first slide. The steps before NextSlide(-1) must run first because it uses
        /// _movieScreen, _infoPanel, the textures and both slide meshes.
        /// </summary>
        public QuizScreen()
        {
            _teamTracker = TeamTracker.Instance;
            _engine = QuizForm.Engine;
            _fullScreenSlides = iQSettings.Settings.FullscreenSlides;
            _buzzerHAL = _engine.IBuzzerHAL;
            // These five subscriptions are removed again in Dispose.
            _buzzerHAL.OnBuzz += _buzzerHAL_OnBuzz;
            _buzzerHAL.OnError += _buzzerHAL_OnError;
            _buzzerHAL.OnConnectionLost += _buzzerHAL_OnConnectionLost;
            _buzzerHAL.OnConnectionFound += _buzzerHAL_OnConnectionFound;
            _buzzerHAL.OnQuizMasterRemotePressed += _buzzerHAL_QuizMasterRemotePressed;

            _buzzerHack = _buzzerHAL.Capabilities.HasAutoLockout;

            // Restores keypads and opens question 0 on the hardware. Each failure logs, sleeps 500
            // ms and retries, for 3 attempts at most. After three failures the constructor carries
            // on without the hardware call having succeeded.
            if (!_buzzerHack)
            {
                int nTry = 3;
                while (nTry > 0)
                {
                    try
                    {
                        _buzzerHAL.RestoreKeypads();
                        _buzzerHAL.BeginQuestion(0, false, false, false); // First question
                    }
                    catch (Exception ex)
                    {
                        nTry--;
                        LogException(ex);
                        Thread.Sleep(500);
                        continue;
                    }
                    break;
                }
            }

            // Starting at a given question turns randomization off before the slide sequence is
            // generated.
            if (CommandLineOptions.StartWithQuestion > 0)
            {
                iQSettings.Settings.RandomizeQuestions = false;
            }
            QuizForm.SlideStore.GenerateSlideSequence(iQSettings.Settings.RandomizeQuestions,
                                                      iQSettings.Settings.RandomizationPercentage);

            // The global ambient light is black, so scene brightness comes from the directional
            // light that LightController fades.
            _engine.GlobalAmbientLight = Color.FromArgb(0, 0, 0);
            QuizForm.Engine.RegisterListener(this);
            BuzzLightsOff();

            // Creates the task sequencer and scheduler first, so later components and callbacks
            // can queue work on them.
            CreateTaskSequencerAndScheduler();
            CreateScorePanel();
            CreateDirectionalLight();
            CreateBackground();
            CalculateSlideSize();
            CreateSlides();
            CreateScoreBoard(false);
            CreateMultipleChoiceTextures();

            LoadSounds();
            CreateBuzzerEmulator();
            CreateInfoPanel();
            LoadBackgroundMusic();
            CreateMovieScreen();

            // Mouse auto-hide: each tick hides or shows the cursor, and OnMouseMove restarts the
            // 2000 ms wait.
            _autoHideMouseTimer.Tick += _mouseTimer_Tick;
            _autoHideMouseTimer.Interval = 2000;
            _autoHideMouseTimer.Start();

            // Loser selection starts on the last score panel.
            _newPanelSelection = _scoreBoard.Count - 1;
            // NextSlide(-1) below increments this index, so a start option of 0 gives -1 here and
            // slide 0 is shown first.
            QuizForm.CurrentSlide = CommandLineOptions.StartWithQuestion - 1;
            // A loaded snapshot restores the saved sequence and sets the slide one before the
            // saved one, so NextSlide lands on it. Max(-1, ...) keeps it from going below -1. The
            // screen starts idle with all teams enabled and dimmed light, waiting for the
            // quizmaster.
            if (SnapShot.Instance.WasLoaded)
            {
                QuizForm.SlideStore.SlideSequence = SnapShot.Instance.SlideSequence;
                _infoPanel.MaxQuestions = QuizForm.SlideStore.LiveQuestionCount;
                QuizForm.CurrentSlide = System.Math.Max(-1, SnapShot.Instance.CurrentSlide - 1);
                ChangeState(GameState.gsIdle);
                _teamTracker.ResetDisabled();
                DimLight();
            }
            else if (CommandLineOptions.UseSnapshot)
            {
                // Snapshot use without a loaded snapshot saves the freshly generated sequence
                // under the quiz file's name.
                SnapShot.Instance.SlideSequence = QuizForm.SlideStore.SlideSequence;
                SnapShot.Instance.Save(Path.GetFileName(QuizForm.Instance.StudioFile));
            }

            // A start index beyond the second-to-last slide is replaced by 0, and NextSlide then
            // moves on to slide 1.
            if (QuizForm.CurrentSlide > QuizForm.SlideStore.Count - 2)
            {
                QuizForm.CurrentSlide = 0;
            }

            NextSlide(-1);

            // Without a snapshot, a slide without media starts its countdown at once. Media slides
            // start it from the MoveScene media handlers when their preroll elapses. The light
            // then fades to white over 1 s.
            if (!SnapShot.Instance.WasLoaded)
            {
                IQLib.SlideStore sCol = QuizForm.SlideStore;
                Question q = sCol.getLiveSlide(QuizForm.CurrentSlide) as Question;
                if (!q.HasMedia)
                {
                    StartCountDown();
                }

                NormalLight(Color.White, 1000);
            }
            // Puts _slide2 at X 20 until the next ResetSlidePositions sets it back to 0.
            _slide2.Pos.X = 20;

            _engine.SaveScore = true;
            // evalute end of quiz actions
    
            if(iQSettings.Settings.OverrideEndofQuestionActions)
            {
                IEnumerator<EndOfQuestionAction> _eors = iQSettings.Settings.EndofQuestionActions.GetEnumerator();
                EndOfQuestionAction eor = null;
                while(_eors.MoveNext())
                {
                    eor = _eors.Current;
                    if(eor is ActionCorrectAnswer && eor.ActionOn)
                    {
                        _EOQrevealAnswer = false;
                        _hasEOQrevealAnswerAction = true;
                    }
                }
            }
        }

        /// <summary>
        /// Video from files with product major version 3 or lower, or flagged for compatible
        /// rendering, uses AviMovieScreen; all others use MovieScreen. OnStop is hooked so the
        /// countdown tune can restart when a video ends mid-countdown.
        /// </summary>
        private void CreateMovieScreen()
        {
            if (QuizForm.SlideStore.MetaData.ProductVersion.Major <= 3 ||
                QuizForm.SlideStore.MetaData.CompatibleVideoRendering)
            {
                BrumeLog.info(this, "Using QX3 compatible video rendering.");
                _movieScreen = new AviMovieScreen();
            }
            else
            {
                _movieScreen = new MovieScreen();
            }
            _movieScreen.OnStop += _movieScreen_OnStop;
        }

        /// <summary>
        /// Leaves _backgroundMusic null when no tune is set or the program runs silent;
        /// Start/StopBackgroundMusic check for null.
        /// </summary>
        private void LoadBackgroundMusic()
        {
            if (!string.IsNullOrEmpty(iQSettings.Settings.BackgroundTune) && !CommandLineOptions.Silent)
            {
                _backgroundMusic = new BackgroundMusicPlayer(iQSettings.Settings.BackgroundTune);
                AddScreenComponent(_backgroundMusic);
            }
        }

        /// <summary>
        /// Resolves the skin background image. The default value means no background. A missing
        /// relative file is tried in the skin directory (lower-cased), then in the skin file
        /// directory with the original casing. Video files become a looping lit 20 by 15 mesh, and
        /// anything else becomes a full-screen background object.
        /// </summary>
        private void CreateBackground()
        {
            string filename = SkinManager.Instance.QuizScreenSkin.BackgroundImage.ToLower();
            if (SkinManager.IsDefault(filename))
            {
                return;
            }
            if (!File.Exists(filename))
            {
                string sDir = SkinManager.Instance.SkinDir;
                // An empty or "default" skin directory skips both fallbacks, and the original name
                // is used as is.
                if (sDir != string.Empty && sDir != "default")
                {
                    filename = Path.Combine(sDir, SkinManager.Instance.QuizScreenSkin.BackgroundImage.ToLower());
                    if (!File.Exists(filename))
                    {
                        filename = Path.Combine(SkinManager.Instance.SkinFileDir,
                                                SkinManager.Instance.QuizScreenSkin.BackgroundImage);
                    }
                }
            }
            if (FileTypes.IsVideoFile(filename))
            {
                // If the video cannot be created, the error is logged and no background is shown;
                // the null checks elsewhere handle the missing mesh.
                try
                {
                    ScreenHelpers.CreateVideo(_engine, filename, false, 0, 0, 8, ref _backgroundVideoTexture,
                                              ref _backgroundVideoMesh, 0, 0, 0);
                    _backgroundVideoMesh.XSize = 20;
                    _backgroundVideoMesh.YSize = 15;
                    _backgroundVideoMesh.Pos.Y = 0;
                    _backgroundVideoMesh.RenderStates.AmbientLight = Color.Gray;
                    _backgroundVideoMesh.RenderStates.Lighted = true;
                    _backgroundVideoTexture.PlayContinuous = true;
                    _backgroundVideoTexture.Start();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            else
            {
                _backGround = ScreenHelpers.CreateFullScreenBackground(_engine, filename);
            }
        }

        /// <summary>
        /// Setting the state it already holds does nothing, so the emulator and OnStateChanged
        /// listeners only see real transitions. The emulator is told before the listeners.
        /// </summary>
        private void ChangeState(GameState newState)
        {
            if (newState != _gameState)
            {
                _gameState = newState;
                if (_emulator != null)
                {
                    _emulator.ChangeState(newState);
                }
                if (OnStateChanged != null)
                {
                    OnStateChanged(this, newState);
                }
            }
        }

        /// <summary>
        /// Saves the current state in the queue, then switches; PopState restores it.
        /// </summary>
        private void PushState(GameState newState)
        {
            _gameStateQueue.Enqueue(_gameState);
            ChangeState(newState);
        }

        /// <summary>
        /// With nothing queued the state stays as it is.
        /// </summary>
        private void PopState()
        {
            if (_gameStateQueue.Count > 0)
            {
                ChangeState(_gameStateQueue.Dequeue());
            }
        }

        /// <summary>
        /// Does nothing until the end-of-round reset button exists. The ResetActive flag it sets
        /// decides what Enter, Space and the loser arrows do in FreeSelect mode.
        /// </summary>
        public void HighlightResetButton(bool highLight)
        {
            if (_resetButtonEOR != null)
            {
                if (highLight)
                {
                    _resetActive = true;
                    _resetButtonEOR.ForceHighlight();
                }
                else
                {
                    _resetActive = false;
                    _resetButtonEOR.ForceReset();
                }
            }
        }

        /// <summary>
        /// Same as HighlightResetButton for the continue button and ContinueActive.
        /// </summary>
        public void HighlightContinueButton(bool highLight)
        {
            if (_continueButtonEOR != null)
            {
                if (highLight)
                {
                    _continueActive = true;
                    _continueButtonEOR.ForceHighlight();
                }
                else
                {
                    _continueActive = false;
                    _continueButtonEOR.ForceReset();
                }
            }
        }

        /// <summary>
        /// The question counter starts at 0, and StartCountDown increments it before showing each
        /// Question or AudienceResponse slide. With a start option, the counter begins at the live
        /// questions already passed: 20 live questions with 15 from the start point gives 5.
        /// </summary>
        private void CreateInfoPanel()
        {
            _infoPanel = new InfoPanel(_engine, SkinManager.Instance.InfoPanelSkin.Transparancy);
            _infoPanel.Timeout += _infoPanel_Timeout;
            _infoPanel.StartTimer += _infoPanel_StartTimer;
            _infoPanel.MaxQuestions = QuizForm.SlideStore.LiveQuestionCount;
            _infoPanel.CurrentQuestion = 0;

            if (CommandLineOptions.StartWithQuestion > 0)
            {
                int nliveCount = QuizForm.SlideStore.LiveQuestionCount;
                int nQuestion = QuizForm.SlideStore.QuestionCountFrom(CommandLineOptions.StartWithQuestion);
                _infoPanel.CurrentQuestion = nliveCount - nQuestion;
            }
            AddScreenComponent(_infoPanel);
        }

        /// <summary>
        /// Runs when the info panel's timer starts. It fades out background music, decides whether
        /// the countdown tune may play, and enters gsCountDown, which enables buzz processing.
        /// </summary>
        private void _infoPanel_StartTimer()
        {
            StopBackgroundMusic();

            bool playTock = true;

            Question cq = CurrentQuestion;
            // Media slides normally suppress the tune. A video-only slide whose video is paused or
            // stopped allows it, and so does a sound-only slide whose sound is paused or stopped.
            if (cq.HasMedia)
            {
                playTock = false;
                if (!cq.HasSpeech && !cq.HasSound && cq.HasVideo && _movieScreen != null)
                {
                    if (_movieScreen.IsPaused || _movieScreen.IsStopped)
                    {
                        playTock = true;
                    }
                }
                if (!playTock && cq.HasSound && cq.Sound != null && !cq.HasSpeech && !cq.HasVideo)
                {
                    playTock = (cq.Sound.IsPaused || cq.Sound.IsStopped);
                }
            }

            // The tune needs a configured file and a timed question (AnswerTime above 0), and it
            // is not restarted when already looping.
            if (playTock && iQSettings.Settings.CountdownTune.Length > 0 && CurrentQuestion.AnswerTime > 0)
            {
                if (!SoundManager.Instance.IsPlaying(SoundManager.SoundCategory.soundCountDown))
                {
                    SoundManager.Instance.PlayLoop(SoundManager.SoundCategory.soundCountDown);
                }
            }
            ChangeState(GameState.gsCountDown);
        }

        /// <summary>
        /// Only sets a flag; MoveScene calls HandleTimeOut on the next frame.
        /// </summary>
        private void _infoPanel_Timeout()
        {
            _pendingTimeOut = true;
        }

        /// <summary>
        /// The emulator exists only in AutoRun mode. Its buzzes go through the same handler as
        /// hardware buzzes, and its keys are replayed by MoveScene.
        /// </summary>
        private void CreateBuzzerEmulator()
        {
            if (CommandLineOptions.AutoRun)
            {
                _emulator = new BuzzerEmulator(this, _engine);
                _emulator.OnBuzz += _emulator_OnBuzz;
                _emulator.OnKeyDown += _emulator_OnKeyDown;
                _emulator.WaitRandom();
            }
        }

        private void _emulator_OnKeyDown(Keys key)
        {
            _bPendingEmulatorKey = true;
            _pendingEmulatorKey = key;
        }

        private void _emulator_OnBuzz(int nHandset, ButtonStates state)
        {
            _buzzerHAL_OnBuzz(nHandset, state);
        }

        /// <summary>
        /// Builds the two judgement squares from right.png and wrong.png.
        /// </summary>
        private void CreateMultipleChoiceTextures()
        {
            _correct = CreateMultipleChoiceFeedback("right.png");
            _incorrect = CreateMultipleChoiceFeedback("wrong.png");
        }

        /// <summary>
        /// Loads the "select" and "click" sounds by the names later passed to BrumeSound.PlayWav,
        /// unless the sound manager is silent.
        /// </summary>
        private void LoadSounds()
        {
            if (!SoundManager.Instance.Silent)
            {
                BrumeSound.LoadWav("select", "select.wav");
                BrumeSound.LoadWav("click", "click.wav");
            }
        }

        /// <summary>
        /// Hardware errors are only logged.
        /// </summary>
        private void _buzzerHAL_OnError(int code, string message)
        {
            BrumeLog.error(this, message);
        }

        private void _buzzerHAL_OnConnectionLost()
        {
            BrumeLog.error(this, "Connection lost");
        }

        private void _buzzerHAL_OnConnectionFound()
        {
            BrumeLog.error(this, "Connection found");
        }

        /// <summary>
        /// Hardware (and emulator) buzz entry point. Under lock(this), shared with MoveScene, it
        /// first records fastest-finger timing, then queues the buzz for MoveScene only while
        /// GameStateProcessBuzzers is true. Exceptions are logged rather than thrown back to the
        /// caller.
        /// </summary>
        private void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            try
            {
                lock (this)
                {
                    // Timing is recorded only outside voting, demographic and wager questions and
                    // when not paused, waiting or waiting for the countdown start.
                    if (!_isVoting && !_isDemographic && !_isWager && _gameState != GameState.gsPaused &&
                        _gameState != GameState.gsWaiting && _gameState != GameState.gsWaitForCountdown)
                    {
                        BuzzerHAL.Capabilities caps = _buzzerHAL.Capabilities;
                        bool bProcessCountermanChance = false;
                        // Whether the press counts for timing: single-button hardware always
                        // counts. On non-multiple-choice questions only a Red press counts,
                        // because both halves of the test reduce to state.Red. Auto-judged
                        // multiple choice counts any press except Red, and manually judged
                        // multiple choice counts any press.
                        if (!caps.HasMultiButton)
                        {
                            bProcessCountermanChance = true;
                        }
                        if (!_isMultipleChoice)
                        {
                            // True / false questions
                            if (caps.HasRedButton && state.Red || !caps.HasRedButton && state.Red)
                            {
                                // lijkt erop dat Red wel als een A wordt doorgestuurd...
                                bProcessCountermanChance = true;
                            }
                        }
                        else
                        {
                            if (AutoAnswerAvailable())
                            {
                                if (!state.Red)
                                {
                                    bProcessCountermanChance = true;
                                }
                            }
                            else
                            {
                                bProcessCountermanChance = true;
                            }
                        }

                        if (bProcessCountermanChance)
                        {
                            // Stopwatch time (running since the first judged buzz) plus the
                            // panel's elapsed time.
                            long timeMS = _stopWatchBuzzTime.ElapsedMilliseconds + _infoPanel.ElapsedTimeMs;
                            // Only buzzes within 2000 ms of the first recorded one are kept: with
                            // a first buzz at 4000 ms, a buzz at 5500 is kept and one at 6100 is
                            // dropped.
                            if (_buzzerTimeList.Count == 0 || timeMS - _buzzerTimeList[0].Time < 2000)
                            {
                                Team fastestTeam = _teamTracker.TeamFromHandset(nKeyPad);
                                // Unknown handsets, disabled teams and a second press from the
                                // same handset are not recorded.
                                if (fastestTeam != null && !fastestTeam.Disabled &&
                                    _buzzerTimeList.Find(e => e.Handset == nKeyPad) == null)
                                {
                                    _buzzerTimeList.Add(new BuzzTimeData(nKeyPad, state, timeMS));
                                }
                            }
                        }
                    }
                    // Outside gsCountDown and gsCollectVotes the buzz is dropped. In single-user
                    // mode any such press schedules an advance after 10 ms instead.
                    if (!GameStateProcessBuzzers)
                    {
                        if (CommandLineOptions.SingleUser)
                        {
                            ScheduleAdvance(10);
                        }
                        return;
                    }
                    else if (_isWager && state.Red)
                    {
                        return;
                    }
                    else
                    {
                        // The queued buzz is stamped with the panel's elapsed time and marked not
                        // generated, so Buzz applies its state check to it.
                        BuzzData data = new BuzzData(nKeyPad, state, _infoPanel.ElapsedTimeMs, false);
                        _buzzerList.Add(data);
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Only stores the command; MoveScene handles it and resets it to Null, so a later press
        /// before that frame replaces an earlier one.
        /// </summary>
        private void _buzzerHAL_QuizMasterRemotePressed(BuzzerHAL.QuizMasterRemoteCommands command)
        {
            _command = command;
        }

        /// <summary>
        /// Buzzes are queued and handled only while a countdown runs or votes are collected.
        /// </summary>
        private bool GameStateProcessBuzzers
        {
            get { return (_gameState == GameState.gsCountDown || _gameState == GameState.gsCollectVotes); }
        }

        /// <summary>
        /// A unit-size, unlit, alpha-blended square with a unique GUID name and white ambient
        /// light.
        /// </summary>
        private Brume.BrumeSquareTextured CreateMultipleChoiceFeedback(string texture)
        {
            var square = new BrumeSquareTextured(_engine, Guid.NewGuid().ToString());
            square.RenderStates.Texture[0] = _engine.GetTexture(texture, 1);
            square.RenderStates.AlphaBlending = BrumeRenderParams.FilterLinear | BrumeRenderParams.FilterPoint |
                                              BrumeRenderParams.AlphaBlend;
            square.RenderStates.UseOwnAmbientLight = true;
            square.RenderStates.AmbientLight = Color.White;
            square.RenderStates.Lighted = false;
            square.Size = 1;
            return square;
        }
        #endregion Init

        #region ScreenComponents

        /// <summary>
        /// Both the sequencer and the scheduler are screen components, so the base MoveScene
        /// advances their timers.
        /// </summary>
        private void CreateTaskSequencerAndScheduler()
        {
            _taskSeq = new TaskSequencer();
            _taskSeq.TasksDone += _taskSeq_TasksDone;
            AddScreenComponent(_taskSeq);
            AddScreenComponent(_scheduler);
        }

        /// <summary>
        /// Message board across the bottom: height is one seventh of the render height with 10 px
        /// padding. At 768 px the height is 109 and the top edge is 768 - 109 - 10 = 649.
        /// </summary>
        private void CreateScorePanel()
        {
            int nScorePanelHeight = _engine.BrumeHeight/7;
            int padding = 10;

            _msgBoard = new ScorePanel(_engine, padding, _engine.BrumeHeight - nScorePanelHeight - padding,
                                       _engine.BrumeWidth - 2*padding, nScorePanelHeight,
                                       SkinManager.Instance.BuzzerPanelSkin.Transparancy);
            _msgBoard.Font = FontHelper.CreateGeneric(nScorePanelHeight/2);
            _msgBoard.FontColor = SkinManager.Instance.BuzzerPanelSkin.FontColor;
            _msgBoard.InsetColor1 = SkinManager.Instance.BuzzerPanelSkin.FillColor1;
            _msgBoard.InsetColor2 = SkinManager.Instance.BuzzerPanelSkin.FillColor2;
            _msgBoard.ScoreFontColor = SkinManager.Instance.BuzzerPanelSkin.ScoreFontColor;

            if (!SkinManager.IsDefault(SkinManager.Instance.BuzzerPanelSkin.BackgroundImage))
            {
                try
                {
                    // If the skin's board image cannot be loaded, a placeholder image from the
                    // resources is used.
                    _msgBoard.BackgroundImage = Image.FromFile(SkinManager.Instance.BuzzerPanelSkin.BackgroundImage);
                }
                catch (Exception e)
                {
                    LogException(e);
                    _msgBoard.BackgroundImage = IQLib.Resources.linkgone;
                }
            }

            // The score font is the digital font at height/1.3. If it cannot be created, a generic
            // font of the same size is used and the cause is logged.
            try
            {
                _msgBoard.ScoreFont = FontHelper.CreateDigital((float) nScorePanelHeight/1.3f);
            }
            catch (Exception)
            {
                _msgBoard.ScoreFont = FontHelper.CreateGeneric((float) nScorePanelHeight/1.3f);
                BrumeLog.info(this, "DS_DIGITAL font not found, please check installation");
            }

            _msgBoard.ShowDir = GlassPanel.Direction.LeftToRight;
            _msgBoard.HideDir = GlassPanel.Direction.TopDown;


            AddScreenComponent(_msgBoard);
        }

        /// <summary>
        /// Ends a question whose time ran out. It stops sound, media and effects, turns buzzer
        /// lights off, reveals the answer and fires OnTimeout, then picks the follow-up:
        /// single-user penalty, auto-advance, voting reveal, or dim-and-wait. It normally finishes
        /// in gsTimeOut.
        /// </summary>
        private void HandleTimeOut()
        {
            Question q = CurrentQuestion;
            bool keepCounterRunning = true;
            // With KeepTimerRunning, a question on which all votes came in before the timer
            // expired does not play the timeout sound.
            if (iQSettings.Settings.KeepTimerRunning)
            {
                keepCounterRunning = !TeamTracker.Instance.VotesComplete;
            }
            SoundManager.Instance.StopAllSounds();
            if (iQSettings.Settings.CountdownTune.Length > 0 && q.AnswerTime > 0)
            {
                if (keepCounterRunning)
                {
                    SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundTimeOut);
                }
            }
            PauseSlideSound();
            StartBackgroundMusic();
            if (q.Video != null)
            {
                _movieScreen.Pause();
            }

            StopEffectsAndUnhookTransformEvent(q);
            BuzzLightsOff();
            BuzzerHack();
            RenderSlideWithCorrectAnswer();
            FireOnTimeout();

            if (CommandLineOptions.SingleUser)
            {
                // Single-user mode charges the penalty for not answering.
                HandleSingleUserTimeout();
            }
            else
            {
                if (iQSettings.Settings.AutoAdvance)
                {
                    // AutoAdvanceDelay is in seconds: 4 schedules the advance after 4000 ms.
                    ScheduleAdvance(iQSettings.Settings.AutoAdvanceDelay*1000);
                }
                else if (q.Voting)
                {
                    if (ShowVoteFeedback)
                    {
                        // Feedback voting reveals through the voting tasks. The early return skips
                        // gsTimeOut, so the state stays gsWaiting (set by RunVotingTasks) until
                        // VotingCompleted sets gsIdle.
                        RunVotingTasks();
                        return;
                    }
                    else
                    {
                        // Blind voting is judged and committed now; keepCounterRunning is passed
                        // as isTimeOut, which decides whether sounds are stopped there.
                        JudgeAndEndBlindVotes(keepCounterRunning);
                    }
                    DimLight();
                }
                else
                {
                    DimLight();
                }
            }
            ChangeState(GameState.gsTimeOut);
        }

        /// <summary>
        /// On auto-lockout hardware, arms the delayed EndQuestion that MoveScene sends after
        /// _timeToDimAfterCorrectAnswer.
        /// </summary>
        private void BuzzerHack()
        {
            if (_buzzerHack)
            {
                _pendingEndQuestion = true;
                _pendingEndQuestionTime = 0;
            }
        }

        /// <summary>
        /// Stops the slide's sound and speech completely, unlike PauseSlideSound; video is not
        /// touched here.
        /// </summary>
        private void StopSlideSound()
        {
            Question q = CurrentQuestion;
            if (q.HasSound)
            {
                q.Sound.Stop();
            }

            if (q.HasSpeech)
            {
                q.Speech.Stop();
            }
        }

        private void PauseSlideSound()
        {
            Question q = CurrentQuestion;
            if (q.HasSound)
            {
                q.Sound.Pause();
            }

            if (q.HasSpeech)
            {
                q.Speech.Pause();
            }
        }

        private void StopBackgroundMusic()
        {
            if (_backgroundMusic != null)
            {
                _backgroundMusic.FadeOut();
            }
        }

        private void StartBackgroundMusic()
        {
            if (_backgroundMusic != null)
            {
                _backgroundMusic.FadeIn();
            }
        }

        /// <summary>
        /// Applies the penalty of the single team 0 after a timeout; a score of 0 or less is not
        /// reduced further. The score task counts from the old score, so the team score is updated
        /// only after the task is queued. With score 50 and penalty 10, the board counts 50 to 40
        /// and then sqsContinueAfterWrongAnswer schedules the advance.
        /// </summary>
        private void HandleSingleUserTimeout()
        {
            // Point deduction
            int nPointsFail = _infoPanel.ExactPenaltyPoints;
            if (_teamTracker[0].Score <= 0)
            {
                nPointsFail = 0;
            }
            _infoPanel.HideImmediately();
            AnimateSlide(_slide1, new BrumeVector(0, 0.3f, 0.6f), 0.25f);
            ShowMsgBoardAfterTimeOut(0);
            SequencerTasks.AddScoreTask t = new SequencerTasks.AddScoreTask();
            t.Init(_taskSeq, _msgBoard, _teamTracker[0].Score, -nPointsFail);
            _taskSeq.Execute(SeqencerContinueState.sqsContinueAfterWrongAnswer);
            _teamTracker[0].Score = _teamTracker[0].Score - nPointsFail;
            _teamTracker[0].ReceivedPoints = -nPointsFail;
        }

        /// <summary>
        /// Replaces the score board: the old one is unhooked, removed and disposed first, so only
        /// one board is registered. showNextButton is true for FreeSelect rounds and after a reset.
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
        /// The end-of-round buttons appear only after the board has finished showing.
        /// </summary>
        private void ScoreboardShownHandler()
        {
            if (_continueButtonEOR != null)
            {
                _continueButtonEOR.Show();
            }
            if (_resetButtonEOR != null)
            {
                _resetButtonEOR.Show();
            }
        }

        #endregion ScreenComponents

        #region Lighting

        /// <summary>
        /// Fades the directional light to clr over time ms; the no-argument form fades to grey 130
        /// over 3000 ms.
        /// </summary>
        private void DimLight(Color clr, float time)
        {
            _directionalLightController.Time = time;
            _directionalLightController.TargetColor = clr;
            _directionalLightController.Start();
        }

        private void DimLight()
        {
            DimLight(_dimmedColor, 3000);
        }

        /// <summary>
        /// Same mechanism as DimLight; the no-argument form fades to white over 1500 ms.
        /// </summary>
        private void NormalLight(Color clr, float time)
        {
            _directionalLightController.Time = time;
            _directionalLightController.TargetColor = clr; 
            _directionalLightController.Start();
        }

        private void NormalLight()
        {
            NormalLight(Color.White, _delayForNextQuestion);
        }
        #endregion Lighting

        #region MediaHandling

        #region Sound

        /// <summary>
        /// When the slide's sound finishes while the countdown still runs, the countdown tune takes
        /// over, unless none is configured or it is already playing. Errors are logged.
        /// </summary>
        public void Sound_MusicFinishedEvent(IQLib.SoundItem item)
        {
            try
            {
                bool hasTimer = _infoPanel.TimerRunning;
                bool hasCountDownTune = !string.IsNullOrEmpty(iQSettings.Settings.CountdownTune);
                if (hasTimer)
                {
                    if (hasCountDownTune && !SoundManager.Instance.IsPlaying(SoundManager.SoundCategory.soundCountDown))
                    {
                        SoundManager.Instance.PlayLoop(SoundManager.SoundCategory.soundCountDown);
                    }
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }
        #endregion Sound

        #region Movie

        /// <summary>
        /// Same hand-over for video: when the movie stops during a running countdown, the countdown
        /// tune is looped.
        /// </summary>
        private void _movieScreen_OnStop(int position)
        {
            bool hasTimer = _infoPanel.TimerRunning;
            bool hasCountDownTune = !string.IsNullOrEmpty(iQSettings.Settings.CountdownTune);
            if (hasTimer)
            {
                if (hasCountDownTune)
                {
                    SoundManager.Instance.PlayLoop(SoundManager.SoundCategory.soundCountDown);
                }
            }
        }

        #endregion Video

        #endregion MediaHandling

        #region MediaHandling

        /// <summary>
        /// Loads the given video into the movie screen for the current question, tied to _slide1.
        /// </summary>
        private void CreateMovieScreen(string filename, VideoItem videoItem)
        {
            _movieScreen.Create(filename, CurrentQuestion, _slide1, videoItem);
        }

        #endregion MediaHandling

        #region Screenmethods

        /// <summary>
        /// Runs the remote command stored by the hardware event, mapping each to the action of a
        /// keyboard key or menu item. Several commands act by state: in gsSelectingLoser the arrows
        /// move the selection, and in qsTeamControl they scroll the panel.
        /// </summary>
        private void HandleQueuedQuizmasterRemoteCommand()
        {
            try
            {
                switch (_command)
                {
                    case BuzzerHAL.QuizMasterRemoteCommands.Blue: // Teller toggeln
                        if (_gameState == GameState.gsCountDown || _gameState == GameState.gsPaused)
                        {
                            // During a countdown or pause this toggles the timer; in any other
                            // state it acts like the space bar.
                            ToggleCountdown();
                        }
                        else
                        {
                            HandleSpaceBar();
                        }
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.RetourBlauw:
                        ShowResponseChart();
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.Pijl_Omlaag:
                        if (_gameState == GameState.gsSelectingLoser)
                        {
                            NextLoser();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.ScrollDown();
                        }
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.roodGroen:
                        HandleCorrectResponse();
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.Geel:
                        HandleIncorrectResponse();
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.Score:
                        ShowScore();
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.roodGeel:
                        // In the team control panel this closes it with commit, unless
                        // end-of-question actions are overridden; otherwise it acts like the space
                        // bar.
                        if (_gameState == GameState.qsTeamControl && !iQSettings.Settings.OverrideEndofQuestionActions)
                        {
                            HideTeamControlPanel(true);
                        }
                        else
                        {
                            HandleSpaceBar();
                        }
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.PijlRechts:
                        ShowGroupChart();
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.RetourSymbool:
                        ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsTotalScores);
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.Zwarte_Rondje:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.Pause();
                        }
                        else
                        {
                            // Keys.None matches neither the S nor the Escape test in
                            // HandleEscapeKey. In idle or timeout it therefore only closes an open
                            // menu, and in other handled states it cancels selection or closes the
                            // team panel.
                            HandleEscapeKey(new KeyEventArgs(Keys.None));
                        }
                        break;
                    case BuzzerHAL.QuizMasterRemoteCommands.Pijl_Omhoog:
                        if (_gameState == GameState.gsSelectingLoser)
                        {
                            PrevLoser();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.ScrollUp();
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Per-frame driver. It handles queued input under lock, then runs timeout, texture
        /// refresh, auto-judging, media starts, child components, wobble, deferred keys and the
        /// pending hardware end. An exception is logged and ends this frame's work early.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            try
            {
                lock (this)
                {
                    // After a snapshot load nothing runs until QuizForm reports pre-processing
                    // done.
                    if (!QuizForm.Instance.PreProcessed && SnapShot.Instance.WasLoaded)
                    {
                        return;
                    }
                    if (_command != BuzzerHAL.QuizMasterRemoteCommands.Null)
                    {
                        HandleQueuedQuizmasterRemoteCommand();
                        _command = BuzzerHAL.QuizMasterRemoteCommands.Null;
                    }

                    // Buzzes are handled in arrival order and the list is cleared inside the same
                    // lock, so a buzz arriving meanwhile waits for the lock and is not lost.
                    foreach (BuzzData bd in _buzzerList)
                    {
                        Buzz(bd);
                    }
                    _buzzerList.Clear();
                    // Buzz times go to the info panel for enabled teams while not voting. Unknown
                    // handsets (index below 0) are skipped.
                    foreach (BuzzTimeData bd in _buzzerTimeList)
                    {
                        var idx = _teamTracker.TeamIndexFromHandset(bd.Handset);
                        if (idx >= 0)
                        {
                            Team t = _teamTracker[idx];
                            if (!t.Disabled && !_isVoting)
                            {
                                _infoPanel.AddBuzzTime(idx, bd.Time);
                            }
                        }
                    }

                    if (!iQSettings.Settings.FastestFingerMulti)
                    {
                        _buzzerTimeList.Clear();
                    }
                }

                // Handled outside the lock, so timeout work does not hold up the buzz handler.
                if (_pendingTimeOut)
                {
                    _pendingTimeOut = false;
                    HandleTimeOut();
                }

                if (_invalidate)
                {
                    InvalidateSlideTexture();
                }

                // Auto-judging: the result from Buzz is applied once _judgeTimer passes 1800 ms,
                // and only while the answer may be revealed. With _EOQrevealAnswer false it waits
                // until Advance sets it.
                if (_gameState == GameState.gsWaitingCorrectIncorrect)
                {
                    if (_judgeTimer > _judgeAfter)
                    {
                        if (_EOQrevealAnswer)
                        {
                            if (_lastCheckResult == CheckAnswerResult.answerCorrect)
                            {
                                CorrectAnswer();
                            }
                            else if (_lastCheckResult == CheckAnswerResult.answerInCorrect)
                            {
                                IncorrectAnswer();
                                //new: restart iteration of EORs on IncorrectAnswer with correct response removed
                                _currrentEOR = iQSettings.Settings.EndofQuestionActions.GetEnumerator();
                                // A wrong answer that leaves no enabled team ends in gsTimeOut,
                                // which the check below leaves in place instead of replacing it
                                // with gsWaiting.
                                if(TeamTracker.Instance.AllDisabled)
                                {
                                    ChangeState(GameState.gsTimeOut);
                                }
                            }
                            _judgeTimer = 0;
                            if (_gameState != GameState.gsTimeOut)
                            {
                                ChangeState(GameState.gsWaiting);
                            }
                            if (NoInfoPanelOnBuzz)
                            {
                                _infoPanel.Show();
                            }
                            if (_hasEOQrevealAnswerAction) _EOQrevealAnswer = false; //hard stop 
                        }
                    }
                    else
                    {
                        _judgeTimer += fElapsedTime;
                    }
                }

                _totalTime += fElapsedTime;

                #region Timers causing sound and video to be presented

                // Starts sound, video and speech once their preroll has passed since the slide
                // appeared.
                HandleMoveSceneSound();
                HandleMoveSceneVideo();
                HandleMoveSceneSpeech();

                #endregion Timers causing sound and video to be presented

                if (_firstFrame)
                {
                    base.MoveScene(0);
                    _firstFrame = false;
                }
                else
                {
                    base.MoveScene(fElapsedTime);
                }

                // The end-of-round buttons are not screen components, so they are advanced here.
                if (_continueButtonEOR != null)
                {
                    _continueButtonEOR.MoveScene(fElapsedTime);
                }
                if (_resetButtonEOR != null)
                {
                    _resetButtonEOR.MoveScene(fElapsedTime);
                }

                #region Mesh animation
                // The wobble runs for 500 ms; afterwards the slide's Z values are flattened and
                // the deformer released.
                if (_bMeshDeformed)
                {
                    _meshDeformTimer += fElapsedTime;
                    if (_meshDeformTimer > cMeshDeformTime)
                    {
                        MeshDeform.NormalizeZ(_slide1);
                        _bMeshDeformed = false;
                        _meshDeformTimer = 0;
                        _meshDeformer = null;
                    }
                    else
                    {
                        _meshDeformer.Execute(_slide1, _meshDeformTimer, cMeshDeformTime);
                    }
                }

                // Emulator keys run here on the render thread through the normal key path.
                if (_bPendingEmulatorKey)
                {
                    _bPendingEmulatorKey = false;
                    OnKeyDown(new KeyEventArgs(_pendingEmulatorKey));
                }

                if (_bPendingShowTotalScore)
                {
                    _bPendingShowTotalScore = false;
                    ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsTotalScores);
                }

                #endregion Mesh animation
                // After 5000 ms the hardware question is ended, as armed by BuzzerHack.
                if (_pendingEndQuestion)
                {
                    _pendingEndQuestionTime += fElapsedTime;
                    if (_pendingEndQuestionTime > _timeToDimAfterCorrectAnswer)
                    {
                        _pendingEndQuestion = false;
                        _pendingEndQuestionTime = 0;
                        _buzzerHAL.EndQuestion();
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Starts speech once its preroll has passed. The finally block marks it as started even if
        /// Speak threw, so a failure is not retried every frame. The countdown is started here only
        /// if sound has not already started it.
        /// </summary>
        private void HandleMoveSceneSpeech()
        {
            if (_hasSpeech && _totalTime > _speechPreRoll && !_speechSpeaking)
            {
                Question cq = CurrentQuestion;
                try
                {
                    cq.Speech.Speak();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                finally
                {
                    _speechSpeaking = true;
                }
                if (!_soundPlaying)
                {
                    StartCountDown();
                }
            }
        }

        /// <summary>
        /// Loads and starts the slide video at its preroll, always starting the countdown. With
        /// _mediaSyncing, playback waits for ContinueAfterDelayBeforeAnswer.
        /// </summary>
        private void HandleMoveSceneVideo()
        {
            if (_hasVideo && _totalTime > _videoPreRoll && !_videoPlaying)
            {
                Question cq = CurrentQuestion;
                CreateMovieScreen(cq.Video.TempDirPath, cq.Video);
                StartCountDown();
                if (!_mediaSyncing)
                {
                    _movieScreen.Play();
                }
                _videoPlaying = true;
            }
        }

        /// <summary>
        /// Starts the slide sound at its preroll. If Play throws, the sound is removed from the
        /// question and the slide continues without it. When syncing, the sound is not played yet
        /// but is still marked as playing, so ContinueAfterDelayBeforeAnswer can start it.
        /// </summary>
        private void HandleMoveSceneSound()
        {
            if (_hasSound && _totalTime > _soundPreRoll && !_soundPlaying)
            {
                Question cq = CurrentQuestion;
                bool play = true;
                try
                {
                    if (!_mediaSyncing)
                    {
                        cq.Sound.Play();
                    }
                }
                catch (Exception ex)
                {
                    cq.removeSound();
                    LogException(ex);
                    play = false;
                }

                if (play)
                {
                    cq.Sound.MediaItemFinishedEvent += Sound_MusicFinishedEvent;
                    _soundPlaying = true;
                }
                // Whichever of sound and speech starts first starts the countdown.
                if (!_speechSpeaking)
                {
                    StartCountDown();
                }
            }
        }

        /// <summary>
        /// Redraws the slide texture after a picture transform step, under the same lock used to
        /// set _invalidate. GIF slides redraw the whole slide without hidden answers and without
        /// the correct answer, clipped to the picture's rectangle when there is exactly one
        /// picture. Other slides only redraw their pictures on top of the existing texture.
        /// </summary>
        private void InvalidateSlideTexture()
        {
            try
            {
                lock (this)
                {
                    _invalidate = false;
                    using (var g = _tx1.GetGraphics())
                    {
                        Question cq = CurrentQuestion;
                        if (cq.HasGifs)
                        {
                            if (cq.PictureCount == 1)
                            {
                                Picture p = cq.Picture(0);
                                g.Clip = new Region(p.Rect);
                            }
                            QuizForm.SlideStore.drawSlideExcluding(g, cq, true, false, _hiddenAnswers);
                        }
                        else
                        {
                            foreach (SlideItem si in cq.Items)
                            {
                                Picture p = si as Picture;
                                if (p != null)
                                    p.Draw(g, false);

                            }
                        }
                        _tx1.ReleaseGraphics();
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Toggles the score board, but only in gsIdle or gsTimeOut. Showing it builds a fresh
        /// board with the dropped teams, hides the message board, chart and menu, blurs the slide,
        /// remembers and hides the info panel, and fades the light to near black over 500 ms.
        /// </summary>
        public void ShowScore(List<Team> droppedTeams)
        {
            if (_gameState == GameState.gsIdle || _gameState == GameState.gsTimeOut)
            {
                if ((_scoreBoard == null) || (_scoreBoard != null && !_scoreBoard.Visible))
                {
                    CreateScoreBoard(false);
                    HideMsgBoard();
                    HideChart();
                    HideMenu();
                    EngageShader();
                    _wasInfoPanelVisibleBeforeScore = _infoPanel.Visible;
                    _infoPanel.HideImmediately();
                    _scoreBoard.CurrentDroppedTeams = droppedTeams;
                    _scoreBoard.Show();
                    DimLight(Color.FromArgb(1, 1, 1), cMeshDeformTime);
                }
                else
                {
                    HideScore();
                }
            }
        }

        /// <summary>
        /// Same as ShowScore(List) without setting dropped teams on the new board.
        /// </summary>
        public void ShowScore()
        {
            if (_gameState == GameState.gsIdle || _gameState == GameState.gsTimeOut)
            {
                if ((_scoreBoard == null) || (_scoreBoard != null && !_scoreBoard.Visible))
                {
                    CreateScoreBoard(false);
                    HideMsgBoard();
                    HideChart();
                    HideMenu();
                    EngageShader();
                    _wasInfoPanelVisibleBeforeScore = _infoPanel.Visible;
                    _infoPanel.HideImmediately();
                    _scoreBoard.Show();
                    DimLight(Color.FromArgb(1, 1, 1), cMeshDeformTime);
                }
                else
                {
                    HideScore();
                }
            }
        }

        /// <summary>
        /// Hides the vote panels, waits 400 ms if any were visible (1 ms otherwise), then continues
        /// through sqsAdvance, which calls Advance() with the saved target slide. Clearing the flag
        /// first lets that second Advance go on to the slide change.
        /// </summary>
        private void HideVotePanels()
        {
            bool bVotesVisible = false;
            if (_voteManager != null)
            {
                bVotesVisible = _voteManager.HideAll();
            }
            float fHideTime = 400;
            if (!bVotesVisible)
            {
                fHideTime = 1;
            }
            _bHideVotePanelsOnNextAdvance = false;
            _taskSeq.Schedule(fHideTime, Nop);
            _taskSeq.Execute(SeqencerContinueState.sqsAdvance);
        }

        private void HideChart()
        {
            if (_chart != null)
            {
                _chart.Hide();
            }
        }

        /// <summary>
        /// Reverses ShowScore: removes the blur shader, hides the board, re-shows the info panel
        /// only if it was visible before, and hides the end-of-round buttons.
        /// </summary>
        private void HideScore()
        {
            DisengageShader();
            _scoreBoard.Hide();
            if (_wasInfoPanelVisibleBeforeScore)
            {
                _infoPanel.Show();
                _wasInfoPanelVisibleBeforeScore = false;
            }
            if (_resetButtonEOR != null)
            {
                _resetButtonEOR.Hide();
            }
            if (_continueButtonEOR != null)
            {
                _continueButtonEOR.Hide();
            }
        }

        /// <summary>
        /// Jumping to a slide resets the end-of-question enumerator, so action iteration starts
        /// fresh.
        /// </summary>
        public void GotoSlide(int nSlide)
        {
            // evalute and reset continueActions
            _currrentEOR.Reset();

            Advance(nSlide);
        }

        /// <summary>
        /// Moves to the slide saved by HideVotePanels, or to the next slide when none is saved
        /// (-1).
        /// </summary>
        public void Advance()
        {
            Advance(_nextQuestionForAdvance);
            _nextQuestionForAdvance = -1;
        }

        /// <summary>
        /// Moves on from the current slide. With end-of-question overrides, each call may instead
        /// perform one configured action and return. At the last live slide it fades to black and
        /// lets Done report completion.
        /// </summary>
        private void Advance(int nSlide)
        {
            // An untimed question (AnswerTime 0) in countdown is ended as a timeout by this call
            // instead of advancing.
            bool timeOut = ((_gameState == GameState.gsCountDown) && (CurrentQuestion.AnswerTime == 0));
            if (timeOut)
            {
                _infoPanel_Timeout();
                return;
            }

            // While a judged answer waits for release, this call only allows the reveal; MoveScene
            // applies it on the next frame.
            if (_gameState == GameState.gsWaitingCorrectIncorrect && !_EOQrevealAnswer) //timer expired waiting for incorrect response
            {
                _EOQrevealAnswer = true;
                return;
            }

            // Any other state, such as an unanswered buzz or a running sequence, ignores the
            // advance.
            if ((_gameState != GameState.gsIdle) && (_gameState != GameState.gsTimeOut) &&
                (_gameState != GameState.gsCollectVotes) && (_gameState != GameState.gsPaused))
            {
                return;
            }

            // Pending tasks are dropped and slide media stopped before anything is shown or
            // changed.
            _taskSeq.Clear();
            StopSlideSound();
            _movieScreen.Stop();

            if (!iQSettings.Settings.OverrideEndofQuestionActions) //new: stay in current state if EOR questionactions are overridden
            {
                ChangeState(GameState.gsWaiting); 
            }

            // Vote panels are hidden first; the advance resumes from the sequencer with the
            // remembered target.
            if (_bHideVotePanelsOnNextAdvance)
            {
                _nextQuestionForAdvance = nSlide;
                HideVotePanels();
                return;
            }
            else
            {
                HideChart();
                HideScore();
                HideMenu();

                switch (CurrentQuestion.Type)
                    {
                        case Slide.SlideType.Question:
                        case Slide.SlideType.Test:
                        case Slide.SlideType.AudienceResponse:
                        case Slide.SlideType.Fun:
                            // Only for sequential advances with overrides active and not while
                            // paused. The loop advances to the next enabled action that applies:
                            // AudienceResponse skips correct-answer and score actions, charts and
                            // counts need voting, counts skip AudienceResponse, and the reveal is
                            // skipped for a non-voting question already answered correctly.
                            if (nSlide == -1 && iQSettings.Settings.OverrideEndofQuestionActions && _gameState != GameState.gsPaused) // not for custom next slide
                            {
                                EndOfQuestionAction eor = null;
                                while(_currrentEOR.MoveNext())
                                {
                                    eor = _currrentEOR.Current;
                                    //no scores, no corrans, no response chart if no ActionCorrectAnswer
                                    if(eor.ActionOn 
                                        && !( ( CurrentQuestion.Type == Slide.SlideType.AudienceResponse ) && ( eor is ActionCorrectAnswer || eor is ActionShowScores ) )
                                        && !(!_isVoting && eor is ActionShowChart)
                                        && !((!_isVoting || CurrentQuestion.Type == Slide.SlideType.AudienceResponse) && eor is ActionShowCorrectIncorrectCount)
                                        && !(!_isVoting && ((eor is ActionCorrectAnswer) && _lastCheckResult == CheckAnswerResult.answerCorrect)))
                                        break;
                                }
                                NormalLight();
                                // Shows the correct/incorrect/unanswered counts, adding dropped
                                // teams: a dropped team with an empty vote counts as unanswered,
                                // any other as incorrect. Counts of 8, 3 and 1 plus dropped teams
                                // voting "B" and "" give 8, 4 and 2. Returning keeps the slide, so
                                // the next Advance moves on to the following action.
                                if (eor is ActionShowCorrectIncorrectCount && _isVoting && CurrentQuestion.Type != Slide.SlideType.AudienceResponse)
                                {
                                    int correct = 0;
                                    int incorrect = 0;
                                    int notSpecified = 0;
                                    TeamTracker.Instance.GetVoteStats(CurrentQuestion.CorrectAnswer, ref correct,
                                                                      ref incorrect, ref notSpecified);
                                    if (_droppedTeams != null)
                                    {
                                        foreach (Team team in _droppedTeams)
                                        {
                                            if (team.LastVote == "")
                                                notSpecified++;
                                            else
                                                incorrect++;
                                        }
                                    }
                                    _infoPanel.ShowVoteStats(correct, incorrect, notSpecified);
                                    return;
                                }
                                else if(eor is ActionShowChart && _isVoting)
                                {
                                    // Group charts replace the response chart when demographics
                                    // exist.
                                    if (_teamTracker.HasDemographics)
                                    {
                                        ShowGroupChart();
                                    }
                                    else
                                    {
                                        ShowResponseChart();
                                    }
                                    return;
                                }
                                else if(eor is ActionShowScores)
                                {
                                    ShowScore();
                                    return;
                                }
                                else if(eor is ActionCorrectAnswer )
                                {
                                    // play some timer sound and show answer
                                    SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundTimerStart);
                                    RenderSlideWithCorrectAnswer();
                                    return;
                                }
                                else if (eor is ActionNextQuestion)
                                {
                                    // next question
                                    DisengageShader();
                                    _currrentEOR.Reset(); // restart iteration of actions
                                    ChangeState(GameState.gsUnknown);
                                }
                            }
                            break;
                    }
            }

            if (_droppedTeams != null)
            {
                _droppedTeams.Clear();
            }
            if (iQSettings.Settings.FastestFingerMulti)
            {
                _buzzerTimeList.Clear();
            }

            // Evaluate next question is the last

            {

                var sCol = QuizForm.SlideStore;

                // The quiz ends after the last live slide, unless an explicit target slide was
                // given.
                bool endOfQuiz = QuizForm.CurrentSlide + 1 == sCol.LiveCount;

                if (nSlide != -1) endOfQuiz = false;

                // A Fun question also ends the quiz when only one non-excluded team remains, or,
                // in coordinated grouped mode, when only one demographic group remains.
                if (CurrentQuestion.Type == Slide.SlideType.Fun && !CommandLineOptions.SingleUser &&
                    TeamTracker.Instance.NonExcludedTeams == 1)
                {
                    endOfQuiz = true;
                }

                if (CurrentQuestion.Type == Slide.SlideType.Fun && !CommandLineOptions.SingleUser)
                {
                    if (_teamTracker.HasDemographics && iQSettings.Settings.GroupedKeypadsFastestFingerMode == iQSettings.Settings.GroupedKeypadsFastestFingerModeType.CoordinatedAnswers)
                    {
                        if (_teamTracker.DemographicGroups.Length == 1)
                        {
                            endOfQuiz = true;
                        }
                    }
                    else if (TeamTracker.Instance.NonExcludedTeams == 1)
                    {
                        endOfQuiz = true;
                    }
                }

                // End of quiz: teams are reset and re-enabled, and every visible object is added
                // to the light's ambient set so it fades too. The light goes to black over 750 ms,
                // and its TransitionDone sets _screenDone. No next slide is shown.
                if (endOfQuiz)
                {
                    //reset teams.
                    _teamTracker.Reset(QuizForm.CurrentSlide, CurrentQuestion);
                    _teamTracker.ResetDisabled();
                    _directionalLightController.TransitionDone += _directionalLightController_TransitionDone;
                    _directionalLightController.AddAmbient(_slide1);
                    if (_backGround != null)
                    {
                        _directionalLightController.AddAmbient(_backGround);
                    }
                    if (_backgroundVideoMesh != null)
                    {
                        _backgroundVideoMesh.RenderStates.Lighted = true;
                        _directionalLightController.AddAmbient(_backgroundVideoMesh);
                    }

                    if (_movieScreen != null)
                    {
                        if (_movieScreen.Mesh != null)
                        {
                            _movieScreen.Mesh.RenderStates.Lighted = true;
                            _directionalLightController.AddAmbient(_movieScreen.Mesh);
                        }
                    }

                    _directionalLightController.AddAmbient(_correct);
                    _directionalLightController.AddAmbient(_incorrect);
                    _infoPanel.Hide();
                    DimLight(Color.Black, 750);
                    HideMsgBoard();
                    return;
                }
                }
            

                {
                    // Normal advance: draw the next slide, animate the old one away, restore the
                    // light and hide the score board.
                    HideMsgBoard();
                    NextSlide(nSlide);
                    Transition();
                    NormalLight();
                    HideScore();
                }
        }

        private void _directionalLightController_TransitionDone()
        {
            _screenDone = true;
        }

        /// <summary>
        /// Loops the square over 0.8 s from (0,1,1) through (0,0,-1.5) at 0.4 s to (0,0,-2). Both
        /// squares are first set back to size 1.
        /// </summary>
        private void AnimateJudgement(BrumeSquareTextured _square, CheckAnswerResult result)
        {
            try
            {
                _engine.InitObject(_square);
                if (result == CheckAnswerResult.answerInCorrect)
                {
                    _incorrect.Size = 1;
                }
                if (result == CheckAnswerResult.answerCorrect)
                {
                    _correct.Size = 1;
                }
                BrumeAnimation anim = new BrumeAnimation();
                anim.Name = _square.Name;
                anim.TotalTime = 0.8f;
                anim.AnimatedElements = new[]
                                            {
                                                new BrumeAnimatedElement
                                                    {
                                                        Name = _square.Name,
                                                        TranslationKeys = new BrumeTranslationKey[]
                                                                              {
                                                                                  new BrumeTranslationKey
                                                                                      {Time = 0, Translation = new BrumeVector(0.0f, 1.0f, 1.0f)},
                                                                                  new BrumeTranslationKey
                                                                                      {Time = anim.TotalTime/2, Translation = new BrumeVector(0.0f, 0.0f, -1.5f)},
                                                                                  new BrumeTranslationKey
                                                                                      {Time = anim.TotalTime, Translation = new BrumeVector(0.0f, 0.0f, -2.0f)}
                                                                              }
                                                    }
                                            };
                _square.Animation = anim;
                _square.AnimationStates.PlayMode = BrumeAnimationParams.Loop;
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Routes a finished sequence to its continuation by the state passed to Execute. The
        /// finally block hides the judgement squares after every run, including runs with null user
        /// data and failed continuations.
        /// </summary>
        private void _taskSeq_TasksDone(object userData)
        {
            try
            {
                if (userData != null)
                {
                    switch ((SeqencerContinueState) userData)
                    {
                        case SeqencerContinueState.sqsContinueAfterCorrectAnswer:
                            ContinueAfterCorrectAnswer();
                            break;
                        case SeqencerContinueState.sqsContinueAfterWrongAnswer:
                            ContinueAfterWrongAnswer();
                            break;
                        case SeqencerContinueState.sqsEndOfRoundActionCompletedWithMultipleLosers:
                            ChangeState(GameState.gsSelectingLoser);
                            break;
                        case SeqencerContinueState.sqsEndOfRoundActionFreeSelect:
                            // FreeSelect resumes selection: the board is updated with 0 ms, the
                            // remembered index is pulled back if a panel was removed (6 panels and
                            // index 6 gives 5), and that panel blinks red.
                            _scoreBoard.MoveScene(0);
                            if (_newPanelSelection >= _scoreBoard.Count)
                            {
                                _newPanelSelection--;
                            }
                            ScorePanel p = _scoreBoard[_newPanelSelection];
                            p.BlinkColor = Color.Red;
                            p.StartBlink();
                            ChangeState(GameState.gsSelectingLoser);
                            break;
                        case SeqencerContinueState.sqsEndOfRoundActionCompleted:
                            ChangeState(GameState.gsIdle);
                            break;
                        // The state is forced to gsIdle so Advance passes its state guard.
                        case SeqencerContinueState.sqsAdvance:
                            ChangeState(GameState.gsIdle);
                            Advance();
                            break;
                        case SeqencerContinueState.sqsVotingTaskCompleted:
                            VotingCompleted();
                            break;
                        case SeqencerContinueState.sqsContinueAfterDelayBeforeAnswer:
                            ContinueAfterDelayBeforeAnswer();
                            break;
                        case SeqencerContinueState.sqsContinueAfterWrongAnswerTimeoutQuestion:
                            ContinueAfterWrongAnswerTimeoutQuestion();
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                HideCorrectIncorrectIndicators();
            }
        }

        /// <summary>
        /// Logs the current slide index, then the full exception text.
        /// </summary>
        private void LogException(Exception ex)
        {
            BrumeLog.error(this, string.Format("Error on slide {0}:", QuizForm.CurrentSlide));
            BrumeLog.error(this, ex.ToString());
        }

        /// <summary>
        /// Shared end of voting: dim, go idle, optionally auto-advance, and show the quizmaster
        /// menu after 5 s unless end-of-question actions are overridden.
        /// </summary>
        private void VotingCompleted()
        {
            DimLight();
            ChangeState(GameState.gsIdle);
            if (iQSettings.Settings.AutoAdvance)
            {
                ScheduleAdvance(iQSettings.Settings.AutoAdvanceDelay * 1000);
            }
            if(iQSettings.Settings.ShowQuizMasterHelp && !iQSettings.Settings.OverrideEndofQuestionActions) //new: no helper panel on EOR overrides
            {
                _scheduler.Schedule((int)TaskId.taskMenu, _timeToDimAfterCorrectAnswer, ShowMenuCallback);
            }
        }

        /// <summary>
        /// Moves both judgement squares to Z 1.2; they stay allocated for the next judgement.
        /// </summary>
        private void HideCorrectIncorrectIndicators()
        {
            _correct.Pos.Z = 1.2f;
            _incorrect.Pos.Z = 1.2f;
        }

        /// <summary>
        /// Empty task body, queued only to add a delay to the sequence.
        /// </summary>
        public void Nop(object userData)
        {
        }

        /// <summary>
        /// After a correct answer, single-user mode moves on after 1500 ms. Otherwise the light
        /// dims over 5 s, the state becomes idle, and auto-advance or the menu may be scheduled.
        /// Background music fades back in either way.
        /// </summary>
        private void ContinueAfterCorrectAnswer()
        {
            if (CommandLineOptions.SingleUser)
            {
                ScheduleAdvance(_delayForNextQuestion);
            }
            else
            {
                DimLight(_dimmedColor, _timeToDimAfterCorrectAnswer);
                ChangeState(GameState.gsIdle);
                if (iQSettings.Settings.AutoAdvance)
                {
                    ScheduleAdvance(iQSettings.Settings.AutoAdvanceDelay * 1000);
                }
                if(iQSettings.Settings.ShowQuizMasterHelp && !iQSettings.Settings.OverrideEndofQuestionActions) //new: no helper panel on EOR overrides
                {
                    _scheduler.Schedule((int)TaskId.taskMenu, _timeToDimAfterCorrectAnswer, ShowMenuCallback);
                }
            }
            StartBackgroundMusic();
        }

        /// <summary>
        /// After a wrong answer in multi-user mode, the question resumes: media and picture effects
        /// continue, enabled teams get their lights back, auto-lockout hardware continues the
        /// question, and the info panel continues. The message board hides and the slide returns.
        /// The stopwatch is reset for new buzz times. The state is not changed here, so buzzes are
        /// accepted again only once something such as the info panel's StartTimer event sets
        /// gsCountDown.
        /// </summary>
        private void ContinueAfterWrongAnswer()
        {
            if (CommandLineOptions.SingleUser)
            {
                ScheduleAdvance(_delayForNextQuestion);
            }
            else
            {
                Question q = CurrentQuestion;
                ResumeAllSlideMedia(q);
                try
                {
                    ResumeEffects(q);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                BuzzLightsOn();
                if (_buzzerHack)
                {
    
                    _buzzerHAL.ContinueQuestion();
                }
                _infoPanel.ShowAndContinue();
                HideMsgBoard();
                AnimateSlide(_slide1, new BrumeVector(0, -0.2f, 0), -0.25f);
                _stopWatchBuzzTime.Reset();
            }
        }

        /// <summary>
        /// Queues a plain delay and then continues with sqsAdvance, which sets gsIdle and calls
        /// Advance().
        /// </summary>
        private void ScheduleAdvance(float delay)
        {
            _taskSeq.Schedule(delay, Nop);
            _taskSeq.Execute(SeqencerContinueState.sqsAdvance);
        }


        /// <summary>
        /// Turns all lights off, then turns them back on. Slow devices get a single all-on call;
        /// other devices get per-team calls that light enabled teams and keep disabled ones dark.
        /// Teams without a handset (below 0) are skipped. Errors are logged.
        /// </summary>
        private void BuzzLightsOn()
        {
            try
            {
                _buzzerHAL.LigthsOff();
                BuzzerHAL.Capabilities caps = _buzzerHAL.Capabilities;
                if (caps.isSlowDevice)
                {
                    _buzzerHAL.LigthsOn(); 
                    
                }
                else
                {
                    for (int i = 0; i < _teamTracker.MaxTeams; i++)
                    {
                        Team t = _teamTracker[i];
                        if (t.Handset >= 0)
                        {
                            if (t.Disabled)
                            {
                                _buzzerHAL.LigthOff(t.Handset);
                            }
                            else
                            {
                                _buzzerHAL.LigthOn(t.Handset);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private void BuzzLightsOff()
        {
            try
            {
                _buzzerHAL.LigthsOff();
                _buzzerHAL.StopBlink();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private void BuzzLightBlink(int nTeam)
        {
            try
            {
                _buzzerHAL.BlinkOn(_teamTracker[nTeam].Handset);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Stops sound, video and speech of the question. A null question means the current one;
        /// PauseAllSlideMedia and ResumeAllSlideMedia use the same rule.
        /// </summary>
        private void StopAllSlideMedia(Question question)
        {
            if(question == null)
            {
                question = CurrentQuestion;
            }

            if (question.HasSound)
            {
                question.Sound.Stop();
            }

            if (question.HasVideo)
            {
                _movieScreen.Stop();
            }

            if (question.HasSpeech)
            {
                question.Speech.Stop();
            }
        }

        private void PauseAllSlideMedia(Question question)
        {
            if(question == null)
            {
                question = CurrentQuestion;
            }
            if (question.HasSound)
            {
                question.Sound.Pause();
            }
            if (question.HasVideo)
            {
                _movieScreen.Pause();
            }
            if (question.HasSpeech)
            {
                question.Speech.Pause();
            }
        }

        private void ResumeAllSlideMedia(Question question)
        {
            if (question == null)
            {
                question = CurrentQuestion;
            }
            if (question.HasSound)
            {
                question.Sound.ContinuePlay();
            }
            // Video is resumed only if the movie screen still has it open.
            if (question.HasVideo && _movieScreen.IsOpen)
            {
                _movieScreen.Resume();
            }
            if (question.HasSpeech)
            {
                question.Speech.Resume();
            }
        }

        /// <summary>
        /// Awards points to the buzzing team. With manual judging it only acts in gsWaitForAnswer,
        /// and it never acts in gsWaiting, so a second judgement of the same buzz is ignored.
        /// </summary>
        private void CorrectAnswer()
        {
            if (!AutoAnswerAvailable() && _gameState != GameState.gsWaitForAnswer)
            {
                return;
            }
            if (_gameState == GameState.gsWaiting)
            {
                return;
            }
            Question q = CurrentQuestion;
            PauseAllSlideMedia(q);
            StopEffectsAndUnhookTransformEvent(q);

            Team t = _teamTracker[_nBuzzTeam];
            BuzzLightsOff();
            // The winning handset is reported to the hardware after all lights are off.
            _buzzerHAL.SetWinner(t.Handset);

            SoundManager.Instance.StopAllSounds();
            StopBackgroundMusic();
            SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundCorrectAnswer);
            HideConfirmPanel();

            AnimateJudgement(_correct, CheckAnswerResult.answerInCorrect);
            // Points are the panel's current value, or the wager result for wagering teams.
            int nAddPoints = _infoPanel.ExactPoints;
            if (t.HasWager)
            {
                nAddPoints = t.CalculateWagerScore();
            }

            SequencerTasks.AddScoreTask t1 = new SequencerTasks.AddScoreTask();
            // Pending tasks are cleared before the score task is queued, so this counting is the
            // only sequence that runs.
            _taskSeq.Clear();

            int oldScore = 0;
            // Teams in a demographic group show the group total as the starting value; only the
            // team's own score is increased.
            if (t.InDemographicGroup)
            {
                oldScore = TeamTracker.Instance.DemographicGroupScore(t.DemographicGroup);
            }
            else
            {
                oldScore = t.Score;
            }

            t1.Init(_taskSeq, _msgBoard, oldScore, nAddPoints);
            _taskSeq.Execute(SeqencerContinueState.sqsContinueAfterCorrectAnswer);
            t.Score += nAddPoints;
            t.ReceivedPoints = nAddPoints;
            RenderSlideWithCorrectAnswer();
            ChangeState(GameState.gsWaiting);
            FireOnCorrectAnswer();
        }

        /// <summary>
        /// Penalizes the buzzing team and disables it, together with its whole group in coordinated
        /// mode. The guards match CorrectAnswer. If no team can still answer, or the response limit
        /// is reached (multi-user only), the question ends as a timeout; otherwise it resumes for
        /// the others.
        /// </summary>
        private void IncorrectAnswer()
        {
            if (!AutoAnswerAvailable() && _gameState != GameState.gsWaitForAnswer)
            {
                return;
            }
            if (_gameState == GameState.gsWaiting)
            {
                return;
            }
            BuzzLightsOff();

            SoundManager.Instance.StopAllSounds();
            StopBackgroundMusic();
            Team t = _teamTracker[_nBuzzTeam];
            t.Disabled = true;
            if (t.InDemographicGroup && iQSettings.Settings.GroupedKeypadsFastestFingerMode == iQSettings.Settings.GroupedKeypadsFastestFingerModeType.CoordinatedAnswers)
            {
                TeamTracker.Instance.DisableDemographicGroup(t.DemographicGroup);
            }

            HideConfirmPanel();

            AnimateJudgement(_incorrect, CheckAnswerResult.answerInCorrect);
            // For example, with 4 teams, 3 already disabled and this one now disabled, AllDisabled
            // makes the question end instead of resuming.
            bool AllTeamsDisabled = (_teamTracker.AllDisabled || MaxResponsesReached) && !CommandLineOptions.SingleUser;
            SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundWrongAnswer);
            int nAddPoints = _infoPanel.ExactPenaltyPoints;

            if (t.HasWager)
            {
                nAddPoints = t.CalculateWagerScore();
            }

            SequencerTasks.AddScoreTask t1 = new SequencerTasks.AddScoreTask();
            t1.Init(_taskSeq, _msgBoard, t.Score, -nAddPoints);

            if (AllTeamsDisabled)
            {
                if (_buzzerHack)
                {
                    _buzzerHAL.EndQuestion();
                }
                _taskSeq.Execute(SeqencerContinueState.sqsContinueAfterWrongAnswerTimeoutQuestion);
            }
            else
            {
                _taskSeq.Execute(SeqencerContinueState.sqsContinueAfterWrongAnswer);
            }

            t.Score = t.Score - nAddPoints;
            t.ReceivedPoints = -nAddPoints;

            if (!CommandLineOptions.SingleUser)
            {
                Question Q = CurrentQuestion;
                // A wrong answer on a Fun question also excludes the team from later play.
                if (Q.Type == Slide.SlideType.Fun)
                {
                    t.Excluded = true;
                }
            }

            ChangeState(GameState.gsWaiting);
            FireOnIncorrectAnswer();
            // In FastestFingerMulti the head of the timing list and its panel time are removed. If
            // more buzzes are waiting, the next one is replayed after a pause.
            if (iQSettings.Settings.FastestFingerMulti)
            {
                var idx = _teamTracker.TeamIndexFromHandset(_buzzerTimeList[0].Handset);

                _infoPanel.RemoveBuzzTime(idx);
                _buzzerTimeList.RemoveAt(0);
                if (_buzzerTimeList.Count > 0)
                {
                    _taskSeq.Schedule(cMeshDeformTime, Nop);
                    // Marked Generated so Buzz accepts it although the state is no longer
                    // gsCountDown.
                    _taskSeq.Schedule(cMeshDeformTime, BuzzNextInline, new BuzzData(_buzzerTimeList[0].Handset, _buzzerTimeList[0].ButtonState, _buzzerTimeList[0].Time, true));
                    _taskSeq.Execute(null);
                }
            }
        }

        /// <summary>
        /// Ends a question that ran out of answerers as a timeout: effects stop, the answer is
        /// shown, the timeout sound plays, and the menu or auto-advance is scheduled.
        /// </summary>
        private void ContinueAfterWrongAnswerTimeoutQuestion()
        {
            StopEffectsAndUnhookTransformEvent(CurrentQuestion);
            RenderSlideWithCorrectAnswer();
            SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundTimeOut);
            ChangeState(GameState.gsTimeOut);
            DimLight();
            if (iQSettings.Settings.AutoAdvance)
            {
                ScheduleAdvance(iQSettings.Settings.AutoAdvanceDelay*1000);
            }
            if(iQSettings.Settings.ShowQuizMasterHelp && !iQSettings.Settings.OverrideEndofQuestionActions) //new: no helper panel when EOR overrides
            {
                _scheduler.Schedule((int)TaskId.taskMenu, _timeToDimAfterCorrectAnswer, ShowMenuCallback);
            }
            StartBackgroundMusic();
            FireOnTimeout();
        }

        /// <summary>
        /// Compares the pressed letter with the question's correct answer. Open questions and
        /// manual judging return noAnswerSpecified, and so does an empty correct answer. The first
        /// set flag in A to G order is compared case-insensitively: "B" with B pressed is correct,
        /// and a press with no letter set is incorrect.
        /// </summary>
        private CheckAnswerResult CheckAnswer(ButtonStates state)
        {
            Question q = CurrentQuestion;
            if (q.IsOpen || !_isAutoJudge)
            {
                return CheckAnswerResult.noAnswerSpecified;
            }
            string sAnsw = q.CorrectAnswer;

            if (sAnsw != string.Empty)
            {
                bool bCorrect = false;
                string ca = sAnsw.ToLower();
                if (state.A)
                {
                    bCorrect = ca == "a";
                }
                else if (state.B)
                {
                    bCorrect = ca == "b";
                }
                else if (state.C)
                {
                    bCorrect = ca == "c";
                }
                else if (state.D)
                {
                    bCorrect = ca == "d";
                }
                else if (state.E)
                {
                    bCorrect = ca == "e";
                }
                else if (state.F)
                {
                    bCorrect = ca == "f";
                }
                else if (state.G)
                {
                    bCorrect = ca == "g";
                }
                if (bCorrect)
                {
                    return CheckAnswerResult.answerCorrect;
                }
                else
                {
                    return CheckAnswerResult.answerInCorrect;
                }
            }
            return CheckAnswerResult.noAnswerSpecified;
        }

        /// <summary>
        /// Lower-case text form of the pressed buttons, passed to the vote panels.
        /// </summary>
        private string AnswerFromButtonstate(ButtonStates state)
        {
            return state.AsString().ToLower();
        }

        /// <summary>
        /// True when answers can be judged without the quizmaster: auto-judge must be on and the
        /// question multiple choice. The emulator allows this even when the hardware is
        /// disconnected.
        /// </summary>
        private bool AutoAnswerAvailable()
        {
            if (!_isAutoJudge)
            {
                return false;
            }

            if (_emulator != null && _isMultipleChoice)
            {
                return true;
            }
            if (!_buzzerHAL.Connected)
            {
                return false;
            }

            return _isMultipleChoice && _isAutoJudge;
        }

        /// <summary>
        /// Handles one queued or replayed buzz on the render thread. Demographic, wager and voting
        /// questions record votes. Other questions give the buzzing team the turn: everything
        /// pauses, and the answer is auto-judged or left to the quizmaster.
        /// </summary>
        private void Buzz(BuzzData buzzData)
        {
            try
            {
                // Generated buzzes (fastest-finger replays) bypass the state check.
                if (!GameStateProcessBuzzers && !buzzData.Generated)
                {
                    return;
                }
                int nTeam = _teamTracker.TeamIndexFromHandset(buzzData.Handset);
                if (nTeam < 0)
                    return;
                Team buzzTeam = _teamTracker[nTeam];
                if (buzzTeam.Disabled)
                    return;

                Question q = CurrentQuestion; // wordt gecached schat ik, dus geen performance impact

                if (_isDemographic)
                {
                    BuzzForDemographic(buzzData, buzzTeam, q);
                    return;
                }
                if (_isWager)
                {
                    BuzzForWager(buzzData, buzzTeam, q);
                    return;
                }

                // On auto-judged multiple choice a Red press is not an answer.
                if (buzzData.ButtonState.Red && _isMultipleChoice && _isAutoJudge)
                {
                    return;
                }

                // Questions that are not multiple choice only react to the red button, as the
                // hardware layer defines it.
                if (!_isMultipleChoice && !(_buzzerHAL.IsRedButton(buzzData.ButtonState)))
                {
                    return;
                }

                if (_isVoting)
                {
                    if (ShowVoteFeedback && !_isAudienceResponse)
                    {
                        BuzzForVotingWithFeedback(buzzTeam, buzzData, buzzData.TimeMs);
                    }
                    else
                    {
                        BuzzForBlindVoting(buzzTeam, buzzData, buzzData.TimeMs);
                    }
                    return;
                }

                // From here the team has the turn: the response is counted, its time and vote
                // stored, and the stopwatch started for later buzz times.
                _responsesReceived++;
                buzzTeam.TimeAtVote = buzzData.TimeMs;
                buzzTeam.LastVote = buzzData.ButtonState.AsString();
                _stopWatchBuzzTime.Start();

                // Only the buzzing team's light blinks while media and picture effects pause.
                BuzzLightsOff();
                BuzzLightBlink(nTeam);
                PauseAllSlideMedia(q);
                PauseEffects(q);
                ChangeState(GameState.gsWaitForAnswer);
                SoundManager.Instance.StopAllSounds();
                if (!iQSettings.Settings.NoBuzzerSound)
                {
                    SoundManager.Instance.PlayTeamBuzz(buzzTeam.Name);
                }
                _nBuzzTeam = nTeam;
                _infoPanel.Stop();
                ShowMsgBoard(nTeam, buzzData.ButtonState);

                AnimateSlide(_slide1, new BrumeVector(0, 0.08f, 0.3f), 0.25f);
                if (NoInfoPanelOnBuzz)
                {
                    _infoPanel.Hide();
                }

                // Auto-judging waits 1800 ms in gsWaitingCorrectIncorrect, and a correct team gets
                // the buzz time added to TimeUsed. Manual judging shows the confirm panel after
                // 3.5 s when quizmaster help is on and overrides are off.
                _lastCheckResult = CheckAnswer(buzzData.ButtonState);
                if (AutoAnswerAvailable())
                {
                    if (_lastCheckResult == CheckAnswerResult.answerCorrect)
                    {
                        buzzTeam.TimeUsed += buzzData.TimeMs; // this team will be number 0 anyway ...
                    }
                    ChangeState(GameState.gsWaitingCorrectIncorrect);
                }
                else
                {
                    if (iQSettings.Settings.ShowQuizMasterHelp && !iQSettings.Settings.OverrideEndofQuestionActions)
                    {
                        _scheduler.Schedule((int)TaskId.taskConfirm, 3500, ShowConfirmCallback);
                    }
                    StartBackgroundMusic();
                }
                FireOnEndCountdown();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Records a wager choice. In coordinated group voting, a group that already has a vote
        /// ignores further members. A team may change its choice, but only its first choice
        /// increases the vote counter.
        /// </summary>
        private void BuzzForWager(BuzzData buzzData, Team buzzTeam, Question q)
        {
            if (iQSettings.Settings.GroupedKeypadsVotingMode == iQSettings.Settings.GroupedKeypadsVotingModeType.CoordinatedVotes && buzzTeam.InDemographicGroup && TeamTracker.Instance.GroupHasVote(buzzTeam.DemographicGroup))
            {
                return;
            }
            _buzzerHAL.LigthOff(buzzData.Handset);
            bool secondVote = buzzTeam.LastVote != string.Empty;

            buzzTeam.LastVote = buzzData.ButtonState.AsString();

            if (!secondVote)
            {
                _infoPanel.Votes += 1;
            }
        }

        /// <summary>
        /// Records a demographic answer, assigning the question's group to the team. Re-votes
        /// overwrite the choice without counting again.
        /// </summary>
        private void BuzzForDemographic(BuzzData buzzData, Team buzzTeam, Question q)
        {
            _buzzerHAL.LigthOff(buzzData.Handset);
            buzzTeam.DemographicGroup = q.DemographicGroup;
            bool secondVote = buzzTeam.LastVote != string.Empty;

            buzzTeam.LastVote = buzzData.ButtonState.AsString();

            if (!secondVote)
            {
                _infoPanel.Votes += 1;
            }
        }

        /// <summary>
        /// The factory may return no deformer, in which case the slide does not wobble.
        /// </summary>
        private void RandomDeformMesh()
        {
            _meshDeformer = MeshDeformerFactory.Create();
            if (_meshDeformer != null)
            {
                _bMeshDeformed = true;
            }
        }

        /// <summary>
        /// Records a hidden vote. Only the first vote per team counts, and disabled teams are
        /// ignored. In coordinated group mode the first member's vote disables the rest of the
        /// group. A correct vote adds its time to TimeUsed. When all votes are in or the limit is
        /// reached, judging happens at once unless KeepTimerRunning keeps the timer going.
        /// </summary>
        private bool BuzzForBlindVoting(Team team, BuzzData buzzData, long elapsedMs)
        {
            _buzzerHAL.LigthOff(buzzData.Handset);
            bool secondVote = team.LastVote != string.Empty;
            if (secondVote)
            {
                return false;
            }
            if (team.Disabled)
            {
                return false;
            }
            if (iQSettings.Settings.GroupedKeypadsVotingMode == iQSettings.Settings.GroupedKeypadsVotingModeType.CoordinatedVotes && team.InDemographicGroup)
            {
                TeamTracker.Instance.DisableDemographicGroup(team.DemographicGroup);
            }
            if (CheckAnswer(buzzData.ButtonState) == CheckAnswerResult.answerCorrect)
            {
                team.TimeUsed += elapsedMs;
            }
            _responsesReceived++;

            team.TimeAtVote = elapsedMs;
            team.LastVote = buzzData.ButtonState.AsString();
            team.PointsAtVote = _infoPanel.ExactPoints;
            team.PenaltyPointsAtVote = _infoPanel.ExactPenaltyPoints;

            if (!secondVote)
            {
                _infoPanel.Votes += 1;
                _infoPanel.AddBuzzed(team.Name);
            }
            if (TeamTracker.Instance.VotesComplete || MaxResponsesReached)
            {
                if (!iQSettings.Settings.KeepTimerRunning)
                {
                    JudgeAndEndBlindVotes(false);
                    RenderSlideWithCorrectAnswer();
                    BuzzerHack();
                }
            }
            return true;
        }

        /// <summary>
        /// Ends blind voting: stops timer, media and effects, and shows the counts unless
        /// overridden. Votes are committed for scored types (not AudienceResponse); a Fun question
        /// also collects dropped teams and applies last-man-standing. VotingCompleted then dims and
        /// goes idle.
        /// </summary>
        private void JudgeAndEndBlindVotes(bool isTimeOut)
        {
            Question q = CurrentQuestion;
            _infoPanel.Stop();
            if (!isTimeOut)
            {
                SoundManager.Instance.StopAllSounds();
            }
            PauseSlideSound();
            _movieScreen.Pause();
            StopEffectsAndUnhookTransformEvent(q);
            StartBackgroundMusic();
            
            int correct = 0;
            int incorrect = 0;
            int notSpecified = 0; 
            TeamTracker.Instance.GetVoteStats(q.CorrectAnswer, ref correct, ref incorrect, ref notSpecified);
            if(!iQSettings.Settings.OverrideEndofQuestionActions)
            {
                _infoPanel.ShowVoteStats(correct, incorrect, notSpecified);
            }
            if (q.Type != Slide.SlideType.AudienceResponse)
            {
                TeamTracker.Instance.CommitVotes(q.CorrectAnswer, q.PointsToLooseNoAnswer);
            }
            if (q.Type == Slide.SlideType.Fun)
            {
                _droppedTeams = TeamTracker.Instance.GetDroppedTeams(CurrentQuestion.CorrectAnswer);
                TeamTracker.Instance.HandleLastManStanding(q.CorrectAnswer);
            }
            VotingCompleted();
            FireOnEndCountdown();
        }

        /// <summary>
        /// Records a vote and shows its panel. A team already shown is ignored. The first visible
        /// panel moves the slide up. When the manager reports done or the limit is reached, and
        /// KeepTimerRunning is off, the question stops and the voting reveal runs.
        /// </summary>
        private bool BuzzForVotingWithFeedback(Team team, BuzzData buzzData, long elapsedMs)
        {
            if (_voteManager.Shown(team))
            {
                return false;
            }

            if (CheckAnswer(buzzData.ButtonState) == CheckAnswerResult.answerCorrect)
            {
                team.TimeUsed += elapsedMs;
            }
            _responsesReceived++;

            team.TimeAtVote = elapsedMs;
            team.LastVote = buzzData.ButtonState.AsString();
            team.PointsAtVote = _infoPanel.ExactPoints;
            team.PenaltyPointsAtVote = _infoPanel.ExactPenaltyPoints;
            _buzzerHAL.LigthOff(buzzData.Handset);


            int numVisible = _voteManager.VisibleCount;
            if (numVisible == 0)
            {
                AnimateSlideUp();
            }
            _infoPanel.Votes += 1;

            _voteManager.Show(team, AnswerFromButtonstate(buzzData.ButtonState));
            bool isDone = _voteManager.Done || MaxResponsesReached;
            if (isDone && !iQSettings.Settings.KeepTimerRunning)
            {
                _stopWatchBuzzTime.Stop();
                _infoPanel.Stop();
                _infoPanel.Hide();
                SoundManager.Instance.StopAllSounds();
                PauseSlideSound();
                _movieScreen.Pause();
                StartBackgroundMusic();
                RunVotingTasks();
                BuzzerHack();
                FireOnEndCountdown();
            }

            float elapsedTimeMs = AvgStatTimer.TimeMs();
            // Buzz sounds are throttled: after one at 0 ms, a vote at 400 ms is silent and one at
            // 1200 ms plays.
            if (_voteSoundTimer == 0 || elapsedTimeMs - _voteSoundTimer > 1000)
            {
                if (!iQSettings.Settings.NoBuzzerSound)
                {
                    SoundManager.Instance.PlayTeamBuzz(team.Name);
                    _voteSoundTimer = elapsedTimeMs;
                }
            }
            return true;
        }

        private void AnimateSlideUp()
        {
            AnimateSlide(_slide1, new BrumeVector(0, 0.3f, 0.6f), 0.25f);
        }

        /// <summary>
        /// Reveals feedback votes. The state goes to gsWaiting and the answer is drawn.
        /// AudienceResponse uses its own task; others get VotingTask. Both continue to
        /// VotingCompleted.
        /// </summary>
        private void RunVotingTasks()
        {
            ChangeState(GameState.gsWaiting);
            // Measured before the tasks start: with no panel visible (for example after a timeout
            // without votes), the slide is moved up here and the task is told it does not need to.
            bool animate = (_voteManager.VisibleCount == 0);

            RenderSlideWithCorrectAnswer();
            Question q = CurrentQuestion;

            if (q.Type == Slide.SlideType.AudienceResponse)
            {
                SequencerTasks.VotingTaskAudienceResponse task = new SequencerTasks.VotingTaskAudienceResponse();
                task.Init(_taskSeq, _voteManager, CurrentQuestion.CorrectAnswer);
                _taskSeq.Execute(SeqencerContinueState.sqsVotingTaskCompleted);
            }
            else
            {
                SequencerTasks.VotingTask task = new SequencerTasks.VotingTask();
                task.Init(_taskSeq, _voteManager, CurrentQuestion.CorrectAnswer, !animate);
                _taskSeq.Execute(SeqencerContinueState.sqsVotingTaskCompleted);

            }

            if(q.Type == Slide.SlideType.Fun)
            {
                _droppedTeams = TeamTracker.Instance.GetDroppedTeams(CurrentQuestion.CorrectAnswer);
                TeamTracker.Instance.HandleLastManStanding(q.CorrectAnswer);
            }

            if (animate)
            {
                AnimateSlideUp();
            }
            StopEffectsAndUnhookTransformEvent(CurrentQuestion);
        }

        /// <summary>
        /// Draws the slide with or without the correct answer marked. With overrides that include a
        /// reveal action, the answer shows only when the current action is ActionCorrectAnswer or
        /// the reveal flag is set. Demographic, AudienceResponse and Wager slides never show it.
        /// Hidden answers stay hidden.
        /// </summary>
        private void RenderSlideWithCorrectAnswer()
        {
            bool showCorrect = iQSettings.Settings.ShowCorrectAnswer;
            if(iQSettings.Settings.OverrideEndofQuestionActions && iQSettings.Settings.EndOfQuestionHasShowAnswer)
            {
                showCorrect = false;
                if(_currrentEOR.Current != null && _currrentEOR.Current is ActionCorrectAnswer || _EOQrevealAnswer)
                {
                    showCorrect = true;
                }

            }
            switch (CurrentQuestion.Type)
            {
                case Slide.SlideType.Demographic:
                case Slide.SlideType.AudienceResponse:
                case Slide.SlideType.Wager:
                    showCorrect = false;
                    break;
            }
            if (_hiddenAnswers.Count > 0)
            {
                RenderSlideExcluding(showCorrect, _hiddenAnswers);
            }
            else
            {
                RenderSlide(showCorrect);
            }
        }

        /// <summary>
        /// -1 paints all answers.
        /// </summary>
        private void RenderSlide(bool showcorrect)
        {
            RenderSlide(showcorrect, -1);
        }

        /// <summary>
        /// Releases the texture in finally as well, so a drawing error does not leave it locked.
        /// </summary>
        private void RenderSlideExcluding(bool showcorrect, List<int> answersToHide)
        {
            try
            {
                using (var g = _tx1.GetGraphics())
                {
                    QuizForm.SlideStore.drawSlideExcluding(g, CurrentQuestion, true, showcorrect, answersToHide);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                _tx1.ReleaseGraphics();
            }
        }

        /// <summary>
        /// answersToPaint is -1 for all answers. NextSlide passes 0 when answers are revealed
        /// later, and TaskShowAnswer passes 1 upward as answers appear.
        /// </summary>
        private void RenderSlide(bool showcorrect, int answersToPaint)
        {
            try
            {
                using (var g = _tx1.GetGraphics())
                {
                    QuizForm.SlideStore.drawSlide(g, CurrentQuestion, true, showcorrect, answersToPaint);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                _tx1.ReleaseGraphics();
            }
        }

        /// <summary>
        /// Animates the slide to a new position with a short tilt and overshoot; full-screen slides
        /// are not moved. Over 0.3 s it tilts 15° about X at 0.15 s and back. It moves to the
        /// target plus spill on Z at 0.2 s, then to the target. A buzz with (0,0.08,0.3) and spill
        /// 0.25 passes Z 0.55 before settling at 0.3. The sine wobble runs alongside.
        /// </summary>
        private void AnimateSlide(BrumeSquareTextured slide, BrumeVector translation, float spill)
        {
            if (FullScreenSlide)
            {
                return;
            }

            try
            {
                _meshDeformer = new SineZDeformer();
                _bMeshDeformed = true;

                BrumeAnimation anim = new BrumeAnimation();
                anim.Name = Guid.NewGuid().ToString();
                anim.TotalTime = 0.3f;
                anim.AnimatedElements = new[]
                                            {
                                                new BrumeAnimatedElement
                                                    {
                                                        Name = slide.Name,
                                                        RotationKeys = new BrumeRotationKey[]
                                                                           {
                                                                               new BrumeRotationKey
                                                                                   {
                                                                                       Time = 0,
                                                                                       Rotation = BrumeQuaternion.Identity
                                                                                   },
                                                                               new BrumeRotationKey
                                                                                   {
                                                                                       Time = anim.TotalTime/2,
                                                                                       Rotation =
                                                                                           BrumeQuaternion.
                                                                                           RotationAxis(
                                                                                           new BrumeVector(1.0f, 0.0f,
                                                                                                           0.0f),
                                                                                           (float) (15*System.Math.PI)/
                                                                                           180)
                                                                                   },
                                                                               new BrumeRotationKey
                                                                                   {
                                                                                       Time = anim.TotalTime,
                                                                                       Rotation =
                                                                                           BrumeQuaternion.
                                                                                           RotationAxis(
                                                                                           new BrumeVector(1.0f, 0.0f,
                                                                                                           0.0f), 0f)
                                                                                   }
                                                                           },
                                                        TranslationKeys = new BrumeTranslationKey[]
                                                                              {
                                                                                  new BrumeTranslationKey
                                                                                      {
                                                                                          Time = 0,
                                                                                          Translation = _slide1.Pos
                                                                                      },
                                                                                  new BrumeTranslationKey
                                                                                      {
                                                                                          Time = anim.TotalTime - 0.100f,
                                                                                          Translation =
                                                                                              new BrumeVector(
                                                                                              translation.X,
                                                                                              translation.Y,
                                                                                              translation.Z + spill)
                                                                                      },
                                                                                  new BrumeTranslationKey
                                                                                      {
                                                                                          Time = anim.TotalTime,
                                                                                          Translation = translation
                                                                                      }
                                                                              }
                                                    }
                                            };
                slide.Animation = anim;
                slide.AnimationStates.PlayMode = BrumeAnimationParams.Loop;
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        #endregion Screenmethods

        #region Overrides

        public override void AfterRendering()
        {
            base.AfterRendering();
        }

        public override void RenderScene()
        {
            base.RenderScene();
        }

        /// <summary>
        /// True only after the end-of-quiz fade completes.
        /// </summary>
        public override bool Done()
        {
            return _screenDone;
        }

        private bool IsLastSlide()
        {
            return QuizForm.CurrentSlide == QuizForm.SlideStore.Count - 1;
        }

        /// <summary>
        /// Switches to slide nSlide (or the next one for -1). It resets per-question state, keeps
        /// the old image in _tx2, draws the new slide, sets per-question flags, replaces the vote
        /// manager, and prepares the hardware keys. If an exception occurs while _tx1 is locked,
        /// the texture is released in the catch.
        /// </summary>
        private void NextSlide(int nSlide)
        {
            StopBackgroundMusic();
            SoundManager.Instance.StopAllSounds();
            _movieScreen.Stop();
            _movieScreen.CloseVideo();
            HideCorrectIncorrectIndicators();
            _infoPanel.Hide();

            // Disabled flags clear for every new slide, and team data for the slide being left is
            // reset.
            _teamTracker.ResetDisabled();
            if (QuizForm.CurrentSlide >= 0)
            {
                _teamTracker.Reset(QuizForm.CurrentSlide, CurrentQuestion);
                StopEffectsAndUnhookTransformEvent(CurrentQuestion);
            }
            _totalTime = 0;
            _speechSpeaking = false;
            _soundPlaying = false;
            _videoPlaying = false;
            _mediaSyncing = false;
            _stopWatchBuzzTime.Reset();
            _responsesReceived = 0;
            _hiddenAnswers.Clear();
            _pendingEndQuestion = false;
            _pendingEndQuestionTime = 0;
            _nBuzzTeam = -1;


            var sCol = QuizForm.SlideStore;
            // Sequential advance past the last slide stops here, after the cleanup but without
            // changing slides.
            if (nSlide == -1 && QuizForm.CurrentSlide == sCol.Count - 1 )
            {
                return;
            }

            if (QuizForm.CurrentSlide >= 0)
            {
                try
                {
                    // The old slide is drawn without the answer into _tx2 for the transition, then
                    // its blobs are unloaded.
                    using (Graphics g = _tx2.GetGraphics())
                    {
                        sCol.drawSlide(g, CurrentQuestion, true, false, -1);
                        _tx2.ReleaseGraphics();
                        try
                        {
                            CurrentQuestion.UnloadBlobs();
                        }
                        catch (Exception e)
                        {
                            LogException(e);
                        }
                    }
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }

            Question prevSlide = null;
            if (QuizForm.CurrentSlide >= 0)
            {
                
                prevSlide = CurrentQuestion;
            }

            if (nSlide == -1)
            {
                ++QuizForm.CurrentSlide;
            }
            else
            {
                QuizForm.CurrentSlide = nSlide;
            }

            Question newSlide = CurrentQuestion;
            if (OnQuestionChanged != null)
            {
                OnQuestionChanged(prevSlide, newSlide);
            }

            // With snapshots on, each slide change is saved immediately.
            if (CommandLineOptions.UseSnapshot)
            {
                SnapShot.Instance.CurrentSlide = QuizForm.CurrentSlide;
                SnapShot.Instance.Save(Path.GetFileName(QuizForm.Instance.StudioFile));
            }

            bool textureLocked = false;
            try
            {
                ResetSlidePositions();
                using (Graphics g = _tx1.GetGraphics())
                {
                    textureLocked = true;

                    if (newSlide.HasSound)
                    {
                        _soundPreRoll = newSlide.Sound.PreRoll*1000f;
                    }
                    if (newSlide.HasVideo)
                    {
                        _videoPreRoll = newSlide.Video.PreRoll*1000f;
                    }
                    if (newSlide.HasSpeech)
                    {
                        _speechPreRoll = newSlide.Speech.PreRoll*1000f;
                    }
                    // Picture effects start with their timer only on separate-timer slides without
                    // a delay. Otherwise they start paused until ContinueAfterDelayBeforeAnswer
                    // restarts them with the timer.
                    StartEffectsAndHookTransformEvent(newSlide, !newSlide.HasDelayBeforeAnswer && newSlide.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsAsSeperateTimer);
                    // Answers revealed on timer start or one by one are not painted yet (0); all
                    // other modes paint every answer (-1).
                    bool showAnswers = newSlide.ShowAnswersAction != Question.ShowAnswersActionEnum.ShowWhenTimerStarts &&
                                      newSlide.ShowAnswersAction != Question.ShowAnswersActionEnum.ShowAnswersOneByOne;
                    int nPaint = 0;
                    if (showAnswers)
                    {
                        nPaint = -1;
                    }
                    sCol.drawSlide(g, newSlide, true, false, nPaint);
                    _tx1.ReleaseGraphics();
                    textureLocked = false;
                    // Each slide gets its own vote manager; the previous one is removed and
                    // disposed.
                    if (_voteManager != null)
                    {
                        RemoveScreenComponent(_voteManager);
                        _voteManager.Dispose();
                        _voteManager = null;
                    }
                    _wasMultipleChoice = _isMultipleChoice;
                    _wasVoting = _isVoting;
                    _isVoting = newSlide.Voting;
                    _isMultipleChoice = !newSlide.IsOpen;
                    _isDemographic = newSlide.Type == Slide.SlideType.Demographic;
                    _isWager = newSlide.Type == Slide.SlideType.Wager;
                    _isAudienceResponse = newSlide.Type == Slide.SlideType.AudienceResponse;
                    _isAutoJudge = newSlide.IsAutoJudge;
                    _hasSound = newSlide.HasSound;
                    _hasVideo = newSlide.HasVideo;
                    _hasSpeech = newSlide.HasSpeech;
                    // A media slide with a delay and sync enabled holds its media until the delay
                    // ends.
                    if (newSlide.HasMedia && newSlide.HasDelayBeforeAnswer && newSlide.SyncMedia)
                    {
                        _mediaSyncing = true;
                    }
                    BuzzerHAL.Capabilities caps = _buzzerHAL.Capabilities;
                    if (caps.HasRedButton && !caps.HasMultiButton && !CommandLineOptions.AutoRun) // single buzzer
                    {
                        _isAutoJudge = false;
                    }

                    // End-of-round slides export intermediate results and advance the round
                    // number.
                    if (newSlide.Type == Slide.SlideType.EndOfRound)
                    {
                        SaveIntermediateAnalyzerOutput();
                        _currentRound++;
                    }

                    if (_isVoting && ShowVoteFeedback && !_isWager)
                    {
                        _voteManager = new VotingManager(newSlide.PointsToLooseNoAnswer);
                        AddScreenComponent(_voteManager);
                        _bHideVotePanelsOnNextAdvance = true;
                    }

                    if (_emulator != null)
                    {
                        _emulator.IsMultipleChoice = _isMultipleChoice || _isWager || _isDemographic;
                        _emulator.IsAutoJudge = _isAutoJudge;
                        _emulator.CurrentQuestion = newSlide;
                    }

                    try
                    {
                        _buzzerHAL.UnlockAllKeys();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }

                    // Keys beyond the answer count are locked after all are unlocked: 3 answers
                    // lock keys "4", "5" and "6"; 2 answers also lock "3". Counts of 6 or more
                    // lock nothing.
                    if (_isMultipleChoice)
                    {
                        int nAnswers = newSlide.AnswerCount;
                        if (nAnswers == 2)
                        {
                            _buzzerHAL.LockKey("3");
                            _buzzerHAL.LockKey("4");
                            _buzzerHAL.LockKey("5");
                            _buzzerHAL.LockKey("6");
                        }
                        else if (nAnswers == 3)
                        {
                            _buzzerHAL.LockKey("4");
                            _buzzerHAL.LockKey("5");
                            _buzzerHAL.LockKey("6");
                        }
                        else if (nAnswers == 4)
                        {
                            _buzzerHAL.LockKey("5");
                            _buzzerHAL.LockKey("6");
                        }
                        else if (nAnswers == 5)
                        {
                            _buzzerHAL.LockKey("6");
                        }
                    }

                    // On auto-lockout hardware, slides that do not start their countdown right
                    // away end the hardware question now.
                    if (_buzzerHack)
                    {
                        if (newSlide.Type == Slide.SlideType.Video || newSlide.HasDelayBeforeAnswer ||
                            newSlide.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsOnClick)
                        {
                            _buzzerHAL.EndQuestion();  // End current question
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (textureLocked)
                {
                    _tx1.ReleaseGraphics();
                }
                LogException(e);
            }
        }

        /// <summary>
        /// Opens the question on auto-lockout hardware only. A still-pending end is sent first,
        /// followed by a 100 ms pause. The third argument is true for auto-judged multiple choice,
        /// wager and demographic slides, the fourth for voting slides.
        /// </summary>
        private void BeginQuestion()
        {
            if (_buzzerHack)
            {
                if (_pendingEndQuestion)
                {
                    _buzzerHAL.EndQuestion(); // End current questions, wheter he was or not :-)
                    Thread.Sleep(100);

                }

                _buzzerHAL.BeginQuestion(QuizForm.CurrentSlide, false, (_isMultipleChoice && _isAutoJudge) || _isWager || _isDemographic, _isVoting);
            }
        }

        /// <summary>
        /// Pro editions with the skin option write results at each round end, asynchronously. The
        /// file goes to the score directory under the quiz name followed by a 14-digit timestamp
        /// and ".xml". Errors are logged.
        /// </summary>
        private void SaveIntermediateAnalyzerOutput()
        {
            if (!_engine.IsPro || !SkinManager.Instance.QuizScreenSkin.SaveScoresOnEndOfRound)
            {
                return;
            }
            try
            {
                string sDir = iQSettings.Settings.ScoreFileDir;
                string stamp = DateTime.Now.ToString("ddMMyyyyHHmmss");
                string fileName = string.Format(@"{0}\{1}{2}.xml", sDir, Path.GetFileNameWithoutExtension(_engine.IQFile),
                                                stamp);
                AnalyzerExporter.ExportAsync(fileName);
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// The handler is removed before it is added, so calling this twice for the same question
        /// (NextSlide, then ContinueAfterDelayBeforeAnswer) leaves one subscription.
        /// </summary>
        private void StartEffectsAndHookTransformEvent(Question q, bool startTimer)
        {
            foreach (SlideItem currentItem in q.Items)
            {
                Picture picture = currentItem as Picture;
                if (picture != null)
                {
                    if (startTimer)
                    {
                        picture.StartTransformAndStartTimer();
                    }
                    else
                    {
                        picture.StartTransformAndPauseTimer();
                    }

                    picture.TransformStepEvent -= Question_TransformStepEvent;
                    picture.TransformStepEvent += Question_TransformStepEvent;
                }
            }
        }

        private void PauseEffects(Question q)
        {
            foreach (SlideItem currentItem in q.Items)
            {
                Picture picture = currentItem as Picture;
                if (picture != null)
                {
                    picture.PauseTransform();
                }
            }
        }

        private void ResumeEffects(Question q)
        {
            foreach (SlideItem currentItem in q.Items)
            {
                Picture picture = currentItem as Picture;
                if (picture != null)
                {
                    picture.ResumeTransform();
                }
            }
        }

        /// <summary>
        /// Stops transforms and removes the handler, so later transform steps no longer invalidate
        /// the texture.
        /// </summary>
        private void StopEffectsAndUnhookTransformEvent(Question currentQuestion)
        {
            foreach (SlideItem currentItem in currentQuestion.Items)
            {
                Picture picture = currentItem as Picture;
                if (picture != null)
                {
                    picture.StopTransform();
                    picture.TransformStepEvent -= Question_TransformStepEvent;
                }
            }
        }

        /// <summary>
        /// Recomputes sizes and resets both slide meshes. Video and EndOfRound slides use banner
        /// sizes at Y 0; other slides use question sizes at Y -0.2 (0 when full screen). _slide2
        /// sits at Z 0.01 against _slide1 at 0. The background is forced hidden for full-screen
        /// slides and visible otherwise.
        /// </summary>
        private void ResetSlidePositions()
        {
            CalculateSlideSize();
            if (CurrentQuestion.Type == Slide.SlideType.Video ||
                CurrentQuestion.Type == Slide.SlideType.EndOfRound)
            {
                _slide1.XSize = cBannerXSize;
                _slide1.YSize = cBannerXSize*cBannerYFactor;
                _slide1.Pos.Z = 0;
                _slide1.Pos.X = 0;
                _slide1.Pos.Y = 0;
                if (_movieScreen.Created)
                {
                    _movieScreen.XPos = 30;
                }
                _slide2.XSize = cBannerXSize;
                _slide2.YSize = cBannerXSize*cBannerYFactor;
                _slide2.Pos.Z = 0.01f;
                _slide2.Pos.X = 0;
                _slide2.Pos.Y = 0;
            }
            else
            {
                _slide1.XSize = cQuestionXSize;
                _slide1.YSize = _slide1.XSize*cQuestionYFactor;
                _slide1.Pos.Z = 0;
                _slide1.Pos.X = 0;
                if (FullScreenSlide)
                {
                    _slide1.Pos.Y = 0;
                }
                else
                {
                    _slide1.Pos.Y = -0.2f;
                }
                if (_movieScreen.Created)
                {
                    _movieScreen.XPos = 30;
                }
                _slide2.XSize = cQuestionXSize;
                _slide2.YSize = _slide2.XSize*cQuestionYFactor;
                _slide2.Pos.Z = 0.01f;
                _slide2.Pos.X = 0;
                if (FullScreenSlide)
                {
                    _slide2.Pos.Y = 0;
                }
                else
                {
                    _slide2.Pos.Y = -0.2f;
                }
            }
            if (FullScreenSlide)
            {
                if (_backGround != null)
                {
                    _backGround.ForcedVisibility = true;
                    _backGround.ForcedVisibilityState = false;
                }
            }
            else
            {
                if (_backGround != null)
                {
                    _backGround.ForcedVisibility = true;
                    _backGround.ForcedVisibilityState = true;
                }
            }
        }

        /// <summary>
        /// Called on each transform step; it only flags the texture, and MoveScene redraws it.
        /// </summary>
        public void Question_TransformStepEvent()
        {
            lock (this)
            {
                _invalidate = true;
            }
        }

        /// <summary>
        /// Swaps the Z order set by ResetSlidePositions and plays the skin's transition on the old
        /// slide. Its AnimationEnd calls OnTransitionEndHandler.
        /// </summary>
        private void Transition()
        {
            _slide2.Pos.Z = 0;
            _slide1.Pos.Z = 0.01f;

            _slide2.Animation = TransitionFactory.CreateFromString(_slide2, SkinManager.Instance.QuizScreenSkin.Transition);
            _slide2.AnimationStates.PlayMode = BrumeAnimationParams.Loop;
        }

        /// <summary>
        /// Clears the finished transition. Slides without media start their countdown now; media
        /// slides start it from the preroll handlers.
        /// </summary>
        private void OnTransitionEndHandler(BrumeObject obj)
        {
            _slide2.Animation = null;
            if (!CurrentQuestion.HasMedia)
            {
                StartCountDown();
            }
        }

        /// <summary>
        /// Starts whatever the slide type needs: Video slides go idle, EndOfRound slides run their
        /// elimination or score display, demographic and wager slides collect votes, and other
        /// slides start or await their timer.
        /// </summary>
        private void StartCountDown()
        {
            Question q = CurrentQuestion;
            _lastCheckResult = CheckAnswerResult.noAnswerSpecified;

            if (q.Type == Slide.SlideType.Video)
            {
                ChangeState(GameState.gsIdle);
                return;
            }
            else if (q.Type == Slide.SlideType.EndOfRound)
            {
                bool hideExcluded = SkinManager.Instance.ScoreScreenSkin.HideExcluded;
                bool showExcluded = !hideExcluded;
                // Disabling a percentage of players goes idle and opens total scores on the next
                // frame.
                if (q.EndOfRoundAction == Slide.EndOfRoundActionEnum.DisablePercentagePlayers)
                {
                    DisablePercentageOfPlayers(q);
                    ChangeState(GameState.gsIdle);
                    _bPendingShowTotalScore = true;
                    return;
                }
                else if (hideExcluded && _teamTracker.Sorted.Length < 21 ||
                    (showExcluded && _teamTracker.SortedIncludingExcluded.Length < 21))
                {
                    if (q.EndOfRoundAction == Slide.EndOfRoundActionEnum.NoActionsRequested)
                    {
                        ChangeState(GameState.gsIdle);
                        return;
                    }
                    else if (q.EndOfRoundAction == Slide.EndOfRoundActionEnum.ShowTotalScore)
                    {
                        ChangeState(GameState.gsIdle);
                        ShowScore();
                        return;
                    }
                    else
                    {
                        _dismissedTeamsOnEOR.Clear();
                        _endOfRoundAction = q.EndOfRoundAction;
                        // FreeSelect boards get the next button.
                        CreateScoreBoard(_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect);
                        if (_continueButtonEOR == null)
                        {
                            // Buttons are created once and reused: continue 110 px left of centre,
                            // reset 25 px right of centre, both 100 px above the bottom. They stay
                            // hidden until the board finishes showing.
                            _continueButtonEOR = new Button("start", "starthover", _engine.BrumeWidth/2 - 110,
                                                            _engine.BrumeHeight - 100);
                            _continueButtonEOR.Click += _continueButtonEOR_Click;
                        }
                        _continueButtonEOR.Hide();
                        if (_resetButtonEOR == null)
                        {
                            _resetButtonEOR = new Button("reset", "resethover", _engine.BrumeWidth/2 + 25,
                                                         _engine.BrumeHeight - 100);
                            _resetButtonEOR.Click += _resetButtonEOR_Click;
                        }
                        _resetButtonEOR.Hide();
                        HandleEndOfRound();
                        return;
                    }
                }
                else
                {
                    ChangeState(GameState.gsIdle);
                    if (q.EndOfRoundAction == Slide.EndOfRoundActionEnum.ShowTotalScore)
                    {
                        _bPendingShowTotalScore = true;
                        return;
                    }
                }
            }
            else if (_isDemographic || _isWager)
            {
                // Vote collection shows only a vote counter: no points, clock, question counter or
                // stats.
                ChangeState(GameState.gsCollectVotes);
                _infoPanel.Reset();
                _infoPanel.ShowPoints = false;
                _infoPanel.Show();
                _infoPanel.DrawQuestionCounter = false;
                _infoPanel.Votes = 0;
                _infoPanel.DrawClock = false;
                _infoPanel.ShowVotes = true;
                _infoPanel.ShowStats = false;
                BuzzLightsOn();
                BeginQuestion();
            }
            else
            {
                _infoPanel.MaxTime = q.AnswerTime;
                _infoPanel.ShowPoints = true;
                _infoPanel.PointsAtStart = q.Points;
                _infoPanel.PointsAtEnd = q.PointsLow;
                _infoPanel.PenaltyPointsAtStart = q.PointsToLoose;
                _infoPanel.PenaltyPointsAtEnd = q.PointsToLooseLow;
                _infoPanel.DrawClock = true;
                if (q.Type == Slide.SlideType.Question || q.Type == Slide.SlideType.AudienceResponse)
                {
                    _infoPanel.DrawQuestionCounter = true;
                    _infoPanel.IsTestQuestion = false;
                    _infoPanel.IsAudienceResponse = q.Type == Slide.SlideType.AudienceResponse;
                    // The question counter moves only for Question and AudienceResponse slides;
                    // Test slides show the counter marked as test.
                    ++_infoPanel.CurrentQuestion;
                }
                else if (q.Type == Slide.SlideType.Test)
                {
                    _infoPanel.DrawQuestionCounter = true;
                    _infoPanel.IsTestQuestion = true;
                }
                else
                {
                    _infoPanel.DrawQuestionCounter = false;
                }
                _infoPanel.Votes = 0;
                _infoPanel.ShowVotes = (q.Voting);
                // A delay before the answer (not on-click) shows the panel paused, queues the
                // delay and reveal tasks, and waits in gsWaitForCountdown.
                if (q.HasDelayBeforeAnswer &&
                    q.CountdownMode != Question.CountdownModeEnum.BeforeAnswerTimeStartsOnClick)
                {
                    _infoPanel.ShowAndWait();
                    HandleDelayBeforeAnswer(q);
                    ChangeState(GameState.gsWaitForCountdown);
                }
                else if (q.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsOnClick &&
                         _gameState != GameState.gsWaitForCountdown)
                {
                    _infoPanel.ShowAndWait();
                    ChangeState(GameState.gsWaitForCountdown);
                    if (!_soundPlaying)
                    {
                        StartBackgroundMusic();
                    }
                }
                else

                {
                    _infoPanel.ShowAndStart();
                    BuzzLightsOn();
                    BeginQuestion();
                    FireOnStartCountdown();
                }
            }
        }

        private void _resetButtonEOR_Click()
        {
            ResetTeamsWhileSelectingPlayerToDismiss();
        }

        private void _continueButtonEOR_Click()
        {
            ContinueWhileSelectingPlayersToDismiss();
        }

        private void DisablePercentageOfPlayers(Question question)
        {
            try
            {
                _teamTracker.DisablePercentageOfPlayers(question.PercentToDisable, _currentRound);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Builds the delay-and-reveal sequence. A separate-timer mode waits DelayBeforeAnswer
        /// seconds. Answers then appear all at once or one by one, DelayBetweenAnswers seconds
        /// apart with no wait after the last: 4 answers at 2 s are queued at 2000, 2000, 2000 and 0
        /// ms. The run ends in ContinueAfterDelayBeforeAnswer.
        /// </summary>
        private void HandleDelayBeforeAnswer(Question question)
        {
            if (question.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsAsSeperateTimer)
            {
                _taskSeq.Schedule(question.DelayBeforeAnswer*1000, Nop);
            }

            if (question.ShowAnswersAction == Question.ShowAnswersActionEnum.ShowWhenTimerStarts)
            {
                _taskSeq.Schedule(0, TaskShowAnswer, -1);
            }

            if (question.ShowAnswersAction == Question.ShowAnswersActionEnum.ShowAnswersOneByOne)
            {
                uint delayms = question.DelayBetweenAnswers * 1000;
                // Slides with several pictures reveal pictures; others reveal text answers.
                if (CurrentQuestion.PictureCount <= 1)
                {
                    for (int i = 1; i <= CurrentQuestion.AnswerCount; i++)
                    {
                        if (i == CurrentQuestion.AnswerCount)
                        {
                            delayms = 0;
                        }
                        _taskSeq.Schedule((float)delayms, TaskShowAnswer, i);
                    }
                }
                else
                {
                    for (int i = 1; i <= CurrentQuestion.PictureCount; i++)
                    {
                        if (i == CurrentQuestion.PictureCount)
                        {
                            delayms = 0;
                        }
                        _taskSeq.Schedule((float)delayms, TaskShowAnswer, i);
                    }
                }

            }
            // Hide mode replaces everything queued above with its own sequence and runs without a
            // continuation, because that sequence starts the countdown itself.
            if (question.ShowAnswersAction == Question.ShowAnswersActionEnum.HideAnswersOneByOne)
            {
                GenerateHideAnswersTask(question);
                _taskSeq.Execute(null);
                return;
            }
            _taskSeq.Execute(SeqencerContinueState.sqsContinueAfterDelayBeforeAnswer);
        }

        /// <summary>
        /// Clears the sequencer, optionally waits the separate delay, starts the countdown, then
        /// hides random wrong answers one per step until two remain. Four answers give two hide
        /// steps. The step delay is DelayBeforeAnswer seconds, or DelayBetweenAnswers seconds when
        /// that is above 1.
        /// </summary>
        private void GenerateHideAnswersTask(Question question)
        {
            uint delayms = question.DelayBeforeAnswer * 1000;
            if (question.DelayBetweenAnswers > 1)
            {
                delayms = question.DelayBetweenAnswers * 1000;
            }
            _taskSeq.Clear();
            if (question.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsAsSeperateTimer)
            {
                _taskSeq.Schedule(question.DelayBeforeAnswer * 1000, Nop);
            }
            // The countdown starts first, so answers disappear while time runs.
            _taskSeq.Schedule(0, TaskStartCountdown, null);
            _taskSeq.Schedule(delayms, TaskHideAnswer, null);
            Random rnd = new Random(Environment.TickCount);
            _hiddenAnswers = new List<int>();
            int iterations = 0;
            bool pictures = false;
            if (question.PictureCount > 1)
            {
                iterations = question.PictureCount;
                pictures = true;
            }
            else
            {
                iterations = question.AnswerCount;
            }
            // Picks random 1-based indices of answers that are not correct and not yet hidden.
            // Each task gets a copy of the list so far, so step k hides k answers.
            while (_hiddenAnswers.Count != iterations - 2)
            {
                int rand;
                if (pictures)
                {
                    rand = rnd.Next(0, question.PictureCount);
                    Picture p = CurrentQuestion.Picture(rand);
                    if (!p.CorrectAnswer && !_hiddenAnswers.Contains(rand + 1))
                    {
                        _hiddenAnswers.Add(rand + 1);
                        List<int> liCop = new List<int>();
                        liCop.AddRange(_hiddenAnswers);
                        _taskSeq.Schedule(delayms, TaskHideAnswer, liCop);
                    }
                }
                else
                {
                    rand = rnd.Next(0, question.AnswerCount);
                    Answer a = CurrentQuestion.Answer(rand);
                    if (!a.CorrectAnswer && !_hiddenAnswers.Contains(rand + 1))
                    {
                        _hiddenAnswers.Add(rand + 1);
                        List<int> liCop = new List<int>();
                        liCop.AddRange(_hiddenAnswers);
                        _taskSeq.Schedule(delayms, TaskHideAnswer, liCop);
                    }
                }
            }
        }

        /// <summary>
        /// Sequencer wrapper that starts the countdown after the delay.
        /// </summary>
        private void TaskStartCountdown(object answer)
        {
            ContinueAfterDelayBeforeAnswer();
        }

        /// <summary>
        /// Plays the select sound when a countdown tune is configured, then paints answers up to
        /// the given index.
        /// </summary>
        private void TaskShowAnswer(object answer)
        {
            if (iQSettings.Settings.CountdownTune.Length > 0)
            {
                BrumeSound.PlayWav("select", BrumeSoundParams.StreamPlaying);
            }
            RenderSlide(false, (int)answer);
        }

        /// <summary>
        /// Sequencer wrapper replaying a queued fastest-finger buzz.
        /// </summary>
        private void BuzzNextInline(object buzzdata)
        {
            Buzz((BuzzData)buzzdata);
        }

        /// <summary>
        /// Skipped once the question has gone idle; the null entry queued before the first hide
        /// draws nothing.
        /// </summary>
        private void TaskHideAnswer(object hiddenAnswers)
        {
            if (_gameState == GameState.gsIdle)
            {
                return;
            }
            if (hiddenAnswers != null)
            {
                if (iQSettings.Settings.CountdownTune.Length > 0)
                {
                    BrumeSound.PlayWav("select", BrumeSoundParams.StreamPlaying);
                }
                RenderSlideExcluding(false, hiddenAnswers as List<int>);
            }
        }

        /// <summary>
        /// Starts the timed part after a delay. Nothing happens if the countdown is already
        /// running. Media plays a start sound, and synced media begins now. The panel starts,
        /// effects restart with their timer, lights come on, and the hardware question opens.
        /// </summary>
        private void ContinueAfterDelayBeforeAnswer()
        {
            if (_gameState == GameState.gsCountDown)
            {
                return;
            }

            if (_soundPlaying || _videoPlaying)
            {
                SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundTimerStart);
            }
            if (_videoPlaying && _mediaSyncing)
            {
                _movieScreen.Play();
                _mediaSyncing = false;
            }
            if (_soundPlaying && _mediaSyncing)
            {
                try
                {
                    CurrentQuestion.Sound.Play();
                    _mediaSyncing = false;
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }

            _infoPanel.ShowAndStart();
            StartEffectsAndHookTransformEvent(CurrentQuestion, true);
            BuzzLightsOn();
            BeginQuestion();
        }

        /// <summary>
        /// Runs the end-of-round task and chooses its continuation: FreeSelect starts free
        /// selection, several losers with equal scores need manual selection, and otherwise it goes
        /// idle. The selection index starts at the last panel.
        /// </summary>
        private void HandleEndOfRound()
        {
            ChangeState(GameState.gsEndOfRound);
            SequencerTasks.EndOfRoundTask task = new SequencerTasks.EndOfRoundTask();
            task.Init(_taskSeq, _endOfRoundAction, _scoreBoard);
            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect)
            {
                _taskSeq.Execute(SeqencerContinueState.sqsEndOfRoundActionFreeSelect);
            }
            else if (_teamTracker.HasMultipleLosers)
            {
                _taskSeq.Execute(SeqencerContinueState.sqsEndOfRoundActionCompletedWithMultipleLosers);
            }
            else
            {
                _taskSeq.Execute(SeqencerContinueState.sqsEndOfRoundActionCompleted);
            }
            _newPanelSelection = _scoreBoard.Count - 1;
        }

        /// <summary>
        /// Stops all blinking panels and leaves selection for idle.
        /// </summary>
        private void CancelLoserSelection()
        {
            for (int i = 0; i < _scoreBoard.Count; ++i)
            {
                ScorePanel p = _scoreBoard[i];
                if (p.Blinking)
                {
                    p.StopBlink();
                }
            }
            ChangeState(GameState.gsIdle);
        }

        /// <summary>
        /// Dismisses the blinking panel's team. The next selection is the panel after it, or the
        /// one before when the last was chosen: with 5 panels and the last one blinking, index 3 is
        /// next. SelectLosers then ends, and FreeSelect continues selecting.
        /// </summary>
        private void ConfirmLoser()
        {
            if (_scoreBoard.Count <= 2)
            {
                // on a draw, return
                return;
            }
            BrumeSound.PlayWav("click", BrumeSoundParams.StreamPlaying);
            ScorePanel selectedPanel = null;
            for (int i = 0; i < _scoreBoard.Count; ++i)
            {
                var p = _scoreBoard[i];
                if (p.Blinking)
                {
                    selectedPanel = p;
                    if (i < _scoreBoard.Count - 1)
                    {
                        _newPanelSelection = i + 1;
                        break;
                    }
                    else
                    {
                        _newPanelSelection = i - 1;
                        break;
                    }
                }
            }
            if (selectedPanel == null)
            {
                return;
            }
            _dismissedTeamsOnEOR.Add(selectedPanel.Team);

            SequencerTasks.EndOfRoundTask task = new SequencerTasks.EndOfRoundTask();
            task.InitForConfirm(_taskSeq, selectedPanel, _scoreBoard);
            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.SelectLosers)
            {
                _taskSeq.Execute(SeqencerContinueState.sqsEndOfRoundActionCompleted);
            }
            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect)
            {
                _taskSeq.Execute(SeqencerContinueState.sqsEndOfRoundActionFreeSelect);
            }
        }

        /// <summary>
        /// Moves the selection up. In FreeSelect the order cycles through the panels, the reset
        /// button and the continue button. In other modes the selection only moves to a panel with
        /// the same score. A different score, or the top in non-FreeSelect mode, wraps to the last
        /// panel.
        /// </summary>
        private void PrevLoser()
        {
            string score = string.Empty;

            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect && ContinueActive)
            {
                HighlightContinueButton(false);
                _scoreBoard[_scoreBoard.Count - 1].StartBlink();
                return;
            }
            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect && ResetActive)
            {
                HighlightResetButton(false);
                HighlightContinueButton(true);
                return;
            }
            for (int i = 0; i < _scoreBoard.Count; ++i)
            {
                ScorePanel p = _scoreBoard[i];
                if (p.Blinking)
                {
                    p.StopBlink();
                    score = p.Score;
                    BrumeSound.PlayWav("select", BrumeSoundParams.StreamPlaying);
                    if (i == 0)
                    {
                        if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect)
                        {
                            HighlightResetButton(true);
                        }
                        else
                        {
                            _scoreBoard[_scoreBoard.Count - 1].StartBlink();
                        }
                        return;
                    }
                    if ((_scoreBoard[i - 1].Score == score) || (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect))
                    {
                        _scoreBoard[i - 1].StartBlink();
                    }
                    else
                    {
                        _scoreBoard[_scoreBoard.Count - 1].StartBlink();
                        return;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the selection down. In FreeSelect, continue leads to reset and reset leads to the
        /// first panel. From the last panel, FreeSelect highlights continue; other modes jump to
        /// the first panel with the same score.
        /// </summary>
        private void NextLoser()
        {
            string score = string.Empty;

            if(_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect && ContinueActive)
            {
                HighlightContinueButton(false);
                HighlightResetButton(true);
                return;
            }
            if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect && ResetActive)
            {
                HighlightResetButton(false);
                _scoreBoard[0].StartBlink();
                return;
            }
            for (int i = 0; i < _scoreBoard.Count; ++i)
            {
                ScorePanel p = _scoreBoard[i];
                if (p.Blinking)
                {
                    p.StopBlink();
                    score = p.Score;
                    BrumeSound.PlayWav("select", BrumeSoundParams.StreamPlaying);
                    if (i == _scoreBoard.Count - 1)
                    {
                        if (_endOfRoundAction == Slide.EndOfRoundActionEnum.FreeSelect)
                        {
                            HighlightContinueButton(true);
                        }
                        else
                        {
                            for (int j = 0; j < _scoreBoard.Count; ++j)
                            {
                                ScorePanel pp = _scoreBoard[j];
                                if (pp.Score == score)
                                {
                                    pp.StartBlink();
                                    break;
                                }
                            }
                        }
                        return;
                    }
                    _scoreBoard[i + 1].StartBlink();
                    break;
                }
            }
        }

        /// <summary>
        /// Fits slide sizes to the aspect ratio height/width. At 0.75 (for example 768/1024) the
        /// question width is 3.7 and the banner 4.07, or 4.292 for both when full screen. At 0.625
        /// the question width is 4.6. At 0.5625 it is 5.0 with banner 5.5. Ratios below 0.55 keep
        /// the previous widths.
        /// </summary>
        private void CalculateSlideSize()
        {
            cQuestionYFactor = _engine.BrumeHeight/((float)_engine.BrumeWidth);
            cBannerYFactor = cQuestionYFactor;

            float fXFill = 1.1f;
            float fScreenFill = 1.0f;

            if (FullScreenSlide)
            {
                fScreenFill = 1.16f;
                fXFill = 1.0f;
            }

            if (cQuestionYFactor >= 0.74)
            {
                cQuestionXSize = fScreenFill*3.7f;
                cBannerXSize = fXFill*cQuestionXSize;
            }
            else if (cQuestionYFactor >= 0.62)
            {
                cQuestionXSize = fScreenFill*4.6f;
                cBannerXSize = fXFill*cQuestionXSize;
            }
            else if (cQuestionYFactor >= 0.55)
            {
                cQuestionXSize = fScreenFill*5.0f;
                cBannerXSize = fXFill*cQuestionXSize;
            }
        }

        /// <summary>
        /// Creates both slide textures at the slide store's resolution and both meshes. _slide2 is
        /// semi-transparent and hooked for transition end. The blur shader used behind menus and
        /// score boards is also built here; if it fails, _slideShader stays null and EngageShader
        /// sets no shader.
        /// </summary>
        private void CreateSlides()
        {
            var sCol = QuizForm.SlideStore;
            Rectangle r = sCol.SourceDeviceRect;
            _tx1 = new BrumeTexture(_engine, "tx1", r.Width, r.Height, 1,
                                    BrumeTextureParams.WriteOnly | BrumeTextureParams.NotMipMapped |
                                    BrumeTextureParams.Filtered | BrumeTextureParams.DontCompress);
            _tx2 = new BrumeTexture(_engine, "tx2", r.Width, r.Height, 1,
                                    BrumeTextureParams.WriteOnly | BrumeTextureParams.NotMipMapped |
                                    BrumeTextureParams.Filtered | BrumeTextureParams.DontCompress);
            _slide1 = CreateSlide("slide1");
            _slide2 = CreateSlide("slide2");

            _slide1.RenderStates.UseOwnAmbientLight = true;
            _slide1.RenderStates.AmbientLight = Color.White;
            _slide2.Pos.Z = 0.01f;
            _slide2.AnimationEnd += OnTransitionEndHandler;
            _slide2.ForcedVisibility = true;
            _slide1.ForcedVisibility = true;
            BrumeMaterial mat = new BrumeMaterial(_engine, ObjectName.Unique("transmat"));
            mat.SetGlobalTransparency(200);
            _slide2.RenderStates.material = mat;
            _slide2.RenderStates.AlphaBlending = BrumeRenderParams.FilterLinear | BrumeRenderParams.FilterPoint |
                                                 BrumeRenderParams.AlphaBlend;
            _slide1.RenderStates.Texture[0] = _tx1;
            _slide2.RenderStates.Texture[0] = _tx2;

            try
            {
                _slideShader = new BrumeShader(_engine, "BlurAmbientShader1", "blur.fx");

                _slideShader.SetVariable("matWorldViewProj", (object)BrumeShaderParams.WorldViewProjectionMatrix, BrumeShaderParams.MatrixVariable);
                _slideShader.SetVariable("MainTexture", _tx1);
                _slideShader.SetTechnique("GaussianBlur");

            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// The light starts black; LightController fades it during play.
        /// </summary>
        private void CreateDirectionalLight()
        {
            _directionalLight = new BrumeDirectionalLight(_engine, "Directionnal Light",
                                                     new BrumeVector(0.0f, 0.0f, 1.0f), new BrumeVector(0.0f, 1.0f, 0.0f),
                                                     Color.FromArgb(0, 0, 0));
            _directionalLight.Enabled = true;
            _directionalLight.Update();
            _directionalLightController = new LightController(_directionalLight);
            AddScreenComponent(_directionalLightController);
            _engine.InitObject(_directionalLight);
        }

        /// <summary>
        /// A 10 by 10 grid with a dynamic vertex buffer, the mesh that the Z deformers and
        /// MeshDeform.NormalizeZ work on.
        /// </summary>
        private BrumeSquareTextured CreateSlide(string name)
        {
            var brumeSquareTextured = new BrumeSquareTextured(_engine, name, 10, 10);
            brumeSquareTextured.Mesh.VbDynamic = true;
            _engine.InitObject(brumeSquareTextured);
            brumeSquareTextured.XSize = 3.5f;
            brumeSquareTextured.YSize = 2.625f;
            brumeSquareTextured.HasGlobalSize = false;
            return brumeSquareTextured;
        }

        /// <summary>
        /// Letter image for the pressed button, null for open questions or no letter. Images load
        /// on first use, and the first set flag from A to G wins.
        /// </summary>
        private Bitmap GetMultipleChoiceBitmap(ButtonStates state)
        {
            Question q = CurrentQuestion;
            if (q.IsOpen)
            {
                return null;
            }

            if (_stateBitmaps == null)
            {
                _stateBitmaps = new Bitmap[7];
                _stateBitmaps[0] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("A.PNG")) as Bitmap;
                _stateBitmaps[1] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("B.PNG")) as Bitmap;
                _stateBitmaps[2] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("C.PNG")) as Bitmap;
                _stateBitmaps[3] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("D.PNG")) as Bitmap;
                _stateBitmaps[4] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("E.PNG")) as Bitmap;
                _stateBitmaps[5] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("F.PNG")) as Bitmap;
                _stateBitmaps[6] = Image.FromFile(BrumeFileManager.GetFullPathForTexture("G.PNG")) as Bitmap;
            }


            if (state.A)
            {
                return _stateBitmaps[0];
            }
            if (state.B)
            {
                return _stateBitmaps[1];
            }
            if (state.C)
            {
                return _stateBitmaps[2];
            }
            if (state.D)
            {
                return _stateBitmaps[3];
            }
            if (state.E)
            {
                return _stateBitmaps[4];
            }
            if (state.F)
            {
                return _stateBitmaps[5];
            }
            if (state.G)
            {
                return _stateBitmaps[6];
            }
            return null;
        }

        /// <summary>
        /// Fills the message board for the buzzing team. Single-user mode shows an answer label.
        /// Grouped teams show group name, team name and group score; others show team name and
        /// score. The chosen letter is shown when there is one.
        /// </summary>
        private void ShowMsgBoard(int nTeam, ButtonStates state)
        {
            Team t = _teamTracker[nTeam];

            if (CommandLineOptions.SingleUser)
            {
                _msgBoard.Text = IQLib.Resources.Answer + ":";
            }
            else if (t.DemographicGroup.Length != 0)
            {
                _msgBoard.Text = t.DemographicGroup;
                _msgBoard.SubText = t.Name;
                _msgBoard.Score = TeamTracker.Instance.DemographicGroupScoreAsString(t.DemographicGroup);
            }
            else
            {
                _msgBoard.Text = t.Name;
                _msgBoard.Score = t.ScoreAsString;
            }
            _msgBoard.Avatar = t.Avatar;
            _msgBoard.MultipleChoiceAnswer = GetMultipleChoiceBitmap(state);
            _msgBoard.Show();
        }

        /// <summary>
        /// Shows the "not answered" text with team nTeam's avatar and score.
        /// </summary>
        private void ShowMsgBoardAfterTimeOut(int nTeam)
        {
            Team t = _teamTracker[nTeam];
            _msgBoard.Text = IQLib.Resources.NotAnswered;
            _msgBoard.Avatar = t.Avatar;
            _msgBoard.Score = t.ScoreAsString;
            _msgBoard.MultipleChoiceAnswer = null;
            _msgBoard.Show();
        }

        private void HideMsgBoard()
        {
            _msgBoard.Hide();
        }

        /// <summary>
        /// Keyboard control for the quizmaster. Several keys act by state: arrows move loser
        /// selection or scroll the team panel, and otherwise, with remote control on, judge wrong
        /// (Left/Up) or right (Right/Down).
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        HandleEnterKey();
                        break;

                    case Keys.Space:
                        HandleSpaceBar();
                        break;

                    case Keys.F1:
                        // The menu opens after 10 ms, only while nothing is being judged.
                        if (_gameState == GameState.gsIdle || _gameState == GameState.gsPaused ||
                            _gameState == GameState.gsWaitForCountdown || _gameState == GameState.gsTimeOut)
                        {
                            _scheduler.Schedule((int)TaskId.taskMenu, 10, ShowMenuCallback);
                        }
                        break;
                    case Keys.F5:
                        if (_gameState == GameState.gsIdle)
                        {
                            ShowScore();
                        }
                        break;
                    case Keys.E:
                        ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsTotalScores);
                        break;
                    case Keys.R:
                        ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsResponsePoints);
                        break;
                    case Keys.T:
                        ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsTotalScoresResponsePoints);
                        break;
                    case Keys.W:
                        ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.Teams50);
                        break;
                    case Keys.Left:
                    case Keys.Up:
                        if (_gameState == GameState.gsSelectingLoser)
                        {
                            PrevLoser();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.ScrollUp();
                        }
                        else if (iQSettings.Settings.UseRemoteControl)
                        {
                            HandleIncorrectResponse();
                        }
                        break;
                    case Keys.Right:
                    case Keys.Down:
                        if (_gameState == GameState.gsSelectingLoser)
                        {
                            NextLoser();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.ScrollDown();
                        }
                        else if (iQSettings.Settings.UseRemoteControl)
                        {
                            HandleCorrectResponse();
                        }
                        break;
                    case Keys.J:
                    case Keys.Y:
                        HandleCorrectResponse();
                        break;

                    case Keys.PageDown:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.PageDown();
                        }
                        else if (iQSettings.Settings.UseRemoteControl)
                        {
                            // With remote control on, PageDown confirms an answer while waiting
                            // for one, or acts as the space bar while idle, paused or collecting
                            // votes.
                            if (_gameState == GameState.gsWaitForAnswer)
                            {
                                HandleCorrectResponse();
                            }
                            else if (_gameState == GameState.gsIdle || _gameState == GameState.gsPaused || _gameState == GameState.gsCollectVotes)
                            {
                                HandleSpaceBar();
                            }
                        }
                        break;

                    case Keys.PageUp:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.PageUp();
                        }
                        else if (iQSettings.Settings.UseRemoteControl)
                        {
                            HandleIncorrectResponse();
                        }
                        break;

                    case Keys.Pause:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.Pause();
                        }
                        break;
                    case Keys.N:
                        HandleIncorrectResponse();
                        break;
                    case Keys.OemPeriod:
                    case Keys.B:
                        if (iQSettings.Settings.UseRemoteControl)
                        {
                            HandleSpaceBar();
                        }
                        break;
                    case Keys.S:
                    case Keys.Escape:
                        HandleEscapeKey(e);
                        break;
                    case Keys.C:
                        ShowResponseChart();
                        break;
                    case Keys.G:
                        ShowGroupChart();
                        break;
                    case Keys.P:
                        ToggleCountdown();
                        break;
                    case Keys.Home:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.Home();
                        }
                        break;
                    case Keys.End:
                        if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.End();
                        }
                        break;
                    // Plus and minus change the remaining time while paused, or the selected score
                    // in the team panel.
                    case Keys.Add:
                        if (_gameState == GameState.gsPaused)
                        {
                            _infoPanel.IncTime();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.IncScore(DeltaPointsFromKey(e));
                        }
                        break;
                    case Keys.Subtract:
                        if (_gameState == GameState.gsPaused)
                        {
                            _infoPanel.DecTime();
                        }
                        else if (_gameState == GameState.qsTeamControl)
                        {
                            _teamControlPanel.DecScore(DeltaPointsFromKey(e));
                        }
                        break;
                }
            }
            catch (Exception e1)
            {
                LogException(e1);
            }
        }

        /// <summary>
        /// Confirms a manually judged answer and adds the team's vote time to TimeUsed. In
        /// selection or team-panel states the same input navigates instead.
        /// </summary>
        internal void HandleCorrectResponse()
        {
            if (_gameState == GameState.gsSelectingLoser)
            {
                NextLoser();
                return;
            }
            if (_gameState == GameState.qsTeamControl)
            {
                _teamControlPanel.PageDown();
                return;
            }
            if (_gameState == GameState.gsWaitForAnswer)
            {
                if (!AutoAnswerAvailable())
                {
                    Team t = _teamTracker[_nBuzzTeam];
                    t.TimeUsed += t.TimeAtVote;
                    CorrectAnswer();
                    HideConfirmPanel();
                }
            }
        }

        internal void HandleIncorrectResponse()
        {
            if (_gameState == GameState.gsSelectingLoser)
            {
                PrevLoser();
                return;
            }
            if (_gameState == GameState.qsTeamControl)
            {
                _teamControlPanel.PageUp();
                return;
            }
            // No state check is made here; IncorrectAnswer itself ignores the call unless the
            // state is gsWaitForAnswer.
            if (!AutoAnswerAvailable())
            {
                IncorrectAnswer();
                HideConfirmPanel();
            }
        }

        /// <summary>
        /// Step for score edits: Alt gives 100 (taking precedence over Ctrl), Ctrl 10, otherwise 1.
        /// </summary>
        private int DeltaPointsFromKey(KeyEventArgs e)
        {
            if (e.Alt)
            {
                return 100;
            }
            if (e.Control)
            {
                return 10;
            }
            return 1;
        }

        /// <summary>
        /// Escape and S close the menu first. In idle or timeout, Escape hides the chart, and S (or
        /// Escape with remote control) toggles scores. In selection it cancels. In the team panel
        /// it closes without commit, and on an EndOfRound slide it also advances.
        /// </summary>
        private void HandleEscapeKey(KeyEventArgs e)
        {
            if (_menuPanel != null && _menuPanel.Visible)
            {
                HideMenu();
                return;
            }

            switch (_gameState)
            {
                case GameState.gsIdle:
                case GameState.gsTimeOut:
                    if (e.KeyCode == Keys.Escape && _chart != null && _chart.Visible)
                    {
                        _chart.Hide();
                    }
                    if (e.KeyCode == Keys.S || (e.KeyCode == Keys.Escape && iQSettings.Settings.UseRemoteControl))
                    {
                        ShowScore();
                    }
                    break;
                case GameState.gsSelectingLoser:
                    CancelLoserSelection();
                    break;
                case GameState.qsTeamControl:
                    HideTeamControlPanel(false);

                    if (CurrentQuestion.Type == Slide.SlideType.EndOfRound)
                        Advance();

                    break;
            }
        }


        /// <summary>
        /// Enter closes the team panel with commit, advancing on EndOfRound slides, or acts on the
        /// highlighted loser-selection item.
        /// </summary>
        private void HandleEnterKey()
        {
            if (_gameState == GameState.qsTeamControl)
            {
                HideTeamControlPanel(true);
                if (CurrentQuestion.Type == Slide.SlideType.EndOfRound)
                    Advance();

                return;
            }
            if (_gameState == GameState.gsSelectingLoser)
            {
                if (ContinueActive) //user chickend out of selectfree at the end and wants to move on
                {
                    ContinueWhileSelectingPlayersToDismiss();
                }
                if (ResetActive)
                {
                    ResetTeamsWhileSelectingPlayerToDismiss();
                }
                else
                {
                    ConfirmLoser();
                }
            }
        }

        /// <summary>
        /// Ends selection through the continue button and moves on.
        /// </summary>
        private void ContinueWhileSelectingPlayersToDismiss()
        {
            ChangeState(GameState.gsIdle);
            HighlightContinueButton(false);
            Advance();
        }

        /// <summary>
        /// Re-enables every team dismissed in this round, rebuilds the board with its next button,
        /// and restarts selection at the last panel.
        /// </summary>
        private void ResetTeamsWhileSelectingPlayerToDismiss()
        {
            foreach (Team team in _dismissedTeamsOnEOR)
            {
                team.Disabled = false;
                team.Excluded = false;
                team.ExcludedByEndOfRound = false;
            }

            _dismissedTeamsOnEOR.Clear();
            CreateScoreBoard(true);
            _scoreBoard.Show();
            _newPanelSelection = _scoreBoard.Count - 1;
            _scoreBoard[_newPanelSelection].StartBlink();
            ChangeState(GameState.gsSelectingLoser);
        }

        /// <summary>
        /// Main "next" action. It can start pending media, start an on-click countdown, close the
        /// team panel, confirm a loser, or otherwise advance.
        /// </summary>
        public void HandleSpaceBar()
        {
            Question q = CurrentQuestion;
            // Pending prerolls are cut to 0 and the media started now. Because this block does not
            // return, a slide that enters gsWaitForCountdown here also goes through the check
            // below in the same call.
            if (_gameState == GameState.gsWaiting && q.HasMedia)
            {
                if (_speechPreRoll > 0 || _soundPreRoll > 0 || _videoPreRoll > 0)
                {
                    _speechPreRoll = 0;
                    _soundPreRoll = 0;
                    _videoPreRoll = 0;
                    HandleMoveSceneSound();
                    HandleMoveSceneVideo();
                    HandleMoveSceneSpeech();
                    if (CurrentQuestion.Type != Slide.SlideType.Video)
                    {
                        ChangeState(GameState.gsWaitForCountdown);
                    }
                }
            }
            if (_gameState == GameState.gsWaitForCountdown)
            {
                if (q.CountdownMode == Question.CountdownModeEnum.BeforeAnswerTimeStartsOnClick)
                {
                    if (_soundPlaying || _videoPlaying)
                    {
                        SoundManager.Instance.PlayOnce(SoundManager.SoundCategory.soundTimerStart);
                    }
                    if (q.HasDelayBeforeAnswer)
                    {
                        HandleDelayBeforeAnswer(q);
                        // One-by-one reveals keep the state gsWaiting until the delay sequence
                        // finishes.
                        if(q.ShowAnswersAction == Question.ShowAnswersActionEnum.ShowAnswersOneByOne)
                        {
                            ChangeState(GameState.gsWaiting);
                            return;
                        }
                    }
                    else
                    {
                        // Without a delay, the countdown starts directly: panel, effects, lights
                        // and hardware.
                        if(!_infoPanel.Visible)
                        {
                            _infoPanel.Show();
                        }
                        _infoPanel.Start();
                        ChangeState(GameState.gsCountDown);
                        StartEffectsAndHookTransformEvent(q, true);
                        BuzzLightsOn();
                        BeginQuestion();
                    }
                }
            }
            else if (_gameState == GameState.qsTeamControl)
            {
                HideTeamControlPanel(false);
                if (CurrentQuestion.Type == Slide.SlideType.EndOfRound || iQSettings.Settings.OverrideEndofQuestionActions)
                    Advance();
            }
            else if (_gameState == GameState.gsSelectingLoser)
            {
                if (ContinueActive) //user chickend out of selectfree at the end and wants to move on
                {
                    ContinueWhileSelectingPlayersToDismiss();
                }
                if (ResetActive)
                {
                    ResetTeamsWhileSelectingPlayerToDismiss();
                }
                else
                {
                    ConfirmLoser();
                }
            }
            else
            {
                Advance();
            }
        }

        /// <summary>
        /// Opens the per-group chart; it needs demographics and a voting question.
        /// </summary>
        public void ShowGroupChart()
        {
            if (!_teamTracker.HasDemographics || !_isVoting)
            {
                return;
            }
            ShowChart(_teamTracker.DemographicVotes(_droppedTeams), true);
        }

        /// <summary>
        /// Opens the overall response chart under a single empty-string key, including dropped
        /// teams.
        /// </summary>
        public void ShowResponseChart()
        {
            if(!_isVoting)
            {
                return;
            }

            ShowChart(new Dictionary<string, Dictionary<string, int>>() { { "", _teamTracker.GetStatistics(_droppedTeams) } }, false);
        }

        /// <summary>
        /// Toggles the chart in idle, timeout or paused states. Answer texts come from the current
        /// question, and the correct one is marked when the setting asks. A single ungrouped series
        /// is passed as its inner dictionary.
        /// </summary>
        private void ShowChart(Dictionary<string, Dictionary<string, int>> values, bool isGroup)
        {
            if (_gameState == GameState.gsIdle || _gameState == GameState.gsTimeOut ||
                _gameState == GameState.gsPaused)
            {
                string correctAnswer = "";

                if (_chart == null)
                {
                    _chart = new ChartMesh(_engine);
                    AddScreenComponent(_chart);
                }
                if (_chart.Visible)
                {
                    _chart.Hide();
                    return;
                }

                HideScore();
                HideMenu();

                _chart.Title = CurrentQuestion.Question.Text;
                string[] answers = new string[CurrentQuestion.AnswerCount];
                for (int i = 0; i < CurrentQuestion.AnswerCount; ++i)
                {
                    answers[i] = CurrentQuestion.Answer(i).Text;
                    if (iQSettings.Settings.ShowCorrectAnswerInResponseChart && CurrentQuestion.Answer(i).CorrectAnswer )
                    {
                        correctAnswer = CurrentQuestion.Answer(i).Text;
                    }
                }
                _chart.Answers = answers;
                if (values.Count == 1 && !isGroup)
                {
                    _chart.Reset(values[""], correctAnswer);
                }
                else
                {
                    _chart.Reset(values, correctAnswer);
                }
                _chart.Show();
            }
        }

        /// <summary>
        /// Opens the team panel from idle or timeout and remembers the state to return to; a second
        /// call while open closes it. Total scores become group totals when demographics exist, and
        /// the 50-team list hides the tool buttons.
        /// </summary>
        private void ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum listType)
        {
            if (_gameState == GameState.gsIdle || _gameState == GameState.gsTimeOut)
            {
                if (_teamControlPanel == null)
                {
                    _teamControlPanel = new TeamControlPanel(_engine);
                    AddScreenComponent(_teamControlPanel);
                    _teamControlPanel.Close += _teamControlPanel_Close;
                }
                HideMenu();
                if (listType == TeamControlPanel.ListTypeEnum.TeamsTotalScores &&
                    TeamTracker.Instance.HasDemographics)
                {
                    listType = TeamControlPanel.ListTypeEnum.GroupTotalScores;
                }
                _teamControlPanel.ShowHideToolButtons(!(listType == TeamControlPanel.ListTypeEnum.Teams50));
                _teamControlPanel.ListType = listType;
                _teamControlPanel.CurrentRound = _currentRound;
                _teamControlPanel.Show();
                PushState(GameState.qsTeamControl);
            }
            else if (_gameState == GameState.qsTeamControl)
            {
                HideTeamControlPanel(false);
            }
        }

        /// <summary>
        /// Commits edits when asked. A busy panel stays open, and the state is then not restored.
        /// </summary>
        private void HideTeamControlPanel(bool commit)
        {
            if (commit)
            {
                _teamControlPanel.Commit();
            }
            if (!_teamControlPanel.Busy)
            {
                _teamControlPanel.Hide();

                PopState();
            }
        }

        private void _teamControlPanel_Close(object sender, bool commit)
        {
            HideTeamControlPanel(commit);
        }

        internal void ToggleCountdown()
        {
            if (_gameState == GameState.gsCountDown)
            {
                PauseCountdown();
            }
            else if (_gameState == GameState.gsPaused)
            {
                ResumeCountdown();
            }
        }

        /// <summary>
        /// Pauses everything that runs during a countdown: state, lights, hardware, timer, effects,
        /// media, sounds and the sequencer. Background music fades in.
        /// </summary>
        internal void PauseCountdown()
        {
            ChangeState(GameState.gsPaused);
            BuzzLightsOff();
            _buzzerHAL.PauseQuestion();
            _infoPanel.Pause();
            PauseEffects(CurrentQuestion);
            PauseAllSlideMedia(CurrentQuestion);
            SoundManager.Instance.StopAllSounds();
            StartBackgroundMusic();
            _taskSeq.Pause();
            FireOnEndCountdown();
        }

        /// <summary>
        /// Reverses PauseCountdown. Sound or speech resume first; if neither exists, an open video
        /// resumes, and otherwise the countdown tune loops.
        /// </summary>
        internal void ResumeCountdown()
        {
            HideChart();
            StopBackgroundMusic();
            _taskSeq.Continue();
            ChangeState(GameState.gsCountDown);
            BuzzLightsOn();
            _buzzerHAL.ContinueQuestion();
            _infoPanel.Continue();
            ResumeEffects(CurrentQuestion);
            if (CurrentQuestion.Sound != null || CurrentQuestion.Speech != null)
            {
                if (CurrentQuestion.Sound != null)
                {
                    CurrentQuestion.Sound.ContinuePlay();
                }
                if (CurrentQuestion.Speech != null)
                {
                    CurrentQuestion.Speech.Resume();
                }
            }
            else if (_movieScreen.IsOpen)
            {
                _movieScreen.Resume();
            }
            else if (iQSettings.Settings.CountdownTune.Length > 0)
            {
                SoundManager.Instance.PlayLoop(SoundManager.SoundCategory.soundCountDown);
            }
            FireOnStartCountdown();
        }

        private void ShowMenuCallback(object userData)
        {
            ShowMenu();
        }

        private void EngageShader()
        {
            _slide1.RenderStates.Shader = _slideShader;
        }

        private void DisengageShader()
        {
            _slide1.RenderStates.Shader = null;
        }

        /// <summary>
        /// Opens the quizmaster menu unless the director window is open. While paused only exit,
        /// next, skip-to-end and hardware connect are enabled. The chart needs a multiple-choice
        /// voting question and the group chart demographics.
        /// </summary>
        private void ShowMenu()
        {
            if (_engine.IsDirectorOpen)
            {
                return;
            }

            if (_menuPanel == null)
            {
                _menuPanel = new QuizmasterHelpPanel(_engine);
                AddScreenComponent(_menuPanel);
                _menuPanel.OnAction += _menuPanel_OnAction;
            }

            if (_buzzerHAL.Connected)
            {
                _menuPanel.SetItemText(QuizmasterHelpControl.Action.HardwareConnect, torsaNix.Properties.Resources.MenuDisconnectHardware);
            }
            else
            {
                _menuPanel.SetItemText(QuizmasterHelpControl.Action.HardwareConnect, torsaNix.Properties.Resources.MenuReconnectHardware);
            }
            EngageShader();
            if (_gameState == GameState.gsPaused)
            {
                _menuPanel.DisableAll();
                _menuPanel.Enable(QuizmasterHelpControl.Action.ExitApplication);
                _menuPanel.Enable(QuizmasterHelpControl.Action.NextSlide);
                _menuPanel.Enable(QuizmasterHelpControl.Action.SkipToEnd);
                _menuPanel.Enable(QuizmasterHelpControl.Action.HardwareConnect); 
            }
            else
            {
                _menuPanel.EnableAll();
                if (!_isMultipleChoice)
                {
                    _menuPanel.Disable(QuizmasterHelpControl.Action.Chart);
                }
                if (!_isVoting)
                {
                    _menuPanel.Disable(QuizmasterHelpControl.Action.Chart);
                }
                if (!_teamTracker.HasDemographics)
                {
                    _menuPanel.Disable(QuizmasterHelpControl.Action.GroupChart);
                }
            }
            HideScore();
            HideChart();
            _menuPanel.Show();
            DimLight(Color.FromArgb(0, 0, 0), 1000f);
        }

        /// <summary>
        /// Always cancels a scheduled menu, even when none is visible.
        /// </summary>
        private void HideMenu()
        {
            if (_menuPanel != null && _menuPanel.Visible)
            {
                _menuPanel.Hide();
                DisengageShader();
                NormalLight(); 
            }

            _scheduler.Cancel((int) TaskId.taskMenu);
        }

        /// <summary>
        /// The menu closes before the chosen action runs.
        /// </summary>
        private void _menuPanel_OnAction(QuizmasterHelpControl.Action action)
        {
            HideMenu();
            switch (action)
            {
                case QuizmasterHelpControl.Action.ScoreBoard:
                    ShowScore();
                    break;
                case QuizmasterHelpControl.Action.TeamControl:
                    ToggleTeamControlPanel(TeamControlPanel.ListTypeEnum.TeamsTotalScores);
                    break;
                case QuizmasterHelpControl.Action.GroupChart:
                    ShowGroupChart();
                    break;
                case QuizmasterHelpControl.Action.Chart:
                    ShowResponseChart();
                    break;
                case QuizmasterHelpControl.Action.ExitApplication:
                    _engine.Close();
                    break;
                case QuizmasterHelpControl.Action.NextSlide:
                    HandleSpaceBar();
                    break;
                case QuizmasterHelpControl.Action.HardwareConnect:
                    ToggleHardwareConnect();
                    break;
                case QuizmasterHelpControl.Action.SkipToEnd:
                    SkipToEnd();
                    break;

            }
        }

        /// <summary>
        /// Sets the current slide to the last one and then behaves like the space bar in the
        /// current state.
        /// </summary>
        public void SkipToEnd()
        {
            BrumeLog.info(this, "Skip to end of quiz");
            QuizForm.CurrentSlide = QuizForm.SlideCount - 1;
            HandleSpaceBar();
        }

        /// <summary>
        /// Only while paused: remaining time is set to 0 before the countdown resumes.
        /// </summary>
        internal void EndQuestion()
        {
            if (_gameState == GameState.gsPaused)
            {
                _infoPanel.CurrentTimeSec = 0;
                ResumeCountdown();
            }
        }

        /// <summary>
        /// Disconnects or reconnects the hardware with a wait cursor; failures are logged.
        /// </summary>
        private void ToggleHardwareConnect()
        {
            try
            {
                if (_buzzerHAL.Connected)
                {
                    BrumeLog.info(this, "Manual disconnect hardware");
                    using (new WaitCursor())
                    {
                        _buzzerHAL.Disconnect();
                    }
                }
                else
                {
                    BrumeLog.info(this, "Manual reconnect hardware");
                    using (new WaitCursor())
                    {
                        _buzzerHAL.ReConnect();
                    }
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        public void ShowConfirmCallback(object userData)
        {
            ShowConfirmPanel();
        }

        /// <summary>
        /// Creates the confirm panel on first use, blurs the slide and shows it.
        /// </summary>
        private void ShowConfirmPanel()
        {
            if (_confirmPanel == null)
            {
                _confirmPanel = new ConfirmPanel(_engine);
                AddScreenComponent(_confirmPanel);
                _confirmPanel.OnConfirm += _confirmPanel_OnConfirm;
            }
            EngageShader();
            _confirmPanel.Show();
        }

        /// <summary>
        /// Hides the panel, cancels a pending one and removes the slide blur.
        /// </summary>
        private void HideConfirmPanel()
        {
            if (_confirmPanel != null)
            {
                _confirmPanel.Hide();
            }
            _scheduler.Cancel((int) TaskId.taskConfirm);
            _slide1.RenderStates.Shader = null;
        }

        private void _confirmPanel_OnConfirm(ConfirmControl.Action action)
        {
            switch (action)
            {
                case ConfirmControl.Action.ConfirmYes:
                    HandleCorrectResponse();
                    break;
                case ConfirmControl.Action.ConfirmNo:
                    HandleIncorrectResponse();
                    break;
            }
        }

        /// <summary>
        /// Stops the mouse timer and stores team data for the current slide before the app closes.
        /// </summary>
        public override void OnBeforeCloseApp()
        {
            DisposeMouseTimer();
            _teamTracker.Reset(QuizForm.CurrentSlide, CurrentQuestion);
        }

        /// <summary>
        /// The Fire* helpers log a listener's exception so a faulty handler cannot interrupt game
        /// flow.
        /// </summary>
        private void FireOnTimeout()
        {
            if (OnTimeout != null)
            {
                try
                {
                    OnTimeout();
                }
                catch (Exception e)
                {
                    BrumeLog.log(e.ToString());
                }
            }
        }

        private void FireOnIncorrectAnswer()
        {
            if (OnIncorrectAnswer != null)
            {
                try
                {
                    OnIncorrectAnswer();
                }
                catch (Exception e)
                {
                    BrumeLog.log(e.ToString());
                }
            }
        }

        private void FireOnCorrectAnswer()
        {
            if (OnCorrectAnswer != null)
            {
                try
                {
                    OnCorrectAnswer();
                }
                catch (Exception e)
                {
                    BrumeLog.log(e.ToString());
                }
            }
        }

        private void FireOnStartCountdown()
        {
            if (OnStartCountdown != null)
            {
                try
                {
                    OnStartCountdown();
                }
                catch (Exception e)
                {
                    BrumeLog.log(e.ToString());
                }
            }
        }

        private void FireOnEndCountdown()
        {
            if (OnEndCountdown != null)
            {
                try
                {
                    OnEndCountdown();
                }
                catch (Exception e)
                {
                    BrumeLog.log(e.ToString());
                }
            }
        }

        /// <summary>
        /// Releases listeners, light, components, media, textures and buttons, then ends the
        /// hardware question and unhooks its events in a separate try. A hardware failure there
        /// still lets base.Dispose run.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                DisposeMouseTimer();
                QuizForm.Engine.UnregisterListener(this);
                _directionalLightController.TransitionDone -= _directionalLightController_TransitionDone;
                DisposeLight(_directionalLight);
                RemoveScreenComponent(_scheduler);
                RemoveScreenComponent(_taskSeq);
                if (_backgroundMusic != null)
                {
                    RemoveScreenComponent(_backgroundMusic);
                    _backgroundMusic.Dispose();
                }
                if (_slideShader != null)
                {
                    _engine.Shaders.Remove(_slideShader.Name);
                }

                if (_emulator != null)
                {
                    _emulator.OnBuzz -= _emulator_OnBuzz;
                    _emulator.OnKeyDown -= _emulator_OnKeyDown;
                    _emulator.Dispose();
                }

                if (_scoreBoard != null)
                {
                    RemoveScreenComponent(_scoreBoard);
                    _scoreBoard.Dispose();
                }
                
                if (_infoPanel != null)
                {
                     RemoveScreenComponent(_infoPanel);
                    _infoPanel.Dispose();
                }

                if (_chart != null)
                {
                    RemoveScreenComponent(_chart);
                    _chart.Dispose();
                    _chart = null;
                }

                if (_movieScreen != null)
                {
                    _movieScreen.OnStop -= _movieScreen_OnStop;
                    _movieScreen.Dispose();
                    _movieScreen = null;
                }

                if (_backgroundVideoTexture != null)
                {
                    _backgroundVideoTexture.Stop();
                    _backgroundVideoTexture.Dispose();
                }
                if (_backgroundVideoMesh != null)
                {
                    _engine.DestroyObject(_backgroundVideoMesh);
                }
                if (_backGround != null)
                {
                    _engine.DestroyObject(_backGround);
                    _backGround = null;
                }

                if (_menuPanel != null)
                {
                    RemoveScreenComponent(_menuPanel);
                    _menuPanel.OnAction -= _menuPanel_OnAction;
                    _menuPanel.Dispose();
                    _menuPanel = null;
                }

                DisposeTexture("tx1");
                DisposeTexture("tx2");
                
                if (_continueButtonEOR != null)
                {
                    _continueButtonEOR.Click -= _continueButtonEOR_Click;
                    _continueButtonEOR.Dispose();
                    RemoveScreenComponent(_continueButtonEOR);
                }
                if (_resetButtonEOR != null)
                {
                    _resetButtonEOR.Click -= _resetButtonEOR_Click;
                    _resetButtonEOR.Dispose();
                    RemoveScreenComponent(_resetButtonEOR);
                }
                try
                {

                    _buzzerHAL.EndQuestion();
                    _buzzerHAL.OnBuzz -= _buzzerHAL_OnBuzz;
                    _buzzerHAL.OnError -= _buzzerHAL_OnError;
                    _buzzerHAL.OnConnectionLost -= _buzzerHAL_OnConnectionLost;
                    _buzzerHAL.OnConnectionFound -= _buzzerHAL_OnConnectionFound;
                    _buzzerHAL.OnQuizMasterRemotePressed -= _buzzerHAL_QuizMasterRemotePressed;
                }
                catch (Exception e)
                {
                    LogException(e);
                }


                base.Dispose();
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Setting the timer to null makes a second call (OnBeforeCloseApp then Dispose) do
        /// nothing.
        /// </summary>
        private void DisposeMouseTimer()
        {
            if (_autoHideMouseTimer != null)
            {
                _autoHideMouseTimer.Stop();
                _autoHideMouseTimer.Dispose();
                _autoHideMouseTimer = null;
            }
        }

        #endregion Overrides

        #region InputOverrides

        public void OnMouseUp(MouseEventArgs e)
        {
        }

        public void OnMouseDown(MouseEventArgs e)
        {
        }

        /// <summary>
        /// The first move only records the position. Later moves show the cursor and restart the 2
        /// s hide timer.
        /// </summary>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (_autoHideMousePos == Point.Empty)
            {
                _autoHideMousePos = e.Location;
                return;
            }
            if (e.Location != _autoHideMousePos)
            {
                _engine.ShowCursor();
                _autoHideMouseTimer.Stop();
                _autoHideMouseTimer.Start();
                _autoHideMousePos = e.Location;
            }
        }

        /// <summary>
        /// One-shot: the cursor hides only inside the focused form with the director closed, and is
        /// shown otherwise.
        /// </summary>
        private void _mouseTimer_Tick(object sender, EventArgs e)
        {
            _autoHideMouseTimer.Stop();
            bool insideFormbounds = _engine.ClientRectangle.Contains(_engine.PointToClient(Cursor.Position));
            if (insideFormbounds && _engine.Focused && !_engine.IsDirectorOpen)
            {
                _engine.HideCursor();
            }
            else
            {
                _engine.ShowCursor();
            }
        }

        #endregion InputOverrides
    }
}

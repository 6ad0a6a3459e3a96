/*
 * Hosts a Unity web player that runs a cups-and-balls guessing game and collects keypad votes for
 * it. The constructor reads the settings, builds the list of active games and loads the Unity
 * scene. Unity reports back through external calls: "FinishedLoading();" starts the first round,
 * and "StartVote(n)" opens betting and names cup n as the one holding the ball. Next() moves
 * through a small state machine (Init, ShowBall, RevealBall, ShowPrize, Finished). Keypad votes
 * land in _bets under _responseLock, and timers refresh the vote counter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AxUnityWebPlayerAXLib;
using TORVORIO.QX.Plugin;
using IQLib;

namespace CupsAndBalls
{
    public class CupsAndBallsControl : UserControl
    {
        public delegate void SceneLoadedDelegate();

        #region Fields
        // game state
        private enum GameState
        {
            Init = 0,
            ShowBall,
            DoVotes,
            RevealBall,
            ShowPrize,
            Finished
        }

        /// <summary>
        /// Current step; Next() acts on it and then moves it on. The StartVote callback sets it to
        /// RevealBall.
        /// </summary>
        private GameState _state;

        /// <summary>
        /// Rows are indexed by speed level minus one, so levels 1–10 map to rows 0–9; each row
        /// holds {speed, duration} for Unity. Level 3, for example, gives row 2 = {0.4, 0.1}.
        /// </summary>
        public double[,] SpeedSettings = { { 0.5, 0.1 }, { 0.45, 0.1 }, { 0.4, 0.1 }, { 0.35, 0.1 },
                                        { 0.3, 0.1 }, { 0.25, 0.1 }, { 0.2, 0.1 }, { 0.15, 0.1 },
                                        { 0.1, 0.1 }, { 0.1, 0.05 } };

        // settings
        private readonly Settings _settings;
        private readonly IPluginSink _sink;
        private readonly CupsAndBallsPlugin _plugin;

        private readonly int NumberOfBalls = 3;
        
// images
        private Image _bgImage;
// fonts
        private Font _headerFont;
        private Font _labelFont;
        private Font _digitFont;
// cached images
        private readonly Bitmap[] _labelImages;
        private Bitmap _playersIcon;
//indices
        private int _LastNumberOfVotes;
        /// <summary>
        /// True only while a round accepts votes: set by StartBets and cleared when the ball is
        /// revealed.
        /// </summary>
        private bool _betting;
// web player
        private bool _finishedLoading;
        private Timer _updateTimer = new Timer();
        /// <summary>
        /// Cup that holds the ball, as parsed from Unity's StartVote call; -1 until the first vote
        /// starts.
        /// </summary>
        private int _ballID = -1;
        /// <summary>
        /// Indices of the enabled entries in _settings.ActiveSequence, in order; every per-game
        /// setting is looked up through _gameSequence[_currentSequenceIndex].
        /// </summary>
        private readonly List<int> _gameSequence = new List<int>();

        private Timer _sceneRenderedTimer = new Timer();
        private Timer _updateVotesTimer = new Timer();

        /// <summary>
        /// Latest key per keypad number for the current round; a later press replaces an earlier
        /// one.
        /// </summary>
        private readonly Dictionary<int, KeypadKey> _bets = new Dictionary<int, KeypadKey>();

        /// <summary>
        /// Guards _bets between the keypad receive handler and _updateTimer_Tick.
        /// </summary>
        private readonly object _responseLock = new object();

        /// <summary>
        /// Filled during RevealBall in prize mode and read by ShowPrize to list the winning
        /// keypads.
        /// </summary>
        private readonly List<IPlayer> _playersWinningPrize = new List<IPlayer>();

        private readonly List<int> _ranking = new List<int>();

        /// <summary>
        /// True when more than one game is enabled.
        /// </summary>
        private bool SequenceOfGames
        {
            get { return _gameSequence.Count > 1; }
        }

        private readonly bool _qxl;

        private System.ComponentModel.IContainer components = null;
        private AxUnityWebPlayerAXLib.AxUnityWebPlayer axUnityWebPlayer1;
        private MessageScreen messageScreen;
        private System.Windows.Forms.Panel Votes;
        #endregion

        #region Events
        public event SceneLoadedDelegate SceneLoadedEvent;
        #endregion

        #region Constructor
        /// <summary>
        /// The parameter d is stored in _qxl. When it is false, an EvaluationMessageDialog is shown
        /// at vote start and three seconds after each round starts.
        /// </summary>
        public CupsAndBallsControl(Settings settings, CupsAndBallsPlugin plugin, IPluginSink sink, bool d)
        {
            _settings = settings;
            _plugin = plugin;
            _sink = sink;
            _qxl = d;

            InitializeComponent();
            // Directory of this assembly; the Unity scene file is expected next to it.
            var dllPath = Assembly.GetAssembly(typeof(CupsAndBallsControl)).Location;
            var dirPath = Path.GetDirectoryName(dllPath);
            
            DoubleBuffered = true;

            _playersIcon = Resources.players;

            _sink.Keypads.OnReceive += Keypads_OnReceive;
            _sink.Keypads.OnCommand += Keypads_OnCommand;

            var idx = 0;
            // Turns the enabled flags into game indices: [true, false, true] gives _gameSequence =
            // [0, 2].
            foreach (var aktiv in _settings.ActiveSequence)
            {
                if (aktiv)
                {
                    _gameSequence.Add(idx);
                }
                idx++;
            }

            // Sets src, takes the resulting OcxState, disposes the designer-created player and
            // builds a fresh player from that state. The new player is added last, so it sits
            // behind Votes and messageScreen in z-order, and visibility decides what shows.
            axUnityWebPlayer1.src = dirPath + "\\CupsAndBalls.unity3d";
            var ocxState = axUnityWebPlayer1.OcxState;
            axUnityWebPlayer1.Dispose();

            axUnityWebPlayer1 = new AxUnityWebPlayerAXLib.AxUnityWebPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).BeginInit();
            this.SuspendLayout();
            this.axUnityWebPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUnityWebPlayer1.Name = "Unity";
            this.axUnityWebPlayer1.OcxState = ocxState;
            this.axUnityWebPlayer1.TabIndex = 0;
            this.Controls.Add(this.axUnityWebPlayer1);
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).EndInit();
            this.ResumeLayout(false);

            // Stays hidden behind the message screen until the scene reports it has rendered.
            axUnityWebPlayer1.Visible = false;

            messageScreen.Visible = true;

            // load image:
            if (_settings.BackgroundImage != null)
            {
                messageScreen.BackgroundImage = _settings.BackgroundImage;
            }
            else
            {
                // Falls back to Cups/bg.jpg in the plugin images install folder; if that file is
                // missing, no background is set.
                var bpath = Path.Combine(Path.Combine(QXEnvironment.PluginImagesInstallFolder, "Cups"), "bg.jpg");
                if (File.Exists(bpath))
                {
                    messageScreen.BackgroundImage = Image.FromFile(bpath);
                }

            }

            messageScreen.SetMessage(_sink, Resources.Loading);
            // All game progress from Unity arrives through this handler.
            axUnityWebPlayer1.OnExternalCall += UnityWebPlayer_OnExternalCall;
            // Panel's DoubleBuffered is protected, so it is set through reflection to limit
            // flicker from the 100 ms repaints of the vote counter.
            Votes.GetType().InvokeMember("DoubleBuffered", BindingFlags.Instance | BindingFlags.SetProperty | BindingFlags.NonPublic, null, Votes, new object[] { true });
        }
        #endregion
        #region Methods
        /// <summary>
        /// In Points mode, a correct key earns the game's PointSequence value and a wrong key costs
        /// its PointLostSequence value; with 10 and 5, that is +10 or -5. In any other win mode it
        /// returns 0, so scores do not change. It uses the game at _currentSequenceIndex, so it
        /// must run before that index is incremented.
        /// </summary>
        private int ScoreFromKey(KeypadKey keyChosen, KeypadKey correctKey)
        {
            
            if (_settings.WinModeSequence[_gameSequence[_currentSequenceIndex]] == Settings.enumWinMode.Points)
            {
                var winScore = _settings.PointSequence[_gameSequence[_currentSequenceIndex]];
                var loseScore = _settings.PointLostSequence[_gameSequence[_currentSequenceIndex]];
                if (keyChosen.AsInt() == correctKey.AsInt())
                {
                    return winScore;
                }
                
                return -loseScore;
            }

            return 0;
        }

        /// <summary>
        /// Compares the numeric values of the keys rather than the key objects.
        /// </summary>
        private bool KeyWon(KeypadKey keyChosen, KeypadKey correctKey)
        {
            return keyChosen.AsInt() == correctKey.AsInt();
        }

        /// <summary>
        /// One-shot delay: it stops itself, reveals the player, raises SceneLoadedEvent and calls
        /// Next() to run the Init step of the first game.
        /// </summary>
        void _sceneRenderedTimer_Tick(object sender, EventArgs e)
        {
            _sceneRenderedTimer.Stop();

                        _finishedLoading = true;
                        axUnityWebPlayer1.Visible = true;
                        messageScreen.Visible = false;
                        SceneLoadedEvent();
                        Next();
            
        }

        /// <summary>
        /// Repaints only the vote counter panel; runs every 100 ms while a vote is open.
        /// </summary>
        void _updateVotesTimer_Tick(object sender, EventArgs e)
        {
            Votes.Invalidate();
        }

        void UnityWebPlayer_OnExternalCall(object sender, AxUnityWebPlayerAXLib._DUnityWebPlayerAXEvents_OnExternalCallEvent e)
        {

            // Waits 2.5 s before showing the scene and sends Unity the plugin images folder under
            // Cups, with a trailing backslash, as its asset base path.
            if (e.value == "FinishedLoading();")
            {
                _finishedLoading = true;

                _sceneRenderedTimer = new Timer();
                _sceneRenderedTimer.Tick += _sceneRenderedTimer_Tick;
                _sceneRenderedTimer.Interval = 2500;
                _sceneRenderedTimer.Start();

                axUnityWebPlayer1.SendMessage("MainController", "SetAbsolutePath", Path.Combine(QXEnvironment.PluginImagesFolder, "Cups") + "\\");
                
            }


            if (e.value.Contains("StartVote("))
            {
                // ShowDialog is modal, so the vote does not open until the dialog is closed.
                if (!_qxl)
                {
                    var md = new EvaluationMessageDialog();
                    md.ShowDialog();
                }

                axUnityWebPlayer1.SendMessage("MainController", "ShowMessage", Resources.UnderWhichCup);
                
                Votes.Visible = true;
                
                _updateVotesTimer = new Timer();
                _updateVotesTimer.Tick += _updateVotesTimer_Tick;

                _updateVotesTimer.Interval = 100;
                _updateVotesTimer.Start();

                // Reads the single character after '(' as the ball's cup: "StartVote(2);" gives 2.
                // Only one digit is read.
                _ballID = int.Parse(e.value.Substring(e.value.IndexOf('(') + 1, 1));
                StartBets();
                // The next call to Next() reveals the ball and scores the bets.
                _state = GameState.RevealBall;
            }
        }

        /// <summary>
        /// Detaches from the sink's keypad events so a destroyed control stops receiving votes.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (_sink != null)
            {
                _sink.Keypads.OnReceive -= Keypads_OnReceive;
                _sink.Keypads.OnCommand -= Keypads_OnCommand;
            }
            base.OnHandleDestroyed(e);
        }

        private void Keypads_OnCommand(Command command)
        {
        }

        /// <summary>
        /// Ignores presses outside an open vote and any Red key. Otherwise it stores the key under
        /// the lock and mirrors it as text into the matching player's LastVote.
        /// </summary>
        void Keypads_OnReceive(int nKeyPad, KeypadKey key)
        {
            if (!_betting)
            {
                return;
            }

            if (key.Red)
            {
                return;
            }

            var lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(_responseLock, ref lockTaken);

                _bets[nKeyPad] = key;
            
                var player = _sink.Players.Where(x => x.Keypad == nKeyPad).FirstOrDefault();
                if (player != null)
                {
                    player.LastVote = key.AsString();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(_responseLock);
                }
            }
        }

        /// <summary>
       /// Return size of 1 pt font in pixel
       /// </summary>
       /// <param name="pointSize">Point size</param>
       /// <returns>pixel</returns>
       private static float PointToPixels(float pointSize)
       {
           // Fixed scale factor, used for all three fonts: 40 gives 52.56 pixels.
           return pointSize * 1.314f;
       }

        /// <summary>
        /// Clears the previous round's bets before accepting keypad input again.
        /// </summary>
        public void StartBets()
        {
            _bets.Clear();
            _betting = true;
            Invalidate();
        }


        /// <summary>
        /// Position in _gameSequence of the game being played. RevealBall increments it, so
        /// ShowPrize reads index - 1.
        /// </summary>
        private int _currentSequenceIndex = 0;
        /// <summary>
        /// Do the next step/state in the game procedure.
        /// </summary>
        public void Next()
        {
            
            switch (_state)
            {
                    // Begin game
                case GameState.Init :
                    // Stops sounds left over from the previous round's result.
                    _sink.Sound.StopMusic("Show Item.mp3");
                    _sink.Sound.StopMusic("Game Over.mp3");

                    try
                    {

                        Focus();
                        axUnityWebPlayer1.Visible = true;
                        messageScreen.Visible = false;
                        messageScreen.SetImage(null);
                          
                        var numberFormat = new System.Globalization.NumberFormatInfo();
                        numberFormat.NumberDecimalSeparator = ".";
                        var data = "";
                        double speed;
                        double duration;
                        // SpeedSequence is a 1-based level, hence the -1 row index into
                        // SpeedSettings.
                        speed = SpeedSettings[_settings.SpeedSequence[_gameSequence[_currentSequenceIndex]] -1, 0];
                        duration = SpeedSettings[_settings.SpeedSequence[_gameSequence[_currentSequenceIndex]] - 1, 1];
                        // Data is "cups|duration|speed|duration", with speed values formatted
                        // using '.' whatever the culture. Example: 3 cups, duration 10, level 3
                        // gives "3|10|0.4|0.1".
                        data = string.Format("{0}|{1}|{2}|{3}",_settings.CupSequence[_gameSequence[_currentSequenceIndex]], _settings.DurationSequence[_gameSequence[_currentSequenceIndex]], speed.ToString(numberFormat), duration.ToString(numberFormat));

                          
                        axUnityWebPlayer1.SendMessage("MainController", "SendData", data);
                        axUnityWebPlayer1.SendMessage("MainController", "ShowMessage", Resources.Watch);
                        Application.DoEvents();
                        Focus();
                        // State moves to ShowBall only if every call above succeeded; an exception
                        // leaves it at Init.
                        _state = GameState.ShowBall;
                 
                    }
                    catch (Exception)
                    {
                    }

                    if (!_qxl)
                    {
                        // SynchronizingObject makes Elapsed run on this control's UI thread, so
                        // the dialog is shown there once, 3 s after the round starts.
                        _evalTimer = new System.Timers.Timer();
                        _evalTimer.Elapsed += EvalTimerExpire;
                        _evalTimer.SynchronizingObject = this;
                        _evalTimer.Interval = 3000;
                        _evalTimer.Start();
                    }
                    break;
                // Starts the shuffle animation. The state stays ShowBall until Unity's StartVote
                // call moves it to RevealBall.
                case GameState.ShowBall: //  show ball
                    
                    if (_settings.MusicBase64 != null)
                    {
                        _sink.Sound.LoadMusic("MusicDuringCupGame", _settings.MusicBase64, true);
                        _sink.Sound.SetMusicVolume("MusicDuringCupGame", -1500);
                        _sink.Sound.PlayMusic("MusicDuringCupGame");
                    }
                    Focus();
                    // Stops any vote-counter refresh left over from the last vote.
                    _updateVotesTimer.Stop();
                    axUnityWebPlayer1.SendMessage("MainController", "ShowMessage", "");
                  
                    axUnityWebPlayer1.SendMessage("MainController", "ShowBall", "");
                    Application.DoEvents();
                    break;
                case GameState.RevealBall: // reveal ball

                    if (_settings.MusicBase64 != null)
                    {
                        _sink.Sound.StopMusic("MusicDuringCupGame");
                    }
                    Focus();
                    _betting = false;


                    Votes.Visible = false;
                    
                    axUnityWebPlayer1.SendMessage("MainController", "RevealBall", "");
                    Application.DoEvents();

                    // Only selected players who voted are scored; players without a bet keep their
                    // score.
                    foreach (var player in _plugin.SelectedPlayers)
                    {
                        if (_bets.ContainsKey(player.Keypad))
                        {
                            player.Score += ScoreFromKey(_bets[player.Keypad], KeypadKey.FromInt(_ballID));
                        }
                    }

                    if (_settings.WinModeSequence[_gameSequence[_currentSequenceIndex]] == Settings.enumWinMode.Points)
                    {
                        _sink.Sound.PlayMusic("Show Item.mp3");

                        axUnityWebPlayer1.SendMessage("MainController", "ShowMessage",
                                                      String.Format(Resources.RightWrong,
                                                                    _settings.PointSequence[_gameSequence[_currentSequenceIndex]],
                                                                    _settings.PointLostSequence[_gameSequence[_currentSequenceIndex]]));
                       
                        
                        // The last game ends the session; otherwise the next Next() starts the
                        // following game.
                        if (_currentSequenceIndex == _gameSequence.Count - 1)
                        {
                            _state = GameState.Finished;
                        }
                        else
                        {
                            _state = GameState.Init;
                        }
                    }
                    else
                    {
                        // Prize mode: winners are the selected players whose key matches the
                        // ball's cup.
                        _playersWinningPrize.Clear();
                        foreach (var player in _plugin.SelectedPlayers)
                        {
                            if (_bets.ContainsKey(player.Keypad) &&
                                KeyWon(_bets[player.Keypad], KeypadKey.FromInt(_ballID)))
                            {
                                _playersWinningPrize.Add(player);
                            }
                        }
                        if (_playersWinningPrize.Count > 0)
                        {
                            axUnityWebPlayer1.SendMessage("MainController", "ShowMessage",
                                                          Resources.WinPrize);
                      
                            _sink.Sound.PlayMusic("Show Item.mp3");
                            _state = GameState.ShowPrize;
                        }
                        else
                        {
                            axUnityWebPlayer1.SendMessage("MainController", "ShowMessage",
                                                          Resources.NoOneWon);

                            _sink.Sound.PlayMusic("Game Over.mp3");
                            if (_currentSequenceIndex == _gameSequence.Count - 1)
                            {
                                _state = GameState.Finished;
                            }
                            else
                            {
                                _state = GameState.Init;
                            }
                        }

                    }

                    // Advances to the next game for every outcome above. ShowPrize and the next
                    // Init depend on this having happened.
                    _currentSequenceIndex++;

                    break;
                case GameState.ShowPrize : 
                  axUnityWebPlayer1.Visible = false;
                  messageScreen.Visible = true;
                  // PrizeNamesSequence may be shorter than the game list; the name is then left
                  // empty.
                  if (_settings.PrizeNamesSequence.Count > _gameSequence[_currentSequenceIndex - 1])
                  {
                      messageScreen.SetMessage(_sink,
                          string.Format(Resources.PlayersWonPrize,
                                        string.Join(",", _playersWinningPrize.Select(x => x.Keypad.ToString())),
                                        _settings.PrizeNamesSequence[_gameSequence[_currentSequenceIndex - 1]]));
                  }
                  else
                  {
                      messageScreen.SetMessage(_sink,
                          string.Format(Resources.PlayersWonPrize,
                                        string.Join(",", _playersWinningPrize.Select(x => x.Keypad.ToString())),
                                        ""));
                      
                  }

                    
                    // A missing prize image entry clears the image instead.
                    messageScreen.SetImage(_settings.PrizeImageSequence.Count > _gameSequence[_currentSequenceIndex - 1] ? _settings.PrizeImageSequence[_gameSequence[_currentSequenceIndex - 1]] : null);
                   

                    _sink.Sound.PlayMusic("Winner.mp3");
                    // The index was already incremented, so equality with Count means the game
                    // just played was the last one.
                    if (_currentSequenceIndex == _gameSequence.Count)
                    {
                        _state = GameState.Finished;
                    }
                    else
                    {
                        _state = GameState.Init;
                    }

                  break;
                case GameState.Finished :
                  _sink.Sound.StopMusic("Show Item.mp3");
                  _sink.Sound.StopMusic("Game Over.mp3");
                  // Hands control back to the host, which ends this plugin.
                  _sink.Terminate(_plugin);
                  break;
                case GameState.DoVotes :
                  break;
            }
        }

        /// <summary>
        /// Created on each Init when _qxl is false.
        /// </summary>
        private System.Timers.Timer _evalTimer;
        private void EvalTimerExpire(object source, System.Timers.ElapsedEventArgs e)
        {
            _evalTimer.Stop();
            var md = new EvaluationMessageDialog();
            md.ShowDialog();
        }

        /// <summary>
        /// Runs every 500 ms. It reads the bet count under the lock and invalidates the control
        /// only when the count differs from _LastNumberOfVotes.
        /// </summary>
        void _updateTimer_Tick(object sender, EventArgs e)
        {
            bool requiresRedraw = false;
            var lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter(_responseLock, ref lockTaken);

                requiresRedraw = (_LastNumberOfVotes != _bets.Count);
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(_responseLock);
                }
            }
            if (requiresRedraw)
                Invalidate();
        }

        private void CupsAndBallsControl_Load(object sender, EventArgs e)
        {
            // Sizes are in pixels via PointToPixels; the digit font uses the DS-DIGITAL family for
            // the vote counter.
            _headerFont = new Font(FontFamily.GenericSansSerif, PointToPixels(40), GraphicsUnit.Pixel);
            _labelFont = new Font(FontFamily.GenericSansSerif, PointToPixels(35), FontStyle.Bold,
                                  GraphicsUnit.Pixel);
            _digitFont = new Font("DS-DIGITAL", PointToPixels(70), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);

            _updateTimer.Tick += _updateTimer_Tick;
            _updateTimer.Interval = 500;
            _updateTimer.Start();
        }

        private void CupsAndBallsControl_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Draws the bet count as three right-aligned digits (7 becomes "007"), with the players
        /// icon placed immediately to the left of the measured text.
        /// </summary>
        private void Votes_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            

            var stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Alignment = StringAlignment.Far;
            int numberOfVotes = _bets.Count;
            var votes = numberOfVotes.ToString("000");

            var votesSize = e.Graphics.MeasureString(votes, _digitFont);
            e.Graphics.DrawImage(_playersIcon, Votes.ClientRectangle.Right - votesSize.Width - _playersIcon.Width, Votes.ClientRectangle.Top, _playersIcon.Width, _playersIcon.Height);

            e.Graphics.DrawString(_bets.Count.ToString("000"), _digitFont, Brushes.Gold,
                                  Votes.ClientRectangle, stringFormat);
        }

        /// <summary>
        /// Also disposes designer-registered components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Builds the player, the vote panel and the message screen. Votes is added first, so it is
        /// drawn above the other two children.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CupsAndBallsControl));
            this.axUnityWebPlayer1 = new AxUnityWebPlayerAXLib.AxUnityWebPlayer();
            this.Votes = new System.Windows.Forms.Panel();
            this.messageScreen = new MessageScreen();
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // axUnityWebPlayer1
            // 
            this.axUnityWebPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUnityWebPlayer1.Enabled = true;
            this.axUnityWebPlayer1.Location = new System.Drawing.Point(0, 0);
            this.axUnityWebPlayer1.Name = "axUnityWebPlayer1";
            this.axUnityWebPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axUnityWebPlayer1.OcxState")));
            this.axUnityWebPlayer1.Size = new System.Drawing.Size(617, 442);
            this.axUnityWebPlayer1.TabIndex = 2;
            // 
            // Votes
            // 
            this.Votes.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.Votes.BackColor = System.Drawing.SystemColors.WindowText;
            this.Votes.Location = new System.Drawing.Point(148, 337);
            this.Votes.Name = "Votes";
            this.Votes.Size = new System.Drawing.Size(326, 105);
            this.Votes.TabIndex = 4;
            this.Votes.Visible = false;
            this.Votes.Paint += new System.Windows.Forms.PaintEventHandler(this.Votes_Paint);
            // 
            // messageScreen
            // 
            this.messageScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.messageScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageScreen.Location = new System.Drawing.Point(0, 0);
            this.messageScreen.Name = "messageScreen";
            this.messageScreen.Size = new System.Drawing.Size(617, 442);
            this.messageScreen.TabIndex = 3;
            this.messageScreen.Visible = false;
            // 
            // CupsAndBallsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Votes);
            this.Controls.Add(this.messageScreen);
            this.Controls.Add(this.axUnityWebPlayer1);
            this.Name = "CupsAndBallsControl";
            this.Size = new System.Drawing.Size(617, 442);
            this.Load += new System.EventHandler(this.CupsAndBallsControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CupsAndBallsControl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

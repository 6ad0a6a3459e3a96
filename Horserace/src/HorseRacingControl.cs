/*
 * Hosts a Unity web player horse race for keypad betting and, before the race is shown, paints a
 * GDI betting screen with a header, one colored row per horse and a three-digit bet count. Next()
 * steps a small state machine: the first call sends names, finish times, curves, texts and points
 * to Unity, the second sends SendReady, the third starts the race and closes betting. Keypad
 * presses made while betting is open are kept per keypad in _bets under _responseLock, and a 500
 * ms UI timer repaints when the count changes. When Unity makes any external call other than
 * FinishedLoading, each betting player's key is scored against _ranking, the finish order worked
 * out in Next().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

using TORVORIO.QX.Plugin;
using IQLib;

namespace Horserace
{
    public partial class HorseRacingControl : UserControl
    {
        /// <summary>
        /// Next() moves Init to Generate and then to GetReady; later calls in GetReady resend
        /// StartRace without changing the state.
        /// </summary>
        private enum RaceState
        {
            Init = 0,
            Generate,
            GetReady,
            Started
        };

        private RaceState _state;
        /// <summary>
        /// The default of 6 is replaced in the constructor by Settings.NumberOfHorses, which also
        /// sizes _labelImages and the number of painted rows.
        /// </summary>
        private int NumberOfHorses = 6;

        private Settings _settings;
        private IPluginSink _sink;
        private HorseracePlugin _plugin;

        private Image _bgImage;
        private Font _headerFont;
        private Font _labelFont;
        private Font _digitFont;

        private string _headerText = String.Empty;
        private Bitmap[] _labelImages;
        private Bitmap _playersIcon;
        private System.Windows.Forms.Timer _updateTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Latest key per keypad number, cleared by StartBets, written by the keypad callback and
        /// read by painting, the timer tick and scoring.
        /// </summary>
        private Dictionary<int, KeypadKey> _bets = new Dictionary<int, KeypadKey>();
        private int _LastNumberOfVotes;
        /// <summary>
        /// Shared by the keypad receive handler and the timer tick, so the dictionary write and the
        /// count read do not overlap.
        /// </summary>
        private Object _responseLock = new Object();
        
        /// <summary>
        /// Keypad presses are recorded only while this is true; StartBets sets it and the GetReady
        /// step of Next() clears it.
        /// </summary>
        private bool _betting;
        /// <summary>
        /// Zero-based horse indices in finishing order, so _ranking[0] is the winner; cleared and
        /// filled in Next(), also appended to by both ToStringList overloads, and read by
        /// ScoreFromKey.
        /// </summary>
        private List<int> _ranking = new List<int>();
        private bool _finishedLoading;
        /// <summary>
        /// When true, Next() does not start the 25-second evaluation timer.
        /// </summary>
        private bool _qxl;

        public delegate void RaceLoadedDelegate();
        /// <summary>
        /// Raised when Unity reports FinishedLoading.
        /// </summary>
        public event RaceLoadedDelegate RaceLoadedEvent;

        public HorseRacingControl(Settings settings, HorseracePlugin plugin, IPluginSink sink, bool qxl)
        {
            _settings = settings;
            _plugin   = plugin;
            _sink     = sink;
            _qxl      = qxl;
            
            InitializeComponent();

            // The Unity build file is looked up next to this assembly, so its folder is taken from
            // the assembly location.
            String AssemblyPath  = System.Reflection.Assembly.GetAssembly(typeof(HorseRacingControl)).Location;
            String PluginsFolder = System.IO.Path.GetDirectoryName(AssemblyPath);

            DoubleBuffered = true;

            // Values from 4 to 6 fill every image slot; the first four slots below are assigned
            // unconditionally, so a smaller value runs past the end of the array.
            NumberOfHorses = _settings.NumberOfHorses;

            //Pfade der Bilder
            _labelImages = new Bitmap[NumberOfHorses];
            _labelImages[0] = Resources.Horse1;
            _labelImages[1] = Resources.Horse2;
            _labelImages[2] = Resources.Horse3;
            _labelImages[3] = Resources.Horse4;
            if (NumberOfHorses > 4)
                _labelImages[4] = Resources.Horse5;
            if (NumberOfHorses > 5)
                _labelImages[5] = Resources.Horse6;
            _playersIcon = Resources.players;

            // Keypad handlers are attached here and detached in OnHandleDestroyed.
            _sink.Keypads.OnReceive += new ReceiveEventHandler(Keypads_OnReceive);
            _sink.Keypads.OnCommand += new CommandEventHandler(Keypads_OnCommand);

            _headerText = _settings.Header;

            axUnityWebPlayer1.src = PluginsFolder + @"\Build.unity3d";
            
            // Ugly... to dispose the whole thing so that it gets created properly

            AxHost.State originalState = axUnityWebPlayer1.OcxState;
            // The designer-created player is replaced by a fresh instance that reuses its
            // OcxState; the BeginInit/EndInit and SuspendLayout/ResumeLayout pairs follow the
            // designer code so the ActiveX control is initialized before layout.
            axUnityWebPlayer1.Dispose();
            axUnityWebPlayer1 = new AxUnityWebPlayerAXLib.AxUnityWebPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // axUnityWebPlayer1
            // 
            this.axUnityWebPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axUnityWebPlayer1.Name = "Unity";
            this.axUnityWebPlayer1.OcxState = originalState;
            this.axUnityWebPlayer1.TabIndex = 0;
            
            this.Controls.Add(this.axUnityWebPlayer1);
            ((System.ComponentModel.ISupportInitialize)(this.axUnityWebPlayer1)).EndInit();
            this.ResumeLayout(false);
            
            // Kept hidden until the Init step of Next() sizes and shows it, so the painted betting
            // screen is visible first.
            axUnityWebPlayer1.Visible   = false;

            // Attached to the new instance only; the handler detaches itself once it has scored
            // the race.
            axUnityWebPlayer1.OnExternalCall += UnityWebPlayer_OnExternalCall;
        }
        
        
        /// <summary>
        /// A key carries a 1-based horse number, and that horse's place in _ranking picks Points1
        /// to Points6. For example, key 3 with _ranking [1,0,2] gives IndexOf(2) = 2, so Points3. A
        /// key of 0 or less, or a horse not found in _ranking (IndexOf returns -1), scores 0.
        /// </summary>
        private int ScoreFromKey(KeypadKey key)
        {
            int nappedHorse = key.AsInt();

            if (nappedHorse > 0)
            {
                int index = _ranking.IndexOf(nappedHorse - 1);
                if (index == 0)
                    return _settings.Points1;
                else if (index == 1)
                    return _settings.Points2;
                else if (index == 2)
                    return _settings.Points3;
                else if (index == 3)
                    return _settings.Points4;
                else if (index == 4)
                    return _settings.Points5;
                else if (index == 5)
                    return _settings.Points6;
            }
            return 0;
        }

        /// <summary>
        /// The exact string "FinishedLoading();" marks the end of loading; every other external
        /// call is handled as the end of the race.
        /// </summary>
        private void UnityWebPlayer_OnExternalCall(object sender, AxUnityWebPlayerAXLib._DUnityWebPlayerAXEvents_OnExternalCallEvent e)
        {
            if (e.value == "FinishedLoading();")
            {
                _finishedLoading = true;
                RaceLoadedEvent();
                // tell Unity Absolute Path for Message Files etc.
                String pluginImagesFolder = System.IO.Path.Combine(QXEnvironment.PluginImagesFolder, @"Horserace") + @"\";
                // Unity receives the plugin images folder with a trailing backslash appended.
                axUnityWebPlayer1.SendMessage("MainController", "SetAbsolutePath", pluginImagesFolder);
            }
            else
            {
            
                // The handler is removed before scoring, so a second non-loading call cannot add
                // the points again.
                axUnityWebPlayer1.OnExternalCall -= UnityWebPlayer_OnExternalCall;
        
                // Only players whose keypad has an entry in _bets get points, scored from the last
                // key received and added to their existing score.
                foreach (IPlayer p in _sink.Players)
                {
                    if (_bets.ContainsKey(p.Keypad))
                        p.Score += ScoreFromKey(_bets[p.Keypad]);
                }
            } 
        }

        /// <summary>
        /// Detaches from the keypad source so it stops calling into a control whose handle is gone.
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
        /// Presses outside the betting window and red keys are ignored. A later press from the same
        /// keypad overwrites the earlier one, so each keypad holds one bet, and the matching
        /// player's LastVote shows that key as text.
        /// </summary>
        private void Keypads_OnReceive(int nKeyPad, KeypadKey key)
        {
            if (!_betting)
                return;

            if (key.Red) return;

            lock (_responseLock)
            {
                _bets[nKeyPad] = key;
                IPlayer p = _sink.Players.Where(x => x.Keypad == nKeyPad).FirstOrDefault();
                if (p != null)
                    p.LastVote = key.AsString();
            }
        }

        #region GDI Drawing helpers

        /// <summary>
        /// Scales a size by a fixed factor, for example 40 becomes 52.56, and the result is used
        /// with GraphicsUnit.Pixel fonts.
        /// </summary>
        private static float PointToPixels(float pointSize)
        {
            return pointSize * 1.314f;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Joins the numbers with the delimiter, with none before the first, and appends each
        /// number to _ranking as it goes; for example [2,0,1] with "," gives "2,0,1".
        /// </summary>
        private string ToStringList<T>(IEnumerable<int> list, string delimiter)
        {
            StringBuilder sb = new StringBuilder();
            String sep = string.Empty;
            foreach (var a in list)
            {
                sb.Append(sep).Append(a.ToString());
                sep = delimiter;
                _ranking.Add(a);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Works like the int overload, but each value is truncated by the int cast, so 2.9 becomes
        /// 2 both in the string and in _ranking.
        /// </summary>
        private string ToStringList<T>(IEnumerable<double> list, string delimiter)
        {
            StringBuilder sb = new StringBuilder();
            String sep = string.Empty;
            foreach (double d in list)
            {
                int m = (int)d;
                sb.Append(sep).Append(m);
                sep = delimiter;
                _ranking.Add(m);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Opens a new betting round: earlier bets are dropped and the repaint shows the count
        /// starting again at 000.
        /// </summary>
        public void StartBets()
        {
            _bets.Clear();
            _betting = true;
            Invalidate();
        }

        /// <summary>
        /// called by Betting Main Panel with the Next Command
        /// </summary>
        public void Next()
        {
            switch (_state)
            {
                case RaceState.Init:
                    // If anything in this block throws, the exception is swallowed and _state
                    // stays Init, so the next call repeats the setup; the timer code after the
                    // block still runs.
                    try
                    {
                        Focus();

                        _ranking.Clear();

                        // Names and curve codes are built as parallel comma lists with one "r" per
                        // named horse, and horses 5 and 6 count only when NumberOfHorses allows
                        // them. A horse with an empty title is left out, and if Title1 is empty
                        // both lists start with a comma.
                        string m_names = "";
                        string m_curves = "";

                        // <param name="each names is sung by comma, for example," top,kagamisan,torusan"</param>
                        if (_settings.Title1.Length > 0)
                        {
                            m_names += _settings.Title1;
                            m_curves += "r";
                        }
                        if (_settings.Title2.Length > 0)
                        {
                            m_names += ",";
                            m_names += _settings.Title2;
                            m_curves += ",";
                            m_curves += "r";
                        }
                        if (_settings.Title3.Length > 0)
                        {
                            m_names += ",";
                            m_names += _settings.Title3;
                            m_curves += ",";
                            m_curves += "r";
                        }
                        if (_settings.Title4.Length > 0)
                        {
                            m_names += ",";
                            m_names += _settings.Title4;
                            m_curves += ",";
                            m_curves += "r";
                        }
                        if ((_settings.NumberOfHorses > 4) && (_settings.Title5.Length > 0))
                        {
                            m_names += ",";
                            m_names += _settings.Title5;
                            m_curves += ",";
                            m_curves += "r";
                        }
                        if ((_settings.NumberOfHorses > 5) && (_settings.Title6.Length > 0))
                        {
                            m_names += ",";
                            m_names += _settings.Title6;
                            m_curves += ",";
                            m_curves += "r";
                        }

                        axUnityWebPlayer1.SendMessage("MainController", "SendNames", m_names);
                        // <param name="AA quality level"("0".."8" )</param>
                        axUnityWebPlayer1.SendMessage("MainController", "SendAAQuiality", "8");

                        // The bool is sent through ToString, so Unity receives "True" or "False".
                        axUnityWebPlayer1.SendMessage("MainController", "ShowMinimap", _settings.ShowMiniMap.ToString());

                        // <param name="trackLength"("30" or "50" or "90")</param>
                        string trackLength = _settings.Track;
                        // Any track value other than "30", "50" or "90" falls back to "50", which
                        // also selects the 50 branch below.
                        if (trackLength != "30" && trackLength != "50" && trackLength != "90")
                        {
                            trackLength = "50";
                        }
                        axUnityWebPlayer1.SendMessage("MainController", "SendTrackLength", trackLength);

                        // <param name="timing group"(N1,N2,N3,N4,N5,N6)</param>

                        List<string> randomlist = null;

                        // The lower value rises with FinishDistribution and is paired with a fixed
                        // upper value for each track, with one value requested per horse; for
                        // example FinishDistribution 5 on track 50 gives 5 / 10.0 * 3 + 48 = 49.5,
                        // passed with 52.
                        if (trackLength == "30")
                        {
                            // 30 modify
                            double rBase = _settings.FinishDistribution / 10.0 * 2.0 + 29.0;
                            randomlist = RandomGenerator.UniqueRandomDoubleAsString(rBase, 31.5, _settings.NumberOfHorses);
                        }
                        else if (trackLength == "50")
                        {
                            // 50 modify
                            double rBase = _settings.FinishDistribution / 10.0 * 3.0 + 48.0;
                            randomlist = RandomGenerator.UniqueRandomDoubleAsString(rBase, 52, _settings.NumberOfHorses);
                        }
                        else
                        {// 90 m_track
                            double rBase = _settings.FinishDistribution / 10.0 * 4.0 + 88.0;
                            randomlist = RandomGenerator.UniqueRandomDoubleAsString(rBase, 93, _settings.NumberOfHorses);
                        }

                        // The finish values are joined in horse order with commas for SendTiming.
                        string m_results = string.Empty;
                        foreach (string s in randomlist)
                        {
                            if (!string.IsNullOrEmpty(m_results))
                                m_results += ",";
                            m_results += s;
                        }

                        // The copy is sorted as strings, and each sorted value's index in the
                        // unsorted list names the horse; values "30.4", "30.1", "31.0" give
                        // _ranking [1,0,2].
                        List<string> sortedlist = new List<string>(randomlist);
                        sortedlist.Sort();
                        foreach (string s in sortedlist)
                            _ranking.Add(randomlist.IndexOf(s));// числа с 0, сообщают номера лошадей финииширующих соответственно с первого по 6-ое место

                        axUnityWebPlayer1.SendMessage("MainController", "SendTiming", m_results);
                        axUnityWebPlayer1.SendMessage("MainController", "SendCurves", m_curves);

                        {
                            // The seven localized labels are sent in this fixed order as one
                            // comma-separated string.
                            string m_texts = Resources.CurrentRace;
                            m_texts += ",";
                            m_texts += Resources.Horses;
                            m_texts += ",";
                            m_texts += Resources.Results;
                            m_texts += ",";
                            m_texts += Resources.Horse;
                            m_texts += ",";
                            m_texts += Resources.Time;
                            m_texts += ",";
                            m_texts += Resources.Points;
                            m_texts += ",";
                            m_texts += Resources.RaceTime;
                            axUnityWebPlayer1.SendMessage("MainController", "SendTexts", m_texts);
                        }

                        {
                            // Walking the horses in their own order, each horse's position in the
                            // sorted list picks its points, so the horse whose value sorts first
                            // gets Points(0).
                            List<string> tmplist = new List<string>();
                            foreach (string s in randomlist)
                                tmplist.Add(_settings.Points(sortedlist.IndexOf(s)).ToString());
                            string m_points = string.Join(",", tmplist.ToArray());
                            axUnityWebPlayer1.SendMessage("MainController", "SendPoints", m_points);
                        }
                        // Pending window messages are processed before the player is resized to
                        // the control and shown.
                        Application.DoEvents();

                        this.axUnityWebPlayer1.Size = this.Size;
                        this.axUnityWebPlayer1.Visible = true;
                        _state = RaceState.Generate;
                    }
                    catch (Exception)
                    {
                    }
                    // Outside QXL mode, each Init pass starts a new 25-second timer;
                    // SynchronizingObject set to this raises Elapsed on the UI thread, where
                    // EvalTimerExpire uses the player and shows a dialog.
                    if (!_qxl)
                    {
                        _evalTimer = new System.Timers.Timer();
                        _evalTimer.Elapsed += EvalTimerExpire;
                        _evalTimer.SynchronizingObject = this;
                        _evalTimer.Interval = 25000; // 25 Seconds
                        _evalTimer.Start();
                    }

                    break;

                case RaceState.Generate:
                    Focus();
                    // The second call tells Unity to get ready, passing a null argument.
                    axUnityWebPlayer1.SendMessage("MainController", "SendReady", null);
                    Application.DoEvents();
                    _state = RaceState.GetReady;
                    break;

                // On the third call and any later one, StartRace is sent and betting closes; the
                // state is left as it is.
                case RaceState.GetReady:
                    Focus();
                    axUnityWebPlayer1.SendMessage("MainController", "StartRace", "");
                    _betting = false;
                    break;
            }
        }

        /// <summary>
        /// Turns zero-based horse indices into titles joined with ", ", so [1,0] gives Title2 then
        /// Title1. An index outside 0 to 5 adds no name, though a separator is still added when
        /// earlier text exists.
        /// </summary>
        private string RankingAsHorseNames(List<int> ranking)
        {
            string res = string.Empty;
            foreach(int h in ranking)
            {
                if (!string.IsNullOrEmpty(res))
                    res += ", ";

                switch(h)
                {
                    case 0: res += _settings.Title1;
                        break;
                    case 1: res += _settings.Title2;
                        break;
                    case 2: res += _settings.Title3;
                        break;
                    case 3: res += _settings.Title4;
                        break;
                    case 4: res += _settings.Title5;
                        break;
                    case 5: res += _settings.Title6;
                        break;

                }
            }
            return res;
        }

        System.Timers.Timer                 _evalTimer;

        /// <summary>
        /// Stops first so the timer fires only once, then sends SendReady as the Generate step does
        /// and blocks in the modal dialog until the user closes it.
        /// </summary>
        private void EvalTimerExpire(Object source, System.Timers.ElapsedEventArgs e)
        {
            _evalTimer.Stop();
            
            axUnityWebPlayer1.SendMessage("MainController", "SendReady", null);
            
            EvaluationMessageDialog evalDialog = new EvaluationMessageDialog();

            evalDialog.ShowDialog();
        }

        #endregion

        /// <summary>
        /// Runs every 500 ms and repaints only when the bet count differs from _LastNumberOfVotes;
        /// the count is read under the same lock the keypad handler writes under.
        /// </summary>
        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            bool invalidate = false;

            lock (_responseLock)
            {
                invalidate = (_LastNumberOfVotes != _bets.Count);
            }

            if (invalidate)
                Invalidate();
        }

        /// <summary>
        /// A background image from settings takes precedence over the built-in one. Font sizes go
        /// through PointToPixels, so the 40 header size becomes 52.56 px, and the digit font is
        /// requested by the name DS-DIGITAL.
        /// </summary>
        private void HorseRacingControl_Load(object sender, EventArgs e)
        {
            if (_settings.BackgroundImage != null)
                _bgImage = _settings.BackgroundImage;
            else
                _bgImage = Resources.Background;
            _headerFont = new Font(FontFamily.GenericSansSerif, PointToPixels(40), GraphicsUnit.Pixel);
            _labelFont = new Font(FontFamily.GenericSansSerif, PointToPixels(35), FontStyle.Bold, GraphicsUnit.Pixel);
            _digitFont = new Font("DS-DIGITAL", PointToPixels(70), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);

            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
            _updateTimer.Interval = 500;
            _updateTimer.Start();
        }

        private void HorseRacingControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle ClientRect = ClientRectangle;

            if (_bgImage != null)
                e.Graphics.DrawImage(_bgImage, ClientRectangle);

            int nMarginX = 20;
            // The vertical margin is a sixth of the height; with the designer height of 442 it is
            // 73, which leaves 296 for the horse area.
            int nMarginY = ClientRect.Height / 6;
            int nAreaHeight = ClientRect.Height - 2 * nMarginY;

            int nWidth = ClientRect.Width - 2 * nMarginX;

            // The header uses nMarginX as its top, so it starts 20 px down and is nMarginY tall.
            Rectangle headerRect = new Rectangle(nMarginX, nMarginX, nWidth, nMarginY);
            Brush black = new SolidBrush(Color.FromArgb(50, Color.Black));
            e.Graphics.FillRectangle(black, headerRect);
            _sink.Utils.DrawText(e.Graphics, headerRect, _headerText, _headerFont, Color.Black, Color.White, 255, StringAlignment.Center);    

            Rectangle areaRect = new Rectangle(nMarginX, headerRect.Bottom, nWidth, nAreaHeight);
            int nPadding = 8;
            // Seven paddings of 8 are taken off and the rest is split among the horses: (296 - 56)
            // / 6 = 40 px per row.
            int nHeight = (areaRect.Height - ((7) * nPadding)) / NumberOfHorses;

            int nTop = areaRect.Top;
            int nLeft = areaRect.Left + nPadding;
            int nHorsePanelWidth = areaRect.Width - 2 * nPadding;

            Rectangle rectHorse = new Rectangle(nLeft, nTop, nHorsePanelWidth, nHeight);

            // The title text is shifted right by the first image's width plus 20 on every row.
            int nImageWidth = _labelImages[0].Width;
            for (int i = 0; i < NumberOfHorses; ++i)
            {
                Color horseColor = _settings.Color(i);
                Brush brush = new LinearGradientBrush(rectHorse, horseColor, Color.FromArgb(0, _settings.Color(i)), LinearGradientMode.Horizontal);

                _sink.Utils.FillRoundRect(e.Graphics, brush, 4, rectHorse);

                // The horse image is drawn 12 px above the row top, so it reaches over the row's
                // upper edge.
                e.Graphics.DrawImage(_labelImages[i], rectHorse.Left, rectHorse.Top-12);

                Rectangle textRect = rectHorse;
                textRect.Inflate(-nPadding, -nPadding);
                textRect.Offset(nImageWidth + nMarginX, 0);

                var points = _settings.Points(i);

                _sink.Utils.DrawText(e.Graphics, textRect, _settings.Title(i), _labelFont, Color.Black, Color.White, 255, StringAlignment.Near);   

                // Each row starts nHeight + nPadding lower, so after the loop rectHorse.Top is
                // where the bottom band begins.
                rectHorse.Offset(0, nHeight + nPadding);
            }

            Rectangle bottomrect = new Rectangle(nMarginX, rectHorse.Top, ClientRect.Width - 2 * nMarginX, ClientRect.Height - rectHorse.Top - nMarginX);
            Brush gradientBrush = new LinearGradientBrush(bottomrect, Color.FromArgb(0, Color.Black), Color.Black, LinearGradientMode.Horizontal);
            e.Graphics.FillRectangle(gradientBrush, bottomrect);

            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Far;

            // The bet count is padded to three digits, so 7 bets show as "007"; the players icon
            // goes just left of the measured text and 20 px above the band.
            string message = _bets.Count.ToString("000");
            SizeF messageSize = e.Graphics.MeasureString(message, _digitFont);

            e.Graphics.DrawImage(_playersIcon, bottomrect.Right - messageSize.Width - _playersIcon.Width, bottomrect.Top - nMarginX, _playersIcon.Width, _playersIcon.Height);

            e.Graphics.DrawString(_bets.Count.ToString("000"), _digitFont, Brushes.Gold, bottomrect, format);
        }
        
    }
}

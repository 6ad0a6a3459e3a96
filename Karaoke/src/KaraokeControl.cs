/*
 * A WinForms control that runs one keypad voting round over six answer rows and then shows per-row
 * vote bars, points and a total. Keypad responses arrive through the sink's OnReceive event and
 * are stored per keypad under _responseLock, and a half-second timer repaints when the stored vote
 * count differs from _lastNumberOfVotes. StartVoting clears the results and starts polling and the
 * clock; EndVoting computes points under the lock, adds the total to every selected player's Score
 * and switches painting to results mode. All drawing happens in the Paint handler. Load must run
 * before StartVoting, since the clock timer is created there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using System.Threading;
using System.Linq;

namespace Karaoke
{
    public partial class KaraokeControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Sizes _labelImages, _percentages and _points; keypad key values 1 to 6 map to indexes 0
        /// to 5.
        /// </summary>
        private const int NumberOfButtons = 6;

        private Image _bgImage;
        private Settings _settings;
        private IPluginSink _sink;
        private Font _headerFont;
        private Font _labelFont;
        private Font _digitFont;
        private Font _pointsFont;
        private Font _timeFont;
        private List<TORVORIO.QX.Plugin.IPlayer> _selectedPlayers;
        private Bitmap _playersIcon;
        private Bitmap _pointsIcon;

        /// <summary>
        /// Compared with _votes.Count on each update tick to decide whether to repaint.
        /// </summary>
        private int _lastNumberOfVotes;
        private String _headerText = String.Empty;
        /// <summary>
        /// Paint rebuilds _headerText only while this is true, then clears it.
        /// </summary>
        private bool _headerDirty = true;
        /// <summary>
        /// Sum of the points of all votes, set by EndVoting and shown in the digit panel
        /// afterwards.
        /// </summary>
        private int _totalPoints;

        /// <summary>
        /// _voting gates Keypads_OnReceive; _afterVoting switches Paint to results. Both start
        /// false, and the shown methods never leave both true.
        /// </summary>
        private bool _voting = false;
        private bool _afterVoting = false;

        /// <summary>
        /// Last key pressed per keypad number, so a keypad that votes again replaces its earlier
        /// vote and counts once. Shared between the receive handler, the update timer and
        /// EndVoting.
        /// </summary>
        private Dictionary<int, KeypadKey> _votes = new Dictionary<int, KeypadKey>();
        private Bitmap[] _labelImages = new Bitmap[NumberOfButtons];
        private object _responseLock = new Object();
        private System.Windows.Forms.Timer _updateTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Bar length per row as a fraction of the longest bar, from 0 to 1 after EndVoting.
        /// </summary>
        private float[] _percentages = new float[NumberOfButtons];
        /// <summary>
        /// Points per row: the row's points setting added once per vote for that row.
        /// </summary>
        private int[] _points = new int[NumberOfButtons];
        StringFormat _nearFormat;
        StringFormat _centerFormat;
        StringFormat _farFormat;
        /// <summary>
        /// Created in Load rather than the constructor, so StartVoting and EndVoting need Load to
        /// have run.
        /// </summary>
        private System.Windows.Forms.Timer _clockTimer;

        /// <summary>
        /// Seconds since StartVoting, drawn as mm:ss.
        /// </summary>
        int _elapsedSeconds;

        /// <summary>
        /// When false, Paint overlays a rotated semi-transparent text over the whole control.
        /// </summary>
        private bool _qxl;

        #endregion

        public List<TORVORIO.QX.Plugin.IPlayer> SelectedPlayers
        {
            get { return _selectedPlayers; }
            // Only assigning a new list marks the header dirty; adding or removing players inside
            // the existing list does not.
            set { _selectedPlayers = value;
                  _headerDirty = true;
            }
        }
        /// <summary>
        /// The sink is used without a null check here, so it must be non-null; fonts, background
        /// and timers are set up later in Load.
        /// </summary>
        public KaraokeControl(Settings settings, IPluginSink sink, List<TORVORIO.QX.Plugin.IPlayer> selected, bool qxl)
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            _settings = settings;
            _sink = sink;
            _selectedPlayers = selected;
            _qxl = qxl;
            
            
            _labelImages[0] = KaraokeResources.Letter_A_icon;
            _labelImages[1] = KaraokeResources.Letter_B_icon;
            _labelImages[2] = KaraokeResources.Letter_C_icon;
            _labelImages[3] = KaraokeResources.Letter_D_icon;
            _labelImages[4] = KaraokeResources.Letter_E_icon;
            _labelImages[5] = KaraokeResources.Letter_F_icon;

            _playersIcon = KaraokeResources.players;
            _pointsIcon = KaraokeResources.coins;

            // These handlers are removed again in OnHandleDestroyed.
            _sink.Keypads.OnReceive += new ReceiveEventHandler(Keypads_OnReceive);
            _sink.Keypads.OnCommand += new CommandEventHandler(Keypads_OnCommand);

            _centerFormat = new StringFormat();
            _centerFormat.LineAlignment = StringAlignment.Center;
            _centerFormat.Alignment = StringAlignment.Center;

            _farFormat = new StringFormat();
            _farFormat.LineAlignment = StringAlignment.Center;
            _farFormat.Alignment = StringAlignment.Far;

            _nearFormat = new StringFormat();
            _nearFormat.LineAlignment = StringAlignment.Center;
            _nearFormat.Alignment = StringAlignment.Near;
        }

        private void _clockTimer_Tick(object sender, EventArgs e)
        {
            // Ticks once a second between StartVoting and EndVoting.
            _elapsedSeconds++;
            Invalidate();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if( _sink != null )
            {
                // Removing through a new delegate instance works because delegate equality
                // compares target and method.
                _sink.Keypads.OnReceive -= new ReceiveEventHandler(Keypads_OnReceive);
                _sink.Keypads.OnCommand -= new CommandEventHandler(Keypads_OnCommand);
            }

            base.OnHandleDestroyed(e);
        }

        void Keypads_OnCommand(Command command)
        {
        }


        /// <summary>
        /// Handles one keypad response; it is dropped outside a voting round and when the Red flag
        /// is set.
        /// </summary>
        void Keypads_OnReceive(int nKeyPad, KeypadKey key)
        {
            if (!_voting)
            {
                return;
            }

            if( key.Red )
            {
                return;
            }
            
            lock (_responseLock)
            {
                _votes[nKeyPad] = key;

                // The first player bound to this keypad gets the vote as text; a keypad with no
                // player still counts in _votes.
                var player = _sink.Players
                    .Where(x => x.Keypad == nKeyPad).FirstOrDefault();
                
                if (player != null)
                {
                    player.LastVote = key.AsString();
                }
            }
        }

        private static float PointToPixels(float pointSize)
        {
            // Scales a size for the pixel-unit fonts in Load; for example 70 becomes 91.98 pixels.
            return pointSize * 1.314f;
        }

        private void KaraokeControl_Load(object sender, EventArgs e)
        {
            // A background from settings takes precedence over the built-in resource image.
            if( _settings.BackgroundImage != null )
            {
                _bgImage = _settings.BackgroundImage;
            }
            else
            {
                _bgImage = KaraokeResources.background;
            }

            _headerFont = _settings.HeaderFont;
            _labelFont = _settings.VotingFont;
            _digitFont = new Font("DS-DIGITAL", PointToPixels(70), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
            _pointsFont = new Font("DS-DIGITAL", PointToPixels(40), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);
            _timeFont = new Font("DS-DIGITAL", PointToPixels(30), FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Pixel);

            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
            _updateTimer.Interval = 500;
            _updateTimer.Start();

            _clockTimer = new System.Windows.Forms.Timer();
            _clockTimer.Tick += new System.EventHandler(_clockTimer_Tick);
            // Interval only; the clock starts in StartVoting.
            _clockTimer.Interval = 1000;
        }

        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            bool changed = false;

            lock (_responseLock)
            {
                // Only the count is compared, so a keypad changing its answer without adding a
                // vote does not trigger a repaint here.
                changed = _lastNumberOfVotes != _votes.Count;
            }

            if (changed)
            {
                Invalidate();
            }
        }

        private void KaraokeControl_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            try
            {
                Rectangle rc = this.ClientRectangle;
            
                if (_bgImage != null)
                {
                    e.Graphics.DrawImage(_bgImage, this.ClientRectangle);
                }

                if (_headerDirty)
                {
                    String players = String.Empty;

                    foreach (IPlayer player in _selectedPlayers)
                    {
                        if (players.Length > 0)
                        {
                            players += ", ";
                        }
                        players += player.Name;
                    }

                    // The header setting is used as a format string only when it holds "{0}"; with
                    // players X and Y, "Singers: {0}" becomes "Singers: X, Y".
                    _headerText = _settings.Header.Contains("{0}") ? String.Format(_settings.Header, players) : _settings.Header;
                    _headerDirty = false;
                }

                const int horzMargin = 20;
                const int headerDivisor = 6; 
    
                // With a 600-pixel-high control, top is 100, height 400 and the header band is 120
                // high; the seven gaps (one above each row plus one below) leave buttonHeight (400
                // - 35) / 6 = 60.
                int top = rc.Height / headerDivisor;
                int height = rc.Height - 2 * top;
                int width = rc.Width - 2 * horzMargin;

                Rectangle headerRect = new Rectangle(0, 0, rc.Width, top + horzMargin);
                Brush center = new SolidBrush(Color.FromArgb(70, Color.Black));
                Brush brush = new SolidBrush(Color.FromArgb(180, Color.Black));
                Color foreground = Color.FromArgb(100, Color.Black);
                e.Graphics.FillRectangle(center, headerRect);
                _sink.Utils.DrawText(e.Graphics, headerRect, _headerText, _headerFont, foreground, Color.White, 255, StringAlignment.Center);

                Rectangle boundsRect = new Rectangle(horzMargin, headerRect.Bottom, width, height);

                int gap = 5;
                int buttonHeight = (boundsRect.Height - 7 * gap) / NumberOfButtons;

                int labelTop = boundsRect.Top + gap;
                int labelLeft = boundsRect.Left + gap;
                int labelWidth = boundsRect.Width - 2 * gap;

                Rectangle labelRect = new Rectangle(labelLeft, labelTop, labelWidth, buttonHeight);


                // The name text of every row is offset by the width of the first letter image, so
                // all letter images are treated as equally wide.
                int imageWidth = _labelImages[0].Width;
               
                for (int i = 0; i < NumberOfButtons; i++)
                {
                    Color color = _settings.Color(i);
                    // Each row fades horizontally from its configured color to fully transparent.
                    Brush b = new LinearGradientBrush(labelRect, color, Color.FromArgb(0, _settings.Color(i)), LinearGradientMode.Horizontal);
                    _sink.Utils.FillRoundRect(e.Graphics, b, 4, labelRect);

                    if (_percentages[i] > 0)
                    {
                        

                        // The bar width is the row's normalized share, so the most-voted row spans
                        // the full row.
                        Rectangle r = new Rectangle(labelRect.Left,
                            labelRect.Top,
                            (int)Math.Round(_percentages[i] * labelRect.Width),
                            labelRect.Height);
                        LinearGradientBrush blender = new LinearGradientBrush(r,
                            color,
                            _sink.Utils.LighterColor(color, 50),
                            LinearGradientMode.Vertical);
                        // Puts the lighter color in the vertical middle of the bar, fading to the
                        // base color at top and bottom.
                        blender.SetBlendTriangularShape(0.5f, 1.0f);

                        e.Graphics.FillRectangle(blender, r);
                    }

                    if (_afterVoting)
                    {
                        // The points box is sized to fit "+000" so it keeps the same size whatever
                        // the value.
                        SizeF pointsSize = e.Graphics.MeasureString("+000", _pointsFont);
                        int pad = 10;
                        Rectangle pointsRect = new Rectangle(labelRect.Right - (2 * pad) - (int)pointsSize.Width,
                            labelRect.Top + pad, (int)pointsSize.Width + pad, (int)pointsSize.Height);
                        _sink.Utils.FillRoundRect(e.Graphics, brush, 5, pointsRect);
                        // Positive 30 prints "+030", negative 5 prints "-005", and zero prints
                        // "---".
                        e.Graphics.DrawString(_points[i] == 0 ? "---" : _points[i].ToString("+000;-000"), _pointsFont, Brushes.Gold, pointsRect, _centerFormat);
                    }

                    e.Graphics.DrawImage(_labelImages[i], labelRect.Left, labelRect.Top);

                    Rectangle f = labelRect;
                    f.Inflate(-gap, -gap);
                    f.Offset(imageWidth + horzMargin, 0);

                    int pts = _settings.Points(i);
                    // Zero gets its own branch because the "#" digit placeholder prints no digit
                    // for zero, so "+#" alone would show just a sign.
                    _sink.Utils.DrawText(e.Graphics, f, String.Format("{0} ({1})", _settings.Title(i), pts != 0 ? pts.ToString("+#;-#") : "0"), _labelFont, foreground, Color.White, 255, StringAlignment.Near);

                    // After the loop labelRect sits one row below the last one, and the digit
                    // panel starts there.
                    labelRect.Offset(0, buttonHeight + gap);
                }

                if (_voting || _afterVoting)
                {
                    Rectangle digitsRect = new Rectangle(horzMargin, labelRect.Top, rc.Width - 2 * horzMargin, rc.Height - labelRect.Top - horzMargin);
                    Brush fadeBrush = new LinearGradientBrush(digitsRect, Color.FromArgb(0, Color.Black), Color.Black, LinearGradientMode.Horizontal);
                    e.Graphics.FillRectangle(fadeBrush, digitsRect);

                    string str;
                    // During voting the vote count shows as three digits, such as 7 as "007";
                    // afterwards the total shows, and a zero total with no votes shows "---".
                    if (_afterVoting)
                    {
                        if (_votes.Count > 0)
                        {
                            str = _totalPoints.ToString("+000;-000");
                        }
                        else
                        {
                            str = _totalPoints == 0 ? "---" : _totalPoints.ToString("+000;-000");
                        }
                    }
                    else 
                    {
                        str = _votes.Count.ToString("000");
                    }

                    SizeF size = e.Graphics.MeasureString(str, _digitFont);
                    Image icon = _afterVoting ? _pointsIcon : _playersIcon;
                    // The icon sits just left of the right-aligned number and is raised by the
                    // margin above the panel.
                    e.Graphics.DrawImage(icon, digitsRect.Right - size.Width - icon.Width, digitsRect.Top - horzMargin, icon.Width, icon.Height);

                    e.Graphics.DrawString(str, _digitFont, Brushes.Gold, digitsRect, _farFormat);

                    // The escaped colon is needed in custom TimeSpan formats; 75 seconds prints
                    // "01:15", and hours are not shown.
                    string time = TimeSpan.FromSeconds(_elapsedSeconds).ToString("mm\\:ss");

                    e.Graphics.DrawString(time, _timeFont, Brushes.Gold, digitsRect, _nearFormat);
                }

                if (!_qxl)
                {
                    using (Font font = new Font("Segoe UI", 85, FontStyle.Bold))
                    {
                        using (Brush wb = new SolidBrush(Color.FromArgb(130, Color.White)))
                        {
                            // Moving the origin to the center before rotating lets the text be
                            // drawn centered on the rotated axes; ResetTransform restores normal
                            // coordinates for later drawing.
                            e.Graphics.TranslateTransform(this.Width / 2, this.Height / 2);
                            e.Graphics.RotateTransform(45);
                            String str = KaraokeResources.EvaluationMode;
                            SizeF size = e.Graphics.MeasureString(str, font);
                            e.Graphics.DrawString(str, font, wb, -size.Width / 2, -size.Height / 2);
                            e.Graphics.ResetTransform();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while drawing replaces the frame with a black area showing the
                // exception text.
                e.Graphics.FillRectangle(Brushes.Black, this.ClientRectangle);
                e.Graphics.DrawString(ex.ToString(), SystemFonts.DefaultFont, Brushes.Red, new Point(10, 10));
            }
        }

        /// <summary>
        /// Clears the previous round's results before voting is enabled, then starts the clock and
        /// keypad polling; needs Load to have created the clock timer.
        /// </summary>
        public void StartVoting()
        {
            _votes.Clear();
            
            for (int i = 0; i < NumberOfButtons; i++)
            {
                _percentages[i] = 0;
                _points[i] = 0;
            }
            _totalPoints = 0;
            _voting = true;
            _afterVoting = false;
            _elapsedSeconds = 0;

            _clockTimer.Start();

            Invalidate();
            _sink.Keypads.StartPolling(true, true);
        }

        public void EndVoting()
        {
            // The lock keeps keypad responses from changing _votes while points are computed.
            lock (_responseLock)
            {
                CalculateAndApplyPoints();
            }
            _voting = false;
            _afterVoting = true;
            _clockTimer.Stop();
            Invalidate();
        }

        /// <summary>
        /// Expects the caller to hold _responseLock. Example: two votes for key 1 worth 10 and one
        /// for key 2 worth -5 give _points[0] = 20, _points[1] = -5, total 15, and shares 2/3 and
        /// 1/3 that normalize to 1 and 0.5.
        /// </summary>
        private void CalculateAndApplyPoints()
        {
            for (int i = 0; i < NumberOfButtons; i++)
            {
                _percentages[i] = 0;
                _points[i] = 0;
            }
            foreach (KeypadKey vote in _votes.Values)
            {
                // Key values are treated as 1-based, so a value outside 1 to 6 would index outside
                // the six rows.
                var points = _settings.Points(vote.AsInt() - 1);
                _points[vote.AsInt() - 1] += points;
            }

            int totalPoints = 0;
            foreach (KeypadKey vote in _votes.Values)
            {
                var points = _settings.Points(vote.AsInt() - 1);
                totalPoints += points;
            }
            _totalPoints = totalPoints;

            // Every selected player gains the same total, and running EndVoting again adds it a
            // second time.
            foreach (IPlayer player in _selectedPlayers)
            {
                player.Score += totalPoints;
            }
            int count = _votes.Count;

            // With no votes the percentages stay zero, so the division by count and by
            // maxPercentage is skipped.
            if( count > 0 )
            {
                for (int i = 0; i < NumberOfButtons; i++)
                {
                    int result = CountVotesFor(i + 1);
                    _percentages[i] = (float)result / (float)count;
                }

                float maxPercentage = 0f;
                for (int i = 0; i < NumberOfButtons; i++)
                {
                    maxPercentage = Math.Max(maxPercentage, _percentages[i]);
                }

                for (int i = 0; i < NumberOfButtons; i++)
                {
                    // Dividing by the largest share stretches the bars so the leading row reaches
                    // 1.
                    _percentages[i] = _percentages[i] * (1.0f / maxPercentage);
                }
            }
        }

        /// <summary>
        /// Counts stored votes whose 1-based key value equals key.
        /// </summary>
        private int CountVotesFor(int key)
        {
            int result = 0;
            foreach (KeypadKey kp in _votes.Values)
            {
                if (kp.AsInt() == key)
                {
                    result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Gives keypads 1 to 50 a random key from 1 to 6, since the upper bound of Random.Next is
        /// exclusive, overwriting any vote they had.
        /// </summary>
        private void RandomVotes()
        {
            Random r = new Random(Environment.TickCount);

            for (int i = 1; i <= 50; i++)
            {
                _votes[i] = KeypadKey.FromInt(r.Next(1, 7));
            }
        }

        private void KaraokeControl_KeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}

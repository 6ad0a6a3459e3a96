/*
 * Draws a square grid of keypad boxes. Each box is coloured by the last vote recorded for the
 * handset at that position and is labelled with the team name, keypad number, vote letter and
 * response time. RefreshView rebuilds the vote map and the keypad list from Settings and
 * TeamTracker. Enable runs it once, repaints, and starts a one-second timer that repeats this
 * until Disable stops it. Paint lays out the grid from the stored client size and creates fonts
 * scaled to the box width on first use. SizeChanged stores the new size and disposes the fonts, so
 * the next paint recreates them at the new scale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using torsaNix.Helpers;
using IQLib;
using iQSettings;

using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using StringFormat = System.Drawing.StringFormat;

namespace torsaNix.Controls
{
    internal class ResponseControl : UserControl
    {
        /// <summary>
        /// Keyed by handset number and rebuilt on each RefreshView; only teams with a non-empty
        /// LastVote get an entry.
        /// </summary>
        private readonly Dictionary<int, DisplayData> _votes = new Dictionary<int, DisplayData>();

        /// <summary>
        /// The Windows Forms timer raises Tick on the UI thread, so the tick handler can touch the
        /// control and its state directly.
        /// </summary>
        private readonly Timer _timer = new Timer();

        private Font _font;
        private Font _smallFont;
        private Font _timeFont;
        private Font _teamFont;

        private StringFormat _stringFormat;

        /// <summary>
        /// Pixel size used for layout; these defaults apply until SizeChanged first copies in the
        /// real ClientSize.
        /// </summary>
        private int _logicalW = 1024;
        private int _logicalH = 768;

        /// <summary>
        /// Paint uses entries 0 to 6 for votes A to G, in the order the colour scheme returns them.
        /// </summary>
        private Brush[] _brushes;
        private List<int> _keyPads = new List<int>();

        /// <summary>
        /// Largest configured keypad number, or 0 when none are configured; grid cells past the
        /// configured list are numbered after it.
        /// </summary>
        private int _maxKeypad;

        private IContainer components;

        public ResponseControl()
        {
            InitializeComponent();
            DoubleBuffered = true;

            _stringFormat = new StringFormat();
            _stringFormat.Alignment = StringAlignment.Center;
            _stringFormat.LineAlignment = StringAlignment.Center;

            Color[] c = ColorHelper.GetQxButtonColorScheme();
            _brushes = new Brush[c.Length];
            for (int i = 0; i < c.Length; i++)
            {
                _brushes[i] = new SolidBrush(c[i]);
            }
        }

        /// <summary>
        /// The timer is left unhooked in the designer, so design-time rendering never polls the
        /// team data.
        /// </summary>
        private void ResponseControl_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            _timer.Tick += _timer_Tick;
            _timer.Interval = 1000;
        }

        /// <summary>
        /// Refreshes immediately, so the grid is current before the first one-second tick.
        /// </summary>
        public void Enable()
        {
            UpdateView();
            _timer.Start();
        }

        public void Disable()
        {
            _timer.Stop();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            UpdateView();
        }

        /// <summary>
        /// The data must be rebuilt before Invalidate queues the repaint, so the paint reads the
        /// fresh vote map.
        /// </summary>
        private void UpdateView()
        {
            RefreshView();
            Invalidate();
        }

        /// <summary>
        /// Only rebuilds data and never invalidates, so a caller outside UpdateView must also call
        /// Invalidate to see the change.
        /// </summary>
        public void RefreshView()
        {
            _votes.Clear();
            _keyPads = Settings.GetDeviceIdsNumeric(Settings.KeypadString);

            // Max throws on an empty sequence, hence the guard.
            _maxKeypad = _keyPads.Count > 0 ? _keyPads.Max() : 0;
            foreach (Team team in TeamTracker.Instance.GetAllTeams())
            {
                if (String.IsNullOrEmpty(team.LastVote) == false)
                {
                    // If two teams share a handset, the team enumerated later overwrites the
                    // earlier one.
                    _votes[team.Handset] = new DisplayData() { Vote = team.LastVote, TimeMs = team.TimeAtVote };
                }
            }
        }

        private void ResponseControl_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // The grid is square. For example, MaxTeams 10 gives a square root of 3.16,
                // rounded up to 4, so a 4x4 grid with 16 boxes. Zero teams draws nothing.
                int teamsPerSide = (int)Math.Ceiling(Math.Sqrt(TeamTracker.Instance.MaxTeams));

                if (teamsPerSide == 0)
                {
                    return;
                }

                // Leaves a 4 px gap before, between and after the boxes. With a width of 1024 and
                // 4 boxes per side: (1024 - 5*4) / 4 = 251.
                int boxWidth = (int)Math.Round((_logicalW - ((teamsPerSide + 1) * 4)) / (float)teamsPerSide);
                int boxHeight = (int)Math.Round((_logicalH - ((teamsPerSide + 1) * 4)) / (float)teamsPerSide);

                // Each font is a fraction of the box width. When that size is 2 px or less, the
                // font stays null and the text it would draw is skipped.
                if (_font == null)
                {
                    float size = boxWidth/8f;

                    if (size > 2)
                    {
                        _font = new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                }

                if (_smallFont == null)
                {
                    float size = boxWidth/5.5f;

                    if (size > 2)
                    {
                        _smallFont = new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                }

                if (_teamFont == null)
                {
                    float size = boxWidth/7f;

                    if (size > 2)
                    {
                        _teamFont = new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                }

                if (_timeFont == null)
                {
                    float size = boxWidth/8f;

                    if (size > 2)
                    {
                        _timeFont = new Font("Courier New", size, FontStyle.Regular, GraphicsUnit.Pixel);
                    }
                }

                int y = 4;

                Brush background = Brushes.DarkGray;
                Brush text = Brushes.White;

                DisplayData data = null;

                bool found = false;

                SizeF timeSize = SizeF.Empty;

                // Measured once so the time line can sit against the bottom edge of every box.
                if (_timeFont != null)
                    timeSize = e.Graphics.MeasureString(@"0:00", _timeFont);

                int j = 0;
                // Cells beyond the configured keypads continue numbering past the largest one. For
                // example, keypads {3, 7} in a 2x2 grid give boxes 3, 7, 8, 9.
                int extraPadMissingCount = 1;
                for (int i = 0; i < teamsPerSide; i++)
                {
                    int x = 4;
                    for (int n = 0; n < teamsPerSide; n++)
                    {
                        int pad =0;
                        if (j < _keyPads.Count)
                        {
                            pad = _keyPads[j];
                        }
                        else
                        {
                            pad = _maxKeypad + extraPadMissingCount;
                            extraPadMissingCount++;
                        }
                        found = _votes.TryGetValue(pad, out data);

                        if (found)
                        {
                            // R is drawn red and A to G use the scheme brushes; voted boxes use
                            // black text.
                            text = Brushes.Black;

                            switch (data.Vote)
                            {
                                case "R":
                                    background = Brushes.Red;
                                    break;
                                case "A":
                                    background = _brushes[0];
                                    break;
                                case "B":
                                    background = _brushes[1];
                                    break;
                                case "C":
                                    background = _brushes[2];
                                    break;
                                case "D":
                                    background = _brushes[3];
                                    break;
                                case "E":
                                    background = _brushes[4];
                                    break;
                                case "F":
                                    background = _brushes[5];
                                    break;
                                case "G":
                                    background = _brushes[6];
                                    break;
                            }
                        }
                        else
                        {
                            background = Brushes.DarkGray;
                            text = Brushes.White;
                        }

                        Rectangle b = new Rectangle(x, y, boxWidth, boxHeight);

                        e.Graphics.FillRectangle(background, b);

                        if (_teamFont != null)
                        {
                            Team team = TeamTracker.Instance.TeamFromHandset(pad);

                            if (team != null)
                            {
                                Rectangle textRect = b;
                                // Shrinks the text area by 10 px on every side, so the wrapped
                                // team name stays clear of the border.
                                textRect.Inflate(new Size(-10, -10));

                                e.Graphics.DrawRectangle(Pens.Black, b);

                                e.Graphics.DrawString(team.Name, _teamFont, text, textRect, _stringFormat);
                            }
                        }

                        if (_smallFont != null)
                        {
                            SizeF padSize = SizeF.Empty;
                            padSize = e.Graphics.MeasureString(pad.ToString(), _smallFont);

                            e.Graphics.DrawRectangle(Pens.Black, b);

                            // Right-aligns the keypad number against the top-right corner by
                            // subtracting its measured width.
                            e.Graphics.DrawString(pad.ToString(), _smallFont, text, b.Right - padSize.Width, b.Top + 1);
                        }

                        if (found)
                        {
                            // Time is shown only in boxes taller than 70 px. TimeMs is converted
                            // to seconds with two decimals, so 2345 becomes "2.35 s". The format
                            // uses argument {1} only, so the vote argument is not printed here.
                            if (_timeFont != null && b.Height > 70)
                            {
                                e.Graphics.DrawString(String.Format("{1:N2} s", data.Vote, data.TimeMs / 1000f), _timeFont, text, b.Left+1, (b.Bottom - timeSize.Height-1));
                            }

                            if (_smallFont != null)
                            {
                                // The vote letter goes in the top-left corner, opposite the keypad
                                // number.
                                e.Graphics.DrawString(data.Vote, _smallFont, text, b.Left+1, b.Top+1);
                            }
                        }

                        x += boxWidth + 4;
                        j++;
                    }

                    y += boxHeight + 4;
                }
            }
            catch (Exception ex)
            {
                // Any exception during painting is drawn in red at the top-left instead of
                // propagating out of the Paint event.
                e.Graphics.DrawString(ex.ToString(), new Font(FontFamily.GenericSansSerif, 20), Brushes.Red, 10, 10);
            }
        }

        private void ResponseControl_SizeChanged(object sender, EventArgs e)
        {
            // This does not invalidate. The next paint, whenever it happens, lays out with this
            // size and rebuilds the fonts disposed below.
            _logicalW = ClientSize.Width;
            _logicalH = ClientSize.Height;

            if (_font != null)
            {
                _font.Dispose();
                _font = null;
            }

            if (_smallFont != null)
            {
                _smallFont.Dispose();
                _smallFont = null;
            }

            if (_timeFont != null)
            {
                _timeFont.Dispose();
                _timeFont = null;
            }

            if (_teamFont != null)
            {
                _teamFont.Dispose();
                _teamFont = null;
            }
        }

        /// <summary>
        /// Releases the designer container, then lets the base control dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup that wires the Load, Paint and SizeChanged handlers this control depends
        /// on.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ResponseControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ResponseControl";
            this.Load += new System.EventHandler(ResponseControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(ResponseControl_Paint);
            this.SizeChanged += new System.EventHandler(ResponseControl_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}

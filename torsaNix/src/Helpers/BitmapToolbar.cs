/*
 * Draws a horizontal strip of bitmap buttons on a gradient background with rounded bottom corners,
 * and turns clicks into a short highlight. Tools and spacers are kept in insertion order. Render
 * lays them out on each call: left-aligned items advance a cursor rightwards from the left margin,
 * and right-aligned items move a second cursor leftwards from the right margin. Render also stores
 * each image's BoundingBox. MouseDown marks the first hit tool as selected and starts a one-shot
 * timer, which later clears every selection. Both raise Dirty so the host knows to redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using IQLib;
using System.Timers;

namespace torsaNix.Helpers
{
    class BitmapToolbar : IDisposable
    {
        #region Constants
        const int c_hmargin = 10;
        const int c_vmargin = 10;
        const int c_hspacer = 10;
        /// <summary>
        /// How long a clicked tool stays highlighted, in milliseconds, before the one-shot timer
        /// clears it.
        /// </summary>
        const int c_interval = 150;
        #endregion

        #region Event Handler
        public delegate void DirtyEventHandler(object sender);

        /// <summary>
        /// Raised when the toolbar's look has changed and the host should call Render again; with
        /// no subscribers it is skipped.
        /// </summary>
        public event DirtyEventHandler Dirty;
        #endregion

        #region Public properties
        public Color FillColor1 { get; set; }
        public Color FillColor2 { get; set; }
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public Rectangle Box
        {
            get
            {
                return new System.Drawing.Rectangle(Left, Top, Width, Height);
            }
        }

        public List<BitmapToolbarData> Tools
        {
            get
            {
                return _tools;
            }
        }
        #endregion

        #region Member variables
        List<BitmapToolbarData> _tools = new List<BitmapToolbarData>();
        /// <summary>
        /// One-shot timer with no SynchronizingObject, so Elapsed and the Dirty it raises can run
        /// on a thread-pool thread rather than the UI thread.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();
        #endregion

        #region Construction
        public BitmapToolbar()
        {
            FillColor1 = Color.Black;
            FillColor2 = Color.Gray;
            // AutoReset false makes Elapsed fire once per Start, so each click produces a single
            // un-highlight.
            _timer.AutoReset = false;
            _timer.Interval = c_interval;
            _timer.Elapsed+=new ElapsedEventHandler(_timer_Elapsed);
        }

        /// <summary>
        /// Clears the selection on every tool, not only the one clicked, then asks for a redraw.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            foreach (BitmapToolbarData tv in _tools)
                tv.Selected = false;

            RaiseDirty();
        }
        #endregion

        #region Private helpers
        void RaiseDirty()
        {
            if (Dirty != null)
                Dirty(this);
        }
        #endregion

        #region Public methods
        public BitmapToolbarData AddTool(Bitmap image, BitmapToolbarData.ToolAlign align)
        {
            BitmapToolbarData t = new BitmapToolbarData();
            t.Picture = image;
            t.Align = align;
            _tools.Add(t);
            return t;
        }

        public bool RemoveTool(BitmapToolbarData tool)
        {
            bool retVal = _tools.Remove(tool);
            return retVal;
        }

        public BitmapToolbarData AddTool(Bitmap image)
        {
            return AddTool(image, BitmapToolbarData.ToolAlign.AlignLeft);
        }

        public void AddSpacer(int space)
        {
            AddSpacer(space, BitmapToolbarData.ToolAlign.AlignLeft);
        }

        /// <summary>
        /// A spacer is a tool with no Picture; Render treats any positive Spacer as a gap of that
        /// many pixels on its side instead of drawing an image.
        /// </summary>
        public void AddSpacer(int space, BitmapToolbarData.ToolAlign align)
        {
            BitmapToolbarData t = new BitmapToolbarData();
            t.Spacer = space;
            t.Align = align;
            _tools.Add(t);
        }

        /// <summary>
        /// Layout is recomputed on every call and written into each visible image tool's
        /// BoundingBox. Left-aligned items fill from the left and right-aligned items from the
        /// right, with nothing stopping the two sides from overlapping. Example: Left 0, Width 400,
        /// Height 50, and a 32x32 left image give a box at x 10, y (50-32)/2 = 9, and the left
        /// cursor moves to 52. A 32-wide right image is placed at 390-32 = 358.
        /// </summary>
        public void Render(Graphics g)
        {
            using (Brush bkBrush = new LinearGradientBrush(Box, FillColor1, FillColor2, 90f))
            {
                g.FillRoundedRectangle(bkBrush, Box, 15, RectangleEdgeFilter.BottomLeft | RectangleEdgeFilter.BottomRight);
            }

            int spaceLeft = Left + c_hmargin;
            int spaceRight = Left + Width - c_hmargin;
            foreach (BitmapToolbarData tv in _tools)
            {
                if (tv.Visible)
                {
                    if (tv.Align == BitmapToolbarData.ToolAlign.AlignLeft)
                    {
                        if (tv.Spacer > 0)
                            spaceLeft += tv.Spacer;
                        else
                        {
                            int y = Top + (Height - tv.Picture.Height) / 2;
                            tv.BoundingBox = new System.Drawing.Rectangle(spaceLeft, y, tv.Picture.Width, tv.Picture.Height);
                            // Left-aligned images get c_hmargin of gap after them. Right-aligned
                            // images get none, so they sit edge to edge unless spacers are added.
                            spaceLeft += tv.Picture.Width + c_hmargin;
                        }
                    }
                    else if (tv.Align == BitmapToolbarData.ToolAlign.AlignRight)
                    {
                        if (tv.Spacer > 0)
                            spaceRight -= tv.Spacer;
                        else
                        {
                            // The right cursor is moved before the box is built, because it marks
                            // the right edge of the next free space.
                            spaceRight -= tv.Picture.Width;
                            int y = Top + (Height - tv.Picture.Height) / 2;
                            tv.BoundingBox = new System.Drawing.Rectangle(spaceRight, y, tv.Picture.Width, tv.Picture.Height);
                        }
                    }

                    // The highlight is drawn before the image so it shows as a 2-pixel gold frame
                    // around the bitmap.
                    if (tv.Selected)
                    {
                        Rectangle rr = tv.BoundingBox;
                        rr.Inflate(2, 2);
                        using (Brush brush = new LinearGradientBrush(rr, Color.Yellow, Color.Gold, 90))
                            g.FillRoundedRectangle(brush, rr, 5, RectangleEdgeFilter.AllEdges);
                    }

                    if (tv.Spacer == 0)
                        g.DrawImage(tv.Picture, tv.BoundingBox);
                }
            }
        }

        /// <summary>
        /// Returns true and stops at the first visible tool whose own MouseDown accepts the point,
        /// so at most one tool is selected per click. A second click inside the 150 ms window
        /// restarts the timer.
        /// </summary>
        public bool MouseDown(Point p)
        {
            foreach (BitmapToolbarData tv in _tools)
                if (tv.Visible && tv.MouseDown(p))
                {
                    tv.Selected = true;
                    _timer.Start();
                    RaiseDirty();
                    return true;
                }

            return false;
        }

        public void Dispose()
        {
            // Stopping first keeps a pending Elapsed from being queued while the timer is being
            // released.
            _timer.Stop();
            _timer.Dispose();
        }
        #endregion
    }
}

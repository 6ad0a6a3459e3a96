/*
 * Paints a rounded glass-style panel into a GDI+ bitmap texture and shows it on a textured square
 * mesh of the Brume engine. The mesh is either placed in the 3D scene or used as a HUD overlay
 * that can slide in and out from any screen edge. Setters that change content call SetDirty, and
 * the next MoveScene repaints the whole texture through draw before anything else. Show and Hide
 * only switch the state and restart the timer. The caller must keep calling MoveScene each frame:
 * it moves the mesh along the chosen direction and raises ShowComplete or HideComplete once Time
 * has elapsed.
 */
using System;
using Brume;
using System.Drawing;
using System.Drawing.Drawing2D;
using torsaNix.Screens;
using torsaNix.Helpers;
using IQLib;
using System.Windows.Forms;

namespace torsaNix.Meshes
{
    class GlassPanel : IScreenComponent, IDisposable
    {
        /// <summary>
        /// This is the animation phase. Only sbShowing and sbHiding make MoveScene move the mesh,
        /// and a new panel starts in sbHidden.
        /// </summary>
        private enum State
        {
            sbShown = 0,
            sbShowing = 1,
            sbHiding = 2,
            sbHidden = 3
        }
        private State _state = State.sbHidden;
        /// <summary>
        /// This sets the direction of travel, chosen separately for showing and hiding. Hiding
        /// defaults to RightToLeft; showing uses the zero value, LeftToRight.
        /// </summary>
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            TopDown = 2,
            BottomUp = 3
        }
        public Direction ShowDir
        {
            get { return _showDir; }
            set { _showDir = value; }
        }
        public BrumeSquareTextured Mesh
        {
            get { return _square; }
        }

        /// <summary>
        /// When set, draw copies this bitmap to the top left of the texture instead of painting the
        /// glass look. The setter does not mark the texture dirty, so the bitmap appears at the
        /// next repaint.
        /// </summary>
        Bitmap _fixedBitmap = null;
        public Bitmap FixedBitmap
        {
            set { _fixedBitmap = value; }
        }
        protected void SetDirty()
        {
            _bDirty = true;
        }
        public Direction HideDir
        {
            get { return _hideDir; }
            set { _hideDir = value; }
        }
        /// <summary>
        /// ShowComplete fires once when a show animation ends. HideComplete passes the panel, so
        /// one handler can serve several panels.
        /// </summary>
        public delegate void ShowCompleteHandler();
        public delegate void HideCompleteHandler(GlassPanel panel);
        public event ShowCompleteHandler ShowComplete;
        public event HideCompleteHandler HideComplete;
        bool isAnimating;
        Direction _showDir;
        Direction _hideDir = Direction.RightToLeft;
        /// <summary>
        /// This starts true and is only read by DrawButtonBackground, so the bottom glow is painted
        /// whenever no background image is set.
        /// </summary>
        bool isHovered = true;
        Image _backgroundImage = null;
        object _tag = null;
        public Image BackgroundImage
        {
            get { return _backgroundImage; }
            set { _backgroundImage = value; SetDirty(); }
        }
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }
        /// <summary>
        /// The setter stores the value as the mesh position and also, truncated, in _x. MoveScene
        /// converts _x with HUDX as the resting point of slides; Y works the same way with _y.
        /// </summary>
        public float X
        {
            get
            {
                return _square.Pos.X;
            }
            set
            {
                _square.Pos.X = value;
                _x = (int)value;
            }
        }
        public float Y
        {
            get
            {
                return _square.Pos.Y;
            }
            set
            {
                _square.Pos.Y = value;
                _y = (int)value;
            }
        }
        public float Z
        {
            get
            {
                return _square.Pos.Z;
            }
            set
            {
                _square.Pos.Z = value;
            }
        }
        float _maxTime = 500;
        /// <summary>
        /// This is the length of a slide, in the units of fElapsedTime passed to MoveScene.
        /// </summary>
        public float Time
        {
            get
            {
                return _maxTime;
            }
            set
            {
                _maxTime = value;
            }
        }
        Color fillColor = Color.Black;
        public Color FillColor
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        Color outerBorderColor = Color.White;
        public Color OuterBorderColor
        {
            get { return outerBorderColor; }
            set { outerBorderColor = value; }
        }
        Color innerBorderColor = Color.Black;
        public Color InnerBorderColor
        {
            get { return innerBorderColor; }
            set { innerBorderColor = value; }
        }
        Color backColor = Color.Black;
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        Color shineColor = Color.White;
        public Color ShineColor
        {
            get { return shineColor; }
            set { shineColor = value; }
        }
        byte _shineOpacity = 153; //0.6
        /// <summary>
        /// This is the alpha at the top of the shine gradient, and the bottom gets one sixth of it,
        /// so the default 153 fades to 25.
        /// </summary>
        public byte ShineOpacity
        {
            get { return _shineOpacity; }
            set { _shineOpacity = value; }
        }
        Color glowColor = Color.FromArgb(255, 141, 189, 255);
        public Color GlowColor
        {
            get { return glowColor; }
            set { glowColor = value; }
        }
        string _text = null;
        public string Text
        {
            get { return _text; }
            set { _text = value; SetDirty(); }
        }
        string _subText = null;
        public string SubText
        {
            get { return _subText; }
            set { _subText = value; SetDirty(); }
        }

        public Font _textFont = FontHelper.CreateGeneric(20);
        /// <summary>
        /// Unlike Text and FontColor, setting Font or any of the colors does not call SetDirty, so
        /// the change shows only after the next repaint.
        /// </summary>
        public Font Font
        {
            get { return _textFont; }
            set { _textFont = value; }
        }
        Color _fontColor = Color.White;
        public Color FontColor
        {
            get { return _fontColor; }
            set { _fontColor = value; SetDirty(); }
        }

        /// <summary>
        /// This starts true so the first MoveScene paints the texture.
        /// </summary>
        private bool _bDirty = true;
        BrumeTexture _texture;
        BrumeSquareTextured _square;
        Brume.Brume _engine;
        byte _transparancy = 0;
        float _curTime = 0f;
        /// <summary>
        /// _w and _h are the texture size in pixels. _x and _y hold the panel's resting centre as
        /// set by the overlay constructor or the X and Y setters.
        /// </summary>
        int _h = 0;
        int _w = 0;
        int _x = 0;
        int _y = 0;
        /// <summary>
        /// The setter only reaches the screen if a material exists, and the constructors create one
        /// only when the starting value is below 255.
        /// </summary>
        public byte Transparancy
        {
            get { return _transparancy; }
            set
            {
                _transparancy = value;
                if (_transparentMaterial != null)
                    _transparentMaterial.SetGlobalTransparency(_transparancy);
            }
        }

        public GlassPanel()
        {
        }
        /// <summary>
        /// Builds a panel placed directly in the scene at x, y, z, with world size w × h and a txW
        /// × txH pixel texture. Lighting is on and culling is off, so both faces render.
        /// </summary>
        public GlassPanel(Brume.Brume engine, float x, float y, float z, float w, float h, int txW, int txH, byte transparancy)
        {
            _engine = engine;
            _w = txW;
            _h = txH;
            _texture = new BrumeTexture(_engine, ObjectName.Unique("glasspanel"), txW, txH);
            _square = new BrumeSquareTextured(_engine, Guid.NewGuid().ToString(), 30);
            _square.HasGlobalSize = false;
            _square.XSize = w;
            _square.YSize = h;
            _square.Pos.X = x;
            _square.Pos.Y = y;
            _square.Pos.Z = z;
            _transparancy = transparancy;
            _square.RenderStates.Texture[0] = _texture;
            _square.RenderStates.Lighted = true;
            _square.RenderStates.Culling = BrumeRenderParams.FUNC_CULLMODE_NONE;
            // Only a partly transparent panel gets its own uniquely named material that carries
            // the global transparency, with alpha blending switched on.
            if (transparancy < 255)
            {
                _transparentMaterial = new BrumeMaterial(_engine, Guid.NewGuid().ToString());
                _transparentMaterial.SetGlobalTransparency(transparancy);
                _transparentMaterial.Ambient = Color.White;
                _square.RenderStates.material = _transparentMaterial;
                _square.RenderStates.AlphaBlending = BrumeRenderParams.FUNC_BLEND_ONE | BrumeRenderParams.FUNC_BLEND_INVSRCALPHA;
            }
            _engine.InitObject(_square);
        }
        BrumeMaterial _transparentMaterial = null;
        /// <summary>
        /// Builds a HUD overlay from a pixel rectangle with its top-left at x, y, with perspective
        /// off and a w × h texture. _x and _y store the centre, so x 100 and w 200 give _x 200.
        /// </summary>
        public GlassPanel(Brume.Brume engine, int x, int y, int w, int h, byte transparancy)
        {
            _engine = engine;
            _texture = new BrumeTexture(_engine, ObjectName.Unique("glasspanel"), w, h);
            _square = new BrumeSquareTextured(_engine, Guid.NewGuid().ToString());
            _w = w;
            _h = h;
            _x = x + w / 2;
            _y = y + h / 2;
            _transparancy = transparancy;
            _square.HasGlobalSize = false;
            _square.RenderStates.Perspective = BrumeRenderParams.FUNC_PERSPECTIVE_OFF;
            _square.RenderStates.Texture[0] = _texture;
            _square.RenderStates.UseOwnAmbientLight = true;
            _square.XSize = w;
            _square.YSize = h;
            // This parks the panel off-screen to the left until Show slides it to its resting
            // place.
            _square.Pos.X = _engine.HUDX(-_w);
            _square.Pos.Y = _engine.HUDY(_y);
            if (transparancy < 255)
            {
                _transparentMaterial = new BrumeMaterial(_engine, Guid.NewGuid().ToString());
                _transparentMaterial.Ambient = Color.White;
                _transparentMaterial.SetGlobalTransparency(transparancy);
                _square.RenderStates.material = _transparentMaterial;
                _square.RenderStates.AlphaBlending = BrumeRenderParams.FUNC_BLEND_ONE | BrumeRenderParams.FUNC_BLEND_INVSRCALPHA;
            }
            _engine.InitObject(_square);
        }

        public void draw(Graphics g)
        {
            // A fixed bitmap replaces the generated look completely.
            if (_fixedBitmap != null)
            {
                g.DrawImage(_fixedBitmap, new Point(0, 0));
                return;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;
            DrawButtonBackground(g, 0.5f);
        }
        /// <summary>
        /// Layers are painted in this order: fill, outer border, translucent interior or background
        /// image, text, bottom glow, top shine, inner border, so glow and shine lie over the text.
        /// glowOpacity scales the glow's centre alpha: 0.5 gives (int)(178 × 0.5 + 0.5) = 89.
        /// </summary>
        private void DrawButtonBackground(Graphics g, float glowOpacity)
        {
            Rectangle rect = new Rectangle(0, 0, _w, _h);
            using (SolidBrush b = new SolidBrush(this.FillColor))
            {
                g.FillRectangle(b, rect);
            }

            // The path runs along its right and bottom edge coordinates, so the rectangle is
            // shrunk by one to keep the border inside the texture. A 200 × 60 texture gives a
            // border spanning 0..199 × 0..59.
            rect.Width -= 1;
            rect.Height -= 1;

            using (GraphicsPath path = CreateRoundRectangle(rect, 4))
            {
                using (Pen pen = new Pen(this.outerBorderColor))
                {
                    g.DrawPath(pen, path);
                }
            }

            // This moves one pixel inside the outer border, so for 200 × 60 the interior becomes
            // 1, 1, 197, 57.
            rect.X += 1;
            rect.Y += 1;
            rect.Width -= 2;
            rect.Height -= 2;

            Rectangle shineRect = rect;
            // The shine covers the upper half, which is 28 pixels for a 57-pixel interior.
            shineRect.Height >>= 1;//height / 2

            if (_backgroundImage == null)
            {
                using (GraphicsPath insidePath = CreateRoundRectangle(rect, 4))
                {
                    // The back colour is half transparent so the fill shows through.
                    int backAlpha = 127;
                    using (Brush backGround = new SolidBrush(Color.FromArgb(backAlpha, this.backColor)))
                    {
                        g.FillPath(backGround, insidePath);
                    }
                }
            }
            else
            {
                g.DrawImage(_backgroundImage, rect);
            }
            DrawText(g, rect);

            if (this.isHovered || this.isAnimating)
            {
                if (_backgroundImage == null)
                {
                    using (GraphicsPath insidePath2 = CreateRoundRectangle(rect, 4))
                    {
                        // The clip keeps the oversized glow ellipse inside the rounded corners. It
                        // is reset afterwards so the shine and inner border are not cut.
                        g.SetClip(insidePath2, CombineMode.Intersect);

                        using (GraphicsPath glowPath = CreateBottomRadialPath(rect))
                        {
                            using (PathGradientBrush pthGrBrush = new PathGradientBrush(glowPath))
                            {
                                int rAlpha = (int)(178f * glowOpacity + 0.5f);
                                pthGrBrush.CenterColor = Color.FromArgb(rAlpha, this.glowColor);
                                // The glow fades from rAlpha at the centre to fully transparent at
                                // the ellipse edge.
                                pthGrBrush.SurroundColors = new Color[] { Color.FromArgb(0, this.glowColor) };
                                g.FillPath(pthGrBrush, glowPath);
                            }
                        }
                        g.ResetClip();
                    }
                }
            }

            if (shineRect.Width > 0 && shineRect.Height > 0)
            {
                // The path is built one pixel taller than the half and the brush rectangle two
                // pixels taller, so the gradient spans the whole path. The subtraction after the
                // block undoes both increments.
                shineRect.Height += 1;
                using (GraphicsPath shinePath = CreateTopRoundRectangle(shineRect, 4))
                {
                    shineRect.Height += 1;
                    int shineAlpha2 = this.ShineOpacity;
                    using (LinearGradientBrush shineBrush = new LinearGradientBrush(shineRect,
                        Color.FromArgb(shineAlpha2, this.shineColor),
                        Color.FromArgb((int)((float)shineAlpha2 / 6f), this.shineColor),
                        LinearGradientMode.Vertical))
                    {
                        g.FillPath(shineBrush, shinePath);
                    }
                }
                shineRect.Height -= 2;
            }

            // The inner border is drawn last so it sits above the glow and the shine.
            using (GraphicsPath insidePath3 = CreateRoundRectangle(rect, 4))
            {
                using (Pen pen = new Pen(innerBorderColor))
                {
                    g.DrawPath(pen, insidePath3);
                }
            }
        }

        /// <summary>
        /// Subclasses may override this. The base hands Text, Font and FontColor to DrawHelper for
        /// the given rectangle.
        /// </summary>
        public virtual void DrawText(Graphics gp, Rectangle rect)
        {
            DrawHelper.DrawText(gp, rect, this.Text, Font, 0, false, Color.DarkGray, _fontColor, 255);
        }
        /// <summary>
        /// Builds a closed outline clockwise from the top-left corner, alternating quarter arcs
        /// with straight edges. The arc boxes have a diameter of 2 × radius, so radius 4 gives 8
        /// pixels.
        /// </summary>
        protected GraphicsPath CreateRoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath path = new GraphicsPath();

            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int diameter = radius << 1;
            path.AddArc(left, top, diameter, diameter, 180, 90);
            path.AddLine(left + radius, top, left + width - radius, top);

            path.AddArc(left + width - diameter, top, diameter, diameter, 270, 90);
            path.AddLine(left + width, top + radius, left + width, top + height - radius);

            path.AddArc(left + width - diameter, top + height - diameter, diameter, diameter, 0, 90);
            path.AddLine(left + width - radius, top + height, left + radius, top + height);

            path.AddArc(left, top + height - diameter, diameter, diameter, 90, 90);
            path.AddLine(left, top + height - radius, left, top + radius);

            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// This works like CreateRoundRectangle for the top two corners, but the bottom corners are
        /// square, so the shine ends in a straight edge across the middle.
        /// </summary>
        private GraphicsPath CreateTopRoundRectangle(Rectangle rectangle, int radius)
        {
            GraphicsPath path = new GraphicsPath();

            int left = rectangle.Left;
            int top = rectangle.Top;
            int width = rectangle.Width;
            int height = rectangle.Height;

            int diameter = radius << 1;
            path.AddArc(left, top, diameter, diameter, 180, 90);
            path.AddLine(left + radius, top, left + width - radius, top);

            path.AddArc(left + width - diameter, top, diameter, diameter, 270, 90);
            path.AddLine(left + width, top + radius, left + width, top + height);
            path.AddLine(left + width, top + height, left, top + height);
            path.AddLine(left, top + height, left, top + radius);

            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// The ellipse is 1.7 times as wide and 2.3 times as tall as the rectangle and centred on
        /// the middle of its bottom edge. For 0, 0, 100, 40 the bounds are -35, -6, 170, 92, with
        /// centre (50, 40).
        /// </summary>
        private GraphicsPath CreateBottomRadialPath(Rectangle rectangle)
        {
            GraphicsPath path = new GraphicsPath();

            RectangleF bounds = rectangle;
            bounds.X -= rectangle.Width * 0.35f;
            bounds.Y -= rectangle.Height * 0.15f;
            bounds.Width *= 1.7f;
            bounds.Height *= 2.3f;

            path.AddEllipse(bounds);
            path.CloseFigure();
            return path;
        }
        /// <summary>
        /// The position is computed from _curTime before this call adds fElapsedTime, so the first
        /// animated frame shows the start position. The end position and the completion event come
        /// on the first call where _curTime has reached Time.
        /// </summary>
        public virtual void MoveScene(float fElapsedTime)
        {
            if (_bDirty)
            {
                Graphics g = _texture.GetGraphics();
                draw(g);
                _texture.ReleaseGraphics();
                _bDirty = false;
            }
            // Only a show or hide in progress moves the mesh; a resting panel keeps its last
            // position.
            if (_state == State.sbHidden || _state == State.sbShown)
                return;
            float scale = 1;
            // scale runs from 0 to 1 and stays at 1 once Time has passed, so the final position is
            // exact.
            if (_curTime < _maxTime)
                scale = _curTime / _maxTime;
            int screenWidth = 0, dist = 0, totalHeight = 0;
            if (_state == State.sbShowing)
            {
                switch (_showDir)
                {
                    // The panel slides from -_w to _x. With _w 200 and _x 200, scale 0.5 gives
                    // -200 + 200 = 0.
                    case Direction.LeftToRight:
                        {
                            _square.Pos.Y = _engine.HUDY(_y);
                            _square.Pos.X = _engine.HUDX(-_w + (int)(scale * (_x + _w)));
                            break;
                        }
                    // The panel starts half a panel beyond BrumeWidth and moves left by scale ×
                    // dist until it reaches _x.
                    case Direction.RightToLeft:
                        {
                            _square.Pos.Y = _engine.HUDY(_y);
                            screenWidth = _engine.BrumeWidth + _w / 2;
                            dist = screenWidth - _x;
                            _square.Pos.X = _engine.HUDX(screenWidth - (int)(scale * dist));
                            break;
                        }
                    case Direction.TopDown:
                        {
                            // This is the vertical counterpart of LeftToRight, running from -_h
                            // down to _y.
                            _square.Pos.X = _engine.HUDX(_x);
                            _square.Pos.Y = _engine.HUDY(-_h + (int)(scale * (_y + _h)));
                            break;
                        }
                    case Direction.BottomUp:
                        {
                            _square.Pos.X = _engine.HUDX(_x);
                            // _y + totalHeight reduces to BrumeHeight + _h, so the panel starts
                            // there and rises to _y.
                            totalHeight = _engine.BrumeHeight - _y + _h;
                            _square.Pos.Y = _engine.HUDY(_y + totalHeight - (int)(scale * totalHeight));
                            break;
                        }
                }
            }
            if (_state == State.sbHiding)
            {
                switch (_hideDir)
                {
                    case Direction.LeftToRight:
                        {
                            _square.Pos.Y = _engine.HUDY(_y);
                            // Ends half a panel beyond the right edge, where RightToLeft shows
                            // start.
                            screenWidth = _engine.BrumeWidth + _w / 2;
                            dist = screenWidth - _x;
                            _square.Pos.X = _engine.HUDX(_x + (int)(scale * dist));
                            break;
                        }
                    case Direction.RightToLeft:
                        {
                            // The panel leaves to the left and ends at -_w, where LeftToRight
                            // shows begin.
                            _square.Pos.Y = _engine.HUDY(_y);
                            _square.Pos.X = _engine.HUDX(_x - (int)(scale * (_x + _w)));
                            break;
                        }
                    case Direction.TopDown:
                        {
                            _square.Pos.X = _engine.HUDX(_x);
                            // The panel ends at BrumeHeight + _h, where BottomUp shows begin.
                            totalHeight = _engine.BrumeHeight - _y + _h;
                            _square.Pos.Y = _engine.HUDY(_y + (int)(scale * (totalHeight)));
                            break;
                        }
                    case Direction.BottomUp:
                        {
                            _square.Pos.X = _engine.HUDX(_x);
                            // The panel ends at -_h, where TopDown shows begin.
                            _square.Pos.Y = _engine.HUDY(_y - (int)(scale * (_y + _h)));
                            break;
                        }
                }
            }
            // The state changes before the event is raised, so a handler can call Show or Hide to
            // start the next animation.
            if (_curTime >= _maxTime)
            {
                if (_state == State.sbShowing)
                {
                    _state = State.sbShown;
                    if (this.ShowComplete != null)
                        ShowComplete();
                }
                else if (_state == State.sbHiding)
                {
                    _state = State.sbHidden;
                    if (this.HideComplete != null)
                        HideComplete(this);
                }
            }
            _curTime += fElapsedTime;
        }
        public void RenderScene()
        {
        }
        /// <summary>
        /// This is ignored while the panel is shown or already showing. In the middle of a hide,
        /// the timer restarts, so the panel jumps to the show's start position instead of
        /// reversing.
        /// </summary>
        public void Show()
        {
            if (_state == State.sbHidden || _state == State.sbHiding)
            {
                _curTime = 0f;
                _state = State.sbShowing;
            }
        }
        /// <summary>
        /// This is ignored unless the panel is shown or showing. A show in progress is cut off, and
        /// the hide starts from the resting position.
        /// </summary>
        public void Hide()
        {
            if (_state == State.sbShown || _state == State.sbShowing)
            {
                _curTime = 0f;
                _state = State.sbHiding;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Removes the mesh from the engine and frees the texture. Any exception is logged through
        /// BrumeLog rather than passed to the caller.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _engine.DestroyObject(_square);
                _texture.Dispose();
                _transparentMaterial = null;
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        #endregion
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Brume;
using torsaNix.Helpers;
using torsaNix.Screens;

namespace torsaNix.Meshes
{
    /// <summary>
    /// A panel of Width x Height pixels centred on the screen, painted with GDI+ by Draw into its
    /// own texture whenever Dirty is set. It fades in on Show and out on Hide, and while visible
    /// it passes mouse presses and moves to MouseDown/MouseMove in panel pixels.
    /// </summary>
    class HUDPanel : IScreenComponent, IMouseListener, IDisposable
    {
        private const float c_fadeTime = 300f;
        private const int c_shadowOffset = 8;

        protected QuizForm _engine;
        private BrumeSquareTextured _mesh;
        private BrumeTexture _texture;
        private TransparancyController _fader;
        private bool _visible;

        public float Width { get; set; }
        public float Height { get; set; }
        public bool DropShadow { get; set; }
        public bool Dirty { get; set; }

        public bool Visible
        {
            get { return _visible; }
        }

        protected HUDPanel(QuizForm engine)
        {
            _engine = engine;
            Dirty = true;
            _engine.RegisterListener(this);
        }

        /// <summary>
        /// The mesh is made on the first Show, once the derived class has set the size.
        /// </summary>
        private void EnsureMesh()
        {
            if (_mesh != null)
            {
                return;
            }
            _texture = new BrumeTexture(_engine, ObjectName.Unique("hudpanel"), (int)Width, (int)Height);
            _mesh = ScreenHelpers.CreateHUD(_engine, Width, Height);
            _mesh.RenderStates.Texture[0] = _texture;
            _fader = new TransparancyController(_mesh);
            _fader.Time = c_fadeTime;
            _fader.FadeDone += _fader_FadeDone;
            Dirty = true;
        }

        private void _fader_FadeDone(object sender)
        {
            // Out of view once faded out, so it does not catch the eye or the mouse.
            if (!_visible)
            {
                _mesh.Pos.X = 5000;
            }
        }

        protected virtual void Draw(Graphics graphics)
        {
        }

        protected virtual void MouseDown(Point pt)
        {
        }

        protected virtual void MouseMove(Point pt)
        {
        }

        public void Show()
        {
            EnsureMesh();
            _visible = true;
            _mesh.Pos.X = 0;
            _fader.FadeType = TransparancyController.FadeinOutType.fadeIn;
            _fader.Transparancy = 255;
            _fader.Start();
        }

        public void Hide()
        {
            if (!_visible)
            {
                return;
            }
            _visible = false;
            _fader.FadeType = TransparancyController.FadeinOutType.fadeOut;
            _fader.Start();
        }

        public void MoveScene(float fElapsedTime)
        {
            if (_mesh == null)
            {
                return;
            }
            if (Dirty)
            {
                Graphics g = _texture.GetGraphics();
                g.Clear(Color.Transparent);
                if (DropShadow)
                {
                    using (SolidBrush shadow = new SolidBrush(Color.FromArgb(100, 0, 0, 0)))
                    {
                        g.FillRectangle(shadow, c_shadowOffset * 2, c_shadowOffset * 2, (int)Width - c_shadowOffset * 2, (int)Height - c_shadowOffset * 2);
                    }
                }
                Draw(g);
                _texture.ReleaseGraphics();
                Dirty = false;
            }
            _fader.MoveScene(fElapsedTime);
        }

        public void RenderScene()
        {
        }

        /// <summary>
        /// The mouse in panel pixels: the panel is centred in the BrumeWidth x BrumeHeight area.
        /// </summary>
        private Point PanelPoint()
        {
            Point mouse = _engine.MousePointUnscaled;
            return new Point(mouse.X - (int)((_engine.BrumeWidth - Width) / 2), mouse.Y - (int)((_engine.BrumeHeight - Height) / 2));
        }

        public void OnMouseUp(MouseEventArgs e)
        {
        }

        public void OnMouseDown(MouseEventArgs e)
        {
            if (_visible)
            {
                MouseDown(PanelPoint());
            }
        }

        public void OnMouseMove(MouseEventArgs e)
        {
            if (_visible)
            {
                MouseMove(PanelPoint());
            }
        }

        public void Dispose()
        {
            try
            {
                _engine.UnregisterListener(this);
                if (_mesh != null)
                {
                    _engine.DestroyObject(_mesh);
                    _engine.Textures.Remove(_texture.Name);
                    _texture.Dispose();
                    _mesh = null;
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }
    }
}

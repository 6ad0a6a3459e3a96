/*
 * Owns a square mesh placed at (x, y), sized w by h, with a texture (100 by 80 pixels by default)
 * that is painted with GDI+. Update paints a vertical gradient that is green when the keypad is
 * confirmed and grey otherwise. It then adds an outline, the keypad number centred in the Font,
 * and a battery mark when LowBattery is set. The constructor paints once before InitObject, so the
 * tile is complete on its first frame. Animate attaches a one-shot turn to the mesh, and Dispose
 * destroys the mesh and texture, logging any failure instead of throwing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Brume;
using torsaNix.Helpers;

namespace torsaNix.Meshes
{
    /// <summary>
    /// A tile on the sign-on grid showing a keypad number. It lights up once the keypad is
    /// confirmed and shows a battery mark on a low-battery warning. The setters only mark it
    /// Dirty; Update repaints its texture.
    /// </summary>
    class KeyPadIndicator : IDisposable
    {
        /// <summary>
        /// Font of the keypad number, shared by all indicators.
        /// </summary>
        public static Font Font = FontHelper.CreateArialBold(40);

        private QuizForm _engine;
        private BrumeSquareTextured _mesh;
        private BrumeTexture _texture;
        private int _keypadId;
        private bool _confirmed;
        private bool _lowBattery;
        /// <summary>
        /// Starts true, but the constructor's Update clears it.
        /// </summary>
        private bool _dirty = true;

        public bool Confirmed
        {
            get { return _confirmed; }
            set
            {
                _confirmed = value;
                _dirty = true;
            }
        }

        /// <summary>
        /// Write-only: there is no getter, and the value is read only by Update.
        /// </summary>
        public bool LowBattery
        {
            set
            {
                _lowBattery = value;
                _dirty = true;
            }
        }

        public bool Dirty
        {
            get { return _dirty; }
        }

        /// <summary>
        /// Uses a 100 by 80 pixel texture.
        /// </summary>
        public KeyPadIndicator(QuizForm engine, float x, float y, float w, float h, int keypadId)
            : this(engine, x, y, w, h, 100, 80, keypadId)
        {
        }

        public KeyPadIndicator(QuizForm engine, float x, float y, float w, float h, int texW, int texH, int keypadId)
        {
            _engine = engine;
            _keypadId = keypadId;
            _texture = new BrumeTexture(engine, ObjectName.Unique("keypad"), texW, texH);
            _mesh = new BrumeSquareTextured(engine, ObjectName.Unique("keypadmesh"));
            _mesh.HasGlobalSize = false;
            _mesh.XSize = w;
            _mesh.YSize = h;
            _mesh.Pos.X = x;
            _mesh.Pos.Y = y;
            _mesh.RenderStates.Texture[0] = _texture;
            _mesh.RenderStates.Lighted = true;
            // With culling off, the back face is also drawn, so the tile stays visible while
            // Animate turns it away from the viewer.
            _mesh.RenderStates.Culling = BrumeRenderParams.FUNC_CULLMODE_NONE;
            // Painted before InitObject, so the mesh starts with a finished texture.
            Update();
            engine.InitObject(_mesh);
        }

        public void Update()
        {
            Graphics g = _texture.GetGraphics();
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            Rectangle rect = new Rectangle(0, 0, _texture.TextureWidth, _texture.TextureHeight);
            Color top = _confirmed ? Color.FromArgb(255, 80, 200, 80) : Color.FromArgb(255, 90, 90, 90);
            Color bottom = _confirmed ? Color.FromArgb(255, 20, 90, 20) : Color.FromArgb(255, 30, 30, 30);
            using (LinearGradientBrush brush = new LinearGradientBrush(rect, top, bottom, LinearGradientMode.Vertical))
            {
                g.FillRectangle(brush, rect);
            }
            // Inset so the pen stays inside the texture: on 100 by 80 it draws from (1, 1) at 97
            // by 77.
            g.DrawRectangle(_confirmed ? Pens.White : Pens.Gray, 1, 1, rect.Width - 3, rect.Height - 3);
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(_keypadId.ToString(), Font, _confirmed ? Brushes.White : Brushes.Silver, rect, format);
            }
            if (_lowBattery)
            {
                // A small red battery in the top right corner.
                int bw = rect.Width / 5;
                int bh = rect.Height / 6;
                // On 100 by 80, bw is 20 and bh is 13, giving a body at (74, 6, 20, 13) and a tip
                // at x 94, y 9, 3 wide and 6 high.
                Rectangle battery = new Rectangle(rect.Width - bw - 6, 6, bw, bh);
                g.FillRectangle(Brushes.Red, battery);
                g.FillRectangle(Brushes.Red, battery.Right, battery.Top + bh / 4, 3, bh / 2);
            }
            _texture.ReleaseGraphics();
            // Update clears the flag whether it was called for a change or not.
            _dirty = false;
        }

        /// <summary>
        /// A full turn about the Y axis in half a second.
        /// </summary>
        public void Animate()
        {
            BrumeAnimation anim = new BrumeAnimation();
            // Each call builds a new animation with a fresh name.
            anim.Name = Guid.NewGuid().ToString();
            anim.TotalTime = 0.5f;
            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = _mesh.Name;
            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[3];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            // A turn of 2π describes the same orientation as the start, so the middle key at π
            // makes the turn visible: keys at 0, 0.25 and 0.5 s.
            anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime / 2;
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 1, 0), (float)Math.PI);
            anim.AnimatedElements[0].RotationKeys[2].Time = anim.TotalTime;
            anim.AnimatedElements[0].RotationKeys[2].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 1, 0), (float)Math.PI * 2);
            _mesh.Animation = anim;
            // Plays once and stops.
            _mesh.AnimationStates.PlayMode = BrumeAnimationParams.BRUMEANIM_ONCE;
        }

        public void Dispose()
        {
            try
            {
                // Failures while tearing down are logged, not thrown.
                _engine.DestroyObject(_mesh);
                _engine.Textures.Remove(_texture.Name);
                _texture.Dispose();
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }
    }
}

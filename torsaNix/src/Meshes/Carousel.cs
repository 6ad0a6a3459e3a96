/*
 * Builds one CarouselPanel for each team from TeamTracker that has no handset yet, and tags it
 * with its Team. _position is a fractional index. Place lays the panels out around it, and a
 * rotation slides it from _current to _current + 1 over c_rotationTime ms before _current steps
 * on. _placed remembers where Place last put each panel, which is how a panel moved by other code
 * is recognised and skipped. OnBeginRotation and OnEndRotation bracket each turn. An automatic
 * turn starts after c_autoAdvanceTime ms of frames without a rotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Brume;
using torsaNix.Helpers;
using torsaNix.Screens;

namespace torsaNix.Meshes
{
    /// <summary>
    /// The named teams that still wait for a keypad, one CarouselPanel each, on a ring
    /// (Circular) or in a column (Vertical) with the current team in front at (x, y). Advance
    /// turns the next team to the front; with AutoAdvance and Running it turns by itself. A panel
    /// that the screen moves away (a claimed team) is left where the screen put it.
    /// </summary>
    class Carousel : IScreenComponent, IDisposable
    {
        public enum LayoutEnum
        {
            Circular,
            Vertical
        }

        /// <summary>
        /// Milliseconds for one step of rotation; c_autoAdvanceTime is the idle time before an
        /// automatic step.
        /// </summary>
        private const float c_rotationTime = 600f;
        private const float c_autoAdvanceTime = 2500f;

        public event Action OnBeginRotation;
        public event Action OnEndRotation;

        private readonly List<CarouselPanel> _panels = new List<CarouselPanel>();
        /// <summary>
        /// The position Place last wrote for each panel, compared with the mesh's current X and Y.
        /// </summary>
        private readonly Dictionary<CarouselPanel, BrumeVector> _placed = new Dictionary<CarouselPanel, BrumeVector>();
        private readonly LayoutEnum _layout;
        private readonly float _x;
        private readonly float _y;
        private readonly float _width;
        private readonly float _panelHeight;
        private int _current;
        /// <summary>
        /// Equals _current while idle and lies between _current and _current + 1 during a rotation.
        /// </summary>
        private float _position;
        private bool _rotating;
        private float _rotationElapsed;
        /// <summary>
        /// Counts only while no rotation runs; Advance sets it back to zero.
        /// </summary>
        private float _autoElapsed;

        public LayoutEnum Layout
        {
            get { return _layout; }
        }

        public bool AutoAdvance { get; set; }

        public bool Running { get; set; }

        public bool Rotating
        {
            get { return _rotating; }
        }

        public CarouselPanel CurrentPanel
        {
            // Null when no panels are left, so callers of CurrentPanel and CurrentTeam must allow
            // for it.
            get { return _panels.Count > 0 ? _panels[_current] : null; }
        }

        public Team CurrentTeam
        {
            get { return CurrentPanel != null ? CurrentPanel.Tag as Team : null; }
        }

        public Carousel(float x, float y, float width, float panelHeight, byte shine, Color panelColor, Color glowColor, Color fontColor, bool dropShadow, LayoutEnum layout)
        {
            _x = x;
            _y = y;
            _width = width;
            _panelHeight = panelHeight;
            _layout = layout;
            AutoAdvance = true;
            Running = true;

            QuizForm engine = QuizForm.Engine;
            int txW = 512;
            // Keeps the panel's aspect in the texture: width 4 and panelHeight 1 give 512 * 1 / 4
            // = 128. The minimum is 32, and a width of zero is treated as 0.01.
            int txH = Math.Max(32, (int)(txW * panelHeight / Math.Max(0.01f, width)));
            foreach (Team team in TeamTracker.Instance.GetAllTeams())
            {
                // Null entries and teams that already hold a keypad (Handset >= 0) get no panel.
                if (team == null || team.Handset >= 0)
                {
                    continue;
                }
                CarouselPanel panel = new CarouselPanel(engine, x, y, 0, width, panelHeight, txW, txH, 255);
                panel.Tag = team;
                panel.Text = team.Name;
                panel.Avatar = team.Avatar;
                panel.BackColor = panelColor;
                panel.InsetColor = panelColor;
                panel.GlowColor = glowColor;
                panel.FontColor = fontColor;
                panel.ShineOpacity = shine;
                panel.DropShadow = dropShadow;
                _panels.Add(panel);
            }
            Place();
        }

        public void Advance()
        {
            // A call made during a rotation is dropped, not queued, and raises nothing here; that
            // rotation's OnEndRotation comes later from MoveScene.
            if (_rotating || _panels.Count < 2)
            {
                // Nothing to turn; the rotation still ends, so listeners can go on.
                if (!_rotating && OnEndRotation != null)
                {
                    OnEndRotation();
                }
                return;
            }
            _rotating = true;
            _rotationElapsed = 0;
            _autoElapsed = 0;
            if (OnBeginRotation != null)
            {
                OnBeginRotation();
            }
        }

        public void RemovePanel(CarouselPanel panel)
        {
            int index = _panels.IndexOf(panel);
            if (index < 0)
            {
                return;
            }
            _panels.RemoveAt(index);
            _placed.Remove(panel);
            // Keeps the same panel in front. With A B C D and _current 2 (C), removing A gives
            // _current 1, still C. Removing the last panel while it is current wraps to 0.
            if (index < _current)
            {
                _current--;
            }
            if (_current >= _panels.Count)
            {
                _current = 0;
            }
            // Snaps the layout to the front panel before Place runs.
            _position = _current;
            Place();
        }

        /// <summary>
        /// Puts every panel the carousel still owns at its place for the current position.
        /// </summary>
        private void Place()
        {
            int count = _panels.Count;
            for (int i = 0; i < count; i++)
            {
                CarouselPanel panel = _panels[i];
                BrumeVector last;
                // A panel whose X or Y differs from the value written last time has been moved
                // elsewhere and is left where it is. Z is not compared.
                if (_placed.TryGetValue(panel, out last) && (panel.Mesh.Pos.X != last.X || panel.Mesh.Pos.Y != last.Y))
                {
                    continue;
                }
                float offset = i - _position;
                // Shortest way round, so the ring turns one step at a time.
                if (offset > count / 2f)
                {
                    offset -= count;
                }
                if (offset < -count / 2f)
                {
                    offset += count;
                }
                BrumeVector pos;
                if (_layout == LayoutEnum.Circular)
                {
                    // The radius is chosen so the circumference is about count * width, is never
                    // less than width, and gets 10% spacing. For 8 panels of width 1 this is 8 /
                    // 6.283 * 1.1 ≈ 1.40.
                    float radius = Math.Max(_width, count * _width / (float)(2 * Math.PI)) * 1.1f;
                    double angle = 2 * Math.PI * offset / count;
                    // Offset 0 gives angle 0 and Z 0, the front. Half a turn away gives Z = 2 *
                    // radius, the farthest back. The sine moves the panel sideways.
                    pos = new BrumeVector(_x + radius * (float)Math.Sin(angle), _y, radius * (1 - (float)Math.Cos(angle)));
                }
                else
                {
                    // Each step moves a panel 1.2 panel heights up or down and 0.5 further back in
                    // Z.
                    pos = new BrumeVector(_x, _y - offset * _panelHeight * 1.2f, Math.Abs(offset) * 0.5f);
                }
                panel.Mesh.Pos.X = pos.X;
                panel.Mesh.Pos.Y = pos.Y;
                panel.Mesh.Pos.Z = pos.Z;
                _placed[panel] = pos;
            }
        }

        public void MoveScene(float fElapsedTime)
        {
            foreach (CarouselPanel panel in _panels)
            {
                // Each panel's own update runs every frame, whether or not the carousel turns.
                panel.MoveScene(fElapsedTime);
            }

            if (_rotating)
            {
                _rotationElapsed += fElapsedTime;
                float part = Math.Min(1f, _rotationElapsed / c_rotationTime);
                // After 300 of 600 ms, _position is _current + 0.5 and the panels stand halfway.
                _position = _current + part;
                if (part >= 1f)
                {
                    _current = (_current + 1) % _panels.Count;
                    _position = _current;
                    _rotating = false;
                }
                // Place runs after the step, so the last frame snaps the panels to whole
                // positions.
                Place();
                if (!_rotating && OnEndRotation != null)
                {
                    // Raised after Place, when CurrentPanel is already the new front panel.
                    OnEndRotation();
                }
            }
            else if (AutoAdvance && Running && _panels.Count > 1)
            {
                _autoElapsed += fElapsedTime;
                if (_autoElapsed >= c_autoAdvanceTime)
                {
                    Advance();
                }
            }
        }

        public void RenderScene()
        {
        }

        public void Hide()
        {
        }

        public void Show()
        {
        }

        /// <summary>
        /// Only panels still in the list are disposed; a panel taken out by RemovePanel is not
        /// disposed here.
        /// </summary>
        public void Dispose()
        {
            foreach (CarouselPanel panel in _panels)
            {
                panel.Dispose();
            }
            _panels.Clear();
            _placed.Clear();
        }
    }
}

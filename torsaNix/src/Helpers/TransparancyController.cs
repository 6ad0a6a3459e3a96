/*
 * Drives a BrumeObject's transparency through a material of its own, which the constructor creates
 * with white ambient and diffuse and installs on the target together with a blend mode. Start
 * takes the current alpha as the fade's origin. Each MoveScene then adds frame time and moves the
 * alpha in a straight line towards the end value that FadeType picks, and raises FadeDone once the
 * fraction reaches 1. Every alpha is clamped to 0..255 before it reaches the material.
 */
using System;
using System.Drawing;
using Brume;
using torsaNix.Screens;

namespace torsaNix.Helpers
{
    /// <summary>
    /// Fades an object's alpha over Time (ms of frame time). A fade-in runs from the current alpha
    /// up to Transparancy, a fade-out from the current alpha down to 0. Reset puts the object in
    /// the idle state of the fade: invisible before a fade-in, TransparancyMax before a fade-out.
    /// </summary>
    class TransparancyController : IScreenComponent
    {
        public enum FadeinOutType
        {
            fadeIn,
            fadeOut
        }

        public delegate void FadeDoneEventHandler(object sender);
        public event FadeDoneEventHandler FadeDone;

        private BrumeObject _target;
        private BrumeMaterial _material;
        /// <summary>
        /// Fade length in milliseconds of summed frame time; zero or less makes the next MoveScene
        /// jump straight to the end value.
        /// </summary>
        private float _time = 1000f;
        private float _elapsed;
        private int _transparancy = 255;
        private int _transparancyMax = 255;
        /// <summary>
        /// The last alpha sent to the material; Start copies it into _from, so a fade started
        /// part-way carries on from where the previous one stopped.
        /// </summary>
        private int _current;
        private int _from;
        private FadeinOutType _fadeType = FadeinOutType.fadeIn;
        private bool _fading;

        public float Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public int Transparancy
        {
            get { return _transparancy; }
            set { _transparancy = value; }
        }

        public int TransparancyMax
        {
            get { return _transparancyMax; }
            set { _transparancyMax = value; }
        }

        public FadeinOutType FadeType
        {
            get { return _fadeType; }
            set { _fadeType = value; }
        }

        public TransparancyController(BrumeObject target)
            : this(target, FadeinOutType.fadeIn, 0)
        {
        }

        public TransparancyController(BrumeObject target, FadeinOutType type, int transparancy)
        {
            _target = target;
            _fadeType = type;
            // A fresh GUID name for each controller, so each target fades on its own material.
            _material = new BrumeMaterial(QuizForm.Engine, Guid.NewGuid().ToString());
            _material.Ambient = Color.White;
            _material.Diffuse = Color.White;
            _target.RenderStates.material = _material;
            _target.RenderStates.AlphaBlending = BrumeRenderParams.FUNC_BLEND_ONE | BrumeRenderParams.FUNC_BLEND_INVSRCALPHA;
            SetAlpha(transparancy);
        }

        private void SetAlpha(int alpha)
        {
            // Clamping keeps the byte cast in range: 300 becomes 255 and -5 becomes 0.
            _current = Math.Max(0, Math.Min(255, alpha));
            _material.SetGlobalTransparency((byte)_current);
        }

        public void Start()
        {
            _from = _current;
            _elapsed = 0;
            _fading = true;
        }

        public void Reset()
        {
            _fading = false;
            _elapsed = 0;
            // A fade-out starts from TransparancyMax, not from Transparancy.
            SetAlpha(_fadeType == FadeinOutType.fadeIn ? 0 : _transparancyMax);
        }

        /// <summary>
        /// True when no fade is running.
        /// </summary>
        public bool Done()
        {
            return !_fading;
        }

        public void MoveScene(float fElapsedTime)
        {
            if (!_fading)
            {
                return;
            }
            _elapsed += fElapsedTime;
            int to = _fadeType == FadeinOutType.fadeIn ? _transparancy : 0;
            // Example: from 0 to 255 with Time 300, after 150 ms part is 0.5 and the alpha is 0 +
            // (int)127.5 = 127; a fade-out from 255 at the same point gives 255 + (int)(-127.5) =
            // 128.
            float part = _time <= 0 ? 1f : Math.Min(1f, _elapsed / _time);
            SetAlpha(_from + (int)((to - _from) * part));
            if (part >= 1f)
            {
                // _fading is cleared before FadeDone, so a handler can call Start again and the
                // new fade keeps running.
                _fading = false;
                if (FadeDone != null)
                {
                    FadeDone(this);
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
    }
}

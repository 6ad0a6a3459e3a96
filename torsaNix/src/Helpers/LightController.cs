/*
 * Fades the diffuse color of a set of lights and the ambient light of a set of objects toward one
 * target color over a set time, and separately parses command-line switches into static settings.
 * A caller adds lights and objects, sets TargetColor and Time, calls Start, and then calls
 * MoveScene every frame with the elapsed time. Start takes each item's current color as the fade's
 * starting point. MoveScene blends each item's color along a straight line from that starting
 * color to the target, and when the time runs out it sets the exact target and raises
 * TransitionDone. CommandLineOptions keeps its values in static fields, so Parse must run before
 * any of its properties are read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Brume;
using IQLib;
using QXPF;

using torsaNix.Screens;
namespace torsaNix.Helpers
{
    class LightController : IScreenComponent, IDisposable
    {
        public Color TargetColor
        {
            get => _targetColor;

            set => _targetColor = value;
        }

        /// <summary>
        /// Length of a fade, in the same unit MoveScene receives as elapsed time; the default is
        /// 1000.
        /// </summary>
        public float Time
        {
            get => _time;

            set => _time = value;
        }

        /// <summary>
        /// The light's color captured here is refreshed again by Start, so the fade begins from the
        /// color the light has when Start is called.
        /// </summary>
        public LightController(BrumeLight light)
        {
            AddLight(light);
        }

        public LightController()
        {
        }

        public delegate void LightTransitionDoneHandler();

        public event LightTransitionDoneHandler TransitionDone;

        public void AddLight(BrumeLight light)
        {
            // No null check is made here, so a null light throws a NullReferenceException when
            // Diffuse is read.
            LightData ld;
            ld._light = light;
            ld._sourceColor = light.Diffuse;
            _lights.Add(ld);
        }

        public void AddAmbient(BrumeObject o)
        {
            // Null objects are skipped, so AddAmbient can be given an optional object without
            // checking it first.
            if (o == null)
                return;
            
            AmbientData ad;
            ad._object = o;
            ad._sourceColor = o.RenderStates.AmbientLight;
            _ambients.Add(ad);
        }

        /// <summary>
        /// Call after TargetColor is set: this is the only place a transition begins, and it resets
        /// the elapsed time to zero.
        /// </summary>
        public void Start()
        {
            // LightData is a struct, so the list indexer returns a copy; a new value is built and
            // written back so the refreshed source color is actually stored.
            for (int i = 0; i < _lights.Count; ++i)
            {
                LightData ld;
                ld._light = _lights[i]._light;
                ld._sourceColor = _lights[i]._light.Diffuse;
                _lights[i] = ld;
            }

            for (int i = 0; i < _ambients.Count; ++i)
            {
                AmbientData ad;
                ad._object = _ambients[i]._object;
                ad._sourceColor = _ambients[i]._object.RenderStates.AmbientLight;
                _ambients[i] = ad;
            }

            // Only lights are compared with the target: if none were added, or all already match,
            // no transition starts even when ambient colors differ.
            foreach (LightData ld in _lights)
            {
                if (_targetColor != ld._sourceColor)
                {
                    _currentTime = 0.0f;
                    _inTransition = true;
                    break;
                }
            }
        }


        /// <summary>
        /// Does nothing until Start has begun a transition; elapsed time accumulates until it
        /// reaches Time.
        /// </summary>
        public void MoveScene(float fElapsedTime)
        {
            if (_inTransition)
            {
                _currentTime += fElapsedTime;

                // With Time 0 the first call lands here and jumps straight to the target color.
                if (_currentTime >= _time)
                {
                    // The flag is cleared before the event is raised, so TransitionDone fires once
                    // per transition, after the final colors are applied.
                    _inTransition = false;

                    foreach (LightData ld in _lights)
                    {
                        ld._light.Diffuse = _targetColor;
                        ld._light.Update();
                    }

                    foreach (AmbientData ad in _ambients)
                    {
                        ad._object.RenderStates.AmbientLight = _targetColor;
                    }

                    if (TransitionDone != null)
                        TransitionDone();
                }
                else
                {
                    // Fraction of the fade completed: with Time 1000 and 250 elapsed, percent is
                    // 0.25.
                    float percent = _currentTime / _time;

                    foreach (LightData ld in _lights)
                    {
                        ld._light.Diffuse = Interpolate(ld._sourceColor, _targetColor, percent);
                        ld._light.Update();
                    }

                    foreach (AmbientData ad in _ambients)
                    {
                        // Lighting is switched on for each object while the fade runs, so its
                        // ambient color takes part in rendering.
                        ad._object.RenderStates.Lighted = true;
                        ad._object.RenderStates.AmbientLight = Interpolate(ad._sourceColor, _targetColor, percent);
                    }
                }
            }

        }

        /// <summary>
        /// Blends each channel separately; with source red 0, target red 200 and percent 0.25, red
        /// becomes 0 + (byte)(200 * 0.25) = 50. The result is fully opaque, because Color.FromArgb
        /// with three components sets alpha to 255.
        /// </summary>
        public static Color Interpolate(Color sourceColor, Color targetColor, float percent)
        {
            byte red = (byte)(sourceColor.R + (byte)((targetColor.R - sourceColor.R) * percent));
            byte green = (byte)(sourceColor.G + (byte)((targetColor.G - sourceColor.G) * percent));
            byte blue = (byte)(sourceColor.B + (byte)((targetColor.B - sourceColor.B) * percent));
            return Color.FromArgb(red,green,blue);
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
        /// Only drops the references held here; the lights and objects keep their current colors.
        /// </summary>
        public void Dispose()
        {
            _lights.Clear();
            _ambients.Clear();
        }


        List<LightData> _lights = new List<LightData>();
        List<AmbientData> _ambients = new List<AmbientData>();
        Color _targetColor = Color.FromArgb(0, 0, 0);
        float _time = 1000;
        float _currentTime;
        bool _inTransition;

        struct LightData
        {
            public BrumeLight _light;
            public Color _sourceColor;
        }

        struct AmbientData
        {
            public BrumeObject _object;
            public Color _sourceColor;
        }
    }
    #region command line options
    class CommandLineOptions
    {
        public static bool UseSnapshot
        {
            get { return bCheckSnapshot; }
        }

        public static bool QuickStart
        {
            get { return bQuickStart; }
        }

        public static bool Windowed
        {
            get { return bWindowed; }
        }

        public static bool Exclusive
        {
            get { return bExclusive; }
        }

        public static bool ShowFPS
        {
            get { return bShowFPS; }
        }

        public static bool Borderless
        {
            get { return bBorderless; }
        }

        public static bool SingleUser
        {
            get { return bSingleUser; }
        }

        public static bool DebugConsole
        {
            get { return bDebugConsole; }
        }

        public static bool AutoRun
        {
            get { return bAutoRun; }
        }

        public static bool AutoRewind
        {
            get { return _autoRewind; }
        }

        public static bool AutoExit
        {
            get { return bAutoExit; }
        }

        public static string SingleUserName
        {
            get { return _singleUserName; }
        }

        public static string QuizFile
        {
            get { return qmFile; }
        }

        public static string ScoreFile
        {
            get { return _scoreFile; }
        }

        public static string StudioFile
        {
            get { return _studioFile; }
        }

        public static string SettingsFile
        {
            get { return _settingsFile; }
        }

        public static int StartWithQuestion
        {
            get { return _startWith; }
        }

        public static bool BugTrap
        {
            get { return _bugtrap; }
        }

        public static bool PreloadBlobs
        {
            get { return _preloadBlobs; }
        }

        public static bool Silent
        {
            get { return _silent; }
            set { _silent = value; }
        }

        public static bool NoMirror
        {
            get { return _noMirror;}
        }

        public static bool DebugQLM
        {
            get { return _debugQLM; }
        }

        public static bool DebugVF
        {
            get { return _debugVF; }
        }

        public static string Screen
        {
            get { return _screen; }
        }

        /// <summary>
        /// Every argument is tested against every switch without else, so one argument can set
        /// several options. The first switches must match the whole argument, ignoring case, while
        /// the later ones only need to appear inside it. A value is written after '=', as in
        /// -startwith=5. Options are only ever set, never reset, except for the start question
        /// number.
        /// </summary>
        public static void Parse(string[] args)
        {
            foreach (string arg in args)
            {
                // Any argument not starting with '-' is taken as the quiz file, and a later such
                // argument replaces an earlier one; each argument is assumed to be non-empty
                // because its first character is read directly.
                if (arg[0] != '-')
                    qmFile = arg;
                
                if (arg.ToLower() == "-nosnapshot")
                    bCheckSnapshot = false;
                
                if (arg.ToLower() == "-quickstart")
                    bQuickStart = true;

                if (arg.ToLower() == "-windowed")
                    bWindowed = true;

                if (arg.ToLower() == "-exclusive")
                    bExclusive = true;

                if (arg.ToLower() == "-showfps")
                    bShowFPS = true;

                if (arg.ToLower() == "-borderless")
                    bBorderless = true;

                if (arg.ToLower() == "-debugconsole")
                    bDebugConsole = true;

                // int.TryParse leaves _startWith at 0 when the value is missing or not a number,
                // so -startwith=abc resets it to 0.
                if (arg.ToLower().Contains("-startwith"))
                    int.TryParse(GetValueOf(arg), out _startWith);
                
                // A bare -singleuser still turns on single-user mode, with an empty user name.
                if (arg.ToLower().Contains("-singleuser"))
                {
                    bSingleUser = true;
                    _singleUserName = GetValueOf(arg);
                }

                if (arg.ToLower().Contains("-scorefile"))
                    _scoreFile = GetValueOf(arg);

                if (arg.ToLower().Contains("-settingsfile"))
                    _settingsFile = GetValueOf(arg);

                if (arg.ToLower().Contains("-studiofile"))
                    _studioFile = GetValueOf(arg);

                if (arg.ToLower().Contains("-autorun"))
                    bAutoRun = true;

                if (arg.ToLower().Contains("-autoexit"))
                    bAutoExit = true;

                if (arg.ToLower().Contains("-screen"))
                    _screen = GetValueOf(arg);

                if (arg.ToLower().Contains("-bugtrap"))
                    _bugtrap = true;

                if (arg.ToLower().Contains("-preload"))
                    _preloadBlobs = true;

                if (arg.ToLower().Contains("-autorewind"))
                    _autoRewind = true;

                if (arg.ToLower().Contains("-silent"))
                    _silent = true;

                if (arg.ToLower().Contains("-nomirror"))
                    _noMirror = true;

                if (arg.ToLower().Contains("-debugqlm"))
                    _debugQLM = true;

                if (arg.ToLower().Contains("-debugvf"))
                    _debugVF = true;
            }
        }

        /// <summary>
        /// Returns the text after '=', with surrounding double quotes removed, so
        /// -scorefile="a.txt" gives a.txt. If there is no '=', or more than one, the result is
        /// empty.
        /// </summary>
        static string GetValueOf(string argument)
        {
            string str = string.Empty;
            if (argument.Contains("="))
            {
                string[] tmp = argument.Split('=');
                if (tmp.Length == 2)
                    str = tmp[1].Trim('"');//remove quotes if any
            }
            return str;
        }


        /// <summary>
        /// Snapshot checking starts on and is turned off only by -nosnapshot; every other flag
        /// starts off.
        /// </summary>
        static bool bCheckSnapshot = true;
        static bool bQuickStart = false;
        static bool bWindowed = false;
        static bool bExclusive = false;
        static bool bShowFPS = false;
        static bool bBorderless = false;
        static bool bSingleUser = false;
        static bool bDebugConsole = false;
        static bool bAutoRun = false;
        static bool _autoRewind = false;
        static bool bAutoExit = false;

        static string _singleUserName = string.Empty;
        static string qmFile = string.Empty;
        static string _scoreFile = string.Empty;
        static string _studioFile = string.Empty;
        static string _settingsFile = string.Empty;
        static int _startWith = 0;

        static bool _bugtrap = false;
        static bool _preloadBlobs = false;

        static bool _silent = false;
        static bool _noMirror = false;

        static bool _debugQLM = false;
        static bool _debugVF = false;
        static string _screen = string.Empty;
    }
    #endregion

}

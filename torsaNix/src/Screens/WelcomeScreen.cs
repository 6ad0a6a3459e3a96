/*
 * Runs the quiz's welcome screen: a 3D scene with title strips, an optional mirror floor, a video
 * or image wall, a slideshow of fading planes, two sweeping sparks and a buzzer light show, plus
 * theme music. The constructor builds every scene object and subscribes to buzzer and USB events;
 * the handlers only record flags or commands, which MoveScene consumes on the next frame. A start
 * comes from the button, a key, the quiz master remote, the auto-run timer or a single-user buzz,
 * and each route goes through _start_Click. _start_Click animates the elements off screen and
 * fades the dimmer out; the dimmer's Done callback sets _done, which Done() reports along with the
 * "buzzer" hint. Dispose tears the scene, sounds and subscriptions down.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Windows.Forms;

using System.IO;

using IQLib;
using BuzzerHAL;
using Brume;
using torsaNix.Meshes;
using iQSettings;
using torsaNix.Helpers;

namespace torsaNix.Screens
{
    /// <summary>
    /// Derives from IScreen, overriding its frame, completion, hint and Dispose members and using
    /// its AddScreenComponent/RemoveScreenComponent for the start button and the dimmer.
    /// </summary>
    class WelcomeScreen : IScreen, IDisposable
    {
        #region instance_variables
        /// <summary>
        /// When true, MoveScene moves this spark along the top strip during a sweep.
        /// </summary>
        private bool _runSpark1 = true;
        /// <summary>
        /// When true, MoveScene moves this spark along the bottom strip during a sweep.
        /// </summary>
        private bool _runSpark2 = true;
        /// <summary>
        /// Used as the duration of the disappear animations in _start_Click, and also as a numeric
        /// value in the video wall and spotlight setup.
        /// </summary>
        private const float cHideTime = 1.5F;
        private BrumeSquareTextured _topStrip, _bottomStrip;
        private BrumeMirror _mirror = null;
        // The two sparks....
        private BrumeSquareTextured _spark1, _spark2;
        /// <summary>
        /// Sweep directions; they start opposite so the two sparks cross, and both flip at the end
        /// of every sweep.
        /// </summary>
        private bool _l2rspark1 = false, _l2rspark2 = true;
        /// <summary>
        /// Reset to a random value from 4 to 8 after each sweep.
        /// </summary>
        private int _sparkSpeed = 5;
        /// <summary>
        /// Progress of the current sweep in screen pixels, from the reset value up to the screen
        /// width plus twice _sparkHiddenOffset.
        /// </summary>
        private int _sparkPos = 0;
        /// <summary>
        /// Milliseconds waited since the last sweep ended; a sweep runs only once it exceeds
        /// _sparkDelay.
        /// </summary>
        private float _sparktimer = 0;
        /// <summary>
        /// Pause before a sweep, in milliseconds; after each sweep it is re-drawn at random from 0
        /// to 10000.
        /// </summary>
        private float _sparkDelay = 5000;
        /// <summary>
        /// Duration of one full sweep across the screen, in milliseconds.
        /// </summary>
        private float _sparkTrackTime = 7000;
        private float _sparkTrackElapsed = 0;
        /// <summary>
        /// Pixels beyond each screen edge where a spark waits hidden at the start and end of a
        /// sweep.
        /// </summary>
        private int _sparkHiddenOffset = 100;
        /// <summary>
        /// Strip height in screen pixels after skin scaling; also the Y offset of the sparks and
        /// buzz indicator.
        /// </summary>
        private int _logicalStripHeight = 100;
        /// <summary>
        /// Material shared by both sparks, so one transparency change fades both together.
        /// </summary>
        BrumeMaterial _sparkMaterial = null;
        private BuzzerHAL.IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Handset whose light is currently on in the light show; 0 means none, otherwise it cycles
        /// 1..HandsetCount.
        /// </summary>
        private int _buzzLigthOn = 0;
        /// <summary>
        /// Enables the buzzer light show; cleared when no buzzers are connected and when the screen
        /// starts shutting down.
        /// </summary>
        private bool _buzzLooping = true;

        /// <summary>
        /// Milliseconds since the last light-show step.
        /// </summary>
        private float _buzzTimer = 0;
        // This controls how often the next buzzer light is switched on (in ms)
        private float _buzzTimerInterval = 200;
        private Random _rand = new Random();
        /// <summary>
        /// Set by _start_Click; blocks further starts and makes MoveScene fade the theme music.
        /// </summary>
        private bool _shuttingDown = false;
        /// <summary>
        /// Milliseconds since the last slideshow plane was created; also gates the first dimmer
        /// fade-in.
        /// </summary>
        private float _elapsedTime = 0;
        /// <summary>
        /// Reported by Done(); set only when the dimmer finishes fading out.
        /// </summary>
        private bool _done = false;
        /// <summary>
        /// Animation length for each slideshow plane and the fade time passed to FadingSquare.
        /// </summary>
        private float _maxAnimTimeForPlanes = 5f;
        /// <summary>
        /// Next index into _textures; wraps to 0 when it passes the end.
        /// </summary>
        private int _ndxTexture = 0;
        /// <summary>
        /// Empty until a start is triggered, then "buzzer".
        /// </summary>
        private string _hint = "";

        /// <summary>
        /// Interval in milliseconds between new slideshow planes.
        /// </summary>
        private float _timeForNewPlane = 2600f;
        /// <summary>
        /// Last remote command received; MoveScene acts on Start or Continue and resets it to
        /// Empty.
        /// </summary>
        private BuzzerHAL.QuizMasterRemoteCommands _command;

        // Lights
        BrumeSpotLight _spotLight1;
        BrumeLight _directionalLight;
        BrumeSpotLight _spotLight2;

        /// <summary>
        /// Blinking "no buzzer" sign; non-null only while no buzzer system is connected.
        /// </summary>
        private BrumeSquareTextured _buzzIndicator = null;
        private BrumeSquareTextured _logo = null;
        /// <summary>
        /// Set from the USB event handler and consumed by the next MoveScene, which reconnects the
        /// buzzers.
        /// </summary>
        private bool _USBDeviceArrived;
        private bool _USBDeviceRemoved = false;

        /// <summary>
        /// Milliseconds into the current 2000 ms blink cycle of the buzz indicator.
        /// </summary>
        private float _buzzIndicatorBlinkTimer = 0;
        /// <summary>
        /// Alpha applied on the previous frame, used to limit how far the alpha may jump.
        /// </summary>
        private byte _buzzIndicatorAlpha = 0;

        /// <summary>
        /// Handset chosen in single-user mode; -1 until a buzz is seen or a start forces handset 0.
        /// </summary>
        private int _nSingleUserHandset = -1;
        /// <summary>
        /// Target Y for bottom items when the screen closes: the bottom strip's height plus 40
        /// pixels, negated.
        /// </summary>
        int _hiddenPosBottom;
        /// <summary>
        /// Target Y for top items when the screen closes; also derived from the bottom strip's
        /// height.
        /// </summary>
        int _hiddenPosTop;
        /// <summary>
        /// File names of slideshow images that loaded as textures, filled by CacheTextures; null
        /// when the slideshow folder is missing.
        /// </summary>
        private string[] _textures;
        private torsaNix.Meshes.Button _startButton;
        private BrumeVideoTexture _video;
        private BrumeSquareTextured _movieScreen;
        /// <summary>
        /// Full-screen fader: it fades in once after the first second and fades out on start, and
        /// its Done event ends the screen.
        /// </summary>
        private FullScreenDimmer _dimmer;
        /// <summary>
        /// True until the initial dimmer fade-in has been requested.
        /// </summary>
        private bool _startDimmer = true;
        /// <summary>
        /// Pool of at most three slideshow planes, oldest first; CreatePlane recycles the head once
        /// the pool is full.
        /// </summary>
        private Queue<FadingSquare> _squares = new Queue<FadingSquare>();
        /// <summary>
        /// Texture showing an error message, created only when the custom welcome image fails to
        /// load.
        /// </summary>
        private BrumeTexture _errorTexture = null;
        private QuizForm _engine;
        /// <summary>
        /// True when the theme was loaded as a WAV; such a theme is not faded out and is unloaded
        /// differently.
        /// </summary>
        private bool _themeIsWav;
        /// <summary>
        /// Created only in auto-run mode; it fires once after 5 seconds and starts the quiz.
        /// </summary>
        Timer _autoRunTimer;
        /// <summary>
        /// False when no start tune is configured; guards every theme and buzz sound call.
        /// </summary>
        bool _hasThemeSound = true;
        #endregion

        #region ctor
        /// <summary>
        /// Builds the whole scene. The order matters: the slideshow folder is registered before
        /// CacheTextures resolves names, the bottom strip is created before _hiddenPosTop reads its
        /// size, and CreateLogo runs before the top title so the title can start right of the logo.
        /// </summary>
        public WelcomeScreen()
        {
            _engine = QuizForm.Engine;

            // Registering the folder lets textures be looked up by bare file name, which is what
            // CacheTextures stores; Dispose removes it again.
            Brume.BrumeFileManager.AddDirForTextures(iQSettings.Settings.SlideShowDir);

            RegisterUSBEvents();

            CreateLight();

            CacheTextures();

            _buzzerHAL = _engine.IBuzzerHAL;

            BuzzerHAL.Capabilities c = _buzzerHAL.Capabilities;
            // Slow buzzer devices step the light show every 800 ms instead of every 200 ms.
            if (c.isSlowDevice)
            {
                _buzzTimerInterval = 800;
            }

            _engine.GlobalAmbientLight = Color.Black;

            float scale = ScreenHelpers.ScaleFactor(_engine);
            // Skin strip height scaled to the current screen, for example 100 at a scale of 1.2
            // gives 120 pixels.
            _logicalStripHeight = (int)(SkinManager.Instance.WelcomeScreenSkin.StripHeight * scale);

            string titleBottom = iQSettings.Settings.TitleBottom;
            string bottomStrip = "bottomstrip.png";
            // With a custom bottom title the plain strip image is used and the title is drawn onto
            // it instead.
            if (titleBottom.Length > 0)
            {
                bottomStrip = "bottomstrip_clean.png";
            }

            try
            {
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, bottomStrip);
                // Stage 1 gets the same texture but selects the diffuse colour (SELECTARG2 with
                // DIFFUSE) below, so blending uses the strip image plus vertex colour.
                _bottomStrip.RenderStates.Texture[1] = _bottomStrip.RenderStates.Texture[0];
                Bitmap bmpStrip = new Bitmap(BrumeFileManager.GetFullPathForTexture(bottomStrip));
                _bottomStrip.RenderStates.AlphaBlending = BrumeRenderParams.enumAlphaBlending.TANTEROU_NORMAL;

                _bottomStrip.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.enumTextureColorArg.DIFFUSE;
                _bottomStrip.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.enumTextureColorOp.SELECTARG2;

                // text on strip
                ScreenHelpers.AddSkinnedStripText(titleBottom, _bottomStrip, 0, 250, bmpStrip, _logicalStripHeight, _engine.LicenseValidator.IsHome);
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
                // If the custom strip or its text fails, the error is logged and the stock strip
                // with its own built-in title is used.
                _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "bottomstrip.png");
            }
            // Negative target Y for the closing animation of bottom items, placing them 40 pixels
            // beyond the strip's own height.
            _hiddenPosBottom = -(int)(_bottomStrip.YSize + 40);

            string titleTop = iQSettings.Settings.TitleTop;
            if (string.IsNullOrEmpty(titleTop))
            {
                _topStrip = ScreenHelpers.CreateTopStrip(_engine, "topstrip.png");
            }
            else
            {
                _topStrip = ScreenHelpers.CreateTopStrip(_engine, "topstrip_clean.png");
            }
            // The top hidden position is also based on the bottom strip's height, mirrored to the
            // positive side.
            _hiddenPosTop = (int)_bottomStrip.YSize + 40;


            CreateMirror();
            CreateVideoWall();
            CreatePlane();
            CreateMenus();
            CreateSparks();
            CreateLogo();


            // Create title for top strip
            if (titleTop.Length > 0)
            {
                // The title starts at the left edge, or 10 pixels right of the logo when a logo
                // was created.
                int left = 0;
                if (_logo != null)
                {
                    left = (int)_logo.XSize + 10;
                }

                try
                {
                    // Same two-stage texture setup as the bottom strip, followed by drawing the
                    // title; on failure the stock top strip replaces it.
                    _topStrip.RenderStates.Texture[1] = _topStrip.RenderStates.Texture[0];
                    Bitmap bmpStrip = new Bitmap(BrumeFileManager.GetFullPathForTexture("topstrip_clean.png"));
                    _topStrip.RenderStates.AlphaBlending = BrumeRenderParams.enumAlphaBlending.TANTEROU_NORMAL;
                    _topStrip.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.enumTextureColorArg.DIFFUSE;
                    _topStrip.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.enumTextureColorOp.SELECTARG2;

                    // text on strip
                    ScreenHelpers.AddSkinnedStripText(titleTop, _topStrip, 0, left, bmpStrip, _logicalStripHeight, false);
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                    _topStrip = ScreenHelpers.CreateTopStrip(_engine, "topstrip.png");
                }

            }


            // Without a connected buzzer system the blinking indicator is shown and the light show
            // stays off.
            if (!_buzzerHAL.Connected)
            {
                ShowNoBuzzerIndicator();
            }

            StartThemeMusic();

            if (CommandLineOptions.SingleUser)
            {
                // Buzz events matter only in single-user mode, where the first handset to buzz
                // becomes the player.
                _buzzerHAL.OnBuzz += new BuzzerHAL.BuzzEventHandler(_buzzerHAL_OnBuzz);
            }
            // The remote handler just stores the command; MoveScene acts on it.
            _buzzerHAL.OnQuizMasterRemotePressed += new BuzzerHAL.QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);
            // The dimmer is added after the start button; it starts transparent and fades in after
            // the first second.
            CreateDimmer();

            if (CommandLineOptions.AutoRun)
            {
                // In auto-run mode the quiz starts on its own 5 seconds after the screen appears.
                _autoRunTimer = new Timer();
                _autoRunTimer.Tick += new EventHandler(_autoRunTimer_Tick);
                _autoRunTimer.Interval = 5000; // 5 seconds
                _autoRunTimer.Start();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Creates the dimmer and hooks its Done event, which ends this screen after a fade-out.
        /// </summary>
        private void CreateDimmer()
        {
            _dimmer = new FullScreenDimmer(_engine);
            _dimmer.Done += new FullScreenDimmer.DoneHandler(_dimmer_Done);
            AddScreenComponent(_dimmer);
        }

        private void _dimmer_Done(FullScreenDimmer.Direction dir)
        {
            // Only the fade-out finishing ends the screen; the initial fade-in also raises Done
            // and is ignored.
            if (dir == FullScreenDimmer.Direction.FadeOut)
            {
                if (_hasThemeSound)
                {
                    // Music started through LoadMusic is stopped here; a WAV theme keeps playing
                    // until Dispose stops all WAVs.
                    BrumeSound.StopMusic("theme");
                }

                // done now
                _done = true;
            }
        }

        void _autoRunTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer triggers the start only once.
            _autoRunTimer.Stop();
            _start_Click();
        }

        private void RegisterUSBEvents()
        {
            // Handlers only set flags; the reconnect work happens in MoveScene.
            QuizForm.Instance.DeviceArrived += new EventHandler(USB_DeviceArrived);
            QuizForm.Instance.DeviceRemoved += new EventHandler(Instance_DeviceRemoved);
        }
        void _buzzerHAL_QuizMasterRemotePressed(QuizMasterRemoteCommands command)
        {
            // Overwrites any command not yet handled; only the latest one is seen by the next
            // frame.
            _command = command;
        }

        void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            // Keeps the first handset that buzzes; later buzzes from other handsets are ignored.
            if (_nSingleUserHandset == -1)
            {
                _nSingleUserHandset = nKeyPad;
            }
        }

        /// <summary>
        /// Starts the configured start tune, looping. MP3 files are loaded as music, so their
        /// volume can be faded on shutdown; any other extension is played as a WAV. An empty
        /// setting disables all theme sounds, and a load failure is logged while _hasThemeSound
        /// stays true.
        /// </summary>
        private void StartThemeMusic()
        {
            // Only the file name is kept, so the sound is found through the sound library's lookup
            // rather than the configured full path.
            string startTunePath = Path.GetFileName(iQSettings.Settings.StartTune);

            _hasThemeSound = startTunePath.Length > 0;
            if (_hasThemeSound)
            {
                try
                {
                    // The comparison is case-sensitive, so ".MP3" takes the WAV branch.
                    if (Path.GetExtension(startTunePath) == ".mp3")
                    {
                        BrumeSound.LoadMusic("theme", startTunePath, true, BrumeSoundParams.enumPlayFlags.LOOPING);
                    }
                    else
                    {
                        BrumeSound.LoadWav("theme", startTunePath);
                        BrumeSound.PlayWav("theme", BrumeSoundParams.enumPlayFlags.LOOPING);
                        _themeIsWav = true;
                    }
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }
            }
        }

        void Instance_DeviceRemoved(object sender, EventArgs e)
        {
            _USBDeviceRemoved = true;
        }

        /// <summary>
        /// This is called when we detect a USB device on the system.
        /// Poll for buzzers.
        /// </summary>
        void USB_DeviceArrived(object sender, EventArgs e)
        {
            _USBDeviceArrived = true;
        }

        private void ShowNoBuzzerIndicator()
        {
            // Turns off the light show, which needs connected handsets.
            _buzzLooping = false;
            int offset = _logicalStripHeight / 2;
            float scale = ScreenHelpers.ScaleFactor(_engine);
            // Places the indicator 200 scaled pixels left of the right edge and half a strip
            // height above the bottom edge.
            CreateBuzzIndicator(_engine.BrumeWidth - (int)(200 * scale), _engine.BrumeHeight - offset);
        }

        /// <summary>
        /// Spark 1 starts 100 pixels past the right edge at the height of the top strip; spark 2
        /// starts 100 pixels before the left edge on the bottom strip. Both use the shared, fully
        /// transparent material until a sweep fades them in.
        /// </summary>
        private void CreateSparks()
        {
            _spark1 = LoadSpark();
            _spark1.Pos.X = _engine.HUDX(_engine.BrumeWidth + 100);
            _spark1.Pos.Y = _engine.HUDY(_logicalStripHeight);

            _spark2 = LoadSpark();
            _spark2.Pos.X = _engine.HUDX(-100);
            _spark2.Pos.Y = _engine.HUDY(_engine.BrumeHeight - _logicalStripHeight);
        }

        /// <summary>
        /// Creates the blinking indicator at screen pixel (x, y) with a picture matched to the
        /// configured buzzer system, falling back to the generic picture for other systems or when
        /// the specific texture is missing.
        /// </summary>
        private void CreateBuzzIndicator(int x, int y)
        {
            float scale = ScreenHelpers.ScaleFactor(_engine);
            // A GUID name keeps every indicator unique, because a new one is created each time the
            // buzzers are found disconnected.
            _buzzIndicator = new BrumeSquareTextured(_engine, System.Guid.NewGuid().ToString());
            BrumeTexture texture = null;
            if (iQSettings.Settings.BuzzerSystem == BuzzerHAL.Device.X83 || iQSettings.Settings.BuzzerSystem == BuzzerHAL.Device.XG8)
            {
                texture = _engine.GetTexture("nobuzzenjoy.png", 1);
            }
            else if (iQSettings.Settings.BuzzerSystem == BuzzerHAL.Device.X61)
            {
                texture = _engine.GetTexture("nobuzzreply.png", 1);
            }

            if (texture == null)
            {
                texture = _engine.GetTexture("nobuzz.png", 1);
            }

            _buzzIndicator.RenderStates.Texture[0] = texture;
            _buzzIndicator.RenderStates.Perspective = BrumeRenderParams.enumPerspective.EYE;
            _buzzIndicator.RenderStates.AlphaBlending = Brume.BrumeRenderParams.enumAlphaBlending.TANTEROU_NORMAL;

            _buzzIndicator.RenderStates.UseOwnAmbientLight = true;
            _buzzIndicator.RenderStates.AmbientLight = Color.White;

            _buzzIndicator.HasGlobalSize = false;
            // Sized in pixels from the texture and the screen scale factor rather than the global
            // object size.
            _buzzIndicator.XSize = texture.TextureWidth * scale;
            _buzzIndicator.YSize = texture.TextureHeight * scale;

            _buzzIndicator.Pos.X = _engine.HUDX(x);
            _buzzIndicator.Pos.Y = _engine.HUDY(y);

            BrumeMaterial mat = new BrumeMaterial(_engine, System.Guid.NewGuid().ToString());
            // Starts opaque; MoveScene then drives its transparency through the blink cycle.
            mat.SetGlobalTransparency(255);

            _buzzIndicator.RenderStates.material = mat;

            _engine.InitObject(_buzzIndicator);
        }

        private void CreateLogo()
        {
            string localLogo = iQSettings.Settings.Logo;
            // The logo is optional and only shown when the configured file exists.
            if (File.Exists(localLogo))
            {
                _logo = ScreenHelpers.CreateHUDTexture(_engine, 10, 10, -1, 80, localLogo, 255);
                if (_logo != null)
                {
                    // Moves the logo to x = BrumeWidth - 10 - XSize/2; for a 1280-pixel screen and
                    // a 160-pixel logo that is 1190.
                    _logo.Pos.X = _engine.HUDX((int)(_engine.BrumeWidth - 10 - _logo.XSize / 2));
                }
            }
        }

        private void CreateMirror()
        {
            // The mirror can be turned off by a command-line option or by the environment check.
            if (!CommandLineOptions.NoMirror && !IQLib.QXEnvironment.IsNoMirror())
            {
                try
                {
                    // A 512 by 512 reflection laid flat under the scene; any failure is logged and
                    // _mirror stays null, which Dispose checks for.
                    _mirror = new BrumeMirror(
                        _engine,
                        ObjectName.Unique("welcomemirror"),
                        512, 512);

                    _mirror.Orient(
                        new BrumeVector(0, -1, 0),
                        new BrumeVector(0, 0, 1));

                    _mirror.RenderStates.UseOwnAmbientLight = true;
                    _mirror.RenderStates.AmbientLight = Color.DimGray;

                    _mirror.HasGlobalSize = false;
                    _mirror.XSize = 40;
                    _mirror.YSize = 40;
                    _mirror.Pos.X = 0;
                    _mirror.Pos.Y = -1.7f;
                    _mirror.Pos.Z = 1.38f;

                    _engine.InitObject(_mirror);
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }
            }
        }

        /// <summary>
        /// Chooses what the wall shows. With no configured movie it plays "iq.wmv". A configured
        /// "iq.avi", or any file whose name ends with "iq.wmv", loads "iq.wmv" with fixed size
        /// parameters; other videos load by their own name, and non-video files are shown as
        /// images. Missing video files leave no wall at all.
        /// </summary>
        private void CreateVideoWall()
        {
            string loadThis = "iq.wmv";
            bool isVideo = true;

            bool isWelcomeAviVideo = false;

            try
            {
                if (iQSettings.Settings.WelcomeMovie.Length > 0)
                {
                    string welcomeMovie = iQSettings.Settings.WelcomeMovie;
                    FileInfo fi = new FileInfo(iQSettings.Settings.WelcomeMovie);
                    // The stock AVI name is mapped to the WMV file, which is then played with the
                    // fixed parameters.
                    if (fi.Name == "iq.avi")
                    {
                        loadThis = "iq.wmv";
                    }
                    else
                    {
                        loadThis = fi.Name;
                    }

                    if (loadThis.EndsWith("iq.wmv"))
                    {
                        isWelcomeAviVideo = true;
                    }

                    isVideo = IQLib.FileTypes.IsVideoFile(welcomeMovie);
                    // The movie's folder is registered so it can be loaded by bare file name
                    // below.
                    BrumeFileManager.AddDirForTextures(fi.DirectoryName);
                    BrumeFileManager.AddDirForData(fi.DirectoryName);
                }
            }
            catch (Exception)
            {
            }

            //  If the welcome movie is an avi, then load the 'iq.wmv'
            // if welcome movie is a wmv, load it
            try
            {
                if (isVideo)
                {
                    string pathForTexture = BrumeFileManager.GetFullPathForTexture(loadThis);
                    // If the video file cannot be found, _video stays null and the wall is skipped
                    // by the check after this block.
                    if (!string.IsNullOrEmpty(pathForTexture) && File.Exists(pathForTexture))
                    {
                        if (isWelcomeAviVideo)
                        {
                            _video = BrumeVideo.GetTexture(loadThis, 720, 404, 52000, CommandLineOptions.DebugVF);
                        }
                        else
                        {
                            _video = BrumeVideo.GetTexture(loadThis, 0, 0, 0, CommandLineOptions.DebugVF);
                        }

                        // The video loops for as long as the screen is shown.
                        _video.PlayContinuous = true;
                        _video.Start();
                    }
                }
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
                return;
            }

            if (isVideo && _video == null)
            {
                return;
            }

            // The extra constructor arguments give the mesh the vertices that BendScreen later
            // shapes; the buffer is dynamic so it can be rewritten.
            _movieScreen = new BrumeSquareTextured(_engine, "movieScreen", 20, 3);
            _movieScreen.RenderStates.UseOwnAmbientLight = true;
            _movieScreen.RenderStates.AmbientLight = Color.White;
            _movieScreen.RenderStates.Lighted = false;
            _movieScreen.Mesh.VbDynamic = true;

            float yMoveUp = 0f;

            if (isVideo)
            {
                int Width = _video.VideoWidth;
                int Height = _video.VideoHeight;
                float RealWidth = 8;
                // The wall is 8 units wide with the video's aspect ratio, for example 720 by 404
                // gives 8 by about 4.49.
                float XYScale = RealWidth / Width;
                _movieScreen.HasGlobalSize = false;
                _movieScreen.XSize = RealWidth;
                _movieScreen.YSize = Height * XYScale;
                _movieScreen.RenderStates.Texture[0] = _video;
                // The bend is deferred to the first MoveScene, after InitObject has built the
                // mesh.
                _bendScreen = true;

                // Picks an offset from the screen's height-to-width ratio: 960/1280 = 0.75 gives
                // 0, 800/1280 = 0.625 gives 0.3, 720/1280 = 0.5625 gives cHideTime, and anything
                // below 0.55 keeps 0. The offset is subtracted from the X of the translation keys.
                float aspectRatio = (float)_engine.Height / (float)_engine.Width;

                if (aspectRatio >= 0.74f) // 1280x960
                {
                    yMoveUp = 0f;
                }
                else if (aspectRatio >= 0.62f) // 1280x800 widescreen (most common
                {
                    yMoveUp = 0.3f;
                }
                else if (aspectRatio >= 0.55f) // 1280x720 widescreen
                {
                    yMoveUp = cHideTime;
                }
            }
            else
            {
                try
                {
                    // Images get a 6.1-unit-wide wall that keeps their aspect ratio, with a fixed
                    // offset of 0.7.
                    BrumeTexture texture = _engine.GetTexture(loadThis, 1);
                    _movieScreen.RenderStates.Texture[0] = _engine.GetTexture(loadThis, 1);
                    float RealWidth = 6.1f;
                    float XYScale = RealWidth / texture.TextureWidth;
                    _movieScreen.HasGlobalSize = false;
                    _movieScreen.XSize = RealWidth;
                    _movieScreen.YSize = texture.TextureHeight * XYScale;
                    yMoveUp = 0.7f;
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, String.Format("Failed to load custom texture or video: '{0}'", loadThis));
                    BrumeLog.error(this, e.ToString());

                    // When the image fails to load, a 320 by 320 white texture with a red message
                    // is drawn and shown instead, so the wall still appears.
                    int size = 320;
                    _errorTexture = new BrumeTexture(_engine, System.Guid.NewGuid().ToString(), size, size, 1, BrumeTextureParams.enumTextureUsage.DYNAMIC);
                    using (Graphics g = _errorTexture.GetGraphics())
                    {
                        g.FillRectangle(Brushes.White, 0, 0, size, size);

                        string msg = String.Format("Could not load image: '{0}', please make sure this is a valid image file.", loadThis);
                        g.DrawString(msg, FontHelper.CreateArial(20), Brushes.Red, new Rectangle(0, 0, size, size));
                        _movieScreen.RenderStates.Texture[0] = _errorTexture;
                        _errorTexture.ReleaseGraphics();
                    }
                }
            }

            // The wall drops from y = 10 to y = 0.5 over the first half of a 5-unit animation
            // while turning about the vertical axis over the full length.
            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = "x";
            anim.TotalTime = 0;
            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = _movieScreen.Name;

            _movieScreen.Pos.X = -4.6f;
            _movieScreen.Pos.Y = cHideTime;
            _movieScreen.Pos.Z = 15.0f;

            anim.TotalTime = 5;
            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[2];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 1, 0), -0.3926991f);

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];

            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            anim.AnimatedElements[0].TranslationKeys[0].Translation = new BrumeVector(-0.95f - yMoveUp, 10f, 6f);
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime / 2;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(-0.95f - yMoveUp, 0.5f, 6);

            _movieScreen.Animation = anim;
            _movieScreen.AnimationStates.PlayMode = BrumeAnimationParams.enumPlayMode.FROMTIME_UNINTERRUPTED;

            _engine.InitObject(_movieScreen);
        }

        /// <summary>
        /// Creates one spark quad sized at its texture's pixel size. Both sparks share one
        /// material, created on the first call with an ambient of white and transparency 0, so they
        /// are invisible until a sweep raises the alpha.
        /// </summary>
        private BrumeSquareTextured LoadSpark()
        {
            BrumeSquareTextured spark = new BrumeSquareTextured(_engine, System.Guid.NewGuid().ToString());
            spark.RenderStates.Lighted = true;
            spark.RenderStates.Texture[0] = _engine.GetTexture("spark.png", 1);
            spark.RenderStates.UseOwnAmbientLight = true;

            if (_sparkMaterial == null)
            {
                _sparkMaterial = new BrumeMaterial(_engine, System.Guid.NewGuid().ToString());
                _sparkMaterial.Ambient = Color.White;
                _sparkMaterial.SetGlobalTransparency(0);
            }

            spark.RenderStates.material = _sparkMaterial;

            spark.RenderStates.Perspective = BrumeRenderParams.enumPerspective.EYE;

            spark.RenderStates.AlphaBlending = Brume.BrumeRenderParams.enumAlphaBlending.TANTEROU_NORMAL;

            spark.HasGlobalSize = false;
            spark.XSize = spark.RenderStates.Texture[0].TextureWidth;
            spark.YSize = spark.RenderStates.Texture[0].TextureHeight;
            spark.Pos.Z = 0;

            _engine.InitObject(spark);

            return spark;
        }

        /// <summary>
        /// Adds the next slideshow plane. While the pool holds fewer than three planes a new
        /// FadingSquare is made; after that the oldest is taken from the queue and reset. Each
        /// plane takes the next cached texture in turn and is animated from z = 4 to z = 0 while
        /// rotating about the vertical axis.
        /// </summary>
        private void CreatePlane()
        {
            FadingSquare plane = null;

            if (_squares.Count < 3)
            {
                plane = new FadingSquare(_engine, System.Guid.NewGuid().ToString(), _maxAnimTimeForPlanes);
                // When the animation ends, onAfterAnim moves the plane out of view until it is
                // recycled.
                plane.AnimationEnd += new Brume.BrumeObject.BrumeAnimationHandler(onAfterAnim);
            }
            else
            {
                plane = _squares.Dequeue();
                plane.Reset();
            }

            // With no cached slideshow images the plane keeps whatever texture it already had.
            if (_textures != null && _textures.Length > 0)
            {
                // Wraps the index, so with 3 images the order is 0, 1, 2, 0, and so on.
                if (_ndxTexture > _textures.Length - 1)
                {
                    _ndxTexture = 0;
                }

                string texture = _textures[_ndxTexture];
                _ndxTexture++;

                if (texture != null)
                {
                    plane.RenderStates.Texture[0] = _engine.GetTexture(texture, 1);
                }
            }

            plane.Pos.X = 2.3f;
            plane.Pos.Z = 4f;
            plane.Pos.Y = -.2f;
            plane.Size = 3f;

            BrumeAnimation anim = new BrumeAnimation();
            anim.Name = "move plane";
            anim.TotalTime = _maxAnimTimeForPlanes;
            anim.AnimatedElements = new BrumeAnimatedElement[1];
            anim.AnimatedElements[0].Name = plane.Name;

            anim.AnimatedElements[0].RotationKeys = new BrumeRotationKey[2];
            anim.AnimatedElements[0].RotationKeys[0].Time = 0;
            anim.AnimatedElements[0].RotationKeys[0].Rotation = BrumeQuaternion.Identity;
            anim.AnimatedElements[0].RotationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].RotationKeys[1].Rotation = BrumeQuaternion.RotationAxis(new BrumeVector(0, 1, 0), 1.3f);

            anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];
            anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
            // Starts from the plane's current position and ends at the same X and Y with Z = 0.
            anim.AnimatedElements[0].TranslationKeys[0].Translation = plane.Pos;
            anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
            anim.AnimatedElements[0].TranslationKeys[1].Translation = new BrumeVector(plane.Pos.X, plane.Pos.Y, 0);

            plane.Animation = anim;
            plane.AnimationStates.PlayMode = BrumeAnimationParams.enumPlayMode.FROMTIME_UNINTERRUPTED;

            // Re-queued at the tail, so the queue always stays oldest-first and never grows past
            // three.
            _squares.Enqueue(plane);
        }
        /// <summary>
        /// World end of animation callback
        /// </summary>
        /// <param name="obj"></param>
        void onAfterAnim(Brume.BrumeObject obj)
        {
            // Moves the finished plane to z = -100, out of view, until CreatePlane recycles it.
            BrumeSquareTextured square = obj as BrumeSquareTextured;
            square.Pos.Z = -100f;
        }

        /// <summary>
        /// Creates one directional light and two spotlights for the scene; each needs Update after
        /// being enabled to take effect, and Dispose releases all three.
        /// </summary>
        private void CreateLight()
        {
            _directionalLight = new BrumeDirectionalLight(_engine, "Directionnal Light",
                new BrumeVector(1, 1, 1),
                new BrumeVector(1, 1, 0),
                Color.White);
            _directionalLight.Specular = Color.FromArgb(255, 255, 255, 255);
            _directionalLight.Enabled = true;
            _directionalLight.Update();

            _spotLight1 = new BrumeSpotLight(
                _engine,
                "WelcomeScreenSpotLight1",
                new BrumeVector(2, 0, -4),
                new BrumeVector(0, 0, 1),
                new BrumeVector(0, 1, 0),
                Color.White,
                10,
                BrumeAngle.ToRadian(1f),
                BrumeAngle.ToRadian(35),
                0.1f, cHideTime);

            _spotLight1.Enabled = true;
            _spotLight1.Update();

            _spotLight2 = new BrumeSpotLight(
                _engine,
                "WelcomeScreenSpotLight2",
                new BrumeVector(-1.2f, 0, -5),
                new BrumeVector(0, 0, 1),
                new BrumeVector(0, 1, 0),
                Color.White,
                7,
                BrumeAngle.ToRadian(1f),
                BrumeAngle.ToRadian(35),
                1f, 3f);
            _spotLight2.Enabled = true;
            _spotLight2.Update();
        }

        /// <summary>
        /// Builds _textures from the slideshow folder. Each file is loaded as a texture to test it;
        /// files that fail, such as non-images, are skipped silently. The loop stops once more than
        /// 100 have loaded, so at most 101 names are kept, and the result is copied into an array
        /// of exactly that length.
        /// </summary>
        private void CacheTextures()
        {
            string dir = iQSettings.Settings.SlideShowDir;
            if (!Directory.Exists(dir))
            {
                return;
            }

            string[] files = Directory.GetFiles(dir);

            string[] testTextures = new string[files.Length];
            int n = 0;

            foreach (string file in files)
            {
                bool ok = false;
                string textureName = Path.GetFileName(file);

                try
                {
                    _engine.GetTexture(textureName, 1);
                    ok = true;
                }
                catch (Exception)
                {
                    // Ignore these
                }

                if (ok)
                {
                    // Achtung: we now store just the file name, because we have registered
                    // the directory where the file needs to be searched in as a directory
                    // for textures
                    testTextures[n] = textureName;
                    n++;
                }

                // The count is checked after the increment, so the loop stops at 101 entries.
                if (n > 100)
                {
                    break;
                }
            }

            _textures = new string[n];
            System.Array.Copy(testTextures, 0, _textures, 0, n);
        }

        /// <summary>
        /// Shows the start button only when no director window is in use: not in full-screen mode
        /// with the director enabled, never while the director is open, and never in single-user
        /// mode, where a buzz or key starts the quiz.
        /// </summary>
        private void CreateMenus()
        {
            bool showStartButton = true;
            if (_engine.InitStates.Mode == Brume.Brume.BRUME_FULLSCREEN)
            {
                showStartButton = !iQSettings.Settings.ShowDirector;
            }
            if (_engine.IsDirectorOpen)
            {
                showStartButton = false;
            }

            if (showStartButton)
            {
                int h = _engine.BrumeHeight;

                float scale = ScreenHelpers.ScaleFactor(_engine);
                if (!CommandLineOptions.SingleUser)
                {
                    // Placed 135 scaled pixels from the right edge and 95 from the bottom.
                    _startButton = new torsaNix.Meshes.Button(
                        "start",
                        "starthover",
                        _engine.BrumeWidth - (int)(135 * scale),
                        h - (int)(95 * scale),
                        scale);

                    AddScreenComponent(_startButton);
                    _startButton.Click += new torsaNix.Meshes.Button.ClickHandler(_start_Click);
                }
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Lets other code start the quiz exactly as the start button does.
        /// </summary>
        internal void Advance()
        {
            _start_Click();
        }

        /// <summary>
        /// Begins closing the screen: it turns the buzzer lights off, stops the light show, marks
        /// shutdown, fades the dimmer out over 1500 ms and slides top items upward and bottom items
        /// downward. Completion comes later through the dimmer's Done event. In single-user mode it
        /// also sets up the player team, using handset 0 when nobody has buzzed.
        /// </summary>
        private void _start_Click()
        {
            int timeout = 1500;

            _buzzerHAL.LigthsOff();
            _buzzLooping = false;
            _shuttingDown = true;

            _dimmer.FadeOut(timeout);

            ScreenHelpers.DisappearAnimate(_topStrip, 0, _hiddenPosTop, cHideTime);
            ScreenHelpers.DisappearAnimate(_spark1, 0, _hiddenPosTop, cHideTime);
            if (_logo != null)
            {
                ScreenHelpers.DisappearAnimate(_logo, 0, _hiddenPosTop, cHideTime);
            }

            ScreenHelpers.DisappearAnimate(_bottomStrip, 0, _hiddenPosBottom, cHideTime);
            ScreenHelpers.DisappearAnimate(_spark2, 0, _hiddenPosBottom, cHideTime);
            if (_startButton != null)
            {
                _startButton.HiddenPos = _hiddenPosBottom;
                _startButton.Disappear();
            }
            if (_buzzIndicator != null)
            {
                ScreenHelpers.DisappearAnimate(_buzzIndicator, 0, _hiddenPosBottom, 1.2f);
            }

            // Tells the screen manager which screen comes next.
            _hint = "buzzer";

            // hmm hack
            if (CommandLineOptions.SingleUser)
            {
                if (_nSingleUserHandset == -1)
                {
                    _nSingleUserHandset = 0;
                }

                HandleBuzzer();
            }
        }

        #endregion

        #region IScreen Members

        public override void AfterRendering()
        {
        }

        public override void RenderScene()
        {
            base.RenderScene();
        }

        /// <summary>
        /// Called every frame with the elapsed time in milliseconds. It applies deferred work
        /// (screen bend, USB reconnects), blinks the buzz indicator, runs the slideshow, fades
        /// music on shutdown, handles remote and keyboard starts, sweeps the sparks, steps the
        /// buzzer light show, starts single-user play and fades the dimmer in once.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);

            if (_bendScreen)
            {
                BendScreen();
                _bendScreen = false;
            }

            if (_USBDeviceArrived)
            {
                HandleUSBDeviceArrived();
            }

            if (_USBDeviceRemoved)
            {
                HandleUSBDeviceRemoved();
            }

            // Update the Alpha of the indicator
            if (_buzzIndicator != null)
            {
                // One blink lasts 2000 ms: the angle runs from 0 to pi, so alpha rises from 0 to
                // 255 at 1000 ms and falls back to 0.
                float angle = (float)((_buzzIndicatorBlinkTimer / 2000) * System.Math.PI);
                byte newAlpha = (byte)System.Math.Abs((byte)(255 * System.Math.Sin(angle)));

                // The new alpha is applied only when it differs from the previous frame's by less
                // than 10.
                if (System.Math.Abs(newAlpha - _buzzIndicatorAlpha) < 10)
                {
                    _buzzIndicator.RenderStates.material.SetGlobalTransparency(newAlpha);
                }
                _buzzIndicatorAlpha = newAlpha;
                if (_buzzIndicatorBlinkTimer >= 2000)
                {
                    _buzzIndicatorBlinkTimer = 0;
                }

                _buzzIndicatorBlinkTimer += fElapsedTime;
            }

            _elapsedTime += fElapsedTime;

            // A new plane every 2600 ms; resetting _elapsedTime here also means the dimmer check
            // below only sees its first stretch.
            if (_elapsedTime > _timeForNewPlane)
            {
                CreatePlane();
                _elapsedTime = 0;
            }

            // Planes are advanced by hand so their fade runs on this screen's frame time.
            foreach (FadingSquare sq in _squares)
            {
                sq.MoveScene(fElapsedTime);
            }

            // Fade in/out the theme music as per state
            if (_shuttingDown && !_themeIsWav && _hasThemeSound)
            {
                int volume = BrumeSound.GetMusicVolume("theme");
                BrumeSound.SetMusicVolume("theme", volume - 10);
            }

            // Handle Remote piloted start
            if (_command == QuizMasterRemoteCommands.Start || _command == QuizMasterRemoteCommands.Continue)
            {
                // Remote starts are ignored once closing and in single-user mode; the command is
                // cleared either way so it acts only once.
                if (!_shuttingDown && !CommandLineOptions.SingleUser)
                {
                    _start_Click();
                }

                _command = QuizMasterRemoteCommands.Empty;
            }

            // Handle enter to start. Toggle to special handset (for single user mode)
            if (
                BrumeKeyboard.IsPressedDelayed(BrumeKey.SPACE, fElapsedTime) ||
                BrumeKeyboard.IsPressedDelayed(BrumeKey.RETURN, fElapsedTime) ||
                BrumeKeyboard.IsPressedDelayed(BrumeKey.NEXT, fElapsedTime) ||
                BrumeKeyboard.IsPressedDelayed(BrumeKey.NUMPADENTER, fElapsedTime) ||
                BrumeKeyboard.IsPressed(BrumeKey.B)
            )
            {
                // In single-user mode keys start the game only when no buzzers are connected, as
                // if handset 0 had buzzed; with buzzers connected the player must buzz.
                if (CommandLineOptions.SingleUser)
                {
                    // Single user mode without buzzers: simulate a buzz from buzz handset 1
                    if (!_buzzerHAL.Connected)
                    {
                        _nSingleUserHandset = 0;
                        HandleBuzzer();
                        if (!_shuttingDown)
                        {
                            _start_Click();
                        }
                    }
                }
                else
                {
                    if (!_shuttingDown)
                    {
                        _start_Click();
                    }
                }
            }

            // Handle animation of the lights
            if (_sparktimer > _sparkDelay)
            {
                int sparkTotalX = _engine.BrumeWidth + 2 * _sparkHiddenOffset;

                if (_sparkPos < sparkTotalX)
                {
                    // Left and right hidden pos
                    int right = sparkTotalX - _sparkPos - _sparkHiddenOffset;
                    int left = _sparkPos - _sparkHiddenOffset;

                    // Spark1 moves from Left to right
                    if (_runSpark1)
                    {
                        if (_l2rspark1)
                        {
                            _spark1.Pos.X = _engine.HUDX(left);
                        }
                        else
                        {
                            _spark1.Pos.X = _engine.HUDX(right);
                        }
                    }

                    if (_runSpark2)
                    {
                        // Spark2 moves from Right to left
                        if (_l2rspark2)
                        {
                            _spark2.Pos.X = _engine.HUDX(left);
                        }
                        else
                        {
                            _spark2.Pos.X = _engine.HUDX(right);
                        }
                    }

                    // The new position is applied on the next frame, so the sparks always lag one
                    // frame behind this value.
                    _sparkPos = (int)((_sparkTrackElapsed / _sparkTrackTime) * (float)sparkTotalX);

                    _sparkTrackElapsed += fElapsedTime;

                    float progPos = (float)_sparkPos / (float)sparkTotalX;

                    // Work out alpha using sine on the progression
                    double alphaScale = System.Math.Sin(progPos * System.Math.PI);
                    _sparkMaterial.SetGlobalTransparency((byte)(0.7f * alphaScale * 255.0));
                }
                else
                {
                    // Reset sparks
                    _sparkPos = -_sparkHiddenOffset;
                    // A finished sweep resets the track, picks a new delay from 0 to 10000 ms and
                    // reverses both sparks' directions for the next pass.
                    _sparktimer = 0f;
                    _sparkTrackElapsed = 0;

                    Random rand = new Random(System.Guid.NewGuid().GetHashCode());
                    _sparkDelay = (float)rand.NextDouble() * 10000.0f;

                    _l2rspark1 = !_l2rspark1;
                    _l2rspark2 = !_l2rspark2;

                    _sparkSpeed = 4 + rand.Next(5);
                }
            }
            else
            {
                _sparktimer += fElapsedTime;
            }

            // Side show for the buzzers - flash each one in turn
            if (_buzzLooping)
            {
                // Every interval, the lit handset is switched off and the next one lit, wrapping
                // after HandsetCount, for example 1, 2, 3, 4, 1 with four handsets.
                _buzzTimer += fElapsedTime;
                if (_buzzTimer > _buzzTimerInterval)
                {
                    _buzzTimer = 0;

                    if (_buzzLigthOn > 0)
                    {
                        _buzzerHAL.LigthOff(_buzzLigthOn);
                    }

                    _buzzLigthOn++;

                    if (_buzzLigthOn > _buzzerHAL.HandsetCount)
                    {
                        _buzzLigthOn = 1;
                    }

                    _buzzerHAL.LigthOn(_buzzLigthOn);
                }
            }

            // Special case of a single user....
            if (_nSingleUserHandset != -1 && !_shuttingDown)
            {
                HandleBuzzer();
                if (!_shuttingDown)
                {
                    _start_Click();
                }
            }

            // The dimmer fades in once, after the first second, unless a start has already begun.
            if (_elapsedTime > 1000 && _startDimmer && !_shuttingDown)
            {
                // First Fade in the warning...
                _dimmer.FadeIn(1500);
                _startDimmer = false;
            }
        }

        private bool _bendScreen = false;
        /// <summary>
        /// Bends the wall's mesh by setting each vertex's Z to sin(c * pi / 22), where c counts 0
        /// to 21 and then wraps, so each group of 22 vertices forms one arch from 0 up to 1 (at c =
        /// 11) and back toward 0. Nothing changes if the vertex buffer cannot be read.
        /// </summary>
        private void BendScreen()
        {
            BrumeVertex_PosNormTex1[] vertices = (BrumeVertex_PosNormTex1[])_movieScreen.Mesh.GetVertexBuffer(typeof(BrumeVertex_PosNormTex1));
            if (vertices != null)
            {
                float bottom = 0f;
                float top = 1f;

                int c = 0;

                const int VerticesPerWave = 22;

                for (int i = 0; i < vertices.Length; i++)
                {
                    if (c == VerticesPerWave) c = 0;
                    float pi = (float)Math.PI;
                    float speed = pi / (float)VerticesPerWave;
                    float angle = (float)c * speed;
                    // Top is top
                    vertices[i].Position.Z = bottom + (float)((double)top * Math.Sin(angle));


                    c++;
                }

                _movieScreen.Mesh.SetVertexBuffer(vertices);
                _movieScreen.RenderStates.FillMode = BrumeRenderParams.enumFillMode.SOLID;
            }
        }

        /// <summary>
        /// Sets up the single learner team for the buzzing handset
        /// </summary>
        private void HandleBuzzer()
        {
            // Any failure here, such as a missing team or a bad avatar file, is logged and the
            // start continues.
            try
            {
                // Excludes every team and then re-enables the first, so only one player takes
                // part.
                TeamTracker.Instance.ExcludeAll();

                Team learner = TeamTracker.Instance[0];

                learner.Excluded = false;

                learner.Handset = _nSingleUserHandset;

                string avatarPath = iQSettings.Settings.AvatarDir + "\\iq.jpg";
                if (File.Exists(avatarPath))
                {
                    // The avatar is optional and is only loaded when "iq.jpg" exists in the avatar
                    // folder.
                    learner.Avatar = (Bitmap)Bitmap.FromFile(avatarPath);
                }

                if (_hasThemeSound)
                {
                    // The team's buzz sound plays only when a start tune is configured.
                    SoundManager.Instance.PlayTeamBuzz(learner.Name);
                }
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
            }
        }

        private void HandleUSBDeviceRemoved()
        {
            // Cleared first so the reconnect runs once per event.
            _USBDeviceRemoved = false;

            // Reconnects with the configured keypads and channel; if the buzzers are still
            // missing, the indicator is shown again.
            _buzzerHAL.Disconnect();
            _buzzerHAL.Connect(
                _engine,
                iQSettings.Settings.KeypadString,
                iQSettings.Settings.Channel);

            if (!_buzzerHAL.Connected)
            {
                ShowNoBuzzerIndicator();
            }
        }

        private void HandleUSBDeviceArrived()
        {
            // Cleared first so the reconnect runs once per event.
            _USBDeviceArrived = false;

            _buzzerHAL.Disconnect();
            _buzzerHAL.Connect(_engine, iQSettings.Settings.KeypadString, iQSettings.Settings.Channel);

            // On a successful reconnect the indicator is destroyed and the light show resumes; if
            // the indicator never existed, the light show state is left as it was.
            if (_buzzerHAL.Connected)
            {
                if (_buzzIndicator != null)
                {
                    _engine.DestroyObject(_buzzIndicator);
                    _buzzIndicator = null;
                    _buzzLooping = true;
                }
            }
        }
        #endregion

        #region IScreen Members


        /// <summary>
        /// Becomes true only after the closing fade-out completes.
        /// </summary>
        public override bool Done()
        {
            return _done;
        }

        public override string ScreenHint()
        {
            return _hint;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases everything the constructor created: the slideshow folder registration, pooled
        /// planes, buzzer subscriptions, lights, mirror, button, strips, cached slideshow and error
        /// textures, video, sounds and dimmer. All steps share one try block, so an exception at
        /// any step skips the remaining ones and is only logged.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                base.Dispose();
                Brume.BrumeFileManager.RemoveDirForTextures(iQSettings.Settings.SlideShowDir);

                foreach (FadingSquare fs in _squares)
                {
                    _engine.DestroyObject(fs);
                    fs.Dispose();
                }
                _squares.Clear();

                if (CommandLineOptions.SingleUser)
                {
                    // Single-user mode subscribed to buzzes and may have used the buzzer state, so
                    // it is ended here before unsubscribing.
                    _buzzerHAL.EndQuestion();
                    _buzzerHAL.OnBuzz -= new BuzzerHAL.BuzzEventHandler(_buzzerHAL_OnBuzz);
                }
                _buzzerHAL.OnQuizMasterRemotePressed -= new BuzzerHAL.QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);

                DisposeLight(_directionalLight);
                DisposeLight(_spotLight1);
                DisposeLight(_spotLight2);

                if (_mirror != null)
                {
                    _engine.DestroyObject(_mirror);
                    _mirror = null;
                }

                if (_startButton != null)
                {
                    _startButton.Dispose();
                    RemoveScreenComponent(_startButton);
                }

                if (_topStrip != null)
                {
                    _engine.DestroyObject(_topStrip);
                }

                if (_bottomStrip != null)
                {
                    _engine.DestroyObject(_bottomStrip);
                }

                if (_textures != null)
                {
                    foreach (string texture in _textures)
                    {
                        if (texture != null)
                        {
                            // Cached slideshow textures are disposed and removed from the engine's
                            // cache so later screens reload them.
                            _engine.GetTexture(texture).Dispose();
                            _engine.Textures.Remove(texture);
                        }
                    }
                }

                if (_errorTexture != null)
                {
                    _engine.Textures.Remove(_errorTexture.Name);
                    _errorTexture.Dispose();
                }

                if (_video != null)
                {

                    _video.Stop();
                    _engine.Textures.Remove(_video.Name);
                    _video.Dispose();
                    _video = null;
                }

                // Stops every WAV, including a WAV theme, before the theme is unloaded.
                Brume.BrumeSound.StopAllWav();
                if (_hasThemeSound)
                {
                    if (_themeIsWav)
                    {
                        Brume.BrumeSound.UnloadWav("theme");
                    }
                    else
                    {
                        Brume.BrumeSound.StopMusic("theme");
                        Brume.BrumeSound.UnloadMusic("theme");
                    }
                }

                if (_dimmer != null)
                {
                    // Unhooked before disposal so no late Done event can reach this screen.
                    _dimmer.Done -= new FullScreenDimmer.DoneHandler(_dimmer_Done);
                    _dimmer.Dispose();
                }
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
            }
        }

        #endregion
    }
}

/*
 * Sign-on screen for large keypad counts. Instead of listing teams, it shows a three-digit count
 * of the keypads that have buzzed in, drawn with GDI+ into a texture on a lit mesh. Buzz and
 * remote events may arrive off the frame loop, for example from AssignWorker's thread, so handlers
 * only queue them under a lock. MoveScene drains that queue, registers each new keypad once in
 * TeamTracker and redraws the counter. Start (button, keys, remote or autorun) fades the lights to
 * black, and when that fade completes Done turns true so ScreenManager can move on. Reset clears
 * the count, and F1 or autorun simulates a buzz from every configured keypad.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brume;
using BuzzerHAL;
using torsaNix.Helpers;
using torsaNix.Meshes;
using iQSettings;
using IQLib;
using Timer = System.Windows.Forms.Timer;
using Button = torsaNix.Meshes.Button;

namespace torsaNix.Screens
{
    class BuzzerSignOnCounterScreen : IScreen, IKeyboardListener
    {
        private QuizForm _engine;
        private bool _done;
        private IBuzzerHAL _buzzerHAL;

        private BrumeSquareTextured _bottomStrip;

        private LightController _lightController;
        private BrumeSquareMeshTextured _snowQuestionMark;
        private BrumeSnow _snowQuestionMarks;
        private BrumeLight _directionalLight;

        private BrumeTexture _textureCounter;
        private BrumeSquareTextured _counterMesh;
        private BrumeTexture _textureAlpha;
        private BrumeLightedObject _backGround;

        /// <summary>
        /// _buzzed is shared between the buzz handlers and MoveScene and is guarded by
        /// lock(_buzzed). _buzzedList holds each distinct keypad in first-buzz order, and its Count
        /// is the number drawn.
        /// </summary>
        private Queue<int> _buzzed = new Queue<int>();
        private List<int> _buzzedList = new List<int>();
        /// <summary>
        /// Pixel size of the counter texture; DrawPanel fills and draws across this whole
        /// rectangle.
        /// </summary>
        private int _w = 790, _h = 512;

        private Button _startButton;
        private Button _resetButton;
        private Image _counterPanel;
        private System.Drawing.Font _scoreFont;
        /// <summary>
        /// Set once Start is accepted. The keyboard and remote paths check it so the fade is not
        /// restarted.
        /// </summary>
        private bool _shuttingDown;

        /// <summary>
        /// The build order ends with hooking the buzzer events, opening the hardware for presses
        /// and clearing TeamTracker, so counting starts from zero. Any exception is logged and
        /// leaves the screen partly built.
        /// </summary>
        public BuzzerSignOnCounterScreen()
        {
            try
            {
                _engine = QuizForm.Engine;
                QuizForm.Engine.RegisterListener(this);

                CreateBottomStrip();

                CreateMenu();

                CreateSnow();

                // This texture is the drawing surface that DrawPanel writes the count into.
                _textureCounter = new BrumeTexture(_engine, ObjectName.Unique("counter"), _w, _h, 1,
                    BrumeTextureParams.PF_A8R8G8B8);
                _textureCounter.TextureFormat = BrumeTextureParams.PF_A8R8G8B8;

                _textureAlpha = _engine.GetTexture("counter.png");

                _counterMesh = new BrumeSquareTextured(_engine, "counter");
                _counterMesh.RenderStates.Texture[0] = _textureCounter;
                _counterMesh.RenderStates.AlphaBlending = BrumeRenderParams.RP_ALPHABLEND_ON |
                                        BrumeRenderParams.RP_ALPHASRCBLEND_SRCALPHA |
                                        BrumeRenderParams.RP_ALPHADSTBLEND_INVSRCALPHA;
                // This line changes the second pass of the default technique to a 'modulate'
                _counterMesh.RenderStates.Texture[1] = _textureAlpha;
                // Stage 1 samples counter.png and combines it with the diffuse colour argument
                // using modulate.
                _counterMesh.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.TSS_DIFFUSE;
                _counterMesh.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.TOP_MODULATE;

                // The size is set in world units rather than from the global size. The mesh's own
                // white ambient keeps it fully lit until the light controller dims it.
                _counterMesh.HasGlobalSize = false;
                _counterMesh.XSize = 3;
                _counterMesh.YSize = 1.94f;
                _counterMesh.Pos.X = -0.2f;
                _counterMesh.Pos.Y = 0.3f;
                _counterMesh.Pos.Z = 0.5f;
                _counterMesh.RenderStates.AmbientLight = Color.White;
                _counterMesh.RenderStates.UseOwnAmbientLight = true;
                _engine.InitObject(_counterMesh);

                // The background is created only when the skin names a non-default image;
                // otherwise _backGround stays null.
                String panel = SkinManager.Instance.SignonScreenSkinCounter.BackgroundImage;
                if (!SkinManager.IsDefault(panel))
                {
                    _backGround = ScreenHelpers.CreateFullScreenBackground(_engine, panel);
                }
                DrawPanel();

                _engine.GlobalAmbientLight = Color.Black;
                _directionalLight = new BrumeDirectionalLight(_engine, "Directionnal Light", new BrumeVector(0, 0, 1), new BrumeVector(1, 1, 0), Color.White);
                _directionalLight.Specular = Color.White;
                _directionalLight.Enabled = true;
                _directionalLight.Update();

                // TransitionDone is the only place _done becomes true, so the screen ends only
                // after the fade started by Start_Click finishes.
                _lightController = new LightController();
                _lightController.TransitionDone +=
                    new LightController.LightTransitionDoneHandler(_lightController_TransitionDone);
                _lightController.AddLight(_directionalLight);
                _lightController.AddAmbient(_bottomStrip);
                _lightController.AddAmbient(_counterMesh);
                _lightController.AddAmbient(_backGround);
                AddScreenComponent(_lightController);

                _buzzerHAL = _engine.IBuzzerHAL;
                _buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.OnLowBattery += new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
                _buzzerHAL.OnQuizMasterRemotePressed +=
                    new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);
                // Opens the keypads for presses; Dispose closes them again with EndQuestion.
                _buzzerHAL.UnlockAllKeys();
                _buzzerHAL.BeginQuestion(0, true, false, false);

                torsaNix.Helpers.TeamTracker.Instance.Clear();
                HandleAutorun();
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        /// <summary>
        /// Autorun waits 2000 ms before its first tick.
        /// </summary>
        private void HandleAutorun()
        {
            if (CommandLineOptions.AutoRun)
            {
                _autorunTimer = new Timer();
                _autorunTimer.Tick += new System.EventHandler(this._autorunTimer_Tick);
                _autorunTimer.Interval = 2000;
                _autorunTimer.Start();
            }
        }

        /// <summary>
        /// The timer is stopped first so it cannot fire while a decision is made. If nothing is
        /// counted yet, a simulated assignment starts and the check repeats every 5000 ms. Because
        /// _buzzedList only grows when MoveScene drains the queue, a tick can start another run
        /// before earlier buzzes are counted; Buzz ignores the duplicates. Once something is
        /// counted and the worker has finished, the timer is disposed and Start is triggered.
        /// </summary>
        private void _autorunTimer_Tick(object sender, System.EventArgs e)
        {
            _autorunTimer.Stop();
            if(_buzzedList.Count == 0)
            {
                this.AssignAll();
                _autorunTimer.Interval = 5000;
                _autorunTimer.Start();
            }
            else
            {
                if (!_autoAssignRunning)
                {
                    _autorunTimer.Dispose();
                    this.Start_Click();
                }
                else
                {
                    _autorunTimer.Start();
                }
            }
        }

        /// <summary>
        /// Low battery is only logged, and the empty catch keeps a logging failure inside the
        /// handler.
        /// </summary>
        private void _buzzerHAL_OnLowBattery(int nKeyPad)
        {
            try
            {
                BrumeLog.info(this, string.Format("Low battery warning for keypad: {0}", nKeyPad));
            }
            catch
            {
            }
        }

        private void _lightController_TransitionDone()
        {
            _done = true;
        }

        /// <summary>
        /// The strip image comes from the skin, falling back to "signonstrip.png" when the skin
        /// gives the default.
        /// </summary>
        private void CreateBottomStrip()
        {
            String signonstrip = SkinManager.Instance.SignonScreenSkinCounter.BottomStripImage;
            if (SkinManager.IsDefault(signonstrip))
            {
                signonstrip = "signonstrip.png";
            }
            _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, signonstrip);
            _bottomStrip.RenderStates.AmbientLight = Color.White;
        }

        /// <summary>
        /// A null or empty image name turns the snow effect off entirely; the default name maps to
        /// "qmark3d.png".
        /// </summary>
        private void CreateSnow()
        {
            String snowImage = SkinManager.Instance.SignonScreenSkinCounter.SnowImage;
            if (string.IsNullOrEmpty(snowImage))
            {
                return;
            }
            if (SkinManager.IsDefault(snowImage))
            {
                snowImage = "qmark3d.png";
            }
            _snowQuestionMark = new BrumeSquareMeshTextured(_engine, ObjectName.Unique(), 0, 0);

            _snowQuestionMarks = new BrumeSnow(_engine, ObjectName.Unique(), 10, 0.3f, 0.1f);
            _snowQuestionMarks.RenderStates.Lighted = true;
            _snowQuestionMarks.Size = 5;
            _snowQuestionMarks.Mesh = _snowQuestionMark;
            _snowQuestionMarks.Pos.Z = 2.0f;
            _snowQuestionMarks.Pos.X = 0.0f;
            _snowQuestionMarks.RenderStates.Texture[0] = _engine.GetTexture(snowImage);
            _snowQuestionMarks.ForcedVisibility = true;

            _engine.InitObject(_snowQuestionMarks);
        }

        /// <summary>
        /// Buttons exist only when the director is closed, so both may stay null. Positions scale
        /// from the right and bottom edges: at scale 1 on 1024×768, buttonY = 673, Start x = 889
        /// and Reset x = 799.
        /// </summary>
        private void CreateMenu()
        {
            if (!_engine.IsDirectorOpen)
            {
                int height = _engine.BrumeHeight;
                float scale = ScreenHelpers.ScaleFactor(_engine);
                int buttonY = height - (int)(95 * scale);
                _startButton = new Button("start", "starthover", _engine.BrumeWidth - (int)(135 * scale), buttonY, scale);
                _startButton.Lighted = true;
                AddScreenComponent(_startButton);
                _startButton.Click += new Button.ClickHandler(Start_Click);

                _resetButton = new Button("reset", "resethover", QuizForm.Engine.BrumeWidth - (int)(225 * scale),
                                                buttonY, scale);
                _resetButton.Lighted = true;
                AddScreenComponent(_resetButton);
                _resetButton.Click += new Button.ClickHandler(Reset_Click);
            }
        }

        /// <summary>
        /// Nothing happens until at least one keypad has been counted. The fade to black over 1500
        /// then ends the screen through TransitionDone.
        /// </summary>
        private void Start_Click()
        {
            if(_buzzedList.Count > 0)
            {
                _shuttingDown = true;
                DimLight(Color.Black, 1500);
            }
        }

        /// <summary>
        /// Clears teams and the local list, then redraws "000". Buzzes still in the queue are
        /// counted on the next frame. Exceptions are discarded.
        /// </summary>
        private void Reset_Click()
        {
            try
            {
                torsaNix.Helpers.TeamTracker.Instance.Clear();
                _buzzedList.Clear();
                DrawPanel();
            }
            catch (Exception)
            {
            }
        }

        private void DimLight(Color clr, float time)
        {
            _lightController.Time = time;
            _lightController.TargetColor = clr;
            _lightController.Start();
        }

        /// <summary>
        /// Only queues the keypad and ignores the button state. Team registration and drawing
        /// happen later in MoveScene on the frame loop.
        /// </summary>
        private void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            lock (_buzzed)
            {
                _buzzed.Enqueue(nKeyPad);
            }

        }

        /// <summary>
        /// Holds the latest remote command, and a newer one overwrites one not yet handled. It is
        /// written under the same lock as the buzz queue.
        /// </summary>
        private QuizMasterRemoteCommands _command = QuizMasterRemoteCommands.NoCommand;

        private void _buzzerHAL_QuizMasterRemotePressed(QuizMasterRemoteCommands arg)
        {
            lock (_buzzed)
            {
                _command = arg;
            }
        }

        /// <summary>
        /// The whole queue is drained in one frame, with one redraw only if something was dequeued.
        /// The redraw happens inside the lock, so handlers wait meanwhile.
        /// </summary>
        public override void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);
            lock (_buzzed)
            {
                bool updated = false;
                while (_buzzed.Count > 0)
                {
                    Buzz(_buzzed.Dequeue());
                    updated = true;
                }
                if (updated)
                {
                    DrawPanel();
                }
            }
            // Next and Start begin the fade unless it has already begun; any other command is
            // dropped, and the slot is reset either way.
            if (_command != QuizMasterRemoteCommands.NoCommand)
            {
                switch( _command ) {
                    case QuizMasterRemoteCommands.Next:
                    case QuizMasterRemoteCommands.Start:
                        if (!_shuttingDown)
                        {
                            Start_Click();
                        }
                        break;
                }
                _command = QuizMasterRemoteCommands.NoCommand;
            }
        }

        /// <summary>
        /// Written by the worker thread and read by the autorun tick to wait for a run to finish.
        /// </summary>
        private bool _autoAssignRunning = false;
        private Timer _autorunTimer;

        /// <summary>
        /// Simulates a red-button buzz for each numeric configured keypad id, skipping others. With
        /// no keypad string it uses ids 1 to HandsetCount, so HandsetCount 3 gives 1, 2, 3. Each
        /// buzz is followed by a 5 ms pause, and the flag is cleared in finally even if a step
        /// throws.
        /// </summary>
        void AssignWorker()
        {
            try
            {
                _autoAssignRunning = true;
                string keypadString = Settings.KeypadString;
                if (!string.IsNullOrEmpty(keypadString))
                {
                    System.Collections.Specialized.StringCollection keypadList =
                        Settings.GetDeviceIds(Settings.KeypadString);

                    foreach (string keypad in keypadList)
                    {
                        ButtonStates states = new ButtonStates();
                        states.Red = true;
                        int key;
                        if (int.TryParse(keypad, out key))
                        {
                            _buzzerHAL_OnBuzz(key, states);
                            System.Threading.Thread.Sleep(5);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= _buzzerHAL.HandsetCount; ++i)
                    {
                        ButtonStates states = new ButtonStates();
                        states.Red = true;
                        _buzzerHAL_OnBuzz(i, states);
                        System.Threading.Thread.Sleep(5);
                    }
                }
            }
            finally
            {
                _autoAssignRunning = false;
            }
        }

        /// <summary>
        /// Each call starts a new thread, so repeated F1 presses can overlap; Buzz ignores repeated
        /// keypads.
        /// </summary>
        private void AssignAll()
        {
            System.Threading.Thread assignThread = new System.Threading.Thread(AssignWorker);
            assignThread.Start();
        }
        
        public void AssignDefined()
        {
            AssignAll();
        }

        /// <summary>
        /// The font and panel image are created on first use and reused. Each redraw fills the
        /// texture black, draws counter.png over all 790×512 pixels and writes the count in the
        /// skin colour. The graphics are released in finally only if they were obtained.
        /// </summary>
        private void DrawPanel()
        {
            Graphics dsgraphics = null;
            try
            {
                if(_scoreFont == null)
                {
                    _scoreFont = FontHelper.CreateDigital(150);
                }
                dsgraphics = _counterMesh.RenderStates.Texture[0].GetGraphics();
                dsgraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                dsgraphics.FillRectangle(Brushes.Black, new Rectangle(0, 0, _w, _h));

                if (_counterPanel == null)
                {
                    _counterPanel = Image.FromFile(BrumeFileManager.GetFullPathForData("counter.png"));
                }
                dsgraphics.DrawImage(_counterPanel, 0, 0, _w, _h);

                Color counterColor = SkinManager.Instance.SignonScreenSkinCounter.CounterColor;                

                // The format "000" pads to at least three digits without cutting longer values: 7
                // shows "007" and 1234 shows "1234". The text box starts 50 px in and stops 80 px
                // above the bottom.
                DrawHelper.DrawText(dsgraphics, new Rectangle(50, 0, _w, _h - 80), _buzzedList.Count.ToString("000"), _scoreFont, 0, true, counterColor, counterColor, 255);
            }
            finally
            {
                if (dsgraphics != null)
                {
                    _counterMesh.RenderStates.Texture[0].ReleaseGraphics();
                }
            }
        }

        /// <summary>
        /// A keypad already in the list is ignored. If the settings name lookup throws, the name
        /// stays "Team n" and the team is still added.
        /// </summary>
        public void Buzz(int keypad)
        {
            if (!_buzzedList.Contains(keypad))
            {
                _buzzedList.Add(keypad);
                String name = String.Format("Team {0}", keypad.ToString());
                try
                {
                    name = Settings.NameFromKeyPadId(keypad.ToString(), Resources.Team);
                }
                catch (Exception ex)
                {
                    BrumeLog.error(this, ex.ToString());
                }

                torsaNix.Helpers.TeamTracker.Instance.AddTeam(keypad, name);
            }
        }

        public override bool Done()
        {
            return _done;
        }

        /// <summary>
        /// ScreenManager ignores this hint after the sign-on state and picks the next screen from
        /// settings.
        /// </summary>
        public override String ScreenHint()
        {
            return "start";
        }

        /// <summary>
        /// The base is disposed first, then listeners, scene objects, textures, the light, the
        /// buzzer question and event handlers, and the buttons. Removing a handler with a new
        /// delegate works because delegates compare by target and method. Any exception stops the
        /// remaining steps and is discarded.
        /// </summary>
        public override void Dispose()
        {            
            base.Dispose();
            try
            {
                RemoveScreenComponent(_lightController);
                QuizForm.Engine.UnregisterListener(this);
                if (_counterMesh != null)
                {
                    _engine.DestroyObject(_counterMesh);
                    _counterMesh = null;
                }

                if (_bottomStrip != null)
                {
                    _engine.DestroyObject(_bottomStrip);
                    _bottomStrip = null;
                }

                if (_snowQuestionMark != null)
                {
                    _snowQuestionMark.Destroy();
                    _snowQuestionMark = null;
                }
                if (_snowQuestionMarks != null)
                {
                    _engine.DestroyObject(_snowQuestionMarks);
                    _snowQuestionMarks = null;
                }

                if (_scoreFont != null)
                {
                    _scoreFont.Dispose();
                    _scoreFont = null;
                }

                if (_counterPanel != null)
                {
                    _counterPanel.Dispose();
                    _counterPanel = null;
                }

                if (_backGround != null)
                {                    
                    _engine.DestroyObject(_backGround);
                    _backGround = null;
                }
                
                DisposeTexture(_textureCounter);                
                DisposeTexture(_textureAlpha);
                
                DisposeLight(_directionalLight);                

                _buzzerHAL.EndQuestion();
                _buzzerHAL.OnBuzz -= new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.OnLowBattery -= new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
                _buzzerHAL.OnQuizMasterRemotePressed -=
                    new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);

                if (_startButton != null)
                {
                    _startButton.Click -= new Button.ClickHandler(Start_Click);
                    _startButton.Dispose();
                }
                if (_resetButton != null)
                {
                    _resetButton.Click -= new Button.ClickHandler(Reset_Click);
                    _resetButton.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter, Space, Keys.Next and B start unless the fade has begun. Escape and F5 reset. F1
        /// runs the simulated assignment.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
	        switch (e.KeyCode)
	        {
                case Keys.Enter:
                case Keys.Space:
                case Keys.Next:
                case Keys.B:
                    if (!_shuttingDown)
                    {
                        Start_Click();
                    }
                    break;
                case Keys.Escape:
                case Keys.F5:
                    Reset_Click();
                    break;
                case Keys.F1:
                    AssignAll();
                    break;
                default:
                    break;
	        }
        }

        /// <summary>
        /// Calls Start_Click directly, without the _shuttingDown check used by the keyboard and
        /// remote.
        /// </summary>
        internal void Advance()
        {
            Start_Click();
        }
    }
}

/*
 * Runs the sign-on screen where teams register by pressing their buzzer keypads. Each keypad id
 * gets an indicator in a grid chosen by screen ratio and team count. A buzz confirms that
 * indicator, adds the team to TeamTracker and lights the keypad. Buzzer hardware handlers only
 * enqueue keypad ids or store a remote command under the lock on _buzzed, and MoveScene applies
 * them on the next frame. Start comes from a button, a key, the remote or the autorun timer; once
 * any keypad is confirmed it dims the lights over cShutdownDelay, after which Done reports true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brume;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Specialized;
using IQLib;
using BuzzerHAL;
using torsaNix.Helpers;
using iQSettings;
using torsaNix.Meshes;
using Button = torsaNix.Meshes.Button;


namespace torsaNix.Screens
{
    /// <summary>
    /// Keyboard input arrives through OnKeyDown, because the constructor registers the screen as a
    /// listener with the engine.
    /// </summary>
    class BuzzerSignOnScreen : IScreen, IKeyboardListener
    {
        QuizForm _engine;
        /// <summary>
        /// Indicators are keyed by keypad id, not by grid slot.
        /// </summary>
        Dictionary<int, KeyPadIndicator> _keyPads = new Dictionary<int, KeyPadIndicator>();
        /// <summary>
        /// Maps grid slot index 0 to 149 to the keypad id shown in that slot.
        /// </summary>
        Dictionary<int, int> _keypadIds = new Dictionary<int, int>();
        bool _done;
        IBuzzerHAL _buzzerHAL;
        BrumeSquareTextured _bottomStrip;
        LightController _lightController;
        BrumeSquareMeshTextured _snow1Mesh, _snow2Mesh;
        BrumeSnow _snow1, _snow2;
        BrumeLight _directionalLight;
        Button _startButton, _resetButton;
        /// <summary>
        /// The shutdown length, in the same units as the elapsed time that MoveScene receives;
        /// _shutDownDelay counts it down once shutdown begins.
        /// </summary>
        const float cShutdownDelay = 1500.0f;
        float _shutDownDelay = cShutdownDelay;
        bool _shuttingDown = false;
        bool _hasAutoLockout = false;
        /// <summary>
        /// Keypad ids buzzed since the last frame; the queue also serves as the lock for itself and
        /// for _command.
        /// </summary>
        Queue<int> _buzzed = new Queue<int>();
        /// <summary>
        /// With auto lockout, the time left before BeginQuestion is issued again after a buzz.
        /// </summary>
        float _restartTimer;
        bool _restart;
        Timer _autorunTimer;
        int _stripLight = 255;
        QuizMasterRemoteCommands _command;

        public BuzzerSignOnScreen()
        {
            try
            {
                _engine = QuizForm.Engine;
                QuizForm.Engine.RegisterListener(this);
                CreateBottomStrip();

                CreateMenu();
                CreateSnow();
                CreateBackground();

                // An empty list counts as a highest id of 0, so the filler ids then start at 1.
                List<int> list = Settings.GetDeviceIdsNumeric(Settings.KeypadString);
                int maxValid = list.DefaultIfEmpty().Max();
                int num = 1;
                // Slots past the configured ids get ids above the largest one. Configured ids [3,
                // 7] give slots 0 and 1 the ids 3 and 7, then slot 2 gets 8, slot 3 gets 9, and so
                // on up to slot 149.
                for (int i = 0; i < 150; i++)
                {
                    if (i < list.Count)
                    {
                        _keypadIds[i] = list[i];
                    }
                    else
                    {
                        _keypadIds[i] = maxValid + num;
                        num++;
                    }
                }
                // ActiveTeams is read here, before TeamTracker.Instance.Clear() further down
                // empties the tracker. Up to 20 teams get a 4 by 5 grid of larger indicators; more
                // teams get the dense grid.
                bool smallSet = TeamTracker.Instance.ActiveTeams <= 20;
                // A ratio outside these three cases creates no indicators, so Buzz then ignores
                // every keypad.
                switch (ScreenHelpers.GetScreenRatio(_engine))
                {
                    case ScreenHelpers.ScreenRatioEnum.Ratio4_3:
                        Populate_4_3(smallSet);
                        break;

                    case ScreenHelpers.ScreenRatioEnum.Ratio16_9:
                        Populate_16_9(smallSet);
                        break;

                    case ScreenHelpers.ScreenRatioEnum.Ratio16_10:
                        Populate_16_10(smallSet);
                        break;
                }

                _engine.GlobalAmbientLight = Color.Black;

                _directionalLight = new BrumeDirectionalLight(_engine, "Directionnal Light", new BrumeVector(0f, 0f, 1f), new BrumeVector(1.0f, 1.0f, 0.0f), Color.White);
                _directionalLight.Specular = Color.White;
                _directionalLight.Enabled = true;
                _directionalLight.Update();

                _lightController = new LightController();
                _lightController.AddLight(_directionalLight);
                // The bottom strip is handed to the same controller that DimLight later drives
                // toward a target color.
                _lightController.AddAmbient(_bottomStrip);

                AddScreenComponent(_lightController);
                
                _buzzerHAL = _engine.IBuzzerHAL;
                // These subscriptions are removed in Dispose using delegates built from the same
                // methods.
                _buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
                _buzzerHAL.OnLowBattery += new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
                _buzzerHAL.OnQuizMasterRemotePressed += new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);
                _hasAutoLockout = _buzzerHAL.Capabilities.HasAutoLockout;
                // Unlocking and starting the question are wrapped separately, so a failure in one
                // is logged without skipping the other.
                try
                {
                    _buzzerHAL.UnlockAllKeys();
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }
                
                try
                {
                    _buzzerHAL.BeginQuestion(0, true, false, false);
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }

                _engine.BufferClearColor = Color.Black;

                // Teams from any earlier run are dropped, and sign-on rebuilds the list through
                // Buzz.
                TeamTracker.Instance.Clear();
 
                HandleAutorun();
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
        }

        /// <summary>
        /// Creates 20 indicators in 4 rows of 5 for a small set, or 108 in 9 rows of 12 otherwise,
        /// taking ids from _keypadIds in slot order left to right, top to bottom. Small-set columns
        /// sit at x -2, -1, 0, 1, 2 and rows at y 1.34, 0.64, -0.06, -0.76. Dense columns run from
        /// -2.7 to 2.69 in steps of 0.49, and rows from 1.5 down to -0.94.
        /// </summary>
        void Populate_16_9(bool smallSet)
        {
            int k = 0;
            if (smallSet)
            {
                float y = 1.34f;

                float size = 0.768f;
                float hsize = 0.48299998f;

                // Font is static, so this size applies to every KeyPadIndicator, not only the ones
                // created here.
                KeyPadIndicator.Font = FontHelper.CreateArialBold(60);
                for (int j = 0; j < 4; j++)
                {
                    float x = -2f;
                    for (int l = 0; l < 5; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, 200, 160, _keypadIds[k]);
                        k++;
                        x += 1f;
                    }
                    y -= 0.7f;
                }
            }
            else
            {
                float y = 1.5f;

                float size = 0.44799998f;
                float hsize = 0.2625f;
                for (int j = 0; j < 9; j++)
                {
                    float x = -2.7f;
                    for (int l = 0; l < 12; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, _keypadIds[k]);
                        k++;
                        x += 0.49f;
                    }
                    y -= 0.305f;
                }
                // The strip moves 4 units lower on y, the same direction in which rows advance.
                _bottomStrip.Pos.Y -= 4f;
            }
        }

        /// <summary>
        /// Uses the same 4 by 5 or 9 by 12 layout as Populate_16_9 with narrower spacing: small-set
        /// columns at -1.8 to 1.8 in steps of 0.9, and dense columns from -2.422 to 2.418 in steps
        /// of 0.44.
        /// </summary>
        void Populate_16_10(bool smallSet)
        {
            int k = 0;

            if (smallSet)
            {
                float y = 1.3f;

                float size = 0.73599994f;
                float hsize = 0.46199998f;

                KeyPadIndicator.Font = FontHelper.CreateArialBold(60);
                for (int j = 0; j < 4; j++)
                {
                    float x = -1.8f;
                    for (int l = 0; l < 5; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, 200, 160, _keypadIds[k]);
                        k++;
                        x += 0.9f;
                    }
                    y -= 0.7f;
                }
            }
            else
            {
                float y = 1.5f;

                float size = 0.384f;
                float hsize = 0.2625f;
                for (int j = 0; j < 9; j++)
                {
                    float x = -2.422f;
                    for (int l = 0; l < 12; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, _keypadIds[k]);
                        k++;
                        x += 0.44f;
                    }
                    y -= 0.311f;
                }
                _bottomStrip.Pos.Y -= 4f;
            }
        }

        /// <summary>
        /// Uses a square 10 by 10 grid of 100 indicators for larger sets instead of 9 by 12, and
        /// small-set columns at -1.7 to 1.7 in steps of 0.85.
        /// </summary>
        void Populate_4_3(bool smallSet)
        {
            int k = 0;
            if (smallSet)
            {
                float y = 1.3f;

                float size = 0.704f;
                float hsize = 0.46199998f;

                KeyPadIndicator.Font = FontHelper.CreateArialBold(60);
                for (int j = 0; j < 4; j++)
                {
                    float x = -1.7f;
                    for (int l = 0; l < 5; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, 200, 160, _keypadIds[k]);
                        k++;
                        x += 0.85f;
                    }
                    y -= 0.7f;
                }
            }
            else
            {
                float y = 1.5f;

                float size = 0.384f;
                float hsize = 0.24149999f;
                float xx = 0.44f;
                float xs = -1.98f;
                float ys = 0.285f;

                // At exactly 1280 by 1024 the dense grid is tightened: columns run from -1.85 to
                // 1.84 in steps of 0.41 instead of -1.98 to 1.98 in steps of 0.44.
                if (_engine.BrumeWidth == 1280 && _engine.BrumeHeight == 1024)
                {
                    size = 0.3584f;
                    xx = 0.41f;
                    xs = -1.85f;
                    ys = 0.288f;
                }

                for (int j = 0; j < 10; j++)
                {
                    float x = xs;
                    for (int l = 0; l < 10; l++)
                    {
                        this._keyPads[_keypadIds[k]] = new KeyPadIndicator(this._engine, x, y, size, hsize, _keypadIds[k]);
                        k++;
                        x += xx;
                    }
                    y -= ys;
                }
                // Only 2 units lower here, against 4 in the wide layouts.
                _bottomStrip.Pos.Y -= 2f;
            }
        }

        /// <summary>
        /// Runs only with the AutoRun command-line option; the Windows Forms timer first ticks
        /// after 2000 milliseconds.
        /// </summary>
        void HandleAutorun()
        {
            if (CommandLineOptions.AutoRun)
            {
                _autorunTimer = new Timer();
                _autorunTimer.Tick += new EventHandler(_autorunTimer_Tick);
                _autorunTimer.Interval = 2000;
                _autorunTimer.Start();
            }
        }

        /// <summary>
        /// Stopping first keeps the tick from recurring while it works. With no confirmed keypad,
        /// it confirms the configured ids and tries again 2 seconds later. Once one is confirmed,
        /// the timer is disposed and the screen starts.
        /// </summary>
        void _autorunTimer_Tick(object sender, EventArgs e)
        {
            _autorunTimer.Stop(); 
            if (!AnyConfirmed) // Workaround for some issue w/ the buzzer HAL 
            {
                AssignDefined();
                _autorunTimer.Interval = 2000;
                _autorunTimer.Start();
                return;
            }
            _autorunTimer.Dispose();


            Start_Click();
        }
         
        /// <summary>
        /// Marks the indicator for this keypad id as low on battery; an id without an indicator is
        /// only logged.
        /// </summary>
        void _buzzerHAL_OnLowBattery(int nKeyPad)
        {

            try
            {
                BrumeLog.info(this, string.Format("Low battery warning for keypad: {0}", nKeyPad));
                KeyPadIndicator kp;
                if (_keyPads.TryGetValue(nKeyPad, out kp))
                {
                    kp.LowBattery = true;
                }
            }
            catch (Exception exp)
            {
                BrumeLog.error(this, exp.ToString());
            }
        }   

        void CreateBackground()
        {
        }

        void CreateBottomStrip()
        {
            _bottomStrip = ScreenHelpers.CreateBottomStrip(_engine, "signonstrip.png");
        }

        /// <summary>
        /// Each snow layer is built only when the skin names a texture for it, so either layer may
        /// stay null; Dispose checks both before destroying them.
        /// </summary>
        void CreateSnow()
        {
            if (SkinManager.Instance.SignonScreenSkin100.Snow1 != string.Empty)
            {
                _snow1Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique());
                _snow1 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                _snow1.RenderStates.Lighted = true;
                _snow1.Size = 5.0f;
                _snow1.Mesh = _snow1Mesh;
                _snow1.Pos.Z = 2.0f;
                _snow1.Pos.X = 0;
                _snow1.RenderStates.Texture[0] = _engine.GetTexture(SkinManager.Instance.SignonScreenSkin100.Snow1);
                _snow1.ForcedVisibility = true;
                _engine.InitObject(_snow1);
            }
            if (SkinManager.Instance.SignonScreenSkin100.Snow2 != string.Empty)
            {
                _snow2Mesh = new BrumeSquareMeshTextured(_engine, ObjectName.Unique());
                _snow2 = new BrumeSnow(_engine, ObjectName.Unique(), 5, 0.3f, 0.09f);
                _snow2.RenderStates.Lighted = true;
                _snow2.Size = 5.0f;
                _snow2.Mesh = _snow2Mesh;
                _snow2.Pos.Z = 2.0f;
                _snow2.Pos.X = 0;
                _snow2.RenderStates.Texture[0] = _engine.GetTexture(SkinManager.Instance.SignonScreenSkin100.Snow2);
                _snow2.ForcedVisibility = true;
                _engine.InitObject(_snow2);
            }
        }

        /// <summary>
        /// Buttons exist only when the director is not open; otherwise both stay null, and only
        /// keys, the remote or autorun can start or reset. Positions are measured from the
        /// bottom-right and scaled: at scale 1 on a 1920 by 1080 screen, start sits at x 1400 and
        /// reset at x 1315, both at y 985.
        /// </summary>
        void CreateMenu()
        {
            if (!_engine.IsDirectorOpen)
            {
                int screen_h = _engine.BrumeHeight;
                float scale = ScreenHelpers.ScaleFactor(_engine);

                int top = screen_h - (int)(95 * scale);

                _startButton = new Button("start", "starthover", _engine.BrumeWidth - (int)(520 * scale), top, scale);
                _startButton.Lighted = true;
                AddScreenComponent(_startButton);
                _startButton.Click += new Button.ClickHandler(Start_Click);

                _resetButton = new Button("reset", "resethover", _engine.BrumeWidth - (int)(605 * scale), top, scale);
                _resetButton.Lighted = true;
                AddScreenComponent(_resetButton);
                _resetButton.Click += new Button.ClickHandler(Reset_Click);
            }

        }

        /// <summary>
        /// Public entry point with the same effect as pressing start.
        /// </summary>
        public void Advance()
        {
            Start_Click();
        }

        /// <summary>
        /// Shutdown makes MoveScene count down and then set _done, and it begins only when at least
        /// one indicator is confirmed.
        /// </summary>
        void Start_Click()
        {
            // Don't turn off the lights if we haven't actually started
            foreach (KeyPadIndicator kpi in _keyPads.Values)
            {
                if (kpi.Confirmed)
                {
                    _shuttingDown = true;
                    DimLight(Color.Black, cShutdownDelay);
                    break;
                }
            }
            // Always turn them off jsut in case...
            _buzzerHAL.LigthsOff();
        }

        /// <summary>
        /// Unconfirms every indicator and empties TeamTracker so teams can sign on again; any
        /// exception is swallowed without logging. Low-battery marks are left as they are.
        /// </summary>
        void Reset_Click()
        {
            try
            {
                TeamTracker.Instance.Clear();
                foreach (KeyPadIndicator kpi in _keyPads.Values)
                {
                    kpi.Confirmed = false;
                }
                _buzzerHAL.LigthsOff();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets the controller's fade duration and target color before starting it.
        /// </summary>
        void DimLight(Color clr, float time)
        {
            _lightController.Time = time;
            _lightController.TargetColor = clr;
            _lightController.Start();
        }

        /// <summary>
        /// Only records the keypad id for MoveScene. With auto lockout, every buzz resets the
        /// countdown to 250, so BeginQuestion is reissued 250 units after the latest buzz rather
        /// than the first.
        /// </summary>
        void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            lock (_buzzed)
            {
                _buzzed.Enqueue(nKeyPad);

                if (_hasAutoLockout)
                {
                    _restartTimer = 250;
                    _restart = true;
                }
            }
        }

        /// <summary>
        /// Keeps only the latest command, so two presses before the next frame leave just the
        /// second.
        /// </summary>
        void _buzzerHAL_QuizMasterRemotePressed(QuizMasterRemoteCommands command)
        {
            lock (_buzzed)
            {
                _command = command;
            }
        }

        public override void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);

            foreach (KeyPadIndicator kpi in _keyPads.Values)
            {
                if (kpi.Dirty)
                {
                    kpi.Update();
                }
            }

            // Buzzes are applied with animation while the lock is held, so a concurrent buzz
            // handler waits until the queue is drained.
            lock (_buzzed)
            {
                while (_buzzed.Count > 0)
                {
                    Buzz(_buzzed.Dequeue(), true);
                }
            }

            // Play and Forward start the screen unless it is already shutting down, and Info
            // confirms all configured keypads as F1 does. The command is then cleared so it runs
            // only once.
            if (_command != QuizMasterRemoteCommands.None)
            {
                switch (_command)
                {
                    case QuizMasterRemoteCommands.Play:
                    case QuizMasterRemoteCommands.Forward:
                        if (!_shuttingDown)
                        {
                            Start_Click();
                        }
                        break;

                    case QuizMasterRemoteCommands.Info:
                        AssignDefined();
                        break;
                }
                _command = QuizMasterRemoteCommands.None;
            }

            if (_shuttingDown)
            {
                // Dim strip
                _shutDownDelay -= fElapsedTime;
                if (_shutDownDelay < 0)
                {
                    _done = true;
                }
                // Brightness falls linearly with the remaining delay: with 750 of 1500 left, 0.5
                // times 255 gives 127 after the byte cast.
                _stripLight = (byte)((_shutDownDelay / cShutdownDelay) * 255.0f);
                _bottomStrip.RenderStates.AmbientLight = Color.FromArgb(_stripLight, _stripLight, _stripLight);
            }

            // The timer is decremented only on frames where it is still positive, so BeginQuestion
            // runs on the first frame after it reaches zero or below.
            if (_restart)
            {
                if (_restartTimer <= 0.0f)
                {
                    _restart = false;
                    _restartTimer = 0.0f;
                    _buzzerHAL.BeginQuestion(0, true, false, false);
                }
                else
                {
                    _restartTimer -= fElapsedTime;
                }
            }
        }

        /// <summary>
        /// Confirms every configured keypad id that parses as an int and has an indicator, without
        /// per-keypad animation. It then animates every confirmed indicator once, including those
        /// confirmed earlier by a buzz. Ids that fail int.Parse are skipped by the empty catch.
        /// </summary>
        public void AssignDefined()
        {
            StringCollection ids = Settings.GetDeviceIds(Settings.KeypadString);
            int index;
            foreach (string id in ids)
            {
                try
                {
                    index = int.Parse(id);
                    Buzz(index, false);
                }
                catch (Exception)
                {
                }
            }
            foreach (KeyPadIndicator kpi in _keyPads.Values)
            {
                if (kpi.Confirmed)
                {
                    kpi.Animate();                    
                }
            }
        }

        /// <summary>
        /// Unknown keypad ids are ignored. The team is added to TeamTracker only on first
        /// confirmation, but the keypad light is switched on for every buzz, repeated or not.
        /// </summary>
        public void Buzz(int keypad, bool animate)
        {
            if (_keyPads.ContainsKey(keypad))
            {
                KeyPadIndicator kpi = _keyPads[keypad];
                if (!kpi.Confirmed)
                {
                    kpi.Confirmed = true;
                    TeamTracker.Instance.AddTeam(keypad, Settings.NameFromKeyPadId(keypad.ToString(), Resources.Team));
                }
                _buzzerHAL.LigthOn(keypad);
                if (animate)
                {
                    kpi.Animate();
                }
            }
        }

        /// <summary>
        /// True as soon as any indicator is confirmed; false when there are no indicators.
        /// </summary>
        bool AnyConfirmed
        {
            get
            {
                foreach (KeyPadIndicator kpi in _keyPads.Values)
                {
                    if (kpi.Confirmed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Set by MoveScene once the shutdown countdown has dropped below zero.
        /// </summary>
        public override bool Done()
        {
            return _done;
        }

        public override string ScreenHint()
        {
            return "start";
        }

        /// <summary>
        /// Undoes the constructor's setup: the listener registration, snow layers, indicators,
        /// light, HAL handlers and open question, the bottom strip and the buttons. Removing
        /// handlers with new delegates works because delegates for the same method and target
        /// compare equal. EndQuestion is guarded, so a HAL failure is logged and the remaining
        /// objects are still destroyed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            QuizForm.Engine.UnregisterListener(this);

            if (_snow1Mesh != null)
                _snow1Mesh.Destroy();
            if (_snow1 != null)
                _engine.DestroyObject(_snow1);
            if (_snow2Mesh != null)
                _snow2Mesh.Destroy();
            if (_snow2 != null)
                _engine.DestroyObject(_snow2);

            foreach (KeyPadIndicator kpi in _keyPads.Values)
            {
                kpi.Dispose();
            }
            DisposeLight(_directionalLight);
            _buzzerHAL.OnBuzz -= new BuzzEventHandler(_buzzerHAL_OnBuzz);
            _buzzerHAL.OnLowBattery -= new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
            _buzzerHAL.OnQuizMasterRemotePressed -= new QuizMasterRemotePressedHandler(_buzzerHAL_QuizMasterRemotePressed);
            try
            {
                _buzzerHAL.EndQuestion();
            }
            catch (Exception e)
            {
                BrumeLog.error(this, e.ToString());
            }
            if (_bottomStrip != null)
            {
                _engine.DestroyObject(_bottomStrip);
            }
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
        
        /// <summary>
        /// F1 and F2 both confirm the configured keypads, and Escape and F5 reset. Return, Space,
        /// Page Down (Keys.Next) and B start the screen unless shutdown has already begun. Errors
        /// are logged rather than passed to the caller.
        /// </summary>
        public void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F1:
                        AssignDefined();
                        break;

                    case Keys.F2:
                        AssignDefined();
                        break;

                    case Keys.Escape:
                    case Keys.F5:
                        Reset_Click();
                        break;

                    case Keys.Return:
                    case Keys.Space:
                    case Keys.Next:
                    case Keys.B:
                        if (!_shuttingDown)
                        {
                            Start_Click();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }
        
    }
}

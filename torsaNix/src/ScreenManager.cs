/*
 * Runs the quiz as a state machine over screens. The host calls GameInit once to set up sound, the
 * camera and the first screen. After that it calls MoveScene and RenderScene each frame, then
 * AfterRendering. AfterRendering forwards to the current screen and then lets HandleScene check
 * whether that screen reports Done. When it does, HandleScene raises OnBeforeScreenChange,
 * disposes the old screen, and picks the next one from the current Screens value, the old screen's
 * hint string, settings and buzzer capabilities. It then raises OnScreenChanged. Team registration
 * and restart cleanup go through the shared TeamTracker, SoundManager and engine texture
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using Brume;
using torsaNix.Helpers;
using torsaNix.Screens;
using iQSettings;
using IQLib;

namespace torsaNix
{
    class ScreenManager
    {
        /// <summary>
        /// Shared by both events. OnBeforeScreenChange receives the outgoing state and screen.
        /// OnScreenChanged receives the incoming ones, and the screen can be null when no successor
        /// was chosen.
        /// </summary>
        public delegate void ScreenChangedHandler(Screens screenType, IScreen quizScreen);

        /// <summary>
        /// Each value records which kind of screen _currentScreen holds, and HandleScene switches
        /// on it to pick the successor.
        /// </summary>
        public enum Screens
        {
            gsWelcome,
            gsCountDown,
            gsQuiz,
            gsEndScore,
            gsSetup,
            qsBuzzer
        }

        public event ScreenChangedHandler OnScreenChanged;
        public event ScreenChangedHandler OnBeforeScreenChange;

        /// <summary>
        /// The only live screen. It is null before GameInit and after a transition that chose no
        /// successor; the per-frame methods then do nothing and HandleScene keeps returning true.
        /// </summary>
        private IScreen _currentScreen;
        private Screens _screen;
        private SoundManager _soundManager;
        private bool _bQuickStart;
        /// <summary>
        /// _bShowFPS and _bShowConsole are cleared by MoveScene after their first use, so each
        /// debug level is applied at most once.
        /// </summary>
        private bool _bShowFPS;
        private bool _bShowConsole;

        public Screens State
        {
            get { return _screen; }
        }

        public IScreen CurrentScreen
        {
            get { return _currentScreen; }
        }

        /// <summary>
        /// Copies the command-line flags once; no screen exists until GameInit runs.
        /// </summary>
        public ScreenManager()
        {
            _bQuickStart = CommandLineOptions.QuickStart;
            _bShowFPS = CommandLineOptions.ShowFPS;
            _bShowConsole = CommandLineOptions.DebugConsole;
        }

        /// <summary>
        /// Returns HandleScene's result, which is false only when the end-score screen finishes
        /// with the hint "abort".
        /// </summary>
        public bool AfterRendering()
        {
            if (_currentScreen != null)
            {
                _currentScreen.AfterRendering();
            }
            return HandleScene();
        }

        /// <summary>
        /// Skips the sign-on screens. It goes to the quiz on quick start or when the countdown is
        /// off, otherwise to the countdown. It then registers one team per configured keypad id.
        /// </summary>
        private void HandleNoSignOn()
        {
            if (_bQuickStart)
            {
                _currentScreen = new QuizScreen();
                _screen = Screens.gsQuiz;
            }
            else if (Settings.ShowQuizCountdown)
            {
                _currentScreen = new CountdownScreen();
                _screen = Screens.gsCountDown;
            }
            else
            {
                _currentScreen = new QuizScreen();
                _screen = Screens.gsQuiz;
            }

            // Cleared first so keypads left from an earlier round are not registered twice.
            TeamTracker.Instance.Clear();
            StringCollection keypadList = Settings.GetDeviceIds(Settings.KeypadString);
            foreach (string keypad in keypadList)
            {
                // Each id is parsed on its own, so a bad entry is logged and skipped while the
                // rest still register; for ids "1", "x", "3" only teams 1 and 3 are added.
                try
                {
                    int keypadId = int.Parse(keypad);
                    TeamTracker.Instance.AddTeam(keypadId, Settings.NameFromKeyPadId(keypadId.ToString(), Resources.Team));
                }
                catch (Exception ex)
                {
                    BrumeLog.error(this, ex.ToString());
                }
            }
        }

        /// <summary>
        /// Returns true unless the end-score screen asks to abort.
        /// </summary>
        private bool HandleScene()
        {
            if (_currentScreen == null)
            {
                return true;
            }

            if (_currentScreen.Done())
            {
                // Raised before Dispose so handlers can still inspect the outgoing screen.
                if (OnBeforeScreenChange != null)
                {
                    OnBeforeScreenChange(_screen, _currentScreen);
                }

                // The hint must be read before the screen is disposed and dropped just below.
                string hint = _currentScreen.ScreenHint();
                if (_currentScreen != null)
                {
                    _currentScreen.Dispose();
                    _currentScreen = null;
                }

                switch (_screen)
                {
                    // SingleUser skips buzzer sign-on entirely. Otherwise only the hint "buzzer"
                    // advances, and any other hint leaves no screen while the state stays
                    // gsWelcome.
                    case Screens.gsWelcome:
                        if (CommandLineOptions.SingleUser)
                        {
                            if (Settings.ShowQuizCountdown)
                            {
                                _currentScreen = new CountdownScreen();
                                _screen = Screens.gsCountDown;
                            }
                            else
                            {
                                _currentScreen = new QuizScreen();
                                _screen = Screens.gsQuiz;
                            }
                        }
                        else if (hint == "buzzer")
                        {
                            QuizForm engine = QuizForm.Engine;
                            // If the hardware needs no sign-on, or keypads auto-register, teams
                            // are built straight from the configured keypad list.
                            if (!engine.IBuzzerHAL.Capabilities.NeedsSignOn || Settings.AutoRegisterKeypads)
                            {
                                HandleNoSignOn();
                            }
                            else if (engine.IBuzzerHAL.HasFixedKeypads())
                            {
                                // With fixed keypads the count comes from the connected hardware,
                                // or else from the configured ids. Above 100 the compact counter
                                // screen is used: 150 keypads gives BuzzerSignOnCounterScreen,
                                // while exactly 100 still gives BuzzerSignOnScreen.
                                int keypadCount = 0;
                                if (engine.IBuzzerHAL.Connected)
                                {
                                    keypadCount = engine.IBuzzerHAL.HandsetCount;
                                }
                                else
                                {
                                    StringCollection keypadList = Settings.GetDeviceIds(Settings.KeypadString);
                                    keypadCount = keypadList.Count;
                                }

                                if (keypadCount > 100)
                                {
                                    _currentScreen = new BuzzerSignOnCounterScreen();
                                }
                                else
                                {
                                    _currentScreen = new BuzzerSignOnScreen();
                                }
                                _screen = Screens.qsBuzzer;
                            }
                            else
                            {
                                // Without fixed keypads, anonymous teams use the same 100
                                // threshold, read from HandsetCount only; named teams go to the
                                // assignment screen.
                                if (Settings.AnonymousTeams)
                                {
                                    if (engine.IBuzzerHAL.HandsetCount > 100)
                                    {
                                        _currentScreen = new BuzzerSignOnCounterScreen();
                                    }
                                    else
                                    {
                                        _currentScreen = new BuzzerSignOnScreen();
                                    }
                                }
                                else
                                {
                                    _currentScreen = new BuzzerAssignmentScreen();
                                }
                                _screen = Screens.qsBuzzer;
                            }
                        }
                        break;
                    // The sign-on screen's hint is ignored here. Quick start goes straight to the
                    // quiz, otherwise the countdown is shown if enabled.
                    case Screens.qsBuzzer:
                        if (_bQuickStart)
                        {
                            _currentScreen = new QuizScreen();
                            _screen = Screens.gsQuiz;
                        }
                        else if (Settings.ShowQuizCountdown)
                        {
                            _currentScreen = new CountdownScreen();
                            _screen = Screens.gsCountDown;
                        }
                        else
                        {
                            _currentScreen = new QuizScreen();
                            _screen = Screens.gsQuiz;
                        }
                        break;
                    case Screens.gsCountDown:
                        _currentScreen = new QuizScreen();
                        _screen = Screens.gsQuiz;
                        break;
                    // The skin's ScreenType picks the score screen: 0 gives ScoreScreen, any other
                    // value gives ScoreScreenEx.
                    case Screens.gsQuiz:
                        if (SkinManager.Instance.ScoreScreenSkin.ScreenType == 0)
                        {
                            _currentScreen = new ScoreScreen();
                        }
                        else
                        {
                            _currentScreen = new ScoreScreenEx();
                        }
                        _screen = Screens.gsEndScore;
                        break;
                    case Screens.gsSetup:
                        _currentScreen = new WelcomeScreen();
                        _screen = Screens.gsWelcome;
                        break;
                    // "abort" returns before OnScreenChanged is raised. "welcome" cleans up and
                    // restarts. Any other hint leaves no screen.
                    case Screens.gsEndScore:
                        if (hint == "abort")
                        {
                            return false;
                        }
                        if (hint == "welcome")
                        {
                            PrepareForRestart();
                            _currentScreen = new WelcomeScreen();
                            _screen = Screens.gsWelcome;
                        }
                        break;
                }

                // Raised after every transition that did not abort, even when the new screen is
                // null.
                if (OnScreenChanged != null)
                {
                    OnScreenChanged(_screen, _currentScreen);
                }
            }
            return true;
        }

        /// <summary>
        /// Scores are logged and saved while the teams still exist, and only then is TeamTracker
        /// released. Sound is stopped, unloaded and reinitialised, and every engine texture whose
        /// key starts with "QX." is disposed and removed. An exception anywhere is logged and skips
        /// the remaining steps.
        /// </summary>
        private void PrepareForRestart()
        {
            try
            {
                BrumeLog.info(this, "Restarting the quiz.");
                TeamTracker.Instance.SimpleLogScores();
                QuizForm.Engine.SaveScores();
                TeamTracker.Dispose();
                SoundManager.Instance.StopAllMusic();
                SoundManager.Instance.StopAllWav();
                SoundManager.Instance.UnloadAllMusic();
                SoundManager.Instance.UnloadAllWav();
                SoundManager.Instance.Init(CommandLineOptions.Silent);

                // Keys are collected first and removed in a second loop, because removing entries
                // while enumerating the same collection would invalidate the enumerator.
                List<string> removedTextures = new List<string>();
                foreach (KeyValuePair<string, BrumeTexture> texture in QuizForm.Engine.Textures)
                {
                    if (texture.Key.StartsWith("QX."))
                    {
                        texture.Value.Dispose();
                        removedTextures.Add(texture.Key);
                    }
                }
                foreach (string key in removedTextures)
                {
                    QuizForm.Engine.Textures.Remove(key);
                }
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }
        }

        public void OnBeforeCloseApp()
        {
            if (_currentScreen != null)
            {
                _currentScreen.OnBeforeCloseApp();
            }
        }

        public void RenderScene()
        {
            if (_currentScreen != null)
            {
                _currentScreen.RenderScene();
            }
        }

        /// <summary>
        /// The debug levels are applied on the first frame only if a console exists; when both
        /// options are set, level 2 wins because it is written second.
        /// </summary>
        public void MoveScene(float fElapsedTime)
        {
            if (_bShowFPS)
            {
                if (QuizForm.Engine.DebugConsole != null)
                {
                    QuizForm.Engine.DebugConsole.debugLevel = 1;
                }
                _bShowFPS = false;
            }
            if (_bShowConsole)
            {
                if (QuizForm.Engine.DebugConsole != null)
                {
                    QuizForm.Engine.DebugConsole.debugLevel = 2;
                }
                _bShowConsole = false;
            }
            if (_currentScreen != null)
            {
                _currentScreen.MoveScene(fElapsedTime);
            }
        }

        /// <summary>
        /// Failures in sound setup are logged so startup continues. The camera sits at z = -4
        /// looking along +z.
        /// </summary>
        public void GameInit()
        {
            Cursor.Current = Cursors.WaitCursor;
            _soundManager = new SoundManager();
            try
            {
                _soundManager.Init(CommandLineOptions.Silent);
            }
            catch (Exception ex)
            {
                BrumeLog.error(this, ex.ToString());
            }

            QuizForm engine = QuizForm.Engine;
            BrumeVector position = new BrumeVector(0, 0, -4);
            BrumeVector lookAt = new BrumeVector(0, 0, 1);
            BrumeVector up = new BrumeVector(0, 1, 0);
            BrumeFPSCamera camera = new BrumeFPSCamera(engine, "camera", position, lookAt, up);
            camera.Active = true;
            engine.SetActiveCamera(camera);

            // A loaded snapshot resumes straight into the quiz. Quick start skips the welcome
            // screen: with no sign-on needed it uses HandleNoSignOn, otherwise it picks a sign-on
            // screen, but without the anonymous-team option or the AutoRegisterKeypads check used
            // in HandleScene. Otherwise the welcome screen is shown.
            if (SnapShot.Instance.WasLoaded)
            {
                _currentScreen = new QuizScreen();
                _screen = Screens.gsQuiz;
            }
            else if (_bQuickStart)
            {
                if (!engine.IBuzzerHAL.Capabilities.NeedsSignOn)
                {
                    HandleNoSignOn();
                }
                else
                {
                    if (engine.IBuzzerHAL.HasFixedKeypads())
                    {
                        if (engine.IBuzzerHAL.HandsetCount > 100)
                        {
                            _currentScreen = new BuzzerSignOnCounterScreen();
                        }
                        else
                        {
                            _currentScreen = new BuzzerSignOnScreen();
                        }
                    }
                    else
                    {
                        _currentScreen = new BuzzerAssignmentScreen();
                    }
                    _screen = Screens.qsBuzzer;
                }
            }
            else
            {
                _currentScreen = new WelcomeScreen();
                _screen = Screens.gsWelcome;
            }

            // Only OnScreenChanged is raised for the first screen, since no screen precedes it.
            if (OnScreenChanged != null)
            {
                OnScreenChanged(_screen, _currentScreen);
            }
        }
    }
}

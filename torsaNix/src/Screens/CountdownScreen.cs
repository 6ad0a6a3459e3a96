/*
 * Shows a countdown video on a textured square behind a full-screen dimmer, and ends the screen
 * once the dimmer finishes fading out. The constructor fades the dimmer in, loads drumroll.mp3,
 * starts the video and starts a timer. When the timer fires, or the Start key calls Next, the
 * dimmer fades out. Its Done event then sets flags that MoveScene and Done read: MoveScene pauses
 * the video and Done reports that the screen has finished. Any failure in the constructor is
 * logged and marks the screen as done at once.
 */
using System;
using System.Drawing;
using System.Timers;

using Brume;

namespace torsaNix.Screens
{
    /// <summary>
    /// Projects a countdown movie onto a screen and fades it out at the end while playing back background music.
    /// </summary>
    internal class CountdownScreen : IScreen
    {
        private Brume.Brume _engine;
        private BrumeVideoTexture _videoCountDown;
        private BrumeSquareTextured _movieScreenCountDown;
        private Meshes.FullScreenDimmer _dimmer;
        private System.Timers.Timer _timer;
        /// <summary>
        /// Done returns only this flag. It is set by the end of a fade-out or by a failure in the
        /// constructor.
        /// </summary>
        private bool _done = false;
        /// <summary>
        /// Set from the dimmer event and consumed in MoveScene, so the video is paused during the
        /// scene update rather than inside the event handler.
        /// </summary>
        private bool _stopVideo = false;
        /// <summary>
        /// True only when the drumroll loaded, so Dispose does not unload a track that never
        /// loaded.
        /// </summary>
        private bool _drummRollIsMp3;

        private const string cDrumRoll = "drumroll";

        // Constructs the movie screen compenent.
        public CountdownScreen()
        {
            try
            {
                _engine = QuizForm.Engine;
                Brume.Brume engine = QuizForm.Engine;

                QuizForm.Engine.HideCursor();

                _dimmer = new Meshes.FullScreenDimmer(engine);
                _dimmer.Done += _dimmer_Done;
                _dimmer.FadeIn(200);
                this.AddScreenComponent(_dimmer);

                
                engine.GlobalAmbientLight = Color.White;

                // Create screen for displaying movies.
                if (Helpers.SkinManager.IsDefault(Helpers.SkinManager.Instance.CountDownScreenSkin.Video))
                {
                    // The default skin uses the built-in countdown.avi with fixed numeric
                    // arguments. A skin video passes zeros instead, and if it fails it falls back
                    // to this same built-in call.
                    Helpers.ScreenHelpers.CreateVideo(
                        _engine,
                        "countdown.avi",
                        false,
                        0.0f, 0.0f, 2.1f,
                        ref this._videoCountDown,
                        ref this._movieScreenCountDown,
                        720,
                        576,
                        9000
                    );
                }
                else
                {
                    try
                    {
                        Helpers.ScreenHelpers.CreateVideo(
                            _engine,
                            Helpers.SkinManager.Instance.CountDownScreenSkin.Video,
                            false,
                            0.0f, 0.0f, 2.1f,
                            ref this._videoCountDown,
                            ref this._movieScreenCountDown,
                            0, 0, 0
                        );
                    }
                    catch (Exception ex)
                    {
                        Brume.BrumeLog.error(this, ex.ToString());
                        Helpers.ScreenHelpers.CreateVideo(
                            _engine,
                            "countdown.avi",
                            false,
                            0.0f, 0.0f, 2.1f,
                            ref this._videoCountDown,
                            ref this._movieScreenCountDown,
                            720,
                            576,
                            9000

                            );
                    }
                }
                // A base size for a 4:3 screen, widened below. At 1920x1080, 1920/1080/1.33 is
                // about 1.34, so XSize grows from 6.8 to about 9.1. At 1024x768 the factor is
                // about 1.0.
                this._movieScreenCountDown.XSize = 6.8f; 
                this._movieScreenCountDown.YSize = 5.10f; 

                // Adjust the width to the screen's aspect ratio.
                this._movieScreenCountDown.XSize *= (float)engine.BrumeWidth / (float)engine.BrumeHeight / 1.33f;

                 try
                {
                    // A failed load is only logged. The flag stays false and the countdown still
                    // plays.
                    SoundManager.Instance.LoadMusic(cDrumRoll, "drumroll.mp3", true, BrumeSoundParams.None);
                    _drummRollIsMp3 = true;
                }
                catch (Exception ex)
                {
                    Brume.BrumeLog.error(this, ex.ToString());
                }

                // Play movie.
                this._videoCountDown.PlayContinuous = false;
                this._videoCountDown.Start();

                // Fade out one second before video will be done
                _timer = new System.Timers.Timer(_videoCountDown.VideoLengthMs - 1000);
                // System.Timers.Timer raises Elapsed on a thread-pool thread when no
                // SynchronizingObject is set, and none is set here.
                _timer.Elapsed += _timer_Elapsed;
                _timer.Start();
            }
            catch (Exception ex)
            {
                Brume.BrumeLog.error(this, ex.ToString());
                _done = true;
            }
        }

        void _dimmer_Done(Meshes.FullScreenDimmer.Direction dir)
        {
            // A finished fade-in is ignored; only a finished fade-out ends the screen.
            if (dir == Meshes.FullScreenDimmer.Direction.FadeOut)
            {
                _stopVideo = true;
                _done = true;
            }

        }

        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first so the one-second fade-out is requested only once.
            _timer.Stop();
            _dimmer.FadeOut(1000);
        }

        public override void AfterRendering()
        {
        }

        public override void RenderScene()
        {
        }

        public override void MoveScene(float fElapsedTime)
        {
            base.MoveScene(fElapsedTime);
            // Handle 'continue' key
            if ( BrumeKeyboard.IsPressedDelayed( BrumeKey.Start, fElapsedTime ) )
            {
                // Skips ahead with a shorter 200 ms fade-out instead of waiting for the timer.
                this.Next();

            }
            {
                try
                {

                    if (this._stopVideo)
                    {
                        // Cleared before Pause, so the pause is requested only once per fade-out.
                        this._stopVideo = false;
                        this._videoCountDown.Pause();
                    }
                }
                catch
                { 
                    // Ignore ex
                }
            }
        }
       

        public override bool Done()
        {
            return this._done;
        }

        public override void Dispose()
        {
            try
            {
                // The video is null when construction failed before it was created. In that case
                // the video cleanup is skipped, but the rest still runs.
                if (this._videoCountDown != null)
                {
                    // Clean up screen
                    this._videoCountDown.Stop();
                    this._videoCountDown.Dispose();
                    _engine.DestroyObject(this._movieScreenCountDown);
                    this.DisposeTexture(this._videoCountDown);
                }

                if (_drummRollIsMp3)
                {
                    SoundManager.Instance.UnloadMusic(cDrumRoll);
                }

                if (_dimmer != null)
                {
                    // Unhooked before disposing the dimmer so that the handler no longer runs for
                    // this screen.
                    _dimmer.Done -= _dimmer_Done;
                    _dimmer.Dispose();
                }

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during cleanup are logged and not thrown.
                Brume.BrumeLog.error(this, ex.ToString());
            }
        }

        internal void Next()
        {
            // Stopping the timer keeps it from starting a second fade-out later.
            _timer.Stop();
            _dimmer.FadeOut(200);
        }
    }
}

/*
 * Implements the plugin contract for a clock/timer screen. The host calls Init with a sink,
 * Configure to edit settings in a dialog, and Execute and Terminate to show and remove the clock.
 * Configure and Execute both reload settings from the sink's property bag, so Init must come
 * first. Execute writes any stored base64 sounds to files in the plugin sound folder and loads
 * them as ClockTick and TimerExpires, which Terminate stops and unloads again. A non-null _host
 * means the clock is currently shown.
 */
using System;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;
using IQLib;

namespace Clock
{
    class ClockPlugin : IPlugin
    {
        /// <summary>
        /// Default settings used until EnsureSettings replaces them with the values loaded from the
        /// sink.
        /// </summary>
        Settings _settings = new Settings();
        private IPluginSink _sink;
        private bool _isRunning;
        private ClockHostControl _host = null;
        private PropertyBag _propertyBag;

        /// <summary>
        /// File name under which the ticking sound's bytes are written to the plugin sound folder;
        /// SettingsForm writes to the same name.
        /// </summary>
        public static string MusicClock
        {
            get
            {
                return "MusicClock.mp3";
            }
        }

        public static string MusicTimerExpires
        {
            get
            {
                return "MusicTimerExpires.mp3";
            }
        }

        public void Init(IPluginSink sink)
        {
            _sink = sink;
        }

        /// <summary>
        /// Keeps the loaded bag in _propertyBag as well as the settings, because Configure writes
        /// the edited settings back into that same bag before saving it.
        /// </summary>
        private void EnsureSettings()
        {
            _propertyBag = _sink.LoadProperties(this);
            _settings = Settings.FromBag(_propertyBag, _sink);
        }

        public Guid Id
        {
            get { return new Guid("CA81582B-AD28-44FF-8EF5-D2F7F00A7EAA"); }
        }

        public string Name
        {
            get { return Properties.Resources.PluginName; }
        }

        public string Description
        {
            get { return Properties.Resources.PluginDescription; }
        }

        public bool Running
        {
            get { return _isRunning; }
        }

        public bool ActivateOnLoad
        {
            get { return false; }
        }

        public bool CanConfigure
        {
            get { return true; }
        }

        public void Configure()
        {
            EnsureSettings();

            var form = new SettingsForm(_settings, this, _sink);
            // Only an OK result writes the settings into the bag and saves it; otherwise the next
            // EnsureSettings reloads the previously saved values.
            if (form.ShowDialog() == DialogResult.OK)
            {
                _settings.ToBag(_propertyBag);
                _sink.SaveProperties(this, _propertyBag);
            }
        }

        /// <summary>
        /// Drops the cached settings and bag; Configure and Execute both reload them through
        /// EnsureSettings before use.
        /// </summary>
        public void ResetSettings()
        {
            _settings = null;
            _propertyBag = null;
        }

        public bool CanExecute
        {
            get
            {
                // Execution is offered only on the Details screen while the game is still in its
                // pre-game state.
                return _sink.CurrentScreen == ScreenType.Details
                    && _sink.GameState == GameStateType.PreGame;
            }
        }

        public void Execute()
        {
            EnsureSettings();

            WpfUtils.FixWpfError();

            // A failure decoding or writing either sound is logged, and the clock is still shown.
            try
            {
                if (_settings.MusicBase64 != null)
                {
                    string file= Utils.SaveSoundDataTemp(this, MusicClock, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), false);
                    _sink.Sound.LoadMusic("ClockTick", file, true);
                }
                if (_settings.TimerExpiresMusicBase64 != null)
                {
                    string file= Utils.SaveSoundDataTemp(this, MusicTimerExpires, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.TimerExpiresMusicBase64), false);
                    _sink.Sound.LoadMusic("TimerExpires", file, true);
                }
            }
            catch (Exception e)
            {
                _sink.Utils.LogException(e, this);
            }

            // A second Execute while the host exists reloads the settings and sounds but creates
            // no second control.
            if (_host == null)
            {
                _host = new ClockHostControl(this, _sink, _settings);
                _sink.Show(_host);

                _isRunning = true;
            }
        }

        /// <summary>
        /// Does nothing if no host is shown; otherwise it hides, detaches and disposes the host,
        /// makes the engine's render control visible again and releases both named sounds.
        /// </summary>
        public void Terminate()
        {
            //just in case
            if (_host != null)
            {
                _host.Visible = false;
                _sink.PresentationForm.Controls.Remove(_host);
                _host.Dispose();

                _host = null;

                _sink.Engine.ControlToRender.Visible = true;

                _isRunning = false;

                _sink.Sound.StopMusic("ClockTick");
                _sink.Sound.UnloadMusic("ClockTick");

                _sink.Sound.StopMusic("TimerExpires");
                _sink.Sound.UnloadMusic("TimerExpires");
            }
        }

        public System.Drawing.Image PluginIcon
        {
            get { return Clock.Properties.Resources.clock; }
        }

        public bool QXL
        {
            get { return _sink.QXL(Slot); }
        }

        public int Slot
        {
            get { return 100; }
        }

        public Capabilities Capabilities
        {
            get
            {
                Capabilities c = new Capabilities();
                c.IsExclusive = true;
                return c;
            }
        }

        public void KeypadPressed(int nKeyPad, KeypadKey key)
        {
        }
    }
}

/*
 * Runs a karaoke voting round as a host plugin, driven by the director's toolbar. Execute asks the
 * director to pick players, builds a KaraokeControl and adds Start/End Voting buttons. It turns up
 * to three base64 music tracks from the settings into sound files loaded under the keys "before",
 * "during" and "after", then starts keypad polling and shows the control. The two button handlers
 * switch voting on and off and swap the music, and Terminate tears all of this down. Settings are
 * loaded lazily and shared by Configure and Execute.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;
using IQLib;

namespace Karaoke
{
    public class KaraokePlugin : IPlugin
    {
        private IPluginSink _sink;
        /// <summary>
        /// Set only once Execute has finished its setup after the player dialog returned OK,
        /// cleared by Terminate, and exposed through Running.
        /// </summary>
        private bool _running;
        /// <summary>
        /// False until the first End Voting. After that, every Start Voting asks again which
        /// players take part.
        /// </summary>
        private bool _selectOnStart;

        /// <summary>
        /// Non-null from a completed Execute until Terminate. Execute and both click handlers test
        /// it, so a second Execute while running does nothing.
        /// </summary>
        private KaraokeControl _control;
        private PropertyBag _propertyBag;
        private Settings _settings;
        private ToolStripButton _startVoteButton;
        private ToolStripButton _endVoteButton;

        /// <summary>
        /// File names given to the sound files written from the stored base64 tracks in Execute.
        /// </summary>
        public static string MusicBeforeVoting
        {
            get { return "MusicBeforeVoting.mp3"; }
        }

        public static string MusicDuringVoting
        {
            get { return "MusicDuringVoting.mp3"; }
        }

        public static string MusicAfterVoting
        {
            get { return "MusicAfterVoting.mp3"; }
        }


        #region IPlugin Members


        public void Init(IPluginSink sink)
        {
            _sink = sink;
        }

        public Guid Id
        {
            // A new Guid is built on each call, but its value never changes, so the plugin's
            // identity stays fixed.
            get { return new Guid("371357EE-39A4-49c2-BF4B-E5AB74D25F77"); }
        }

        public int Slot
        {
            get { return 100; }
        }


        public string Name
        {
            get { return KaraokeResources.PluginName; }
        }

        public string Description
        {
            get { return KaraokeResources.PluginDescription; }
        }

        public bool CanConfigure
        {
            get { return true; }
        }

        /// <summary>
        /// Loads the bag only on first use. The bag is kept so Configure can write edited settings
        /// back into the same bag it was read from.
        /// </summary>
        private void EnsureSettings()
        {
            if (_settings == null)
            {
                _propertyBag = _sink.LoadProperties(this);
                _settings = Settings.FromBag(_propertyBag, _sink);
            }
        }

        public void Configure()
        {
            // Make sure we have settings to configure.
            EnsureSettings();

            ConfigForm f = new ConfigForm(_settings, QXL, this, _sink);
            f.Owner = _sink.DirectorForm;
            // Settings are written to the bag and saved only when the dialog returns OK.
            if (f.ShowDialog() == DialogResult.OK)
            {
                _settings.ToBag(_propertyBag);
                _sink.SaveProperties(this, _propertyBag);
            }
        }

        /// <summary>
        /// Does nothing: neither the loaded settings nor the stored bag are changed.
        /// </summary>
        public void ResetSettings()
        {
        }

        public bool CanExecute
        {
            get
            {
                // Execute is offered only on the bonus screen while the game is idle.
                return _sink.CurrentScreen == ScreenType.Bonus &&
                    _sink.GameState == GameStateType.Idle;
            }
        }

        public void Execute()
        {
            EnsureSettings();

            if (_control == null)
            {

                SelectPlayerForm f = new SelectPlayerForm(_sink.Players);
                f.Owner = _sink.DirectorForm;
                // On cancel nothing is created, so the plugin stays not running and adds no
                // buttons.
                if (f.ShowDialog() == DialogResult.OK)
                {


                    _control = new KaraokeControl(_settings, _sink, f.SelectedPlayers, QXL);

                    _startVoteButton = _sink.AddCommand("Start Voting", KaraokeResources.start);
                    _startVoteButton.Click += new EventHandler(_startVoteButton_Click);
                    // Start is enabled and End disabled at first. Each handler swaps them, so only
                    // one of the two is usable at a time.
                    _startVoteButton.Enabled = true;

                    _endVoteButton = _sink.AddCommand("End Voting", KaraokeResources.stop);
                    _endVoteButton.Click += new EventHandler(_endVoteButton_Click);
                    _endVoteButton.Enabled = false;

                    // Initialise sound ducks.
                    try
                    {
                        // Each track is loaded only if its base64 text was stored. All three share
                        // one try, so a bad first track (for example, text FromBase64String
                        // rejects) skips the later ones. The exception is logged and Execute
                        // carries on.
                        if (_settings.MusicBeforeVotingBase64 != null)
                        {
                            byte[] soundData = System.Convert.FromBase64String(_settings.MusicBeforeVotingBase64);
                            // The returned path is what LoadMusic reads under the key used by the
                            // handlers and Terminate.
                            string filePath = Utils.SaveSoundDataTemp(this, MusicBeforeVoting,
                                QXEnvironment.PluginSoundFolder, soundData, false);

                            _sink.Sound.LoadMusic("before", filePath, true);
                        }
                        if (_settings.MusicDuringVotingBase64 != null)
                        {
                            byte[] soundData = System.Convert.FromBase64String(_settings.MusicDuringVotingBase64);
                            string filePath = Utils.SaveSoundDataTemp(this, MusicDuringVoting,
                                QXEnvironment.PluginSoundFolder, soundData, false);

                            _sink.Sound.LoadMusic("during", filePath, true);
                        }
                        if (_settings.MusicAfterVotingBase64 != null)
                        {
                            byte[] soundData = System.Convert.FromBase64String(_settings.MusicAfterVotingBase64);
                            string filePath = Utils.SaveSoundDataTemp(this, MusicAfterVoting,
                                QXEnvironment.PluginSoundFolder, soundData, false);

                            _sink.Sound.LoadMusic("after", filePath, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        _sink.Utils.LogException(ex, this);
                    }
                    // Polling starts only after the sounds are set up and before the control is
                    // shown.
                    _sink.Keypads.StartPolling(true, true);
                    _sink.Show(_control);

                    // The "before" track plays as soon as the control appears, before any vote has
                    // started.
                    _sink.Sound.PlayMusic("before");
                    _running = true;
                }
            }
        }

        void _endVoteButton_Click(object sender, EventArgs e)
        {
            try
            {


                if (_control != null)
                {

                    // Ends the round, re-enables Start and marks that the next start must re-ask
                    // for players. It then switches from the "during" to the "after" track.
                    _control.EndVoting();
                    _startVoteButton.Enabled = true;
                    _endVoteButton.Enabled = false;
                    _selectOnStart = true;

                    _sink.Sound.StopMusic("during");
                    _sink.Sound.PlayMusic("after");

                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported here instead of escaping from the button's Click event.
                _sink.Utils.ReportException(ex, this);
            }
        }

        void _startVoteButton_Click(object sender, EventArgs e)
        {
            try
            {


                if (_control != null)
                {
                    // Skipped on the first start, because Execute has just asked for the players.
                    if (_selectOnStart)
                    {
                        // Do again as players might have changed.
                        SelectPlayerForm f = new SelectPlayerForm(_sink.Players);
                        f.Owner = _sink.DirectorForm;
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            // A cancel returns before StartVoting, so the buttons, the music and
                            // the ended state stay as they were.
                            _control.SelectedPlayers = f.SelectedPlayers;
                        }
                        else
                        {
                            // User cancelled
                            return;
                        }
                    }
                    _control.StartVoting();
                    _startVoteButton.Enabled = false;
                    _endVoteButton.Enabled = true;

                    // Start can follow either the initial state ("before" playing) or an End
                    // Voting ("after" playing), so both are stopped.
                    _sink.Sound.StopMusic("before");
                    _sink.Sound.StopMusic("after");
                    _sink.Sound.PlayMusic("during");
                }
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, this);
            }
        }

        public void Terminate()
        {
            // Hides the control, detaches it from the presentation form and disposes it. Nulling
            // it lets a later Execute build a fresh one.
            if (_control != null)
            {
                _control.Visible = false;
                _sink.PresentationForm.Controls.Remove(_control);
                _control.Dispose();
                _control = null;
            }

            // Shows the engine's render control again.
            _sink.Engine.ControlToRender.Visible = true;

            // Only the start button is tested because Execute creates both buttons together.
            if (_startVoteButton != null)
            {
                // A newly built delegate for the same instance method matches the one added in
                // Execute, so the handler is removed.
                _startVoteButton.Click -= new EventHandler(_startVoteButton_Click);
                _endVoteButton.Click -= new EventHandler(_endVoteButton_Click);
                _startVoteButton.Dispose();
                _endVoteButton.Dispose();
            }

            // All three keys are stopped and unloaded, whether or not Execute loaded them.
            _sink.Sound.StopMusic("before");
            _sink.Sound.StopMusic("during");
            _sink.Sound.StopMusic("after");

            _sink.Sound.UnloadMusic("before");
            _sink.Sound.UnloadMusic("during");
            _sink.Sound.UnloadMusic("after");

            _running = false;
        }

        public bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// Run when the host is loaded.
        /// </summary>
        public bool ActivateOnLoad
        {
            get { return false; }
        }


        public Image PluginIcon
        {
            get
            {
                return KaraokeResources.KaraokeIcon;
            }
        }

        public bool QXL
        {
            // Asked of the sink for this plugin's Slot (100), then passed to the control and to
            // the config form.
            get { return _sink.QXL(this.Slot); }
        }

        /// <summary>
        /// Return the capabilities of the Plugin.
        /// </summary>
        public Capabilities Capabilities
        {
            get
            {
                // We want to be able to block keypads.
                return new Capabilities() { IsExclusive = true };
            }
        }

        /// <summary>
        /// Called when the Plugin is capable of receiving events and a Keypad has
        /// entered events.
        /// </summary>
        public void KeypadPressed(int nKeyPad, KeypadKey key)
        {
        }

        #endregion
    }
}

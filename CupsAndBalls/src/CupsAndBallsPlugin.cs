/*
 * Hosts the cups-and-balls game as a plugin on the director's presentation form. Execute reads the
 * stored settings and exports the configured images. On its first run it also picks the players
 * and builds the game control. It then loads optional music, places the control over the render
 * target, adds a "Next" command button, shows the control, starts bets and starts keypad polling.
 * The scene-loaded event enables that button, and each click advances the game. Terminate undoes
 * this so that the next Execute builds a new control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;
using System.Linq;
using IQLib;

namespace CupsAndBalls
{
    public class CupsAndBallsPlugin : IPlugin
    {
        /// <summary>
        /// Set by Init, and used by every other member, so Init must run before any of them.
        /// </summary>
        private IPluginSink _sink;
        CupsAndBallsControl control;
        PropertyBag _propertyBag;
        Settings _settings = null;

        internal List<IPlayer> SelectedPlayers { get; set; }

        public void Init(IPluginSink sink)
        {
            _sink = sink;
        }

        /// <summary>
        /// Reloads from the stored properties on every call, so Execute and Configure always start
        /// from the persisted values rather than edits that were not saved.
        /// </summary>
        void EnsureSettings()
        {
            _propertyBag = _sink.LoadProperties(this);
            _settings = Settings.FromBag(_propertyBag, _sink);
        }

        public Guid Id { get { return new Guid("99F03542-9D92-4D3A-AF30-17EC277152DF"); } }
        public string Name { get { return Resources.PluginName; } }
        public string Description { get { return Resources.PluginDescription; } }
        public bool CanConfigure { get { return true; } }

        public bool ActivateOnLoad { get { return false; } }

        public System.Drawing.Image PluginIcon { get { return Resources.CupsIcon; } }

        bool _running = false;
        public bool Running { get { return _running; } }

        /// <summary>
        /// Execution is offered only on the Director screen while the game is idle.
        /// </summary>
        public bool CanExecute { get { return _sink.CurrentScreen == ScreenType.Director && _sink.GameState == GameStateType.Idle; } }

        ToolStripButton _startSequenceButton;

        public static string MusicDuringGame { get { return "MusicDuringGame.mp3"; } }

        /// <summary>
        /// Enables the Next button once the scene is ready, then detaches itself so that each
        /// subscription made in Execute fires once.
        /// </summary>
        public void SceneLoaded()
        {
            _startSequenceButton.Enabled = true;
            if (control != null)
                control.SceneLoadedEvent -= new CupsAndBallsControl.SceneLoadedDelegate(SceneLoaded);
        }

        public void Execute()
        {
            try
            {
                EnsureSettings();

                Control target = _sink.Engine.ControlToRender;
                // The control is built only once. Later Execute calls reuse it and skip image
                // export, player selection and construction.
                if (control == null)
                {
                    List<KeyValuePair<string, Image>> listImages = new List<KeyValuePair<string, Image>>();
                    listImages.Add(new KeyValuePair<string, Image>("bg.jpg", _settings.BackgroundImage));
                    listImages.Add(new KeyValuePair<string, Image>("cap.jpg", _settings.Logo));
                    listImages.Add(new KeyValuePair<string, Image>("table.jpg", _settings.TableTexture));
                    Utils.ImagesToProfile("Cups", QXEnvironment.PluginImagesFolder, QXEnvironment.PluginImagesInstallFolder, listImages);

                    SelectedPlayers = _sink.Players;
                    // Any mode other than Selected or TopX keeps the full player list.
                    if (_settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.Selected)
                    {
                        SelectPlayerForm spf = new SelectPlayerForm(_sink.Players, this, _sink);
                        // Cancelling the selection ends Execute before any control exists.
                        if (spf.ShowDialog() == DialogResult.Cancel)
                            return;
                        SelectedPlayers = spf.SelectedPlayers;
                    }
                    else if (_settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.TopX)
                    {
                        // Players are ranked by score, highest first, with ties going to the lower
                        // time used. The range is capped at the player count, so TopX = 5 with 3
                        // players takes all 3.
                        List<IPlayer> SortedList = _sink.Players.OrderByDescending(player => player.Score).ThenBy(p => p.TimeUsed).ToList();
                        SelectedPlayers = SortedList.GetRange(0, Math.Min(_settings.TopX, _sink.Players.Count));
                    }

                    // Construction is retried until it succeeds. Each failure is logged and shows
                    // the install dialog, and Cancel leaves Execute with the control still null.
                    bool noSuccess = false;
                    while (!noSuccess)
                    {
                        try
                        {
                            control = new CupsAndBallsControl(_settings, this, _sink, QXL);
                            noSuccess = true;
                        }
                        catch (Exception exc)
                        {
                            _sink.Utils.LogException(exc, this);
                            UnityInstallDialog uid = new UnityInstallDialog();
                            if (uid.ShowDialog() == DialogResult.Cancel)
                                return;
                        }
                    }
                    _sink.PresentationForm.Controls.Add(control);
                }

                // Music is optional. A decode or load failure is reported, and the game still
                // starts without it.
                if (_settings.MusicBase64 != null)
                {
                    try
                    {
                        string path = Utils.SaveSoundDataTemp(this, MusicDuringGame, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBase64), false);
                        _sink.Sound.LoadMusic("MusicDuringCupGame", path, true);
                    }
                    catch (Exception exc)
                    {
                        _sink.Utils.ReportException(exc, this);
                    }
                }

                // Places the control over the engine's render target using that target's current
                // bounds.
                control.Left = target.Left;
                control.Top = target.Top;
                control.Width = target.Width;
                control.Height = target.Height;
                control.SceneLoadedEvent += new CupsAndBallsControl.SceneLoadedDelegate(SceneLoaded);

                // A new button is added on each Execute call. Terminate detaches its handler and
                // disposes it.
                _startSequenceButton = _sink.AddCommand("Next", Resources.start);
                _startSequenceButton.Click += _startSequenceButton_Click;

                _sink.Show(control);

                // Running becomes true only after the control is shown. An exception earlier in
                // Execute is reported and leaves it false.
                _running = true;

                if (control != null)
                    control.StartBets();

                _sink.Keypads.StartPolling(true, true);
            }
            catch (Exception exc)
            {
                _sink.Utils.ReportException(exc, this);
            }
        }

        public void Configure()
        {
            EnsureSettings();

            // Changes are written back and saved only when the dialog returns OK.
            ConfigForm cf = new ConfigForm(_settings, QXL, _sink, this);
            cf.Owner = _sink.DirectorForm;
            if (cf.ShowDialog() == DialogResult.OK)
            {
                _settings.ToBag(_propertyBag);
                _sink.SaveProperties(this, _propertyBag);
            }
        }

        /// <summary>
        /// Drops the cached settings. The next EnsureSettings call reloads them from the sink.
        /// </summary>
        public void ResetSettings()
        {
            _propertyBag = null;
            _settings = null;
        }

        /// <summary>
        /// Stops and unloads the music, then removes and disposes the control so the next Execute
        /// rebuilds it. It also makes the render target visible again.
        /// </summary>
        public void Terminate()
        {
            _sink.Sound.StopMusic("MusicDuringCupGame");
            _sink.Sound.UnloadMusic("MusicDuringCupGame");
            if (control != null)
            {
                control.Visible = false;
                _sink.PresentationForm.Controls.Remove(control);
                control.Dispose();
                control = null;
            }
            _sink.Engine.ControlToRender.Visible = true;

            if (_startSequenceButton != null)
            {
                _startSequenceButton.Click -= _startSequenceButton_Click;
                _startSequenceButton.Dispose();
            }
            _running = false;
        }

        void _startSequenceButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Processes pending window messages before the control is docked and advanced.
                Application.DoEvents();

                control.Dock = DockStyle.Fill;
                if (control != null)
                    control.Next();
            }
            catch (Exception exc)
            {
                _sink.Utils.ReportException(exc, this);
            }
        }

        #region QL Controller

        /// <summary>
        /// Slot 4 is the value passed to the sink's QXL check. The result goes to the control and
        /// the config form.
        /// </summary>
        public int Slot { get { return 4; } }
        public bool QXL { get { return _sink.QXL(Slot); } }
        /// <summary>
        /// Reports the plugin as exclusive to the host.
        /// </summary>
        public Capabilities Capabilities { get { return new Capabilities() { IsExclusive = true }; } }
        /// <summary>
        /// Keypad presses are not handled by the plugin itself.
        /// </summary>
        public void KeypadPressed(int nKeyPad, KeypadKey key) { }

        #endregion
    }
}

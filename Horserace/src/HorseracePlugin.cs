/*
 * Runs a horse-race game as an exclusive plugin inside the host application. Execute loads the
 * stored settings and passes the four billboard images to the profile. It builds the race control
 * once, sizes it over the engine's render control and adds a "Next" command button. That button
 * stays disabled until the control raises its race-loaded event, and each click then calls Next on
 * the control. Configure edits settings in a dialog, and Terminate removes the control and button
 * and shows the render control again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using IQLib;
using TORVORIO.QX.Plugin.Settings;

namespace Horserace
{
    public class HorseracePlugin : IPlugin
    {
        /// <summary>
        /// Host interface stored by Init; almost every other member goes through it, so Init must
        /// run first.
        /// </summary>
        private IPluginSink _sink;
        /// <summary>
        /// Null until the first Execute and again after Terminate, so later Execute calls reuse the
        /// same instance instead of rebuilding it.
        /// </summary>
        private HorseRacingControl control;
        private PropertyBag _propertyBag;
        private Settings _settings;
        private bool _running;
        private ToolStripButton _startRaceButton;

        #region IPlugin Members

        public void Init(IPluginSink sink)
        {
            _sink = sink;
        }

        /// <summary>
        /// Reloads the bag and settings from the host on every call, so Execute and Configure start
        /// from the last saved values.
        /// </summary>
        private void EnsureSettings()
        {
            _propertyBag = _sink.LoadProperties(this);
            _settings = Settings.FromBag(_propertyBag, _sink);
        }

        public Guid Id
        {
            get { return new System.Guid("{26E121AC-19F2-4170-9B8E-B919076974BA}"); }
        }

        public string Name
        {
            get { return Resources.PluginName; }
        }

        public string Description
        {
            get { return Resources.PluginDescription; }
        }

        public bool CanConfigure
        {
            get { return true; }
        }

        public bool ActivateOnLoad
        {
            get { return false; }
        }

        public Image PluginIcon
        {
            get { return Resources.HorseraceIcon; }
        }

        public bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// A race can start only from the wheel screen while the game is stopped.
        /// </summary>
        public bool CanExecute
        {
            get { return _sink.CurrentScreen == ScreenType.Wheel && _sink.GameState == GameStateType.Stopped; }
        }

        /// <summary>
        /// Enables the Next button once the race has loaded, then unsubscribes; Execute subscribes
        /// again on each call.
        /// </summary>
        public void RaceLoaded()
        {
            _startRaceButton.Enabled = true;
            control.RaceLoadedEvent -= RaceLoaded;
        } 

        public void Execute()
        {
            try
            {
                EnsureSettings();
                Control render = _sink.Engine.ControlToRender;

                if (control == null)
                {
                    // Banner file names paired with the four configured billboard images, handed
                    // to the profile before the control is built.
                    var images = new List<KeyValuePair<string, Image>>()
                                     {
                                         new KeyValuePair<string, Image>("banner_01.jpg", _settings.BillBoard1),
                                         new KeyValuePair<string, Image>("banner_02.jpg", _settings.BillBoard2),
                                         new KeyValuePair<string, Image>("banner_03.jpg", _settings.BillBoard3),
                                         new KeyValuePair<string, Image>("banner_04.jpg", _settings.BillBoard4)
                                     };
                    Utils.ImagesToProfile("Horserace", QXEnvironment.PluginImagesFolder, QXEnvironment.PluginImagesInstallFolder, images);


                    // Retries construction until it succeeds; on an exception the install dialog
                    // is shown, and Cancel abandons Execute without starting the race.
                    bool success = false;
                    while (!success)
                    {
                        try
                        {
                            control = new HorseRacingControl(_settings, this, _sink, QXL);
                            success = true;
                        }
                        catch (Exception)
                        {
                            var iids = new UnityInstallDialog();
                            if (iids.ShowDialog() == DialogResult.Cancel)
                                return;
                        }
                    }
                   
                    _sink.PresentationForm.Controls.Add(control);
                }

                // Places the control exactly over the engine's render control, whether it was just
                // created or reused.
                control.Left = render.Left;
                control.Top = render.Top;
                control.Width = render.Width;
                control.Height = render.Height;

                control.RaceLoadedEvent += RaceLoaded; 
                _startRaceButton = _sink.AddCommand("Next", Resources.start);
                _startRaceButton.Click += _startRaceButton_Click;
                // Stays disabled until RaceLoaded fires, so Next cannot be clicked before the race
                // is ready.
                _startRaceButton.Enabled = false;
               
                _sink.Show(control);
                _running = true;
                if (control != null)
                    control.StartBets();

                // Keypad polling starts only after the control is shown and betting has begun.
                _sink.Keypads.StartPolling(true, true);
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, this);
            }
        }

        public void Configure()
        {
            EnsureSettings();
            var cf = new ConfigForm(_settings, QXL,_sink,this);
            cf.Owner = _sink.DirectorForm;

            // Settings are written back to the bag and saved through the host only when the dialog
            // returns OK.
            if (cf.ShowDialog() == DialogResult.OK)
            {
                _settings.ToBag(_propertyBag);
                _sink.SaveProperties(this, _propertyBag);
            }
        }

        /// <summary>
        /// Drops the cached bag and settings; EnsureSettings reloads them on the next Execute or
        /// Configure.
        /// </summary>
        public void ResetSettings()
        {
            _propertyBag = null;
            _settings = null;
        }

        /// <summary>
        /// Hides and disposes the control, restores the render control's visibility, detaches and
        /// disposes the Next button and clears the running flag.
        /// </summary>
        public void Terminate()
        {
            if (control != null)
            {
                control.Visible = false; 
                _sink.PresentationForm.Controls.Remove(control);
                control.Dispose();
                control = null;
            }
            _sink.Engine.ControlToRender.Visible = true;
            if (_startRaceButton != null)
            {
                _startRaceButton.Click -= _startRaceButton_Click;
                _startRaceButton.Dispose();
            }
            _running = false;            
        }


        void _startRaceButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Processes pending window messages before the control advances.
                Application.DoEvents();
                control.Dock = DockStyle.Fill;
                if (control != null)
                {
                    control.Next();
                }
                
            }
            catch (Exception ex)
            {
                _sink.Utils.ReportException(ex, this);
            }

        }


        public int Slot
        {
            get { return 1; }
        }

        /// <summary>
        /// Queries the host with the fixed slot value 1; the result is passed to both the race
        /// control and the config form.
        /// </summary>
        public bool QXL
        {
            get { return _sink.QXL(Slot); }
        }


        public Capabilities Capabilities
        {
            // IsExclusive is always true.
            get { return new Capabilities() { IsExclusive = true }; }
        }

        

        #endregion

        #region IPlugin2 Members


        public void KeypadPressed(int nKeyPad, KeypadKey key)
        {
        }

        #endregion

    }
}

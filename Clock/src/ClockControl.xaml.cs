/*
 * A WPF user control that shows either the current time or a countdown, refreshed once per second.
 * On load it applies the settings (background image, announcement text, mode, starting time),
 * starts a System.Timers.Timer and, if tick music is configured, plays it through the plugin sink.
 * Each timer tick is queued onto the UI thread, where Update redraws the text. In countdown mode
 * Update subtracts one second per tick until 00:00:00, then stops the timer and swaps the music.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TORVORIO.QX.Plugin;
using System.Timers;

namespace Clock
{
    public partial class ClockControl : UserControl
    {
        enum ClockMode
        {
            ModeUnknown,
            ModeClock,
            ModeTimer
        }

        private Settings _settings;
        private Timer timer = new Timer();
        private DateTime _countdownTimer;
        private IPluginSink _sink;
        private IPlugin _plugin;
        private ClockMode _mode;

        internal ClockControl(IPlugin plugin, IPluginSink sink, Settings settings) : base()
        {
            _settings = settings;
            _sink = sink;
            _plugin = plugin;
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_settings.BackgroundImage != null)
                    this.Background =
                        new ImageBrush(WpfUtils.ImageToBitmapSource(_settings.BackgroundImage));

                this.TextBlockText.Text = _settings.Announcement;

                // Any Mode other than "C" gives countdown mode; ModeUnknown is never assigned
                // here.
                _mode = (_settings.Mode == "C") ? ClockMode.ModeClock : ClockMode.ModeTimer;

                timer.Interval = 1000d;
                timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                timer.Start();
                // Remaining time is held as today's date plus a time of day, so Hours 0, Minutes
                // 1, Seconds 5 displays 00:01:05; values out of range make the constructor throw
                // into the catch below.
                _countdownTimer = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, _settings.Hours, _settings.Minutes, _settings.Seconds);

                if (_settings.MusicBase64 != null)
                {
                    _sink.Sound.PlayMusic("ClockTick");
                }

                Update();
            }
            catch (Exception exc)
            {
                _sink.Utils.ReportException(exc, _plugin);
            }
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, and TextBlock may only be changed on the UI
            // thread.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                Update();
            }), null);
        }

        private void Update()
        {
            if (_mode == ClockMode.ModeClock)
                this.TextBlockTime.Text = DateTime.Now.ToLongTimeString();
            else
            {
                // The text is set before the zero check, so 00:00:00 is shown on the final tick.
                this.TextBlockTime.Text = String.Format("{0}:{1}:{2}", _countdownTimer.Hour.ToString("00"), _countdownTimer.Minute.ToString("00"), _countdownTimer.Second.ToString("00"));
                if (_countdownTimer.Hour == 0 &&
                    _countdownTimer.Minute == 0 &&
                    _countdownTimer.Second == 0)
                {
                    // Without stopping, subtracting from midnight would wrap to 23:59:59 of the
                    // previous day.
                    timer.Stop();
                    try
                    {
                        _sink.Sound.StopMusic("ClockTick");
                        if (_settings.TimerExpiresMusicBase64 != null)
                        {
                            _sink.Sound.PlayMusic("TimerExpires");
                        }
                    }
                    catch (Exception exc)
                    {
                        _sink.Utils.LogException(exc, _plugin);
                    }
                }
                else
                    _countdownTimer = _countdownTimer.Subtract(new TimeSpan(0, 0, 1));
            }
        }
    }
}

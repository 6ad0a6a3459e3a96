// Stand-in for the VisioForge Media Player control (VisioForge.Controls.WinForms.MediaPlayer): a
// plain player without a decoder. It keeps its state and position by the clock, shows the file and
// position, and a clip ends (OnStop) after its length as read from the file's header.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VisioForge.Tools.MediaInfo;
using VisioForge.Types;

namespace VisioForge.Types
{
    public enum VFMediaPlayerStatus
    {
        Stop,
        Playing,
        Pause
    }

    public enum VFVideoRenderer
    {
        None,
        VMR9,
        EVR
    }

    public class ErrorsEventArgs : EventArgs
    {
        public ErrorsEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}

namespace VisioForge.Controls.WinForms
{
    public class MediaPlayer : UserControl
    {
        private readonly Timer _timer = new Timer { Interval = 100 };
        private readonly Stopwatch _clock = new Stopwatch();
        private int _startMs;
        private long _lengthMs;
        private string _playing;
        private string _licenseKey;

        public MediaPlayer()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
            FilenamesOrURL = new List<string>();
            _timer.Tick += Timer_Tick;
        }

        /// <summary>Raised when a clip has played to its end.</summary>
        public event EventHandler OnStop;

        public event EventHandler<ErrorsEventArgs> OnError;

        public List<string> FilenamesOrURL { get; private set; }

        public VFMediaPlayerStatus Status { get; private set; }

        /// <summary>
        /// This stub stores Video_Renderer but never reads it, unlike the library, which renders
        /// video through the chosen renderer.
        /// </summary>
        public VFVideoRenderer Video_Renderer { get; set; }

        public string Debug_Dir { get; set; }

        public bool Debug_Mode { get; set; }

        /// <summary>The licence of the player library itself; kept, the stand-in shows no trial mark.</summary>
        public void SetLicenseKey(string key, string userName, string email)
        {
            _licenseKey = key;
        }

        /// <summary>Plays the first file of the list from its start.</summary>
        public void Play()
        {
            string file = FilenamesOrURL.Count > 0 ? FilenamesOrURL[0] : null;
            if (file == null || !File.Exists(file))
            {
                Log("error: file not found " + file);
                OnError?.Invoke(this, new ErrorsEventArgs("File not found: " + file));
                return;
            }
            _playing = file;
            // The length comes only from an AVI or WAV header here, so any other file gets zero
            // length and never raises OnStop, unlike the library, which ends a clip when its
            // decoded media runs out.
            _lengthMs = MediaFile.Read(file).DurationMs;
            _startMs = 0;
            _clock.Restart();
            Status = VFMediaPlayerStatus.Playing;
            _timer.Start();
            Log("play " + file + " (" + _lengthMs + " ms)");
            Invalidate();
        }

        public void Stop()
        {
            _timer.Stop();
            _clock.Reset();
            _startMs = 0;
            Status = VFMediaPlayerStatus.Stop;
            Log("stop");
            Invalidate();
        }

        public void Pause()
        {
            if (Status != VFMediaPlayerStatus.Playing)
                return;
            _startMs = Position_Get_Time();
            _clock.Reset();
            _timer.Stop();
            Status = VFMediaPlayerStatus.Pause;
            Invalidate();
        }

        public void Resume()
        {
            if (Status != VFMediaPlayerStatus.Pause)
                return;
            _clock.Restart();
            _timer.Start();
            Status = VFMediaPlayerStatus.Playing;
        }

        /// <summary>The position in milliseconds.</summary>
        public int Position_Get_Time()
        {
            long position = _startMs + (Status == VFMediaPlayerStatus.Playing ? _clock.ElapsedMilliseconds : 0);
            if (_lengthMs > 0)
                position = Math.Min(position, _lengthMs);
            return (int)position;
        }

        public void Position_Set_Time(int milliseconds)
        {
            _startMs = Math.Max(0, milliseconds);
            if (Status == VFMediaPlayerStatus.Playing)
                _clock.Restart();
            Invalidate();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            Invalidate();
            if (Status == VFMediaPlayerStatus.Playing && _lengthMs > 0 && Position_Get_Time() >= _lengthMs)
            {
                Stop();
                OnStop?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_playing == null)
                return;
            string text = Path.GetFileName(_playing) + "\n" + TimeSpan.FromMilliseconds(Position_Get_Time()).ToString(@"mm\:ss")
                + (_lengthMs > 0 ? " / " + TimeSpan.FromMilliseconds(_lengthMs).ToString(@"mm\:ss") : string.Empty);
            TextRenderer.DrawText(e.Graphics, text, Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }

        private void Log(string line)
        {
            if (Debug_Mode && !string.IsNullOrEmpty(Debug_Dir) && Directory.Exists(Debug_Dir))
                File.AppendAllText(Path.Combine(Debug_Dir, "mediaplayer.log"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}

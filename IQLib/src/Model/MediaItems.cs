using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace IQLib
{
  /// <summary>
  /// The media of a slide (video, sound) are embedded (bytes in the store's Storage, written to a
  /// temporary file to be played) or linked (a path; a relative one resolves against the player's
  /// external resource folder). There is no audio or video output here: playing keeps the state and
  /// ends after the clip's length.
  /// </summary>
  [Serializable]
  public abstract class MediaItem : SlideItem
  {
    [NonSerialized]
    private System.Windows.Forms.Timer _timer;
    [NonSerialized]
    private string _tempFile;
    private bool _playing;
    private bool _paused;

    protected MediaItem(Slide slide)
      : base(slide)
    {
      End = TimeSpan.Zero;
    }

    public string BlobId { get; set; }
    public TimeSpan Start { get; set; }
    public TimeSpan End { get; set; }
    /// <summary>Seconds after the slide shows before the media starts.</summary>
    public float PreRoll { get; set; }
    public bool Loop { get; set; }
    public int Volume { get; set; }

    protected abstract string MediaPath { get; }
    protected abstract bool IsLinked { get; }
    protected abstract TimeSpan Length { get; }

    /// <summary>The file name of a linked medium, without its folder.</summary>
    public string LinkedFile
    {
      get { return string.IsNullOrEmpty(MediaPath) ? string.Empty : Path.GetFileName(MediaPath.Replace('\\', '/')); }
    }

    protected byte[] Data
    {
      get { return Storage == null || BlobId == null ? null : Storage.Get(BlobId); }
      set
      {
        if (BlobId != null && Storage != null)
        {
          Storage.Remove(BlobId);
        }
        BlobId = value == null ? null : Storage.Add(value);
        _tempFile = null;
      }
    }

    /// <summary>True when a linked medium's file is found neither as given nor in <paramref name="externalResourceDir"/>.</summary>
    public bool IsDangling(string externalResourceDir)
    {
      return IsLinked && ResolveLinked(externalResourceDir) == null;
    }

    private string ResolveLinked(string externalResourceDir)
    {
      if (string.IsNullOrEmpty(MediaPath))
      {
        return null;
      }
      if (File.Exists(MediaPath))
      {
        return MediaPath;
      }
      if (!string.IsNullOrEmpty(externalResourceDir))
      {
        var inDir = Path.Combine(externalResourceDir, LinkedFile);
        if (File.Exists(inDir))
        {
          return inDir;
        }
      }
      return null;
    }

    /// <summary>
    /// The file to play: an embedded medium is written once to the temporary folder, a linked one
    /// is its path.
    /// </summary>
    protected void ResetTempFile()
    {
      _tempFile = null;
    }

    protected string PlayFile
    {
      get
      {
        if (IsLinked || Data == null)
        {
          return MediaPath;
        }
        if (_tempFile == null || !File.Exists(_tempFile))
        {
          var extension = string.IsNullOrEmpty(MediaPath) ? ".bin" : Path.GetExtension(MediaPath.Replace('\\', '/'));
          _tempFile = Path.Combine(Path.GetTempPath(), "qx_" + BlobId + extension);
          File.WriteAllBytes(_tempFile, Data);
        }
        return _tempFile;
      }
    }

    #region playing
    public void Play()
    {
      StopTimer();
      _playing = true;
      _paused = false;
      StartTimer(Length);
    }

    public void Pause()
    {
      if (_playing)
      {
        _paused = true;
        if (_timer != null)
        {
          _timer.Stop();
        }
      }
    }

    public void ContinuePlay()
    {
      if (_playing && _paused)
      {
        _paused = false;
        if (_timer != null)
        {
          _timer.Start();
        }
      }
    }

    public void Stop()
    {
      StopTimer();
      _playing = false;
      _paused = false;
    }

    public void Rewind()
    {
      if (_playing)
      {
        Play();
      }
    }

    public bool IsPlaying()
    {
      return _playing && !_paused;
    }

    public bool IsPaused
    {
      get { return _playing && _paused; }
    }

    public bool IsStopped
    {
      get { return !_playing; }
    }

    private void StartTimer(TimeSpan length)
    {
      if (length <= TimeSpan.Zero)
      {
        return;
      }
      _timer = new System.Windows.Forms.Timer { Interval = (int)Math.Max(1, Math.Min(int.MaxValue, length.TotalMilliseconds)) };
      _timer.Tick += (sender, e) =>
      {
        if (Loop)
        {
          return;
        }
        Stop();
        OnFinished();
      };
      _timer.Start();
    }

    private void StopTimer()
    {
      if (_timer != null)
      {
        _timer.Stop();
        _timer.Dispose();
        _timer = null;
      }
    }

    protected virtual void OnFinished()
    {
    }
    #endregion

    internal override void Validate(BlobValidator validator)
    {
      if (!IsLinked && BlobId != null && (Storage == null || !Storage.Contains(BlobId)))
      {
        validator.Report(Slide, GetType().Name + " data is missing.");
      }
      else if (IsLinked && validator.CheckLinks && IsDangling(null))
      {
        validator.Report(Slide, "Linked file not found: " + MediaPath);
      }
    }

    public override void Dispose()
    {
      Stop();
      if (_tempFile != null)
      {
        Utils.RetryDelete(_tempFile);
        _tempFile = null;
      }
    }
  }

  public delegate void MediaItemFinishedDelegate(SoundItem item);

  /// <summary>The sound of a slide, shown in the editor as an icon.</summary>
  [Serializable]
  public class SoundItem : MediaItem
  {
    public enum SoundStorageType
    {
      InDocument,
      External
    }

    public enum EffectPresetType
    {
      Original,
      Normal = Original,
      HighToNormalPitch,
      HighToNormal = HighToNormalPitch,
      LowToNormalPitch,
      LowToNormal = LowToNormalPitch,
      FastToNormalSpeed,
      SlowToNormalSpeed
    }

    [NonSerialized]
    private Image _icon;

    [field: NonSerialized]
    public event MediaItemFinishedDelegate MediaItemFinishedEvent;

    internal SoundItem(Slide slide)
      : base(slide)
    {
      Volume = 100;
      Pitch = 100;
      TargetPitch = 100;
      SpeedPercentage = 100;
      TargetSpeedPercentage = 100;
    }

    public SoundItem(Question question, Image icon)
      : this(question)
    {
      _icon = icon;
      Width = icon == null ? 32 : icon.Width;
      Height = icon == null ? 32 : icon.Height;
    }

    public string SoundPath { get; set; }
    public SoundStorageType StorageType { get; set; }
    /// <summary>The file type, from its extension (see SoundTypeFromFileName).</summary>
    public string SoundType { get; set; }
    public TimeSpan Duration { get; set; }
    /// <summary>Pitch and speed in percent; the Target values are where an effect preset ends.</summary>
    public int Pitch { get; set; }
    public int TargetPitch { get; set; }
    public int SpeedPercentage { get; set; }
    public int TargetSpeedPercentage { get; set; }
    public bool RemoveVocals { get; set; }

    [QxIgnore]
    public byte[] SoundData
    {
      get { return Data; }
      set { Data = value; }
    }

    /// <summary>An embedded sound whose bytes are not in the storage.</summary>
    public bool SoundDataMissing
    {
      get { return StorageType == SoundStorageType.InDocument && Data == null; }
    }

    protected override string MediaPath { get { return SoundPath; } }
    protected override bool IsLinked { get { return StorageType == SoundStorageType.External; } }

    protected override TimeSpan Length
    {
      get
      {
        var length = End > Start ? End - Start : Duration - Start;
        return SpeedPercentage > 0 ? TimeSpan.FromMilliseconds(length.TotalMilliseconds * 100 / SpeedPercentage) : length;
      }
    }

    public static string SoundTypeFromFileName(string fileName)
    {
      return Path.GetExtension(fileName.Replace('\\', '/')).TrimStart('.').ToLowerInvariant();
    }

    /// <summary>Reads the length of a sound file into Duration (the WAV header; other formats keep their Duration).</summary>
    public void RenderDuration(string file)
    {
      using (var reader = new BinaryReader(File.OpenRead(file)))
      {
        if (reader.BaseStream.Length < 44 || Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
        {
          return;
        }
        reader.ReadBytes(8);
        int byteRate = 0;
        while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
        {
          string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
          int size = reader.ReadInt32();
          if (chunk == "fmt ")
          {
            var format = reader.ReadBytes(size);
            byteRate = BitConverter.ToInt32(format, 8);
          }
          else if (chunk == "data" && byteRate > 0)
          {
            Duration = TimeSpan.FromMilliseconds(size * 1000.0 / byteRate);
            return;
          }
          else
          {
            reader.BaseStream.Seek(size, SeekOrigin.Current);
          }
        }
      }
    }

    /// <summary>Sets pitch and speed so the sound glides from the preset's start to normal.</summary>
    public void PresetEffect(EffectPresetType preset)
    {
      TargetPitch = 100;
      TargetSpeedPercentage = 100;
      Pitch = preset == EffectPresetType.HighToNormalPitch ? 150 : preset == EffectPresetType.LowToNormalPitch ? 50 : 100;
      SpeedPercentage = preset == EffectPresetType.FastToNormalSpeed ? 150 : preset == EffectPresetType.SlowToNormalSpeed ? 50 : 100;
    }

    protected override void OnFinished()
    {
      if (MediaItemFinishedEvent != null)
      {
        MediaItemFinishedEvent(this);
      }
    }

    public override void Draw(Graphics g, bool showCorrect)
    {
      var icon = _icon ?? Resources.SoundIcon;
      if (Visible && icon != null)
      {
        g.DrawImage(icon, Rect);
      }
    }
  }

  /// <summary>The video of a slide.</summary>
  [Serializable]
  public class VideoItem : MediaItem
  {
    public enum VideoStorageType
    {
      NotSpecified,
      Embedded,
      Linked,
      Null,
      Undefined = NotSpecified
    }

    public enum VideoEffectEnum
    {
      None = -1,
      Normal = None,
      Blur,
      Mosaic,
      Posterize,
      FadeIn,
      Box,
      NsMosaic = Mosaic
    }

    /// <summary>The effect names the player compares with; the same values as VideoEffectEnum.</summary>
    public static class EffectType
    {
      public const VideoEffectEnum None = VideoEffectEnum.None;
    }

    public enum SourceEnum
    {
      MediaPlayer,
      MediaPlayerLibrary
    }

    private Image _image;
    [NonSerialized]
    private object _mediaPlayer;

    internal VideoItem(Slide slide)
      : base(slide)
    {
      Volume = 100;
      Speed = 100;
      Effect = VideoEffectEnum.None;
    }

    public VideoItem(Question question, int top, int left, int width, int height)
      : this(question)
    {
      SetRect(new Rectangle(left, top, width, height));
    }

    public string VideoPath { get; set; }
    public VideoStorageType StorageType { get; set; }
    public SourceEnum MediaPlayerSource { get; set; }
    public bool Silent { get; set; }
    /// <summary>Playback speed in percent.</summary>
    public int Speed { get; set; }
    public VideoEffectEnum Effect { get; set; }
    public long EffectStartTime { get; set; }
    public long EffectEndTime { get; set; }
    public int EffectStartValue { get; set; }
    public int EffectEndValue { get; set; }
    public int VideoWidth { get; set; }
    public int VideoHeight { get; set; }
    public long VideoLengthMs { get; set; }

    /// <summary>The editor's player control the preview plays in.</summary>
    [QxIgnore]
    public object MediaPlayer
    {
      get { return _mediaPlayer; }
      set { _mediaPlayer = value; }
    }

    /// <summary>The preview frame shown for the video on the slide (kept in the .qx as a PNG).</summary>
    public Image Image
    {
      get { return _image; }
      set { _image = value; }
    }

    [QxIgnore]
    public byte[] VideoData
    {
      get { return Data; }
      set { Data = value; }
    }

    /// <summary>The embedded bytes, null when the video has none.</summary>
    public byte[] BinaryProxy
    {
      get { return Data; }
    }

    /// <summary>The file the player plays: the embedded video written to the temporary folder, or the linked path.</summary>
    public string TempDirPath
    {
      get { return PlayFile; }
    }

    /// <summary>Set to null after embedding: the next TempDirPath writes the new bytes.</summary>
    [QxIgnore]
    public string TempDirFile
    {
      set { ResetTempFile(); }
    }

    public bool Dangling
    {
      get { return IsDangling(null); }
    }

    public int VisioForgeEffect
    {
      get { return (int)Effect; }
    }

    public int VisioForgeVolume
    {
      get { return Silent ? 0 : Volume; }
    }

    public double VisioForgeSpeed
    {
      get { return Speed / 100.0; }
    }

    protected override string MediaPath { get { return VideoPath; } }
    protected override bool IsLinked { get { return StorageType == VideoStorageType.Linked; } }

    protected override TimeSpan Length
    {
      get
      {
        var length = End > Start ? End - Start : TimeSpan.FromMilliseconds(VideoLengthMs) - Start;
        return Speed > 0 ? TimeSpan.FromMilliseconds(length.TotalMilliseconds * 100 / Speed) : length;
      }
    }

    /// <summary>Reads width, height and length from the file's header (AVI).</summary>
    public void ReadMediaInfo()
    {
      using (var reader = new BinaryReader(File.OpenRead(TempDirPath)))
      {
        var header = reader.ReadBytes((int)Math.Min(reader.BaseStream.Length, 4096));
        int at = IndexOf(header, "avih");
        if (Encoding.ASCII.GetString(header, 0, Math.Min(4, header.Length)) != "RIFF" || at < 0 || at + 48 > header.Length)
        {
          throw new InvalidDataException("No video header found in " + TempDirPath);
        }
        int microSecondsPerFrame = BitConverter.ToInt32(header, at + 8);
        int frames = BitConverter.ToInt32(header, at + 24);
        VideoWidth = BitConverter.ToInt32(header, at + 40);
        VideoHeight = BitConverter.ToInt32(header, at + 44);
        VideoLengthMs = (long)frames * microSecondsPerFrame / 1000;
      }
    }

    private static int IndexOf(byte[] data, string text)
    {
      var pattern = Encoding.ASCII.GetBytes(text);
      for (int i = 0; i + pattern.Length <= data.Length; i++)
      {
        int j = 0;
        while (j < pattern.Length && data[i + j] == pattern[j])
        {
          j++;
        }
        if (j == pattern.Length)
        {
          return i;
        }
      }
      return -1;
    }

    /// <summary>
    /// Reads the video's facts and sets the item to the whole clip; returns the frame shown on the
    /// slide (a dark frame of the video's shape with the file name, as no decoder is here).
    /// </summary>
    public Image GetPreviewAndConfigureItem(string file, int positionMs)
    {
      try
      {
        ReadMediaInfo();
      }
      catch (Exception ex)
      {
        Utils.LogException(ex);
      }
      Start = TimeSpan.Zero;
      End = TimeSpan.FromMilliseconds(VideoLengthMs);
      int w = VideoWidth > 0 ? VideoWidth : 320, h = VideoHeight > 0 ? VideoHeight : 240;
      var preview = new Bitmap(w, h);
      using (var g = Graphics.FromImage(preview))
      {
        g.Clear(Color.Black);
        DrawHelper.DrawText(g, new Rectangle(0, 0, w, h), Path.GetFileName(file.Replace('\\', '/')), SystemFonts.DefaultFont, 0, false, Color.Black, Color.White, 255, StringAlignment.Center);
      }
      return preview;
    }

    public override void Draw(Graphics g, bool showCorrect)
    {
      if (!Visible)
      {
        return;
      }
      if (_image != null)
      {
        g.DrawImage(_image, Rect);
      }
      else
      {
        g.FillRectangle(Brushes.Black, Rect);
      }
    }
  }

  /// <summary>Text a voice reads out on a slide. No speech engine is installed here.</summary>
  [Serializable]
  public class SpeechItem : SlideItem
  {
    internal SpeechItem(Slide slide)
      : base(slide)
    {
      Text = string.Empty;
      Voice = string.Empty;
    }

    /// <summary>A new speech, shown in the editor as a bubble beside the sound icon (so it can be selected).</summary>
    public SpeechItem(Question question)
      : this((Slide)question)
    {
      SetRect(new Rectangle(40, 0, 32, 32));
    }

    public string Text { get; set; }
    public string Voice { get; set; }
    public float PreRoll { get; set; }

    /// <summary>Whether the voice is installed; no voice is, as there is no speech engine.</summary>
    public bool CheckVoiceInstalled()
    {
      return false;
    }

    public void Speak()
    {
    }

    public void Pause()
    {
    }

    public void Resume()
    {
    }

    public void Stop()
    {
    }

    public override void Draw(Graphics g, bool showCorrect)
    {
      if (!Visible || Width <= 0 || Height <= 0)
      {
        return;
      }
      var bubble = new Rectangle(Left, Top, Width, Height * 3 / 4);
      g.FillPolygon(Brushes.White, new[] { new Point(Left + Width / 4, bubble.Bottom - 4), new Point(Left + Width / 4, Top + Height), new Point(Left + Width / 2, bubble.Bottom - 2) });
      g.FillEllipse(Brushes.White, bubble);
      g.DrawEllipse(Pens.DimGray, bubble);
    }
  }

  /// <summary>The soundtrack of a video played the QX3-compatible way (AVI texture plus a separate sound).</summary>
  public class QX3SoundItem : IDisposable
  {
    private readonly SoundItem _sound;

    public QX3SoundItem(Question question, Image icon)
    {
      _sound = new SoundItem(question, icon);
    }

    public void PlaySound(string file, bool loop)
    {
      _sound.SoundPath = file;
      _sound.StorageType = SoundItem.SoundStorageType.External;
      _sound.Loop = loop;
      _sound.Play();
    }

    public void Pause() { _sound.Pause(); }
    public void ContinuePlay() { _sound.ContinuePlay(); }
    public void Stop() { _sound.Stop(); }
    public void Dispose() { _sound.Stop(); }
  }
}

/*
 * Keeps a slide picture's file bytes in the store's Storage under BlobId and decodes them into a
 * cached Image only when it is needed. The picture is drawn inside its rectangle with an optional
 * shadow, border and correct-answer frame. Assigning Image, FromRawBytes and Restore all go
 * through SetBytes, which clears the cache and replaces the stored blob, so the picture must
 * already sit on a slide of a store. An effect transform counts _step from 0 up to TransformSteps
 * on a Windows Forms timer and raises TransformStepEvent on each tick so the owner can redraw.
 * While the count is below the end, Draw shows a coarse copy from DrawUncovering; once it reaches
 * the end, the timer is dropped and TransformFinishedEvent is raised.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace IQLib
{
  /// <summary>
  /// A picture on a slide. Its file bytes live in the store's Storage (embedded in the .qx); the
  /// image is decoded when first drawn. An effect hides the picture at first and uncovers it step by
  /// step over the slide's answer time (the transform).
  /// </summary>
  [Serializable]
  public class Picture : SlideItem
  {
    public enum EffectsType
    {
      None,
      Blur,
      Mosaic,
      Puzzle,
      Tile,
      Twist,
      CheckerBoard,
      SpotLight,
      Water,
      /// <summary>
      /// These two names share the values of SpotLight and Water, so either spelling in a file
      /// parses to the same effect.
      /// </summary>
      Spotlight = SpotLight,
      WaterRipples = Water
    }

    /// <summary>
    /// Ticks in one transform; the timer interval is the answer time spread over this many ticks.
    /// </summary>
    private const int TransformSteps = 50;

    [NonSerialized]
    private Image _image;
    [NonSerialized]
    private System.Windows.Forms.Timer _timer;
    /// <summary>
    /// Holds the bytes RawBytes returned when Backup ran; unlike the image and timer it is not
    /// marked NonSerialized.
    /// </summary>
    private byte[] _backup;
    /// <summary>
    /// Starting at the last step means a picture with no transform running is drawn whole.
    /// </summary>
    private int _step = TransformSteps;

    [field: NonSerialized]
    public event TransformStepDelegate TransformStepEvent;
    [field: NonSerialized]
    public event TransformFinishedDelegate TransformFinishedEvent;

    public Picture(Question question)
      : this((Slide)question)
    {
    }

    internal Picture(Slide slide)
      : base(slide)
    {
      Border = true;
      DropShadow = true;
      // The default places the picture at half the slide's size in the middle: an 800x600 slide
      // gives (200,150) with size 400x300.
      if (slide != null)
      {
        var rect = slide.Rect;
        SetRect(new Rectangle(rect.Width / 4, rect.Height / 4, rect.Width / 2, rect.Height / 2));
      }
    }

    /// <summary>Key of the picture's bytes in the store's Storage.</summary>
    public string BlobId { get; set; }
    public bool Border { get; set; }
    public bool DropShadow { get; set; }
    /// <summary>Stretch the picture over the whole rectangle instead of keeping its aspect.</summary>
    public bool Fill { get; set; }
    public EffectsType Effect { get; set; }
    public int WagerPercentage { get; set; }

    /// <summary>The picture is the correct answer (a picture question): its letter is in the slide's CorrectAnswer.</summary>
    [QxIgnore]
    public bool CorrectAnswer
    {
      // The letter comes from the picture's position among the slide's pictures, so the third
      // picture is "C" and counts as correct when the slide's CorrectAnswer is "AC".
      get { return Slide != null && IndexAlpha.Length > 0 && Slide.CorrectAnswer.ToUpper().Contains(IndexAlpha); }
      // The setter requires the picture to be on a slide that lists it among its pictures, because
      // SetCorrectLetter takes the first character of the letter.
      set { Slide.SetCorrectLetter(IndexAlpha, value); }
    }

    private string IndexAlpha
    {
      get
      {
        int index = Slide == null ? -1 : Slide.Pictures.IndexOf(this);
        // Index 0 maps to 'A' and index 1 to 'B'; a picture that is not found gets an empty letter
        // and is never correct.
        return index < 0 ? string.Empty : ((char)('A' + index)).ToString();
      }
    }

    public byte[] RawBytes
    {
      // The bytes are fetched from Storage on every call, and the result is null when there is no
      // storage or no blob.
      get { return Storage == null || BlobId == null ? null : Storage.Get(BlobId); }
    }

    public bool HasImage
    {
      get { return RawBytes != null || _image != null; }
    }

    public bool IsGif
    {
      get
      {
        var bytes = RawBytes;
        // The check looks for the "GIF" signature in the first three bytes of the file.
        return bytes != null && bytes.Length > 3 && bytes[0] == 'G' && bytes[1] == 'I' && bytes[2] == 'F';
      }
    }

    [QxIgnore]
    public Image Image
    {
      get
      {
        // The image is decoded once and cached until SetBytes or UnloadBlobs clears it; the stream
        // stays open because GDI+ reads from it for the image's lifetime.
        if (_image == null && RawBytes != null)
        {
          _image = Image.FromStream(new MemoryStream(RawBytes));
        }
        return _image;
      }
      set
      {
        if (value == null)
        {
          SetBytes(null);
          return;
        }
        using (var stream = new MemoryStream())
        {
          // An assigned image is stored re-encoded as PNG from a Bitmap copy; FromRawBytes is the
          // way to keep a file's own bytes.
          new Bitmap(value).Save(stream, ImageFormat.Png);
          SetBytes(stream.ToArray());
        }
        // This is set after SetBytes, which clears the cache, so the passed object is reused
        // instead of the PNG being decoded again.
        _image = value;
      }
    }

    /// <summary>Takes the bytes of an image file as they are (an animated GIF stays animated).</summary>
    public void FromRawBytes(byte[] bytes)
    {
      SetBytes(bytes);
    }

    private void SetBytes(byte[] bytes)
    {
      _image = null;
      if (Storage == null)
      {
        throw new InvalidOperationException("The picture is on no slide of a store.");
      }
      if (BlobId != null)
      {
        // The old blob is removed first, so the picture owns at most one blob; with null bytes the
        // picture is left with no BlobId.
        Storage.Remove(BlobId);
        BlobId = null;
      }
      if (bytes != null)
      {
        BlobId = Storage.Add(bytes);
      }
    }

    public void RotateFlip(RotateFlipType type)
    {
      // The image is copied and rotated, then stored through the Image setter, which re-encodes it
      // as PNG under a new BlobId.
      var image = new Bitmap(Image);
      image.RotateFlip(type);
      Image = image;
    }

    #region backup of a static effect
    public void Backup()
    {
      _backup = RawBytes;
    }

    public void Restore()
    {
      if (_backup != null)
      {
        // Restoring stores the backed-up bytes as a new blob and replaces the current one.
        SetBytes(_backup);
      }
    }

    public void Removebackup()
    {
      _backup = null;
    }
    #endregion

    #region transform
    /// <summary>An effect transform is running or paused (the editor's preview).</summary>
    public bool Previewing
    {
      get { return _timer != null; }
    }

    public void StartTransformAndStartTimer()
    {
      StartTransform();
      // The timer stays null when Effect is None, so nothing starts and the picture shows whole.
      if (_timer != null)
      {
        _timer.Start();
      }
    }

    public void StartTransformAndPauseTimer()
    {
      // A new Windows Forms Timer is not enabled, so the transform waits at step 0 until
      // ResumeTransform starts it.
      StartTransform();
    }

    private void StartTransform()
    {
      StopTimer();
      if (Effect == EffectsType.None)
      {
        _step = TransformSteps;
        return;
      }
      _step = 0;
      // When there is no slide or the answer time is zero or less, the transform runs over 10
      // seconds.
      int seconds = Slide == null || Slide.AnswerTime <= 0 ? 10 : Slide.AnswerTime;
      // A 20-second answer time gives 20000/50 = 400 ms per tick, and very short times are held to
      // at least 20 ms.
      _timer = new System.Windows.Forms.Timer { Interval = Math.Max(20, seconds * 1000 / TransformSteps) };
      _timer.Tick += TimerTick;
    }

    public void PauseTransform()
    {
      if (_timer != null)
      {
        _timer.Stop();
      }
    }

    public void ResumeTransform()
    {
      if (_timer != null)
      {
        _timer.Start();
      }
    }

    /// <summary>Ends the transform and shows the whole picture.</summary>
    public void StopTransform()
    {
      // The timer is disposed and set to null here, so Previewing turns false; PauseTransform only
      // stops it.
      StopTimer();
      _step = TransformSteps;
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

    private void TimerTick(object sender, EventArgs e)
    {
      _step++;
      if (TransformStepEvent != null)
      {
        TransformStepEvent();
      }
      if (_step >= TransformSteps)
      {
        // The timer is dropped before the finished event fires, so handlers already see Previewing
        // as false and Draw shows the whole picture.
        StopTimer();
        if (TransformFinishedEvent != null)
        {
          TransformFinishedEvent();
        }
      }
    }
    #endregion

    public override void Draw(Graphics g, bool showCorrect)
    {
      if (!Visible)
      {
        return;
      }
      var image = Image;
      Rectangle target = Rect;
      if (image != null && !Fill && image.Width > 0 && image.Height > 0)
      {
        // Fitting keeps the aspect ratio: a 400x300 box and an 800x400 image give a scale of 0.5,
        // so the image is 400x200, centred 50 px down.
        float scale = Math.Min((float)Width / image.Width, (float)Height / image.Height);
        int w = (int)(image.Width * scale), h = (int)(image.Height * scale);
        target = new Rectangle(Left + (Width - w) / 2, Top + (Height - h) / 2, w, h);
      }
      if (DropShadow)
      {
        using (var shadow = new SolidBrush(Color.FromArgb(100, Color.Black)))
        {
          // The shadow sits 6 px down and to the right and is painted before the image, so only
          // its offset edge shows.
          g.FillRectangle(shadow, new Rectangle(target.X + 6, target.Y + 6, target.Width, target.Height));
        }
      }
      if (image != null)
      {
        // Effect is checked again, so setting it to None during a run draws the whole picture at
        // once.
        if (_step < TransformSteps && Effect != EffectsType.None)
        {
          DrawUncovering(g, image, target);
        }
        else
        {
          g.DrawImage(image, target);
        }
      }
      if (Border)
      {
        g.DrawRectangle(Pens.White, target);
      }
      if (showCorrect && CorrectAnswer)
      {
        using (var pen = new Pen(Color.LimeGreen, 6))
        {
          g.DrawRectangle(pen, target);
        }
      }
    }

    /// <summary>
    /// The picture part-way through its effect: drawn from a copy whose detail grows with each step
    /// (coarse blocks for Mosaic and the tile effects, a soft scale-up for Blur and the others).
    /// </summary>
    private void DrawUncovering(Graphics g, Image image, Rectangle target)
    {
      float progress = (float)_step / TransformSteps;
      // Detail grows with the square of the progress. For a target 400 px wide, step 0 gives 4
      // cells (the 0.01 floor), step 10 gives 16 and step 50 gives 400.
      int cells = Math.Max(1, (int)(Math.Max(target.Width, 1) * Math.Max(0.01f, progress * progress)));
      // The cell rows keep the target's aspect, so 16 cells across a 400x300 target gives 12 rows.
      int cellsHigh = Math.Max(1, cells * Math.Max(1, target.Height) / Math.Max(1, target.Width));
      using (var small = new Bitmap(cells, cellsHigh))
      {
        using (var sg = Graphics.FromImage(small))
        {
          sg.InterpolationMode = InterpolationMode.HighQualityBilinear;
          sg.DrawImage(image, 0, 0, cells, cellsHigh);
        }
        // The Graphics state is saved and restored so these interpolation settings do not carry
        // over to the items drawn later.
        var state = g.Save();
        g.InterpolationMode = Effect == EffectsType.Blur || Effect == EffectsType.Water || Effect == EffectsType.Twist
          ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
        g.PixelOffsetMode = PixelOffsetMode.Half;
        g.DrawImage(small, target);
        g.Restore(state);
      }
    }

    internal override void Validate(BlobValidator validator)
    {
      // A report is made when the picture names a blob that its storage does not hold.
      if (BlobId != null && (Storage == null || !Storage.Contains(BlobId)))
      {
        validator.Report(Slide, "Picture data is missing.");
      }
    }

    internal override void UnloadBlobs()
    {
      // Only the decoded image is freed; the bytes stay in Storage, so the next read of Image
      // decodes them again.
      if (_image != null)
      {
        _image.Dispose();
        _image = null;
      }
    }
  }
}

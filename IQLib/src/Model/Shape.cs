/*
 * Places a picture on a slide by keeping its bytes in the slide store's blob storage under BlobId
 * and decoding them into a cached bitmap the first time Draw needs it. UnloadBlobs drops that
 * cache, and the next Draw decodes it again. For copy and paste, PrepareClipboardCopy holds the
 * bytes in the serialized object. When Slide.addItem attaches the pasted shape, TakeClipboardBytes
 * adds those bytes to the new store and takes the returned id.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace IQLib
{
  /// <summary>
  /// A shape image (from the Shapes folder or any picture file) placed on a slide, turned by Angle,
  /// with an opacity (Alpha) and a condition for when it shows.
  /// </summary>
  [Serializable]
  public class Shape : SlideItem
  {
    /// <summary>
    /// Each second name is an alias with the same value as the one it is set to.
    /// </summary>
    public enum Condition
    {
      AlwaysDisplay,
      DisplayAfterAnswering,
      DisplayBeforeAnswering,
      Show = AlwaysDisplay,
      AfterAnswered = DisplayAfterAnswering,
      AfterCorrectAnswered = DisplayBeforeAnswering
    }

    /// <summary>
    /// Not serialized; rebuilt from the storage bytes on demand.
    /// </summary>
    [NonSerialized]
    private Image _image;
    /// <summary>The image bytes carried along while the shape is on the clipboard.</summary>
    private byte[] _clipboardBytes;

    internal Shape(Slide slide)
      : base(slide)
    {
      Alpha = 255;
    }

    public Shape(Question question, string shapeFile)
      : this(question)
    {
      BlobId = Storage.Add(File.ReadAllBytes(shapeFile));
      using (var image = Image.FromFile(shapeFile))
      {
        var rect = question.Rect;
        // Centres the image on the slide canvas: a width of 800 and an image 200 wide give a left
        // of 300.
        SetRect(new Rectangle((rect.Width - image.Width) / 2, (rect.Height - image.Height) / 2, image.Width, image.Height));
      }
    }

    public string BlobId { get; set; }
    public int Alpha { get; set; }
    public int Angle { get; set; }
    public Condition DisplayCondition { get; set; }

    private Image Image
    {
      get
      {
        if (_image == null && Storage != null && BlobId != null && Storage.Contains(BlobId))
        {
          // Copying into a new Bitmap frees the result from the stream GDI+ would otherwise need
          // to keep open.
          _image = new Bitmap(Image.FromStream(new MemoryStream(Storage.Get(BlobId))));
        }
        return _image;
      }
    }

    public void PrepareClipboardCopy()
    {
      _clipboardBytes = Storage == null || BlobId == null ? null : Storage.Get(BlobId);
    }

    public void EndClipboardCopy()
    {
      _clipboardBytes = null;
    }

    /// <summary>Puts the image a pasted shape carried into the storage of the slide it was pasted on.</summary>
    internal void TakeClipboardBytes()
    {
      if (_clipboardBytes != null && Storage != null)
      {
        BlobId = Storage.Add(_clipboardBytes);
        _clipboardBytes = null;
      }
    }

    public override void Draw(Graphics g, bool showCorrect)
    {
      // DisplayAfterAnswering shows only while the answer is shown, and DisplayBeforeAnswering
      // only while it is not.
      if (!Visible || Image == null
        || (DisplayCondition == Condition.DisplayAfterAnswering && !showCorrect)
        || (DisplayCondition == Condition.DisplayBeforeAnswering && showCorrect))
      {
        return;
      }
      var state = g.Save();
      g.TranslateTransform(Left + Width / 2f, Top + Height / 2f);
      g.RotateTransform(Angle);
      // Alpha is clamped to 0..255 and scaled to opacity, so 128 draws at about 50%.
      var matrix = new ColorMatrix { Matrix33 = Math.Max(0, Math.Min(255, Alpha)) / 255f };
      using (var attributes = new ImageAttributes())
      {
        attributes.SetColorMatrix(matrix);
        g.DrawImage(Image, new Rectangle(-Width / 2, -Height / 2, Width, Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, attributes);
      }
      // Restores the graphics state so the rotation does not carry over to later items.
      g.Restore(state);
    }

    internal override void Validate(BlobValidator validator)
    {
      // A shape with no BlobId is never reported.
      if (BlobId != null && (Storage == null || !Storage.Contains(BlobId)))
      {
        validator.Report(Slide, "Shape image is missing.");
      }
    }

    internal override void UnloadBlobs()
    {
      if (_image != null)
      {
        _image.Dispose();
        _image = null;
      }
    }
  }
}

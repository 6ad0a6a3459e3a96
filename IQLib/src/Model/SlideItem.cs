using System;
using System.Drawing;

namespace IQLib
{
  public delegate void TransformStepDelegate();
  public delegate void TransformFinishedDelegate();

  /// <summary>
  /// Something placed on a slide: a rectangle on the slide's design canvas (SlideStore.SourceDeviceRect)
  /// that draws itself. The .qx file keeps every public read/write property (see QxFile).
  /// </summary>
  [Serializable]
  public abstract class SlideItem : IDisposable
  {
    [NonSerialized]
    private Slide _slide;

    protected SlideItem(Slide slide)
    {
      _slide = slide;
      Visible = true;
    }

    [QxIgnore]
    public Slide Slide
    {
      get { return _slide; }
      set { _slide = value; }
    }

    public int Left { get; set; }
    public int Top { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public bool Visible { get; set; }
    public GradientFill GradientFill { get; set; }

    public Rectangle Rect
    {
      get { return new Rectangle(Left, Top, Width, Height); }
    }

    internal void SetRect(Rectangle rect)
    {
      Left = rect.Left;
      Top = rect.Top;
      Width = rect.Width;
      Height = rect.Height;
    }

    /// <summary>The store's blob storage, null while the item is on no slide of a store.</summary>
    protected Storage Storage
    {
      get { return _slide != null && _slide.SlideStore != null ? _slide.SlideStore.Storage : null; }
    }

    public virtual void Draw(Graphics g, bool showCorrect)
    {
    }

    /// <summary>Reports missing media to the validator; items without media have none.</summary>
    internal virtual void Validate(BlobValidator validator)
    {
    }

    /// <summary>Releases decoded media; it is decoded again from the storage when needed.</summary>
    internal virtual void UnloadBlobs()
    {
    }

    public virtual void Dispose()
    {
      UnloadBlobs();
    }
  }

  /// <summary>Marks a property the .qx file does not keep.</summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class QxIgnoreAttribute : Attribute
  {
  }
}

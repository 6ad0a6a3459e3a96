using System.Drawing;

namespace IQLib.Interfaces
{
  /// <summary>A slide item that shows text (question text, answer, text shape).</summary>
  public interface ITextItem
  {
    string Text { get; set; }
    Font Font { get; set; }
    Color TextColor { get; set; }
    byte TextAlpha { get; set; }
    byte BackgroundAlpha { get; set; }
    bool DropShadow { get; set; }
  }
}

using System.Windows;
using System.Windows.Controls;

namespace WheelOfFortune.Convert
{
  /// <summary>A text block that shows its text one letter under the other, centred.</summary>
  public class VerticalTextBlock : TextBlock
  {
    public VerticalTextBlock(int fontSize)
    {
      FontSize = fontSize;
      TextAlignment = TextAlignment.Center;
    }

    public new string Text
    {
      get { return base.Text.Replace("\n", string.Empty); }
      set { base.Text = value == null ? null : string.Join("\n", value.ToCharArray()); }
    }
  }
}

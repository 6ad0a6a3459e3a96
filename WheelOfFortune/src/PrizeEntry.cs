using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WheelOfFortune
{
  /// <summary>A prize as set up, before its copies are spread over the wheel's slices.</summary>
  internal class PrizeEntry
  {
    public BitmapImage Image { get; set; }
    public string Name { get; set; }
    public Color Color { get; set; }
    /// <summary>How many slices of the wheel the prize takes.</summary>
    public int Count { get; set; }
    public int Points { get; set; }
    public Settings.enumWinMode WinMode { get; set; }
  }
}

using System.Collections.ObjectModel;
using System.Linq;

namespace WheelOfFortune.PieControls
{
  public static class PieCollectionHelper
  {
    /// <summary>The sum of the slices' values, which their shares of the wheel are taken from.</summary>
    public static double GetTotal(ObservableCollection<PieSegment> segments)
    {
      return segments.Sum(s => s.Value);
    }
  }
}

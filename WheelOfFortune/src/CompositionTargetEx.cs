using System;
using System.Windows.Media;

namespace WheelOfFortune
{
  /// <summary>
  /// CompositionTarget.Rendering, raised once per drawn frame: WPF may raise Rendering more than
  /// once for the same frame, which is passed on only the first time.
  /// </summary>
  public static class CompositionTargetEx
  {
    private static TimeSpan _last = TimeSpan.Zero;
    private static event EventHandler _frameUpdating;

    public static event EventHandler FrameUpdating
    {
      add
      {
        if (_frameUpdating == null)
        {
          CompositionTarget.Rendering += CompositionTarget_Rendering;
        }
        _frameUpdating += value;
      }
      remove
      {
        _frameUpdating -= value;
        if (_frameUpdating == null)
        {
          CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }
      }
    }

    private static void CompositionTarget_Rendering(object sender, EventArgs e)
    {
      RenderingEventArgs args = (RenderingEventArgs)e;
      if (args.RenderingTime == _last)
      {
        return;
      }
      _last = args.RenderingTime;
      EventHandler handler = _frameUpdating;
      if (handler != null)
      {
        handler(sender, e);
      }
    }
  }
}

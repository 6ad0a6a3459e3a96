/*
 * Holds the Design gallery's fixed slide styles and applies one to a slide. SlidePainterFactory
 * looks up the slide's style by StyleName and wraps it in a SlidePainter. Its PreFormat copies the
 * style's background gradient onto the slide and its box gradient onto the slide's text items.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace IQLib
{
  /// <summary>A slide style of the Design gallery: its group, its name and its colours.</summary>
  public class SlideStyleInfo
  {
    public SlideStyleInfo(string group, string name, Color background1, Color background2, Color box1, Color box2)
    {
      Group = group;
      Name = name;
      Background = new GradientFill(background1, background2, GradientFill.GradientType.Vertical);
      Box = new GradientFill(box1, box2, GradientFill.GradientType.Vertical);
    }

    public string Group { get; private set; }
    public string Name { get; private set; }
    public GradientFill Background { get; private set; }
    public GradientFill Box { get; private set; }
  }

  /// <summary>Gives a new slide the colours of its style before it is first shown.</summary>
  public class SlidePainter
  {
    private readonly SlideStyleInfo _style;

    internal SlidePainter(SlideStyleInfo style)
    {
      _style = style;
    }

    public void PreFormat(Slide slide)
    {
      // A slide with a background image keeps it; only slides without one get the style's
      // background gradient.
      if (slide.BackgroundImage == null)
      {
        slide.GradientFill = new GradientFill(_style.Background.Color1, _style.Background.Color2, _style.Background.Type);
      }
      // Each text item except TextShape ones gets the box gradient, each as a new GradientFill
      // built from the style's colours and type.
      foreach (var item in slide.Items.OfType<TextItem>().Where(i => !(i is TextShape)))
      {
        item.GradientFill = new GradientFill(_style.Box.Color1, _style.Box.Color2, _style.Box.Type);
      }
    }
  }

  public static class SlidePainterFactory
  {
    /// <summary>
    /// Five styles in two groups; the first, Classic Blue, is what painterForSlide falls back to.
    /// </summary>
    private static readonly List<SlideStyleInfo> Styles = new List<SlideStyleInfo>
    {
      new SlideStyleInfo("Classic", "Blue", Color.FromArgb(20, 40, 110), Color.FromArgb(5, 10, 40), Color.FromArgb(40, 60, 120), Color.FromArgb(10, 20, 60)),
      new SlideStyleInfo("Classic", "Green", Color.FromArgb(20, 90, 40), Color.FromArgb(5, 35, 15), Color.FromArgb(40, 120, 60), Color.FromArgb(10, 60, 20)),
      new SlideStyleInfo("Classic", "Red", Color.FromArgb(110, 20, 30), Color.FromArgb(40, 5, 10), Color.FromArgb(130, 40, 50), Color.FromArgb(60, 10, 20)),
      new SlideStyleInfo("Light", "Silver", Color.FromArgb(220, 224, 230), Color.FromArgb(150, 156, 170), Color.FromArgb(90, 100, 120), Color.FromArgb(50, 60, 80)),
      new SlideStyleInfo("Light", "Sand", Color.FromArgb(240, 226, 190), Color.FromArgb(190, 160, 110), Color.FromArgb(150, 100, 50), Color.FromArgb(100, 60, 20)),
    };

    public static IEnumerable<SlideStyleInfo> AvailableStyles
    {
      get { return Styles; }
    }

    /// <summary>The painter of the slide's style (the first style when it names none).</summary>
    public static SlidePainter painterForSlide(Slide slide, Graphics g)
    {
      // Matches on Name alone, case-sensitively, ignoring Group; a null or unknown StyleName gives
      // Styles[0].
      return new SlidePainter(Styles.FirstOrDefault(s => s.Name == slide.StyleName) ?? Styles[0]);
    }
  }
}

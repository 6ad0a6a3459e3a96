using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IQLib
{
  /// <summary>A one- or two-colour fill of a slide background or an item.</summary>
  [Serializable]
  public class GradientFill
  {
    public enum GradientType
    {
      None,
      Solid,
      Horizontal,
      Vertical,
      ForwardDiagonal,
      BackwardDiagonal,
      FromCenter,
      /// <summary>
      /// Aliases share values, so LeftRight equals Horizontal.
      /// </summary>
      LeftRight = Horizontal,
      TopBottom = Vertical,
      Center = FromCenter
    }

    public GradientFill()
    {
    }

    public GradientFill(Color color1, Color color2, GradientType type)
    {
      Color1 = color1;
      Color2 = color2;
      Type = type;
    }

    public Color Color1 { get; set; }
    public Color Color2 { get; set; }
    public GradientType Type { get; set; }

    public void Fill(Graphics g, Rectangle rect, int alpha = 255)
    {
      // Nothing is drawn for None or an empty rectangle. A gradient brush cannot be built on zero
      // size.
      if (Type == GradientType.None || rect.Width <= 0 || rect.Height <= 0)
      {
        return;
      }
      // Alpha scales each colour's own alpha. For example, 128 on an opaque colour gives 128. It
      // must stay within 0..255, or FromArgb throws for opaque colours.
      Color c1 = Color.FromArgb(alpha * Color1.A / 255, Color1);
      Color c2 = Color.FromArgb(alpha * Color2.A / 255, Color2);
      if (Type == GradientType.Solid)
      {
        // Solid uses Color1 only.
        using (var brush = new SolidBrush(c1))
        {
          g.FillRectangle(brush, rect);
        }
        return;
      }
      if (Type == GradientType.FromCenter)
      {
        using (var path = new GraphicsPath())
        {
          path.AddRectangle(rect);
          // Color1 is at the centre, fading to Color2 at the edges.
          using (var brush = new PathGradientBrush(path) { CenterColor = c1, SurroundColors = new[] { c2 } })
          {
            g.FillRectangle(brush, rect);
          }
        }
        return;
      }
      // Any remaining type falls to BackwardDiagonal.
      LinearGradientMode mode = Type == GradientType.Horizontal ? LinearGradientMode.Horizontal
        : Type == GradientType.Vertical ? LinearGradientMode.Vertical
        : Type == GradientType.ForwardDiagonal ? LinearGradientMode.ForwardDiagonal
        : LinearGradientMode.BackwardDiagonal;
      using (var brush = new LinearGradientBrush(rect, c1, c2, mode))
      {
        g.FillRectangle(brush, rect);
      }
    }
  }
}

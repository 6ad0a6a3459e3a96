/*
 * Supplies colours, GDI+ drawing routines, image resizing and a wait-cursor scope. ColorHelper's
 * shades, RandomColor and ColorParser's text forms produce Color values for the drawing code, and
 * DrawHelper.RoundRect builds the rounded outline shared by DrawRoundRect and
 * FillRoundedRectangle. Every DrawText overload funnels into the fullest one with a shadow opacity
 * of 1. The drawing methods set the smoothing mode or text hint they need on the Graphics; only
 * FillRoundedRectangle puts the previous mode back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;

namespace IQLib
{
  /// <summary>The answer colours and lighter/darker shades.</summary>
  public static class ColorHelper
  {
    /// <summary>The colours of the answer buttons A..G.</summary>
    public static Color[] GetQxButtonColorScheme()
    {
      // A new array on each call, so callers may change it freely; the seven entries are in answer
      // order A to G.
      return new[]
      {
        Color.FromArgb(220, 40, 40), Color.FromArgb(40, 90, 220), Color.FromArgb(240, 200, 30),
        Color.FromArgb(40, 170, 60), Color.FromArgb(240, 130, 20), Color.FromArgb(150, 60, 200),
        Color.FromArgb(30, 180, 190)
      };
    }

    /// <summary>The colour <paramref name="percent"/> percent of the way to black.</summary>
    public static Color Darker(Color color, float percent)
    {
      // The percent is clamped to 0..100 and each channel is scaled down: R 200 at 25 percent
      // gives 200 * 0.75 = 150. Alpha is kept.
      float f = 1f - Math.Max(0f, Math.Min(100f, percent)) / 100f;
      return Color.FromArgb(color.A, (int)(color.R * f), (int)(color.G * f), (int)(color.B * f));
    }

    /// <summary>The colour <paramref name="percent"/> percent of the way to white.</summary>
    public static Color Lighter(Color color, float percent)
    {
      float f = Math.Max(0f, Math.Min(100f, percent)) / 100f;
      // Each channel moves that share of its distance to 255: R 100 at 50 percent gives 100 + 155
      // * 0.5 = 177.5, truncated to 177.
      return Color.FromArgb(color.A, (int)(color.R + (255 - color.R) * f), (int)(color.G + (255 - color.G) * f), (int)(color.B + (255 - color.B) * f));
    }

    /// <summary>
    /// The int forms forward to the float versions, so both clamp and round the same way.
    /// </summary>
    public static Color Darker(Color color, int percent) { return Darker(color, (float)percent); }
    public static Color Lighter(Color color, int percent) { return Lighter(color, (float)percent); }
  }

  /// <summary>A new bright colour on every read.</summary>
  public static class RandomColor
  {
    /// <summary>
    /// One shared generator, locked on every read because System.Random may not be used from
    /// several threads at once.
    /// </summary>
    private static readonly Random Random = new Random();

    public static Color Next
    {
      get
      {
        lock (Random)
        {
          // Each channel is 64..255 (the upper bound is exclusive), which keeps the colours away
          // from black; alpha is 255.
          return Color.FromArgb(Random.Next(64, 256), Random.Next(64, 256), Random.Next(64, 256));
        }
      }
    }
  }

  /// <summary>Reads colours written as names ("Red"), "#RRGGBB"/"#AARRGGBB" or "r,g,b[,a]".</summary>
  public static class ColorParser
  {
    public static Color StringToColor(string text)
    {
      text = (text ?? string.Empty).Trim();
      if (text.StartsWith("#"))
      {
        // The hex digits after '#'; anything else in them makes int.Parse throw.
        int value = int.Parse(text.Substring(1), System.Globalization.NumberStyles.HexNumber);
        // Six digits leave the alpha byte at 0, so "#FF8000" would be transparent; the length-7
        // check forces alpha 255. Eight digits keep the alpha they give.
        return text.Length == 7 ? Color.FromArgb(255, Color.FromArgb(value)) : Color.FromArgb(value);
      }
      if (text.Contains(","))
      {
        var parts = text.Split(',').Select(p => int.Parse(p.Trim())).ToArray();
        // Four numbers are read as r,g,b,a and reordered to FromArgb's alpha-first order; three
        // give an opaque colour, and fewer than three make the indexing throw.
        return parts.Length == 4 ? Color.FromArgb(parts[3], parts[0], parts[1], parts[2]) : Color.FromArgb(parts[0], parts[1], parts[2]);
      }
      // Anything else is looked up as a colour name; Color.FromName does not throw on an unknown
      // name.
      return Color.FromName(text);
    }
  }

  /// <summary>Text and rounded shapes for the player's panels.</summary>
  public static class DrawHelper
  {
    public static void DrawText(Graphics g, Rectangle rect, string text, Font font, int shadowOffset, bool shadow, Color shadowColor, Color textColor, int alpha)
    {
      // Forwards with full shadow opacity and centred alignment.
      DrawText(g, rect, text, font, shadowOffset, shadow, 1f, shadowColor, textColor, alpha, StringAlignment.Center);
    }

    public static void DrawText(Graphics g, Rectangle rect, string text, Font font, int shadowOffset, bool shadow, Color shadowColor, Color textColor, int alpha, StringAlignment alignment)
    {
      DrawText(g, rect, text, font, shadowOffset, shadow, 1f, shadowColor, textColor, alpha, alignment);
    }

    /// <summary>
    /// Draws text centred vertically in <paramref name="rect"/>, wrapped, with a drop shadow when
    /// asked (offset in pixels, 0 for a tenth of the font size; <paramref name="shadowOpacity"/> 0..1).
    /// </summary>
    public static void DrawText(Graphics g, Rectangle rect, string text, Font font, int shadowOffset, bool shadow, float shadowOpacity, Color shadowColor, Color textColor, int alpha, StringAlignment alignment)
    {
      // Clamped because Color.FromArgb throws on alpha outside 0..255.
      alpha = Math.Max(0, Math.Min(255, alpha));
      // Text is centred vertically and ends in an ellipsis at a word when it does not fit.
      using (var format = new StringFormat { Alignment = alignment, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisWord })
      {
        g.TextRenderingHint = TextRenderingHint.AntiAlias;
        if (shadow)
        {
          // With no offset given, a 24-point font gets 2 pixels and an 8-point font 1.
          int offset = shadowOffset > 0 ? shadowOffset : Math.Max(1, (int)(font.Size / 10));
          // The shadow's own alpha scales too: alpha 200 at opacity 0.5 with an opaque shadow
          // colour gives 200 * 0.5 * 255 / 255 = 100.
          int shadowAlpha = (int)(alpha * Math.Max(0f, Math.Min(1f, shadowOpacity)) * shadowColor.A / 255);
          using (var brush = new SolidBrush(Color.FromArgb(shadowAlpha, shadowColor)))
          {
            // The shadow is drawn first, in a shifted rectangle, so the text covers it.
            g.DrawString(text, font, brush, new RectangleF(rect.X + offset, rect.Y + offset, rect.Width, rect.Height), format);
          }
        }
        // Integer arithmetic: alpha 255 with a text colour of alpha 128 gives 128.
        using (var brush = new SolidBrush(Color.FromArgb(alpha * textColor.A / 255, textColor)))
        {
          g.DrawString(text, font, brush, rect, format);
        }
      }
    }

    /// <summary>Draws text with a black outline, centred in <paramref name="rect"/>.</summary>
    public static void DrawTextOutlined(Graphics g, Font font, string text, Rectangle rect)
    {
      using (var path = new GraphicsPath())
      using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
      using (var pen = new Pen(Color.Black, Math.Max(2f, font.Size / 12)) { LineJoin = LineJoin.Round })
      {
        // AddString takes the em size in device units, so points are converted: 12 points at 96
        // dpi give 16.
        float emSize = g.DpiY * font.SizeInPoints / 72;
        path.AddString(text, font.FontFamily, (int)font.Style, emSize, rect, format);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // The outline is stroked before the white fill, so the fill covers the inner half of the
        // pen and only the outer half shows black.
        g.DrawPath(pen, path);
        g.FillPath(Brushes.White, path);
      }
    }

    public static void DrawRoundRect(Graphics g, Pen pen, Brush brush, int x, int y, int width, int height, float radius)
    {
      using (var path = RoundRect(new Rectangle(x, y, width, height), radius, RectangleEdgeFilter.All))
      {
        g.SmoothingMode = SmoothingMode.AntiAlias;
        // Filled first so the outline is drawn on top.
        g.FillPath(brush, path);
        g.DrawPath(pen, path);
      }
    }

    public static void DrawRoundRect(Graphics g, Pen pen, Brush brush, int x, int y, int width, int height, int radius)
    {
      DrawRoundRect(g, pen, brush, x, y, width, height, (float)radius);
    }

    internal static GraphicsPath RoundRect(Rectangle rect, float radius, RectangleEdgeFilter edges)
    {
      var path = new GraphicsPath();
      // The arc diameter is twice the radius, clamped to the shorter side and kept at least 0.1 so
      // no arc has zero size: radius 10 on a 100 x 15 rectangle gives 15.
      float d = Math.Max(0.1f, Math.Min(radius * 2, Math.Min(rect.Width, rect.Height)));
      // Corners go clockwise from the top left, with start angles 180, 270, 0 and 90, each
      // sweeping 90 degrees; a square corner adds a zero-length line at the corner point so the
      // outline turns sharply there.
      if ((edges & RectangleEdgeFilter.TopLeft) != 0) path.AddArc(rect.X, rect.Y, d, d, 180, 90); else path.AddLine(rect.X, rect.Y, rect.X, rect.Y);
      if ((edges & RectangleEdgeFilter.TopRight) != 0) path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90); else path.AddLine(rect.Right, rect.Y, rect.Right, rect.Y);
      if ((edges & RectangleEdgeFilter.BottomRight) != 0) path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90); else path.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
      if ((edges & RectangleEdgeFilter.BottomLeft) != 0) path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90); else path.AddLine(rect.X, rect.Bottom, rect.X, rect.Bottom);
      // Closing joins the bottom-left corner back to the top-left one, which draws the left edge.
      path.CloseFigure();
      return path;
    }
  }

  /// <summary>Which corners of a rectangle are rounded.</summary>
  [Flags]
  public enum RectangleEdgeFilter
  {
    None = 0,
    TopLeft = 1,
    TopRight = 2,
    BottomLeft = 4,
    BottomRight = 8,
    /// <summary>
    /// All is 15, every corner; AllEdges has the same value.
    /// </summary>
    All = TopLeft | TopRight | BottomLeft | BottomRight,
    AllEdges = All
  }

  public static class GraphicsExtension
  {
    public static void FillRoundedRectangle(this Graphics g, Brush brush, Rectangle rect, int radius, RectangleEdgeFilter edges)
    {
      using (var path = DrawHelper.RoundRect(rect, radius, edges))
      {
        // The caller's smoothing mode is restored after the fill.
        var mode = g.SmoothingMode;
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.FillPath(brush, path);
        g.SmoothingMode = mode;
      }
    }
  }

  /// <summary>Resizing and encoders for images.</summary>
  public static class BitmapUtils
  {
    public static Image ResizeImage(Image image, Size size)
    {
      // The picture is stretched to exactly this size, without keeping its aspect ratio; the
      // caller owns the new bitmap.
      var result = new Bitmap(size.Width, size.Height);
      using (var g = Graphics.FromImage(result))
      {
        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
        g.DrawImage(image, 0, 0, size.Width, size.Height);
      }
      return result;
    }

    /// <summary>The encoder of a MIME type ("image/jpeg"), null when there is none.</summary>
    public static ImageCodecInfo GetEncoderInfo(string mimeType)
    {
      // The MIME type must match exactly, case included.
      return ImageCodecInfo.GetImageEncoders().FirstOrDefault(e => e.MimeType == mimeType);
    }
  }

  /// <summary>Shows the wait cursor until disposed.</summary>
  public class WaitCursor : IDisposable
  {
    private readonly System.Windows.Forms.Cursor _previous;

    public WaitCursor()
    {
      // The cursor shown now is kept so Dispose can bring it back; meant for a using block around
      // slow work.
      _previous = System.Windows.Forms.Cursor.Current;
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
    }

    public void Dispose()
    {
      System.Windows.Forms.Cursor.Current = _previous;
    }
  }
}

using System.Drawing;

namespace IQLib
{
  /// <summary>Texts and images the programs share.</summary>
  public static class Resources
  {
    public static string Answer { get { return "Answer"; } }
    public static string NotAnswered { get { return "Not answered"; } }
    public static string NumberOfVotes { get { return "Number of votes"; } }
    public static string Team { get { return "Team"; } }
    public static string SelectaQuiz { get { return "Select a quiz"; } }
    /// <summary>
    /// A file dialog filter of label|pattern pairs.
    /// </summary>
    public static string iQFiles { get { return "Quiz files (*.qx)|*.qx|All files (*.*)|*.*"; } }
    public static string ProtectedQuizMessageCaption { get { return "Protected quiz"; } }
    public static string ProtectedQuiz { get { return "This quiz is protected and cannot be opened with this licence."; } }
    public static string ProtectedQuizCanPlay { get { return "This quiz is protected and cannot be edited with this licence. It can still be played in Quiz Show."; } }

    /// <summary>The icon of a sound on a slide: a loudspeaker.</summary>
    public static Image SoundIcon
    {
      get
      {
        // A new bitmap on every read, which the caller owns. The background stays transparent, so
        // only the white shape shows.
        var image = new Bitmap(32, 32);
        using (var g = Graphics.FromImage(image))
        {
          g.FillRectangle(Brushes.White, 4, 11, 7, 10);
          g.FillPolygon(Brushes.White, new[] { new Point(11, 11), new Point(20, 3), new Point(20, 29), new Point(11, 21) });
          // The arc runs from -60° to 60°: a sound wave to the right of the cone.
          g.DrawArc(new Pen(Color.White, 2), 18, 9, 10, 14, -60, 120);
        }
        return image;
      }
    }

    /// <summary>Shown where a linked file is missing: a crossed-out frame.</summary>
    public static Image linkgone
    {
      get
      {
        // A new bitmap on every read.
        var image = new Bitmap(64, 48);
        using (var g = Graphics.FromImage(image))
        using (var pen = new Pen(Color.Red, 3))
        {
          g.Clear(Color.Black);
          // DrawRectangle covers width + 1 pixels, so the frame ends at 62,46, inside the 64×48
          // image.
          g.DrawRectangle(Pens.Gray, 1, 1, 61, 45);
          g.DrawLine(pen, 8, 8, 56, 40);
          g.DrawLine(pen, 56, 8, 8, 40);
        }
        return image;
      }
    }
  }
}

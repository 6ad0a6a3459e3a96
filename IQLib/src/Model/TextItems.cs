using System;
using System.Drawing;
using IQLib.Interfaces;

namespace IQLib
{
  /// <summary>A text box on a slide: a filled background with a text in it.</summary>
  [Serializable]
  public abstract class TextItem : SlideItem, ITextItem
  {
    protected TextItem(Slide slide)
      : base(slide)
    {
      Text = string.Empty;
      Font = new Font(FontFamily.GenericSansSerif, 28, FontStyle.Bold, GraphicsUnit.Pixel);
      TextColor = Color.White;
      TextAlpha = 255;
      BackgroundAlpha = 160;
      DropShadow = true;
      GradientFill = new GradientFill(Color.FromArgb(40, 60, 120), Color.FromArgb(10, 20, 60), GradientFill.GradientType.Vertical);
    }

    public string Text { get; set; }
    public Font Font { get; set; }
    public Color TextColor { get; set; }
    public byte TextAlpha { get; set; }
    public byte BackgroundAlpha { get; set; }
    public bool DropShadow { get; set; }

    public override void Draw(Graphics g, bool showCorrect)
    {
      if (!Visible)
      {
        return;
      }
      if (GradientFill != null)
      {
        GradientFill.Fill(g, Rect, BackgroundAlpha);
      }
      DrawText(g, Rect);
    }

    protected void DrawText(Graphics g, Rectangle rect)
    {
      rect.Inflate(-6, -4);
      DrawHelper.DrawText(g, rect, Text ?? string.Empty, Font, 2, DropShadow, Color.Black, TextColor, TextAlpha, StringAlignment.Center);
    }
  }

  /// <summary>The question text of a slide.</summary>
  [Serializable]
  public class QuestionText : TextItem
  {
    public QuestionText(Slide slide)
      : base(slide)
    {
    }
  }

  /// <summary>
  /// One answer box, A..G in the order of the slide's answers. Whether it is correct is kept in the
  /// slide's CorrectAnswer letters.
  /// </summary>
  [Serializable]
  public class Answer : TextItem
  {
    public Answer(Slide slide)
      : base(slide)
    {
    }

    /// <summary>The answer's letter: "A" for the first answer of the slide, "B" for the second...</summary>
    public string IndexAlpha
    {
      get
      {
        int index = Slide == null ? -1 : Slide.Answers.IndexOf(this);
        return index < 0 ? string.Empty : ((char)('A' + index)).ToString();
      }
    }

    [QxIgnore]
    public bool CorrectAnswer
    {
      get { return Slide != null && IndexAlpha.Length > 0 && Slide.CorrectAnswer.ToUpper().Contains(IndexAlpha); }
      set { Slide.SetCorrectLetter(IndexAlpha, value); }
    }

    /// <summary>The share of a team's score this answer bets on a wager slide.</summary>
    public int WagerPercentage { get; set; }

    public bool HasCustomizableFill
    {
      get { return true; }
    }

    public override void Draw(Graphics g, bool showCorrect)
    {
      if (!Visible)
      {
        return;
      }
      if (GradientFill != null)
      {
        GradientFill.Fill(g, Rect, BackgroundAlpha);
      }
      if (showCorrect && CorrectAnswer)
      {
        using (var pen = new Pen(Color.LimeGreen, 6))
        {
          g.DrawRectangle(pen, Rect);
        }
      }
      // The letter sits at the left of the box, the text in the rest of it.
      int letterWidth = Math.Min(Height, Width / 4);
      var letterRect = new Rectangle(Left, Top, letterWidth, Height);
      DrawHelper.DrawText(g, letterRect, IndexAlpha, Font, 2, DropShadow, Color.Black, ColorHelper.GetQxButtonColorScheme()[Math.Max(0, Slide.Answers.IndexOf(this)) % 7], TextAlpha, StringAlignment.Center);
      DrawText(g, new Rectangle(Left + letterWidth, Top, Width - letterWidth, Height));
    }
  }

  /// <summary>A free text box the author places on a slide.</summary>
  [Serializable]
  public class TextShape : TextItem
  {
    /// <summary>For the .qx reader.</summary>
    internal TextShape(Slide slide)
      : base(slide)
    {
    }

    public TextShape(Question question, string text)
      : base(question)
    {
      Text = text;
      BackgroundAlpha = 0;
      var rect = question == null ? new Rectangle(0, 0, 800, 600) : question.Rect;
      SetRect(new Rectangle(rect.Width / 4, rect.Height / 3, rect.Width / 2, 60));
    }

    /// <summary>Makes the box as high as its text needs at the current width.</summary>
    public void RecalcLayout(Graphics g)
    {
      var size = g.MeasureString(Text ?? string.Empty, Font, Math.Max(1, Width - 12));
      Height = (int)Math.Ceiling(size.Height) + 8;
    }
  }
}

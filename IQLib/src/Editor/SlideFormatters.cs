/*
 * Builds the editor's slide layouts: each subclass hands its caption and gallery category to the
 * base constructor, and its format method adds a question text, answers, pictures or a video to
 * the slide. LayoutFormatter converts each region, given as fractions, into a pixel rectangle of
 * slide.Rect. It splits answer and picture regions into equal cells separated by a gap of one
 * sixtieth of the slide width. Items are added in the order of the calls inside format, the
 * question first where there is one, then each grid row by row.
 */
using System.Drawing;

namespace IQLib
{
  /// <summary>
  /// A slide layout of the editor's gallery. Positions are fractions of the slide canvas, so a
  /// layout fits 4:3 and widescreen slides alike; answers and pictures fill a grid in their area.
  /// </summary>
  public abstract class LayoutFormatter : ISlideFormatter
  {
    private readonly string _description;
    private readonly LayoutCategory _category;

    protected LayoutFormatter(string description, LayoutCategory category)
    {
      _description = description;
      _category = category;
    }

    public string description()
    {
      return _description;
    }

    public LayoutCategory getCategory()
    {
      return _category;
    }

    public abstract void format(Slide slide);

    /// <summary>
    /// Multiplies x and width by slide.Rect.Width and y and height by its height; each cast
    /// truncates. On a 1024×768 canvas, (0.05, 0.3, 0.9, 0.4) gives left 51, top 230, width 921,
    /// height 307.
    /// </summary>
    private static Rectangle Area(Slide slide, float x, float y, float width, float height)
    {
      var rect = slide.Rect;
      return new Rectangle((int)(rect.Width * x), (int)(rect.Height * y), (int)(rect.Width * width), (int)(rect.Height * height));
    }

    /// <summary>
    /// Adds count items, columns per row, one per cell in row-major order, so the first item is top
    /// left. count and columns must be at least one; with zero, a division below by rows or columns
    /// throws DivideByZeroException. For the four-answer layout on 1024×768: area 921×322, gap 17,
    /// two rows, cells 452 wide and 152 high.
    /// </summary>
    private static void Grid(Slide slide, int count, int columns, float x, float y, float width, float height, System.Func<SlideItem> create)
    {
      var area = Area(slide, x, y, width, height);
      // Rounds up, so 5 items in 2 columns give 3 rows.
      int rows = (count + columns - 1) / columns;
      // One gap serves both directions and scales with the slide width: 1024 / 60 gives 17 px.
      int gap = slide.Rect.Width / 60;
      // Integer division drops the remainder; the centring below splits it between both sides.
      int cellWidth = (area.Width - (columns - 1) * gap) / columns;
      int cellHeight = (area.Height - (rows - 1) * gap) / rows;
      for (int i = 0; i < count; i++)
      {
        int row = i / columns;
        // inRow is the number of cells in this item's row. In the triangle layout (3 answers, 2
        // columns, 921-wide area, cells 452) row 1 holds 1, so its cell starts (921 − 452) / 2 =
        // 234 px into the area, under the middle of the pair above. A full row is only offset by
        // half the width lost to rounding.
        int inRow = row == rows - 1 ? count - row * columns : columns;
        // A short last row is centred under the full rows.
        int left = area.Left + (area.Width - (inRow * cellWidth + (inRow - 1) * gap)) / 2 + (i % columns) * (cellWidth + gap);
        // create runs once per cell, so each cell gets a new item of its own.
        var item = create();
        item.SetRect(new Rectangle(left, area.Top + row * (cellHeight + gap), cellWidth, cellHeight));
        slide.addItem(item);
      }
    }

    /// <summary>
    /// Every layout except the blank and video ones calls this first, so the question text is the
    /// first item their format adds.
    /// </summary>
    protected static void Question(Slide slide, float x, float y, float width, float height)
    {
      var text = new QuestionText(slide);
      text.SetRect(Area(slide, x, y, width, height));
      slide.addItem(text);
    }

    /// <summary>
    /// Answers and Pictures differ only in the item made for each cell, so both share Grid's row
    /// order and centred last row.
    /// </summary>
    protected static void Answers(Slide slide, int count, int columns, float x, float y, float width, float height)
    {
      Grid(slide, count, columns, x, y, width, height, () => new Answer(slide));
    }

    protected static void Pictures(Slide slide, int count, int columns, float x, float y, float width, float height)
    {
      Grid(slide, count, columns, x, y, width, height, () => new Picture(slide));
    }

    /// <summary>
    /// Passes the area as separate numbers, top before left; slide as Question yields null when the
    /// slide is not a Question.
    /// </summary>
    protected static void Video(Slide slide, float x, float y, float width, float height)
    {
      var area = Area(slide, x, y, width, height);
      slide.addItem(new VideoItem(slide as Question, area.Top, area.Left, area.Width, area.Height));
    }
  }

  public class SingleQuestionSlideFormatter : LayoutFormatter
  {
    public SingleQuestionSlideFormatter() : base("Question only", LayoutCategory.CommonLayouts) { }
    /// <summary>
    /// The box starts at 0.3 and is 0.4 high, leaving 0.3 below, so it sits in the vertical middle.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.3f, 0.9f, 0.4f); }
  }

  public class BlankSlideFormatter : LayoutFormatter
  {
    public BlankSlideFormatter() : base("Blank slide", LayoutCategory.CommonLayouts) { }
    /// <summary>
    /// Adds nothing; format here only adds items and removes none, so the slide keeps what it
    /// already holds.
    /// </summary>
    public override void format(Slide slide) { }
  }

  public class FullScreenVideoFormatter : LayoutFormatter
  {
    public FullScreenVideoFormatter() : base("Full screen video", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Video(slide, 0f, 0f, 1f, 1f); }
  }

  public class OneQuestionTwoAnswersHorizontalFormatter : LayoutFormatter
  {
    public OneQuestionTwoAnswersHorizontalFormatter() : base("Question, two answers side by side", LayoutCategory.TwoAnswerLayouts) { }
    /// <summary>
    /// Two answers in two columns form one row of two cells side by side.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.35f); Answers(slide, 2, 2, 0.05f, 0.55f, 0.9f, 0.2f); }
  }

  public class OneQuestionTwoAnswersVerticalFormatter : LayoutFormatter
  {
    public OneQuestionTwoAnswersVerticalFormatter() : base("Question, two answers", LayoutCategory.TwoAnswerLayouts) { }
    /// <summary>
    /// One column stacks the two answers, each half of the 0.4-high area less the gap.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.35f); Answers(slide, 2, 1, 0.2f, 0.5f, 0.6f, 0.4f); }
  }

  public class OneQuestionThreeAnswersFormatter : LayoutFormatter
  {
    public OneQuestionThreeAnswersFormatter() : base("Question, three answers", LayoutCategory.ThreeAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.3f); Answers(slide, 3, 1, 0.15f, 0.42f, 0.7f, 0.52f); }
  }

  public class OneQuestionThreeAnswersTraingleFormatter : LayoutFormatter
  {
    public OneQuestionThreeAnswersTraingleFormatter() : base("Question, three answers in a triangle", LayoutCategory.ThreeAnswerLayouts) { }
    /// <summary>
    /// Two columns for three answers put two on top and centre the third beneath them, which forms
    /// the triangle.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.3f); Answers(slide, 3, 2, 0.05f, 0.45f, 0.9f, 0.45f); }
  }

  public class OneQuestionFourAnswersSlideFormatter : LayoutFormatter
  {
    public OneQuestionFourAnswersSlideFormatter() : base("Question, four answers", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.35f); Answers(slide, 4, 2, 0.05f, 0.5f, 0.9f, 0.42f); }
  }

  public class OneQuestionFourAnswersVerticalFormatter : LayoutFormatter
  {
    public OneQuestionFourAnswersVerticalFormatter() : base("Question, four answers below each other", LayoutCategory.FourAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.28f); Answers(slide, 4, 1, 0.15f, 0.38f, 0.7f, 0.56f); }
  }

  public class OneQuestionFiveAnswersSlideFormatter : LayoutFormatter
  {
    public OneQuestionFiveAnswersSlideFormatter() : base("Question, five answers", LayoutCategory.FourAnswerLayouts) { }
    /// <summary>
    /// Five answers in two columns give three rows, the last holding one centred answer.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.28f); Answers(slide, 5, 2, 0.05f, 0.4f, 0.9f, 0.55f); }
  }

  public class OneQuestionFiveAnswersVerticalFormatter : LayoutFormatter
  {
    public OneQuestionFiveAnswersVerticalFormatter() : base("Question, five answers below each other", LayoutCategory.FourAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.24f); Answers(slide, 5, 1, 0.15f, 0.32f, 0.7f, 0.64f); }
  }

  public class OneQuestionSixAnswersSlideFormatter : LayoutFormatter
  {
    public OneQuestionSixAnswersSlideFormatter() : base("Question, six answers", LayoutCategory.SixAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.24f); Answers(slide, 6, 2, 0.05f, 0.34f, 0.9f, 0.62f); }
  }

  public class OneQuestionSixAnswersInTwoRowsSlideFormatter : LayoutFormatter
  {
    public OneQuestionSixAnswersInTwoRowsSlideFormatter() : base("Question, six answers in two rows", LayoutCategory.SixAnswerLayouts) { }
    /// <summary>
    /// Three columns give two full rows of three.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.05f, 0.9f, 0.35f); Answers(slide, 6, 3, 0.05f, 0.55f, 0.9f, 0.38f); }
  }

  public class OnePictureNoAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureNoAnswersSlideFormatter() : base("Question and a picture", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Pictures(slide, 1, 1, 0.2f, 0.3f, 0.6f, 0.65f); }
  }

  public class OnePictureTwoAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureTwoAnswersSlideFormatter() : base("Question, a picture and two answers", LayoutCategory.TwoAnswerLayouts) { }
    /// <summary>
    /// The picture takes the width from 0.05 to 0.5 and the answers a column on the right from 0.55
    /// to 0.95.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Pictures(slide, 1, 1, 0.05f, 0.3f, 0.45f, 0.65f); Answers(slide, 2, 1, 0.55f, 0.4f, 0.4f, 0.45f); }
  }

  public class OnePictureThreeAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureThreeAnswersSlideFormatter() : base("Question, a picture and three answers", LayoutCategory.ThreeAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Pictures(slide, 1, 1, 0.05f, 0.3f, 0.45f, 0.65f); Answers(slide, 3, 1, 0.55f, 0.3f, 0.4f, 0.65f); }
  }

  public class OnePictureFourAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureFourAnswersSlideFormatter() : base("Question, a picture and four answers", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Pictures(slide, 1, 1, 0.05f, 0.3f, 0.45f, 0.65f); Answers(slide, 4, 1, 0.55f, 0.3f, 0.4f, 0.65f); }
  }

  public class OnePictureFiveAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureFiveAnswersSlideFormatter() : base("Question, a picture and five answers", LayoutCategory.FourAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.2f); Pictures(slide, 1, 1, 0.05f, 0.28f, 0.45f, 0.68f); Answers(slide, 5, 1, 0.55f, 0.28f, 0.4f, 0.68f); }
  }

  public class OnePictureSixAnswersSlideFormatter : LayoutFormatter
  {
    public OnePictureSixAnswersSlideFormatter() : base("Question, a picture and six answers", LayoutCategory.SixAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.2f); Pictures(slide, 1, 1, 0.05f, 0.28f, 0.45f, 0.68f); Answers(slide, 6, 1, 0.55f, 0.28f, 0.4f, 0.68f); }
  }

  public class TwoPicturesNoAnswersSlideFormatter : LayoutFormatter
  {
    public TwoPicturesNoAnswersSlideFormatter() : base("Question and two pictures", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Pictures(slide, 2, 2, 0.05f, 0.32f, 0.9f, 0.6f); }
  }

  public class FourPicturesNoAnswersSlideFormatter : LayoutFormatter
  {
    public FourPicturesNoAnswersSlideFormatter() : base("Question and four pictures", LayoutCategory.CommonLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.03f, 0.9f, 0.18f); Pictures(slide, 4, 2, 0.1f, 0.25f, 0.8f, 0.72f); }
  }

  public class SixPicturesSlideFormatter : LayoutFormatter
  {
    public SixPicturesSlideFormatter() : base("Question and six pictures", LayoutCategory.SixAnswerLayouts) { }
    public override void format(Slide slide) { Question(slide, 0.05f, 0.03f, 0.9f, 0.18f); Pictures(slide, 6, 3, 0.05f, 0.26f, 0.9f, 0.7f); }
  }

  public class QuestionAnswersPictureFormatter : LayoutFormatter
  {
    public QuestionAnswersPictureFormatter() : base("Question, answers left and a picture right", LayoutCategory.CommonLayouts) { }
    /// <summary>
    /// Mirrors the picture layouts: four answers on the left from 0.05, the picture on the right
    /// from 0.5.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.04f, 0.9f, 0.22f); Answers(slide, 4, 1, 0.05f, 0.3f, 0.4f, 0.65f); Pictures(slide, 1, 1, 0.5f, 0.3f, 0.45f, 0.65f); }
  }

  public class QuestionPictureAnswersFormatter : LayoutFormatter
  {
    public QuestionPictureAnswersFormatter() : base("Question, a picture and the answers below it", LayoutCategory.CommonLayouts) { }
    /// <summary>
    /// The picture sits centred from 0.25 to 0.75 under the question, with four answers below it in
    /// two rows of two.
    /// </summary>
    public override void format(Slide slide) { Question(slide, 0.05f, 0.03f, 0.9f, 0.17f); Pictures(slide, 1, 1, 0.25f, 0.22f, 0.5f, 0.4f); Answers(slide, 4, 2, 0.05f, 0.66f, 0.9f, 0.3f); }
  }
}

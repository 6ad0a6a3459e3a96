using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace IQLib
{
  /// <summary>
  /// One slide of a quiz: its type, scoring and timing, background and the items on it. Everything
  /// public with a setter is kept in the .qx file.
  /// </summary>
  [Serializable]
  public class Slide : IDisposable
  {
    /// <summary>Names in one line are the same type under the names the editor and the player use.</summary>
    public enum SlideType
    {
      Normal,
      Question = Normal,
      MultipleChoice = Normal,
      TestQuestion,
      Test = TestQuestion,
      TestOnly = TestQuestion,
      AudienceResponse,
      Interactive = AudienceResponse,
      iPoll = AudienceResponse,
      LastManStanding,
      Fun = LastManStanding,
      Wager,
      WAGER = Wager,
      Billboard,
      EndOfRound,
      Demographic,
      Video,
      AUDIO,
      Template,
      ABCD,
      TrueFalse,
      QuadTyping,
      Tip,
      Impact,
      Vote,
      Opinion,
      PointHead,
      Diagram,
      Dragdrop,
      iQuestion
    }

    public enum EndOfRoundActionEnum
    {
      NoActionsRequested,
      None = NoActionsRequested,
      ShowTotalScore,
      SelectLosers,
      EliminateBottomTeam = SelectLosers,
      FreeSelect,
      DisablePercentagePlayers
    }

    public enum WagerTypeEnum
    {
      Percentage,
      Points
    }

    public enum SlideStyle
    {
      SlideStyle4
    }

    [NonSerialized]
    private SlideStore _store;
    private readonly List<SlideItem> _items = new List<SlideItem>();
    private string _correctAnswer = string.Empty;
    private string _styleName = string.Empty;

    public Slide(SlideStore store, Rectangle sourceDeviceRect)
    {
      _store = store;
      Rect = sourceDeviceRect;
      Type = SlideType.Normal;
      AnswerTime = 20;
      Points = 10;
      PointsLow = 10;
      StyleName = string.Empty;
      DemographicGroup = string.Empty;
      GradientFill = new GradientFill(Color.FromArgb(20, 40, 110), Color.FromArgb(5, 10, 40), GradientFill.GradientType.Vertical);
    }

    [QxIgnore]
    public SlideStore SlideStore
    {
      get { return _store; }
    }

    /// <summary>The design canvas the items are placed on.</summary>
    public Rectangle Rect { get; set; }

    /// <summary>The slide's index in the store (its slides, or its masters for a category).</summary>
    public int SlideNumber
    {
      get
      {
        if (_store == null)
        {
          return -1;
        }
        int index = _store.Slides.IndexOf(this);
        return index >= 0 ? index : _store.Masters.IndexOf(this);
      }
    }

    public SlideType Type { get; set; }
    public SlideStyle Style { get; set; }

    /// <summary>The slide style of the Design tab; choosing another gives the slide and its text boxes that style's colours.</summary>
    public string StyleName
    {
      get { return _styleName; }
      set
      {
        bool changed = (value ?? string.Empty) != _styleName;
        _styleName = value ?? string.Empty;
        if (changed)
        {
          SlidePainterFactory.painterForSlide(this, null).PreFormat(this);
        }
      }
    }
    public Image BackgroundImage { get; set; }
    public GradientFill GradientFill { get; set; }

    /// <summary>Seconds to answer; 0 answers at once.</summary>
    public int AnswerTime { get; set; }
    /// <summary>Points for a right answer at the start and at the end of the answer time.</summary>
    public int Points { get; set; }
    public int PointsLow { get; set; }
    /// <summary>Points lost for a wrong answer at the start and at the end of the answer time, and for none.</summary>
    public int PointsToLoose { get; set; }
    public int PointsToLooseLow { get; set; }
    public int PointsToLooseNoAnswer { get; set; }

    /// <summary>The letters of the right answers ("B", or "AC"); empty when none is set.</summary>
    public string CorrectAnswer
    {
      get { return _correctAnswer; }
      set { _correctAnswer = (value ?? string.Empty).ToUpperInvariant(); }
    }

    public string DemographicGroup { get; set; }
    public EndOfRoundActionEnum EndOfRoundAction { get; set; }
    public int PercentToDisable { get; set; }
    public WagerTypeEnum WagerType { get; set; }

    #region items
    public List<SlideItem> Items
    {
      get { return _items; }
    }

    internal List<Answer> Answers
    {
      get { return _items.OfType<Answer>().ToList(); }
    }

    internal List<Picture> Pictures
    {
      get { return _items.OfType<Picture>().ToList(); }
    }

    public QuestionText Question
    {
      get { return _items.OfType<QuestionText>().FirstOrDefault(); }
    }

    public int AnswerCount
    {
      get { return _items.OfType<Answer>().Count(); }
    }

    public Answer Answer(int index)
    {
      return Answers[index];
    }

    public bool isEmptyAnswer(int index)
    {
      return index >= AnswerCount || string.IsNullOrEmpty(Answer(index).Text.Trim());
    }

    public int PictureCount
    {
      get { return _items.OfType<Picture>().Count(); }
    }

    public Picture Picture(int index)
    {
      return Pictures[index];
    }

    /// <summary>The answer box of a keypad letter ("a".."g"), null for none.</summary>
    public Answer AnswerFromAnswer(string letter)
    {
      int index = LetterIndex(letter);
      return index >= 0 && index < AnswerCount ? Answer(index) : null;
    }

    /// <summary>The picture of a keypad letter on a picture question, null for none.</summary>
    public Picture PictureFromAnswer(string letter)
    {
      int index = LetterIndex(letter);
      return index >= 0 && index < PictureCount ? Picture(index) : null;
    }

    private static int LetterIndex(string letter)
    {
      return string.IsNullOrEmpty(letter) ? -1 : char.ToUpperInvariant(letter[0]) - 'A';
    }

    internal void SetCorrectLetter(string letter, bool correct)
    {
      var letters = new SortedSet<char>(CorrectAnswer);
      if (correct)
      {
        letters.Add(letter[0]);
      }
      else
      {
        letters.Remove(letter[0]);
      }
      CorrectAnswer = new string(letters.ToArray());
    }

    public VideoItem Video
    {
      get { return _items.OfType<VideoItem>().FirstOrDefault(); }
    }

    public SoundItem Sound
    {
      get { return _items.OfType<SoundItem>().FirstOrDefault(); }
    }

    public SpeechItem Speech
    {
      get { return _items.OfType<SpeechItem>().FirstOrDefault(); }
    }

    public bool HasVideo { get { return Video != null; } }
    public bool HasSound { get { return Sound != null; } }
    public bool HasSpeech { get { return Speech != null && !string.IsNullOrEmpty(Speech.Text); } }
    public bool HasMedia { get { return HasVideo || HasSound; } }
    public bool HasGifs { get { return _items.OfType<Picture>().Any(p => p.IsGif); } }

    public void addItem(SlideItem item)
    {
      item.Slide = this;
      var shape = item as Shape;
      if (shape != null)
      {
        shape.TakeClipboardBytes();
      }
      _items.Add(item);
    }

    public void removeItem(SlideItem item)
    {
      if (item != null && _items.Remove(item))
      {
        item.Dispose();
      }
    }

    public void removeSound()
    {
      removeItem(Sound);
    }
    #endregion

    #region kind of slide
    /// <summary>A slide that asks something and scores it (not a billboard, end of round, poll...).</summary>
    public bool IsRealQuestion
    {
      get
      {
        switch (Type)
        {
          case SlideType.Billboard:
          case SlideType.EndOfRound:
          case SlideType.Demographic:
          case SlideType.AudienceResponse:
          case SlideType.Template:
          case SlideType.Tip:
          case SlideType.Vote:
          case SlideType.Opinion:
            return false;
          default:
            return true;
        }
      }
    }

    /// <summary>A slide with an answer time: a question or a poll.</summary>
    public bool IsTimedQuestion
    {
      get { return Type != SlideType.Billboard && Type != SlideType.EndOfRound; }
    }

    /// <summary>An open question: no answer boxes and no answer pictures, the quiz master judges.</summary>
    public bool IsOpen
    {
      get { return AnswerCount == 0 && PictureCount < 2; }
    }

    /// <summary>The pictures are the answers (no answer boxes).</summary>
    public bool IsPictureQuestion
    {
      get { return AnswerCount == 0 && PictureCount > 1; }
    }

    /// <summary>The slide's kind has no right answer to show (polls, groups).</summary>
    public bool IsHiddenCorrectAnswer
    {
      get
      {
        return Type == SlideType.AudienceResponse || Type == SlideType.Demographic
          || Type == SlideType.Vote || Type == SlideType.Opinion;
      }
    }

    /// <summary>The video fills the slide.</summary>
    public bool isFullScreenVideo()
    {
      var video = Video;
      return video != null && video.Width >= Rect.Width && video.Height >= Rect.Height;
    }
    #endregion

    /// <summary>Lays the slide out anew with a layout of the editor.</summary>
    public void format(ISlideFormatter formatter)
    {
      foreach (var item in _items.ToList())
      {
        if (!(item is SoundItem) && !(item is SpeechItem))
        {
          removeItem(item);
        }
      }
      formatter.format(this);
    }

    #region drawing
    /// <summary>
    /// Draws the slide at its design size. Live (on the big screen) it leaves out what only the
    /// editor shows; answers for which <paramref name="showAnswer"/> is false are not drawn.
    /// </summary>
    internal void Draw(Graphics g, bool live, bool showCorrect, Func<int, bool> showAnswer)
    {
      if (BackgroundImage != null)
      {
        g.DrawImage(BackgroundImage, Rect);
      }
      else if (GradientFill != null)
      {
        GradientFill.Fill(g, Rect);
      }
      else
      {
        new GradientFill(Color.FromArgb(20, 40, 110), Color.FromArgb(5, 10, 40), GradientFill.GradientType.Vertical).Fill(g, Rect);
      }
      int answerIndex = 0, pictureIndex = 0;
      bool pictureAnswers = IsPictureQuestion;
      foreach (var item in _items)
      {
        if (live && (item is SoundItem || item is SpeechItem || item is VideoItem))
        {
          continue;
        }
        if ((item is Answer && !showAnswer(answerIndex++)) || (pictureAnswers && item is Picture && !showAnswer(pictureIndex++)))
        {
          continue;
        }
        item.Draw(g, showCorrect && !IsHiddenCorrectAnswer);
      }
    }
    #endregion

    #region blobs and clipboard
    public void UnloadBlobs()
    {
      foreach (var item in _items)
      {
        item.UnloadBlobs();
      }
    }

    internal void Visit(BlobValidator validator)
    {
      foreach (var item in _items)
      {
        item.Validate(validator);
      }
    }

    /// <summary>Joins a slide that came from the clipboard to the store it is pasted into.</summary>
    public void FixSlideStoreAfterPaste(SlideStore store)
    {
      _store = store;
      foreach (var item in _items)
      {
        item.Slide = this;
      }
    }

    /// <summary>Copies the media the pasted slide uses from the clipboard's storage into its store.</summary>
    public void loadBlobsFromStorage(CopyStorage copied)
    {
      foreach (var item in _items)
      {
        foreach (var property in new[] { "BlobId" })
        {
          var info = item.GetType().GetProperty(property);
          var id = info == null ? null : (string)info.GetValue(item, null);
          if (id != null && copied.Storage.Contains(id))
          {
            _store.Storage.Put(id, copied.Storage.Get(id));
          }
        }
      }
    }

    internal IEnumerable<string> BlobIds
    {
      get
      {
        foreach (var item in _items)
        {
          var info = item.GetType().GetProperty("BlobId");
          var id = info == null ? null : (string)info.GetValue(item, null);
          if (id != null)
          {
            yield return id;
          }
        }
      }
    }
    #endregion

    public virtual void Dispose()
    {
      foreach (var item in _items)
      {
        item.Dispose();
      }
    }
  }

  /// <summary>A slide of the quiz (the player and the editor work with questions).</summary>
  [Serializable]
  public class Question : Slide
  {
    public enum CountdownModeEnum
    {
      Automatic,
      Manual,
      BeforeAnswerTimeStartsOnClick,
      BeforeAnswerTimeStartsAsSeperateTimer
    }

    public enum ShowAnswersActionEnum
    {
      ShowImmediately,
      ShowWhenTimerStarts,
      ShowAnswersOneByOne,
      HideAndShowOneByOne,
      HideAndShowAtOnce,
      HideIncorrect,
      HideAnswersOneByOne
    }

    public static string ClipboardFormat
    {
      get { return "QXQUESTION"; }
    }

    public Question(SlideStore store, Rectangle sourceDeviceRect)
      : base(store, sourceDeviceRect)
    {
      Notes = string.Empty;
      Category = string.Empty;
      IsMultipleChoice = true;
    }

    public string Notes { get; set; }
    /// <summary>The name of the question's category (a master of the store).</summary>
    public string Category { get; set; }
    public CountdownModeEnum CountdownMode { get; set; }
    public ShowAnswersActionEnum ShowAnswersAction { get; set; }
    /// <summary>Seconds before answering opens, and between answers shown one by one.</summary>
    public uint DelayBeforeAnswer { get; set; }
    public uint DelayBetweenAnswers { get; set; }
    /// <summary>At most this many teams may answer; 0 for no limit.</summary>
    public int ResponseLimit { get; set; }
    /// <summary>Everyone answers (voting) rather than the first to buzz.</summary>
    public bool Voting { get; set; }
    /// <summary>The answer is judged from the answer boxes (automatic judging).</summary>
    public bool IsMultipleChoice { get; set; }
    /// <summary>Media start together with the delay before answering.</summary>
    public bool SyncMedia { get; set; }

    public bool IsAutoJudge
    {
      get { return IsMultipleChoice && !IsOpen; }
    }

    public bool HasDelayBeforeAnswer
    {
      get { return DelayBeforeAnswer > 0; }
    }

    [QxIgnore]
    public Category SelectedCategory
    {
      get { return SlideStore == null ? null : SlideStore.Masters.OfType<Category>().FirstOrDefault(c => c.Name == Category); }
      set { Category = value == null ? string.Empty : value.Name; }
    }
  }

  /// <summary>A category master: the look (background, items) questions of that category share.</summary>
  [Serializable]
  public class Category : Slide
  {
    public static string ClipboardFormat
    {
      get { return "QXCATEGORY"; }
    }

    public Category(SlideStore store, Rectangle sourceDeviceRect)
      : base(store, sourceDeviceRect)
    {
      Name = string.Empty;
    }

    public string Name { get; set; }
  }

  /// <summary>A layout of the editor: places the items of a new slide.</summary>
  public interface ISlideFormatter
  {
    string description();
    LayoutCategory getCategory();
    void format(Slide slide);
  }

  public enum LayoutCategory
  {
    CommonLayouts,
    TwoAnswerLayouts,
    ThreeAnswerLayouts,
    FourAnswerLayouts,
    SixAnswerLayouts
  }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;

namespace IQLib
{
  /// <summary>
  /// A quiz: its slides in order, the category masters, the metadata (author, version, protection),
  /// the media blobs and the thumbnails the editor cached. Loaded from and saved to a .qx file
  /// (see QxFile). The player plays the slides in SlideSequence, its list of live slide indexes.
  /// </summary>
  public class SlideStore : IDisposable
  {
    public static readonly Rectangle DefaultSourceDeviceRect = new Rectangle(0, 0, 1024, 768);

    private readonly List<Slide> _slides = new List<Slide>();
    private readonly List<Slide> _masters = new List<Slide>();
    private List<int> _sequence;

    public SlideStore()
    {
      SourceDeviceRect = DefaultSourceDeviceRect;
      MetaData = new StoreMetaData();
      Storage = new Storage();
      Thumbnails = new Dictionary<int, Image>();
    }

    /// <summary>
    /// Reads a quiz for playing: a protected quiz (one with a licence key) plays until its expiry
    /// date, whatever licence it was made with; after it, LoadNotAuthorizedException.
    /// </summary>
    public static SlideStore Load(string fileName)
    {
      var store = QxFile.Read(fileName);
      if (!string.IsNullOrEmpty(store.MetaData.LicenseKey) && store.MetaData.IsExpired)
      {
        store.Dispose();
        throw new LoadNotAuthorizedException(false);
      }
      return store;
    }

    /// <summary>
    /// Reads a quiz for editing. A protected quiz (one with a licence key) opens only under the
    /// licence it was made with; otherwise LoadNotAuthorizedException tells whether it may still be played.
    /// </summary>
    public static SlideStore Load(string fileName, string licenseId)
    {
      var store = QxFile.Read(fileName);
      var meta = store.MetaData;
      if (!string.IsNullOrEmpty(meta.LicenseKey) && meta.CreatorKey != licenseId)
      {
        store.Dispose();
        throw new LoadNotAuthorizedException(!meta.IsExpired);
      }
      return store;
    }

    public void Save(string fileName)
    {
      QxFile.Write(this, fileName);
      FileName = fileName;
    }

    /// <summary>The file the store was loaded from or last saved to.</summary>
    public string FileName { get; set; }
    public StoreMetaData MetaData { get; private set; }
    public Storage Storage { get; private set; }
    /// <summary>The design canvas of the slides.</summary>
    public Rectangle SourceDeviceRect { get; set; }
    /// <summary>The editor shows the category masters instead of the slides.</summary>
    public bool ShowMasters { get; set; }
    /// <summary>Thumbnails the editor cached, by slide number.</summary>
    public Dictionary<int, Image> Thumbnails { get; private set; }

    public List<Slide> Slides
    {
      get { return _slides; }
    }

    public List<Slide> Masters
    {
      get { return _masters; }
    }

    public Slide this[int index]
    {
      get { return _slides[index]; }
    }

    public int Count
    {
      get { return _slides.Count; }
    }

    #region live sequence
    /// <summary>The order the player shows the slides in: indexes into Slides.</summary>
    public List<int> SlideSequence
    {
      get
      {
        if (_sequence == null)
        {
          GenerateSlideSequence(false, 100);
        }
        return _sequence;
      }
      set { _sequence = value; }
    }

    /// <summary>
    /// Builds the sequence: every slide in order, or with <paramref name="randomize"/> the real
    /// questions shuffled among their places and only <paramref name="randomPercent"/> percent of
    /// them kept (at least one); the other slides stay where they are.
    /// </summary>
    public void GenerateSlideSequence(bool randomize, int randomPercent)
    {
      _sequence = Enumerable.Range(0, _slides.Count).ToList();
      if (!randomize)
      {
        return;
      }
      var random = new Random();
      var questions = _sequence.Where(i => _slides[i].IsRealQuestion).ToList();
      int keep = Math.Max(1, (int)Math.Round(questions.Count * Math.Max(0, Math.Min(100, randomPercent)) / 100.0));
      var chosen = new Queue<int>(questions.OrderBy(i => random.Next()).Take(keep));
      var sequence = new List<int>();
      foreach (var index in _sequence)
      {
        if (!_slides[index].IsRealQuestion)
        {
          sequence.Add(index);
        }
        else if (chosen.Count > 0)
        {
          sequence.Add(chosen.Dequeue());
        }
      }
      _sequence = sequence;
    }

    /// <summary>The slide at a place of the sequence, null outside it.</summary>
    public Slide getLiveSlide(int current)
    {
      var sequence = SlideSequence;
      return current >= 0 && current < sequence.Count && sequence[current] < _slides.Count ? _slides[sequence[current]] : null;
    }

    public int LiveCount
    {
      get { return SlideSequence.Count; }
    }

    /// <summary>The questions the player counts (question and audience-response slides) in the sequence.</summary>
    public int LiveQuestionCount
    {
      get { return QuestionCountFrom(0); }
    }

    /// <summary>Counted questions from place <paramref name="startWith"/> of the sequence to its end.</summary>
    public int QuestionCountFrom(int startWith)
    {
      int count = 0;
      for (int i = Math.Max(0, startWith); i < LiveCount; i++)
      {
        var type = getLiveSlide(i).Type;
        if (type == Slide.SlideType.Question || type == Slide.SlideType.AudienceResponse)
        {
          count++;
        }
      }
      return count;
    }
    #endregion

    #region drawing
    /// <summary>Draws a slide; <paramref name="answersToPaint"/> answers from the first (-1 for all).</summary>
    public void drawSlide(Graphics g, Question question, bool live, bool showCorrect, int answersToPaint)
    {
      question.Draw(g, live, showCorrect, i => answersToPaint < 0 || i < answersToPaint);
    }

    /// <summary>Draws a slide without the answers numbered (from 1) in <paramref name="hidden"/>.</summary>
    public void drawSlideExcluding(Graphics g, Question question, bool live, bool showCorrect, List<int> hidden)
    {
      question.Draw(g, live, showCorrect, i => !hidden.Contains(i + 1));
    }
    #endregion

    /// <summary>One row per slide: number, type, question, correct answer, notes (and the cached thumbnail).</summary>
    public DataTable AsDataTable(ref bool thumbnailsAvailable)
    {
      thumbnailsAvailable = Thumbnails.Count > 0;
      var table = new DataTable("Slides");
      table.Columns.Add("Number", typeof(int));
      table.Columns.Add("Type", typeof(string));
      table.Columns.Add("Question", typeof(string));
      table.Columns.Add("Correct", typeof(string));
      table.Columns.Add("Notes", typeof(string));
      if (thumbnailsAvailable)
      {
        table.Columns.Add("Thumbnail", typeof(Image));
      }
      for (int i = 0; i < _slides.Count; i++)
      {
        var slide = _slides[i];
        var question = slide as Question;
        var row = table.NewRow();
        row[0] = i + 1;
        row[1] = slide.Type.ToString();
        row[2] = slide.Question == null ? string.Empty : slide.Question.Text;
        row[3] = slide.CorrectAnswer;
        row[4] = question == null ? string.Empty : question.Notes;
        if (thumbnailsAvailable)
        {
          Image thumbnail;
          row[5] = Thumbnails.TryGetValue(i, out thumbnail) ? (object)thumbnail : DBNull.Value;
        }
        table.Rows.Add(row);
      }
      return table;
    }

    /// <summary>Lets the validator look at every item of the slides and masters.</summary>
    public void visit(BlobValidator validator)
    {
      foreach (var slide in _slides.Concat(_masters))
      {
        slide.Visit(validator);
      }
    }

    public void Dispose()
    {
      foreach (var slide in _slides.Concat(_masters))
      {
        slide.Dispose();
      }
    }
  }

  /// <summary>Who made and changed a quiz, with which version, and its protection.</summary>
  public class StoreMetaData
  {
    public StoreMetaData()
    {
      ProductVersion = new Version(4, 0);
      CreatorName = CreatorPhone = CreatorSite = CreatorEmail = string.Empty;
      ModifierName = ModifierPhone = ModifierSite = ModifierEmail = string.Empty;
      LicenseKey = CreatorKey = LicenseType = string.Empty;
    }

    public string CreatorName { get; set; }
    public string CreatorPhone { get; set; }
    public string CreatorSite { get; set; }
    public string CreatorEmail { get; set; }
    public string ModifierName { get; set; }
    public string ModifierPhone { get; set; }
    public string ModifierSite { get; set; }
    public string ModifierEmail { get; set; }
    /// <summary>The version of the editor that saved the quiz; 3 and older play videos the QX3 way.</summary>
    public Version ProductVersion { get; set; }
    public bool CompatibleVideoRendering { get; set; }
    /// <summary>Set when the quiz is protected: only the creator's licence (CreatorKey) may edit it.</summary>
    public string LicenseKey { get; set; }
    public string CreatorKey { get; set; }
    /// <summary>The last day a protected quiz may be played; DateTime.MinValue for none.</summary>
    public DateTime ExpirationDate { get; set; }
    public string LicenseType { get; set; }

    public bool IsExpired
    {
      get { return ExpirationDate != DateTime.MinValue && ExpirationDate.Date < DateTime.Today; }
    }
  }

  /// <summary>
  /// Thrown when a protected quiz is opened for editing under another licence, or for playing
  /// past its expiry date.
  /// </summary>
  public class LoadNotAuthorizedException : Exception
  {
    public LoadNotAuthorizedException(bool canPlay)
      : base("This quiz is protected and cannot be edited with this licence.")
    {
      CanPlay = canPlay;
    }

    /// <summary>The quiz may still be played (it has not expired).</summary>
    public bool CanPlay { get; private set; }
  }
}

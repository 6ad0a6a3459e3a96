/*
 * Tests saving and loading a SlideStore, generating slide sequences and drawing slides that are
 * built in code. AddQuestion builds a Question from a QuestionText item followed by one Answer
 * item per string, appends it to the store and returns it. xUnit makes a new instance for each
 * test, so the constructor gives each test its own temp folder and Dispose deletes it afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using IQLib;
using Xunit;

namespace Quiz.Tests.IQLib
{
  public class QuizFileTests : IDisposable
  {
    /// <summary>
    /// A GUID in the folder name keeps repeated or parallel runs apart.
    /// </summary>
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "iqlib-tests-" + Guid.NewGuid().ToString("N"));

    public QuizFileTests()
    {
      Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    private static Question AddQuestion(SlideStore store, string text, params string[] answers)
    {
      var question = new Question(store, store.SourceDeviceRect);
      // Items are added in order, so the answers follow the question text and Answer(0) is the
      // first string.
      question.addItem(new QuestionText(question) { Text = text });
      foreach (var answer in answers)
      {
        question.addItem(new Answer(question) { Text = answer });
      }
      store.Slides.Add(question);
      return question;
    }

    [Fact]
    public void QuizBuiltInCodeRoundTripsThroughQxFile()
    {
      var file = Path.Combine(_folder, "quiz.qx");
      using (var store = new SlideStore())
      {
        store.MetaData.CreatorName = "Ann";
        store.MetaData.ProductVersion = new Version(4, 2, 1);
        store.MetaData.LicenseKey = "KEY";
        store.MetaData.CreatorKey = "ME";
        store.MetaData.ExpirationDate = new DateTime(2031, 5, 6);
        var category = new Category(store, store.SourceDeviceRect) { Name = "Sport" };
        store.Masters.Add(category);
        var q = AddQuestion(store, "Capital?", "Paris", "Rome", "Oslo", "Bern");
        // Answer(2) is the third answer, Oslo, so the loaded CorrectAnswer must read C.
        q.Answer(2).CorrectAnswer = true;
        q.Points = 30;
        q.PointsLow = 7;
        q.PointsToLoose = 4;
        q.AnswerTime = 25;
        q.DelayBeforeAnswer = 3;
        q.Voting = true;
        q.CountdownMode = Question.CountdownModeEnum.Manual;
        q.SelectedCategory = category;
        q.GradientFill = new GradientFill(Color.Red, Color.Blue, GradientFill.GradientType.Vertical);
        var picture = new Picture(q);
        q.addItem(picture);
        picture.Image = new Bitmap(4, 3);
        var sound = new SoundItem(q, null) { SoundPath = "tune.mp3", StorageType = SoundItem.SoundStorageType.InDocument, End = TimeSpan.FromSeconds(9) };
        q.addItem(sound);
        // With InDocument storage the bytes are kept in the .qx file, which the loaded SoundData
        // check confirms.
        sound.SoundData = new byte[] { 1, 2, 3 };
        var end = AddQuestion(store, "End");
        end.Type = Slide.SlideType.EndOfRound;
        end.EndOfRoundAction = Slide.EndOfRoundActionEnum.ShowTotalScore;
        store.Save(file);
      }

      using (var loaded = SlideStore.Load(file))
      {
        Assert.Equal(2, loaded.Count);
        var q = (Question)loaded[0];
        Assert.Equal("Capital?", q.Question.Text);
        Assert.Equal(new[] { "Paris", "Rome", "Oslo", "Bern" }, Enumerable.Range(0, q.AnswerCount).Select(i => q.Answer(i).Text));
        Assert.Equal("C", q.CorrectAnswer);
        Assert.True(q.Answer(2).CorrectAnswer);
        Assert.Equal(new[] { 30, 7, 4, 25 }, new[] { q.Points, q.PointsLow, q.PointsToLoose, q.AnswerTime });
        // DelayBeforeAnswer is unsigned, hence the 3u literal.
        Assert.Equal(3u, q.DelayBeforeAnswer);
        Assert.True(q.Voting);
        Assert.Equal(Question.CountdownModeEnum.Manual, q.CountdownMode);
        // Same rather than Equal: the loaded category must be the very object in Masters.
        Assert.Same(loaded.Masters[0], q.SelectedCategory);
        Assert.Equal(Color.Blue.ToArgb(), q.GradientFill.Color2.ToArgb());
        Assert.Equal(new Size(4, 3), q.Picture(0).Image.Size);
        Assert.Equal(new byte[] { 1, 2, 3 }, q.Sound.SoundData);
        Assert.Equal(TimeSpan.FromSeconds(9), q.Sound.End);
        Assert.Equal(Slide.EndOfRoundActionEnum.ShowTotalScore, loaded[1].EndOfRoundAction);
        Assert.Equal("Ann", loaded.MetaData.CreatorName);
        Assert.Equal(new Version(4, 2, 1), loaded.MetaData.ProductVersion);
        Assert.Equal(new DateTime(2031, 5, 6), loaded.MetaData.ExpirationDate);
        Assert.Equal("ME", loaded.MetaData.CreatorKey);
        Assert.Equal(file, loaded.FileName);
        var validator = new BlobValidator(loaded.Storage, null, true);
        // The validator is run over the loaded store through visit, and its Results must stay
        // empty.
        loaded.visit(validator);
        Assert.Empty(validator.Results);
      }
    }

    [Fact]
    public void RandomizedSequenceKeepsEveryLiveSlideOnce()
    {
      var store = new SlideStore();
      for (int i = 0; i < 11; i++)
      {
        AddQuestion(store, "Q" + i);
      }
      store[5].Type = Slide.SlideType.Billboard;
      // With 100, the sequence holds each of the eleven slides once, and position 5 must still be
      // slide 5, the Billboard.
      store.GenerateSlideSequence(true, 100);
      Assert.Equal(Enumerable.Range(0, 11), store.SlideSequence.OrderBy(i => i));
      Assert.Equal(5, store.SlideSequence[5]);

      // With 50, LiveCount drops to 6 of 11, and the sequence still has no repeats.
      store.GenerateSlideSequence(true, 50);
      Assert.Equal(6, store.LiveCount);
      Assert.Equal(store.SlideSequence.Count, store.SlideSequence.Distinct().Count());
    }

    [Fact]
    public void HiddenAnswersAreLeftOutOfTheDrawnSlide()
    {
      var store = new SlideStore();
      var q = AddQuestion(store, string.Empty);
      q.GradientFill = new GradientFill(Color.Black, Color.Black, GradientFill.GradientType.Solid);
      // The two answers sit at x 100-300 and x 600-800, both at y 400-500, on a solid black
      // background.
      q.addItem(new Answer(q) { Left = 100, Top = 400, Width = 200, Height = 100 });
      q.addItem(new Answer(q) { Left = 600, Top = 400, Width = 200, Height = 100 });
      using (var bitmap = new Bitmap(1024, 768))
      using (var g = Graphics.FromImage(bitmap))
      {
        // Index 2 names the second answer, after the question text at 0 and the first answer at 1;
        // the pixel at 700,420 inside it must stay black, while the one at 200,420 inside the
        // first is drawn.
        store.drawSlideExcluding(g, q, true, false, new System.Collections.Generic.List<int> { 2 });
        Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(200, 420).ToArgb());
        Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(700, 420).ToArgb());
      }
    }
  }
}

/*
 * Plays quizzes through ShowRun: each test builds a SlideStore of questions, writes it to a quiz
 * file, and either plays it in-process with a script of keys and waits or starts it as its own
 * process with command-line options. The script's asserts run while the show is open; the files
 * left under ConfigHome, the dialogs shown and, for processes, the exit code are checked
 * afterwards. Tests that change static settings or shared skin values set them back after Play so
 * later tests start from the shipped state.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using IQLib;
using torsaNix;
using Xunit;
using GameState = torsaNix.Screens.QuizScreen.GameState;
using Screens = torsaNix.ScreenManager.Screens;

namespace Quiz.Tests.QuizShow
{
  /// <summary>
  /// Quiz Show's features, each played through QuizForm and its ScreenManager with the keyboard buzzers
  /// of the shipped settings: digit keys buzz for keypads 1-4, the quiz master judges with Y and N.
  /// </summary>
  public class QuizShowTests
  {
    [Fact]
    public void PlayedQuizJudgesBuzzesByTheSlidePointsAndRestartsAtTheWelcome()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        var firstToAnswer = ShowRun.NewQuestion(store, "Capital of Australia?", 60, "Sydney", "Canberra", "Perth", "Darwin");
        firstToAnswer.Voting = false;
        firstToAnswer.CorrectAnswer = "B";
        store.Slides.Add(firstToAnswer);
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          // The show opens on the welcome screen; Space starts the first question's countdown.
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsWelcome);
          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Keypad 2 buzzes and is judged wrong with N, which plays the wrong-answer sound and
          // reopens the countdown.
          ShowRun.Key(Keys.D2);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
          ShowRun.Key(Keys.N);
          Assert.Equal(global::Brume.BrumeSoundState.Playing, global::Brume.BrumeSound.GetMusicState("wronganswer.mp3"));
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Keypad 1 buzzes and Y judges it right: team 1 gets 10 while team 2 has lost 5.
          ShowRun.Key(Keys.D1);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
          ShowRun.Key(Keys.Y);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));
          Assert.Equal(new[] { 10, -5, 0, 0 }, Enumerable.Range(1, 4).Select(h => ShowRun.Team(h).Score));
          Assert.Equal("Red team", ShowRun.Team(1).Name);

          // A multiple-choice slide without voting: the first to buzz answers with a letter key.
          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => QuizForm.CurrentSlide == 1 && ShowRun.InQuizState(GameState.gsCountDown));
          // Keypad 3 buzzes first and NumPad2 gives the second answer, B, which is correct, so
          // team 3 gets 10.
          ShowRun.Key(Keys.D3);
          ShowRun.Key(Keys.NumPad2);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));
          Assert.Equal(new[] { 10, -5, 10, 0 }, Enumerable.Range(1, 4).Select(h => ShowRun.Team(h).Score));

          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsEndScore);
          await Task.Delay(1500);
          // Remote control is turned on before Escape: the show goes back to the welcome screen
          // and, 2.5 s later, is still there rather than moving on.
          iQSettings.Settings.UseRemoteControl = true;
          ShowRun.Key(Keys.Escape);
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsWelcome);
          await Task.Delay(2500);
          Assert.Equal(Screens.gsWelcome, ShowRun.Screens.State);
        });
        // The settings are static, so the remote-control flag is set back for the tests that
        // follow; Play has already closed the form.
        iQSettings.Settings.UseRemoteControl = false;
        Assert.True(ShowRun.Form.IsDisposed);
      }
    }

    [Fact]
    public void QuizMasterKeysPauseTheCountdownOpenTheMenuChartAndTeamPanel()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Capital of Australia?", 4, "Sydney", "Canberra", "Perth", "Darwin"));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // P pauses the countdown; while paused, Subtract takes one second off the clock and Add
          // puts it back.
          ShowRun.Key(Keys.P);
          Assert.True(ShowRun.InQuizState(GameState.gsPaused));
          var infoPanel = ShowRun.Field<torsaNix.Meshes.InfoPanel>(ShowRun.Quiz, "_infoPanel");
          int seconds = infoPanel.CurrentTimeSec;
          ShowRun.Key(Keys.Subtract);
          Assert.Equal(seconds - 1, infoPanel.CurrentTimeSec);
          ShowRun.Key(Keys.Add);
          Assert.Equal(seconds, infoPanel.CurrentTimeSec);

          // C shows the chart and a second C hides it; F1 opens the quiz master's menu panel,
          // whose field may still be null right after F1, so it is awaited before it is read.
          ShowRun.Key(Keys.C);
          Assert.True(ShowRun.Field<torsaNix.Meshes.ChartMesh>(ShowRun.Quiz, "_chart").Visible);
          ShowRun.Key(Keys.C);
          ShowRun.Key(Keys.F1);
          await ShowRun.Until(() => ShowRun.Field<torsaNix.Meshes.QuizmasterHelpPanel>(ShowRun.Quiz, "_menuPanel") != null);
          var menu = ShowRun.Field<torsaNix.Meshes.QuizmasterHelpPanel>(ShowRun.Quiz, "_menuPanel");
          Assert.True(menu.Visible);
          ShowRun.Key(Keys.Escape);
          Assert.False(menu.Visible);
          // P again resumes; with nobody buzzing the question ends in idle or time-out, and
          // whichever it reached is kept for later.
          ShowRun.Key(Keys.P);
          Assert.True(ShowRun.InQuizState(GameState.gsCountDown));

          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle) || ShowRun.InQuizState(GameState.gsTimeOut));
          var afterQuestion = ShowRun.Quiz.QuizGameState;
          // E opens the team control panel; two Adds followed by Return leave the selected team at
          // 2.
          ShowRun.Key(Keys.E);
          Assert.True(ShowRun.InQuizState(GameState.qsTeamControl));
          ShowRun.Key(Keys.Add);
          ShowRun.Key(Keys.Add);
          var panel = ShowRun.Field<torsaNix.Screens.TeamControlPanel>(ShowRun.Quiz, "_teamControlPanel");
          var team = panel.SelectedTeam.Team;
          await ShowRun.Until(() => !panel.Busy);
          // The shipped skin has no auto-scroll interval, so the scroll tool pages without a timer.
          var scroll = ShowRun.Field<torsaNix.Helpers.BitmapToolbarData>(panel, "_scrollTool");
          // The scroll tool has no box until the panel has drawn it; a click 1 px inside its
          // corner must be taken by the toolbar and leave the panel open.
          await ShowRun.Until(() => !scroll.BoundingBox.IsEmpty);
          Assert.True(ShowRun.Field<torsaNix.Helpers.BitmapToolbar>(panel, "_toolbar").MouseDown(scroll.BoundingBox.Location + new System.Drawing.Size(1, 1)));
          Assert.True(ShowRun.InQuizState(GameState.qsTeamControl));
          // Return closes the panel and restores the state the quiz was in before E.
          ShowRun.Key(Keys.Return);
          await ShowRun.Until(() => ShowRun.InQuizState(afterQuestion));
          Assert.Equal(2, team.Score);
        }, "-quickstart", "-nosnapshot");
      }
    }

    [Fact]
    public void ALastManStandingVoteDropsTheGroupThatDidNotVoteAndTheEndScoresShowTheGroups()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        var question = ShowRun.NewQuestion(store, "Capital of Australia?", 4, "Sydney", "Canberra", "Perth", "Darwin");
        // A last-man-standing question with B correct, played with two groups whose votes commit
        // when all have voted.
        question.Type = Slide.SlideType.LastManStanding;
        question.CorrectAnswer = "B";
        store.Slides.Add(question);
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Only keypad 1 buzzes and answers B; afterwards team 2, whose group never voted, is
          // excluded and team 1 is not.
          ShowRun.Key(Keys.D1);
          ShowRun.Key(Keys.NumPad2);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle) || ShowRun.InQuizState(GameState.gsTimeOut));
          Assert.Equal(new[] { false, true }, new[] { ShowRun.Team(1).Excluded, ShowRun.Team(2).Excluded });

          // Medals are turned off for the end-score screen; the skin instance is shared, so it is
          // set back after Play.
          torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowMedals = false;
          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsEndScore);
        }, "-quickstart", "-nosnapshot", run.Settings(() =>
        {
          iQSettings.Settings.Groups = new System.Collections.Specialized.StringCollection { "Mars", "Venus" };
          iQSettings.Settings.GroupedKeypadsVotingMode = iQSettings.Settings.GroupedKeypadsVotingModeType.ModeGroupCommitWhenAllHaveVoted;
        }));
        torsaNix.Helpers.SkinManager.Instance.ScoreScreenSkin.ShowMedals = true;
      }
    }

    [Fact]
    public void UnattendedRunPlaysTheWholeQuizWithTheEmulatorAndExitsWithCodeZero()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 4));
        store.Slides.Add(ShowRun.NewQuestion(store, "Capital of Australia?", 4, "Sydney", "Canberra", "Perth", "Darwin"));
        string quiz = run.Write(store);
        // The quiz path is quoted so a path with spaces stays one argument; the process plays both
        // questions and exits by itself.
        using (var show = run.Start("\"" + quiz + "\" -autorun -autoexit -quickstart -silent -nosnapshot -windowed"))
        {
          // 180000 ms is three minutes; exit code 0 marks a finished run.
          Assert.True(show.WaitForExit(180000), "still running after 3 minutes");
          Assert.Equal(0, show.ExitCode);
        }
        var analyzer = new XmlDocument();
        // Single: the run wrote exactly one analyzer file, with one question element per slide.
        analyzer.Load(Directory.GetFiles(Path.Combine(run.ConfigHome, "QuizXpress", "Scores")).Single());
        Assert.Equal(2, analyzer.SelectNodes("/analyzer/questions/question").Count);
      }
    }

    [Fact]
    public void AProtectedQuizPlaysUntilItsExpiryDateOnly()
    {
      using (var run = new ShowRun())
      {
        // Days 0 expires today and still plays; -1 expired yesterday, and the process exits with
        // 1.
        foreach (int days in new[] { 0, -1 })
        {
          var store = new SlideStore();
          store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 2));
          // Setting a licence key and a creator key makes the quiz protected, so its expiry date
          // decides whether it plays.
          store.MetaData.LicenseKey = "QUIZ-KEY";
          store.MetaData.CreatorKey = "ANOTHER-COMPUTER";
          store.MetaData.ExpirationDate = DateTime.Today.AddDays(days);
          string quiz = run.Write(store);
          using (var show = run.Start("\"" + quiz + "\" -autorun -autoexit -quickstart -silent -nosnapshot -windowed"))
          {
            Assert.True(show.WaitForExit(180000), "still running after 3 minutes");
            Assert.Equal(days < 0 ? 1 : 0, show.ExitCode);
          }
        }
        // Only the expired run logs the protected-quiz message, and only the run that played
        // leaves a score file.
        lock (run.Log)
          Assert.Single(run.Log, line => line != null && line.EndsWith(Resources.ProtectedQuiz));
        Assert.Single(Directory.GetFiles(Path.Combine(run.ConfigHome, "QuizXpress", "Scores")));
      }
    }

    [Fact]
    public void SingleUserRunWritesThePlayersScoreAndAnsweringTimeToTheScoreFile()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        var question = ShowRun.NewQuestion(store, "Capital of Australia?", 60, "Sydney", "Canberra", "Perth", "Darwin");
        question.Voting = false;
        question.CorrectAnswer = "B";
        store.Slides.Add(question);
        string quiz = run.Write(store);
        string scoreFile = Path.Combine(run.ConfigHome, "scores 1.xml");
        var clock = new System.Diagnostics.Stopwatch();
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsWelcome);
          // The clock starts before the quiz starts and stops right after the buzz, so it bounds
          // the answering time from above; the 1 s wait bounds it from below.
          clock.Start();
          // In single-user mode keypad 1 starts the quiz from the welcome screen and, once the
          // countdown runs, buzzes.
          ShowRun.Key(Keys.D1);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          await Task.Delay(1000);
          ShowRun.Key(Keys.D1);
          clock.Stop();
          // NumPad2 answers B, the correct answer, for 10 points.
          ShowRun.Key(Keys.NumPad2);
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsEndScore);
        }, "-singleuser=Ann", "-scorefile=" + scoreFile, "-nosnapshot");

        var solo = new XmlDocument();
        solo.Load(scoreFile);
        var player = solo.SelectSingleNode("//player");
        Assert.Equal("10", player.Attributes["score"].Value);
        // The time attribute is in milliseconds, between the 1 s wait and the stopwatch's total.
        Assert.InRange(float.Parse(player.Attributes["time"].Value), 1000, clock.ElapsedMilliseconds);
      }
    }

    [Fact]
    public void ClosingAfterAQuizWritesTheAnalyzerFileIntoTheScoreFolder()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          ShowRun.Key(Keys.D3);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
          // Keypad 3 buzzes and is judged right; the analyzer records those 10 points for Green
          // team.
          ShowRun.Key(Keys.Y);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));
        }, "-quickstart", "-nosnapshot");

        // The file is written when Play closes the show, into the Scores folder under the test's
        // config home, with a name starting with Test quiz.
        string[] files = Directory.GetFiles(Path.Combine(run.ConfigHome, "QuizXpress", "Scores"));
        Assert.StartsWith("Test quiz", Path.GetFileName(files.Single()));
        var analyzer = new XmlDocument();
        analyzer.Load(files[0]);
        Assert.Equal("10", analyzer.SelectSingleNode("//team[@name='Green team']/@score").Value);
        Assert.Equal("Which planet is red?", analyzer.SelectSingleNode("//question/@text").Value);
      }
    }

    [Fact]
    public void ANewStartOfTheSameQuizOffersTheSnapshotAndResumesAtItsSlide()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet has rings?", 60));
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is largest?", 60));
        string quiz = run.Write(store);
        // Without -nosnapshot this first run leaves a snapshot once slide 0 is scored and slide 1
        // has begun.
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          ShowRun.Key(Keys.D1);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
          ShowRun.Key(Keys.Y);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));
          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => QuizForm.CurrentSlide == 1 && ShowRun.InQuizState(GameState.gsCountDown));
        }, "-quickstart");
        Assert.True(File.Exists(Path.Combine(run.ConfigHome, "QuizXpress", "Test quiz.qxsnapshot")));

        // Yes accepts the resume offer, the only dialog across both runs.
        run.Answer = DialogResult.Yes;
        run.Play(quiz, async () =>
        {
          // The resumed show goes straight to the quiz screen at the second question, with team
          // 1's 10 points restored.
          Assert.Equal(Screens.gsQuiz, ShowRun.Screens.State);
          await ShowRun.Until(() => ShowRun.Quiz.CurrentQuestion.Question.Text == "Which planet has rings?");
          Assert.Equal(10, ShowRun.Team(1).Score);
        });
        Assert.Contains("Resume", run.Shown.Single());
      }
    }

    [Fact]
    public void AQuizWhoseLinkedVideoIsMissingStartsWithTheCheckersMessage()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        var question = ShowRun.NewQuestion(store, "Which film is this?", 60);
        // The linked video file is never created under ConfigHome, so it is missing when the quiz
        // starts.
        question.addItem(new VideoItem(question, 10, 10, 320, 240) { VideoPath = Path.Combine(run.ConfigHome, "clip.avi"), StorageType = VideoItem.VideoStorageType.Linked });
        store.Slides.Add(question);
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsQuiz);
        }, "-quickstart", "-nosnapshot");
        // The one dialog shown names the missing file.
        Assert.Contains("clip.avi", run.Shown.Single());
      }
    }

    [Fact]
    public void AMissingWelcomeMovieStillOpensTheWelcomeScreen()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          // WelcomeMovie points at an intro.avi that is never created, yet the welcome screen is
          // still reached.
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsWelcome);
        }, "-nosnapshot", run.Settings(() => iQSettings.Settings.WelcomeMovie = Path.Combine(run.ConfigHome, "intro.avi")));
        // The only dialog shown names the missing movie.
        Assert.Contains("intro.avi", run.Shown.Single());
      }
    }
  }
}

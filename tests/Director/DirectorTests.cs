using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Brume;
using BuzzerHAL;
using BuzzerHAL.Hardware;
using IQLib;
using Quiz.Tests.QuizShow;
using torsaNix.Dialogs;
using torsaNix.Helpers;
using Xunit;
using GameState = torsaNix.Screens.QuizScreen.GameState;
using Screens = torsaNix.ScreenManager.Screens;

namespace Quiz.Tests.Director
{
  /// <summary>
  /// The operator's side of Quiz Show: the director window's buttons, the sign-on screens and the
  /// plug-ins, each run through QuizForm as Program.Main starts it (the ShowRun harness).
  /// </summary>
  public class DirectorTests
  {
    /// <summary>
    /// This is read again on each use, so it follows the form of the run in progress; it only works
    /// while a Play script runs and ShowRun.Form exists.
    /// </summary>
    private static DirectorForm Director { get { return (DirectorForm)ShowRun.Form.DirectorForm; } }

    /// <summary>The shipped settings with the director shown and the changes made, as a -settingsfile option.</summary>
    private static string Settings(ShowRun run, Action change)
    {
      // ShowDirector is set before change runs, so a test's own change comes last and could
      // overwrite it; the result is handed to Play as one of its options.
      return run.Settings(() =>
      {
        iQSettings.Settings.ShowDirector = true;
        change();
      });
    }

    /// <summary>Clicks a director button that is shown.</summary>
    private static void Click(string button)
    {
      var item = ShowRun.Field<ToolStripItem>(Director, button);
      // A disabled or hidden button is rejected here, so the test fails with the button's name
      // instead of timing out in a later wait.
      Assert.True(item.Enabled && item.Available, button + " is not offered");
      item.PerformClick();
    }

    private static void Select(DataGridView grid, Func<DataGridViewRow, bool> row)
    {
      // Clearing first leaves the chosen row as the only selected one; First throws if no row
      // matches.
      grid.ClearSelection();
      grid.Rows.Cast<DataGridViewRow>().First(row).Selected = true;
    }

    /// <summary>Answers the next dialog whose type has the name, from the dialog's own loop.</summary>
    private static void Answer(string type, Action<Form> answer)
    {
      // The dialog is modal, so the click that opens it blocks the script until it closes; the
      // timer must be armed before that click, and a Windows Forms timer ticks inside the dialog's
      // own loop. It polls every 50 ms for a visible form whose type has the given name.
      var timer = new Timer { Interval = 50 };
      timer.Tick += delegate
      {
        var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == type);
        if (form == null)
          return;
        // The timer is disposed before the answer runs, so no later tick can answer the same
        // dialog twice.
        timer.Dispose();
        answer(form);
      };
      timer.Start();
    }

    /// <summary>The first keypad buzzes and is judged Wrong, then the second buzzes and is judged Right.</summary>
    private static async System.Threading.Tasks.Task WrongThenRight(Keys wrong, Keys right)
    {
      // The state returns to gsCountDown after Wrong, which lets another keypad buzz. With the
      // scores asserted by the callers, a Wrong costs 5 and a Right gains 10.
      ShowRun.Key(wrong);
      await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
      Click("toolStripButtonWrong");
      await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
      ShowRun.Key(right);
      await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
      Click("toolStripButtonRight");
      await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));
    }

    [Fact]
    public void DirectorButtonsJudgeBuzzesGoToASlideAndEndTheQuiz()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet has rings?", 60));
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is largest?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          // With -quickstart the first question is counting down without the welcome and sign-on
          // screens.
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          await WrongThenRight(Keys.D1, Keys.D2);
          // Team 1 was judged Wrong (0 − 5 = −5) and team 2 Right (0 + 10 = 10).
          Assert.Equal(new[] { -5, 10 }, new[] { ShowRun.Team(1).Score, ShowRun.Team(2).Score });

          Click("toolStripButtonNext");
          // CurrentSlide is zero-based, so 1 is the second question.
          await ShowRun.Until(() => torsaNix.QuizForm.CurrentSlide == 1 && ShowRun.InQuizState(GameState.gsCountDown));
          Click("toolStripButtonPauseCountdown");
          // Pausing takes effect within the click, so the state is asserted without waiting.
          Assert.True(ShowRun.InQuizState(GameState.gsPaused));
          // Row index 2 is the third question, chosen while the countdown is paused.
          Select(ShowRun.Field<DataGridView>(Director, "dataGridViewQuestions"), r => r.Index == 2);
          Click("toolStripButtonGoto");
          await ShowRun.Until(() => ShowRun.Quiz.CurrentQuestion.Question.Text == "Which planet is largest?");
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          await WrongThenRight(Keys.D2, Keys.D3);
          // Team 2 loses 5 (10 − 5 = 5), team 3 gains 10, and team 1 keeps its −5 from the first
          // round.
          Assert.Equal(new[] { -5, 5, 10 }, new[] { ShowRun.Team(1).Score, ShowRun.Team(2).Score, ShowRun.Team(3).Score });
          Click("toolStripButtonEndQuiz");
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsEndScore);
        }, "-quickstart", "-nosnapshot", Settings(run, () => { }));
      }
    }

    [Fact]
    public void EndQuizWithRandomQuestionsReachesTheEndScores()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        foreach (var planet in new[] { "Mercury", "Venus", "Mars", "Jupiter", "Saturn" })
          store.Slides.Add(ShowRun.NewQuestion(store, "Where is " + planet + "?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Five questions at 60 % randomization leave 5 × 0.6 = 3 live questions.
          Assert.Equal(3, torsaNix.QuizForm.SlideStore.LiveCount);
          // The quiz is ended from the paused countdown, not after the question is judged.
          Click("toolStripButtonPauseCountdown");
          Click("toolStripButtonEndQuiz");
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsEndScore);
        }, "-quickstart", "-nosnapshot", Settings(run, () =>
        {
          iQSettings.Settings.RandomizeQuestions = true;
          iQSettings.Settings.RandomizationPercentage = 60;
        }));
      }
    }

    [Fact]
    public void ATeamEditedInTheDirectorKeepsItsNewNameAndKeypadInTheScores()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Keypad 1 buzzes and is judged Right, so one team holds 10 points before the edit.
          ShowRun.Key(Keys.D1);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsWaitForAnswer));
          Click("toolStripButtonRight");
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsIdle));

          ShowRun.Field<TabControl>(Director, "tabControl1").SelectedIndex = 1;
          var teams = ShowRun.Field<DataGridView>(Director, "dataGridViewTeams");
          // The teams grid sits on the second tab and is picked by its Name cell.
          Select(teams, r => (string)r.Cells["Name"].Value == "Red team");
          // The edit dialog is modal, so its answer is armed before the Edit click: a new name and
          // keypad 7, then OK.
          Answer("EditTeamForm", form =>
          {
            ShowRun.Field<TextBox>(form, "_name").Text = "Mars team";
            ShowRun.Field<NumericUpDown>(form, "_keypad").Value = 7;
            form.DialogResult = DialogResult.OK;
          });
          Click("toolStripButtonEditTeam");
          // The grid shows the edit as soon as the click returns.
          Assert.Contains(teams.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells["Name"].Value == "Mars team" && (int)r.Cells["Keypad"].Value == 7);
        }, "-quickstart", "-nosnapshot", Settings(run, () => { }));

        // Play has returned and the show is closed, so the scores file is written; Single requires
        // exactly one file in the Scores folder.
        var analyzer = new XmlDocument();
        analyzer.Load(Directory.GetFiles(Path.Combine(run.ConfigHome, "QuizXpress", "Scores")).Single());
        var team = analyzer.SelectSingleNode("//team[@name='Mars team']");
        // Both the new keypad and the 10 points from the earlier Right are kept under the new
        // name.
        Assert.Equal("7", team.Attributes["buzzer-id"].Value);
        Assert.Equal("10", team.Attributes["score"].Value);
      }
    }
    /// <summary>
    /// Keypads of the hardware stand-in need sign-on: numbered keypads get the grid (up to 100) or
    /// the counter, the Sony buzzers the carousel of named teams, whose front team a red press claims,
    /// also when it comes while the carousel turns.
    /// </summary>
    [Theory]
    [InlineData(Device.RTPG12, "1-4", "BuzzerSignOnScreen", 3)]
    [InlineData(Device.RF217, "1-120", "BuzzerSignOnCounterScreen", 105)]
    [InlineData(Device.UDP_USB, "1-4", "BuzzerAssignmentScreen", 3)]
    public void EachSignOnScreenRegistersThePressedKeypadsAndStartsTheQuiz(Device device, string keypads, string screen, int second)
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          // Without -quickstart the show opens on the welcome screen, and Space moves it on to
          // sign-on.
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsWelcome);
          ShowRun.Key(Keys.Space);
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.qsBuzzer);
          Assert.Equal(screen, ShowRun.Screens.CurrentScreen.GetType().Name);
          var hardware = (HardwareDevice)ShowRun.Form.IBuzzerHAL;
          // Only the UDP_USB case shows the carousel screen.
          if (ShowRun.Screens.CurrentScreen is torsaNix.Screens.BuzzerAssignmentScreen carouselScreen)
          {
            // a single press while the carousel turns by itself is kept until the turn ends
            var carousel = ShowRun.Field<torsaNix.Meshes.Carousel>(carouselScreen, "_carousel");
            // AutoAdvanceCarrousel, set below, makes the carousel turn by itself; the press is
            // sent while it turns.
            await ShowRun.Until(() => carousel.Rotating);
            hardware.Press(2, new ButtonStates { Red = true });
            await ShowRun.Until(() => TeamTracker.Instance.GetAllTeams().Any(t => t.Handset == 2 && !t.Excluded), 10);
          }
          // The second keypad is 3, or 105 for the RF217 row, which is above the grid's 100 and
          // needs the counter screen.
          foreach (int keypad in new[] { 2, second })
          {
            // the carousel takes the next press once its panel has turned away
            await ShowRun.Until(() =>
            {
              // The press is repeated on each poll until the keypad is registered, because the
              // carousel takes no press while its panel turns. In the carousel case keypad 2 is
              // already registered, so its first poll returns true.
              hardware.Press(keypad, new ButtonStates { Red = true });
              return TeamTracker.Instance.GetAllTeams().Any(t => t.Handset == keypad && !t.Excluded);
            });
          }
          ShowRun.Key(Keys.Space);
          // Either state counts as the quiz having started after sign-on.
          await ShowRun.Until(() => ShowRun.Screens.State == Screens.gsQuiz || ShowRun.Screens.State == Screens.gsCountDown);
          // Only keypads 2 and second remain unexcluded, sorted so the order of sign-on does not
          // matter.
          Assert.Equal(new[] { 2, second }, TeamTracker.Instance.GetAllTeams().Where(t => !t.Excluded).Select(t => t.Handset).OrderBy(h => h));
        }, "-nosnapshot", Settings(run, () =>
        {
          iQSettings.Settings.BuzzerSystem = device;
          iQSettings.Settings.KeypadString = keypads;
          iQSettings.Settings.AutoAdvanceCarrousel = true;
        }));
      }
    }

    [Fact]
    public void AMediaFileOfTheMediaFolderPlaysAndStopsFromTheMediaTab()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 60));
        string quiz = run.Write(store);
        // The media tab lists this folder under the run's configuration home.
        string media = Path.Combine(run.ConfigHome, "QuizXpress", "Media");
        Directory.CreateDirectory(media);
        // Shipped files are copied under new names, so the names in the grid show the files come
        // from the Media folder.
        File.Copy(Path.Combine(ShowRun.AppPath, "Data", "IQ", "default", "select.wav"), Path.Combine(media, "applause.wav"));
        File.Copy(Path.Combine(ShowRun.AppPath, "Data", "IQ", "default", "gold.avi"), Path.Combine(media, "intro.avi"));
        run.Play(quiz, async () =>
        {
          ShowRun.Field<TabControl>(Director, "tabControl1").SelectedIndex = 4;
          var player = ShowRun.Field<torsaNix.Controls.MediaPlayerControl>(Director, "mediaPlayerControl1");
          var grid = ShowRun.Field<DataGridView>(player, "dataGridView1");
          var buttons = ShowRun.Field<ToolStrip>(player, "toolStripMedia").Items;
          // The grid is bound some time after the tab is selected, so the test waits for its data
          // source.
          await ShowRun.Until(() => grid.DataSource != null);
          // Only the first two rows are compared, sorted, so the listing order does not matter.
          Assert.Equal(new[] { "applause.wav", "intro.avi" }, grid.Rows.Cast<DataGridViewRow>().Take(2).Select(r => (string)r.Cells["File"].Value).OrderBy(f => f));

          Select(grid, r => (string)r.Cells["File"].Value == "intro.avi");
          buttons["toolStripButtonPlay"].PerformClick();
          // A video plays on the show form's own player and hides again on Stop; both happen
          // within the click.
          Assert.True(ShowRun.Form.VideoPlayer.Visible);
          Assert.Equal(torsaNix.Controls.VideoPlayerControl.PlayerState.Playing, ShowRun.Form.VideoPlayer.State);
          buttons["toolStripButtonStop"].PerformClick();
          Assert.False(ShowRun.Form.VideoPlayer.Visible);
          Assert.Equal(torsaNix.Controls.VideoPlayerControl.PlayerState.Stopped, ShowRun.Form.VideoPlayer.State);

          Select(grid, r => (string)r.Cells["File"].Value == "applause.wav");
          buttons["toolStripButtonPlay"].PerformClick();
          // Audio goes through BrumeSound, whose state is looked up by the file name.
          Assert.Equal(BrumeSoundState.Playing, BrumeSound.GetMusicState("applause.wav"));
          buttons["toolStripButtonStop"].PerformClick();
          Assert.Equal(BrumeSoundState.Stopped, BrumeSound.GetMusicState("applause.wav"));
        }, "-nosnapshot", Settings(run, () => { }));
      }
    }

    [Fact]
    public void APluginRunsFromTheDirectorTakesKeypadVotesAndEnds()
    {
      using (var run = new ShowRun())
      {
        var store = new SlideStore();
        // The first question lasts 2 s, so it times out quickly and lets the plug-in run.
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet is red?", 2));
        store.Slides.Add(ShowRun.NewQuestion(store, "Which planet has rings?", 60));
        string quiz = run.Write(store);
        run.Play(quiz, async () =>
        {
          ShowRun.Field<TabControl>(Director, "tabControl1").SelectedIndex = 3;
          Select(ShowRun.Field<DataGridView>(Director, "dataGridViewPlugins"), r => (string)r.Cells["Name"].Value == "Karaoke Scoring");
          var runPlugin = ShowRun.Field<ToolStripItem>(Director, "toolStripButtonRunPlugin");
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsCountDown));
          // Run Plugin is disabled while a countdown runs and enabled once the question has timed
          // out or gone idle.
          Assert.False(runPlugin.Enabled);
          await ShowRun.Until(() => ShowRun.InQuizState(GameState.gsTimeOut) || ShowRun.InQuizState(GameState.gsIdle));
          Assert.True(runPlugin.Enabled);

          // The plug-in asks for a player; only Blue team is selected before OK.
          Answer("SelectPlayerForm", form =>
          {
            foreach (ListViewItem item in ShowRun.Field<ListView>(form, "listViewPlayers").Items)
              item.Selected = item.Text == "Blue team";
            ShowRun.Field<Button>(form, "buttonOK").PerformClick();
          });
          Click("toolStripButtonRunPlugin");
          // Exactly one karaoke control is added to the show form, and it replaces the quiz's
          // render control on screen.
          var karaoke = ShowRun.Form.Controls.Cast<Control>().Single(c => c.GetType().Name == "KaraokeControl");
          Assert.True(karaoke.Visible && !ShowRun.Form.ControlToRender.Visible);
          // The director hides its Next button while a plug-in runs.
          Assert.False(ShowRun.Field<ToolStripItem>(Director, "toolStripButtonNext").Available);
          var commands = ShowRun.Field<ToolStrip>(Director, "toolStripGeneralCommandItems").Items.Cast<ToolStripItem>();
          // The plug-in adds its own commands to the director's tool bar; votes count only between
          // Start Voting and End Voting.
          commands.Single(c => c.Text == "Start Voting").PerformClick();
          ShowRun.Key(Keys.D1);
          ShowRun.Key(Keys.NumPad1);
          ShowRun.Key(Keys.D3);
          ShowRun.Key(Keys.NumPad2);
          commands.Single(c => c.Text == "End Voting").PerformClick();
          // The votes cast with the four keys end as 8 points for team 2.
          Assert.Equal(8, ShowRun.Team(2).Score);

          // Ending the plug-in removes its control and its commands, brings the render control
          // back and lets Next go on to the second question.
          Click("toolStripButtonEndPlugin");
          Assert.True(ShowRun.Form.ControlToRender.Visible);
          Assert.DoesNotContain(ShowRun.Form.Controls.Cast<Control>(), c => c.GetType().Name == "KaraokeControl");
          Assert.DoesNotContain(commands, c => c.Text == "Start Voting");
          Click("toolStripButtonNext");
          await ShowRun.Until(() => torsaNix.QuizForm.CurrentSlide == 1 && ShowRun.InQuizState(GameState.gsCountDown));
        }, "-quickstart", "-nosnapshot", Settings(run, () => { }));
      }
    }
  }
}

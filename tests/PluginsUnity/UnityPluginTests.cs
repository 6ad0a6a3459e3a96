/*
 * Drives two plug-ins through QuizShowRun: each test either sets Answer to fill in a plug-in's
 * ConfigForm when it opens, or gives Play a script that plays a round, making the Unity content's
 * callbacks with ExternalCall and the players' votes with keypad presses. Values are caught in
 * local variables inside the script and asserted after Play returns, since Play closes the show
 * once the script ends and rethrows any failure with the dialog texts. Dialogs the hooks leave
 * alone, such as the evaluation notice, are pressed OK by QuizShowRun's watcher.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using BuzzerHAL;
using TORVORIO.QX.Plugin;
using Xunit;

namespace Quiz.Tests.PluginsUnity
{
  /// <summary>
  /// Cups and Balls and Horse Race, configured and run from Quiz Show's plug-in manager. The Unity
  /// content is not played: the test says what it would call back (loading finished, the ball is
  /// under cup n, the race is over). This machine has no licence, so both run as evaluation copies.
  /// </summary>
  public class UnityPluginTests
  {
    /// <summary>
    /// Parsed with new Guid in QuizShowRun.Plugin and matched against each loaded plug-in's Id;
    /// Single throws if no plug-in or more than one matches.
    /// </summary>
    private const string CupsId = "99F03542-9D92-4D3A-AF30-17EC277152DF";
    private const string HorseraceId = "26E121AC-19F2-4170-9B8E-B919076974BA";

    /// <summary>
    /// Looks the string up in the plug-in's own assembly, in the resource set named after the
    /// assembly plus .Resources, so the asserts compare with the text the plug-in itself shows in
    /// the current UI culture.
    /// </summary>
    private static string Text(IPlugin plugin, string name)
    {
      var assembly = plugin.GetType().Assembly;
      return new ResourceManager(assembly.GetName().Name + ".Resources", assembly).GetString(name);
    }

    /// <summary>What a ConfigForm shows: the named boxes' values and pictures, and which controls are locked.</summary>
    private static string[] Read(Form form, params string[] names)
    {
      // Gives one string per name: a NumericUpDown's value, a PictureBox's image size as WxH or
      // none, otherwise empty; a disabled control gets locked added, and Trim drops the leading
      // space when the value was empty, so a disabled check box reads locked and a disabled
      // numeric box holding 1 reads 1 locked.
      return names.Select(n =>
      {
        var control = QuizShowRun.Field<Control>(form, n);
        var number = control as NumericUpDown;
        var picture = control as PictureBox;
        string value = number != null ? number.Value.ToString() : picture == null ? "" : picture.Image == null ? "none" : picture.Image.Width + "x" + picture.Image.Height;
        return (value + (control.Enabled ? "" : " locked")).Trim();
      }).ToArray();
    }

    /// <summary>The keypad button of answer n (1 is A).</summary>
    private static ButtonStates Button(int answer)
    {
      var state = new ButtonStates();
      // Sets the property named by the answer's letter: answer 3 gives 'A' + 2 = 'C', so only C is
      // true; a letter ButtonStates has no property for makes GetProperty return null and SetValue
      // throw.
      typeof(ButtonStates).GetProperty(((char)('A' + answer - 1)).ToString()).SetValue(state, true);
      return state;
    }

    [Fact]
    public void CupsAndBallsConfigurationIsSavedAndReadBackWithTheEvaluationFieldsLocked()
    {
      using (var run = new QuizShowRun())
      {
        var seen = new List<string[]>();
        // Returning true tells QuizShowRun.Watch the dialog is handled, so it does not overwrite
        // DialogResult; any other form returns false and gets the default OK or Cancel.
        run.Answer = form =>
        {
          if (form.GetType().FullName != "CupsAndBalls.ConfigForm")
            return false;
          // The first opening reads the defaults; the second reads what the first saved through
          // OK.
          seen.Add(Read(form, "numericUpDownCups1", "numericUpDownSpeed1", "numericUpDownPoints1", "checkBoxActive2", "radioSelectedPlay", "buttonBrowseMusic"));
          QuizShowRun.Field<NumericUpDown>(form, "numericUpDownCups1").Value = 5;
          QuizShowRun.Field<NumericUpDown>(form, "numericUpDownSpeed1").Value = 9;
          QuizShowRun.Field<Button>(form, "buttonOK").PerformClick();
          return true;
        };
        IPlugin plugin = null;
        run.Play(async () =>
        {
          plugin = run.Plugin(CupsId);
          run.Configure(plugin);
          run.Configure(plugin);
        });

        // One ConfigForm per Configure call; cups and speed read back as 5 and 9 while points and
        // the other fields stay locked, as they are in an evaluation copy.
        Assert.Equal(2, seen.Count);
        Assert.Equal(new[] { "3", "3", "1 locked", "locked", "locked", "locked" }, seen[0]);
        Assert.Equal(new[] { "5", "9", "1 locked", "locked", "locked", "locked" }, seen[1]);
        // Each Configure also showed the evaluation message box once.
        Assert.Equal(2, run.Shown.Count(s => s == Text(plugin, "EvaluationMessage")));
      }
    }

    [Fact]
    public void CupsAndBallsInPrizeModeShowsThePrizeOfThePlayersWhoChoseTheCupOfTheBall()
    {
      using (var run = new QuizShowRun())
      {
        run.Answer = form =>
        {
          if (form.GetType().FullName != "CupsAndBalls.ConfigForm")
            return false;
          // Index 1 of the prize type list is the prize mode this test needs; the prize text is
          // what the end message must name.
          QuizShowRun.Field<ComboBox>(form, "comboBoxPrizeType1").SelectedIndex = 1;
          QuizShowRun.Field<TextBox>(form, "textBoxPrize1").Text = "A teddy bear";
          QuizShowRun.Field<Button>(form, "buttonOK").PerformClick();
          return true;
        };
        string prize = null;
        List<int> scores = null;
        IPlugin plugin = null;
        run.Play(async () =>
        {
          plugin = run.Plugin(CupsId);
          run.Configure(plugin);
          run.Run(plugin);
          var next = run.Command("Next");
          // Plays the Unity content telling the plug-in it has loaded; the plug-in then sends
          // SendData once and enables Next.
          run.Unity.ExternalCall("FinishedLoading();");
          await QuizShowRun.Until(() => run.Sent("SendData").Count == 1 && next.Enabled);
          // The notice comes 3 s into the round; waiting until the watcher has met it keeps it
          // from opening during the vote below.
          await QuizShowRun.Until(() => run.Shown.Contains("EvaluationMessageDialog"));
          next.PerformClick();
          // The ball is under cup 3: player 1 picks A, cup 1, while players 2 and 3 pick C, cup 3.
          run.Unity.ExternalCall("StartVote(3);");
          run.Keypads.Press(1, Button(1));
          run.Keypads.Press(2, Button(3));
          run.Keypads.Press(3, Button(3));
          next.PerformClick();
          // The first Next ends the vote and the reveal shows the win-prize message; the second
          // brings the message screen whose text is read below through the private fields control,
          // messageScreen and _message.
          Assert.Equal(Text(plugin, "WinPrize"), run.Sent("ShowMessage").Last());
          next.PerformClick();
          var screen = QuizShowRun.Field<Control>(QuizShowRun.Field<Control>(plugin, "control"), "messageScreen");
          prize = QuizShowRun.Field<string>(screen, "_message");
          scores = run.Players.Take(3).Select(p => p.Score).ToList();
        });

        // Players 2 and 3 are named as 2,3 together with the prize text, and in prize mode no
        // one's score moves.
        Assert.Equal(string.Format(Text(plugin, "PlayersWonPrize"), "2,3", "A teddy bear"), prize);
        Assert.Equal(new[] { 0, 0, 0 }, scores);
      }
    }

    [Fact]
    public void HorseRaceConfigurationIsSavedAndReadBackWithOnlyTheBillboardsOpen()
    {
      using (var run = new QuizShowRun())
      {
        var seen = new List<string[]>();
        run.Answer = form =>
        {
          if (form.GetType().FullName != "Horserace.ConfigForm")
            return false;
          // The billboard picture and its Browse button are the only controls left open; the 6
          // horses are shown but locked.
          seen.Add(Read(form, "pictureBoxBillboard1", "buttonBrowseBillboard1", "textBoxTitleA", "textBox1st", "numericNumHorses", "radioButton50", "buttonBrowseBackground"));
          // the picture Browse... would load
          QuizShowRun.Field<PictureBox>(form, "pictureBoxBillboard1").Image = new Bitmap(8, 4);
          QuizShowRun.Field<Button>(form, "buttonOK").PerformClick();
          return true;
        };
        IPlugin plugin = null;
        run.Play(async () =>
        {
          plugin = run.Plugin(HorseraceId);
          run.Configure(plugin);
          run.Configure(plugin);
        });

        Assert.Equal(new[] { "none", "", "locked", "locked", "6 locked", "locked", "locked" }, seen[0]);
        // The 8x4 bitmap set before OK reads back on the second opening, so the picture was saved.
        Assert.Equal(new[] { "8x4", "", "locked", "locked", "6 locked", "locked", "locked" }, seen[1]);
        Assert.Equal(2, run.Shown.Count(s => s == Text(plugin, "EvaluationMessage")));
      }
    }

    [Fact]
    public void CupsAndBallsScoresThePlayersWhoChoseTheCupOfTheBall()
    {
      using (var run = new QuizShowRun())
      {
        List<int> scores = null;
        bool runningAfterLastRound = true;
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(CupsId);
          run.Run(plugin);
          var next = run.Command("Next");
          // With no Configure call the default settings are used, and the player loads the Cups
          // and Balls content.
          Assert.EndsWith("CupsAndBalls.unity3d", run.Unity.src);
          run.Unity.ExternalCall("FinishedLoading();");
          // the scene shows 2.5 s later and the first round starts; the evaluation notice comes 3 s into it
          await QuizShowRun.Until(() => run.Sent("SendData").Count == 1 && next.Enabled);
          // The one SendData carries the round's settings, compared as sent.
          Assert.Equal("3|8|0.4|0.1", run.Sent("SendData").Single());
          await QuizShowRun.Until(() => run.Shown.Contains("EvaluationMessageDialog"));
          next.PerformClick();
          Assert.Single(run.Sent("ShowBall"));
          // The ball is under cup 2. Player 1 picks B and scores 1; player 2 presses C and then A,
          // both wrong, and ends at -1; player 3 presses only Red, which is no cup, and keeps 0.
          run.Unity.ExternalCall("StartVote(2);");
          run.Keypads.Press(1, Button(2));
          run.Keypads.Press(2, Button(3));
          run.Keypads.Press(2, Button(1));
          run.Keypads.Press(3, new ButtonStates { Red = true });
          // Next ends the vote and reveals the ball; the scores are read right after that, before
          // the last Next.
          next.PerformClick();
          scores = run.Players.Take(3).Select(p => p.Score).ToList();
          Assert.Single(run.Sent("RevealBall"));
          // This Next after the last round stops the plug-in, so Running reads false.
          next.PerformClick();
          runningAfterLastRound = plugin.Running;
        });

        Assert.Equal(new[] { 1, -1, 0 }, scores);
        // The notice came twice in the run, and every dialog was shown on the show's own thread.
        Assert.Equal(2, run.Shown.Count(s => s == "EvaluationMessageDialog"));
        Assert.Empty(run.ShownOffThread);
        Assert.False(runningAfterLastRound);
      }
    }

    [Fact]
    public void HorseRaceGivesTheBettorsThePointsOfTheirHorsesPlaceWhenTheRaceIsOver()
    {
      using (var run = new QuizShowRun())
      {
        List<int> scores = null;
        bool enabledBeforeLoading = true;
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(HorseraceId);
          run.Run(plugin);
          var next = run.Command("Next");
          // Read before FinishedLoading: Next stays disabled while the content loads.
          enabledBeforeLoading = next.Enabled;
          Assert.EndsWith("Build.unity3d", run.Unity.src);
          run.Unity.ExternalCall("FinishedLoading();");
          next.PerformClick();
          // the finishing times of horses 1..6 the plug-in drew; bets count until the race starts
          List<int> order = run.Sent("SendTiming").Single().Split(',').Select((time, horse) => new { time = double.Parse(time, CultureInfo.InvariantCulture), horse })
            .OrderBy(h => h.time).Select(h => h.horse).ToList();
          // order holds zero-based horse numbers by finishing time, so adding 1 gives the answer:
          // player 1 bets on the winner, player 2 on the second, player 3 on the last of the six.
          run.Keypads.Press(1, Button(order[0] + 1));
          run.Keypads.Press(2, Button(order[1] + 1));
          run.Keypads.Press(3, Button(order[5] + 1));
          // The second Next starts the race, which the last message sent to Unity shows.
          next.PerformClick();
          next.PerformClick();
          Assert.Equal("StartRace", run.Unity.SentMessages.Last()[1]);
          // A bet placed after the start does not count: player 3 still scores 0.
          run.Keypads.Press(3, Button(order[0] + 1));
          // the evaluation notice comes 25 s into the race
          await QuizShowRun.Until(() => run.Shown.Contains("EvaluationMessageDialog"), 30);
          // Ending the race pays 20 to the winner's bettor and 10 to the second horse's, as
          // asserted below.
          run.Unity.ExternalCall("RaceOver();");
          scores = run.Players.Take(3).Select(p => p.Score).ToList();
        });

        Assert.False(enabledBeforeLoading);
        Assert.Equal(new[] { 20, 10, 0 }, scores);
        Assert.Empty(run.ShownOffThread);
      }
    }
  }
}

/*
 * Drives iQShell's main form through ShellRun. Each test builds a fresh settings folder with three
 * player fields: Name is required, Team is optional, and the third has no name. It then starts the
 * form on a quiz and works it with keys, text and button clicks. Dialogs the shell opens go to the
 * run's Answer callback, which stores what it saw in locals and does its own clicks when it
 * returns None. Assertions read the form's private fields by name and the totalscore.csv rows the
 * shell writes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using iQShell;
using Xunit;

namespace Quiz.Tests.Shell
{
  public class ShellTests
  {
    /// <summary>
    /// The third field has an empty name, so the form shows labels only for the first two, and its
    /// results column comes out as Column1.
    /// </summary>
    private static readonly SoloField[] NameAndTeam = { new SoloField("1", "Name", true), new SoloField("2", "Team", false), new SoloField("3", "", false) };

    [Fact]
    public void PlayerFieldsComeFromTheSetupFileAndRequiredOnesGateStart()
    {
      using (var run = new ShellRun(NameAndTeam))
      {
        run.Start(ShellRun.Quiz);
        Assert.Equal(new[] { "Name", "Team" }, run.Get<System.Collections.Generic.List<Label>>("_labels").Select(label => label.Text));
        Button start = run.Get<Button>("buttonStart");
        // Start stays disabled while the required Name box is empty.
        Assert.False(start.Enabled);

        // A buzz while Name is empty does not start Quiz Show: the buzzer object stays connected.
        // In the next test, a buzz with a name filled in releases it.
        run.Key(Keys.D1);
        Application.DoEvents();
        Assert.NotNull(run.Get<object>("_buzzerHAL"));

        // Filling only the optional Team is not enough; Start turns on only once Name has text.
        run.Boxes[1].Text = "Blue";
        Assert.False(start.Enabled);
        run.Boxes[0].Text = "Ann";
        Assert.True(start.Enabled);

        // "@" (Shift+2) typed in a field, as in an e-mail address, is no buzz.
        run.Key(Keys.Shift | Keys.D2);
        Application.DoEvents();
        Assert.NotNull(run.Get<object>("_buzzerHAL"));
      }
    }

    [Fact]
    public void EachPlayerStartsQuizShowAndItsScoreAndTimeBecomeANewRowOfTotalscore()
    {
      using (var run = new ShellRun(NameAndTeam))
      {
        // A one-slide quiz: a first-to-answer multiple-choice question whose correct answer B is
        // the one PlayQuizShow presses with NumPad2.
        var store = new global::IQLib.SlideStore();
        var question = global::Quiz.Tests.QuizShow.ShowRun.NewQuestion(store, "Capital of Australia?", 20, "Sydney", "Canberra", "Perth", "Darwin");
        question.Voting = false;
        question.CorrectAnswer = "B";
        store.Slides.Add(question);
        // Saved in the temporary config folder, the parent of the ValsaNo folder that holds
        // totalscore.csv, so Dispose deletes it with the run.
        string quiz = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(run.ResultFile)), "quiz.qx");
        store.Save(quiz);
        run.Start(quiz);
        run.Boxes[0].Text = "Ann";
        run.Boxes[1].Text = "Blue";
        run.Get<Button>("buttonStart").PerformClick();
        // While Quiz Show runs, the shell has let go of the keyboard buzzers.
        Assert.Null(run.Get<object>("_buzzerHAL"));
        // PlayQuizShow(1) waits for the header plus one row; the second slot is filled after Bob's
        // run.
        var players = new[] { run.PlayQuizShow(1), null };

        // The second player starts with a buzz on the keyboard buzzers.
        ShellRun.Until(() => run.Get<object>("_buzzerHAL") != null && run.Boxes[0].Text.Length == 0);
        // The shell has reconnected the buzzers and cleared the Name box; a buzz on key 2 with
        // Bob's name starts the second run.
        run.Boxes[0].Text = "Bob";
        run.Key(Keys.D2);
        ShellRun.Until(() => run.Get<object>("_buzzerHAL") == null);
        players[1] = run.PlayQuizShow(2);

        DataTable table;
        using (var reader = new StreamReader(run.ResultFile))
          table = global::IQLib.CsvParser.Parse(reader, true, global::IQLib.CsvWriter.Separator);
        // Column1 is the field without a name.
        Assert.Equal(new[] { "Nr", "Time", "Name", "Team", "Column1", "Score", "Answering Time" }, table.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
        // Nr counts from 0. Bob's Team is empty because the shell cleared it after Ann's run, and
        // the test types only his name.
        Assert.Equal(new[] { "0", "Ann", "Blue" }, new[] { table.Rows[0]["Nr"], table.Rows[0]["Name"], table.Rows[0]["Team"] });
        Assert.Equal(new[] { "1", "Bob", "" }, new[] { table.Rows[1]["Nr"], table.Rows[1]["Name"], table.Rows[1]["Team"] });
        for (int row = 0; row < 2; row++)
        {
          // Score and Answering Time are copied from the score and time attributes of the player
          // element in Quiz Show's score file.
          Assert.Equal(players[row].Attributes["score"].Value, table.Rows[row]["Score"]);
          Assert.Equal(players[row].Attributes["time"].Value, table.Rows[row]["Answering Time"]);
        }
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void CtrlShowsResultsWithThePlayersRowsAndClearEmptiesTheFile()
    {
      using (var run = new ShellRun(NameAndTeam))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(run.ResultFile));
        File.WriteAllLines(run.ResultFile, new[] { "Nr,Time,Name,Team,Column1,Score,Answering Time", "0,x,Ann,Blue,,10,1200", "1,x,Bob,,,5,3400" });
        int shownRows = 0;
        bool teamShown = false, unnamedShown = true;
        // Returning None keeps the watcher from setting a DialogResult, so only the Clear click
        // acts on the results dialog.
        run.Answer = form =>
        {
          var grid = ShellRun.Control<DataGridView>(form, "gridResults");
          shownRows = grid.Rows.Count;
          teamShown = grid.Columns["Team"].Visible;
          unnamedShown = grid.Columns["Column1"].Visible;
          ShellRun.Control<Button>(form, "buttonClear").PerformClick();
          return DialogResult.None;
        };
        run.Start(ShellRun.Quiz);

        // Holding Ctrl shows the hidden buttons; buttonOpenResults cannot be used before this.
        run.HoldCtrl();
        run.Get<Button>("buttonOpenResults").PerformClick();

        Assert.Equal(2, shownRows);
        Assert.True(teamShown);
        // The grid shows both rows and the Team column, but hides the column of the unnamed field.
        Assert.False(unnamedShown);
        // Clear leaves only the header line in the file.
        Assert.Single(run.Results);
        Assert.False(run.Get<Button>("buttonOpenResults").Visible);
      }
    }

    [Fact]
    public void CtrlShowsSetupWhoseSavedFieldsAreTheNewFormAndANewResultsTable()
    {
      using (var run = new ShellRun(NameAndTeam))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(run.ResultFile));
        File.WriteAllLines(run.ResultFile, new[] { "Nr,Time,Name,Team,Column1,Score,Answering Time", "0,x,Ann,Blue,,10,1200" });
        run.Answer = form =>
        {
          // The third box and check box in panelFields belong to the unnamed field; they get the
          // name Company and are marked required.
          form.Controls.Find("panelFields", false).Single().Controls.OfType<TextBox>().ElementAt(2).Text = "Company";
          form.Controls.Find("panelFields", false).Single().Controls.OfType<CheckBox>().ElementAt(2).Checked = true;
          ShellRun.Control<Button>(form, "buttonSave").PerformClick();
          return DialogResult.None;
        };
        run.Start(ShellRun.Quiz);

        run.HoldCtrl();
        run.Get<Button>("buttonSetup").PerformClick();

        // Saving asks once whether to clear the results; the watcher answers every message box
        // with Yes.
        Assert.Contains("clears the results", run.Messages.Single());
        Assert.Equal(new[] { "Name", "Team", "Company" }, new SoloFields().load().Select(field => field._fieldName));
        Assert.Equal(new[] { "Name", "Team", "Company" }, run.Get<System.Collections.Generic.List<Label>>("_labels").Select(label => label.Text));
        // The old results file is deleted, and the in-memory table is emptied and gains the new
        // column.
        Assert.False(File.Exists(run.ResultFile));
        Assert.Equal(0, run.Get<DataTable>("_dataTable").Rows.Count);
        Assert.True(run.Get<DataTable>("_dataTable").Columns.Contains("Company"));

        run.Boxes[0].Text = "Ann";
        // Name alone no longer enables Start, because Company is now required too.
        Assert.False(run.Get<Button>("buttonStart").Enabled);
      }
    }

    [Fact]
    public void ARunWithNoQuizChosenClosesCleanly()
    {
      using (var run = new ShellRun())
      {
        // With no quiz argument, each dialog the form opens is cancelled. The form must then close
        // itself so that Application.Run returns.
        run.Answer = form => DialogResult.Cancel;
        var form = new Mainform(new string[0]);
        Application.Run(form);
        Assert.True(form.IsDisposed);
        Assert.Empty(run.Messages);
      }
    }
  }
}

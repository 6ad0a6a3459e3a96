/*
 * Drives Quiz Setup's main form the way a user would and checks the configuration each action
 * writes. Each test gives SetupRun an action that shapes the settings before the form opens. The
 * test then sets controls found by name, clicks buttons and edits grid cells, saves, and reloads
 * the active file through iQSettings.Settings to check the saved values. Dialogs opened by a click
 * are passed to run.Answer, which fills them in and returns the result they close with.
 * run.Messages holds the message box texts, so tests can assert how many appeared. Grids are
 * indexed [row, column], and row 0 is skipped as a header throughout.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuzzerHAL;
using iQSettings;
using iQSetup;
using SourceGrid;
using Xunit;

namespace Quiz.Tests.Setup
{
  /// <summary>Quiz Setup's features, each through SetupForm as Program.Main starts it.</summary>
  public class SetupFormTests
  {
    /// <summary>
    /// With Sony buzzers the form lists eight teams, so the teams grid has nine rows.
    /// </summary>
    private static void SonyWired()
    {
      iQSettings.Settings.BuzzerSystem = Device.Sony5;
    }

    private static void Keyboard()
    {
      iQSettings.Settings.BuzzerSystem = Device.Keyboard;
      // Eight keypads listed one by one; this is also the text the device box must return to after
      // a refused entry.
      iQSettings.Settings.KeypadString = "1,2,3,4,5,6,7,8";
    }

    [Fact]
    public void OpensTheActiveConfiguration()
    {
      using (var run = new SetupRun(() => { SonyWired(); iQSettings.Settings.TitleTop = "Pub quiz"; }))
      {
        // The window title ends with the path of the configuration being edited.
        Assert.EndsWith(run.ActiveConfig, run.Form.Text);
        Assert.Equal("Pub quiz", run.Get<TextBox>("textBoxTitleTop").Text);
        Assert.True(run.Get<RadioButton>("radioBuzzerSonyWired").Checked);
        Assert.Equal(9, run.Get<Grid>("gridTeams").RowsCount);
        Assert.Contains(run.Get<TabPage>("tabPageTeamsBuzz"), run.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>());
        Assert.Equal(Path.GetFileName(run.ActiveConfig), run.Get<ListView>("listViewFiles").Items[0].Text);
        // Opening a configuration does not count as a change.
        Assert.False(run.Form.Dirty);
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void TeamsAreAddedRenamedAndRemovedWithAvatars()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageTeamsBuzz");
        Grid teams = run.Get<Grid>("gridTeams");
        // Set before the click because the AddTeamDialog is answered while the click is still
        // running.
        run.Answer = form => { ((AddTeamDialog)form).TeamName = "Owls"; return DialogResult.OK; };
        run.Get<Button>("buttonAddTeam").PerformClick();
        // The new team becomes row 9, below the eight existing teams.
        Assert.Equal(10, teams.RowsCount);
        Assert.Equal("Owls", teams[9, 1].Value);
        Assert.IsType<ImageComboGrid>(teams[9, 3].Editor);

        // Row 1 becomes "Lions". Its avatar is chosen through the cell's editor and the edited
        // value is written back, so the saved avatar is item 4's text plus ".jpg".
        teams[1, 1].Value = "Lions";
        var avatars = (ImageComboGrid)teams[1, 3].Editor;
        avatars.Control.SelectedIndex = 4;
        teams[1, 3].Value = avatars.GetEditedValue();

        // Selecting row 2 ("Team 2") and confirming with Yes removes it, so the saved list runs
        // Lions, Team 3 to Team 8, then Owls.
        teams.Selection.SelectCell(new Position(2, 1), true);
        run.Answer = form => DialogResult.Yes;
        run.Get<Button>("buttonRemoveTeam").PerformClick();
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.Equal(new[] { "Lions", "Team 3", "Team 4", "Team 5", "Team 6", "Team 7", "Team 8", "Owls" }, iQSettings.Settings.TeamNames.Cast<string>());
        Assert.Equal(avatars.Control.Items[4] + ".jpg", iQSettings.Settings.Avatars[0]);
        // Exactly one message box is expected across all of these steps.
        Assert.Single(run.Messages);
      }
    }

    [Fact]
    public void NamedKeypadsGetGeneratedAndImportedNamesAndGroups()
    {
      using (var run = new SetupRun(Keyboard))
      {
        run.ShowPage("tabPageNamedReply");
        Grid keypads = run.Get<Grid>("gridNamedTeams");
        run.Get<TextBox>("namePrefix").Text = "Desk";
        // Generated names are the prefix plus the row number, so row 8 becomes "Desk 8".
        run.Get<Button>("buttonGenerateNames").PerformClick();
        Assert.Equal("Desk 8", keypads[8, 1].Value);

        string names = Path.Combine(Path.GetTempPath(), "quiz-setup-names.txt");
        File.WriteAllLines(names, new[] { "Ann", "Bob", "Ann", "Cy" });
        // ImportFromText is private, so it is called by reflection. With Ann, Bob, Ann, Cy, the
        // repeated "Ann" is not used, so row 3 keeps "Desk 3". "Cy" goes to row 4, and row 5 keeps
        // its generated name.
        typeof(SetupForm).GetMethod("ImportFromText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(run.Form, new object[] { names });
        Assert.Equal(new object[] { "Ann", "Bob", "Desk 3", "Cy", "Desk 5" }, Enumerable.Range(1, 5).Select(row => keypads[row, 1].Value));

        run.Get<Button>("buttonGroups").PerformClick();
        // The dialog is given group "Front" for keypads "1-3".
        run.Answer = form => { var group = (AddGroupDialog)form; group.GroupName = "Front"; group.KeypadString = "1-3"; return DialogResult.OK; };
        run.Get<Button>("buttonAddGroup").PerformClick();
        Grid groups = run.Get<Grid>("gridGroups");
        // The groups grid holds the name in column 0 and the keypad string in column 1.
        Assert.Equal("Front", groups[1, 0].DisplayText);
        Assert.Equal("1-3", groups[1, 1].DisplayText);
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        // The lists are zero-based by keypad: index 1 is keypad 2, named Bob, and index 2 is
        // keypad 3, in group Front.
        Assert.Equal("Bob", iQSettings.Settings.TeamNames[1]);
        Assert.Equal("Front", iQSettings.Settings.Groups[2]);
      }
    }

    [Fact]
    public void AGroupedConfigurationLoadedFromTheListAfterAnUngroupedOneKeepsItsGroups()
    {
      string grouped = null;
      using (var run = new SetupRun(() =>
      {
        Keyboard();
        // Grouped.settings is written with keypads 1 and 2 in "Front". SettingsFile then switches
        // back and those groups are cleared, so the form opens on an ungrouped configuration.
        string active = iQSettings.Settings.SettingsFile;
        grouped = iQSettings.Settings.SettingsFile = Path.Combine(iQSettings.Settings.ConfigFolder, "Grouped.settings");
        iQSettings.Settings.Groups[0] = iQSettings.Settings.Groups[1] = "Front";
        iQSettings.Settings.Save();
        iQSettings.Settings.SettingsFile = active;
        iQSettings.Settings.Groups[0] = iQSettings.Settings.Groups[1] = "";
      }))
      {
        run.Get<ListView>("listViewFiles").Items.Cast<ListViewItem>().Single(item => item.Text == "Grouped.settings").Selected = true;
        // Menu item 0 loads the selected file into the form; column 2 of the keypads grid shows
        // its groups.
        run.Get<ContextMenuStrip>("contextMenuStrip1").Items[0].PerformClick();
        Grid keypads = run.Get<Grid>("gridNamedTeams");
        Assert.Equal(new object[] { "Front", "Front" }, new[] { keypads[1, 2].Value, keypads[2, 2].Value });
        run.Get<Button>("buttonSave").PerformClick();

        // The save after loading from the list must leave Grouped.settings with both groups
        // intact.
        iQSettings.Settings.Load(grouped, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.Equal(new[] { "Front", "Front" }, iQSettings.Settings.Groups.Cast<string>().Take(2));
      }
    }

    [Fact]
    public void AnInvalidKeypadStringIsRefusedWithItsMessage()
    {
      using (var run = new SetupRun(Keyboard))
      {
        TextBox devices = run.Get<TextBox>("textBoxDeviceString");
        devices.Text = "none";
        // Raising OnValidated runs the check that leaving the box would run. The refused text is
        // put back to the previous value with one message.
        SetupRun.Raise(devices, "OnValidated");
        Assert.Equal("1,2,3,4,5,6,7,8", devices.Text);
        Assert.Equal(new[] { "The entered keypads are not valid." }, run.Messages);

        run.ShowPage("tabPageNamedReply");
        run.Get<Button>("buttonGroups").PerformClick();
        // The message box gets OK. On its first call, the AddGroupDialog is filled with "Back" for
        // keypads "9-10" and a click on its accept button is queued. It stays open with None until
        // the second message has appeared, then closes with Cancel, so no group row is added.
        run.Answer = form =>
        {
          var group = form as AddGroupDialog;
          if (group == null)
            return DialogResult.OK;
          if (group.GroupName.Length == 0)
          {
            group.GroupName = "Back";
            group.KeypadString = "9-10";
            group.BeginInvoke((MethodInvoker)group.AcceptButton.PerformClick);
          }
          return run.Messages.Count == 2 ? DialogResult.Cancel : DialogResult.None;
        };
        run.Get<Button>("buttonAddGroup").PerformClick();
        Assert.Equal(2, run.Messages.Count);
        // One row means only the header is left.
        Assert.Equal(1, run.Get<Grid>("gridGroups").RowsCount);
      }
    }

    [Fact]
    public void SoundsAreChosenPerTeam()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageSound");
        Grid sounds = run.Get<Grid>("gridSounds");
        // Finds the row whose sound belongs to "Team 3" and picks another row to give that team
        // to.
        int row = Enumerable.Range(1, sounds.RowsCount - 1).First(r => sounds[r, 1].DisplayText == "Team 3");
        int other = row == 1 ? 2 : 1;
        string file = sounds[other, 0].DisplayText;
        Assert.IsType<SourceGrid.Cells.Editors.ComboBox>(sounds[other, 1].Editor);
        sounds[other, 1].Value = "Team 3";
        // A team can hold only one sound, so giving "Team 3" to the other row clears it from its
        // old row.
        Assert.Equal("", sounds[row, 1].DisplayText);
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        // The reassignment must be saved in both directions: from sound file to team and from team
        // to sound file.
        Assert.Equal("Team 3", iQSettings.Settings.BuzzFileToTeamMap[file]);
        Assert.Equal(file, iQSettings.Settings.TeamToBuzzFileMap["Team 3"]);
      }
    }

    [Fact]
    public void ScreenResolutionAndWindowModeAreSaved()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageScreens");
        run.Get<RadioButton>("radioButton1280x720").Checked = true;
        run.Get<RadioButton>("radioWindowed").Checked = true;
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.Equal(ScreenResolution.sm1280x720, iQSettings.Settings.ScreenMode);
        Assert.Equal(WindowMode.Windowed, iQSettings.Settings.ScreenModeWindow);
      }
    }

    [Fact]
    public void KeyboardBuzzersAreChosenAndTestConnected()
    {
      using (var run = new SetupRun(SonyWired))
      {
        // PerformClick runs the radio button's click handler, which checks it and clears the Sony
        // button. The keypads grid then shows a header and ten rows, and ten team names are saved.
        run.Get<RadioButton>("radioBuzzerKeyboard").PerformClick();
        Assert.False(run.Get<RadioButton>("radioBuzzerSonyWired").Checked);
        Assert.Contains(run.Get<TabPage>("tabPageNamedReply"), run.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>());
        Assert.Equal(11, run.Get<Grid>("gridNamedTeams").RowsCount);

        run.Get<Button>("buttonTestBuzzers").PerformClick();
        // The pixel at (16, 16) of the test picture must be mostly green, which is the connected
        // image.
        Color result = ((Bitmap)run.Get<PictureBox>("pictureBoxBuzzerTest").Image).GetPixel(16, 16);
        Assert.True(result.G > result.R, "the test shows the green connected picture");
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.Equal(Device.KEYBOARD, iQSettings.Settings.BuzzerSystem);
        Assert.Equal(10, iQSettings.Settings.TeamNames.Count);
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void ChoosingSonyBuzzersGivesEightTeamsEachWithAnAvatar()
    {
      using (var run = new SetupRun(Keyboard))
      {
        run.Get<RadioButton>("radioBuzzerSonyWired").PerformClick();
        // Settings already change on the click itself, before any save.
        Assert.Equal(8, iQSettings.Settings.Avatars.Count);
        Assert.DoesNotContain("", iQSettings.Settings.Avatars.Cast<string>());
      }
    }

    [Fact]
    public void AdvancedOptionsAreSaved()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageAdvanced");
        run.Get<CheckBox>("checkBoxAutoAdvance").Checked = true;
        run.Get<NumericUpDown>("numericUpDownAutoAdvanceDelay").Value = 7;
        run.Get<CheckBox>("checkBoxRandomize").Checked = true;
        run.Get<NumericUpDown>("textBoxRandomizePercentage").Value = 40;
        // Checking this box is expected to save AutoShowTopThree as false.
        run.Get<CheckBox>("checkBoxShowTopUsingSpace").Checked = true;
        Assert.True(run.Form.Dirty);
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.True(iQSettings.Settings.AutoAdvance);
        Assert.Equal(7, iQSettings.Settings.AutoAdvanceDelay);
        Assert.True(iQSettings.Settings.RandomizeQuestions);
        Assert.Equal(40, iQSettings.Settings.RandomizationPercentage);
        Assert.False(iQSettings.Settings.AutoShowTopThree);
      }
    }

    [Fact]
    public void EndOfQuestionActionsAreReorderedAndToggled()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageEndOfQuestion");
        run.Get<CheckBox>("checkBoxOverrideEndOfQuestionActions").Checked = true;
        Grid actions = run.Get<Grid>("gridEndOfQuestionActions");
        // Column 2 holds each action's description and column 1 its on/off flag. Moving row 2 up
        // gives the order second, first, and turning off the new row 2 switches off "first".
        string first = actions[1, 2].DisplayText, second = actions[2, 2].DisplayText;
        actions.Selection.SelectCell(new Position(2, 0), true);
        run.Get<Button>("buttonEndOfQuestionActionUp").PerformClick();
        Assert.Equal(second, actions[1, 2].DisplayText);
        actions[2, 1].Value = false;
        run.Get<Button>("buttonSave").PerformClick();

        iQSettings.Settings.Load(run.ActiveConfig, System.AppDomain.CurrentDomain.BaseDirectory);
        Assert.True(iQSettings.Settings.OverrideEndofQuestionActions);
        Assert.Equal(new[] { second, first }, iQSettings.Settings.EndofQuestionActions.Take(2).Select(a => a.Description));
        Assert.False(iQSettings.Settings.EndofQuestionActions[1].ActionOn);
      }
    }

    [Fact]
    public void SaveAsMakesANewConfigurationThatIsActivatedAndReloaded()
    {
      using (var run = new SetupRun(SonyWired))
      {
        run.ShowPage("tabPageScreens");
        run.Get<TextBox>("textBoxTitleTop").Text = "Finals night";
        run.Get<RadioButton>("radioButton1920x1080").Checked = true;
        // The name form is given "Finals"; any other form is closed with OK.
        run.Answer = form => { var name = form as ConfigFileNameForm; if (name != null) name.FileName = "Finals"; return DialogResult.OK; };
        run.Get<Button>("buttonSaveAs").PerformClick();
        string finals = Path.Combine(iQSettings.Settings.ConfigFolder, "Finals.settings");
        // After Save As, the title names the new file.
        Assert.EndsWith(finals, run.Form.Text);

        ListView files = run.Get<ListView>("listViewFiles");
        files.Items.Cast<ListViewItem>().Single(item => item.Text == "Finals.settings").Selected = true;
        // Menu item 1 makes the selected file the active configuration.
        run.Get<ContextMenuStrip>("contextMenuStrip1").Items[1].PerformClick();
        Assert.Equal(finals, run.ActiveConfig);
        run.Form.Close();

        // Reopening the form as at launch shows that every value is read back from
        // Finals.settings.
        run.Form = run.Start();
        Assert.EndsWith(finals, run.Form.Text);
        Assert.Equal("Finals night", run.Get<TextBox>("textBoxTitleTop").Text);
        Assert.True(run.Get<RadioButton>("radioButton1920x1080").Checked);
        Assert.True(run.Get<RadioButton>("radioBuzzerSonyWired").Checked);
        Assert.Equal(9, run.Get<Grid>("gridTeams").RowsCount);
      }
    }
  }
}

/*
 * Drives two plug-ins inside QuizShowRun. Answer gets each modal form that appears and returns
 * true when it handled it, and Play runs the async steps against the host form. PickFile fills in
 * file dialogs, Click queues button clicks onto a dialog's own message loop, and Read turns named
 * controls into one string, so a whole dialog state is compared in one assert. Each configuration
 * test opens the settings twice, so the second reading shows what the first save stored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BuzzerHAL;
using TORVORIO.QX.Plugin;
using Quiz.Tests.EditorEditing;
using Quiz.Tests.PluginsUnity;
using Xunit;

namespace Quiz.Tests.Plugins
{
  /// <summary>
  /// Karaoke and Clock, configured and run from Quiz Show's plug-in manager. This machine has no
  /// licence: Karaoke runs as an evaluation copy (points and titles locked, watermark); Clock has no
  /// evaluation check. Clock's WPF screen does not load under Mono; its settings do.
  /// </summary>
  public class KaraokeClockTests
  {
    /// <summary>
    /// GUIDs by which run.Plugin finds each plug-in.
    /// </summary>
    private const string KaraokeId = "371357EE-39A4-49c2-BF4B-E5AB74D25F77";
    private const string ClockId = "CA81582B-AD28-44FF-8EF5-D2F7F00A7EAA";

    /// <summary>
    /// Answers the file dialog a Browse/Open button shows with the file. Mono lists the dialog's folder on a
    /// thread that then reports to the dialog; it is let finish first, or it fails on the closed dialog.
    /// </summary>
    private static bool PickFile(Form form, string file)
    {
      // Only Mono's file dialog form is taken; any other form returns false, so the caller's next
      // check can handle it.
      if (form.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm")
        return false;
      // Searches the whole control tree for the file view, then reads the worker thread of its vfs
      // object.
      var view = All(form).First(c => c.GetType().Name == "MWFFileView");
      var lister = QuizShowRun.Field<Thread>(QuizShowRun.Field<object>(view, "vfs"), "worker");
      // Join waits for the folder listing to end before the dialog is filled in.
      if (lister != null && lister.IsAlive)
        lister.Join();
      FileDialogs.Choose(form, file);
      return true;
    }

    /// <summary>Clicks the buttons from the dialog's own loop, so the file dialog a click opens is answered too.</summary>
    private static void Click(Form form, params string[] buttons)
    {
      // BeginInvoke queues the clicks on the dialog's loop; a click that opens a file dialog waits
      // there until PickFile fills it, and then the next button, usually OK, is clicked.
      form.BeginInvoke(new Action(() =>
      {
        foreach (string button in buttons)
          QuizShowRun.Field<Button>(form, button).PerformClick();
      }));
    }

    private static IEnumerable<Control> All(Control control)
    {
      // Depth-first: each child comes before its own descendants.
      return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
    }

    /// <summary>The named controls of a form: their value and whether they are locked.</summary>
    private static string Read(Form form, params string[] names)
    {
      return string.Join(" | ", names.Select(n =>
      {
        var control = QuizShowRun.Field<Control>(form, n);
        // Values by control type: the numeric value, the checked state, the image size as WxH or
        // none, colour buttons as eight hex ARGB digits, other buttons as "button", and Text
        // otherwise.
        string value = control is NumericUpDown ? ((NumericUpDown)control).Value.ToString()
          : control is RadioButton ? ((RadioButton)control).Checked.ToString()
          : control is PictureBox ? (((PictureBox)control).Image == null ? "none" : ((PictureBox)control).Image.Width + "x" + ((PictureBox)control).Image.Height)
          : control is Button ? (n.Contains("Color") ? ((Button)control).BackColor.ToArgb().ToString("x8") : "button")
          : control.Text;
        // A disabled control gets " locked", and Trim drops the leading space when the value is
        // empty, so an empty locked box reads "locked".
        return (value + (control.Enabled ? "" : " locked")).Trim();
      }));
    }

    [Fact]
    public void KaraokeConfigurationIsSavedInTheBagAndReadBackWithPointsAndTitlesLocked()
    {
      string music = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
      // A small .mp3 file in the temp folder for the file dialog to pick.
      File.WriteAllBytes(music, new byte[] { 0xFF, 0xFB, 0x90, 0x00 });
      using (var run = new QuizShowRun())
      {
        var seen = new List<string>();
        run.Answer = form =>
        {
          if (PickFile(form, music))
            return true;
          if (form.GetType().FullName != "Karaoke.ConfigForm")
            return false;
          // Read before any edit, so seen[0] holds the defaults and seen[1] what the first OK
          // saved.
          seen.Add(Read(form, "textBoxHeader", "textBoxTitleA", "numericUpDownPointsA", "numericUpDownPointsF", "buttonPickColorA", "buttonPlaySoundDuringVoting"));
          QuizShowRun.Field<TextBox>(form, "textBoxHeader").Text = "Sing, {0}!";
          QuizShowRun.Field<Button>(form, "buttonPickColorA").BackColor = Color.Gold;
          // The second tab is selected before the voting-sound button is clicked.
          QuizShowRun.Field<TabControl>(form, "tabControl1").SelectedIndex = 1;
          Click(form, "buttonOpenSoundDuringVoting", "buttonOK");
          return true;
        };
        string saved = null;
        IPlugin plugin = null;
        run.Play(async () =>
        {
          plugin = run.Plugin(KaraokeId);
          run.Configure(plugin);
          // The header is read straight from the bag that the sink stores for this plug-in.
          saved = run.Sink.LoadProperties(plugin)["header"].AsString;
          // a new instance, as in the next start of Quiz Show, reads the saved bag
          var next = (IPlugin)Activator.CreateInstance(plugin.GetType());
          next.Init(run.Sink);
          next.Configure();
        });

        Assert.Equal("Sing, {0}!", saved);
        Assert.Equal(2, seen.Count);
        // Title, points and voting-sound button are locked in the evaluation copy, and colour A
        // starts at its default.
        Assert.Equal("Karaoke!! {0} | Classic locked | 5 locked | -3 locked | ffdc2828 | button locked", seen[0]);
        // The saved header and Gold, ffffd700, come back, and the picked sound unlocks its button.
        Assert.Equal("Sing, {0}! | Classic locked | 5 locked | -3 locked | ffffd700 | button", seen[1]);
        var texts = new ResourceManager("Karaoke.KaraokeResources", plugin.GetType().Assembly);
        // The evaluation message must be shown exactly twice over the two openings.
        Assert.Equal(2, run.Shown.Count(s => s == texts.GetString("EvaluationMessage")));
      }
      File.Delete(music);
    }

    [Fact]
    public void KaraokeVotesOfTheKeypadsAddTheirPointsToTheSingersUnderTheEvaluationWatermark()
    {
      using (var run = new QuizShowRun())
      {
        run.Answer = form =>
        {
          if (form.GetType().FullName == "Karaoke.ConfigForm")
          {
            QuizShowRun.Field<TextBox>(form, "textBoxHeader").Text = "Sing!";
            QuizShowRun.Field<Button>(form, "buttonOK").PerformClick();
            return true;
          }
          if (form.GetType().FullName != "Karaoke.SelectPlayerForm")
            return false;
          var list = QuizShowRun.Field<ListView>(form, "listViewPlayers");
          foreach (ListViewItem item in list.Items)
            item.Selected = ((IPlayer)item.Tag).Keypad == 2;
          QuizShowRun.Field<Button>(form, "buttonOK").PerformClick();
          return true;
        };
        List<string> scores = null;
        bool watermark = false;
        string header = null;
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(KaraokeId);
          run.Configure(plugin);
          run.Run(plugin);
          var screen = run.Form.Controls.Cast<Control>().Single(c => c.GetType().FullName == "Karaoke.KaraokeControl");
          // The watermark counts as shown when the screen is visible and its private _qxl flag is
          // false.
          watermark = screen.Visible && !QuizShowRun.Field<bool>(screen, "_qxl");
          screen.Refresh();
          header = QuizShowRun.Field<string>(screen, "_headerText");
          var start = run.Command("Start Voting");
          var end = run.Command("End Voting");
          Assert.False(end.Enabled);
          // A press before Start Voting must not count.
          run.Keypads.Press(1, new ButtonStates { A = true });
          start.PerformClick();
          run.Keypads.Press(1, new ButtonStates { C = true });
          run.Keypads.Press(1, new ButtonStates { A = true });
          run.Keypads.Press(2, new ButtonStates { B = true });
          // Keypad 3's Red adds nothing to the total of 5.
          run.Keypads.Press(3, new ButtonStates { Red = true });
          run.Keypads.Press(4, new ButtonStates { F = true });
          end.PerformClick();
          // Pressed after End Voting, so it must leave the score unchanged.
          run.Keypads.Press(3, new ButtonStates { A = true });
          // Only players with a non-zero score are listed.
          scores = run.Players.Where(p => p.Score != 0).Select(p => p.Keypad + ": " + p.Score).ToList();
          // Start Voting is enabled again once voting has ended.
          Assert.True(start.Enabled);
        });

        // A +5 (keypad 1's last vote), B +3, F -3: the singer on keypad 2 gets 5, the others nothing
        Assert.Equal(new[] { "2: 5" }, scores);
        Assert.True(watermark);
        // a header without the players' place is shown as it is
        Assert.Equal("Sing!", header);
      }
    }

    [Fact]
    public void ClockConfigurationIsSavedAndReadBack()
    {
      string sound = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
      File.WriteAllBytes(sound, new byte[] { 0xFF, 0xFB, 0x90, 0x00 });
      using (var run = new QuizShowRun())
      {
        var seen = new List<string>();
        run.Answer = form =>
        {
          if (PickFile(form, sound))
            return true;
          if (form.GetType().FullName != "Clock.SettingsForm")
            return false;
          // The nine controls read, in this order, at each opening.
          string[] names = { "radioButtonClock", "radioButtonTimer", "numericUpDownH", "numericUpDownM", "numericUpDownS", "textBoxAnnouncement", "pictureBoxBackground", "buttonClockTickingPlay", "buttonTimerExpiresPlay" };
          seen.Add(Read(form, names));
          QuizShowRun.Field<RadioButton>(form, "radioButtonTimer").Checked = true;
          QuizShowRun.Field<NumericUpDown>(form, "numericUpDownH").Value = 1;
          QuizShowRun.Field<NumericUpDown>(form, "numericUpDownM").Value = 2;
          QuizShowRun.Field<NumericUpDown>(form, "numericUpDownS").Value = 3;
          QuizShowRun.Field<TextBox>(form, "textBoxAnnouncement").Text = "Back in a moment";
          QuizShowRun.Field<PictureBox>(form, "pictureBoxBackground").Image = new Bitmap(4, 3);
          // Browses for the timer-expired sound, which PickFile picks, and then OK saves.
          Click(form, "buttonTimerExpiresBrowse", "buttonOK");
          return true;
        };
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(ClockId);
          run.Configure(plugin);
          // The second Configure opens the dialog showing the saved values.
          run.Configure(plugin);
        });

        Assert.Equal(2, seen.Count);
        // Defaults: clock mode, time fields locked at 0, 5 and 0, an empty announcement, no
        // background, and both play buttons locked.
        Assert.Equal("True | False | 0 locked | 5 locked | 0 locked |  | none | button locked | button locked", seen[0]);
        // Timer mode unlocks the time fields, and the picked sound unlocks only the timer-expired
        // play button.
        Assert.Equal("False | True | 1 | 2 | 3 | Back in a moment | 4x3 | button locked | button", seen[1]);
      }
      File.Delete(sound);
    }
  }
}

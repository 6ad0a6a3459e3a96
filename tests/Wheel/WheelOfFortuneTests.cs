/*
 * Tests the Wheel of Fortune plug-in's configuration dialogs through QuizShowRun. Each test sets
 * an Answer callback that picks out SettingsForm and SetupPrizesForm by type name and queues its
 * clicks with Later. The callback records what those forms show as short strings built by Read and
 * ReadPrizes, and gives false for any other form. run.Play runs the plug-in steps, after which the
 * expected strings pin which values were saved and which controls stay disabled. The last test
 * loads the plug-in assembly directly and checks its list shuffle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Quiz.Tests.PluginsUnity;
using TORVORIO.QX.Plugin;
using Xunit;

namespace Quiz.Tests.Wheel
{
  /// <summary>
  /// The Wheel of Fortune configured from Quiz Show's plug-in manager (the wheel itself is WPF and
  /// does not run under Mono). This machine has no licence: the points stay locked.
  /// </summary>
  public class WheelOfFortuneTests
  {
    /// <summary>
    /// The plug-in identifier run.Plugin looks the wheel up by.
    /// </summary>
    private const string WheelId = "91A49227-3A44-4770-8BCB-AC5ECDC3D1D0";

    private static string Text(IPlugin plugin, string name)
    {
      var assembly = plugin.GetType().Assembly;
      // Reads the plug-in's own resource strings, so the expected messages are the exact texts the
      // plug-in shows.
      return new ResourceManager("WheelOfFortune.Properties.Resources", assembly).GetString(name);
    }

    private static T Field<T>(Form form, string name)
    {
      return QuizShowRun.Field<T>(form, name);
    }

    /// <summary>Runs the action in the dialog's message loop after the watcher's turn, so the dialogs it opens are answered.</summary>
    private static bool Later(Form form, Action action)
    {
      // Returns true so it can serve as the Answer callback's result for a form it takes over.
      form.BeginInvoke(action);
      return true;
    }

    /// <summary>The checked radio buttons and the named numbers of a SettingsForm, "locked" where disabled.</summary>
    private static string Read(Form form)
    {
      var radios = new[] { "radioButtonDrawPrize", "radioButtonDrawTeam", "radioButtonDrawBonusPoints", "radioSelectedPlay", "radioTopXPlays", "radioStopWheel" };
      var numbers = new[] { "numericUpDownPositiveSegments", "numericUpDownNegativeSegments", "numericUpDownKapowSegments", "numericUpDownPositivePoints", "numericPlayerRankingThatStops" };
      // Checked radio names come first, then the five numbers in order. For example,
      // "radioButtonDrawPrize radioSelectedPlay 10L 0L 0L 1L 1L" means draw-prize and
      // selected-play are checked, and all five numbers are disabled.
      return string.Join(" ", radios.Where(r => Field<RadioButton>(form, r).Checked)
        .Concat(numbers.Select(n => Field<NumericUpDown>(form, n)).Select(n => n.Value + (n.Enabled ? "" : "L"))));
    }

    /// <summary>The first rows of a SetupPrizesForm: name, picture, segments, "L" where the win mode is locked.</summary>
    private static string ReadPrizes(Form form)
    {
      // An empty row reads " 1L": no name, no picture, 1 segment, win mode disabled. A row reading
      // "Car+picture 3L" has a name, an image and 3 segments.
      return string.Join(", ", Enumerable.Range(0, 3).Select(i =>
        Field<TextBox[]>(form, "_names")[i].Text + (Field<PictureBox[]>(form, "_pictures")[i].Image != null ? "+picture" : "") + " "
        + Field<NumericUpDown[]>(form, "_repeats")[i].Value + (Field<ComboBox[]>(form, "_winModes")[i].Enabled ? "" : "L")));
    }

    [Fact]
    public void WheelConfigurationWithItsPrizesIsSavedAndReadBackWithThePointsLocked()
    {
      using (var run = new QuizShowRun())
      {
        var seen = new List<string>();
        // Counts SettingsForm openings, so the prizes are edited only during the first Configure
        // and only read back in the second.
        int configure = 0;
        string evaluation = null;
        run.Answer = form =>
        {
          // The prize dialog opens from the settings form's buttonSetupPrizes click and is
          // answered in turn.
          if (form.GetType().Name == "SetupPrizesForm")
            return Later(form, () =>
            {
              seen.Add(ReadPrizes(form));
              if (configure == 1)
              {
                Field<TextBox[]>(form, "_names")[0].Text = "Boat";
                Field<TextBox[]>(form, "_names")[1].Text = "Car";
                Field<PictureBox[]>(form, "_pictures")[1].Image = new Bitmap(8, 8);
                Field<NumericUpDown[]>(form, "_repeats")[1].Value = 3;
              }
              Field<Button>(form, "buttonOK").PerformClick();
            });
          if (form.GetType().Name != "SettingsForm")
            return false;
          configure++;
          return Later(form, () =>
          {
            seen.Add(Read(form));
            Field<RadioButton>(form, "radioButtonDrawPrize").Checked = true;
            Field<Button>(form, "buttonSetupPrizes").PerformClick();
            // After the prizes, the draw switches to bonus points. The segment counts become
            // editable and are set to 12 and 2, while the points themselves stay locked.
            Field<RadioButton>(form, "radioButtonDrawBonusPoints").Checked = true;
            Field<NumericUpDown>(form, "numericUpDownPositiveSegments").Value = 12;
            Field<NumericUpDown>(form, "numericUpDownKapowSegments").Value = 2;
            Field<RadioButton>(form, "radioStopWheel").Checked = true;
            Field<Button>(form, "buttonOK").PerformClick();
          });
        };
        // The second Configure reads back what the first one saved.
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(WheelId);
          evaluation = Text(plugin, "EvaluationMessage");
          run.Configure(plugin);
          run.Configure(plugin);
        });

        // The first pair shows the defaults with blank prizes. The second pair shows the saved
        // choices: segment counts editable, points still locked, Boat and Car with its picture and
        // 3 segments.
        Assert.Equal(new[]
        {
          "radioButtonDrawPrize radioSelectedPlay 10L 0L 0L 1L 1L", " 1L,  1L,  1L",
          "radioButtonDrawBonusPoints radioStopWheel 12 0 2 1L 1L", "Boat 1L, Car+picture 3L,  1L",
        }, seen);
        // The evaluation message appears once per Configure.
        Assert.Equal(2, run.Shown.Count(s => s == evaluation));
      }
    }

    [Fact]
    public void WheelConfigurationSavedBeforeThePointsSettingsKeepsTheirDefaults()
    {
      using (var run = new QuizShowRun())
      {
        var seen = new List<string>();
        run.Answer = form =>
        {
          if (form.GetType().Name != "SettingsForm")
            return false;
          return Later(form, () =>
          {
            seen.Add(Read(form));
            Field<RadioButton>(form, "radioButtonDrawBonusPoints").Checked = true;
            Field<Button>(form, "buttonOK").PerformClick();
          });
        };
        run.Play(async () =>
        {
          IPlugin plugin = run.Plugin(WheelId);
          run.Configure(plugin);
          // the bag as an older version saved it, without the keys of the points and the player selection
          var newer = new[] { "positivepoints", "negativepoints", "kapowpoints", "positivepointsegments", "negativepointsegments", "kapowpointsegments", "topx", "playerrankingthatstops", "drawteamshowprizes" };
          // Copies every stored pair, read from the bag's private _values dictionary, except the
          // keys listed in newer, then saves that reduced bag.
          var older = new TORVORIO.QX.Plugin.Settings.PropertyBag();
          foreach (var pair in QuizShowRun.Field<Dictionary<string, string>>(run.Sink.LoadProperties(plugin), "_values").Where(p => !newer.Contains(p.Key)))
            older[pair.Key].Set(pair.Value);
          run.Sink.SaveProperties(plugin, older);
          run.Configure(plugin);
        });

        // The missing keys fall back to 10, 0 and 0 segments and selected-play, while the saved
        // bonus-points choice is kept.
        Assert.Equal(new[] { "radioButtonDrawPrize radioSelectedPlay 10L 0L 0L 1L 1L", "radioButtonDrawBonusPoints radioSelectedPlay 10 0 0 1L 1L" }, seen);
      }
    }

    [Fact]
    public void SetupPrizesStaysOpenForTooFewTooManyAlikeOrUnnamedPrizes()
    {
      using (var run = new QuizShowRun())
      {
        int setups = 0;
        run.Answer = form =>
        {
          if (form.GetType().Name == "SetupPrizesForm")
          {
            // Captured per dialog: 1 is the wheel prizes, 2 the team prizes.
            int setup = ++setups;
            return Later(form, () =>
            {
              var names = Field<TextBox[]>(form, "_names");
              var ok = Field<Button>(form, "buttonOK");
              names[0].Text = setup == 1 ? "Car" : "Cup";
              names[1].Text = setup == 1 ? "" : "Cup";
              // Each OK here must be refused with a message and leave the dialog open, so the next
              // edit goes to the same dialog; Cancel finally closes it.
              ok.PerformClick();
              names[1].Text = setup == 1 ? "Boat" : "Hat";
              if (setup == 1)
                Field<NumericUpDown[]>(form, "_repeats")[0].Value = 30;
              else
                Field<PictureBox[]>(form, "_pictures")[2].Image = new Bitmap(4, 4);
              ok.PerformClick();
              Field<Button>(form, "buttonCancel").PerformClick();
            });
          }
          if (form.GetType().Name != "SettingsForm")
            return false;
          return Later(form, () =>
          {
            Field<Button>(form, "buttonSetupPrizes").PerformClick();
            // Team drawing is selected before the team prizes dialog is opened.
            Field<RadioButton>(form, "radioButtonDrawTeam").Checked = true;
            Field<Button>(form, "buttonSetupTeamPrizes").PerformClick();
            Field<Button>(form, "buttonCancel").PerformClick();
          });
        };
        IPlugin plugin = null;
        run.Play(async () =>
        {
          plugin = run.Plugin(WheelId);
          run.Configure(plugin);
        });

        // wheel prizes: one prize, then 31 segments; team prizes: one cup twice, then a picture without a name (row 3)
        var messages = new[] { Text(plugin, "TooFewPrizes"), Text(plugin, "TooManyPrizes"), Text(plugin, "TooFewDistinctPrizes"), string.Format(Text(plugin, "NoTextForPrize"), 3) };
        // Only these four messages are compared, and in the order they were shown.
        Assert.Equal(messages, run.Shown.Where(messages.Contains));
      }
    }

    [Fact]
    public void PointsSegmentsAreShuffledInPlace()
    {
      var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", "WheelOfFortune.dll"));
      // AsRandom is closed over int and called through reflection; its return value is ignored, so
      // the check is on the list passed in.
      MethodInfo asRandom = assembly.GetType("WheelOfFortune.ListExtensions").GetMethod("AsRandom").MakeGenericMethod(typeof(int));
      var points = Enumerable.Range(1, 20).ToList();

      asRandom.Invoke(null, new object[] { points });

      // A shuffle of 20 items lands back in order with a chance of 1 in 20!, so this check is
      // sound in practice.
      Assert.NotEqual(Enumerable.Range(1, 20), points);
      // The same twenty values are all still there.
      Assert.Equal(Enumerable.Range(1, 20), points.OrderBy(p => p));
    }
  }
}

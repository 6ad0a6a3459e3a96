/*
 * Drives the editor's file commands and its launch of the quiz show through an EditorRun, which
 * starts MainForm on a fresh configuration folder and records the text of every message box it
 * answers. Private controls are reached by their field names with Get, and private methods are
 * called with Call. Ribbon and backstage items are clicked through BaseItem's non-public
 * PerformClick, followed by a pass of the message loop. The quizzes are copies of the shipped
 * example, built and saved with SlideStore in the run's folder, so the example itself is opened
 * but never saved.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using IQLib;
using Xunit;

namespace Quiz.Tests.Editor
{
  /// <summary>The editor's file commands and the run of the show, each through MainForm as Program.Main starts it.</summary>
  public class EditorStartTests
  {
    /// <summary>
    /// The shipped example, which has five slides; only ExampleOpensFromTheBackstageList opens it
    /// in place, and that test never saves it.
    /// </summary>
    private static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Examples", "GeneralKnowledge.qx");

    /// <summary>Clicks a ribbon, backstage or menu item as the user does.</summary>
    private static void Click(BaseItem item)
    {
      // PerformClick is reached by reflection as a non-public member; DoEvents then runs the
      // handlers queued by the click before the caller asserts anything.
      typeof(BaseItem).GetMethod("PerformClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(item, null);
      Application.DoEvents();
    }

    private static void OpenBackstage(EditorRun run, string tab)
    {
      // The backstage shows when the application button is expanded; the tab is chosen by its
      // field name.
      run.Get<ApplicationButton>("applicationButton").Expanded = true;
      run.Get<SuperTabControl>("superTabControl1").SelectedTab = run.Get<SuperTabItem>(tab);
      Application.DoEvents();
    }

    /// <summary>A copy of the shipped example with <paramref name="extra"/> slides added.</summary>
    private static string CopyOfExample(string folder, int extra)
    {
      // The copy is always named quiz.qx, so a second call in the same folder overwrites it.
      string file = Path.Combine(folder, "quiz.qx");
      using (var store = SlideStore.Load(Example))
      {
        for (int i = 0; i < extra; i++)
        {
          // Each extra slide takes the store's page size and gets the four-answer layout before
          // its question text is set, so the Question item exists.
          var slide = new Question(store, store.SourceDeviceRect);
          slide.format(new OneQuestionFourAnswersSlideFormatter());
          slide.Question.Text = "Extra " + i;
          store.Slides.Add(slide);
        }
        // Saved before the using block disposes the store.
        store.Save(file);
      }
      return file;
    }

    [Fact]
    public void NewQuizIn4To3And16To9()
    {
      using (var run = new EditorRun())
      {
        OpenBackstage(run, "superTabItemNew");
        run.Get<ButtonX>("buttonItemFileNewWidescreen").PerformClick();
        // The widescreen page is 1365 by 768 and the standard page, below, is 1330 by 1000.
        Assert.Equal(new Size(1365, 768), run.Form.Editor.SourceDeviceRect.Size);
        Assert.Equal(1, run.Form.Editor.SlideCount);
        // Creating a quiz closes the backstage.
        Assert.False(run.Get<ApplicationButton>("applicationButton").Expanded);

        OpenBackstage(run, "superTabItemNew");
        run.Get<ButtonX>("buttonItemFileNew").PerformClick();
        Assert.Equal(new Size(1330, 1000), run.Form.Editor.SourceDeviceRect.Size);
        // The new quiz's first slide takes the page size too.
        Assert.Equal(new Size(1330, 1000), run.Form.Editor[0].Rect.Size);
        // A fresh quiz starts unchanged, and creating it shows no message.
        Assert.False(run.Form.Editor.Dirty);
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void QuizOfMoreThanFiveSlidesOpensWithTheLimitMessageInThumbnailsAndTable()
    {
      using (var run = new EditorRun(folder => CopyOfExample(folder, 2)))
      {
        // Five example slides plus two extras make seven. The editor shows a single message about
        // the limit, still loads all seven, and then disables saving and the property grid.
        Assert.Contains("more than 5 slides", run.Messages.Single());
        Assert.Equal(7, run.Form.Editor.SlideCount);
        Assert.Equal(7, run.Form.ThumbNails.GetThumbnailCache().Count);
        Assert.False(run.Get<ButtonItem>("buttonItemFileSave").Enabled);
        Assert.False(run.Form.PropertyGrid.Enabled);

        Click(run.Get<ButtonItem>("buttonItemQuickViewTable"));
        Assert.True(run.Form.Grid.Visible);
        // Eight rows: one header row and one row per slide. Row r shows slide r - 1, so row 2
        // holds slide 1's question and row 7 holds the last extra slide.
        Assert.Equal(8, run.Form.Grid.Grid.RowsCount);
        Assert.Equal("What is the capital of Australia?", run.Form.Grid.Grid[2, 1].Value);
        Assert.Equal("Extra 1", run.Form.Grid.Grid[7, 1].Value);

        run.Form.Grid.Grid.Selection.SelectCell(new SourceGrid.Position(4, 1), true);
        // Selecting row 4 moves the editor to slide 3, following the same row-to-slide offset.
        Assert.Equal(3, run.Form.Editor.CurrentSlide);
      }
    }

    [Fact]
    public void ExampleOpensFromTheBackstageList()
    {
      using (var run = new EditorRun())
      {
        OpenBackstage(run, "superTabItemRecentFiles");
        var examples = run.Get<ItemPanel>("itemPanelExamples").Items.Cast<ButtonItem>().ToList();
        // Each example button carries its file path in Tag.
        Click(examples.Single(e => Path.GetFileName((string)e.Tag) == "GeneralKnowledge.qx"));

        // The example opens in place, so the editor's file name is the shipped path.
        Assert.Equal(Example, run.Form.Editor.FileName);
        Assert.Equal(5, run.Form.Editor.SlideCount);
        Assert.Empty(run.Messages);
        Assert.Equal("Which planet is known as the Red Planet?", run.Form.Editor.Slide.Question.Text);
        Assert.Contains("GeneralKnowledge.qx", run.Form.Text);
      }
    }

    [Fact]
    public void SavedQuizLoadsBackEqual()
    {
      using (var run = new EditorRun())
      {
        string file = CopyOfExample(run.Folder, 0);
        // OpenFile is private and is called through reflection.
        run.Call("OpenFile", file);
        // The thumbnail strip and the editor are both moved to slide 1, so the points value below
        // goes to that slide.
        run.Form.ThumbNails.SelectThumbNail(1);
        run.Form.Editor.GotoSlide(1);
        // Changing the points input marks the quiz as changed.
        run.Get<DevComponents.Editors.IntegerInput>("integerInputPointsAtStart").Value = 25;
        Assert.True(run.Form.Editor.Dirty);

        // The file already has a name, so QuickSave writes to it without a dialog, and the load
        // below reads that same path.
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        Assert.False(run.Form.Editor.Dirty);
        using (var saved = SlideStore.Load(file))
        using (var example = SlideStore.Load(Example))
        {
          Assert.Equal(25, saved[1].Points);
          Assert.Equal(example.Slides.Select(s => s.Question.Text), saved.Slides.Select(s => s.Question.Text));
          Assert.Equal(example.Slides.Select(s => s.CorrectAnswer), saved.Slides.Select(s => s.CorrectAnswer));
          // Saving records the licence type as "Evaluation".
          Assert.Equal("Evaluation", saved.MetaData.LicenseType);
        }
      }
    }

    /// <summary>
    /// A protected quiz opens only under its creator's licence; another licence is told whether the
    /// quiz may still be played (before its expiry date) or not.
    /// </summary>
    [Fact]
    public void ProtectedQuizOpensOnlyUnderItsCreatorsLicence()
    {
      using (var run = new EditorRun())
      {
        string file = Path.Combine(run.Folder, "protected.qx");
        // Rewrites the file with a licence key, a creator key and an expiry date counted in days
        // from today, so each call replaces the previous protection.
        Action<string, int> protect = (creator, days) =>
        {
          using (var store = SlideStore.Load(Example))
          {
            store.MetaData.LicenseKey = "QUIZ-KEY";
            store.MetaData.CreatorKey = creator;
            store.MetaData.ExpirationDate = DateTime.Today.AddDays(days);
            store.Save(file);
          }
        };

        // Expiring today brings the "can still play" message, and expiring yesterday brings the
        // plain protected message. Neither opens the quiz: the file name stays empty and the
        // single slide of the new quiz remains.
        protect("ANOTHER-COMPUTER", 0);
        run.Call("OpenFile", file);
        protect("ANOTHER-COMPUTER", -1);
        run.Call("OpenFile", file);

        Assert.Equal(new[] { global::IQLib.Resources.ProtectedQuizCanPlay, global::IQLib.Resources.ProtectedQuiz }, run.Messages);
        Assert.Equal(string.Empty, run.Form.Editor.FileName);
        Assert.Equal(1, run.Form.Editor.SlideCount);

        // With the creator key set to this computer's licence ID, the quiz opens even though it
        // expired yesterday, and no further message is added.
        protect(new QXC.LV().GetLicenseID(), -1);
        run.Call("OpenFile", file);
        Assert.Equal(file, run.Form.Editor.FileName);
        Assert.Equal(2, run.Messages.Count);
      }
    }

    [Fact]
    public void TestCurrentSlideSavesTheRunCopyAndStartsQuizShow()
    {
      using (var run = new EditorRun())
      {
        string file = CopyOfExample(run.Folder, 0);
        run.Call("OpenFile", file);
        run.Form.ThumbNails.SelectThumbNail(2);
        run.Form.Editor.GotoSlide(2);
        // The run copy _run.qx is read from the local application data folder, which is created
        // here so the path exists.
        string localData = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)).FullName;
        var before = Process.GetProcesses().Select(p => p.Id).ToList();

        Click(run.Get<ButtonItem>("buttonItemTestCurrentSlide"));

        using (var copy = SlideStore.Load(Path.Combine(localData, "_run.qx")))
        {
          // The run copy holds all five slides, not only the current one.
          Assert.Equal(5, copy.Count);
        }
        Process show = null;
        string arguments = null;
        // Polls up to 50 times at 100 ms, about five seconds, for a process that started after the
        // click and whose command line names Quiz Show.exe and the edited file.
        for (int wait = 0; wait < 50 && show == null; wait++)
        {
          Thread.Sleep(100);
          foreach (var process in Process.GetProcesses().Where(p => !before.Contains(p.Id)))
          {
            // /proc/<id>/cmdline separates arguments with NUL characters; turning them into spaces
            // lets Contains match. A process without that file yields an empty string and never
            // matches.
            string commandLine = File.Exists("/proc/" + process.Id + "/cmdline") ? File.ReadAllText("/proc/" + process.Id + "/cmdline").Replace('\0', ' ') : string.Empty;
            if (commandLine.Contains("Quiz Show.exe") && commandLine.Contains("-studiofile=" + file))
            {
              show = process;
              arguments = commandLine;
            }
          }
        }
        Assert.NotNull(show);
        // The show is killed before the argument asserts, so a failing assert cannot leave it
        // running.
        show.Kill();
        Assert.Contains("_run.qx", arguments);
        Assert.Contains("-nosnapshot", arguments);
        Assert.Contains("-windowed", arguments);
        // The start slide, 2, is the slide selected before the click.
        Assert.Contains("-startwith=2", arguments);
      }
    }

    [Fact]
    public void ClosingWithChangesAsksToSave()
    {
      using (var run = new EditorRun())
      {
        string file = CopyOfExample(run.Folder, 0);
        run.Call("OpenFile", file);
        run.Form.Editor.MarkDirty();

        // Cancel keeps the form open. The question names the file, quiz.qx.
        run.Answer = text => DialogResult.Cancel;
        run.Form.Close();
        Assert.Contains("quiz.qx", run.Messages.Single());
        Assert.False(run.Form.IsDisposed);

        // No closes the form without saving and adds the second recorded message.
        run.Answer = text => DialogResult.No;
        run.Form.Close();
        Assert.Equal(2, run.Messages.Count);
        Assert.True(run.Form.IsDisposed);
      }
    }

    [Fact]
    public void ClosingANewQuizWithChangesAsksToSave()
    {
      using (var run = new EditorRun())
      {
        run.Form.Editor.MarkDirty();
        // Any other window that appears, such as a file dialog, is cancelled.
        run.Dialog = form => form.DialogResult = DialogResult.Cancel;

        run.Answer = text => DialogResult.Cancel;
        run.Form.Close();
        // An unnamed quiz is called "New quiz" in the question.
        Assert.Contains("New quiz", run.Messages.Single());
        Assert.False(run.Form.IsDisposed);

        run.Answer = text => DialogResult.No;
        run.Form.Close();
        Assert.Equal(2, run.Messages.Count);
        Assert.True(run.Form.IsDisposed);
      }
    }
  }
}

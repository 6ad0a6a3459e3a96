/*
 * Drives the editor through EditorRun and clicks ribbon items, either through DotNetBar's
 * non-public PerformClick via Click or through ButtonX.PerformClick. Before each click a test sets
 * run.Dialog, so the delegate fills in and closes the modal form that the command opens. The test
 * then checks the files, reloaded quiz, labels or messages that the command left behind. ExampleOf
 * cuts the bundled example down to a few slides, so exports stay small and their counts are fixed,
 * and Field reads the private controls of those forms by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using IQ;
using IQLib;
using Ionic.Zip;
using OfficeOpenXml;
using Quiz.Tests.Editor;
using Quiz.Tests.EditorEditing;
using Xunit;

namespace Quiz.Tests.EditorExport
{
  /// <summary>The editor's exports, import, quiz properties, tools, licence and log file commands, clicked as in the ribbon.</summary>
  public class EditorExportTests
  {
    /// <summary>
    /// Binding flags for reaching non-public instance members of DotNetBar items and of the dialog
    /// forms.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    private static readonly string Example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Examples", "GeneralKnowledge.qx");

    private static void Click(BaseItem item)
    {
      // BaseItem.PerformClick is invoked by reflection, and DoEvents then runs the pending
      // messages so the command's queued work is done before the test asserts.
      typeof(BaseItem).GetMethod("PerformClick", Members).Invoke(item, null);
      Application.DoEvents();
    }

    /// <summary>The example's first <paramref name="slides"/> slides, saved in the run's folder.</summary>
    private static string ExampleOf(string folder, int slides)
    {
      string file = Path.Combine(folder, "quiz.qx");
      using (var store = SlideStore.Load(Example))
      {
        // Keeps slides 0 to slides-1; for example, asking for 3 from a 12-slide example removes 9
        // slides starting at index 3.
        store.Slides.RemoveRange(slides, store.Count - slides);
        store.Save(file);
      }
      return file;
    }

    private static T Field<T>(object owner, string name)
    {
      // GetField returns null for a wrong name, and the GetValue call on it then throws, so a
      // renamed field fails the test at once.
      return (T)owner.GetType().GetField(name, Members).GetValue(owner);
    }

    [Fact]
    public void ThreeSlidesExportToAPdfOfSlidePicturesAndText()
    {
      using (var run = new EditorRun(folder => ExampleOf(folder, 3)))
      {
        string pdf = Path.Combine(run.Folder, "quiz.pdf");
        run.Dialog = form =>
        {
          Field<TextBox>(form, "textBoxTargetFile").Text = pdf;
          Field<RadioButton>(form, "radioButtonFourSlidesPerPage").Checked = true;
          // UpdateUI is invoked after the controls are changed and before OK, so the form acts on
          // the new target file and layout.
          form.GetType().GetMethod("UpdateUI", Members).Invoke(form, null);
          Field<Button>(form, "buttonOK").PerformClick();
        };
        run.Get<ButtonX>("buttonItemExportToPDF").PerformClick();

        // Code page 1252 gives one char per byte, so string offsets equal file byte offsets, which
        // the cross-reference check below relies on.
        string text = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes(pdf));
        Assert.StartsWith("%PDF-1.4", text);
        // The page tree holds exactly two pages, objects 4 and 9.
        Assert.Contains("/Type /Pages /Kids [4 0 R 9 0 R] /Count 2", text);
        // One RGB JPEG image object per exported slide, three in all.
        Assert.Equal(3, Regex.Matches(text, "/Subtype /Image /Width \\d+ /Height \\d+ /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode").Count);
        Assert.Contains("(2. What is the capital of Australia?) Tj", text);
        Assert.Contains("(C. Canberra) Tj", text);
        // Every object stands where the cross-reference table says.
        var xref = text.Substring(int.Parse(Regex.Match(text, "startxref\n(\\d+)").Groups[1].Value));
        // Each in-use entry is a ten-digit offset, generation 00000 and n, so ten matches mean
        // objects 1 to 10; the free entry for object 0 does not match the pattern.
        var offsets = Regex.Matches(xref, "(\\d{10}) 00000 n").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToList();
        Assert.Equal(10, offsets.Count);
        // For entry i the text at its offset must read i+1 followed by " 0 obj"; the length taken
        // is the digits of i+1 plus six, so object 10 takes 8 characters.
        Assert.All(offsets.Select((offset, i) => text.Substring(offset, (i + 1).ToString().Length + 6)), (obj, i) => Assert.Equal((i + 1) + " 0 obj", obj));
      }
    }

    [Fact]
    public void HtmlAndExcelExportsHoldEveryQuestionAndAnswer()
    {
      using (var run = new EditorRun(folder => ExampleOf(folder, 5)))
      {
        string html = Path.Combine(run.Folder, "quiz.htm");
        string excel = Path.Combine(run.Folder, "quiz.xlsx");
        // FileDialogs.Choose answers the save dialog with the target path, and the delegate is
        // replaced before each export.
        run.Dialog = form => FileDialogs.Choose(form, html);
        run.Get<ButtonX>("buttonItemExportToHTML").PerformClick();
        run.Dialog = form => FileDialogs.Choose(form, excel);
        run.Get<ButtonX>("buttonItemExportToExcel").PerformClick();

        string page = File.ReadAllText(html);
        // The HTML export must write one slide*.png per slide, five here, into quiz_files next to
        // the page.
        Assert.Equal(5, Directory.GetFiles(Path.Combine(run.Folder, "quiz_files"), "slide*.png").Length);
        using (var package = new ExcelPackage(new FileInfo(excel)))
        {
          var sheet = package.Workbook.Worksheets[1];
          // Cells are 1-based: row 1 holds the ten header names of
          // SlideEditorControl.ExcelColumns, and slide i sits on row i + 2.
          Assert.Equal(SlideEditorControl.ExcelColumns, Enumerable.Range(1, 10).Select(c => sheet.Cells[1, c].Text));
          var slides = run.Form.Editor.Store.Slides;
          for (int i = 0; i < slides.Count; i++)
          {
            // Question paragraphs are compared HTML-encoded, while answers are matched as the raw
            // text inside li elements.
            Assert.Contains("<p>" + System.Net.WebUtility.HtmlEncode(slides[i].Question.Text) + "</p>", page);
            Assert.Equal(slides[i].Question.Text, sheet.Cells[i + 2, 1].Text);
            for (int a = 0; a < slides[i].AnswerCount; a++)
            {
              Assert.Contains("<li>" + slides[i].Answer(a).Text + "</li>", page);
              // Answer a is in column a + 2, and column 9 holds the correct-answer letter.
              Assert.Equal(slides[i].Answer(a).Text, sheet.Cells[i + 2, a + 2].Text);
            }
            Assert.Equal(slides[i].CorrectAnswer, sheet.Cells[i + 2, 9].Text);
          }
        }
      }
    }

    [Fact]
    public void TheTemplateImportsIntoSlidesUpToTheFiveSlideLimit()
    {
      using (var run = new EditorRun())
      {
        run.Dialog = form => FileDialogs.Choose(form, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quiztemplate.xlsx"));
        run.Get<ButtonX>("buttonItemImportFromExcel").PerformClick();

        var editor = run.Form.Editor;
        // The template holds four slides, so the first import into the empty quiz gives four.
        Assert.Equal(4, editor.SlideCount);
        Assert.Equal("How many legs does a spider have?", editor[2].Question.Text);
        Assert.Equal(new[] { "Six", "Eight", "Ten" }, Enumerable.Range(0, editor[2].AnswerCount).Select(a => editor[2].Answer(a).Text));
        // CorrectAnswer is a letter; B is the second answer, Eight.
        Assert.Equal("B", editor[2].CorrectAnswer);
        Assert.Equal(2, editor[3].AnswerCount);
        Assert.True(editor.Dirty);
        Assert.Empty(run.Messages);

        // A second import of the same four would make eight slides, but the editor stops at five
        // and reports the limit in exactly one message.
        run.Get<ButtonX>("buttonItemImportFromExcel").PerformClick();
        Assert.Equal(5, editor.SlideCount);
        Assert.Equal("What is the largest ocean on Earth?", editor[4].Question.Text);
        Assert.Contains("at most 5 slides", run.Messages.Single());

        // A refused import adds nothing and leaves the quiz unchanged.
        editor.Dirty = false;
        run.Get<ButtonX>("buttonItemImportFromExcel").PerformClick();
        Assert.False(editor.Dirty);
      }
    }

    [Fact]
    public void ProtectionSetInPropertiesIsSavedWithThisComputersCreatorKey()
    {
      using (var run = new EditorRun(folder => ExampleOf(folder, 5)))
      {
        var expires = DateTime.Today.AddDays(30);
        // The properties are set through PropertiesForm's own properties, and the dialog is closed
        // with OK.
        run.Dialog = form =>
        {
          ((PropertiesForm)form).LicenseKey = "QUIZ-KEY-1";
          ((PropertiesForm)form).ExpirationDate = expires;
          form.DialogResult = DialogResult.OK;
        };
        Click(run.Get<ButtonItem>("buttonItemFileOptions"));
        // QuickSave writes to Editor.FileName, which is then loaded into a fresh store.
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        using (var saved = SlideStore.Load(run.Form.Editor.FileName))
        {
          Assert.Equal("QUIZ-KEY-1", saved.MetaData.LicenseKey);
          Assert.Equal(expires, saved.MetaData.ExpirationDate);
          // CreatorKey must equal what new QXC.LV().GetLicenseID() returns in this same process.
          Assert.Equal(new QXC.LV().GetLicenseID(), saved.MetaData.CreatorKey);
        }
      }
    }

    [Fact]
    public void ToolsButtonStartsQuizSetup()
    {
      using (var run = new EditorRun())
      {
        // Process IDs that exist before the click, so that only a process started afterwards is
        // taken.
        var before = Process.GetProcesses().Select(p => p.Id).ToList();
        Click(run.Get<ButtonItem>("buttonItemQuizSetup"));

        Process setup = null;
        // Polls up to 50 times at 100 ms, about five seconds, reading the /proc command line of
        // each new process; this only works where /proc exists.
        for (int wait = 0; wait < 50 && setup == null; wait++)
        {
          Thread.Sleep(100);
          setup = Process.GetProcesses().Where(p => !before.Contains(p.Id))
            .FirstOrDefault(p => File.Exists("/proc/" + p.Id + "/cmdline") && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("Quiz Setup.exe"));
        }
        Assert.NotNull(setup);
        // The started process is killed so it does not outlive the test.
        setup.Kill();
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void LogFilesZipIntoLogfilesZipAndMailFallsBackToTheFolder()
    {
      using (var run = new EditorRun())
      {
        // Logs an exception first, so the log folder has a log to pack.
        Utils.LogException(new Exception("a logged error"));
        // Both name lists are sorted, because only the set of entries is compared, not their
        // order.
        var logs = Directory.GetFiles(QXEnvironment.LogFolder, "*.log").Select(Path.GetFileName).OrderBy(n => n).ToList();
        Click(run.Get<ButtonItem>("buttonItemSendDiagnostics"));

        string zip = Path.Combine(QXEnvironment.LogFolder, "logfiles.zip");
        using (var archive = ZipFile.Read(zip))
        {
          Assert.Equal(logs, archive.Entries.Select(e => e.FileName).OrderBy(n => n));
        }
        // The first message shown must contain the full path of the zip.
        Assert.Contains(zip, run.Messages.First());
      }
    }

    [Fact]
    public void UploadDiagnosticsSendsTheLogFilesToTheDestinationOfTheSettings()
    {
      using (var run = new EditorRun())
      {
        Utils.LogException(new Exception("a logged error"));
        string destination = Directory.CreateDirectory(Path.Combine(run.Folder, "support")).FullName;
        // Settings.Default is reached by reflection from the main form's assembly, and its DF
        // value is pointed at the run's support folder.
        var settings = (System.Configuration.ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("IQ.Properties.Settings").GetProperty("Default").GetValue(null);
        settings["DF"] = destination;
        // Yes answers the dialog that the upload command shows.
        run.Dialog = form => form.DialogResult = DialogResult.Yes;
        try
        {
          Click(run.Get<ButtonItem>("buttonItemUploadDiagnostics"));
        }
        finally
        {
          // DF is reset in finally, because Settings.Default is shared by every test in this
          // process.
          settings["DF"] = string.Empty;
        }

        string[] sent = Directory.GetFiles(destination);
        Assert.Contains(Path.Combine(destination, "errors.log"), sent);
        // The status label counts every file in the destination; for example, 3 files give
        // "Diagnostics uploaded: 3 files.".
        Assert.Equal(string.Format("Diagnostics uploaded: {0} files.", sent.Length), run.Get<LabelItem>("toolStripStatusLabel").Text);
        Assert.Empty(run.Messages);
      }
    }

    [Fact]
    public void ActivationIsRefusedWithTheServersMessage()
    {
      using (var run = new EditorRun())
      {
        string status = null;
        run.Dialog = form =>
        {
          // Controls.Find with false searches only the dialog's direct children, and Single fails
          // if the name is missing or repeated.
          form.Controls.Find("textBoxKey", false).Single().Text = "ABCD-EFGH";
          ((Button)form.Controls.Find("buttonActivate", false).Single()).PerformClick();
          // The status is read before Cancel closes the dialog.
          status = form.Controls.Find("labelStatus", false).Single().Text;
          form.DialogResult = DialogResult.Cancel;
        };
        run.Get<ButtonX>("buttonLicenseActivate").PerformClick();

        Assert.Equal("The licence server refused the activation of this key.", status);
        // After the refusal, the licence-move button stays disabled and the label still reports an
        // evaluation copy.
        Assert.False(run.Get<ButtonX>("buttonLicenseMove").Enabled);
        Assert.StartsWith("Not licensed: evaluation copy.", run.Get<LabelX>("labelLicenseStatus").Text);
      }
    }
  }
}

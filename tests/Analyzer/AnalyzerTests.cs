/*
 * Tests the Analyzer's windows end to end by driving real forms: each test points XDG_CONFIG_HOME
 * at a fresh temporary folder, writes results files into its QuizXpress/Scores subfolder, then
 * clicks buttons and tool bar items and reads the forms' private controls by reflection. Modal
 * dialogs block the click that opens them, so a WinForms timer started before the click finds the
 * dialog from inside its own message loop and answers it. Dispose removes the temporary folder,
 * and each test restores the environment variable in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using OfficeOpenXml;
using Xunit;
using ZedGraph;

using Analyzer;

namespace Quiz.Tests.Analyzer
{
    public class AnalyzerTests : IDisposable
    {
        // A results file in the form Quiz Show's AnalyzerExporter writes: two demographic groups, a
        // title slide before the questions (indexes 2, 3, 5), a red-button (R) response and a missing response.
        const string Results = @"<?xml version=""1.0"" encoding=""utf-8""?>
<analyzer version=""1.0"">
  <session keypads=""4"" date=""2024-12-14 10:15:00Z"" location="""" file=""C:\Quizzes\Demo.qx"" />
  <teams>
    <team id=""1"" name=""Red Foxes"" avatar="""" score=""200"" time-used=""8200"" buzzer-id=""1"" group=""North"" />
    <team id=""2"" name=""Blue Owls"" avatar="""" score=""250"" time-used=""6400.5"" buzzer-id=""2"" group=""South"" />
    <team id=""3"" name=""Green Bees"" avatar="""" score=""50"" time-used=""5100"" buzzer-id=""3"" group=""North"" />
    <team id=""4"" name=""Gold Cats"" avatar="""" score=""-100"" time-used=""9900"" buzzer-id=""4"" group=""South"" />
  </teams>
  <questions>
    <question type=""abcd"" index=""2"" text=""Which planet is closest to the sun?"" points-at-start=""100"" points-at-end=""100"" voting=""false"" answer-time=""20"" category=""Science"">
      <answers>
        <answer text=""Venus"" answer=""A"" correct=""false"" points=""-50"" />
        <answer text=""Mercury"" answer=""B"" correct=""true"" points=""100"" />
        <answer text=""Mars"" answer=""C"" correct=""false"" points=""-50"" />
      </answers>
      <responses>
        <response team-id=""1"" team-name=""Red Foxes"" answer=""B"" score=""100"" points=""100"" time=""3100"" />
        <response team-id=""2"" team-name=""Blue Owls"" answer=""B"" score=""100"" points=""100"" time=""2400"" />
        <response team-id=""3"" team-name=""Green Bees"" answer=""A"" score=""-50"" points=""-50"" time=""1900"" />
        <response team-id=""4"" team-name=""Gold Cats"" answer=""C"" score=""-50"" points=""-50"" time=""4500"" />
      </responses>
    </question>
    <question type=""abcd"" index=""3"" text=""How many legs has a spider?"" points-at-start=""100"" points-at-end=""100"" voting=""false"" answer-time=""20"" category=""Nature"">
      <answers>
        <answer text=""Six"" answer=""A"" correct=""false"" points=""-50"" />
        <answer text=""Eight"" answer=""B"" correct=""false"" points=""-50"" />
        <answer text=""Ten"" answer=""C"" correct=""false"" points=""-50"" />
        <answer text=""Eight pairs"" answer=""D"" correct=""false"" points=""-50"" />
      </answers>
      <responses>
        <response team-id=""1"" team-name=""Red Foxes"" answer=""A"" score=""50"" points=""-50"" time=""5100"" />
        <response team-id=""2"" team-name=""Blue Owls"" answer=""R"" score=""100"" points=""0"" time=""4000"" />
        <response team-id=""3"" team-name=""Green Bees"" answer=""D"" score=""-100"" points=""-50"" time=""3200"" />
      </responses>
    </question>
    <question type=""abcd"" index=""5"" text=""Which is the largest ocean?"" points-at-start=""150"" points-at-end=""150"" voting=""false"" answer-time=""20"" category=""Geography"">
      <answers>
        <answer text=""Atlantic"" answer=""A"" correct=""false"" points=""-50"" />
        <answer text=""Pacific"" answer=""B"" correct=""true"" points=""150"" />
      </answers>
      <responses>
        <response team-id=""1"" team-name=""Red Foxes"" answer=""B"" score=""200"" points=""150"" time=""2000"" />
        <response team-id=""2"" team-name=""Blue Owls"" answer=""B"" score=""250"" points=""150"" time=""1500"" />
        <response team-id=""3"" team-name=""Green Bees"" answer=""B"" score=""50"" points=""150"" time=""1800"" />
        <response team-id=""4"" team-name=""Gold Cats"" answer=""A"" score=""-100"" points=""-50"" time=""3000"" />
      </responses>
    </question>
  </questions>
</analyzer>
";
        /// <summary>
        /// Teams by their score attribute, highest first (250, 200, 50, -100); the team list, the
        /// team report and the Scores sheet are all expected in this order.
        /// </summary>
        static readonly string[] Ranking = { "Blue Owls", "Red Foxes", "Green Bees", "Gold Cats" };

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, named with
        /// a dash-free GUID, and Dispose deletes it afterwards.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "AnalyzerTests" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Writes the XML at a path relative to _dir, creating any missing folders first, and
        /// returns the full path so a caller can change its time stamp.
        /// </summary>
        string WriteResults(string name, string xml = Results)
        {
            string path = Path.Combine(_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Reads a private instance field, such as a designer control, by name; only fields
        /// declared on the object's own runtime type are found, and any other name makes GetField
        /// return null and the call throw NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            // Directory.Delete throws on a folder that was never created.
            if (Directory.Exists(_dir))
            {
                Directory.Delete(_dir, true);
            }
        }

        [Fact]
        public void FileListShowsScoreFolderNewestFirstAndDeletesAfterConfirmation()
        {
            // the score folder lies under the application data folder, which Mono takes from XDG_CONFIG_HOME
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            try
            {
                // the settings file the suite's first run writes; FileForm reloads it
                iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppDomain.CurrentDomain.BaseDirectory);
                string older = WriteResults(Path.Combine("QuizXpress", "Scores", "older.xml"));
                // Back-dating older.xml by an hour fixes the newest-first order as newer.xml,
                // older.xml however quickly the two writes follow each other.
                File.SetLastWriteTime(older, DateTime.Now.AddHours(-1));
                WriteResults(Path.Combine("QuizXpress", "Scores", "newer.xml"));
                using (FileForm form = new FileForm())
                {
                    form.Show();
                    ListView list = Field<ListView>(form, "lvFileList");
                    Assert.Equal(new[] { "newer.xml", "older.xml" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));

                    // answer the confirmation with Yes
                    Timer timer = new Timer() { Interval = 100 };
                    // Polls every 100 ms for a modal form other than the list window, stops itself
                    // and answers Yes, which closes that dialog and lets PerformClick below
                    // return.
                    timer.Tick += (s, e) =>
                    {
                        Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
                        if (box != null)
                        {
                            timer.Stop();
                            box.DialogResult = DialogResult.Yes;
                        }
                    };
                    // Started before the click because the confirmation is modal: PerformClick
                    // does not return until the dialog closes, and Tick runs inside the dialog's
                    // message loop.
                    timer.Start();
                    list.Items[1].Selected = true;
                    Field<Button>(form, "buttonDelete").PerformClick();

                    // Both the file on disk and its list entry must be gone once the Yes reply is
                    // handled.
                    Assert.False(File.Exists(older));
                    Assert.Equal(new[] { "newer.xml" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                }
            }
            finally
            {
                // Restored even when an assertion throws, so later tests see the caller's value; a
                // null value removes the variable.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }

        /// <summary>Answers the next dialog the main window shows, from the dialog's own loop.</summary>
        static void Answer(MainForm main, Action<Form> answer)
        {
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only a visible modal form counts, so a hidden or modeless window such as an MDI
                // child is not taken for the dialog.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != main && f.Visible && f.Modal);
                if (dialog != null)
                {
                    // Disposed before answering so it fires only once; Answer must be called
                    // before the click that opens the dialog, since that click blocks until the
                    // dialog closes.
                    timer.Dispose();
                    answer(dialog);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Finds the single DataGridView inside the report's reportViewer1 control and its single
        /// column with the given header, and returns that column's values row by row; Single throws
        /// if either is missing or repeated.
        /// </summary>
        static string[] Column(Form report, string column)
        {
            DataGridView grid = Field<Control>(report, "reportViewer1").Controls.OfType<DataGridView>().Single();
            int c = grid.Columns.Cast<DataGridViewColumn>().Single(col => col.HeaderText == column).Index;
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[c].Value).ToArray();
        }

        /// <summary>
        /// The Analyzer as Program.Main starts it: Open lists the score folder and opens the chosen file
        /// as a document; the tool bar runs the reports and the Excel export on the active document.
        /// </summary>
        [Fact]
        public void OpenedResultsShowTheirDocumentReportsAndExportToExcel()
        {
            string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _dir);
            try
            {
                iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppDomain.CurrentDomain.BaseDirectory);
                // A copy of the results with no group attribute on any team, used to check the
                // export without demographic sheets.
                XmlDocument plain = new XmlDocument();
                plain.LoadXml(Results);
                foreach (XmlElement team in plain.SelectNodes("//team"))
                {
                    team.RemoveAttribute("group");
                }
                WriteResults(Path.Combine("QuizXpress", "Scores", "results.xml"));
                // results.xml is newer and plain.xml back-dated an hour, so the newest-first list
                // puts results at index 0 and plain at index 1, the indexes given to open.
                File.SetLastWriteTime(WriteResults(Path.Combine("QuizXpress", "Scores", "plain.xml"), plain.OuterXml), DateTime.Now.AddHours(-1));
                string file = Path.Combine(_dir, "export.xlsx");
                using (MainForm main = new MainForm())
                {
                    main.Show();
                    ToolStripItemCollection tools = main.Controls.OfType<ToolStrip>().Single().Items;
                    // Arranges for the file list to select the item and press Open, then clicks
                    // the tool bar's Open, which blocks until that modal list closes.
                    Action<int> open = item =>
                    {
                        Answer(main, form =>
                        {
                            Field<ListView>(form, "lvFileList").Items[item].Selected = true;
                            Field<Button>(form, "buttonOpen").PerformClick();
                        });
                        tools["Open"].PerformClick();
                    };
                    Action export = () =>
                    {
                        Answer(main, form => global::Quiz.Tests.EditorEditing.FileDialogs.Choose(form, file));
                        tools["Export"].PerformClick();
                    };

                    open(0);
                    DocForm doc = (DocForm)main.ActiveMdiChild;
                    // The document is titled with the file name without its extension.
                    Assert.Equal("results", doc.Text);
                    Assert.Equal(Ranking, Field<ListView>(doc, "lvTeams").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
                    CurveItem scores = Field<ZedGraphControl>(doc, "chartScores").GraphPane.CurveList[0];
                    Assert.Equal(new[] { 250.0, 200, 50, -100 }, Enumerable.Range(0, scores.Points.Count).Select(i => scores.Points[i].Y));

                    ListView questions = Field<ListView>(doc, "lvQuestions");
                    Assert.Equal(new[] { "2", "3", "5" }, questions.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // votes for A, B, C, D of the first question
                    Assert.Equal(new[] { "1", "2", "1", "0" }, questions.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(3).Select(s => s.Text));

                    // Switches to the second tab, then selects the spider question (index 3),
                    // whose responses fill the grid and the chart.
                    Field<TabControl>(doc, "tabs").SelectedIndex = 1;
                    questions.Items[1].Selected = true;
                    DataGridView grid = Field<DataGridView>(doc, "gridResponses");
                    // Gold Cats sent no response to this question, so the grid has three rows, in
                    // the file's order.
                    Assert.Equal(new[] { "Red Foxes", "Blue Owls", "Green Bees" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
                    Assert.Equal("R", grid.Rows[1].Cells["Answer"].Value);
                    CurveItem votes = Field<ZedGraphControl>(doc, "chartResponses").GraphPane.CurveList[0];
                    // A from Red Foxes and D from Green Bees; Blue Owls' R falls on none of the
                    // four answer bars.
                    Assert.Equal(new[] { 1.0, 0, 0, 1 }, Enumerable.Range(0, votes.Points.Count).Select(i => votes.Points[i].Y));

                    tools["TeamReport"].PerformClick();
                    Assert.Equal(Ranking, Column(main.ActiveMdiChild, "Team"));
                    // The report became the active MDI child and the tool bar acts on the active
                    // document, so doc must be activated again.
                    doc.Activate();
                    tools["QuestionReport"].PerformClick();
                    // Teams answering B: Red Foxes and Blue Owls on question 2, none on 3, three
                    // teams on 5.
                    Assert.Equal(new[] { "2", "0", "3" }, Column(main.ActiveMdiChild, "B"));

                    doc.Activate();
                    export();
                    using (ExcelPackage package = new ExcelPackage(new FileInfo(file)))
                    {
                        ExcelWorksheets sheets = package.Workbook.Worksheets;
                        Assert.Equal(new[] { "Scores", "Response", "Demographic Scores", "Demographic Responses" }, sheets.Select(s => s.Name));
                        Assert.Equal(Ranking, Enumerable.Range(2, 4).Select(r => sheets["Scores"].Cells[r, 2].Value));
                        // Blue Owls' row: its id and buzzer id are both 2, its score 250 and its
                        // time used 6400.5, kept with its fraction.
                        Assert.Equal(new[] { "2", "250", "6400.5" }, Enumerable.Range(3, 3).Select(c => sheets["Scores"].Cells[2, c].Value));

                        ExcelWorksheet response = sheets["Response"];
                        Assert.Equal("B (Mercury)", response.Cells[2, 4].Value);
                        // Row 3 is the second question; each team takes three columns from column
                        // 5 on in file order, so column 8 is Blue Owls' answer.
                        Assert.Equal("R", response.Cells[3, 8].Value);
                        // each team's answer, points and score: Red Foxes lost 50 on the second question
                        Assert.Equal(new[] { "A", "-50", "50" }, Enumerable.Range(5, 3).Select(c => response.Cells[3, c].Value));
                        // totals A..G, unanswered (the red press is a response), responses of the second question
                        Assert.Equal(new[] { "1", "0", "0", "1", "0", "0", "0", "0", "3" }, Enumerable.Range(17, 9).Select(c => response.Cells[3, c].Value));

                        // North totals 200 + 50 = 250 and comes before South with 250 - 100 = 150.
                        Assert.Equal(new object[] { "1", "North", "250" }, Enumerable.Range(1, 3).Select(c => sheets["Demographic Scores"].Cells[2, c].Value));
                        ExcelWorksheet groups = sheets["Demographic Responses"];
                        Assert.Equal("B : Mercury <---", groups.Cells[3, 4].Value);
                        // In each group one team chose B, Red Foxes in North and Blue Owls in
                        // South, each for 100 points.
                        Assert.Equal(new[] { "1", "100", "1", "100" }, Enumerable.Range(5, 4).Select(c => groups.Cells[3, c].Value));
                    }

                    // without groups only the scores and responses are written
                    open(1);
                    // plain.xml opens as a second document and becomes the active one, so the
                    // export below runs on it.
                    Assert.Equal("plain", main.ActiveMdiChild.Text);
                    export();
                    using (ExcelPackage package = new ExcelPackage(new FileInfo(file)))
                    {
                        Assert.Equal(new[] { "Scores", "Response" }, package.Workbook.Worksheets.Select(s => s.Name));
                    }
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            }
        }
    }
}

/*
 * Loads one XML results file and shows it as a tabbed window: a ranked team list with a score bar
 * chart, and a question list whose selection fills a response chart and a response grid. When any
 * team has a non-empty group, it adds a page of per-group votes and scores. The constructor first
 * maps team ids to groups from the document, and every page and helper then reads that map and the
 * loaded XmlDocument; nothing is written back. Numbers are parsed leniently, so a missing or
 * malformed value counts as 0. All charts are single-series ZedGraph bar panes filled by one
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

using ZedGraph;

using IQLib;

using Resources = Analyzer.Properties.Resources;

namespace Analyzer
{
    /// <summary>
    /// MDI child for one results file written by Quiz Show's AnalyzerExporter: the team ranking with a
    /// score chart, the questions with their response distribution and response grid, and, when teams
    /// carry a demographic group, the groups' votes and scores.
    /// </summary>
    public class DocForm : Form
    {
        /// <summary>
        /// Every page, XPath query and public accessor reads this document, and the form never
        /// changes it.
        /// </summary>
        private XmlDocument _doc = new XmlDocument();
        /// <summary>
        /// Maps team id to group name, only for teams whose group attribute is present and
        /// non-empty; a repeated id keeps the last group read. HasDemographic, the group columns
        /// and all per-group totals depend on it.
        /// </summary>
        private Dictionary<string, string> _teamGroups = new Dictionary<string, string>();

        private TabControl tabs;
        private ListView lvTeams;
        private ZedGraphControl chartScores;
        private ListView lvQuestions;
        private ZedGraphControl chartResponses;
        private DataGridView gridResponses;
        private ListView lvGroupAnswers;
        private ZedGraphControl chartGroups;
        private DataGridView gridGroups;

        public DocForm(string fileName)
        {
            // XmlDocument.Load throws on a missing or malformed file, so the form is never built
            // without a document.
            _doc.Load(fileName);
            // The map must be filled before the pages are built, because HasDemographic decides
            // which columns and pages exist. A team with no group attribute fails this predicate
            // just as one with an empty value does.
            foreach (XmlElement team in _doc.SelectNodes("//team[@group!='']"))
            {
                _teamGroups[team.GetAttribute("id")] = team.GetAttribute("group");
            }

            this.Text = Path.GetFileNameWithoutExtension(fileName);
            this.Icon = Resources.Analyzer;
            this.ClientSize = new Size(900, 600);

            tabs = new TabControl() { Dock = DockStyle.Fill };
            tabs.TabPages.Add(BuildTeamsPage());
            tabs.TabPages.Add(BuildQuestionsPage());
            // The group page is added last, so the tab order is teams, questions, groups.
            if (HasDemographic)
            {
                tabs.TabPages.Add(BuildGroupsPage());
            }
            this.Controls.Add(tabs);
        }

        public XmlDocument XmlDocument
        {
            get { return _doc; }
        }

        /// <summary>True when at least one team belongs to a demographic group.</summary>
        public bool HasDemographic
        {
            get { return _teamGroups.Count > 0; }
        }

        /// <summary>The demographic groups in the order their first team is listed.</summary>
        public IEnumerable<string> GetGroups()
        {
            return _teamGroups.Values.Distinct().ToList();
        }

        /// <summary>The answer letters the questions of the file list, in letter order.</summary>
        public IEnumerable<string> Answers
        {
            get
            {
                // Letters are gathered across all questions, so each question gets a column for a
                // letter that only another question offers; empty letters are dropped. The query
                // runs again on every read, which ShowQuestion and GetGroupAnswers do once per
                // question.
                return _doc.SelectNodes("//answers/answer/@answer").Cast<XmlNode>()
                    .Select(a => a.Value).Where(a => a != "").Distinct().OrderBy(a => a).ToList();
            }
        }

        /// <summary>
        /// Per (group, answer): the number of votes of the group's teams and the points those votes
        /// received. Holds every group and answer pair, or nothing when the question has no response.
        /// </summary>
        public Dictionary<KeyValuePair<string, string>, KeyValuePair<int, int>> GetGroupAnswers(XmlNode question)
        {
            var result = new Dictionary<KeyValuePair<string, string>, KeyValuePair<int, int>>();
            XmlNodeList responses = question.SelectNodes("responses/response");
            // A question nobody answered yields an empty map, which BuildGroupsPage then shows as
            // blank cells rather than zeros.
            if (responses.Count == 0)
            {
                return result;
            }
            // Pre-filling every pair with (0, 0) makes a pair nobody chose show 0 votes instead of
            // being absent.
            foreach (string group in GetGroups())
            {
                foreach (string answer in Answers)
                {
                    result[new KeyValuePair<string, string>(group, answer)] = new KeyValuePair<int, int>(0, 0);
                }
            }
            foreach (XmlElement response in responses)
            {
                string group;
                // Responses from teams with no group, or whose team id is not in the map, are left
                // out of every group's total.
                if (!_teamGroups.TryGetValue(response.GetAttribute("team-id"), out group))
                {
                    continue;
                }
                var key = new KeyValuePair<string, string>(group, response.GetAttribute("answer"));
                KeyValuePair<int, int> values;
                // This lookup also drops responses whose answer is not one of the letters in
                // Answers, for instance an empty answer.
                if (result.TryGetValue(key, out values))
                {
                    // Key counts votes and Value sums the response's points attribute. Example:
                    // two teams of group A answer C for 3 and 0 points, giving (A, C) = (2, 3).
                    result[key] = new KeyValuePair<int, int>(values.Key + 1, values.Value + ToInt(response.GetAttribute("points")));
                }
            }
            return result;
        }

        /// <summary>Each group with the summed score of its teams, highest first.</summary>
        public IEnumerable<KeyValuePair<string, int>> GroupsAndScores()
        {
            // Each group's total rescans every team in the document, and a team whose score does
            // not parse adds 0. OrderByDescending is stable, so groups with equal totals keep the
            // GetGroups order.
            return GetGroups().Select(group => new KeyValuePair<string, int>(group,
                    _doc.SelectNodes("//team").Cast<XmlElement>()
                        .Where(t => t.GetAttribute("group") == group)
                        .Sum(t => ToInt(t.GetAttribute("score")))))
                .OrderByDescending(g => g.Value).ToList();
        }

        /// <summary>
        /// Int32.TryParse leaves the out value 0 on failure, so missing, empty or non-numeric text
        /// gives 0.
        /// </summary>
        private static int ToInt(string value)
        {
            int i;
            Int32.TryParse(value, out i);
            return i;
        }

        /// <summary>
        /// The invariant culture makes a decimal point parse the same way on every locale;
        /// unparsable text gives 0.
        /// </summary>
        private static double ToDouble(string value)
        {
            double d;
            Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            return d;
        }

        private static ListView NewList(params string[] columns)
        {
            // With HideSelection set to false, the selected row stays highlighted while focus is
            // elsewhere.
            ListView lv = new ListView() { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false };
            foreach (string column in columns)
            {
                lv.Columns.Add(column);
            }
            return lv;
        }

        private static DataGridView NewGrid()
        {
            // The grid is read-only and cannot add or delete rows, so it shows only the rows the
            // form adds.
            return new DataGridView()
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
            };
        }

        /// <summary>
        /// Splits are nested: the question and group pages put a vertical split inside the second
        /// panel of a horizontal one.
        /// </summary>
        private static SplitContainer NewSplit(Orientation orientation, Control first, Control second)
        {
            SplitContainer split = new SplitContainer() { Dock = DockStyle.Fill, Orientation = orientation };
            split.Panel1.Controls.Add(first);
            split.Panel2.Controls.Add(second);
            return split;
        }

        /// <summary>Bar chart of one series with a text label per bar.</summary>
        private static void FillChart(ZedGraphControl chart, string title, string xTitle, string yTitle,
            string[] labels, double[] values)
        {
            GraphPane pane = chart.GraphPane;
            // Clearing the curves lets the same control be filled again, as ShowQuestion does on
            // each selection, without stacking bars.
            pane.CurveList.Clear();
            pane.Title.Text = title;
            pane.XAxis.Title.Text = xTitle;
            pane.YAxis.Title.Text = yTitle;
            // With a text axis, bar i is drawn at position i and captioned labels[i]. The null x
            // values leave positions to the axis, so labels and values must have the same length
            // and order.
            pane.XAxis.Type = AxisType.Text;
            pane.XAxis.Scale.TextLabels = labels;
            pane.Legend.IsVisible = false;
            pane.AddBar(yTitle, null, values, Color.SteelBlue);
            // AxisChange recomputes the scale ranges for the new values, and Invalidate repaints
            // the control.
            chart.AxisChange();
            chart.Invalidate();
        }

        private TabPage BuildTeamsPage()
        {
            // The columns are rank, team, score and time, plus group only when any team has one.
            lvTeams = NewList("#", Resources.ResponseGridColTeam, Resources.ResponseGridColScore, Resources.ResponseGridColTime);
            if (HasDemographic)
            {
                lvTeams.Columns.Add(Resources.ResponseGridColGroup);
            }

            // highest score first; of equal scores the team that used less time ranks higher
            List<XmlElement> teams = _doc.SelectNodes("//team").Cast<XmlElement>()
                .OrderByDescending(t => ToInt(t.GetAttribute("score")))
                .ThenBy(t => ToDouble(t.GetAttribute("time-used"))).ToList();
            // Rank follows list position, so tied teams still get distinct ranks. Example: scores
            // of 10 in 30 s, 10 in 25 s and 8 put the 25 s team first, the 30 s team second and
            // the 8-point team third.
            int rank = 1;
            foreach (XmlElement team in teams)
            {
                ListViewItem lvi = new ListViewItem((rank++).ToString());
                lvi.SubItems.Add(team.GetAttribute("name"));
                lvi.SubItems.Add(team.GetAttribute("score"));
                lvi.SubItems.Add(Utils.FormatTime(team.GetAttribute("time-used")));
                lvi.SubItems.Add(team.GetAttribute("group"));
                lvTeams.Items.Add(lvi);
            }
            Utils.AutoSizeListView(lvTeams);

            chartScores = new ZedGraphControl() { Dock = DockStyle.Fill };
            // The chart uses the ranked list, so its bars run from the highest score down in the
            // same order as the rows.
            FillChart(chartScores, Resources.ChartScoresTitle, Resources.ChartScoresXAxisTitle, Resources.ChartScoresYAxisTitle,
                teams.Select(t => t.GetAttribute("name")).ToArray(),
                teams.Select(t => (double)ToInt(t.GetAttribute("score"))).ToArray());

            TabPage page = new TabPage(Resources.Teams);
            page.Controls.Add(NewSplit(Orientation.Vertical, lvTeams, chartScores));
            return page;
        }

        private TabPage BuildQuestionsPage()
        {
            // The letters are materialised once so the header columns and each row's vote cells
            // follow the same letter order.
            List<string> answers = Answers.ToList();
            List<string> columns = new List<string>() { "#", Resources.ListColQuestion, Resources.ListColAnswer };
            columns.AddRange(answers.Select(a => String.Format(Resources.ListColResponseFmt, a)));
            lvQuestions = NewList(columns.ToArray());

            foreach (XmlElement question in _doc.SelectNodes("//question"))
            {
                ListViewItem lvi = new ListViewItem(question.GetAttribute("index"));
                lvi.SubItems.Add(question.GetAttribute("text"));
                // Only the first answer marked correct is shown, as "letter : text"; a question
                // without one gets an empty cell.
                XmlElement correct = question.SelectSingleNode("answers/answer[@correct=\"true\"]") as XmlElement;
                lvi.SubItems.Add(correct == null ? "" : correct.GetAttribute("answer") + " : " + correct.GetAttribute("text"));
                foreach (string answer in answers)
                {
                    lvi.SubItems.Add(CountVotes(question, answer).ToString());
                }
                // The question element is kept in Tag so the selection handler can show it without
                // another lookup.
                lvi.Tag = question;
                lvQuestions.Items.Add(lvi);
            }
            Utils.AutoSizeListView(lvQuestions);
            lvQuestions.MultiSelect = false;
            // The event also fires when the selection is cleared, hence the count check before
            // reading the first item; with MultiSelect false, that item is the only one.
            lvQuestions.SelectedIndexChanged += (s, e) =>
            {
                if (lvQuestions.SelectedItems.Count > 0)
                {
                    ShowQuestion((XmlElement)lvQuestions.SelectedItems[0].Tag);
                }
            };

            chartResponses = new ZedGraphControl() { Dock = DockStyle.Fill };
            gridResponses = NewGrid();
            // These columns must match the cells ShowQuestion builds: the Group column exists
            // under the same HasDemographic test that adds the group cell.
            gridResponses.Columns.Add("Team", Resources.ResponseGridColTeam);
            if (HasDemographic)
            {
                gridResponses.Columns.Add("Group", Resources.ResponseGridColGroup);
            }
            gridResponses.Columns.Add("Answer", Resources.ResponseGridColAnswer);
            gridResponses.Columns.Add("Time", Resources.ResponseGridColTime);
            gridResponses.Columns.Add("Score", Resources.ResponseGridColScore);

            TabPage page = new TabPage(Resources.ListColQuestion);
            page.Controls.Add(NewSplit(Orientation.Horizontal, lvQuestions,
                NewSplit(Orientation.Vertical, chartResponses, gridResponses)));
            // The first question is selected only after chartResponses and gridResponses exist,
            // because ShowQuestion writes into both. The direct call fills them for the opening
            // view.
            if (lvQuestions.Items.Count > 0)
            {
                lvQuestions.Items[0].Selected = true;
                ShowQuestion((XmlElement)lvQuestions.Items[0].Tag);
            }
            return page;
        }

        private static int CountVotes(XmlNode question, string answer)
        {
            // The answer attribute must match exactly, so a response with no answer counts for no
            // letter.
            return question.SelectNodes("responses/response").Cast<XmlElement>().Count(r => r.GetAttribute("answer") == answer);
        }

        /// <summary>Shows the response distribution and the responses of one question.</summary>
        private void ShowQuestion(XmlElement question)
        {
            // Every letter gets a bar, including letters this question does not offer, which then
            // show 0 votes.
            string[] answers = Answers.ToArray();
            FillChart(chartResponses, Resources.ResponseDistribution, Resources.ListColAnswer, Resources.ResponseGridColNumVotes,
                answers, answers.Select(a => (double)CountVotes(question, a)).ToArray());

            // Rows are cleared first so only the selected question's responses remain.
            gridResponses.Rows.Clear();
            foreach (XmlElement response in question.SelectNodes("responses/response"))
            {
                List<object> cells = new List<object>() { response.GetAttribute("team-name") };
                if (HasDemographic)
                {
                    string group;
                    // A team without a group leaves the cell null, which the grid shows as empty.
                    _teamGroups.TryGetValue(response.GetAttribute("team-id"), out group);
                    cells.Add(group);
                }
                cells.Add(response.GetAttribute("answer"));
                cells.Add(Utils.FormatTime(response.GetAttribute("time")));
                cells.Add(response.GetAttribute("score"));
                gridResponses.Rows.Add(cells.ToArray());
            }
        }

        private TabPage BuildGroupsPage()
        {
            // Each group, in GetGroups order, gets two columns, votes then points, and the cells
            // below follow that same order.
            List<string> groups = GetGroups().ToList();
            List<string> columns = new List<string>() { "#", Resources.ListColQuestion, Resources.ListColAnswer };
            foreach (string group in groups)
            {
                columns.Add(String.Format(Resources.ListColNumVotesFmt, group));
                columns.Add(String.Format(Resources.ListColScoreFmt, group));
            }
            lvGroupAnswers = NewList(columns.ToArray());
            // There is one row per question and answer letter, so a file with 5 questions and
            // letters A to D gives 20 rows.
            foreach (XmlElement question in _doc.SelectNodes("//question"))
            {
                var groupAnswers = GetGroupAnswers(question);
                foreach (string answer in Answers)
                {
                    ListViewItem lvi = new ListViewItem(question.GetAttribute("index"));
                    lvi.SubItems.Add(question.GetAttribute("text"));
                    XmlElement answerNode = question.SelectSingleNode(String.Format("answers/answer[@answer=\"{0}\"]", answer)) as XmlElement;
                    lvi.SubItems.Add(answerNode == null ? answer : answer + " : " + answerNode.GetAttribute("text"));
                    foreach (string group in groups)
                    {
                        KeyValuePair<int, int> values;
                        // The lookup fails only when the question had no responses, and those rows
                        // show blanks.
                        bool found = groupAnswers.TryGetValue(new KeyValuePair<string, string>(group, answer), out values);
                        lvi.SubItems.Add(found ? values.Key.ToString() : "");
                        lvi.SubItems.Add(found ? values.Value.ToString() : "");
                    }
                    lvGroupAnswers.Items.Add(lvi);
                }
            }
            Utils.AutoSizeListView(lvGroupAnswers);

            List<KeyValuePair<string, int>> scores = GroupsAndScores().ToList();
            gridGroups = NewGrid();
            gridGroups.Columns.Add("Group", Resources.ResponseGridColGroup);
            gridGroups.Columns.Add("NumVotes", Resources.ResponseGridColNumVotes);
            gridGroups.Columns.Add("Score", Resources.ResponseGridColScore);
            foreach (var item in scores)
            {
                // Votes count every response in the document, across all questions, whose team
                // belongs to the group. The score column comes from the teams' own score
                // attributes, not from response points.
                int votes = _doc.SelectNodes("//response").Cast<XmlElement>()
                    .Count(r => { string g; return _teamGroups.TryGetValue(r.GetAttribute("team-id"), out g) && g == item.Key; });
                gridGroups.Rows.Add(item.Key, votes.ToString(), item.Value.ToString());
            }

            chartGroups = new ZedGraphControl() { Dock = DockStyle.Fill };
            // The chart reuses the table's descending score order.
            FillChart(chartGroups, Resources.DemographicGroups, Resources.ResponseGridColGroup, Resources.ChartScoresYAxisTitle,
                scores.Select(s => s.Key).ToArray(), scores.Select(s => (double)s.Value).ToArray());

            TabPage page = new TabPage(Resources.DemographicGroups);
            page.Controls.Add(NewSplit(Orientation.Horizontal, lvGroupAnswers,
                NewSplit(Orientation.Vertical, gridGroups, chartGroups)));
            return page;
        }
    }
}

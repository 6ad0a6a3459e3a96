using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Diagnostics;
using ZedGraph;
using OfficeOpenXml;

namespace Analyzer
{
    public class QuestionProxy
    {
        public string Number { get; set; }
        public string Text { get; set; }
        public string AnswerA { get; set; }
        public string AnswerB { get; set; }
        public string AnswerC { get; set; }
        public string AnswerD { get; set; }
        public string AnswerE { get; set; }
        public string AnswerF { get; set; }
        public string AnswerG { get; set; }
    }

    public class TeamProxy
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string Score { get; set; }
        public string Keypad { get; set; }
        public string Time { get; set; }
        public byte[] Avatar { get; set; }
    }

    public class ImageProxy
    {
        public string ImgPath { get; set; }
        public byte[] ImgData { get; set; }
    }

    class FileData
    {
        public DateTime FileDate { get; set; }
        public string FileName { get; set; }
        public long FileLen { get; set; }
    }
    class ExcelExporter
    {
        static string ParseXpathString(string input)
        {
            string ret = "";
            if (input.Contains("'"))
            {
                string[] l = input.Split('\'');
                foreach (string s in l)
                {
                    if (ret != "")
                    {
                        ret += ",\"'\",";
                    }
                    ret += "\"" + s + "\"";
                }
                ret = "concat(" + ret + ")";
            }
            else
            {
                ret = "'" + input + "'";
            }
            return ret;
        }

        static string SafeExcelVal(string v)
        {
            return v.Replace("'", "’");
        }

        static private int Compare(TeamProxy t1, TeamProxy t2)
        {
            // sort higher scores first
            int i1 = 0;
            Int32.TryParse(t1.Score, out i1);
            int i2 = 0;
            Int32.TryParse(t2.Score, out i2);
            if (i1 > i2)
                return -1;
            if (i1 < i2)
                return 1;

            int t1t = 0;
            Int32.TryParse(t1.Time, out t1t);
            int t2t = 0;
            Int32.TryParse(t2.Time, out t2t);
            if (t1t > t2t)
                return 1;
            if (t1t < t2t)
                return -1;

            return 0;
        }

        public static void Export(DocForm docForm, String file)
        {
            // remove the file if it exists
            if (File.Exists(file))
            {
                File.Delete(file);
            }

            FileInfo NewFile = new FileInfo(@file);
            using (ExcelPackage xlPackage = new ExcelPackage(NewFile))
            {
                ExportScoreSheet(docForm.XmlDocument, xlPackage);
                ExportResponseSheet(docForm.XmlDocument, xlPackage);
                if (docForm.HasDemographic)
                {
                    ExportScoreDemographic(docForm, xlPackage);
                    ExportDemographicResponseSheet(docForm, xlPackage);
                }

                // set some document properties
                xlPackage.Workbook.Properties.Title = "";
                xlPackage.Workbook.Properties.Author = "QuizXpress Analyzer";

                xlPackage.Save();
                xlPackage.Dispose();

                try
                {
                    System.Diagnostics.Process.Start(@file);
                }
                catch
                {
                }
            }
        }

        static void ExportResponseSheet(XmlDocument doc, ExcelPackage xlPackage)
        {
            ExcelWorksheet sheet = xlPackage.Workbook.Worksheets.Add("Response");

            // column header
            int col = 1;
            sheet.Cell(1, col++).Value = "#";
            sheet.Cell(1, col++).Value = "Question";
            sheet.Cell(1, col++).Value = "Category";
            sheet.Cell(1, col++).Value = "Correct Answer";

            Dictionary<string, int> teamIndex = new Dictionary<string, int>();
            foreach (XmlNode teamNode in doc.SelectNodes("//team"))
            {
                string teamName = SafeExcelVal(teamNode.Attributes["name"].Value);
                string teamId = teamNode.Attributes["id"].Value;
                sheet.Cell(1, col).Value = String.Format("{0} answer", teamName);
                teamIndex[teamId] = col;
                ++col;

                sheet.Cell(1, col).Value = String.Format("{0} points", teamName);
                ++col;

                sheet.Cell(1, col).Value = String.Format("{0} score", teamName);
                ++col;
            }

            int colTotalA = col;
            sheet.Cell(1, col++).Value = "Total answer A";

            int colTotalB = col;
            sheet.Cell(1, col++).Value = "Total answer B";

            int colTotalC = col;
            sheet.Cell(1, col++).Value = "Total answer C";

            int colTotalD = col;
            sheet.Cell(1, col++).Value = "Total answer D";

            int colTotalE = col;
            sheet.Cell(1, col++).Value = "Total answer E";

            int colTotalF = col;
            sheet.Cell(1, col++).Value = "Total answer F";

            int colTotalG = col;
            sheet.Cell(1, col++).Value = "Total answer G";

            int colActualTotalUnAnswered = col;
            sheet.Cell(1, col++).Value = "Total unanswered";

            int colActualTotal = col;
            sheet.Cell(1, col++).Value = "Total responses";

            // row
            int row = 2;
            Dictionary<string, int> answerSummary = new Dictionary<string, int>();
            foreach (XmlNode questionNode in doc.SelectNodes("//question"))
            {
                string idx = string.Empty;
                try
                {
                    XmlElement questEl = questionNode as XmlElement;
                    idx = questionNode.Attributes["index"].Value;
                    sheet.Cell(row, 1).Value = idx;

                    string questionText = questionNode.Attributes["text"].Value;
                    sheet.Cell(row, 2).Value = SafeExcelVal(questionText);

                    if(questEl.HasAttribute("category"))
                    {
                        sheet.Cell(row, 3).Value = questionNode.Attributes["category"].Value;
                    }

                    XmlNode correctAnswerNode = questionNode.SelectSingleNode("answers/answer[@correct=\"true\"]");
                    if (correctAnswerNode != null)
                    {
                        var correctAnswerText = correctAnswerNode.Attributes["text"].Value;
                        var correctAnswer = correctAnswerNode.Attributes["answer"].Value;
                        sheet.Cell(row, 4).Value = String.Format("{0} ({1})", correctAnswer, SafeExcelVal(correctAnswerText).Trim());
                    }

                    answerSummary["A"] = 0;
                    answerSummary["B"] = 0;
                    answerSummary["C"] = 0;
                    answerSummary["D"] = 0;
                    answerSummary["E"] = 0;
                    answerSummary["F"] = 0;
                    answerSummary["G"] = 0;
                    answerSummary["R"] = 0;
                    answerSummary[String.Empty] = 0;

                    foreach (XmlNode responseNode in questionNode.SelectNodes("responses/response"))
                    {
                        XmlElement respEl = responseNode as XmlElement;
                        string teamName = responseNode.Attributes["team-name"].Value;
                        string teamId = responseNode.Attributes["team-id"].Value;
                        string answer = responseNode.Attributes["answer"].Value;
                        string score = responseNode.Attributes["score"].Value;
                        string points = String.Empty;

                        if (respEl.HasAttribute("points"))
                        {
                            points = respEl.Attributes["points"].Value;
                        }

                        answerSummary[answer] = answerSummary[answer] + 1;

                        int contribSheetCol = teamIndex[teamId];

                        sheet.Cell(row, contribSheetCol).Value = SafeExcelVal(answer);
                        sheet.Cell(row, contribSheetCol + 1).Value = points;
                        sheet.Cell(row, contribSheetCol + 2).Value = score;
                    }

                    sheet.Cell(row, colTotalA).Value = answerSummary["A"].ToString();
                    sheet.Cell(row, colTotalB).Value = answerSummary["B"].ToString();
                    sheet.Cell(row, colTotalC).Value = answerSummary["C"].ToString();
                    sheet.Cell(row, colTotalD).Value = answerSummary["D"].ToString();
                    sheet.Cell(row, colTotalE).Value = answerSummary["E"].ToString();
                    sheet.Cell(row, colTotalF).Value = answerSummary["F"].ToString();
                    sheet.Cell(row, colTotalG).Value = answerSummary["G"].ToString();
                    sheet.Cell(row, colTotalG + 1).Value = answerSummary["R"].ToString();
                    sheet.Cell(row, colActualTotalUnAnswered).Value = answerSummary[string.Empty].ToString();

                    int actualTotal = answerSummary["A"]
                        + answerSummary["B"]
                        + answerSummary["C"]
                        + answerSummary["D"]
                        + answerSummary["E"]
                        + answerSummary["F"]
                        + answerSummary["G"]
                        + answerSummary["R"];

                    sheet.Cell(row, colActualTotal).Value = actualTotal.ToString();
                }
                catch (Exception ex)
                {
#if DEBUG
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
#endif
                    MessageBox.Show(ex.ToString(),
                        string.Format("Error while exporting question {0}", idx),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ++row;
            }
        }

        static void ExportDemographicResponseSheet(DocForm docForm, ExcelPackage xlPackage)
        {
            ExcelWorksheet sheet = xlPackage.Workbook.Worksheets.Add("Demographic Responses");

            // column header
            int col = 1;
            sheet.Cell(1, col++).Value = "#";
            sheet.Cell(1, col++).Value = "Question";
            sheet.Cell(1, col++).Value = "Category";
            sheet.Cell(1, col++).Value = "Answer";

            string scoreColumn = Analyzer.Properties.Resources.ListColScoreFmt;
            string votesColumn = Analyzer.Properties.Resources.ListColNumVotesFmt;
            var groups = docForm.GetGroups();
            foreach (string group in groups)
            {
                sheet.Cell(1, col).Value = String.Format(votesColumn, group);
                ++col;

                sheet.Cell(1, col).Value = String.Format(scoreColumn, group);
                ++col;
            }

            // row
            int row = 2;

            int qidx = 1;
            foreach (XmlNode questionNode in docForm.XmlDocument.SelectNodes("//question"))
            {
                try
                {
                    var groupAnswers = docForm.GetGroupAnswers(questionNode);

                    bool audienceResponse = questionNode.Attributes["type"].Value == "audienceresponse";
                    string questionText = questionNode.Attributes["text"].Value;

                    foreach (string answer in docForm.Answers)
                    {
                        sheet.Cell(row, 1).Value = qidx.ToString();

                        string texto = questionNode.Attributes["text"].Value;
                        sheet.Cell(row, 2).Value = SafeExcelVal(texto);

                        XmlElement questEl = questionNode as XmlElement;
                        if (questEl.HasAttribute("category"))
                        {
                            sheet.Cell(row, 3).Value = questionNode.Attributes["category"].Value;
                        }

                        var correctAnswerNode = questionNode.SelectSingleNode("answers/answer[@correct=\"true\"]");
                        XmlNode answerNode = questionNode.SelectSingleNode(String.Format("answers/answer[@answer=\"{0}\"]", answer));
                        string answerTex = answer;
                        if (answerNode != null)
                        {
                            var answerText = answerNode.Attributes["text"].Value;
                            answerTex = answer + " : " + answerText;
                            if (answerNode == correctAnswerNode && audienceResponse == false)
                            {
                                answerTex += " <---";
                            }
                        }
                        sheet.Cell(row, 4).Value = SafeExcelVal(answerTex);

                        col = 5;

                        foreach (string group in groups)
                        {
                            if (groupAnswers.Count > 0)
                            {
                                KeyValuePair<int, int> values = groupAnswers[new KeyValuePair<string, string>(group, answer)];
                                sheet.Cell(row, col++).Value = SafeExcelVal(values.Key.ToString());
                                sheet.Cell(row, col++).Value = SafeExcelVal(values.Value.ToString());
                            }
                            else
                            {
                                sheet.Cell(row, col++).Value = string.Empty;
                                sheet.Cell(row, col++).Value = string.Empty;
                            }
                        }
                        ++row;
                    }
                }
                catch (Exception ex)
                {
#if DEBUG
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
#endif

                    MessageBox.Show(ex.ToString(),
                        string.Format("Error while exporting question {0}", qidx),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                ++qidx;
            }
        }

        static void ExportScoreSheet(XmlDocument doc, ExcelPackage xlPackage)
        {
            ExcelWorksheet sheet = xlPackage.Workbook.Worksheets.Add("Scores");

            // column header
            int col = 1;
            sheet.Cell(1, col++).Value = "Rank";
            sheet.Cell(1, col++).Value = "Team";
            sheet.Cell(1, col++).Value = "Keypad";
            sheet.Cell(1, col++).Value = "Score";
            sheet.Cell(1, col++).Value = "Time (Ms)";

            int rank = 1;
            List<TeamProxy> teams = new List<TeamProxy>();
            foreach (XmlNode teamNode in doc.SelectNodes("//team"))
            {
                string name = teamNode.Attributes["name"].Value;
                string score = teamNode.Attributes["score"].Value;
                string time = teamNode.Attributes["time-used"].Value;
                string keypad = teamNode.Attributes["buzzer-id"].Value;

                TeamProxy t = new TeamProxy()
                {
                    Number = rank.ToString(),
                    Name = name,
                    Keypad = keypad,
                    Score = score,
                    Time = time,
                    Avatar = null
                };
                teams.Add(t);
                ++rank;
            }

            rank = 2;
            teams.Sort(Compare);
            foreach (TeamProxy t in teams)
            {
                col = 1;
                sheet.Cell(rank, col++).Value = (rank - 1).ToString();
                sheet.Cell(rank, col++).Value = SafeExcelVal(t.Name);
                sheet.Cell(rank, col++).Value = t.Keypad;
                sheet.Cell(rank, col++).Value = t.Score;
                sheet.Cell(rank, col++).Value = t.Time;
                ++rank;
            }
        }

        static void ExportScoreDemographic(DocForm docForm, ExcelPackage xlPackage)
        {
            ExcelWorksheet sheet = xlPackage.Workbook.Worksheets.Add("Demographic Scores");
            var items = docForm.GroupsAndScores();

            // column header
            int col = 1;
            sheet.Cell(1, col++).Value = "Rank";
            sheet.Cell(1, col++).Value = "Group";
            sheet.Cell(1, col++).Value = "Score";

            int rank = 2;
            foreach (var item in items)
            {
                sheet.Cell(rank, 1).Value = (rank - 1).ToString();
                sheet.Cell(rank, 2).Value = SafeExcelVal(item.Key);
                sheet.Cell(rank, 3).Value = item.Value.ToString();
                ++rank;
            }
        }
    }
}

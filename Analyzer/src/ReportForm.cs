/*
 * Shows a ReportViewer local report built from a scores XmlDocument, either a per-question answer
 * tally or a team ranking, chosen by the ReportType given to the constructor. On load the viewer
 * is reset and its data sources cleared, then BuildQuestionReport or BuildTeamReport selects the
 * embedded .rdlc definition and adds lists of proxy objects as data sources. Both build methods
 * also add the one-image list from MakeImageList. Exceptions while building are passed to
 * Utils.ReportException instead of leaving the Load handler.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;

using Microsoft.Reporting.WinForms;

using IQLib;

using Analyzer.Properties;
using Resources = Analyzer.Properties.Resources;

#endregion

namespace Analyzer
{
    public partial class ReportForm : System.Windows.Forms.Form
    {
        private XmlDocument _doc;
        private ReportType _type;

        /// <summary>
        /// Unknown matches no case in ReportForm_Load, so no report definition or data source is
        /// set before the refresh.
        /// </summary>
        public enum ReportType
        {
            Unknown = 0,
            TeamReport = 1,
            QuestionReport = 2,
        }

        public ReportForm (XmlDocument doc, ReportType type)
        {
            InitializeComponent();

            _doc = doc;
            _type = type;
        }

        private void ReportForm_Load (object sender, EventArgs e)
        {
            try
            {
                reportViewer1.Visible = true;
                // Reset clears any previous report definition and parameters before one is chosen
                // below.
                reportViewer1.Reset();
                reportViewer1.LocalReport.EnableExternalImages = true;
                reportViewer1.LocalReport.DataSources.Clear();

                switch (_type)
                {
                    case ReportType.QuestionReport:
                        BuildQuestionReport();
                        break;
                    case ReportType.TeamReport:
                        BuildTeamReport();
                        break;
                }

                reportViewer1.RefreshReport();
            }
            catch (Exception ex)
            {
                Utils.ReportException (ex);
            }
        }

        private void BuildQuestionReport()
        {
            // The name is the default namespace plus the file name and must match how the .rdlc is
            // embedded in the assembly.
            reportViewer1.LocalReport.ReportEmbeddedResource = "Analyzer.Questions.rdlc";

            List<QuestionProxy> proxy1 = new List<QuestionProxy>();
            int count = 1;
            // Questions are numbered from 1 in document order, wherever they sit in the tree.
            foreach (XmlNode node in _doc.SelectNodes ("//question"))
            {
                string question_text = node.Attributes["text"].Value;
                // Every letter A to G starts at 0 so each Answer property has a value even when no
                // team chose it.
                Dictionary<string, int> answer_dict = new Dictionary<string, int>();
                answer_dict["A"] = 0;
                answer_dict["B"] = 0;
                answer_dict["C"] = 0;
                answer_dict["D"] = 0;
                answer_dict["E"] = 0;
                answer_dict["F"] = 0;
                answer_dict["G"] = 0;

                foreach (XmlNode response_node in node.SelectNodes ("responses/response"))
                {
                    string team_name = response_node.Attributes["team-name"].Value;
                    string answer = response_node.Attributes["answer"].Value;
                    string score = response_node.Attributes["score"].Value;
                    // Each response needs team-name, answer, score and time attributes: reading
                    // Value of a missing one throws, which ends the build through the Load
                    // handler.
                    string response_time = Utils.FormatTime (response_node.Attributes["time"].Value);

                    // Answers outside A to G are not counted; e.g. responses A, A and X give
                    // AnswerA "2" and change no other count.
                    if (answer_dict.ContainsKey (answer))
                    {
                        answer_dict[answer]++;
                    }
                }

                proxy1.Add (new QuestionProxy ()
                {
                    Number = count.ToString(),
                    Text = question_text,
                    AnswerA = answer_dict["A"].ToString(),
                    AnswerB = answer_dict["B"].ToString(),
                    AnswerC = answer_dict["C"].ToString(),
                    AnswerD = answer_dict["D"].ToString(),
                    AnswerE = answer_dict["E"].ToString(),
                    AnswerF = answer_dict["F"].ToString(),
                    AnswerG = answer_dict["G"].ToString()
                });
                count++;
            }

            List<ImageProxy> proxy2 = MakeImageList();

            // These data source names must match the dataset names defined in the .rdlc file.
            reportViewer1.LocalReport.DataSources.Add (new ReportDataSource ("Questions_Question", proxy1));
            reportViewer1.LocalReport.DataSources.Add (new ReportDataSource ("Images_Image", proxy2));
        }

        private void BuildTeamReport()
        {
            reportViewer1.LocalReport.ReportEmbeddedResource = "Analyzer.Teams.rdlc";

            bool show_avatars = false;

            int count = 1;
            List<TeamProxy> proxy1 = new List<TeamProxy>();
            XPathNavigator nav = _doc.CreateNavigator();
            XPathExpression expr = nav.Compile ("//team");
            // Sorting as numbers ranks a score of "30" above "7", which a text sort would reverse.
            expr.AddSort ("@score", XmlSortOrder.Descending, XmlCaseOrder.None, "", XmlDataType.Number);
            // count follows the sorted order, so Number is the team's rank: scores 12, 30, 7 come
            // out as 30, 12, 7 numbered 1, 2, 3.
            foreach (XPathNavigator node in nav.Select (expr))
            {
                // The cast works because the navigator was created from an XmlDocument, giving
                // access to the underlying node's attributes.
                XmlNode n = ((IHasXmlNode) node).GetNode();
                string team_name = n.Attributes["name"].Value;
                string score = n.Attributes["score"].Value;
                string team_time = Utils.FormatTime (n.Attributes["time-used"].Value);
                string avatar_path = n.Attributes["avatar"].Value;
                byte[] avatar = null;
                // An empty path, or one with no file on disk, leaves Avatar null for that team.
                if (!string.IsNullOrEmpty (avatar_path) && File.Exists (avatar_path))
                {
                    avatar = File.ReadAllBytes (avatar_path);
                    // One readable avatar is enough to turn on the avatar display for the whole
                    // report.
                    show_avatars = true;
                }

                proxy1.Add (new TeamProxy ()
                {
                    Number = count.ToString(),
                    Name = team_name,
                    Score = score,
                    Time = team_time,
                    Avatar = avatar
                });
                count++;
            }

            List<ImageProxy> proxy2 = MakeImageList();

            // Set after ReportEmbeddedResource because parameters are resolved against that
            // definition; the value is passed as the text "True" or "False".
            reportViewer1.LocalReport.SetParameters (new ReportParameter ("ShowAvatars", show_avatars ? "True" : "False"));
            ReportDataSource tparam = new ReportDataSource ("Teams_Team", proxy1);
            ReportDataSource iparam = new ReportDataSource ("Images_Image", proxy2);

            reportViewer1.LocalReport.DataSources.Add (tparam);
            reportViewer1.LocalReport.DataSources.Add (iparam);
        }

        /// <summary>
        /// Renders the Analyzer400 resource image to PNG bytes and returns it as a one-item list
        /// for the Images_Image data source used by both reports.
        /// </summary>
        private List<ImageProxy> MakeImageList()
        {
            List<ImageProxy> proxy2 = new List<ImageProxy>();
            MemoryStream ms = new MemoryStream();
            Resources.Analyzer400.Save (ms, ImageFormat.Png);
            byte[] data = ms.ToArray();
            proxy2.Add (new ImageProxy ()
            {
                ImgData = data
            });
            return (proxy2);
        }

        /// <summary>
        /// Copies a manifest resource of the executing assembly into a byte array, reading 1024
        /// bytes at a time until Read returns 0.
        /// </summary>
        public static byte[] ReadResource (string resourceName)
        {
            byte[] buffer = new byte[1024];
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream (resourceName))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    while (true)
                    {
                        int size = stream.Read (buffer, 0, buffer.Length);
                        if (size <= 0)
                        {
                            break;
                        }
                        ms.Write (buffer, 0, size);
                    }
                    return (ms.ToArray());
                }
            }
        }
    }
}

/*
 * Builds the MDI shell's toolbar and sends each button to an action on whichever child window is
 * active at that moment. Open passes the file names chosen in a FileForm dialog to OpenFiles,
 * which makes one DocForm child per file. The report buttons hand the active DocForm's XmlDocument
 * to a new ReportForm child, and Export hands the DocForm itself to ExcelExporter. The handlers
 * share no state beyond the MDI child list, so every action reads the active child afresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IQLib;

using Resources = Analyzer.Properties.Resources;

namespace Analyzer
{
    /// <summary>
    /// The MDI parent: opens results files picked in FileForm as DocForm children, arranges them,
    /// and runs the reports and the Excel export on the active one.
    /// </summary>
    public class MainForm : Form
    {
        private ToolStrip toolStrip;

        public MainForm()
        {
            this.Text = Resources.AppName;
            this.Icon = Resources.Analyzer;
            // Setting IsMdiContainer creates the MdiClient control that the loop below searches
            // for, so this line must stay ahead of that loop.
            this.IsMdiContainer = true;
            this.ClientSize = new Size(1000, 700);
            this.StartPosition = FormStartPosition.CenterScreen;

            toolStrip = new ToolStrip();
            // Open and Export are given no image, so they show their text; the three layout
            // buttons set DisplayStyle to Image and show only their icon.
            toolStrip.Items.Add(new ToolStripButton("Open", null, Open_Click) { Name = "Open" });
            toolStrip.Items.Add(new ToolStripButton("Export to Excel", null, Export_Click) { Name = "Export" });
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(new ToolStripButton("Team report", Resources.users, TeamReport_Click) { Name = "TeamReport" });
            toolStrip.Items.Add(new ToolStripButton("Question report", Resources.questionmark, QuestionReport_Click) { Name = "QuestionReport" });
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(new ToolStripButton("Tile horizontally", Resources.application_split, (s, e) => LayoutMdi(MdiLayout.TileHorizontal)) { Name = "TileHorizontal", DisplayStyle = ToolStripItemDisplayStyle.Image });
            toolStrip.Items.Add(new ToolStripButton("Tile vertically", Resources.application_split_vertical, (s, e) => LayoutMdi(MdiLayout.TileVertical)) { Name = "TileVertical", DisplayStyle = ToolStripItemDisplayStyle.Image });
            toolStrip.Items.Add(new ToolStripButton("Cascade", Resources.applications_stack, (s, e) => LayoutMdi(MdiLayout.Cascade)) { Name = "Cascade", DisplayStyle = ToolStripItemDisplayStyle.Image });
            this.Controls.Add(toolStrip);

            // The MdiClient is the area behind the child windows, and its background, not the
            // form's, is what shows there, so the logo is set on it.
            foreach (Control c in this.Controls)
            {
                if (c is MdiClient)
                {
                    c.BackgroundImage = Resources.Analyzer200;
                    c.BackgroundImageLayout = ImageLayout.Center;
                }
            }
        }

        /// <summary>
        /// Opens one DocForm per file; a file that cannot be read is reported and the others still open.
        /// </summary>
        public void OpenFiles(string[] fileNames)
        {
            // A failure is caught inside the loop, so later names in the array are still opened;
            // an empty array opens nothing.
            foreach (string file in fileNames)
            {
                try
                {
                    DocForm doc = new DocForm(file);
                    // MdiParent must be set before Show so the form opens as a child rather than
                    // as a separate top-level window.
                    doc.MdiParent = this;
                    doc.Show();
                }
                catch (Exception ex)
                {
                    Utils.ReportException(ex);
                }
            }
        }

        private void Open_Click(object sender, EventArgs e)
        {
            using (FileForm form = new FileForm())
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    OpenFiles(form.FileNames);
                }
            }
        }

        private void ShowReport(ReportForm.ReportType type)
        {
            // When no child is open, or the active child is not a DocForm (for example a
            // ReportForm opened earlier), the cast gives null and the button does nothing.
            DocForm doc = this.ActiveMdiChild as DocForm;
            if (doc == null)
            {
                return;
            }
            ReportForm report = new ReportForm(doc.XmlDocument, type);
            // The report takes the document's title, so each report window can be matched with the
            // results file it came from.
            report.Text = doc.Text;
            report.MdiParent = this;
            report.Show();
        }

        private void TeamReport_Click(object sender, EventArgs e)
        {
            ShowReport(ReportForm.ReportType.TeamReport);
        }

        private void QuestionReport_Click(object sender, EventArgs e)
        {
            ShowReport(ReportForm.ReportType.QuestionReport);
        }

        private void Export_Click(object sender, EventArgs e)
        {
            DocForm doc = this.ActiveMdiChild as DocForm;
            if (doc == null)
            {
                return;
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Excel (*.xlsx)|*.xlsx";
                // The suggested name is the child's title plus the extension, so a window titled
                // Round1 proposes Round1.xlsx.
                dlg.FileName = doc.Text + ".xlsx";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Export errors are reported here rather than thrown, and the active
                        // document stays open.
                        ExcelExporter.Export(doc, dlg.FileName);
                    }
                    catch (Exception ex)
                    {
                        Utils.ReportException(ex);
                    }
                }
            }
        }
    }
}

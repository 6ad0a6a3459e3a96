/*
 * Holds two editor menu commands that work on MainForm.Instance. Export shows PdfOptionsForm and,
 * on OK, passes the editor's store and the chosen options to PdfExporter under a wait cursor.
 * Import reads the first worksheet of a chosen .xlsx from row 2 down; for each non-blank row it
 * adds a slide with a formatter picked by answer count, fills question, answers, correct answer
 * and category, and refreshes the thumbnail at the last index. The editor is redrawn once after
 * the loop, also after an early stop.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IQLib;
using IQLib.PdfExport;
using OfficeOpenXml;
using Resources = IQ.Properties.Resources;

namespace IQ.Commands
{
    /// <summary>Export PDF: asks the options, then hands them to the PDF export.</summary>
    internal static class SaveAsPdfCommand
    {
        public static void Execute()
        {
            using (var options = new PdfOptionsForm())
            {
                if (options.ShowDialog(MainForm.Instance) == DialogResult.OK)
                {
                    using (new WaitCursor())
                    {
                        PdfExporter.Export(MainForm.Instance.Editor.Store, options.FileName, options.IncludeSlides, options.IncludeText,
                            options.ShowCorrectAnswers, options.PageOption, MainForm.Instance);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Import from Excel: reads a workbook in the columns of quiztemplate.xlsx (SlideEditorControl.ExcelColumns,
    /// a heading row, then a question a row) and adds a slide for each question.
    /// </summary>
    internal static class ImportCommand
    {
        /// <summary>
        /// Indexed by answer count: 0 gives the single-question layout, 1 and 2 both the two-answer
        /// one, 3 the three-answer one, and so on up to 6.
        /// </summary>
        private static readonly ISlideFormatter[] FormattersByAnswerCount =
        {
            new SingleQuestionSlideFormatter(), new OneQuestionTwoAnswersVerticalFormatter(), new OneQuestionTwoAnswersVerticalFormatter(),
            new OneQuestionThreeAnswersFormatter(), new OneQuestionFourAnswersSlideFormatter(), new OneQuestionFiveAnswersSlideFormatter(),
            new OneQuestionSixAnswersSlideFormatter()
        };

        public static void Execute()
        {
            MainForm form = MainForm.Instance;
            string file;
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = "Excel workbook (*.xlsx)|*.xlsx";
                if (dialog.ShowDialog(form) != DialogResult.OK)
                {
                    return;
                }
                file = dialog.FileName;
            }
            using (new WaitCursor())
            using (var package = new ExcelPackage(new FileInfo(file)))
            {
                var sheet = package.Workbook.Worksheets[1];
                // An empty sheet has no Dimension, so rows is 0 and the loop is skipped; row 1
                // holds the headings.
                int rows = sheet.Dimension == null ? 0 : sheet.Dimension.End.Row;
                for (int row = 2; row <= rows; row++)
                {
                    string question = sheet.Cells[row, 1].Text;
                    // Range(2, 7) yields columns 2 to 8, seven answer cells.
                    List<string> answers = Enumerable.Range(2, 7).Select(column => sheet.Cells[row, column].Text).ToList();
                    // Only trailing blanks go, so B, blank, D stays three answers with an empty
                    // middle one.
                    while (answers.Count > 0 && answers[answers.Count - 1].Trim().Length == 0)
                    {
                        answers.RemoveAt(answers.Count - 1);
                    }
                    if (question.Trim().Length == 0 && answers.Count == 0)
                    {
                        continue;
                    }
                    // Without an activated licence a quiz holds at most 5 slides, as in Design's new slide.
                    if (!form.LicActivated && form.Editor.SlideCount >= 5)
                    {
                        MessageBox.Show(Resources.MaxQuestionsLimit, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Stops the whole import; slides added so far stay.
                        break;
                    }
                    // Counts above 6 use the six-answer layout; the loop below stops at
                    // slide.AnswerCount, so answers beyond the layout's fields are not stored.
                    Slide slide = form.AddSlide(FormattersByAnswerCount[System.Math.Min(answers.Count, 6)], false);
                    slide.Question.Text = question;
                    for (int a = 0; a < slide.AnswerCount && a < answers.Count; a++)
                    {
                        slide.Answer(a).Text = answers[a];
                    }
                    // Column 9 holds the correct answer; column 10 the category, kept only on
                    // slides that are Questions.
                    slide.CorrectAnswer = sheet.Cells[row, 9].Text.Trim();
                    var asked = slide as Question;
                    if (asked != null)
                    {
                        asked.Category = sheet.Cells[row, 10].Text.Trim();
                    }
                    form.ThumbNails.UpdateThumbNail(form.Editor.SlideCount - 1);
                }
            }
            form.Editor.Invalidate();
        }
    }
}

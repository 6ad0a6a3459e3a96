using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using OfficeOpenXml;

namespace IQLib
{
  /// <summary>The exports of the quiz being edited: an Excel workbook and an HTML page.</summary>
  public partial class SlideEditorControl
  {
    /// <summary>
    /// The columns of the Excel export, which are also those of the quiz template the editor
    /// imports: the question, answers A to G, the correct answer letters and the category.
    /// </summary>
    public static readonly string[] ExcelColumns =
    {
      "Question", "Answer A", "Answer B", "Answer C", "Answer D", "Answer E", "Answer F", "Answer G", "Correct answer", "Category"
    };

    private string AskExportFile(string filter, string extension)
    {
      using (var dialog = new SaveFileDialog())
      {
        dialog.Filter = filter;
        dialog.FileName = Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(_fileName) ? "Quiz" : _fileName) + extension;
        return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
      }
    }

    /// <summary>Export to Excel of every question and answer: one row a slide, in the template's columns.</summary>
    public void Export(IProgressNotify progress)
    {
      string file = AskExportFile("Excel workbook (*.xlsx)|*.xlsx", ".xlsx");
      if (file == null)
      {
        return;
      }
      progress.OnBegin("Export Excel", _store.Count);
      try
      {
        using (var package = new ExcelPackage())
        {
          var sheet = package.Workbook.Worksheets.Add("Quiz");
          for (int column = 0; column < ExcelColumns.Length; column++)
          {
            sheet.Cells[1, column + 1].Value = ExcelColumns[column];
          }
          sheet.Row(1).Style.Font.Bold = true;
          for (int i = 0; i < _store.Count; i++)
          {
            var slide = _store[i];
            sheet.Cells[i + 2, 1].Value = slide.Question == null ? string.Empty : slide.Question.Text;
            for (int a = 0; a < slide.AnswerCount && a < 7; a++)
            {
              sheet.Cells[i + 2, a + 2].Value = slide.Answer(a).Text;
            }
            sheet.Cells[i + 2, 9].Value = slide.CorrectAnswer;
            sheet.Cells[i + 2, 10].Value = slide is Question ? ((Question)slide).Category : string.Empty;
            progress.OnStep();
          }
          package.SaveAs(new FileInfo(file));
        }
      }
      finally
      {
        progress.OnEnd();
      }
    }

    /// <summary>
    /// Export of the quiz as an HTML page: per slide its picture (in the folder "name_files" beside
    /// the page), the question, the answers and the correct answer.
    /// </summary>
    public void SaveAsHtml(IProgressNotify progress)
    {
      string file = AskExportFile("HTML page (*.htm;*.html)|*.htm;*.html", ".htm");
      if (file == null)
      {
        return;
      }
      string folderName = Path.GetFileNameWithoutExtension(file) + "_files";
      string folder = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), folderName)).FullName;
      string title = WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(string.IsNullOrEmpty(_fileName) ? file : _fileName));
      var html = new StringBuilder();
      html.AppendFormat("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>{0}</title></head>\n<body>\n<h1>{0}</h1>\n", title);
      progress.OnBegin("Export HTML", _store.Count);
      try
      {
        for (int i = 0; i < _store.Count; i++)
        {
          var slide = _store[i];
          string picture = "slide" + (i + 1) + ".png";
          using (var bitmap = new Bitmap(slide.Rect.Width, slide.Rect.Height))
          {
            using (var g = Graphics.FromImage(bitmap))
            {
              DrawSlide(g, slide, false, false);
            }
            bitmap.Save(Path.Combine(folder, picture), ImageFormat.Png);
          }
          html.AppendFormat("<h2>{0}</h2>\n<img src=\"{1}/{2}\" width=\"480\" alt=\"\">\n", i + 1, folderName, picture);
          html.AppendFormat("<p>{0}</p>\n<ol type=\"A\">\n", WebUtility.HtmlEncode(slide.Question == null ? string.Empty : slide.Question.Text));
          for (int a = 0; a < slide.AnswerCount; a++)
          {
            html.AppendFormat("<li>{0}</li>\n", WebUtility.HtmlEncode(slide.Answer(a).Text));
          }
          html.AppendFormat("</ol>\n<p>Correct answer: {0}</p>\n", WebUtility.HtmlEncode(slide.CorrectAnswer));
          progress.OnStep();
        }
        html.Append("</body>\n</html>\n");
        File.WriteAllText(file, html.ToString(), Encoding.UTF8);
      }
      finally
      {
        progress.OnEnd();
      }
    }
  }
}

// Stand-in for SourceGrid 4 (SourceGrid.dll): the HTML exporter that writes a grid as a table.
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;

namespace SourceGrid.Exporter
{
    public enum ExportHTMLMode
    {
        Default
    }

    /// <summary>
    /// Writes the grid as an HTML table into a stream: header rows as th cells, the others as td
    /// cells with their text; cell images are saved as PNG files in the image folder.
    /// </summary>
    public class HTML
    {
        private readonly string _imageFullPath;
        private readonly string _imageRelativePath;
        private readonly Stream _stream;

        public HTML(ExportHTMLMode mode, string imageFullPath, string imageRelativePath, Stream stream)
        {
            _imageFullPath = imageFullPath;
            _imageRelativePath = imageRelativePath;
            _stream = stream;
        }

        public void Export(Grid grid)
        {
            StreamWriter writer = new StreamWriter(_stream, new UTF8Encoding(false));
            writer.WriteLine("<html><head><meta charset=\"utf-8\"></head><body>");
            writer.WriteLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"3\">");
            for (int r = 0; r < grid.RowsCount; r++)
            {
                writer.Write("<tr>");
                string tag = r < grid.FixedRows ? "th" : "td";
                for (int c = 0; c < grid.ColumnsCount; c++)
                {
                    if (!grid.Columns[c].Visible)
                        continue;
                    Cells.Cell cell = grid[r, c];
                    writer.Write("<" + tag + ">");
                    if (cell != null && cell.Image != null)
                    {
                        string name = "img_" + r + "_" + c + ".png";
                        cell.Image.Save(Path.Combine(_imageFullPath, name), ImageFormat.Png);
                        writer.Write("<img src=\"" + WebUtility.HtmlEncode(_imageRelativePath + name) + "\"> ");
                    }
                    writer.Write(cell == null ? "&nbsp;" : WebUtility.HtmlEncode(cell.DisplayText));
                    writer.Write("</" + tag + ">");
                }
                writer.WriteLine("</tr>");
            }
            writer.WriteLine("</table></body></html>");
            writer.Flush();
        }
    }
}

// Stand-in for the HtmlPrinter library: prints an HTML page as its text (table cells separated by
// tabs, rows and paragraphs on their own lines) through a PrintDocument, page after page.
using System.Drawing;
using System.Drawing.Printing;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace HtmlPrinter
{
    public class HtmlPrinter
    {
        /// <summary>Prints the page; with showPrintDialog the user picks the printer first and may cancel.</summary>
        public void PrintHtml(string html, bool showPrintDialog)
        {
            string[] lines = HtmlToText(html).Split('\n');
            int next = 0;
            using (PrintDocument document = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                document.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    while (next < lines.Length)
                    {
                        SizeF size = e.Graphics.MeasureString(lines[next], font, e.MarginBounds.Width);
                        if (y + size.Height > e.MarginBounds.Bottom && y > e.MarginBounds.Top)
                            break;
                        e.Graphics.DrawString(lines[next], font, Brushes.Black,
                            new RectangleF(e.MarginBounds.Left, y, e.MarginBounds.Width, size.Height));
                        y += size.Height;
                        next++;
                    }
                    e.HasMorePages = next < lines.Length;
                };
                if (showPrintDialog)
                {
                    using (PrintDialog dialog = new PrintDialog { Document = document })
                    {
                        if (dialog.ShowDialog() != DialogResult.OK)
                            return;
                    }
                }
                document.Print();
            }
        }

        private static string HtmlToText(string html)
        {
            string text = Regex.Replace(html ?? string.Empty, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<\s*(br|/tr|/p|/div|/h\d|/li)[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*/t[dh]\s*>", "\t", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", string.Empty);
            return WebUtility.HtmlDecode(text).Trim();
        }
    }
}

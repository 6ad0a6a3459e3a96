using System.Collections.Generic;
using IQLib.PdfExport;

namespace iQSetup
{
    /// <summary>
    /// Writes the list of named keypads (keypad id and name) as a plain PDF document: A4 pages
    /// in Helvetica, one keypad per line.
    /// </summary>
    public static class PdfExport
    {
        private const int LinesPerPage = 40;

        public static void Export(string file, Dictionary<string, string> idToName)
        {
            PdfDocument document = new PdfDocument();
            PdfPage page = null;
            int line = 0;
            foreach (KeyValuePair<string, string> pair in idToName)
            {
                if (page == null || line == LinesPerPage)
                {
                    page = AddPage(document);
                    line = 0;
                }
                page.Text(60, 82 + 18 * line, 11, pair.Key);
                page.Text(140, 82 + 18 * line, 11, pair.Value);
                line++;
            }
            if (page == null)
            {
                AddPage(document);
            }
            document.Save(file);
        }

        private static PdfPage AddPage(PdfDocument document)
        {
            PdfPage page = document.AddPage(595, 842);
            page.Text(60, 52, 14, Resource1.iQSetup + " - " + Resource1.Keypads);
            return page;
        }
    }
}

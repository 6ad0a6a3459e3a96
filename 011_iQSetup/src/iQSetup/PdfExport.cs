using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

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
            List<string> pages = new List<string>();
            StringBuilder page = null;
            int line = 0;
            foreach (KeyValuePair<string, string> pair in idToName)
            {
                if (page == null || line == LinesPerPage)
                {
                    if (page != null)
                    {
                        pages.Add(page.Append("ET\n").ToString());
                    }
                    page = new StringBuilder("BT\n/F1 14 Tf\n60 790 Td\n(" + Escape(Resource1.iQSetup + " - " + Resource1.Keypads) + ") Tj\n/F1 11 Tf\n0 -30 Td\n");
                    line = 0;
                }
                page.AppendFormat("({0}) Tj\n80 0 Td\n({1}) Tj\n-80 -18 Td\n", Escape(pair.Key), Escape(pair.Value));
                line++;
            }
            if (page == null)
            {
                page = new StringBuilder("BT\n/F1 14 Tf\n60 790 Td\n(" + Escape(Resource1.iQSetup + " - " + Resource1.Keypads) + ") Tj\n");
            }
            pages.Add(page.Append("ET\n").ToString());

            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content per page.
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++)
            {
                kids.AppendFormat("{0} 0 R ", 4 + 2 * i);
            }
            objects.Add(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids.ToString().Trim(), pages.Count));
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", 5 + 2 * i));
                objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}endstream", Latin1.GetByteCount(pages[i]), pages[i]));
            }

            using (FileStream stream = new FileStream(file, FileMode.Create))
            {
                List<long> offsets = new List<long>();
                Write(stream, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(stream.Position);
                    Write(stream, string.Format("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]));
                }
                long xref = stream.Position;
                StringBuilder table = new StringBuilder();
                table.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
                foreach (long offset in offsets)
                {
                    table.AppendFormat("{0:D10} 00000 n \n", offset);
                }
                table.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
                Write(stream, table.ToString());
            }
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding(1252);

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Latin1.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        private static string Escape(string text)
        {
            return (text ?? string.Empty).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

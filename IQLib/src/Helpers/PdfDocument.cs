/*
 * Builds a PDF 1.4 file in memory and writes it in one pass. Callers add pages with AddPage and
 * fill them through PdfPage.Text and PdfPage.Image, which append content-stream operators and
 * collect JPEG data; Save then numbers the objects, writes them, and ends with the cross-reference
 * table and trailer. Positions are flipped from a top-left origin to PDF's bottom-left one as each
 * command is recorded, using the page height set when the page was made.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace IQLib.PdfExport
{
  /// <summary>
  /// A plain PDF document written by hand: pages of Helvetica text and JPEG pictures. Positions are
  /// in points from the top left corner of the page.
  /// </summary>
  public class PdfDocument
  {
    /// <summary>
    /// Code page 1252 bytes match the WinAnsiEncoding declared for the font, so each text byte
    /// selects the intended glyph.
    /// </summary>
    private static readonly Encoding Latin1 = Encoding.GetEncoding(1252);
    private readonly List<PdfPage> _pages = new List<PdfPage>();

    public PdfPage AddPage(float width, float height)
    {
      var page = new PdfPage(width, height);
      _pages.Add(page);
      return page;
    }

    public int PageCount
    {
      get { return _pages.Count; }
    }

    /// <summary>Objects: 1 catalog, 2 page tree, 3 font, then per page the page, its content and its pictures.</summary>
    public void Save(string file)
    {
      var objects = new List<byte[]>();
      objects.Add(Latin1.GetBytes("<< /Type /Catalog /Pages 2 0 R >>"));
      // A placeholder for the page tree, filled in once every page's object number is known.
      objects.Add(null);
      objects.Add(Latin1.GetBytes("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
      var kids = new StringBuilder();
      foreach (var page in _pages)
      {
        // Object numbers start at 1: a first page with two pictures is object 4, its content 5,
        // its images 6 and 7, and the next page 8.
        int pageObject = objects.Count + 1;
        kids.AppendFormat("{0} 0 R ", pageObject);
        var pictures = new StringBuilder();
        for (int i = 0; i < page.Pictures.Count; i++)
        {
          // Pictures are named /Im0, /Im1 ... by index, the same names PdfPage.Image uses in its
          // Do operator.
          pictures.AppendFormat("/Im{0} {1} 0 R ", i, pageObject + 2 + i);
        }
        // The invariant culture writes a width such as 595.5 with a decimal point, as PDF
        // requires.
        objects.Add(Latin1.GetBytes(string.Format(CultureInfo.InvariantCulture,
          "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0} {1}] /Resources << /Font << /F1 3 0 R >> /XObject << {2}>> >> /Contents {3} 0 R >>",
          page.Width, page.Height, pictures, pageObject + 1)));
        objects.Add(Stream("", Latin1.GetBytes(page.Content.ToString())));
        foreach (var picture in page.Pictures)
        {
          objects.Add(Stream(string.Format(" /Type /XObject /Subtype /Image /Width {0} /Height {1} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode",
            picture.Width, picture.Height), picture.Jpeg));
        }
      }
      objects[1] = Latin1.GetBytes(string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", kids.ToString().Trim(), _pages.Count));

      using (var stream = new FileStream(file, FileMode.Create))
      {
        var offsets = new List<long>();
        Write(stream, "%PDF-1.4\n");
        for (int i = 0; i < objects.Count; i++)
        {
          // The byte offset of each object's header, needed for the cross-reference table.
          offsets.Add(stream.Position);
          Write(stream, string.Format("{0} 0 obj\n", i + 1));
          stream.Write(objects[i], 0, objects[i].Length);
          Write(stream, "\nendobj\n");
        }
        long xref = stream.Position;
        var table = new StringBuilder();
        // Entry 0 is the head of the free list, so /Size counts one more than the objects written.
        table.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
        foreach (long offset in offsets)
        {
          // Each entry is exactly 20 bytes: a ten-digit offset, generation 00000, n, a space and a
          // newline.
          table.AppendFormat("{0:D10} 00000 n \n", offset);
        }
        table.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
        Write(stream, table.ToString());
      }
    }

    private static byte[] Stream(string dictionary, byte[] data)
    {
      var stream = new MemoryStream();
      // /Length counts only the data bytes, not the newline written before endstream.
      Write(stream, string.Format("<<{0} /Length {1} >>\nstream\n", dictionary, data.Length));
      stream.Write(data, 0, data.Length);
      Write(stream, "\nendstream");
      return stream.ToArray();
    }

    private static void Write(Stream stream, string text)
    {
      byte[] bytes = Latin1.GetBytes(text);
      stream.Write(bytes, 0, bytes.Length);
    }

    internal static string Escape(string text)
    {
      // Backslashes are escaped first so the ones added for parentheses are not doubled; CR is
      // dropped and LF becomes a space, so CR LF gives one space on the single line Tj shows.
      return (text ?? string.Empty).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "").Replace("\n", " ");
    }
  }

  /// <summary>A page of a PdfDocument: its drawing commands and the pictures they show.</summary>
  public class PdfPage
  {
    /// <summary>
    /// One picture's pixel size and JPEG bytes, written by Save as an image object.
    /// </summary>
    internal class Picture
    {
      /// <summary>
      /// The bitmap's pixel size, written in the image dictionary; the size on the page comes from
      /// the rectangle given to Image.
      /// </summary>
      public int Width;
      public int Height;
      public byte[] Jpeg;
    }

    /// <summary>
    /// Content-stream operators in the order they were called; later commands draw over earlier
    /// ones.
    /// </summary>
    internal readonly StringBuilder Content = new StringBuilder();
    internal readonly List<Picture> Pictures = new List<Picture>();

    internal PdfPage(float width, float height)
    {
      Width = width;
      Height = height;
    }

    public float Width { get; private set; }
    public float Height { get; private set; }

    /// <summary>One line of text whose baseline is <paramref name="y"/> points from the top.</summary>
    public void Text(float x, float y, float size, string text)
    {
      // y is flipped to PDF's bottom-left origin: on a page 842 points tall, y 72 becomes 770. F1
      // is the Helvetica font object Save lists in every page's resources.
      Content.AppendFormat(CultureInfo.InvariantCulture, "BT\n/F1 {0} Tf\n{1} {2} Td\n({3}) Tj\nET\n", size, x, Height - y, PdfDocument.Escape(text));
    }

    /// <summary>A picture stretched into the rectangle, with a thin frame.</summary>
    public void Image(Bitmap bitmap, RectangleF rect)
    {
      var jpeg = new MemoryStream();
      // Every picture is stored as JPEG, which Save declares with the DCTDecode filter.
      bitmap.Save(jpeg, ImageFormat.Jpeg);
      Pictures.Add(new Picture { Width = bitmap.Width, Height = bitmap.Height, Jpeg = jpeg.ToArray() });
      // The rectangle's bottom edge measured from the page's bottom: y 100 with height 200 on an
      // 842-point page gives 542.
      float bottom = Height - rect.Bottom;
      // q and Q confine the cm scaling to the image, so the 0.5-point frame drawn afterwards uses
      // page units; Im{Count - 1} is the index this picture gets in Save.
      Content.AppendFormat(CultureInfo.InvariantCulture, "q\n{0} 0 0 {1} {2} {3} cm\n/Im{4} Do\nQ\n0.5 w\n{2} {3} {0} {1} re\nS\n",
        rect.Width, rect.Height, rect.X, bottom, Pictures.Count - 1);
    }
  }
}

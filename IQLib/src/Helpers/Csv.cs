/*
 * Turns a DataTable into CSV text and CSV text back into a DataTable of string columns. CsvWriter
 * picks its separator from the current culture, while CsvParser takes the separator from its
 * caller, so a file written here is read back by passing CsvWriter.Separator. The writer quotes a
 * field when needed and doubles the quotes inside it; the parser's quoted mode undoes exactly
 * that, keeping any separators and line breaks found between quotes.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace IQLib
{
  /// <summary>
  /// Writes a table as CSV. The separator follows the culture as the readers expect it: ';' where
  /// the decimal separator is a comma, ',' elsewhere.
  /// </summary>
  public static class CsvWriter
  {
    public static char Separator
    {
      // For example de-DE has "," as its currency decimal separator and gets ';', while en-US has
      // "." and gets ','.
      get { return CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == "," ? ';' : ','; }
    }

    public static void WriteToStream(TextWriter writer, DataTable table, bool writeHeader, bool quoteAll)
    {
      // Read once, so the header and every row of one call share the same separator.
      char separator = Separator;
      if (writeHeader)
      {
        var names = new List<string>();
        foreach (DataColumn column in table.Columns)
        {
          names.Add(column.ColumnName);
        }
        WriteLine(writer, names, separator, quoteAll);
      }
      foreach (DataRow row in table.Rows)
      {
        var values = new List<string>();
        foreach (var value in row.ItemArray)
        {
          // Values are formatted with the current culture, so a German 1,5 sits in a ';'-separated
          // file and needs no quotes.
          values.Add(System.Convert.ToString(value, CultureInfo.CurrentCulture));
        }
        WriteLine(writer, values, separator, quoteAll);
      }
    }

    private static void WriteLine(TextWriter writer, List<string> values, char separator, bool quoteAll)
    {
      for (int i = 0; i < values.Count; i++)
      {
        if (i > 0)
        {
          writer.Write(separator);
        }
        var value = values[i] ?? string.Empty;
        // A field is quoted when asked for all, or when it holds the separator, a quote or a line
        // break; for example say "hi" is written as "say ""hi""".
        bool quote = quoteAll || value.IndexOf(separator) >= 0 || value.IndexOf('"') >= 0 || value.IndexOf('\n') >= 0 || value.IndexOf('\r') >= 0;
        writer.Write(quote ? "\"" + value.Replace("\"", "\"\"") + "\"" : value);
      }
      writer.WriteLine();
    }
  }

  /// <summary>Reads CSV (quoted fields may hold separators, quotes as "" and line breaks) into a table of text columns.</summary>
  public static class CsvParser
  {
    public static DataTable Parse(TextReader reader, bool hasHeader, char separator)
    {
      var table = new DataTable();
      List<string> record;
      bool first = true;
      // ReadRecord returns null only when the reader is already at its end, so an empty line still
      // yields a record of one empty field.
      while ((record = ReadRecord(reader, separator)) != null)
      {
        if (first)
        {
          first = false;
          for (int i = 0; i < record.Count; i++)
          {
            // With a header its texts become the column names, and duplicate names make
            // Columns.Add throw; without one, the columns are Column1, Column2 and so on, and the
            // first record is kept as data.
            table.Columns.Add(hasHeader ? record[i] : "Column" + (i + 1));
          }
          if (hasHeader)
          {
            continue;
          }
        }
        // A longer record adds columns named by position: header a,b followed by 1,2,3 adds
        // Column3. Cells a shorter record does not reach are left empty (DBNull).
        while (table.Columns.Count < record.Count)
        {
          table.Columns.Add("Column" + (table.Columns.Count + 1));
        }
        table.Rows.Add(record.ToArray());
      }
      return table;
    }

    private static List<string> ReadRecord(TextReader reader, char separator)
    {
      if (reader.Peek() < 0)
      {
        return null;
      }
      var fields = new List<string>();
      var field = new StringBuilder();
      bool quoted = false;
      while (true)
      {
        // Reading one character at a time lets a quoted field run across line breaks.
        int c = reader.Read();
        if (c < 0)
        {
          break;
        }
        if (quoted)
        {
          if (c == '"')
          {
            // Inside quotes a doubled quote is a literal quote; a single quote closes the quoted
            // part.
            if (reader.Peek() == '"')
            {
              field.Append('"');
              reader.Read();
            }
            else
            {
              quoted = false;
            }
          }
          else
          {
            field.Append((char)c);
          }
        }
        else if (c == '"')
        {
          // A quote opens quoted mode wherever it appears, not only at the start of a field, and
          // is itself dropped.
          quoted = true;
        }
        else if (c == separator)
        {
          fields.Add(field.ToString());
          field.Clear();
        }
        else if (c == '\r' || c == '\n')
        {
          // CR LF is taken as one break, so the next record does not begin with an empty line.
          if (c == '\r' && reader.Peek() == '\n')
          {
            reader.Read();
          }
          break;
        }
        else
        {
          field.Append((char)c);
        }
      }
      // The last field is added after the loop: "a,b" gives two fields, and "a," gives "a" and "".
      fields.Add(field.ToString());
      return fields;
    }
  }
}

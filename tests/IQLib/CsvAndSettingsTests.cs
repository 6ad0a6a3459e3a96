/*
 * Two round trips through IQLib helpers: CsvWriter output parsed back by CsvParser using the
 * writer's own Separator, and a PropertyBag saved to a temporary file and loaded into a new bag.
 */
using System.Data;
using System.Drawing;
using System.IO;
using IQLib;
using TORVORIO.QX.Plugin.Settings;
using Xunit;

namespace Quiz.Tests.IQLib
{
  public class CsvAndSettingsTests
  {
    [Fact]
    public void CsvWriterOutputReadsBackThroughParser()
    {
      var table = new DataTable();
      table.Columns.Add("Name");
      table.Columns.Add("Score");
      // A comma and embedded quotes, then a CRLF inside a field and an empty field: the cases that
      // quoting has to carry through.
      table.Rows.Add("Smith, \"Jo\"", "12");
      table.Rows.Add("two\r\nlines", "");
      var writer = new StringWriter();
      CsvWriter.WriteToStream(writer, table, true, false);

      // The true flag makes the parser read the first row as column names, so only the two data
      // rows remain.
      var read = CsvParser.Parse(new StringReader(writer.ToString()), true, CsvWriter.Separator);
      Assert.Equal(new[] { "Name", "Score" }, new[] { read.Columns[0].ColumnName, read.Columns[1].ColumnName });
      Assert.Equal(2, read.Rows.Count);
      Assert.Equal("Smith, \"Jo\"", read.Rows[0][0]);
      Assert.Equal("two\r\nlines", read.Rows[1][0]);
      Assert.Equal("", read.Rows[1][1]);
    }

    [Fact]
    public void PluginSettingsSurviveSaveAndLoad()
    {
      var bag = new PropertyBag();
      bag["header"].Set("Race");
      bag["points"].Set(-3);
      bag["color"].Set(Color.FromArgb(10, 20, 30));
      bag.SaveList(new System.Collections.Generic.List<int> { 4, 5 }, x => x.ToString(), "sequence");
      bag.SaveImage(new Bitmap(2, 2), "logo", true);
      var file = Path.GetTempFileName();
      bag.Save(file);

      var loaded = new PropertyBag();
      loaded.Load(file);
      // The file is deleted once it is loaded, and every check below runs on the in-memory bag.
      File.Delete(file);
      Assert.True(loaded.HasProperties);
      Assert.Equal("Race", loaded["header"].AsString);
      Assert.Equal(-3, loaded["points"].AsInt);
      Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), loaded["color"].AsColor.ToArgb());
      Assert.Equal(new[] { 4, 5 }, loaded.LoadList(int.Parse, "sequence"));
      Assert.Single(loaded.LoadImages("logo"));
      // An unknown key reads as a null string, and a new empty bag reports no properties.
      Assert.Null(loaded["missing"].AsString);
      Assert.False(new PropertyBag().HasProperties);
    }
  }
}

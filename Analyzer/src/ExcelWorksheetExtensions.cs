using OfficeOpenXml;

namespace Analyzer
{
    /// <summary>
    /// The exporter addresses cells as sheet.Cell(row, col), the form older ExcelPackage releases had;
    /// EPPlus 4 names the same cell sheet.Cells[row, col].
    /// </summary>
    static class ExcelWorksheetExtensions
    {
        public static ExcelRange Cell(this ExcelWorksheet sheet, int row, int col)
        {
            return sheet.Cells[row, col];
        }
    }
}

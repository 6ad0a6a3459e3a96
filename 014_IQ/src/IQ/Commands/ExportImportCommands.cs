using System.Windows.Forms;
using IQLib;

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
                    Utils.NYI();
                }
            }
        }
    }

    /// <summary>Import from Excel: reads a quiz template workbook into slides.</summary>
    internal static class ImportCommand
    {
        public static void Execute()
        {
            Utils.NYI();
        }
    }
}

/*
 * Builds a two-column details list in code, one row per validator result with its Slide value as
 * text and its Message, filling a window centred on its parent.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IQLib;

namespace IQ.Dialogs
{
    /// <summary>Lists the media of the opened quiz that are missing: the slide and what is wrong.</summary>
    public class DanglingMediaForm : Form
    {
        public DanglingMediaForm(List<BlobValidatorResult> results)
        {
            Text = "Missing media";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 240);
            var list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            list.Columns.Add("Slide", 60);
            list.Columns.Add("Problem", 400);
            foreach (var result in results)
            {
                // An empty results list leaves only the column headings.
                list.Items.Add(new ListViewItem(new[] { result.Slide.ToString(), result.Message }));
            }
            Controls.Add(list);
        }
    }
}

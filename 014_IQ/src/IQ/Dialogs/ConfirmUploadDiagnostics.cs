using System.Drawing;
using System.Windows.Forms;

namespace IQ.Dialogs
{
    /// <summary>Asks before the log files are uploaded; Yes uploads.</summary>
    public class ConfirmUploadDiagnostics : Form
    {
        public ConfirmUploadDiagnostics()
        {
            Text = "Upload diagnostics";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110);
            var label = new Label { Text = "The log files of this computer will be uploaded for support. Continue?", Location = new Point(12, 12), Size = new Size(356, 50) };
            var yes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new Point(212, 74) };
            var no = new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(293, 74) };
            AcceptButton = yes;
            CancelButton = no;
            Controls.AddRange(new Control[] { label, yes, no });
        }
    }
}

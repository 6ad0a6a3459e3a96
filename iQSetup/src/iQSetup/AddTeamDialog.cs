/*
 * Collects one team name in a modal dialog. OK is enabled only while the trimmed name is non-empty
 * and closes the dialog with DialogResult.OK, while Cancel closes it with Cancel. The caller reads
 * the trimmed TeamName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iQSetup
{
    /// <summary>
    /// Asks the name of a new team. OK is possible only with a name.
    /// </summary>
    public class AddTeamDialog : Form
    {
        private TextBox textBoxName = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();

        public AddTeamDialog()
        {
            Text = Resource1.Team;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 90);
            Label label = new Label();
            label.Text = Resource1.Name;
            label.SetBounds(12, 15, 60, 20);
            textBoxName.SetBounds(80, 12, 228, 20);
            // Whitespace-only input such as "  " trims to length 0 and keeps OK disabled.
            textBoxName.TextChanged += delegate { buttonOK.Enabled = textBoxName.Text.Trim().Length > 0; };
            buttonOK.Text = "OK";
            // OK closes the dialog directly, with no further check of the name.
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Enabled = false;
            buttonOK.SetBounds(152, 52, 75, 25);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(233, 52, 75, 25);
            Controls.AddRange(new Control[] { label, textBoxName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        public string TeamName
        {
            get { return textBoxName.Text.Trim(); }
            // Setting a name raises TextChanged, which enables OK when the trimmed name is
            // non-empty.
            set { textBoxName.Text = value; }
        }
    }
}

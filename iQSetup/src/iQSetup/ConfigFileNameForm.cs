/*
 * Asks for a configuration file name in a modal dialog prefilled with the name passed to the
 * constructor. OK closes the dialog with DialogResult.OK and is enabled only while the trimmed
 * name is non-empty, while Cancel closes it with Cancel. The caller reads the trimmed FileName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iQSetup
{
    /// <summary>
    /// Asks the name of a configuration file (without folder and extension). OK is possible
    /// only with a name.
    /// </summary>
    public class ConfigFileNameForm : Form
    {
        private TextBox textBoxFileName = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();

        public ConfigFileNameForm(string fileName)
        {
            Text = Resource1.iQSetup;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 90);
            Label label = new Label();
            label.Text = Resource1.Name;
            label.SetBounds(12, 15, 80, 20);
            textBoxFileName.SetBounds(100, 12, 228, 20);
            // Checks the trimmed FileName, so a name of only spaces keeps OK disabled.
            textBoxFileName.TextChanged += delegate { buttonOK.Enabled = FileName.Length > 0; };
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.SetBounds(172, 52, 75, 25);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(253, 52, 75, 25);
            Controls.AddRange(new Control[] { label, textBoxFileName, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            // OK is disabled before the initial name is assigned, because that assignment raises
            // TextChanged and enables OK for a non-empty name. In the reverse order, a prefilled
            // name would leave OK disabled.
            buttonOK.Enabled = false;
            FileName = fileName;
        }

        public string FileName
        {
            get { return textBoxFileName.Text.Trim(); }
            set { textBoxFileName.Text = value; }
        }
    }
}

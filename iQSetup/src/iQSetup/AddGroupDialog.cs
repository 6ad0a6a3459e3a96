/*
 * Collects a group name and a keypad string in a modal dialog. OK is enabled only while both
 * trimmed fields are non-empty. A click on OK closes the dialog with OK only if
 * SetupForm.ValidateKeypadString accepts the trimmed keypad string, while Cancel always closes it.
 * The caller reads the trimmed GroupName and KeypadString after ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace iQSetup
{
    /// <summary>
    /// Asks the name of a new group and the keypads that belong to it. The keypads must be
    /// among the configured keypads (SetupForm.ValidateKeypadString), otherwise the dialog stays open.
    /// </summary>
    public class AddGroupDialog : Form
    {
        private TextBox textBoxGroupName = new TextBox();
        private TextBox textBoxKeypadString = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();

        public AddGroupDialog()
        {
            Text = Resource1.Group;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 118);
            Label labelName = new Label();
            labelName.Text = Resource1.Group;
            labelName.SetBounds(12, 15, 80, 20);
            textBoxGroupName.SetBounds(100, 12, 228, 20);
            Label labelKeypads = new Label();
            labelKeypads.Text = Resource1.Keypads;
            labelKeypads.SetBounds(12, 45, 80, 20);
            textBoxKeypadString.SetBounds(100, 42, 228, 20);
            // Shared by both text boxes so OK follows both fields: name "A" with keypads "   "
            // trims to length 0 and keeps OK disabled.
            EventHandler update = delegate
            {
                buttonOK.Enabled = textBoxGroupName.Text.Trim().Length > 0 && textBoxKeypadString.Text.Trim().Length > 0;
            };
            textBoxGroupName.TextChanged += update;
            textBoxKeypadString.TextChanged += update;
            buttonOK.Text = "OK";
            // Starts disabled because the initial empty texts raise no TextChanged.
            buttonOK.Enabled = false;
            buttonOK.SetBounds(172, 80, 75, 25);
            // This button has no DialogResult, unlike Cancel, so closing depends on the check in
            // buttonOK_Click.
            buttonOK.Click += buttonOK_Click;
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.SetBounds(253, 80, 75, 25);
            Controls.AddRange(new Control[] { labelName, textBoxGroupName, labelKeypads, textBoxKeypadString, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // On a failed check DialogResult stays unset and the dialog remains open with the
            // entered text.
            if (SetupForm.ValidateKeypadString(KeypadString))
            {
                DialogResult = DialogResult.OK;
            }
        }

        public string GroupName
        {
            get { return textBoxGroupName.Text.Trim(); }
            // Assigning text raises TextChanged, so a preset value also updates the OK state; only
            // the getter trims.
            set { textBoxGroupName.Text = value; }
        }

        public string KeypadString
        {
            get { return textBoxKeypadString.Text.Trim(); }
            set { textBoxKeypadString.Text = value; }
        }
    }
}

/*
 * Builds one editable row per player field and writes the edits back to the setup file on Save.
 * The caller sets ResultsPresent before showing the dialog and reads ClearTable and Fields
 * afterwards. Save copies each row into its field by index, saves and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace iQShell
{
    /// <summary>
    /// Edits the player fields (name and whether it is required) and saves them to the setup file.
    /// The results table has a column per field, so saved fields mean a new table: ClearTable is
    /// set, and when results are present the user is asked first.
    /// </summary>
    public class SoloSetupForm : Form
    {
        private Panel panelFields;
        private Button buttonSave;
        private Button buttonCancel;

        private SoloFields _soloFields = new SoloFields();
        private List<TextBox> _names = new List<TextBox>();
        private List<CheckBox> _obligatory = new List<CheckBox>();
        private bool _resultsPresent;
        private bool _clearTable;

        public SoloSetupForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent and precede createRows, which reads the loaded
            // fields into rows on the panel.
            _soloFields.load();
            createRows();
        }

        public bool ResultsPresent
        {
            set { _resultsPresent = value; }
        }

        public bool ClearTable
        {
            get { return _clearTable; }
        }

        public List<SoloField> Fields
        {
            get { return _soloFields._fields; }
        }

        private void InitializeComponent()
        {
            this.panelFields = new Panel();
            this.buttonSave = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();

            this.panelFields.Location = new Point(12, 12);
            this.panelFields.Size = new Size(460, 390);
            this.panelFields.AutoScroll = true;
            this.panelFields.Name = "panelFields";

            this.buttonSave.Location = new Point(232, 414);
            this.buttonSave.Size = new Size(110, 30);
            this.buttonSave.Text = "Save";
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);

            this.buttonCancel.Location = new Point(362, 414);
            this.buttonCancel.Size = new Size(110, 30);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.buttonSave;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(484, 456);
            this.Controls.Add(this.panelFields);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Player fields";
            this.Name = "SoloSetupForm";
            this.ResumeLayout(false);
        }

        /// <summary>One row per field: its number, its name and a "Required" box.</summary>
        private void createRows()
        {
            // Rows start 8 pixels down and step 36 apart, so the third row sits at y 80, and the
            // panel scrolls past 390 pixels. The number label sits 3 pixels lower so it lines up
            // with the text box.
            int top = 8;
            foreach (SoloField field in _soloFields._fields)
            {
                Label number = new Label();
                number.Text = field._fieldNumber;
                number.Location = new Point(8, top + 3);
                number.Size = new Size(30, 20);

                TextBox name = new TextBox();
                name.Text = field._fieldName;
                name.Location = new Point(44, top);
                name.Size = new Size(280, 20);

                CheckBox obligatory = new CheckBox();
                obligatory.Text = "Required";
                obligatory.Checked = field._obligatory;
                obligatory.Location = new Point(340, top);
                obligatory.Size = new Size(90, 20);

                panelFields.Controls.Add(number);
                panelFields.Controls.Add(name);
                panelFields.Controls.Add(obligatory);
                // These lists stay index-aligned with _fields, which Save relies on.
                _names.Add(name);
                _obligatory.Add(obligatory);
                top += 36;
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Answering No leaves the dialog open with nothing saved.
            if (_resultsPresent && MessageBox.Show("Saving the fields clears the results of all players so far. Save the fields?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            for (int i = 0; i < _names.Count; i++)
            {
                // A name of only spaces becomes empty, and the results form then hides that
                // field's column.
                _soloFields._fields[i]._fieldName = _names[i].Text.Trim();
                _soloFields._fields[i]._obligatory = _obligatory[i].Checked;
            }
            _soloFields.save();

            // Set on every save, even with no results, because the table's columns follow the
            // fields.
            _clearTable = true;
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Shows the results table read-only and reports whether the user asked to clear it. On load the
 * grid binds to the caller's table and hides the columns of unnamed fields. Close or Esc returns
 * Cancel with ClearTable false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace iQShell
{
    /// <summary>
    /// Shows the players' rows of the results table. "Clear results" closes the form with
    /// ClearTable set; the main form then empties the table and rewrites the file.
    /// </summary>
    public class ResultsForm : Form
    {
        private DataGridView gridResults;
        private Button buttonClear;
        private Button buttonClose;

        private DataTable _table;
        private List<SoloField> _fields;
        private bool _clearTable;

        public ResultsForm(DataTable table, List<SoloField> fields)
        {
            _table = table;
            _fields = fields;
            InitializeComponent();
        }

        public bool ClearTable
        {
            get { return _clearTable; }
        }

        private void InitializeComponent()
        {
            this.gridResults = new DataGridView();
            this.buttonClear = new Button();
            this.buttonClose = new Button();
            this.SuspendLayout();

            this.gridResults.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridResults.Location = new System.Drawing.Point(12, 12);
            this.gridResults.Size = new System.Drawing.Size(760, 380);
            this.gridResults.ReadOnly = true;
            this.gridResults.AllowUserToAddRows = false;
            this.gridResults.AllowUserToDeleteRows = false;
            this.gridResults.Name = "gridResults";

            this.buttonClear.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonClear.Location = new System.Drawing.Point(12, 404);
            this.buttonClear.Size = new System.Drawing.Size(120, 30);
            this.buttonClear.Text = "Clear results";
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Click += new EventHandler(this.buttonClear_Click);

            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.Location = new System.Drawing.Point(652, 404);
            this.buttonClose.Size = new System.Drawing.Size(120, 30);
            this.buttonClose.Text = "Close";
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.DialogResult = DialogResult.Cancel;

            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(784, 446);
            this.Controls.Add(this.gridResults);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonClose);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Results";
            this.Name = "ResultsForm";
            this.Load += new EventHandler(this.ResultsForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The table holds Nr, Time, one column per field, Score and Answering Time; the columns
        /// of fields without a name stay empty and are not shown.
        /// </summary>
        private void ResultsForm_Load(object sender, EventArgs e)
        {
            gridResults.DataSource = _table;
            // The 4 stands for Nr, Time, Score and Answering Time. For example, 3 fields give 7
            // columns, and field 0 sits at grid column 2, after Nr and Time. With any other column
            // count, every column stays visible.
            if (_table.Columns.Count == _fields.Count + 4)
            {
                for (int i = 0; i < _fields.Count; i++)
                {
                    gridResults.Columns[i + 2].Visible = _fields[i]._fieldName.Length > 0;
                }
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            _clearTable = true;
            // OK tells the caller to act on ClearTable, while Close returns Cancel.
            DialogResult = DialogResult.OK;
        }
    }
}

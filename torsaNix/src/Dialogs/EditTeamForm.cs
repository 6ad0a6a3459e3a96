/*
 * Edits a team in a fixed-size dialog laid out entirely in code: five rows of label and control,
 * plus Yes and No buttons that map to OK and Cancel. The controls are filled from the team when
 * the form is built. Changes are written back only in FormClosing and only for an OK result, so
 * Cancel leaves the team untouched. ResetReceiver is set there by comparing the new keypad number
 * with the old one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using torsaNix.Helpers;

namespace torsaNix.Dialogs
{
    /// <summary>
    /// Edits a team in place: name, keypad, group, colour and exclusion. ResetReceiver tells the
    /// caller that the keypad changed, so the buzzer hardware must be reconnected.
    /// </summary>
    class EditTeamForm : Form
    {
        private readonly Team _team;
        private readonly TextBox _name = new TextBox();
        private readonly NumericUpDown _keypad = new NumericUpDown();
        private readonly TextBox _group = new TextBox();
        private readonly Button _color = new Button();
        private readonly CheckBox _excluded = new CheckBox();

        public bool ResetReceiver { get; private set; }

        public EditTeamForm(Team team)
        {
            _team = team;
            Text = team.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(320, 210);

            _name.Text = team.Name;
            // The team's Handset must lie in -1..10000, or assigning Value throws
            // ArgumentOutOfRangeException.
            _keypad.Minimum = -1;
            _keypad.Maximum = 10000;
            _keypad.Value = team.Handset;
            _group.Text = team.DemographicGroup;
            _color.BackColor = team.Color;
            // The button's BackColor holds the chosen colour. The dialog starts from it, and only
            // OK replaces it.
            _color.Click += delegate
            {
                using (ColorDialog dialog = new ColorDialog())
                {
                    dialog.Color = _color.BackColor;
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _color.BackColor = dialog.Color;
                    }
                }
            };

            AddRow(0, Properties.Resources.TeamGridHeaderName, _name);
            AddRow(1, Properties.Resources.TeamGridHeaderKeypad, _keypad);
            AddRow(2, Properties.Resources.TeamGridHeaderGroup, _group);
            AddRow(3, string.Empty, _color);
            _excluded.Text = Properties.Resources.TeamGridHeaderEnabled;
            // The check box is the inverse of Excluded: checked means the team takes part. It is
            // inverted back on close.
            _excluded.Checked = !team.Excluded;
            AddRow(4, string.Empty, _excluded);

            Button ok = new Button();
            ok.Text = Properties.Resources.Yes;
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(150, 175, 75, 25);
            Button cancel = new Button();
            cancel.Text = Properties.Resources.No;
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(235, 175, 75, 25);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosing += EditTeamForm_FormClosing;
        }

        private void AddRow(int row, string label, Control control)
        {
            Label text = new Label();
            text.Text = label;
            // Rows are 32 pixels apart, so row 4's label sits at y=140 and its control at y=138,
            // just above the buttons at y=175.
            text.SetBounds(10, 12 + row * 32, 90, 22);
            control.SetBounds(110, 10 + row * 32, 200, 22);
            Controls.Add(text);
            Controls.Add(control);
        }

        private void EditTeamForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any result other than OK returns without touching the team.
            if (DialogResult != DialogResult.OK)
            {
                return;
            }
            int keypad = (int)_keypad.Value;
            // Compared before Handset is overwritten, while the old value is still there.
            ResetReceiver = keypad != _team.Handset;
            _team.Name = _name.Text;
            _team.Handset = keypad;
            _team.DemographicGroup = _group.Text;
            _team.Color = _color.BackColor;
            _team.Excluded = !_excluded.Checked;
        }
    }
}

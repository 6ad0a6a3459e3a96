/*
 * Four small editor dialogs for slide settings, each given OK and Cancel buttons by
 * DialogLayout.Build and one label-and-field row per setting by DialogLayout.Row.
 * EndOfRoundActionForm, ResponseLimitForm and DemographicGroupForm only expose values through
 * properties for the caller to read; WagerSettingsForm writes its slide itself when it closes with
 * OK. Build must come before Row, since Row sizes each field from the ClientSize that Build sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IQLib;

namespace IQ.Dialogs
{
    /// <summary>End-of-round settings of a slide: the action and, for the percentage action, the percentage.</summary>
    public class EndOfRoundActionForm : Form
    {
        private readonly ComboBox _comboAction = new ComboBox();
        private readonly NumericUpDown _numericPercentage = new NumericUpDown();

        public EndOfRoundActionForm(Slide slide)
        {
            Text = "End of round";
            DialogLayout.Build(this, 320, 110);
            _comboAction.DropDownStyle = ComboBoxStyle.DropDownList;
            // Only these five actions are offered; if the slide holds another, SelectedItem finds
            // no match, nothing is selected and EndOfRoundAction reads NoActionsRequested.
            foreach (Slide.EndOfRoundActionEnum action in new[] { Slide.EndOfRoundActionEnum.NoActionsRequested, Slide.EndOfRoundActionEnum.ShowTotalScore,
                Slide.EndOfRoundActionEnum.SelectLosers, Slide.EndOfRoundActionEnum.FreeSelect, Slide.EndOfRoundActionEnum.DisablePercentagePlayers })
            {
                _comboAction.Items.Add(action);
            }
            _comboAction.SelectedItem = slide.EndOfRoundAction;
            _numericPercentage.Maximum = 100;
            // NumericUpDown throws when Value leaves Minimum..Maximum (0..100 here), so the
            // slide's value is clamped: 150 gives 100, -5 gives 0.
            _numericPercentage.Value = Math.Max(0, Math.Min(100, slide.PercentToDisable));
            _comboAction.SelectedIndexChanged += (s, e) => _numericPercentage.Enabled = EndOfRoundAction == Slide.EndOfRoundActionEnum.DisablePercentagePlayers;
            // Sets the start state, since SelectedItem was assigned before the handler above was
            // attached.
            _numericPercentage.Enabled = EndOfRoundAction == Slide.EndOfRoundActionEnum.DisablePercentagePlayers;
            DialogLayout.Row(this, 0, "Action", _comboAction);
            DialogLayout.Row(this, 1, "Percentage", _numericPercentage);
        }

        public Slide.EndOfRoundActionEnum EndOfRoundAction
        {
            // With nothing selected SelectedItem is null, so the property falls back to
            // NoActionsRequested.
            get { return _comboAction.SelectedItem is Slide.EndOfRoundActionEnum ? (Slide.EndOfRoundActionEnum)_comboAction.SelectedItem : Slide.EndOfRoundActionEnum.NoActionsRequested; }
        }

        public int AutoDismissPercentage
        {
            get { return (int)_numericPercentage.Value; }
        }
    }

    /// <summary>How a wager slide's stake is given; OK stores it on the slide.</summary>
    public class WagerSettingsForm : Form
    {
        private readonly ComboBox _comboWagerType = new ComboBox();
        private readonly Slide _slide;

        public WagerSettingsForm(Slide slide)
        {
            _slide = slide;
            Text = "Wager settings";
            DialogLayout.Build(this, 320, 80);
            _comboWagerType.DropDownStyle = ComboBoxStyle.DropDownList;
            // Unlike the action list, every wager type is offered.
            foreach (Slide.WagerTypeEnum type in Enum.GetValues(typeof(Slide.WagerTypeEnum)))
            {
                _comboWagerType.Items.Add(type);
            }
            _comboWagerType.SelectedItem = slide.WagerType;
            DialogLayout.Row(this, 0, "Wager", _comboWagerType);
            // Applied only when the dialog closes with OK, so Cancel leaves the slide unchanged;
            // OK also makes it a wager slide.
            FormClosing += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                {
                    _slide.Type = Slide.SlideType.Wager;
                    _slide.WagerType = (Slide.WagerTypeEnum)_comboWagerType.SelectedItem;
                }
            };
        }
    }

    /// <summary>The number of teams that may answer a question; 0 for no limit.</summary>
    public class ResponseLimitForm : Form
    {
        private readonly NumericUpDown _numericLimit = new NumericUpDown();

        public ResponseLimitForm()
        {
            Text = "Response limit";
            DialogLayout.Build(this, 320, 80);
            _numericLimit.Maximum = 10000;
            DialogLayout.Row(this, 0, "Responses (0 = no limit)", _numericLimit);
        }

        public int ResponseLimit
        {
            get { return (int)_numericLimit.Value; }
            // Negative values become 0, the no-limit value: -3 gives 0.
            set { _numericLimit.Value = Math.Max(0, value); }
        }
    }

    /// <summary>The group name a demographic question files its answers under.</summary>
    public class DemographicGroupForm : Form
    {
        private readonly TextBox _textBoxGroup = new TextBox();

        public DemographicGroupForm()
        {
            Text = "Demographic group";
            DialogLayout.Build(this, 320, 80);
            DialogLayout.Row(this, 0, "Group", _textBoxGroup);
        }

        public string DemographicGroup
        {
            get { return _textBoxGroup.Text; }
            set { _textBoxGroup.Text = value; }
        }
    }

    /// <summary>Lays out the editor's small OK/Cancel dialogs: a label and a field per row.</summary>
    internal static class DialogLayout
    {
        internal static void Build(Form form, int width, int height)
        {
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.ClientSize = new Size(width, height);
            // Buttons are placed from the bottom-right corner: for 320 by 110, OK sits at (154,
            // 78) and Cancel at (235, 78).
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(width - 166, height - 32) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(width - 85, height - 32) };
            // Enter and Escape press these buttons, and their DialogResult closes a modal dialog.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
        }

        internal static void Row(Form form, int row, string label, Control field)
        {
            // Rows are 28 pixels apart, the field 3 pixels above its label; it spans from x 156 to
            // 12 pixels short of the right edge, 152 wide on a 320 form.
            form.Controls.Add(new Label { Text = label, Location = new Point(12, 15 + row * 28), Size = new Size(140, 20) });
            field.SetBounds(156, 12 + row * 28, form.ClientSize.Width - 168, 20);
            form.Controls.Add(field);
        }
    }
}

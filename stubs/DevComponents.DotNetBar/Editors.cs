// Stand-in for DevComponents DotNetBar's editors (DevComponents.Editors): the integer input, which
// runs its command whenever its value changes, and the combo item.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.DotNetBar
{
    /// <summary>The look of an editor's background: kept, the stand-in draws the plain control.</summary>
    public class ElementStyle
    {
        public string Class { get; set; }

        public eCornerType CornerType { get; set; }
    }
}

namespace DevComponents.Editors
{
    /// <summary>Settings of one of the optional buttons of an input; they stay hidden here.</summary>
    public class InputButtonSettings
    {
        public int DisplayPosition { get; set; }

        public Image Image { get; set; }

        public string Text { get; set; }

        public string Tooltip { get; set; }

        public eShortcut Shortcut { get; set; }
    }

    /// <summary>A whole-number up-down box; a new value, from the user or from code, runs its command.</summary>
    public class IntegerInput : NumericUpDown, ICommandSource, ICommandTarget
    {
        private Command _command;

        public IntegerInput()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
            BackgroundStyle = new ElementStyle();
            ButtonCalculator = new InputButtonSettings();
            ButtonClear = new InputButtonSettings();
            ButtonCustom = new InputButtonSettings();
            ButtonCustom2 = new InputButtonSettings();
            ButtonDropDown = new InputButtonSettings();
            ButtonFreeText = new InputButtonSettings();
        }

        public new int Value
        {
            get { return (int)base.Value; }
            set
            {
                base.Value = Math.Max(Minimum, Math.Min(Maximum, value));
                UpdateEditText();
            }
        }

        public int MinValue
        {
            get { return (int)Minimum; }
            set { Minimum = value; }
        }

        /// <summary>Whether the up-down arrows are shown; the stand-in always shows them.</summary>
        public bool ShowUpDown { get; set; }

        public ElementStyle BackgroundStyle { get; private set; }

        public InputButtonSettings ButtonCalculator { get; private set; }

        public InputButtonSettings ButtonClear { get; private set; }

        public InputButtonSettings ButtonCustom { get; private set; }

        public InputButtonSettings ButtonCustom2 { get; private set; }

        public InputButtonSettings ButtonDropDown { get; private set; }

        public InputButtonSettings ButtonFreeText { get; private set; }

        public Command Command
        {
            get { return _command; }
            set { _command = Command.Rebind(_command, value, this); }
        }

        public object CommandParameter { get; set; }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (_command != null)
                _command.Execute(this);
        }

        void ICommandTarget.SetEnabledFromCommand(bool enabled)
        {
            Enabled = enabled;
        }

        void ICommandTarget.SetCheckedFromCommand(bool check)
        {
        }

        void ICommandTarget.SetTextFromCommand(string text)
        {
        }
    }

    /// <summary>An entry of a combo box, shown by its text.</summary>
    public class ComboItem : Component
    {
        public string Text { get; set; }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }
}

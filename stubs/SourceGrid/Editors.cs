// Stand-in for SourceGrid 4 (SourceGrid.dll): the cell editors (text box, combo box, the base
// that hosts a control over the cell) and the controllers told of value changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevAge.ComponentModel.Validator;

namespace SourceGrid.Cells.Editors
{
    /// <summary>
    /// How and whether a cell is edited. An editor is shared by any number of cells; the grid
    /// keeps which cell is being edited.
    /// </summary>
    public class EditorBase
    {
        public EditorBase(Type valueType)
        {
            Validator = new ValidatorTypeConverter(valueType);
            EditableMode = EditableMode.Default;
            EnableEdit = true;
        }

        public ValidatorTypeConverter Validator { get; private set; }

        public Type ValueType
        {
            get { return Validator.ValueType; }
            set { Validator.ValueType = value; }
        }

        public EditableMode EditableMode { get; set; }

        public bool EnableEdit { get; set; }

        public bool AllowStringConversion
        {
            get { return Validator.AllowStringConversion; }
            set { Validator.AllowStringConversion = value; }
        }

        internal bool CanEdit(EditableMode trigger)
        {
            return EnableEdit && (EditableMode & trigger) != 0;
        }
    }

    /// <summary>An editor that shows a control over the cell while the cell is edited.</summary>
    public abstract class EditorControlBase : EditorBase, IDisposable
    {
        private Control _control;

        protected EditorControlBase(Type valueType) : base(valueType)
        {
        }

        /// <summary>The editing control, created on first use.</summary>
        public Control Control
        {
            get { return _control ?? (_control = CreateControl()); }
        }

        protected abstract Control CreateControl();

        /// <summary>Shows the given value in the editing control.</summary>
        public abstract void SetEditValue(object editValue);

        /// <summary>The value the editing control holds now.</summary>
        public abstract object GetEditedValue();

        public void Dispose()
        {
            if (_control != null)
                _control.Dispose();
            _control = null;
        }
    }

    public class TextBox : EditorControlBase
    {
        public TextBox(Type valueType) : base(valueType)
        {
        }

        public new System.Windows.Forms.TextBox Control
        {
            get { return (System.Windows.Forms.TextBox)base.Control; }
        }

        protected override Control CreateControl()
        {
            return new System.Windows.Forms.TextBox { BorderStyle = BorderStyle.None };
        }

        public override void SetEditValue(object editValue)
        {
            Control.Text = editValue == null ? string.Empty : editValue.ToString();
            Control.SelectionStart = Control.Text.Length;
        }

        public override object GetEditedValue()
        {
            return Control.Text;
        }
    }

    /// <summary>
    /// A combo box offering standard values; when they are exclusive only a listed value can be
    /// chosen, otherwise any text can be typed.
    /// </summary>
    public class ComboBox : EditorControlBase
    {
        private readonly bool _exclusive;
        private ICollection _standardValues;

        public ComboBox(Type valueType, ICollection standardValues, bool standardValuesExclusive) : base(valueType)
        {
            _standardValues = standardValues;
            _exclusive = standardValuesExclusive;
        }

        public ICollection StandardValues
        {
            get { return _standardValues; }
            set
            {
                _standardValues = value;
                FillItems(Control);
            }
        }

        public new System.Windows.Forms.ComboBox Control
        {
            get { return (System.Windows.Forms.ComboBox)base.Control; }
        }

        protected override Control CreateControl()
        {
            var combo = new System.Windows.Forms.ComboBox();
            combo.DropDownStyle = _exclusive ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            FillItems(combo);
            return combo;
        }

        private void FillItems(System.Windows.Forms.ComboBox combo)
        {
            combo.Items.Clear();
            if (_standardValues != null)
                foreach (object value in _standardValues)
                    combo.Items.Add(value);
        }

        public override void SetEditValue(object editValue)
        {
            string text = editValue == null ? string.Empty : editValue.ToString();
            int index = -1;
            for (int i = 0; i < Control.Items.Count && index < 0; i++)
                if (Control.Items[i].ToString() == text)
                    index = i;
            Control.SelectedIndex = index;
            if (index < 0 && !_exclusive)
                Control.Text = text;
        }

        public override object GetEditedValue()
        {
            if (_exclusive)
                return Control.SelectedItem;
            return Control.Text;
        }
    }
}

namespace SourceGrid.Cells.Controllers
{
    /// <summary>Told about events of the cells of the grid it is added to.</summary>
    public class ControllerBase
    {
        /// <summary>Called after a cell's value has changed, by editing or from code.</summary>
        public virtual void OnValueChanged(CellContext sender, EventArgs e)
        {
        }
    }

    public class ControllerContainer
    {
        private readonly List<ControllerBase> _controllers = new List<ControllerBase>();

        public void AddController(ControllerBase controller)
        {
            _controllers.Add(controller);
        }

        internal void OnValueChanged(CellContext context)
        {
            foreach (ControllerBase controller in _controllers.ToArray())
                controller.OnValueChanged(context, EventArgs.Empty);
        }
    }
}

// Stand-in for SourceGrid 4 (SourceGrid.dll): the cells a grid holds (a plain cell, a column
// header, a check box) and the view that sets a cell's text alignment and colour.
using System;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid.Cells.Editors;

namespace SourceGrid.Cells
{
    /// <summary>A cell with a value, an optional editor, a view, an image and a tag.</summary>
    public class Cell
    {
        private object _value;
        private Views.Cell _view;
        private Image _image;

        public Cell() : this(null)
        {
        }

        public Cell(object value)
        {
            _value = value;
        }

        /// <summary>A cell edited as text and converted to the given type.</summary>
        public Cell(object value, Type type) : this(value)
        {
            Editor = new Editors.TextBox(type);
        }

        public object Value
        {
            get { return _value; }
            set
            {
                if (Equals(_value, value))
                    return;
                _value = value;
                if (Grid != null)
                    Grid.OnCellValueChanged(this);
            }
        }

        public virtual string DisplayText
        {
            get { return _value == null ? string.Empty : _value.ToString(); }
        }

        public EditorBase Editor { get; set; }

        public Views.Cell View
        {
            get { return _view ?? (_view = new Views.Cell()); }
            set { _view = value; Grid?.Invalidate(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Grid?.InvalidateLayout(); }
        }

        public object Tag { get; set; }

        /// <summary>The row holding the cell; null while the cell is in no grid.</summary>
        public RowInfo Row { get; internal set; }

        internal Grid Grid { get; set; }

        internal int ColumnIndex { get; set; }

        internal Position Position
        {
            get { return Row == null ? Position.Empty : new Position(Row.Index, ColumnIndex); }
        }

        /// <summary>The text shown, so a cell reads as its text in string expressions.</summary>
        public override string ToString()
        {
            return DisplayText;
        }

        internal virtual void Paint(Graphics g, Rectangle r, Font font, Color foreColor)
        {
            if (_image != null)
            {
                float scale = Math.Min(1f, Math.Min((float)r.Height / _image.Height, (float)r.Width / _image.Width));
                int w = (int)(_image.Width * scale), h = (int)(_image.Height * scale);
                g.DrawImage(_image, r.X + 2, r.Y + (r.Height - h) / 2, w, h);
                r = new Rectangle(r.X + w + 4, r.Y, Math.Max(0, r.Width - w - 4), r.Height);
            }
            Color color = View.ForeColor.IsEmpty ? foreColor : View.ForeColor;
            TextRenderer.DrawText(g, DisplayText, font, r, color, TextFlags(View.TextAlignment));
        }

        internal static TextFormatFlags TextFlags(DevAge.Drawing.ContentAlignment alignment)
        {
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.LeftAndRightPadding;
            int a = (int)alignment;
            flags |= a / 3 == 0 ? TextFormatFlags.Top : a / 3 == 1 ? TextFormatFlags.VerticalCenter : TextFormatFlags.Bottom;
            flags |= a % 3 == 0 ? TextFormatFlags.Left : a % 3 == 1 ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right;
            return flags;
        }
    }

    /// <summary>A header cell: drawn as a button face and never edited.</summary>
    public class ColumnHeader : Cell
    {
        public ColumnHeader(object caption) : base(caption)
        {
        }

        internal override void Paint(Graphics g, Rectangle r, Font font, Color foreColor)
        {
            ControlPaint.DrawButton(g, r, ButtonState.Normal);
            TextRenderer.DrawText(g, DisplayText, font, r, SystemColors.ControlText,
                TextFlags(DevAge.Drawing.ContentAlignment.MiddleCenter));
        }
    }

    /// <summary>A cell holding a bool, drawn as a check box that a click or Space toggles.</summary>
    public class CheckBox : Cell
    {
        public CheckBox(string caption, bool checkValue) : base(checkValue)
        {
            Caption = caption;
            Editor = new EditorBase(typeof(bool));
        }

        public string Caption { get; set; }

        internal override void Paint(Graphics g, Rectangle r, Font font, Color foreColor)
        {
            bool check = Value is bool && (bool)Value;
            int x = string.IsNullOrEmpty(Caption) ? r.X + (r.Width - 13) / 2 : r.X + 3;
            ControlPaint.DrawCheckBox(g, x, r.Y + (r.Height - 13) / 2, 13, 13, check ? ButtonState.Checked : ButtonState.Normal);
            if (!string.IsNullOrEmpty(Caption))
                TextRenderer.DrawText(g, Caption, font, new Rectangle(x + 16, r.Y, r.Width - 19, r.Height), foreColor,
                    TextFlags(DevAge.Drawing.ContentAlignment.MiddleLeft));
        }
    }
}

namespace SourceGrid.Cells.Views
{
    /// <summary>How a cell's text is laid out and coloured.</summary>
    public class Cell
    {
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;

        /// <summary>Empty means the grid's own text colour.</summary>
        public Color ForeColor { get; set; } = Color.Empty;
    }
}

// Stand-in for SourceGrid 4 (SourceGrid.dll): the grid control with its cell store, rows and
// columns, selection, editing of cells through their editors, and the controllers told of changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevAge.ComponentModel;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;

namespace SourceGrid
{
    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);

        private readonly int _row;
        private readonly int _column;

        public Position(int row, int column)
        {
            _row = row;
            _column = column;
        }

        public int Row { get { return _row; } }

        public int Column { get { return _column; } }

        public bool Equals(Position other)
        {
            return _row == other._row && _column == other._column;
        }

        public override bool Equals(object obj)
        {
            return obj is Position && Equals((Position)obj);
        }

        public override int GetHashCode()
        {
            return (_row * 397) ^ _column;
        }
    }

    /// <summary>What starts editing a cell.</summary>
    [Flags]
    public enum EditableMode
    {
        None = 0,
        Focus = 1,
        SingleClick = 2,
        DoubleClick = 4,
        AnyKey = 8,
        F2Key = 16,
        Default = DoubleClick | F2Key | AnyKey
    }

    /// <summary>Whether a click selects a cell, its whole row or its whole column.</summary>
    public enum GridSelectionMode
    {
        Cell,
        Row,
        Column
    }

    public enum CellOptimizeMode
    {
        None,
        ForRows,
        ForColumns
    }

    /// <summary>Whether a column takes the width of its content and whether it stretches to fill the grid.</summary>
    [Flags]
    public enum AutoSizeMode
    {
        None = 0,
        EnableAutoSize = 1,
        EnableStretch = 2,
        Default = EnableAutoSize | EnableStretch
    }

    public class CellContext
    {
        public CellContext(Grid grid, Position position, Cell cell)
        {
            Grid = grid;
            Position = position;
            Cell = cell;
        }

        public Grid Grid { get; private set; }

        public Position Position { get; private set; }

        public Cell Cell { get; private set; }
    }

    public class RowInfo
    {
        private readonly Grid _grid;
        private int _height;
        internal Cell[] Cells;

        internal RowInfo(Grid grid, int columns)
        {
            _grid = grid;
            Cells = new Cell[columns];
            _height = grid.Font.Height + 8;
        }

        public int Index { get; internal set; }

        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                _grid.InvalidateLayout();
            }
        }
    }

    public class RowInfoCollection : IEnumerable<RowInfo>
    {
        private readonly Grid _grid;
        internal readonly List<RowInfo> List = new List<RowInfo>();

        internal RowInfoCollection(Grid grid)
        {
            _grid = grid;
        }

        public int Count { get { return List.Count; } }

        public RowInfo this[int index] { get { return List[index]; } }

        /// <summary>Inserts an empty row at the index; the rows below move down.</summary>
        public void Insert(int index)
        {
            List.Insert(index, new RowInfo(_grid, _grid.ColumnsCount));
            Renumber(index);
            _grid.OnRowsChanged();
        }

        public void Remove(int index)
        {
            foreach (Cell cell in List[index].Cells)
                if (cell != null)
                    cell.Grid = null;
            List.RemoveAt(index);
            Renumber(index);
            _grid.OnRowsChanged();
        }

        internal void Renumber(int from)
        {
            for (int i = from; i < List.Count; i++)
                List[i].Index = i;
        }

        public IEnumerator<RowInfo> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ColumnInfo
    {
        private readonly Grid _grid;
        private int _width = -1;
        private bool _visible = true;
        private AutoSizeMode _autoSizeMode = AutoSizeMode.Default;

        internal ColumnInfo(Grid grid)
        {
            _grid = grid;
        }

        /// <summary>The width set from code, or else the width the column has now.</summary>
        public int Width
        {
            get { return _width >= 0 ? _width : ActualWidth; }
            set
            {
                _width = value;
                _grid.InvalidateLayout();
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                _grid.InvalidateLayout();
            }
        }

        /// <summary>Asking for auto size drops a width set from code.</summary>
        public AutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set
            {
                _autoSizeMode = value;
                if ((value & AutoSizeMode.EnableAutoSize) != 0)
                    _width = -1;
                _grid.InvalidateLayout();
            }
        }

        internal int FixedWidth { get { return _width; } }

        internal int ActualWidth;
    }

    public class ColumnInfoCollection : IEnumerable<ColumnInfo>
    {
        internal readonly List<ColumnInfo> List = new List<ColumnInfo>();

        public int Count { get { return List.Count; } }

        public ColumnInfo this[int index] { get { return List[index]; } }

        public IEnumerator<ColumnInfo> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A set of selected cells, read back as the rows it covers.</summary>
    public class RangeRegion
    {
        private readonly int[] _rows;

        internal RangeRegion(int[] rows)
        {
            _rows = rows;
        }

        public int[] GetRowsIndex()
        {
            return (int[])_rows.Clone();
        }
    }

    /// <summary>The selected cells of a grid and its active (focused) cell.</summary>
    public class Selection
    {
        private readonly Grid _grid;
        private readonly HashSet<Position> _cells = new HashSet<Position>();

        internal Selection(Grid grid)
        {
            _grid = grid;
            ActivePosition = Position.Empty;
        }

        public event EventHandler SelectionChanged;

        /// <summary>The focused cell, Position.Empty when there is none.</summary>
        public Position ActivePosition { get; private set; }

        public RangeRegion GetSelectionRegion()
        {
            IEnumerable<int> rows;
            if (_grid.SelectionMode == GridSelectionMode.Column && _cells.Count > 0)
                rows = Enumerable.Range(0, _grid.RowsCount);
            else
                rows = _cells.Select(p => p.Row).Distinct().OrderBy(r => r);
            return new RangeRegion(rows.ToArray());
        }

        /// <summary>Adds the cell to the selection and makes it active, or takes it out.</summary>
        public void SelectCell(Position position, bool select)
        {
            bool changed;
            if (select)
            {
                changed = _cells.Add(position) | !ActivePosition.Equals(position);
                ActivePosition = position;
            }
            else
            {
                changed = _cells.Remove(position);
            }
            if (changed)
                OnChanged();
        }

        public void ResetSelection(bool mantainFocus)
        {
            bool changed = _cells.Count > 0 || (!mantainFocus && !ActivePosition.Equals(Position.Empty));
            _cells.Clear();
            if (!mantainFocus)
                ActivePosition = Position.Empty;
            if (changed)
                OnChanged();
        }

        /// <summary>Selects the whole row and focuses its first cell.</summary>
        public void FocusRow(int row)
        {
            if (row < 0 || row >= _grid.RowsCount || _grid.ColumnsCount == 0)
                return;
            _cells.Clear();
            for (int c = 0; c < _grid.ColumnsCount; c++)
                _cells.Add(new Position(row, c));
            ActivePosition = new Position(row, 0);
            OnChanged();
            _grid.ShowCell(ActivePosition, true);
        }

        /// <summary>Moves the focus from the start cell by the given rows and columns.</summary>
        public bool MoveActiveCell(Position start, int rowShift, int columnShift)
        {
            Position target = new Position(start.Row + rowShift, start.Column + columnShift);
            if (!_grid.IsDataCell(target))
                return false;
            Focus(target);
            return true;
        }

        internal void Focus(Position position)
        {
            if (_cells.Count == 1 && _cells.Contains(position) && ActivePosition.Equals(position))
                return;
            _cells.Clear();
            _cells.Add(position);
            ActivePosition = position;
            OnChanged();
            _grid.ShowCell(position, true);
        }

        internal void Toggle(Position position)
        {
            if (!_cells.Remove(position))
                _cells.Add(position);
            ActivePosition = position;
            OnChanged();
        }

        internal void SelectRange(Position from, Position to)
        {
            _cells.Clear();
            for (int r = Math.Min(from.Row, to.Row); r <= Math.Max(from.Row, to.Row); r++)
                for (int c = Math.Min(from.Column, to.Column); c <= Math.Max(from.Column, to.Column); c++)
                    _cells.Add(new Position(r, c));
            ActivePosition = to;
            OnChanged();
        }

        internal bool IsSelected(Position position)
        {
            switch (_grid.SelectionMode)
            {
                case GridSelectionMode.Row:
                    return _cells.Any(p => p.Row == position.Row);
                case GridSelectionMode.Column:
                    return _cells.Any(p => p.Column == position.Column);
                default:
                    return _cells.Contains(position);
            }
        }

        /// <summary>Rows moved or went away: the selection no longer means the same cells.</summary>
        internal void OnRowsChanged()
        {
            bool changed = _cells.Count > 0;
            _cells.Clear();
            if (ActivePosition.Row >= _grid.RowsCount)
            {
                ActivePosition = Position.Empty;
                changed = true;
            }
            if (changed)
                OnChanged();
        }

        private void OnChanged()
        {
            _grid.Invalidate();
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A grid of cells drawn by itself. Rows below FixedRows scroll under the fixed ones; a cell is
    /// edited through its editor's control placed over it.
    /// </summary>
    public class Grid : UserControl
    {
        private readonly ToolTip _toolTip = new ToolTip();
        private int _columnsCount;
        private int _fixedRows;
        private string _toolTipText = string.Empty;
        private bool _layoutDirty = true;
        private int[] _columnLefts = new int[0];
        private int[] _rowTops = new int[0];
        private int _fixedHeight;
        private Cell _editCell;
        private EditorControlBase _editEditor;
        private int _editGeneration;

        public Grid()
        {
            Rows = new RowInfoCollection(this);
            Columns = new ColumnInfoCollection();
            Selection = new Selection(this);
            Controller = new ControllerContainer();
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            AutoScroll = true;
            TabStop = true;
        }

        public RowInfoCollection Rows { get; private set; }

        public ColumnInfoCollection Columns { get; private set; }

        public Selection Selection { get; private set; }

        /// <summary>The controllers told of the changes of every cell of the grid.</summary>
        public ControllerContainer Controller { get; private set; }

        public int RowsCount { get { return Rows.Count; } }

        public int ColumnsCount
        {
            get { return _columnsCount; }
            set
            {
                EndEdit(true);
                _columnsCount = value;
                while (Columns.List.Count > value)
                    Columns.List.RemoveAt(Columns.List.Count - 1);
                while (Columns.List.Count < value)
                    Columns.List.Add(new ColumnInfo(this));
                foreach (RowInfo row in Rows.List)
                {
                    for (int c = value; c < row.Cells.Length; c++)
                        if (row.Cells[c] != null)
                            row.Cells[c].Grid = null;
                    Array.Resize(ref row.Cells, value);
                }
                InvalidateLayout();
            }
        }

        /// <summary>The header rows at the top that do not scroll and are not selected.</summary>
        public int FixedRows
        {
            get { return _fixedRows; }
            set
            {
                _fixedRows = value;
                InvalidateLayout();
            }
        }

        public bool AutoStretchColumnsToFitWidth { get; set; }

        public CellOptimizeMode OptimizeMode { get; set; }

        public GridSelectionMode SelectionMode { get; set; }

        public string ToolTipText
        {
            get { return _toolTipText; }
            set
            {
                _toolTipText = value ?? string.Empty;
                _toolTip.SetToolTip(this, _toolTipText);
            }
        }

        /// <summary>The cell at the position; null where none was put.</summary>
        public Cell this[int row, int column]
        {
            get { return Rows.List[row].Cells[column]; }
            set
            {
                RowInfo rowInfo = Rows.List[row];
                Cell old = rowInfo.Cells[column];
                if (old != null)
                {
                    if (old == _editCell)
                        EndEdit(true);
                    old.Grid = null;
                }
                if (value != null)
                {
                    value.Grid = this;
                    value.Row = rowInfo;
                    value.ColumnIndex = column;
                }
                rowInfo.Cells[column] = value;
                InvalidateLayout();
            }
        }

        /// <summary>Sets the number of rows and columns; rows are added or taken away at the end.</summary>
        public void Redim(int rows, int columns)
        {
            EndEdit(true);
            ColumnsCount = columns;
            while (Rows.List.Count > rows)
            {
                foreach (Cell cell in Rows.List[Rows.List.Count - 1].Cells)
                    if (cell != null)
                        cell.Grid = null;
                Rows.List.RemoveAt(Rows.List.Count - 1);
            }
            while (Rows.List.Count < rows)
                Rows.List.Add(new RowInfo(this, columns));
            Rows.Renumber(0);
            OnRowsChanged();
        }

        /// <summary>Scrolls the grid so that the cell can be seen.</summary>
        public void ShowCell(Position position, bool ignorePartial)
        {
            // The ignorePartial argument is never read in this stub. A cell that is already partly
            // in view is still scrolled fully into view. In SourceGrid the flag decides whether a
            // partly shown cell counts as shown.
            EnsureLayout();
            if (position.Row < 0 || position.Row >= RowsCount || position.Column < 0 || position.Column >= ColumnsCount)
                return;
            int x = -AutoScrollPosition.X;
            int y = -AutoScrollPosition.Y;
            int left = _columnLefts[position.Column];
            int right = left + Columns[position.Column].ActualWidth;
            if (left < x)
                x = left;
            else if (right > x + ClientSize.Width)
                x = Math.Min(left, right - ClientSize.Width);
            if (position.Row >= FixedRows)
            {
                int top = _rowTops[position.Row];
                int bottom = top + Rows[position.Row].Height;
                if (top - _fixedHeight < y)
                    y = top - _fixedHeight;
                else if (bottom > y + ClientSize.Height)
                    y = bottom - ClientSize.Height;
            }
            AutoScrollPosition = new Point(Math.Max(0, x), Math.Max(0, y));
        }

        public override void Refresh()
        {
            InvalidateLayout();
            base.Refresh();
        }

        internal void InvalidateLayout()
        {
            _layoutDirty = true;
            Invalidate();
        }

        internal bool IsDataCell(Position p)
        {
            return p.Row >= FixedRows && p.Row < RowsCount && p.Column >= 0 && p.Column < ColumnsCount;
        }

        internal void OnRowsChanged()
        {
            if (_editCell != null && _editCell.Grid != this)
                EndEdit(true);
            InvalidateLayout();
            Selection.OnRowsChanged();
        }

        internal void OnCellValueChanged(Cell cell)
        {
            InvalidateLayout();
            Controller.OnValueChanged(new CellContext(this, cell.Position, cell));
        }

        #region Layout and painting

        private void EnsureLayout()
        {
            if (!_layoutDirty)
                return;
            _layoutDirty = false;
            int rows = RowsCount;
            _rowTops = new int[rows];
            int height = 0;
            _fixedHeight = 0;
            for (int r = 0; r < rows; r++)
            {
                _rowTops[r] = height;
                height += Rows[r].Height;
                if (r < FixedRows)
                    _fixedHeight = height;
            }
            int total = 0;
            foreach (ColumnInfo column in Columns)
            {
                column.ActualWidth = !column.Visible ? 0 : column.FixedWidth >= 0 ? column.FixedWidth : MeasureColumn(Columns.List.IndexOf(column));
                total += column.ActualWidth;
            }
            List<ColumnInfo> stretching = Columns.Where(c => c.Visible && (c.AutoSizeMode & SourceGrid.AutoSizeMode.EnableStretch) != 0).ToList();
            int extra = ClientSize.Width - total;
            if (AutoStretchColumnsToFitWidth && extra > 0 && stretching.Count > 0)
            {
                foreach (ColumnInfo column in stretching)
                    column.ActualWidth += extra / stretching.Count;
                stretching[stretching.Count - 1].ActualWidth += extra % stretching.Count;
                total = ClientSize.Width;
            }
            _columnLefts = new int[ColumnsCount];
            int left = 0;
            for (int c = 0; c < ColumnsCount; c++)
            {
                _columnLefts[c] = left;
                left += Columns[c].ActualWidth;
            }
            Size minSize = new Size(total, height);
            if (AutoScrollMinSize != minSize)
                AutoScrollMinSize = minSize;
        }

        private int MeasureColumn(int column)
        {
            int width = 40;
            foreach (RowInfo row in Rows.List)
            {
                Cell cell = row.Cells[column];
                if (cell == null)
                    continue;
                string text = cell is Cells.CheckBox ? ((Cells.CheckBox)cell).Caption : cell.DisplayText;
                int w = TextRenderer.MeasureText(text ?? string.Empty, Font).Width + 16;
                if (cell is Cells.CheckBox)
                    w += 16;
                if (cell.Image != null)
                    w += Math.Min(cell.Image.Width, row.Height) + 4;
                width = Math.Max(width, w);
            }
            return Math.Min(width, 400);
        }

        internal Rectangle CellBounds(Position p)
        {
            EnsureLayout();
            int y = _rowTops[p.Row] + (p.Row < FixedRows ? 0 : AutoScrollPosition.Y);
            return new Rectangle(_columnLefts[p.Column] + AutoScrollPosition.X, y, Columns[p.Column].ActualWidth, Rows[p.Row].Height);
        }

        private Position HitTest(Point point)
        {
            EnsureLayout();
            int row = -1;
            if (point.Y < _fixedHeight)
            {
                for (int r = 0; r < FixedRows && r < RowsCount; r++)
                    if (point.Y >= _rowTops[r])
                        row = r;
            }
            else
            {
                int y = point.Y - AutoScrollPosition.Y;
                for (int r = FixedRows; r < RowsCount && _rowTops[r] <= y; r++)
                    if (y < _rowTops[r] + Rows[r].Height)
                        row = r;
            }
            int x = point.X - AutoScrollPosition.X;
            int column = -1;
            for (int c = 0; c < ColumnsCount; c++)
                if (Columns[c].ActualWidth > 0 && x >= _columnLefts[c] && x < _columnLefts[c] + Columns[c].ActualWidth)
                    column = c;
            return row < 0 || column < 0 ? Position.Empty : new Position(row, column);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureLayout();
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            Color foreColor = Enabled ? ForeColor : SystemColors.GrayText;
            for (int r = FixedRows; r < RowsCount; r++)
            {
                int y = _rowTops[r] + AutoScrollPosition.Y;
                if (y > ClientSize.Height)
                    break;
                if (y + Rows[r].Height >= _fixedHeight)
                    PaintRow(g, r, foreColor);
            }
            for (int r = 0; r < FixedRows && r < RowsCount; r++)
                PaintRow(g, r, foreColor);
            base.OnPaint(e);
        }

        private void PaintRow(Graphics g, int row, Color foreColor)
        {
            using (SolidBrush selected = new SolidBrush(Color.FromArgb(70, SystemColors.Highlight)))
            {
                for (int c = 0; c < ColumnsCount; c++)
                {
                    if (Columns[c].ActualWidth == 0)
                        continue;
                    Position p = new Position(row, c);
                    Rectangle r = CellBounds(p);
                    g.FillRectangle(SystemBrushes.Window, r);
                    if (row >= FixedRows && Selection.IsSelected(p))
                        g.FillRectangle(selected, r);
                    Cell cell = Rows[row].Cells[c];
                    if (cell != null)
                        cell.Paint(g, r, Font, foreColor);
                    g.DrawRectangle(Pens.LightGray, r.X, r.Y, r.Width - 1, r.Height - 1);
                    if (Focused && Selection.ActivePosition.Equals(p))
                        ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(r, -2, -2));
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            InvalidateLayout();
            base.OnResize(e);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            EndEdit(false);
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            EndEdit(false);
            base.OnMouseWheel(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        #endregion

        #region Mouse, keys and editing

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            EndEdit(false);
            if (!Focused)
                Focus();
            Position p = HitTest(e.Location);
            // A click on a fixed header row does nothing in this stub, and neither does a click
            // outside the cells. In SourceGrid, a click on a ColumnHeader cell sorts the rows by
            // default.
            if (!IsDataCell(p))
                return;
            if (e.Button != MouseButtons.Left)
            {
                if (!Selection.IsSelected(p))
                    Selection.Focus(p);
                return;
            }
            Position active = Selection.ActivePosition;
            if ((ModifierKeys & Keys.Shift) != 0 && IsDataCell(active))
                Selection.SelectRange(active, p);
            else if ((ModifierKeys & Keys.Control) != 0)
                Selection.Toggle(p);
            else
                Selection.Focus(p);
            Cell cell = this[p.Row, p.Column];
            if (cell is Cells.CheckBox)
                ToggleCheck(cell);
            else if (cell != null && cell.Editor != null && cell.Editor.CanEdit(EditableMode.SingleClick | EditableMode.Focus))
                BeginEdit(p, null);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Position p = HitTest(e.Location);
            if (IsDataCell(p) && this[p.Row, p.Column] != null && this[p.Row, p.Column].Editor != null
                && this[p.Row, p.Column].Editor.CanEdit(EditableMode.DoubleClick))
                BeginEdit(p, null);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            Position p = Selection.ActivePosition;
            if (!IsDataCell(p))
            {
                if (RowsCount > FixedRows && ColumnsCount > 0 && (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up))
                    Selection.Focus(new Position(FixedRows, 0));
                return;
            }
            Cell cell = this[p.Row, p.Column];
            switch (e.KeyCode)
            {
                case Keys.Up:
                    MoveFocus(p, -1, 0);
                    break;
                case Keys.Down:
                    MoveFocus(p, 1, 0);
                    break;
                case Keys.Left:
                    MoveFocus(p, 0, -1);
                    break;
                case Keys.Right:
                    MoveFocus(p, 0, 1);
                    break;
                case Keys.F2:
                    if (cell != null && cell.Editor != null && cell.Editor.CanEdit(EditableMode.F2Key))
                        BeginEdit(p, null);
                    break;
                case Keys.Space:
                    if (cell is Cells.CheckBox)
                        ToggleCheck(cell);
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            Position p = Selection.ActivePosition;
            if (char.IsControl(e.KeyChar) || e.KeyChar == ' ' && IsDataCell(p) && this[p.Row, p.Column] is Cells.CheckBox)
                return;
            if (IsDataCell(p) && this[p.Row, p.Column] != null && this[p.Row, p.Column].Editor != null
                && this[p.Row, p.Column].Editor.CanEdit(EditableMode.AnyKey))
            {
                BeginEdit(p, e.KeyChar);
                e.Handled = true;
            }
        }

        private void MoveFocus(Position from, int rowShift, int columnShift)
        {
            if (!Selection.MoveActiveCell(from, rowShift, columnShift))
                return;
            Position p = Selection.ActivePosition;
            Cell cell = this[p.Row, p.Column];
            if (cell != null && cell.Editor != null && cell.Editor.CanEdit(EditableMode.Focus))
                BeginEdit(p, null);
        }

        private void ToggleCheck(Cell cell)
        {
            if (cell.Editor != null && cell.Editor.EnableEdit && cell.Editor.EditableMode != EditableMode.None)
                cell.Value = !(cell.Value is bool && (bool)cell.Value);
        }

        private void BeginEdit(Position p, char? firstKey)
        {
            Cell cell = this[p.Row, p.Column];
            EditorControlBase editor = cell == null ? null : cell.Editor as EditorControlBase;
            if (editor == null || !editor.EnableEdit)
                return;
            EndEdit(false);
            ShowCell(p, true);
            _editCell = cell;
            _editEditor = editor;
            _editGeneration++;
            Control control = editor.Control;
            editor.SetEditValue(firstKey.HasValue ? firstKey.Value.ToString() : cell.Value);
            if (control.Parent != this)
                Controls.Add(control);
            control.Bounds = CellBounds(p);
            control.Visible = true;
            control.BringToFront();
            control.Focus();
            control.KeyDown += EditorKeyDown;
            control.Leave += EditorLeave;
            if (control is System.Windows.Forms.ComboBox)
                ((System.Windows.Forms.ComboBox)control).SelectionChangeCommitted += EditorLeave;
        }

        /// <summary>Ends editing; unless cancelled, the edited value goes into the cell.</summary>
        private void EndEdit(bool cancel)
        {
            if (_editCell == null)
                return;
            Cell cell = _editCell;
            EditorControlBase editor = _editEditor;
            _editCell = null;
            _editEditor = null;
            Control control = editor.Control;
            control.KeyDown -= EditorKeyDown;
            control.Leave -= EditorLeave;
            if (control is System.Windows.Forms.ComboBox)
                ((System.Windows.Forms.ComboBox)control).SelectionChangeCommitted -= EditorLeave;
            object value = null;
            bool apply = !cancel;
            if (apply)
            {
                try
                {
                    value = editor.Validator.ObjectToValue(editor.GetEditedValue());
                }
                catch (ConversionErrorException)
                {
                    apply = false;
                }
            }
            bool hadFocus = control.ContainsFocus;
            control.Visible = false;
            if (hadFocus)
                Focus();
            if (apply && value != null && cell.Grid == this)
                cell.Value = value;
        }

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                EndEdit(e.KeyCode == Keys.Escape);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>Focus left the editor or a combo choice was made: the edit ends once the control is done.</summary>
        private void EditorLeave(object sender, EventArgs e)
        {
            int generation = _editGeneration;
            BeginInvoke((MethodInvoker)delegate
            {
                if (generation == _editGeneration)
                    EndEdit(false);
            });
        }

        #endregion
    }
}

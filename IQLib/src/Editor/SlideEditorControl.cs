using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IQLib.Interfaces;

namespace IQLib
{
  public delegate void SelectionChangedEventHandler(List<object> newSelection);
  public delegate void CurrentSlideChangedEventHandler(int currentSlide);
  public delegate void ShowContextMenuEventHandler(MouseEventArgs e);

  /// <summary>
  /// The editor's main pane: it holds the quiz being edited (its SlideStore, file name and dirty
  /// state), draws the current slide scaled into the control, and keeps the selected items of that
  /// slide. In category view (ShowMasters) the slides it works on are the store's masters.
  /// </summary>
  public partial class SlideEditorControl : UserControl
  {
    private const int ViewMargin = 16;
    private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };
    private SlideStore _store = new SlideStore();
    private int _currentSlide;
    private readonly List<SlideItem> _selection = new List<SlideItem>();
    private readonly Dictionary<string, string> _backGrounds = new Dictionary<string, string>();
    private string _fileName = string.Empty;

    public event SelectionChangedEventHandler SelectionChanged;
    public event CurrentSlideChangedEventHandler CurrentSlideChanged;
    public event ShowContextMenuEventHandler ShowContextMenu;

    public SlideEditorControl()
    {
      DoubleBuffered = true;
      ResizeRedraw = true;
      BackColor = Color.FromArgb(200, 204, 210);
      BorderColor = Color.LightGray;
      ReloadBackgrounds();
      Reset(0, 0);
    }

    #region document
    public SlideStore Store
    {
      get { return _store; }
    }

    /// <summary>The file the quiz was loaded from or saved to; empty for a new quiz.</summary>
    public string FileName
    {
      get { return _fileName; }
    }

    public bool Dirty { get; set; }

    public void MarkDirty()
    {
      Dirty = true;
    }

    /// <summary>Opens a quiz for editing; a protected quiz of another licence throws LoadNotAuthorizedException.</summary>
    public void LoadFile(string fileName, string licenseId)
    {
      var store = SlideStore.Load(fileName, licenseId);
      SetStore(store);
      _fileName = fileName;
      Dirty = false;
    }

    public void Save()
    {
      _store.Save(_fileName);
      Dirty = false;
    }

    public void SaveAs(string fileName)
    {
      _store.Save(fileName);
      _fileName = fileName;
      Dirty = false;
    }

    /// <summary>Writes the quiz to another file and keeps editing the current one.</summary>
    public void SaveCopy(string fileName)
    {
      string storeFile = _store.FileName;
      _store.Save(fileName);
      _store.FileName = storeFile;
    }

    /// <summary>A new quiz of one slide on a canvas of the given size (0 x 0 keeps the default).</summary>
    public void Reset(int width, int height)
    {
      var store = new SlideStore();
      if (width > 0 && height > 0)
      {
        store.SourceDeviceRect = new Rectangle(0, 0, width, height);
      }
      var slide = new Question(store, store.SourceDeviceRect);
      slide.format(new OneQuestionFourAnswersSlideFormatter());
      SlidePainterFactory.painterForSlide(slide, null).PreFormat(slide);
      store.Slides.Add(slide);
      SetStore(store);
      _fileName = string.Empty;
      Dirty = false;
    }

    /// <summary>Starts the view over: no selection, the first slide, the layout recalculated.</summary>
    public void Reset()
    {
      _selection.Clear();
      _currentSlide = Math.Min(_currentSlide, Math.Max(0, SlideCount - 1));
      RecalcLayout();
      Invalidate();
    }

    private void SetStore(SlideStore store)
    {
      EndEditText(false);
      var old = _store;
      _store = store;
      _selection.Clear();
      _currentSlide = 0;
      MultiSelected = false;
      if (old != null && old != store)
      {
        old.Dispose();
      }
      RecalcLayout();
      Invalidate();
      FireCurrentSlideChanged();
    }

    /// <summary>The design canvas of the quiz; setting it gives every slide the new size.</summary>
    public Rectangle SourceDeviceRect
    {
      get { return _store.SourceDeviceRect; }
      set
      {
        _store.SourceDeviceRect = value;
        foreach (var slide in _store.Slides.Concat(_store.Masters))
        {
          slide.Rect = value;
        }
      }
    }

    /// <summary>The editor shows the category masters instead of the quiz slides.</summary>
    public bool ShowMasters
    {
      get { return _store.ShowMasters; }
      set
      {
        _store.ShowMasters = value;
        _selection.Clear();
        _currentSlide = 0;
        Invalidate();
        FireCurrentSlideChanged();
      }
    }

    private List<Slide> SlideList
    {
      get { return _store.ShowMasters ? _store.Masters : _store.Slides; }
    }

    /// <summary>A slide of the list shown, null past its end (the category view may hold none).</summary>
    public Slide this[int index]
    {
      get { return index >= 0 && index < SlideList.Count ? SlideList[index] : null; }
    }

    public int SlideCount
    {
      get { return SlideList.Count; }
    }

    public int CurrentSlide
    {
      get { return _currentSlide; }
      set { GotoSlide(value); }
    }

    /// <summary>The slide being edited, null when the list is empty.</summary>
    public Slide Slide
    {
      get { return _currentSlide < SlideCount ? SlideList[_currentSlide] : null; }
    }

    public string[] CategoryNames()
    {
      return _store.Masters.OfType<Category>().Select(c => c.Name).ToArray();
    }

    /// <summary>Several slides are selected in the thumbnails; the editor then shows no item selection.</summary>
    public bool MultiSelected { get; set; }

    /// <summary>The number of slides selected in the thumbnails.</summary>
    public int SelectedCount { get; set; }

    public void GotoSlide(int index)
    {
      if (index < 0 || index >= SlideCount)
      {
        return;
      }
      EndEditText(true);
      bool changed = index != _currentSlide;
      _currentSlide = index;
      Invalidate();
      FireCurrentSlideChanged();
      if (changed)
      {
        // The new slide itself is selected (no item of it), so its settings show.
        _selection.Clear();
        RaiseSelectionChanged();
      }
    }

    public void NextSlide()
    {
      GotoSlide(_currentSlide + 1);
    }

    public void PrevSlide()
    {
      GotoSlide(_currentSlide - 1);
    }

    public void FireCurrentSlideChanged()
    {
      if (CurrentSlideChanged != null)
      {
        CurrentSlideChanged(_currentSlide);
      }
    }

    private Slide NewSlide(ISlideFormatter formatter)
    {
      Slide slide = _store.ShowMasters ? (Slide)new Category(_store, _store.SourceDeviceRect) : new Question(_store, _store.SourceDeviceRect);
      slide.format(formatter);
      return slide;
    }

    public Slide AddSlide(ISlideFormatter formatter)
    {
      var slide = NewSlide(formatter);
      SlideList.Add(slide);
      MarkDirty();
      return slide;
    }

    /// <summary>Adds a new slide after the current one and makes it current.</summary>
    public Slide InsertSlide(ISlideFormatter formatter)
    {
      var slide = NewSlide(formatter);
      InsertSlide(slide);
      return slide;
    }

    /// <summary>Puts a slide after the current one and makes it current; returns its index.</summary>
    public int InsertSlide(Slide slide)
    {
      int index = SlideCount == 0 ? 0 : _currentSlide + 1;
      SlideList.Insert(index, slide);
      EndEditText(true);
      _currentSlide = index;
      _selection.Clear();
      MarkDirty();
      Invalidate();
      FireCurrentSlideChanged();
      RaiseSelectionChanged();
      return index;
    }

    /// <summary>Puts a new slide before the slide at <paramref name="index"/>.</summary>
    public Slide PreInsertSlide(ISlideFormatter formatter, int index)
    {
      var slide = NewSlide(formatter);
      SlideList.Insert(Math.Max(0, Math.Min(index, SlideCount)), slide);
      MarkDirty();
      return slide;
    }

    public void DeleteSlide(int index)
    {
      var slide = SlideList[index];
      SlideList.RemoveAt(index);
      slide.Dispose();
      if (_currentSlide >= SlideCount)
      {
        _currentSlide = Math.Max(0, SlideCount - 1);
      }
      _selection.Clear();
      MarkDirty();
      Invalidate();
    }

    public void DeleteCurrentSlide()
    {
      DeleteSlide(_currentSlide);
      FireCurrentSlideChanged();
    }

    /// <summary>Moves a slide before the slide at <paramref name="insertBefore"/>; returns its new index.</summary>
    public int moveTo(int index, int insertBefore)
    {
      var slide = SlideList[index];
      SlideList.RemoveAt(index);
      int target = insertBefore > index ? insertBefore - 1 : insertBefore;
      target = Math.Max(0, Math.Min(target, SlideCount));
      SlideList.Insert(target, slide);
      MarkDirty();
      Invalidate();
      return target;
    }

    /// <summary>Puts the slides in a random order.</summary>
    public void Shuffle()
    {
      var random = new Random();
      var shuffled = SlideList.OrderBy(s => random.Next()).ToList();
      SlideList.Clear();
      SlideList.AddRange(shuffled);
      _currentSlide = 0;
      _selection.Clear();
      Invalidate();
    }

    /// <summary>The background images offered in the Design tab: file name to path.</summary>
    public Dictionary<string, string> BackGrounds
    {
      get { return _backGrounds; }
    }

    public void ReloadBackgrounds()
    {
      _backGrounds.Clear();
      foreach (var folder in new[] { Path.Combine(QXEnvironment.DataDir, "Backgrounds"), QXEnvironment.CustomBackgroundsFolder })
      {
        if (!Directory.Exists(folder))
        {
          continue;
        }
        foreach (var file in Directory.GetFiles(folder).Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f))
        {
          _backGrounds[Path.GetFileName(file)] = file;
        }
      }
    }

    /// <summary>Keeps the thumbnails of the strip in the quiz (by slide number) for the next save.</summary>
    public void CacheThumbnails(Dictionary<int, Image> thumbnails)
    {
      _store.Thumbnails.Clear();
      foreach (var pair in thumbnails)
      {
        _store.Thumbnails[pair.Key] = pair.Value;
      }
    }

    public void ResetThumbnailCache()
    {
      _store.Thumbnails.Clear();
    }

    #endregion

    #region drawing
    /// <summary>Where the slide is drawn in the control.</summary>
    public Rectangle ViewRect { get; private set; }

    public bool DrawBottomBorder { get; set; }
    public Color BorderColor { get; set; }

    /// <summary>Fits the slide canvas into the control, keeping its proportions.</summary>
    public void RecalcLayout()
    {
      var source = _store.SourceDeviceRect;
      int width = Math.Max(1, ClientSize.Width - 2 * ViewMargin);
      int height = Math.Max(1, ClientSize.Height - 2 * ViewMargin);
      float scale = Math.Min((float)width / source.Width, (float)height / source.Height);
      int w = Math.Max(1, (int)(source.Width * scale));
      int h = Math.Max(1, (int)(source.Height * scale));
      ViewRect = new Rectangle((ClientSize.Width - w) / 2, (ClientSize.Height - h) / 2, w, h);
    }

    private float ViewScale
    {
      get { return (float)ViewRect.Width / _store.SourceDeviceRect.Width; }
    }

    /// <summary>An item's rectangle in control coordinates.</summary>
    public Rectangle GetScaledItemRect(SlideItem item)
    {
      float scale = ViewScale;
      return new Rectangle(ViewRect.Left + (int)(item.Left * scale), ViewRect.Top + (int)(item.Top * scale),
        (int)(item.Width * scale), (int)(item.Height * scale));
    }

    public void DrawSlide(Graphics g, int index, bool live, bool showCorrect)
    {
      DrawSlide(g, this[index], live, showCorrect);
    }

    /// <summary>Draws a slide at its design size; live it looks as in the show.</summary>
    public void DrawSlide(Graphics g, Slide slide, bool live, bool showCorrect)
    {
      slide.Draw(g, live, showCorrect, i => true);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      RecalcLayout();
    }

    private Form _window;

    /// <summary>
    /// The editor repaints whenever its window is invalidated (the window's Refresh after a command):
    /// Mono's Invalidate(true) reaches only a control's own children, not the editor inside the panels.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      var window = FindForm();
      if (window != null && window != _window)
      {
        _window = window;
        _window.Invalidated += (sender, args) => Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      var g = e.Graphics;
      if (DrawBottomBorder)
      {
        using (var pen = new Pen(BorderColor))
        {
          g.DrawLine(pen, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
        }
      }
      var slide = Slide;
      if (slide == null)
      {
        return;
      }
      var state = g.Save();
      g.SetClip(ViewRect);
      g.TranslateTransform(ViewRect.Left, ViewRect.Top);
      g.ScaleTransform(ViewScale, ViewScale);
      g.SmoothingMode = SmoothingMode.AntiAlias;
      DrawSlide(g, slide, false, true);
      g.Restore(state);
      g.DrawRectangle(Pens.DimGray, ViewRect);
      if (!MultiSelected)
      {
        using (var pen = new Pen(Color.Orange, 2) { DashStyle = DashStyle.Dash })
        {
          foreach (var item in _selection)
          {
            g.DrawRectangle(pen, GetScaledItemRect(item));
          }
        }
        if (_selection.Count == 1)
        {
          foreach (var handle in Handles(GetScaledItemRect(_selection[0])))
          {
            g.FillRectangle(Brushes.White, handle);
            g.DrawRectangle(Pens.DimGray, handle);
          }
        }
      }
    }

    public void InvalidateSelected()
    {
      Invalidate();
    }
    #endregion

    #region selection
    public SlideItem SelectedItem
    {
      get { return _selection.Count > 0 ? _selection[0] : null; }
    }

    /// <summary>A copy of the selected items of the current slide.</summary>
    public List<SlideItem> SelectedItems
    {
      get { return new List<SlideItem>(_selection); }
    }

    /// <summary>Selects an item of the current slide, or with the slide itself no item (the slide is shown in the property grid).</summary>
    public void SetSelection(object selected)
    {
      _selection.Clear();
      var item = selected as SlideItem;
      if (item != null)
      {
        _selection.Add(item);
      }
      RaiseSelectionChanged();
    }

    /// <summary>Selects an item (a slide item, as the find and insert commands hand it).</summary>
    public void ForceSelection(object item)
    {
      SetSelection(item);
    }

    public void ResetSelection()
    {
      if (_selection.Count > 0)
      {
        _selection.Clear();
        Invalidate();
        RaiseSelectionChanged();
      }
    }

    public void SelectAllAnswers()
    {
      var slide = Slide;
      if (slide == null)
      {
        return;
      }
      _selection.Clear();
      _selection.AddRange(slide.Items.OfType<Answer>());
      RaiseSelectionChanged();
    }

    public void DeleteItem(SlideItem item)
    {
      _selection.Remove(item);
      if (item.Slide != null)
      {
        item.Slide.removeItem(item);
      }
      Invalidate();
    }

    private void RaiseSelectionChanged()
    {
      Invalidate();
      if (SelectionChanged == null)
      {
        return;
      }
      var selection = new List<object>();
      if (_selection.Count > 0)
      {
        selection.AddRange(_selection.Cast<object>());
      }
      else if (Slide != null)
      {
        selection.Add(Slide);
      }
      SelectionChanged(selection);
    }

    /// <summary>The topmost visible item under a point of the control.</summary>
    private SlideItem HitTest(Point point)
    {
      var slide = Slide;
      if (slide == null)
      {
        return null;
      }
      return slide.Items.Where(i => i.Visible).Reverse().FirstOrDefault(i => GetScaledItemRect(i).Contains(point));
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      EndEditText(true);
      Focus();
      if (e.Button == MouseButtons.Left && HandleAt(e.Location) >= 0)
      {
        StartDrag(e.Location, HandleAt(e.Location));
        return;
      }
      var item = HitTest(e.Location);
      if ((ModifierKeys & Keys.Control) == Keys.Control && item != null)
      {
        if (!_selection.Remove(item))
        {
          _selection.Add(item);
        }
        RaiseSelectionChanged();
      }
      else if (item == null || !_selection.Contains(item))
      {
        SetSelection(item != null ? (object)item : Slide);
      }
      if (e.Button == MouseButtons.Left && item != null && _selection.Contains(item))
      {
        StartDrag(e.Location, -1);
      }
      if (e.Button == MouseButtons.Right && ShowContextMenu != null)
      {
        ShowContextMenu(e);
      }
    }
    #endregion

    #region moving and resizing with the mouse
    private const int HandleSize = 8;
    private const int MinimumItemSize = 10;
    private static readonly Cursor[] HandleCursors = { Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE, Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE };
    private Point _dragStart;
    private int _dragHandle;
    private List<Rectangle> _dragRects;
    private bool _dragChanged;

    /// <summary>Raised after the items of the current slide were moved, resized or given a new text with the mouse.</summary>
    internal event EventHandler ItemsChanged;

    /// <summary>The size handles of a selected item (control coordinates): corners and sides clockwise from the top left.</summary>
    private static Rectangle[] Handles(Rectangle rect)
    {
      int[] xs = { rect.Left, rect.Left + rect.Width / 2, rect.Right, rect.Right, rect.Right, rect.Left + rect.Width / 2, rect.Left, rect.Left };
      int[] ys = { rect.Top, rect.Top, rect.Top, rect.Top + rect.Height / 2, rect.Bottom, rect.Bottom, rect.Bottom, rect.Top + rect.Height / 2 };
      return xs.Select((x, i) => new Rectangle(x - HandleSize / 2, ys[i] - HandleSize / 2, HandleSize, HandleSize)).ToArray();
    }

    /// <summary>The size handle of the one selected item under a point, -1 when there is none.</summary>
    private int HandleAt(Point point)
    {
      if (_selection.Count != 1 || MultiSelected)
      {
        return -1;
      }
      return Array.FindIndex(Handles(GetScaledItemRect(_selection[0])), h => h.Contains(point));
    }

    /// <summary>Starts moving the selected items (handle -1) or resizing the selected item by a handle.</summary>
    private void StartDrag(Point start, int handle)
    {
      _dragStart = start;
      _dragHandle = handle;
      _dragRects = _selection.Select(i => i.Rect).ToList();
      _dragChanged = false;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (_dragRects == null || e.Button != MouseButtons.Left)
      {
        int handle = HandleAt(e.Location);
        var item = HitTest(e.Location);
        Cursor = handle >= 0 ? HandleCursors[handle] : item != null && _selection.Contains(item) ? Cursors.SizeAll : Cursors.Default;
        return;
      }
      int dx = (int)Math.Round((e.X - _dragStart.X) / ViewScale);
      int dy = (int)Math.Round((e.Y - _dragStart.Y) / ViewScale);
      for (int i = 0; i < _selection.Count && i < _dragRects.Count; i++)
      {
        var rect = _dragRects[i];
        if (_dragHandle < 0)
        {
          rect.Offset(dx, dy);
        }
        else
        {
          int left = rect.Left, top = rect.Top, right = rect.Right, bottom = rect.Bottom;
          if (_dragHandle == 0 || _dragHandle == 6 || _dragHandle == 7) left = Math.Min(left + dx, right - MinimumItemSize);
          if (_dragHandle >= 2 && _dragHandle <= 4) right = Math.Max(right + dx, left + MinimumItemSize);
          if (_dragHandle <= 2) top = Math.Min(top + dy, bottom - MinimumItemSize);
          if (_dragHandle >= 4 && _dragHandle <= 6) bottom = Math.Max(bottom + dy, top + MinimumItemSize);
          rect = Rectangle.FromLTRB(left, top, right, bottom);
        }
        if (rect != _selection[i].Rect)
        {
          _selection[i].SetRect(rect);
          _dragChanged = true;
        }
      }
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      bool changed = _dragChanged;
      _dragRects = null;
      _dragChanged = false;
      if (changed)
      {
        MarkDirty();
        RaiseSelectionChanged();
        RaiseItemsChanged();
      }
    }

    private void RaiseItemsChanged()
    {
      if (ItemsChanged != null)
      {
        ItemsChanged(this, EventArgs.Empty);
      }
    }
    #endregion

    #region editing text in place
    private InPlaceTextBox _inPlaceEditor;
    private SlideItem _inPlaceItem;

    /// <summary>A double click on a text item opens a box over it to type its text in.</summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);
      var item = HitTest(e.Location);
      if (e.Button == MouseButtons.Left && item is ITextItem)
      {
        BeginEditText(item);
      }
    }

    private void BeginEditText(SlideItem item)
    {
      EndEditText(true);
      var textItem = (ITextItem)item;
      if (!_selection.Contains(item))
      {
        SetSelection(item);
      }
      _inPlaceItem = item;
      _inPlaceEditor = new InPlaceTextBox(this)
      {
        Multiline = true,
        AcceptsReturn = true,
        Text = textItem.Text ?? string.Empty,
        Bounds = GetScaledItemRect(item),
        Font = new Font(textItem.Font.FontFamily, Math.Max(6f, textItem.Font.Size * ViewScale), textItem.Font.Style, textItem.Font.Unit)
      };
      Controls.Add(_inPlaceEditor);
      _inPlaceEditor.Focus();
      _inPlaceEditor.SelectAll();
    }

    /// <summary>Closes the in-place text box; with <paramref name="keep"/> its text goes to the item.</summary>
    private void EndEditText(bool keep)
    {
      var box = _inPlaceEditor;
      if (box == null)
      {
        return;
      }
      _inPlaceEditor = null;
      var item = (ITextItem)_inPlaceItem;
      _inPlaceItem = null;
      bool changed = keep && box.Text != item.Text;
      if (changed)
      {
        item.Text = box.Text;
      }
      Controls.Remove(box);
      box.Dispose();
      Invalidate();
      if (changed)
      {
        MarkDirty();
        RaiseSelectionChanged();
        RaiseItemsChanged();
      }
    }

    /// <summary>
    /// The text box of in-place editing: it keeps the keys it types (the main window does not take
    /// them), Enter ends the edit (Shift+Enter starts a new line), Escape drops it, leaving it keeps it.
    /// </summary>
    private class InPlaceTextBox : TextBox
    {
      private readonly SlideEditorControl _owner;

      public InPlaceTextBox(SlideEditorControl owner)
      {
        _owner = owner;
      }

      protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
      {
        if (keyData == Keys.Escape || keyData == Keys.Enter)
        {
          _owner.EndEditText(keyData == Keys.Enter);
          _owner.Focus();
          return true;
        }
        if ((keyData & (Keys.Control | Keys.Alt)) == 0)
        {
          return false;
        }
        return base.ProcessCmdKey(ref msg, keyData);
      }

      protected override void OnLeave(EventArgs e)
      {
        base.OnLeave(e);
        _owner.EndEditText(true);
      }
    }
    #endregion

    #region arranging the selection
    private void ForSelection(Action<SlideItem> action)
    {
      foreach (var item in _selection)
      {
        action(item);
      }
      MarkDirty();
      Invalidate();
    }

    public void AlignLeft() { int left = _selection.Min(i => i.Left); ForSelection(i => i.Left = left); }
    public void AlignRight() { int right = _selection.Max(i => i.Left + i.Width); ForSelection(i => i.Left = right - i.Width); }
    public void AlignTop() { int top = _selection.Min(i => i.Top); ForSelection(i => i.Top = top); }
    public void AlignBottom() { int bottom = _selection.Max(i => i.Top + i.Height); ForSelection(i => i.Top = bottom - i.Height); }
    public void MakeSameWidth() { int width = _selection[0].Width; ForSelection(i => i.Width = width); }
    public void MakeSameHeight() { int height = _selection[0].Height; ForSelection(i => i.Height = height); }
    public void MakeSameSize() { var size = _selection[0].Rect.Size; ForSelection(i => { i.Width = size.Width; i.Height = size.Height; }); }

    /// <summary>Grows each selected item by <paramref name="percent"/> percent around its centre.</summary>
    public void GrowSelection(int percent)
    {
      ForSelection(i => Resize(i, 100 + percent));
    }

    public void ShrinkSelection(int percent)
    {
      ForSelection(i => Resize(i, 100 - percent));
    }

    private static void Resize(SlideItem item, int percent)
    {
      int width = Math.Max(1, item.Width * percent / 100);
      int height = Math.Max(1, item.Height * percent / 100);
      item.Left -= (width - item.Width) / 2;
      item.Top -= (height - item.Height) / 2;
      item.Width = width;
      item.Height = height;
    }

    private void Reorder(Func<int, int, int> newIndex)
    {
      var items = Slide.Items;
      foreach (var item in _selection)
      {
        int index = items.IndexOf(item);
        items.RemoveAt(index);
        items.Insert(Math.Max(0, Math.Min(items.Count, newIndex(index, items.Count))), item);
      }
      MarkDirty();
      Invalidate();
    }

    public void BringItemToFront() { Reorder((index, count) => count); }
    public void SendItemToBack() { Reorder((index, count) => 0); }
    public void BringItemForward() { Reorder((index, count) => index + 1); }
    public void SendItemBackward() { Reorder((index, count) => index - 1); }
    #endregion
  }
}

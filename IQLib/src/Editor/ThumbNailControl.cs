/*
 * Shows a vertical, scrollable strip of slide thumbnails for a SlideEditorControl and keeps a
 * selection of slide indexes. Thumbnails are bitmaps drawn by the editor's DrawSlide and stored by
 * slide index. The owner must call addThumbNail, insertThumbNail, removeThumbNail or Reset as
 * slides change, so that list and the selection stay aligned with the editor. Clicks and arrow
 * keys change the selection and raise SelectionChanged. Moves and deletions are only requested
 * through SlidePositionChanged and SlidesDeleted; the control never moves or deletes slides
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IQLib.Helpers;

namespace IQLib
{
  public delegate void ThumbnailSelectionChangedEventHandler(List<int> selectedSlides);
  public delegate void SlidePositionChangedEventHandler(int slide, int insertBefore);
  public delegate void SlidesDeletedEventHandler(List<int> slides, bool userConfirm);

  /// <summary>
  /// The strip of slide thumbnails beside the editor: one small picture per slide of the editor
  /// (SlideEditor), numbered, with the selected slides marked. Clicking selects (Ctrl and Shift add
  /// to the selection when AllowMultiSel), dragging moves a slide, Delete deletes the selection.
  /// </summary>
  public class ThumbNailControl : UserControl
  {
    private const int ThumbWidth = 144;
    private const int Gap = 12;
    /// <summary>
    /// Bitmaps by slide index, owned and disposed by this control.
    /// </summary>
    private readonly List<Image> _thumbnails = new List<Image>();
    private readonly List<int> _selection = new List<int>();
    /// <summary>
    /// Fixed end of a Shift-click range; plain and Ctrl clicks, the arrow keys and SelectThumbNail
    /// move it.
    /// </summary>
    private int _anchor;
    /// <summary>
    /// Slide index where a left-button press started, or -1 when no drag is pending.
    /// </summary>
    private int _dragFrom = -1;

    public event ThumbnailSelectionChangedEventHandler SelectionChanged;
    public event SlidePositionChangedEventHandler SlidePositionChanged;
    public event SlidesDeletedEventHandler SlidesDeleted;

    public ThumbNailControl()
    {
      DoubleBuffered = true;
      AutoScroll = true;
      BackColor = Color.White;
      BorderColor = Color.LightGray;
      AllowMultiSel = true;
      ShowThumbnailDetails = true;
    }

    private SlideEditorControl _slideEditor;

    /// <summary>The editor whose slides the strip shows; the current slide's thumbnail follows its mouse edits.</summary>
    public SlideEditorControl SlideEditor
    {
      get { return _slideEditor; }
      // Unhooks the old editor first, so its ItemsChanged no longer redraws this strip once it is
      // replaced.
      set
      {
        if (_slideEditor != null)
        {
          _slideEditor.ItemsChanged -= SlideEditor_ItemsChanged;
        }
        _slideEditor = value;
        if (_slideEditor != null)
        {
          _slideEditor.ItemsChanged += SlideEditor_ItemsChanged;
        }
      }
    }

    private void SlideEditor_ItemsChanged(object sender, EventArgs e)
    {
      UpdateThumbNail(_slideEditor.CurrentSlide);
    }

    public bool AllowMultiSel { get; set; }
    public bool ShowThumbnailDetails { get; set; }
    public bool DrawRightBorder { get; set; }
    public Color BorderColor { get; set; }

    private int Count
    {
      get { return SlideEditor == null ? 0 : SlideEditor.SlideCount; }
    }

    #region thumbnails
    private Size ThumbSize
    {
      get
      {
        var source = SlideEditor == null ? SlideStore.DefaultSourceDeviceRect : SlideEditor.SourceDeviceRect;
        // Keeps the source's aspect ratio at width 144: a 1024×768 source gives 108 px, 1920×1080
        // gives 81; Max keeps the height at least 1.
        return new Size(ThumbWidth, Math.Max(1, ThumbWidth * source.Height / source.Width));
      }
    }

    private int RowHeight
    {
      // With details on and a 4:3 source, a row is 108 + 12 + 14 = 134 px; the 14 px hold the
      // slide type drawn under the thumbnail.
      get { return ThumbSize.Height + Gap + (ShowThumbnailDetails ? 14 : 0); }
    }

    private Image Render(int index)
    {
      var size = ThumbSize;
      var slide = SlideEditor[index];
      var bitmap = new Bitmap(size.Width, size.Height);
      using (var g = Graphics.FromImage(bitmap))
      {
        g.ScaleTransform((float)size.Width / slide.Rect.Width, (float)size.Height / slide.Rect.Height);
        SlideEditor.DrawSlide(g, slide, false, false);
      }
      return bitmap;
    }

    /// <summary>Builds every thumbnail again from the editor's slides.</summary>
    public void Reset(IProgressNotify owner)
    {
      // Old bitmaps are disposed before rebuilding; the selection falls back to the editor's
      // current slide, clamped to the last slide.
      foreach (var image in _thumbnails)
      {
        image.Dispose();
      }
      _thumbnails.Clear();
      for (int i = 0; i < Count; i++)
      {
        _thumbnails.Add(Render(i));
      }
      _selection.Clear();
      if (Count > 0)
      {
        _selection.Add(Math.Min(SlideEditor.CurrentSlide, Count - 1));
      }
      UpdateScrollSize();
      Invalidate();
    }

    public void addThumbNail()
    {
      // Renders the slide at the list's current length, so the editor must already hold the new
      // slide at the end.
      _thumbnails.Add(Render(_thumbnails.Count));
      UpdateScrollSize();
    }

    public void insertThumbNail(int index)
    {
      _thumbnails.Insert(index, Render(index));
      // Shifts selected indexes at or after the insertion point so they still mark the same
      // slides; nothing is invalidated here.
      for (int i = 0; i < _selection.Count; i++)
      {
        if (_selection[i] >= index)
        {
          _selection[i]++;
        }
      }
      UpdateScrollSize();
    }

    public void removeThumbNail(int index)
    {
      removeThumbNail(index, true);
    }

    public void removeThumbNail(int index, bool redraw)
    {
      _thumbnails[index].Dispose();
      _thumbnails.RemoveAt(index);
      // Drops the removed slide from the selection and shifts later ones down: {2, 5} after
      // removing 2 becomes {4}.
      _selection.Remove(index);
      for (int i = 0; i < _selection.Count; i++)
      {
        if (_selection[i] > index)
        {
          _selection[i]--;
        }
      }
      UpdateScrollSize();
      if (redraw)
      {
        Invalidate();
      }
    }

    public void UpdateThumbNail(int index)
    {
      if (index < 0 || index >= Count)
      {
        return;
      }
      // Renders missing thumbnails first, so index is valid in the list even when slides were
      // added without addThumbNail.
      while (_thumbnails.Count < Count)
      {
        _thumbnails.Add(Render(_thumbnails.Count));
      }
      _thumbnails[index].Dispose();
      _thumbnails[index] = Render(index);
      Invalidate();
    }

    public void UpdateSelectedThumbNails()
    {
      foreach (var index in _selection.ToList())
      {
        UpdateThumbNail(index);
      }
    }

    public void UpdateAllThumbNailsAfter(int index)
    {
      // Starts at index itself; a negative index starts at 0.
      for (int i = Math.Max(0, index); i < Count; i++)
      {
        UpdateThumbNail(i);
      }
    }

    /// <summary>The thumbnails by slide number, kept in the quiz when it is saved.</summary>
    public Dictionary<int, Image> GetThumbnailCache()
    {
      var cache = new Dictionary<int, Image>();
      for (int i = 0; i < _thumbnails.Count && i < Count; i++)
      {
        // The dictionary holds the strip's own Image objects, not copies, so they are disposed
        // when the strip renders those slides again or removes them.
        cache[i] = _thumbnails[i];
      }
      return cache;
    }
    #endregion

    #region selection
    public List<int> SelectedIndexes
    {
      // _selection keeps click order; this returns a sorted copy.
      get { return _selection.OrderBy(i => i).ToList(); }
    }

    public List<Slide> SelectedSlides
    {
      get { return SelectedIndexes.Where(i => i < Count).Select(i => SlideEditor[i]).ToList(); }
    }

    public int SelectedCount
    {
      get { return _selection.Count; }
    }

    public bool HasMultiSel
    {
      get { return _selection.Count > 1; }
    }

    /// <summary>Selects one slide, as the editor's current slide changes; raises no event.</summary>
    public void SelectThumbNail(int index)
    {
      _selection.Clear();
      if (index >= 0 && index < Count)
      {
        _selection.Add(index);
        _anchor = index;
        ScrollToThumbnail(index);
      }
      Invalidate();
    }

    public void ResetSelection()
    {
      _selection.Clear();
      Invalidate();
    }

    public void SelectAll()
    {
      SelectWhere(s => true);
    }

    public void SelectAllQuestions()
    {
      SelectWhere(s => s.IsRealQuestion);
    }

    private void SelectWhere(Func<Slide, bool> condition)
    {
      _selection.Clear();
      for (int i = 0; i < Count; i++)
      {
        if (condition(SlideEditor[i]))
        {
          _selection.Add(i);
        }
      }
      Invalidate();
      RaiseSelectionChanged();
    }

    private void RaiseSelectionChanged()
    {
      // No event is raised for an empty selection, so an empty SelectWhere result or Ctrl-clicking
      // off the last selected slide tells no listener.
      if (SelectionChanged != null && _selection.Count > 0)
      {
        SelectionChanged(SelectedIndexes);
      }
    }

    /// <summary>Asks the owner to delete the selected slides.</summary>
    public void DeleteSlides()
    {
      if (SlidesDeleted != null)
      {
        SlidesDeleted(SelectedIndexes, true);
      }
    }

    public void CopyToClipboard()
    {
      // With masters shown the clipboard gets the category format, otherwise the question format.
      CopyPasteCommands.CopyToClipboard(new CopyStorage(SelectedSlides, SlideEditor.Store.Storage),
        SlideEditor.ShowMasters ? Category.ClipboardFormat : Question.ClipboardFormat);
    }

    public void CutToClipboard()
    {
      CopyToClipboard();
      if (SlidesDeleted != null)
      {
        SlidesDeleted(SelectedIndexes, false);
      }
    }
    #endregion

    #region drawing and mouse
    private Form _window;

    /// <summary>The selected slides' thumbnails are drawn again when the window is invalidated (its Refresh after a command; see SlideEditorControl).</summary>
    protected override void OnHandleCreated(EventArgs e)
    {
      base.OnHandleCreated(e);
      var window = FindForm();
      // _window prevents a second subscription when the handle is created again in the same form;
      // the handler is never removed.
      if (window != null && window != _window)
      {
        _window = window;
        _window.Invalidated += (sender, args) => UpdateSelectedThumbNails();
      }
    }

    private Rectangle ThumbRect(int index)
    {
      var size = ThumbSize;
      // AutoScrollPosition.Y is zero or negative once scrolled, which moves rows up; x = 28 leaves
      // room for the number drawn at x = 4.
      return new Rectangle(28, Gap + index * RowHeight + AutoScrollPosition.Y, size.Width, size.Height);
    }

    private void UpdateScrollSize()
    {
      AutoScrollMinSize = new Size(ThumbWidth + 32, Gap + Count * RowHeight);
    }

    private void ScrollToThumbnail(int index)
    {
      var rect = ThumbRect(index);
      if (rect.Top < 0 || rect.Bottom > ClientSize.Height)
      {
        // The setter takes a positive offset; index × RowHeight puts that thumbnail Gap (12 px)
        // below the top.
        AutoScrollPosition = new Point(0, Math.Max(0, index * RowHeight));
      }
    }

    private int IndexAt(Point point)
    {
      // Row boundaries sit half a gap above each thumbnail: with 134-px rows, content y 140 gives
      // (140 − 6) / 134 = 1, slide 1, whose top is at 146.
      int index = (point.Y - AutoScrollPosition.Y - Gap / 2) / RowHeight;
      return index >= 0 && index < Count ? index : -1;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      var g = e.Graphics;
      for (int i = 0; i < Count && i < _thumbnails.Count; i++)
      {
        var rect = ThumbRect(i);
        if (rect.Bottom < 0 || rect.Top > ClientSize.Height)
        {
          continue;
        }
        // The orange mark is 4 px larger on each side and drawn before the thumbnail, so only its
        // rim shows.
        if (_selection.Contains(i))
        {
          var mark = rect;
          mark.Inflate(4, 4);
          g.FillRectangle(Brushes.Orange, mark);
        }
        g.DrawImage(_thumbnails[i], rect);
        g.DrawRectangle(Pens.Gray, rect);
        g.DrawString((i + 1).ToString(), Font, Brushes.Black, 4, rect.Top);
        if (ShowThumbnailDetails)
        {
          g.DrawString(SlideEditor[i].Type.ToString(), Font, Brushes.DimGray, rect.Left, rect.Bottom + 2);
        }
      }
      if (DrawRightBorder)
      {
        using (var pen = new Pen(BorderColor))
        {
          g.DrawLine(pen, ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height);
        }
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      Focus();
      int index = IndexAt(e.Location);
      if (index < 0)
      {
        return;
      }
      // Shift replaces the selection with the range from the anchor to the clicked slide and keeps
      // the anchor: with anchor 2, clicking 5 then 0 gives {2, 3, 4, 5}, then {0, 1, 2}.
      if (AllowMultiSel && (ModifierKeys & Keys.Shift) == Keys.Shift)
      {
        _selection.Clear();
        for (int i = Math.Min(_anchor, index); i <= Math.Max(_anchor, index); i++)
        {
          _selection.Add(i);
        }
      }
      else if (AllowMultiSel && (ModifierKeys & Keys.Control) == Keys.Control)
      {
        // Ctrl toggles the clicked slide and makes it the new anchor.
        if (!_selection.Remove(index))
        {
          _selection.Add(index);
        }
        _anchor = index;
      }
      else if (!(e.Button == MouseButtons.Right && _selection.Contains(index)))
      {
        // A right click on an already selected slide keeps a multi-selection; any other plain
        // click selects only the clicked slide.
        _selection.Clear();
        _selection.Add(index);
        _anchor = index;
      }
      // Only a left press can start a drag; SelectionChanged is raised even when the selection did
      // not change.
      _dragFrom = e.Button == MouseButtons.Left ? index : -1;
      Invalidate();
      RaiseSelectionChanged();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      int from = _dragFrom;
      _dragFrom = -1;
      if (from < 0 || SlidePositionChanged == null)
      {
        return;
      }
      // Rounds to the nearest row boundary: with 134-px rows, release at content y 300 gives (300
      // − 6 + 67) / 134 = 2, before slide 2; the result is clamped to 0..Count.
      int insertBefore = (e.Location.Y - AutoScrollPosition.Y - Gap / 2 + RowHeight / 2) / RowHeight;
      insertBefore = Math.Max(0, Math.Min(Count, insertBefore));
      // Dropping at from or from + 1 leaves the slide in place, so a plain click raises nothing;
      // after a move every thumbnail is rebuilt and the selection returns to the editor's current
      // slide.
      if (insertBefore != from && insertBefore != from + 1)
      {
        SlidePositionChanged(from, insertBefore);
        Reset(null);
      }
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Otherwise WinForms treats Up and Down as navigation keys and OnKeyDown never receives
      // them.
      return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Delete)
      {
        DeleteSlides();
      }
      else if ((e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && _selection.Count > 0)
      {
        // Steps from the anchor, clamped to the first and last slide; SelectThumbNail raises no
        // event, so it is raised here.
        int index = Math.Max(0, Math.Min(Count - 1, _anchor + (e.KeyCode == Keys.Down ? 1 : -1)));
        SelectThumbNail(index);
        RaiseSelectionChanged();
      }
    }
    #endregion
  }
}

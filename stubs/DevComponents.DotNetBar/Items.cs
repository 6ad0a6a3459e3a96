// Stand-in for DevComponents DotNetBar: the ribbon items (buttons, check boxes, labels, sliders,
// combo boxes, colour pickers, progress bars, hosted controls, containers and galleries). Each item
// is shown through WinForms tool strip items made for it by the control or menu that holds it;
// clicking one raises Click and runs its Command with the item as the source.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Holds items and is told when they change.</summary>
    internal interface IItemOwner
    {
        void OnItemsChanged();
    }

    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly IItemOwner _owner;

        internal SubItemsCollection(IItemOwner owner)
        {
            _owner = owner;
        }

        internal IItemOwner Owner { get { return _owner; } }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, BaseItem item)
        {
            base.InsertItem(index, item);
            item.Owner = _owner;
            _owner.OnItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.OnItemsChanged();
        }

        protected override void SetItem(int index, BaseItem item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = _owner;
            _owner.OnItemsChanged();
        }

        protected override void ClearItems()
        {
            foreach (BaseItem item in this)
                item.Owner = null;
            base.ClearItems();
            _owner.OnItemsChanged();
        }
    }

    public abstract class BaseItem : Component, ICommandSource, ICommandTarget, IItemOwner
    {
        private string _text = string.Empty;
        private bool _enabled = true;
        private bool _visible = true;
        private Image _image;
        private string _tooltip;
        private Command _command;
        private bool _suspendLayout;
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();

        protected BaseItem()
        {
            SubItems = new SubItemsCollection(this);
        }

        public event EventHandler Click;

        public string Name { get; set; }

        public virtual string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                UpdateViews();
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                UpdateViews();
            }
        }

        public virtual bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                UpdateViews();
            }
        }

        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                UpdateViews();
            }
        }

        public string Tooltip
        {
            get { return _tooltip; }
            set
            {
                _tooltip = value;
                UpdateViews();
            }
        }

        public object Tag { get; set; }

        public SubItemsCollection SubItems { get; private set; }

        public Command Command
        {
            get { return _command; }
            set { _command = Command.Rebind(_command, value, this); }
        }

        public object CommandParameter { get; set; }

        /// <summary>While true, changes of the sub items are not shown; setting it back shows them.</summary>
        public bool SuspendLayout
        {
            get { return _suspendLayout; }
            set
            {
                _suspendLayout = value;
                if (!value)
                    OnItemsChanged();
            }
        }

        /// <summary>The item or control holding this item.</summary>
        internal IItemOwner Owner { get; set; }

        public void Refresh()
        {
            UpdateViews();
            foreach (ToolStripItem view in Views)
                view.Invalidate();
        }

        void IItemOwner.OnItemsChanged()
        {
            OnItemsChanged();
        }

        internal void OnItemsChanged()
        {
            if (!_suspendLayout && Owner != null)
                Owner.OnItemsChanged();
        }

        void ICommandTarget.SetEnabledFromCommand(bool enabled)
        {
            Enabled = enabled;
        }

        void ICommandTarget.SetCheckedFromCommand(bool check)
        {
            SetChecked(check);
        }

        void ICommandTarget.SetTextFromCommand(string text)
        {
            Text = text;
        }

        internal virtual void SetChecked(bool check)
        {
        }

        #region Views

        /// <summary>Adds the tool strip items that show this item to a strip or a menu.</summary>
        internal virtual void AddViews(ToolStripItemCollection target, bool inMenu)
        {
            ToolStripItem view = CreateView(inMenu);
            if (view == null)
                return;
            view.Tag = this;
            Views.Add(view);
            UpdateView(view);
            target.Add(view);
        }

        internal virtual ToolStripItem CreateView(bool inMenu)
        {
            return null;
        }

        internal virtual void UpdateView(ToolStripItem view)
        {
            if (!(view is ToolStripControlHost))
                view.Text = PlainText(_text);
            view.Enabled = _enabled;
            view.Visible = _visible;
            view.ToolTipText = _tooltip;
            if (_image != null || view is ToolStripButton || view is ToolStripMenuItem)
            {
                view.Image = _image;
                view.ImageScaling = ToolStripItemImageScaling.None;
            }
        }

        internal void UpdateViews()
        {
            foreach (ToolStripItem view in Views)
                UpdateView(view);
        }

        /// <summary>Forgets the views of the given strip items (and their drop-downs) before they are dropped.</summary>
        internal static void ForgetViews(ToolStripItemCollection items)
        {
            foreach (ToolStripItem view in items)
            {
                BaseItem item = view.Tag as BaseItem;
                if (item != null)
                    item.Views.Remove(view);
                if (view is ToolStripDropDownItem)
                    ForgetViews(((ToolStripDropDownItem)view).DropDownItems);
            }
        }

        /// <summary>The text without the DotNetBar markup tags; a line break stays a line break.</summary>
        internal static string PlainText(string markup)
        {
            // Tags are removed rather than drawn, so where DotNetBar renders markup as formatting,
            // these views show only the bare text; for example "Save<br/>As" first becomes
            // "Save\nAs", and "<b>Bold</b>" becomes "Bold".
            return Regex.Replace(Regex.Replace(markup ?? string.Empty, "<br\\s*/?>", "\n"), "<[^>]+>", string.Empty);
        }

        /// <summary>A menu showing the items.</summary>
        internal static ContextMenuStrip BuildMenu(IEnumerable<BaseItem> items)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (BaseItem item in items)
                item.AddViews(menu.Items, true);
            menu.Closed += delegate { ForgetViews(menu.Items); };
            return menu;
        }

        /// <summary>The item's own click: Click, the holder's ItemClick, then the command.</summary>
        internal virtual void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            ItemControl host = HostControl;
            if (host != null)
                host.OnItemClick(this);
            if (_command != null)
                _command.Execute(this);
        }

        internal ItemControl HostControl
        {
            get
            {
                IItemOwner owner = Owner;
                while (owner is BaseItem)
                    owner = ((BaseItem)owner).Owner;
                return owner as ItemControl;
            }
        }

        #endregion
    }

    public class ButtonItem : BaseItem
    {
        private bool _checked;
        private ContextMenuStrip _popup;

        public ButtonItem()
        {
        }

        /// <summary>Raised before the sub items are shown, so they can be filled.</summary>
        public event EventHandler ExpandChange;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                UpdateViews();
            }
        }

        /// <summary>Whether the sub items are shown as a popup.</summary>
        public virtual bool Expanded
        {
            get { return _popup != null && _popup.Visible; }
            set
            {
                if (value == Expanded)
                    return;
                if (value)
                    Popup(Views.Count > 0 && Views[0].Owner != null ? BelowView(Views[0]) : Cursor.Position);
                else
                    ClosePopup();
            }
        }

        /// <summary>Shows the sub items as a menu at the screen point.</summary>
        public void Popup(Point screenPoint)
        {
            ClosePopup();
            ExpandChange?.Invoke(this, EventArgs.Empty);
            if (SubItems.Count == 0)
                return;
            _popup = BuildMenu(SubItems);
            _popup.Show(screenPoint);
        }

        public void ClosePopup()
        {
            if (_popup != null && _popup.Visible)
                _popup.Close();
            _popup = null;
        }

        internal override void SetChecked(bool check)
        {
            Checked = check;
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            if (inMenu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                if (SubItems.Count > 0 || ExpandChange != null)
                {
                    menuItem.DropDownItems.Add(new ToolStripSeparator());
                    menuItem.DropDownOpening += delegate
                    {
                        ExpandChange?.Invoke(this, EventArgs.Empty);
                        ForgetViews(menuItem.DropDownItems);
                        menuItem.DropDownItems.Clear();
                        foreach (BaseItem item in SubItems)
                            item.AddViews(menuItem.DropDownItems, true);
                    };
                }
                else
                {
                    menuItem.Click += delegate { PerformClick(); };
                }
                return menuItem;
            }
            ToolStripButton button = new ToolStripButton();
            button.TextImageRelation = TextImageRelation.ImageAboveText;
            button.Click += delegate
            {
                if (SubItems.Count > 0 || ExpandChange != null)
                    Popup(BelowView(button));
                else
                    PerformClick();
            };
            return button;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripButton)
                ((ToolStripButton)view).Checked = _checked;
            if (view is ToolStripMenuItem)
                ((ToolStripMenuItem)view).Checked = _checked;
        }

        internal static Point BelowView(ToolStripItem view)
        {
            if (view.Owner == null)
                return Cursor.Position;
            return view.Owner.PointToScreen(new Point(view.Bounds.Left, view.Bounds.Bottom));
        }
    }

    /// <summary>The File button of the ribbon: expanding it shows its backstage tab control.</summary>
    public class ApplicationButton : ButtonItem
    {
        private bool _expanded;
        private SuperTabControl _backstageTab;

        public SuperTabControl BackstageTab
        {
            get { return _backstageTab; }
            set
            {
                _backstageTab = value;
                if (value != null)
                {
                    value.ApplicationButton = this;
                    value.Visible = _expanded;
                }
            }
        }

        public override bool Expanded
        {
            get { return _backstageTab != null ? _expanded : base.Expanded; }
            set
            {
                if (_backstageTab == null)
                {
                    base.Expanded = value;
                    return;
                }
                _expanded = value;
                if (value)
                {
                    Control parent = _backstageTab.Parent;
                    if (parent != null)
                    {
                        int top = 0;
                        RibbonControl ribbon = Owner as RibbonControl;
                        if (ribbon != null && ribbon.Parent == parent)
                            top = ribbon.Top + ribbon.TabStripHeight;
                        _backstageTab.Dock = DockStyle.None;
                        _backstageTab.Bounds = new Rectangle(0, top, parent.ClientSize.Width, parent.ClientSize.Height - top);
                        _backstageTab.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    }
                    _backstageTab.Visible = true;
                    _backstageTab.BringToFront();
                    _backstageTab.Focus();
                }
                else
                {
                    _backstageTab.Visible = false;
                }
                Checked = value;
            }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            if (inMenu)
                return base.CreateView(true);
            ToolStripButton button = new ToolStripButton();
            button.Font = new Font(button.Font, FontStyle.Bold);
            button.Click += delegate
            {
                if (_backstageTab != null)
                    Expanded = !Expanded;
                else
                    Popup(BelowView(button));
            };
            return button;
        }
    }

    /// <summary>A button whose click asks for a colour and runs the command with it.</summary>
    public class ColorPickerDropDown : ButtonItem
    {
        private Color _selectedColor = Color.Empty;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                UpdateViews();
            }
        }

        /// <summary>
        /// A click opens the system colour dialog straight away, where the DotNetBar picker first
        /// drops down a palette of colours; cancelling the dialog leaves SelectedColor unchanged
        /// and skips Click, ItemClick and the command entirely.
        /// </summary>
        internal override void PerformClick()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                if (!_selectedColor.IsEmpty)
                    dialog.Color = _selectedColor;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                SelectedColor = dialog.Color;
            }
            base.PerformClick();
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (Image == null)
            {
                Bitmap swatch = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(swatch))
                {
                    g.Clear(_selectedColor.IsEmpty ? Color.Transparent : _selectedColor);
                    g.DrawRectangle(Pens.Gray, 0, 0, 15, 15);
                }
                view.Image = swatch;
            }
        }
    }

    /// <summary>A check box; clicking it toggles it, sets its command's Checked and runs the command.</summary>
    public class CheckBoxItem : BaseItem
    {
        private bool _checked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                UpdateViews();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override void SetChecked(bool check)
        {
            Checked = check;
        }

        internal override void PerformClick()
        {
            Checked = !Checked;
            if (Command != null)
                Command.Checked = Checked;
            base.PerformClick();
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            if (inMenu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.Click += delegate { PerformClick(); };
                return menuItem;
            }
            System.Windows.Forms.CheckBox box = new System.Windows.Forms.CheckBox { AutoCheck = false, AutoSize = true, BackColor = Color.Transparent };
            box.Click += delegate { PerformClick(); };
            return new ToolStripControlHost(box);
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripMenuItem)
                ((ToolStripMenuItem)view).Checked = _checked;
            ToolStripControlHost host = view as ToolStripControlHost;
            if (host != null)
            {
                host.Control.Text = PlainText(Text);
                ((System.Windows.Forms.CheckBox)host.Control).Checked = _checked;
            }
        }
    }

    public class LabelItem : BaseItem
    {
        internal override ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripLabel();
        }
    }

    /// <summary>A track bar; a new value, from the user or from code, raises ValueChanged and runs the command.</summary>
    public class SliderItem : BaseItem
    {
        private int _value;
        private int _minimum;
        private int _maximum = 100;
        private bool _updating;

        public event EventHandler ValueChanged;

        public int Value
        {
            get { return _value; }
            set
            {
                value = Math.Max(_minimum, Math.Min(_maximum, value));
                if (_value == value)
                    return;
                _value = value;
                UpdateViews();
                ValueChanged?.Invoke(this, EventArgs.Empty);
                if (Command != null)
                    Command.Execute(this);
            }
        }

        public int Minimum
        {
            get { return _minimum; }
            set
            {
                _minimum = value;
                if (_maximum < value)
                    _maximum = value;
                Value = _value;
                UpdateViews();
            }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                if (_minimum > value)
                    _minimum = value;
                Value = _value;
                UpdateViews();
            }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            TrackBar bar = new TrackBar { AutoSize = false, Height = 24, Width = 110, TickStyle = TickStyle.None };
            bar.ValueChanged += delegate
            {
                if (!_updating)
                    Value = bar.Value;
            };
            return new ToolStripControlHost(bar);
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            TrackBar bar = (TrackBar)((ToolStripControlHost)view).Control;
            _updating = true;
            try
            {
                bar.Minimum = _minimum;
                bar.Maximum = _maximum;
                bar.Value = _value;
            }
            finally
            {
                _updating = false;
            }
        }
    }

    /// <summary>A combo box in the ribbon; a choice made by the user runs the command.</summary>
    public class ComboBoxItem : BaseItem
    {
        private readonly System.Windows.Forms.ComboBox _combo = new System.Windows.Forms.ComboBox { Width = 130 };

        public ComboBoxItem()
        {
            _combo.SelectedIndexChanged += delegate { SelectedIndexChanged?.Invoke(this, EventArgs.Empty); };
            _combo.SelectionChangeCommitted += delegate
            {
                if (Command != null)
                    Command.Execute(this);
            };
            _combo.LostFocus += delegate { LostFocus?.Invoke(this, EventArgs.Empty); };
        }

        public event EventHandler SelectedIndexChanged;

        public event EventHandler LostFocus;

        public System.Windows.Forms.ComboBox.ObjectCollection Items
        {
            get { return _combo.Items; }
        }

        public object SelectedItem
        {
            get { return _combo.SelectedItem; }
            set { _combo.SelectedItem = value; }
        }

        public int SelectedIndex
        {
            get { return _combo.SelectedIndex; }
            set { _combo.SelectedIndex = value; }
        }

        public override string Text
        {
            get { return _combo.Text; }
            set { _combo.Text = value; }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripControlHost(_combo);
        }
    }

    public class ProgressBarItem : BaseItem
    {
        private int _value;
        private int _maximum = 100;

        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                UpdateViews();
            }
        }

        public int Maximum
        {
            get { return _maximum; }
            set
            {
                _maximum = value;
                UpdateViews();
            }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            return new ToolStripProgressBar();
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ToolStripProgressBar bar = (ToolStripProgressBar)view;
            bar.Maximum = Math.Max(0, _maximum);
            bar.Value = Math.Max(0, Math.Min(bar.Maximum, _value));
        }
    }

    /// <summary>Shows a WinForms control among the items.</summary>
    public class ControlContainerItem : BaseItem
    {
        private Control _control;

        public Control Control
        {
            get { return _control; }
            set
            {
                _control = value;
                OnItemsChanged();
            }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            return _control == null ? null : new ToolStripControlHost(_control);
        }
    }

    /// <summary>Groups items; they are shown in place of the container.</summary>
    public class ItemContainer : BaseItem
    {
        /// <summary>
        /// Stored but never read in this stub: sub items are always added in order onto the
        /// holder's strip or menu and take its direction, whereas a DotNetBar ItemContainer
        /// arranges its items horizontally or vertically by this setting.
        /// </summary>
        public eOrientation LayoutOrientation { get; set; }

        public bool CanCustomize { get; set; }

        /// <summary>Whether the sub items are shown in place of the container (a gallery shows one button).</summary>
        internal virtual bool ShowsItemsInPlace
        {
            get { return true; }
        }

        internal override void AddViews(ToolStripItemCollection target, bool inMenu)
        {
            if (!ShowsItemsInPlace)
            {
                base.AddViews(target, inMenu);
                return;
            }
            if (!Visible)
                return;
            if (inMenu && target.Count > 0)
                target.Add(new ToolStripSeparator());
            foreach (BaseItem item in SubItems)
                item.AddViews(target, inMenu);
        }
    }

    public class GalleryGroup : Component
    {
        public string Text { get; set; }

        public int DisplayOrder { get; set; }
    }

    /// <summary>A gallery: a button that drops down its items, grouped under their gallery groups.</summary>
    public class GalleryContainer : ItemContainer
    {
        private readonly Dictionary<BaseItem, GalleryGroup> _groupOf = new Dictionary<BaseItem, GalleryGroup>();
        private ContextMenuStrip _popup;

        public GalleryContainer()
        {
            GalleryGroups = new Collection<GalleryGroup>();
        }

        public Collection<GalleryGroup> GalleryGroups { get; private set; }

        public void SetGalleryGroup(BaseItem item, GalleryGroup group)
        {
            _groupOf[item] = group;
        }

        public void RecalcSize()
        {
            OnItemsChanged();
        }

        internal override bool ShowsItemsInPlace
        {
            get { return false; }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            if (inMenu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                menuItem.DropDownItems.Add(new ToolStripSeparator());
                menuItem.DropDownOpening += delegate
                {
                    ForgetViews(menuItem.DropDownItems);
                    menuItem.DropDownItems.Clear();
                    AddGroupedViews(menuItem.DropDownItems);
                };
                return menuItem;
            }
            ToolStripButton button = new ToolStripButton();
            button.Click += delegate
            {
                if (_popup != null && _popup.Visible)
                    _popup.Close();
                _popup = new ContextMenuStrip();
                AddGroupedViews(_popup.Items);
                ContextMenuStrip shown = _popup;
                shown.Closed += delegate { ForgetViews(shown.Items); };
                shown.Show(ButtonItem.BelowView(button));
            };
            return button;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (string.IsNullOrEmpty(Text))
                view.Text = "\u25be";
        }

        private void AddGroupedViews(ToolStripItemCollection target)
        {
            foreach (GalleryGroup group in GalleryGroups.OrderBy(g => g.DisplayOrder))
            {
                List<BaseItem> items = SubItems.Where(i => _groupOf.ContainsKey(i) && _groupOf[i] == group).ToList();
                if (items.Count == 0)
                    continue;
                target.Add(new ToolStripLabel(PlainText(group.Text)) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) });
                foreach (BaseItem item in items)
                    item.AddViews(target, true);
            }
            foreach (BaseItem item in SubItems.Where(i => !_groupOf.ContainsKey(i)))
                item.AddViews(target, true);
        }
    }

    /// <summary>The quick-access toolbar's customize button; nothing to show here.</summary>
    public class QatCustomizeItem : BaseItem
    {
    }

    /// <summary>A tab of the ribbon; selecting it shows its panel.</summary>
    public class RibbonTabItem : BaseItem
    {
        private RibbonPanel _panel;

        public RibbonPanel Panel
        {
            get { return _panel; }
            set
            {
                _panel = value;
                OnItemsChanged();
            }
        }

        public RibbonTabItemGroup Group { get; set; }

        public override bool Visible
        {
            get { return base.Visible; }
            set
            {
                base.Visible = value;
                RibbonControl ribbon = Owner as RibbonControl;
                if (ribbon != null)
                    ribbon.OnTabVisibleChanged(this);
            }
        }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += delegate
            {
                RibbonControl ribbon = Owner as RibbonControl;
                if (ribbon != null)
                    ribbon.SelectedRibbonTabItem = this;
                PerformClick();
            };
            return button;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            RibbonControl ribbon = Owner as RibbonControl;
            ((ToolStripButton)view).Checked = ribbon != null && ribbon.SelectedRibbonTabItem == this;
            // Here a tab's group shows only as the tab's tooltip, and only when the tab has no
            // tooltip of its own; DotNetBar instead draws the group title as a coloured caption
            // above the group's contextual tabs.
            if (Group != null && string.IsNullOrEmpty(view.ToolTipText))
                view.ToolTipText = Group.GroupTitle;
        }
    }

    /// <summary>Names a set of contextual ribbon tabs.</summary>
    public class RibbonTabItemGroup : Component
    {
        public string GroupTitle { get; set; }
    }

    /// <summary>A tab of a SuperTabControl; selecting it shows its attached control.</summary>
    public class SuperTabItem : BaseItem
    {
        public Control AttachedControl { get; set; }

        internal override ToolStripItem CreateView(bool inMenu)
        {
            ToolStripButton button = new ToolStripButton { TextAlign = ContentAlignment.MiddleLeft };
            button.Click += delegate
            {
                SuperTabControl control = Owner as SuperTabControl;
                if (control != null)
                    control.SelectedTab = this;
                PerformClick();
            };
            return button;
        }

        internal override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            SuperTabControl control = Owner as SuperTabControl;
            ((ToolStripButton)view).Checked = control != null && control.SelectedTab == this;
        }
    }
}

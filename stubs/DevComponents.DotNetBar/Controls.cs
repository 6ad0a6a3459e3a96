// Stand-in for DevComponents DotNetBar: the controls (ribbon with its tabs and panels, ribbon bars,
// status bar, item panel, context-menu bar, backstage tab control, and the plain button, label,
// panel and text box), each built on the closest WinForms control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// An ordinary WinForms form in this stub; the DotNetBar RibbonForm also draws its own
    /// Office-style caption and frame around the ribbon, which nothing here does.
    /// </summary>
    public class RibbonForm : Form
    {
    }

    /// <summary>A control showing its items on a tool strip.</summary>
    public class ItemControl : Control, IItemOwner
    {
        internal readonly ToolStrip Strip;
        private bool _itemsDirty = true;

        public ItemControl()
        {
            Items = new SubItemsCollection(this);
            Strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden, AutoSize = false, CanOverflow = true };
            Controls.Add(Strip);
        }

        /// <summary>Raised after any item of the control is clicked; the sender is the item.</summary>
        public event EventHandler ItemClick;

        public SubItemsCollection Items { get; private set; }

        public void RecalcLayout()
        {
            _itemsDirty = true;
            RebuildItems();
        }

        void IItemOwner.OnItemsChanged()
        {
            _itemsDirty = true;
            RebuildItems();
        }

        internal void OnItemClick(BaseItem item)
        {
            ItemClick?.Invoke(item, EventArgs.Empty);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RebuildItems();
        }

        /// <summary>Makes the strip show the items as they are now; waits until the control has a window.</summary>
        internal virtual void RebuildItems()
        {
            if (!_itemsDirty || !IsHandleCreated)
                return;
            _itemsDirty = false;
            Strip.SuspendLayout();
            BaseItem.ForgetViews(Strip.Items);
            // The old views are disposed, not only removed: a hosted control (the status bar's progress bar) stays alive otherwise.
            foreach (ToolStripItem view in Strip.Items.Cast<ToolStripItem>().ToList())
                view.Dispose();
            Strip.Items.Clear();
            foreach (BaseItem item in Items)
                item.AddViews(Strip.Items, false);
            Strip.ResumeLayout();
        }
    }

    /// <summary>A group of ribbon items with its title below; docked to a side it takes the width of its items.</summary>
    public class RibbonBar : ItemControl
    {
        private readonly Label _title = new Label { Dock = DockStyle.Bottom, Height = 16, TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.GrayText };
        private readonly Label _launcher = new Label { Dock = DockStyle.Right, Width = 14, Text = "\u2198", Visible = false, Cursor = Cursors.Hand };

        public RibbonBar()
        {
            Strip.TextDirection = ToolStripTextDirection.Horizontal;
            _title.Controls.Add(_launcher);
            _launcher.MouseDown += (sender, e) => DialogLauncherMouseDown?.Invoke(this, e);
            Controls.Add(_title);
            Strip.BringToFront();
            Padding = new Padding(1, 1, 3, 1);
        }

        public event MouseEventHandler DialogLauncherMouseDown;

        public bool DialogLauncherVisible
        {
            get { return _launcher.Visible; }
            set { _launcher.Visible = value; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _title.Text = Text;
        }

        internal override void RebuildItems()
        {
            base.RebuildItems();
            if (IsHandleCreated && (Dock == DockStyle.Left || Dock == DockStyle.Right))
            {
                int items = Strip.GetPreferredSize(Size.Empty).Width;
                int title = TextRenderer.MeasureText(Text ?? string.Empty, _title.Font).Width + (_launcher.Visible ? 20 : 6);
                Width = Math.Max(items, title) + Padding.Horizontal + 4;
            }
        }
    }

    /// <summary>A bar of items, such as the status bar.</summary>
    public class Bar : ItemControl
    {
        protected override Size DefaultSize
        {
            get { return new Size(200, 25); }
        }
    }

    /// <summary>A list of items one below the other, such as recent files.</summary>
    public class ItemPanel : ItemControl
    {
        public ItemPanel()
        {
            Strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            Strip.BackColor = SystemColors.Window;
        }

        internal override void RebuildItems()
        {
            base.RebuildItems();
            foreach (ToolStripItem view in Strip.Items)
            {
                view.TextAlign = ContentAlignment.MiddleLeft;
                view.ImageAlign = ContentAlignment.MiddleLeft;
                if (view is ToolStripButton)
                    ((ToolStripButton)view).TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }
    }

    /// <summary>Holds the context menus (buttons whose sub items pop up); it is not shown itself.</summary>
    public class ContextMenuBar : Bar
    {
        public ContextMenuBar()
        {
            Visible = false;
        }

        /// <summary>Pops the button's sub items up when the control is clicked with the right button.</summary>
        public void SetContextMenuEx(Control control, BaseItem menu)
        {
            ButtonItem button = menu as ButtonItem;
            if (button == null)
                return;
            control.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right)
                    button.Popup(control.PointToScreen(e.Location));
            };
        }
    }

    /// <summary>A panel of a ribbon tab, holding its ribbon bars.</summary>
    public class RibbonPanel : Panel
    {
        public RibbonPanel()
        {
            AutoScroll = true;
        }
    }

    /// <summary>The ribbon: a strip of its items (tabs, application button...) above the selected tab's panel.</summary>
    public class RibbonControl : Control, IItemOwner
    {
        private readonly ToolStrip _tabStrip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        private RibbonTabItem _selected;

        public RibbonControl()
        {
            Items = new SubItemsCollection(this);
            Controls.Add(_tabStrip);
            _tabStrip.BackColor = StyleManager.BackColor;
            StyleManager.StyleChanged += StyleManager_StyleChanged;
        }

        public SubItemsCollection Items { get; private set; }

        public RibbonTabItem SelectedRibbonTabItem
        {
            get { return _selected; }
            set
            {
                _selected = value;
                foreach (RibbonTabItem tab in Items.OfType<RibbonTabItem>())
                {
                    if (tab.Panel == null)
                        continue;
                    bool show = tab == value;
                    if (show)
                    {
                        if (tab.Panel.Parent != this)
                            Controls.Add(tab.Panel);
                        tab.Panel.Dock = DockStyle.Fill;
                        tab.Panel.BringToFront();
                    }
                    tab.Panel.Visible = show;
                    tab.UpdateViews();
                }
            }
        }

        internal int TabStripHeight
        {
            get { return _tabStrip.Height; }
        }

        protected override Size DefaultSize
        {
            get { return new Size(600, 150); }
        }

        public void RecalcLayout()
        {
            RebuildTabs();
            PerformLayout();
        }

        void IItemOwner.OnItemsChanged()
        {
            RebuildTabs();
        }

        internal void OnTabVisibleChanged(RibbonTabItem tab)
        {
            if (tab == _selected && !tab.Visible)
                SelectedRibbonTabItem = Items.OfType<RibbonTabItem>().FirstOrDefault(t => t.Visible);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RebuildTabs();
            if (_selected == null)
                SelectedRibbonTabItem = Items.OfType<RibbonTabItem>().FirstOrDefault(t => t.Visible);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                StyleManager.StyleChanged -= StyleManager_StyleChanged;
            base.Dispose(disposing);
        }

        private void StyleManager_StyleChanged(object sender, EventArgs e)
        {
            _tabStrip.BackColor = StyleManager.BackColor;
        }

        private void RebuildTabs()
        {
            if (!IsHandleCreated)
                return;
            BaseItem.ForgetViews(_tabStrip.Items);
            _tabStrip.Items.Clear();
            foreach (BaseItem item in Items)
                item.AddViews(_tabStrip.Items, false);
            foreach (RibbonTabItem tab in Items.OfType<RibbonTabItem>())
                if (tab.Panel != null && tab.Panel.Parent != this)
                    Controls.Add(tab.Panel);
            if (_selected != null)
                SelectedRibbonTabItem = _selected;
        }
    }

    public class SuperTabStripSelectedTabChangedEventArgs : EventArgs
    {
        public SuperTabStripSelectedTabChangedEventArgs(BaseItem oldValue, BaseItem newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public BaseItem OldValue { get; private set; }

        public BaseItem NewValue { get; private set; }
    }

    /// <summary>
    /// Tabs listed on the left and the selected tab's control on the right; used as the backstage
    /// of the application button, which Escape closes.
    /// </summary>
    public class SuperTabControl : Control, IItemOwner
    {
        private readonly ToolStrip _strip = new ToolStrip
        {
            Dock = DockStyle.Left, Width = 170, AutoSize = false, GripStyle = ToolStripGripStyle.Hidden,
            LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow
        };
        private SuperTabItem _selected;

        public SuperTabControl()
        {
            Tabs = new SubItemsCollection(this);
            Controls.Add(_strip);
        }

        public event EventHandler<SuperTabStripSelectedTabChangedEventArgs> SelectedTabChanged;

        public SubItemsCollection Tabs { get; private set; }

        public SuperTabItem SelectedTab
        {
            get { return _selected; }
            set
            {
                SuperTabItem old = _selected;
                _selected = value;
                ShowSelected();
                if (old != value)
                    SelectedTabChanged?.Invoke(this, new SuperTabStripSelectedTabChangedEventArgs(old, value));
            }
        }

        internal ApplicationButton ApplicationButton { get; set; }

        void IItemOwner.OnItemsChanged()
        {
            Rebuild();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Rebuild();
            if (_selected == null)
                SelectedTab = Tabs.OfType<SuperTabItem>().FirstOrDefault();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && ApplicationButton != null)
            {
                ApplicationButton.Expanded = false;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Rebuild()
        {
            if (!IsHandleCreated)
                return;
            BaseItem.ForgetViews(_strip.Items);
            _strip.Items.Clear();
            foreach (BaseItem item in Tabs)
                item.AddViews(_strip.Items, false);
            foreach (ToolStripItem view in _strip.Items)
            {
                view.TextAlign = ContentAlignment.MiddleLeft;
                if (view is ToolStripButton)
                    ((ToolStripButton)view).TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            ShowSelected();
        }

        private void ShowSelected()
        {
            foreach (SuperTabItem tab in Tabs.OfType<SuperTabItem>())
            {
                if (tab.AttachedControl != null)
                {
                    bool show = tab == _selected;
                    if (show)
                    {
                        if (tab.AttachedControl.Parent != this)
                            Controls.Add(tab.AttachedControl);
                        tab.AttachedControl.Dock = DockStyle.Fill;
                        tab.AttachedControl.BringToFront();
                    }
                    tab.AttachedControl.Visible = show;
                }
                tab.UpdateViews();
            }
        }
    }

    public class SuperTabControlPanel : Panel
    {
    }

    /// <summary>Rich tooltips of the controls; the plain tooltips of the items serve here.</summary>
    public class SuperTooltip : Component
    {
        public SuperTooltip()
        {
        }

        public SuperTooltip(IContainer container) : this()
        {
            container.Add(this);
        }
    }

    /// <summary>
    /// A plain Panel in this stub, so no colour scheme, gradient or border of its own is painted,
    /// unlike the DotNetBar PanelEx, which paints these from its style settings.
    /// </summary>
    public class PanelEx : Panel
    {
    }

    /// <summary>
    /// A plain Label in this stub, so text markup such as &lt;b&gt; shows as literal tags, whereas
    /// the DotNetBar LabelX renders the markup as formatted text.
    /// </summary>
    public class LabelX : Label
    {
    }

    /// <summary>A button that runs its command with itself as the source when clicked.</summary>
    public class ButtonX : Button, ICommandSource, ICommandTarget
    {
        private Command _command;

        public Command Command
        {
            get { return _command; }
            set { _command = Command.Rebind(_command, value, this); }
        }

        public object CommandParameter { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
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
            Text = text;
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
    }
}

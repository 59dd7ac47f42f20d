// Stand-in for DevExpress (XtraBars), written for this project from its callers: toolbars shown as WinForms ToolStrips.
//
// API for filling a toolbar (e.g. from a view model, as the project's DataBarManager does):
//   Bar bar = manager.Bars[0];                       // the designer's bar (or: manager.Bars.Add(new Bar()))
//   bar.ClearItems();                                // drops the buttons shown so far
//   var button = new BarButtonItem { Caption = "Печать", Glyph = image, Hint = "..." };
//   button.ItemClick += (s, e) => command.Execute(null);   // e.Item is the clicked item
//   bar.AddItem(button);                             // bar.AddItem(item, beginGroup: true) puts a separator first
//   button.Enabled = false; button.Visible = false;  // take effect at once
//   var menu = new BarSubItem { Caption = "Печать", Glyph = image };   // a drop-down button
//   menu.AddItem(new BarButtonItem { Caption = "..." });               // its entries (BarButtonItem or nested BarSubItem)
//   bar.AddItem(menu);
// The manager shows each bar as a ToolStrip in the BarDockControl of its DockStyle (Top by default) among DockControls,
// in Bar.StandaloneBarDockControl when that is set, or else docked in the manager's Form (a Form or a UserControl).
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }
        public BarItem Item { get; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        private int _initLevel;
        private Control _form;

        public BarManager()
        {
            Bars = new Bars(this);
        }

        public BarManager(IContainer container) : this() { container?.Add(this); }

        public Bars Bars { get; }
        public Collection<Control> DockControls { get; } = new Collection<Control>();
        public int MaxItemId { get; set; }

        /// <summary>The Form or UserControl the toolbars belong to.</summary>
        public Control Form
        {
            get => _form;
            set { _form = value; PlaceBars(); }
        }

        void ISupportInitialize.BeginInit() => _initLevel++;

        void ISupportInitialize.EndInit()
        {
            if (_initLevel > 0) _initLevel--;
            PlaceBars();
        }

        /// <summary>Puts every bar's ToolStrip into its dock control.</summary>
        internal void PlaceBars()
        {
            if (_initLevel > 0 || _form == null) return;
            foreach (var bar in Bars) bar.Place(this);
        }

        internal Control DockTarget(Bar bar)
        {
            if (bar.StandaloneBarDockControl != null) return bar.StandaloneBarDockControl;
            var dock = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : bar.DockStyle == BarDockStyle.Left ? DockStyle.Left
                : bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top;
            return DockControls.FirstOrDefault(c => c is BarDockControl && !(c is StandaloneBarDockControl) && c.Dock == dock) ?? _form;
        }
    }

    public class Bars : Collection<Bar>
    {
        private readonly BarManager _manager;

        internal Bars(BarManager manager) { _manager = manager; }

        public void AddRange(Bar[] bars)
        {
            foreach (var bar in bars) Add(bar);
        }

        protected override void InsertItem(int index, Bar item)
        {
            base.InsertItem(index, item);
            item.Manager = _manager;
            _manager.PlaceBars();
        }
    }

    public class BarOptions
    {
        public bool AllowRename { get; set; }
    }

    /// <summary>A toolbar: its items are shown as the buttons of a ToolStrip.</summary>
    public class Bar
    {
        private readonly ToolStrip _strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = System.Windows.Forms.DockStyle.Fill, ImageScalingSize = new Size(16, 16) };
        private string _text = "";

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; } = BarDockStyle.Top;
        public Point FloatLocation { get; set; }
        public int Offset { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }
        public string Text { get => _text; set { _text = value ?? ""; _strip.Text = _text; } }
        /// <summary>The items in the order shown.</summary>
        public BarItem[] Items => _strip.Items.Cast<ToolStripItem>().Select(i => i.Tag).OfType<BarItem>().ToArray();

        public void AddItem(BarItem item, bool beginGroup = false)
        {
            if (beginGroup && _strip.Items.Count > 0) _strip.Items.Add(new ToolStripSeparator());
            _strip.Items.Add(item.CreateToolItem(false));
        }

        public void ClearItems()
        {
            foreach (var item in _strip.Items.Cast<ToolStripItem>().ToList()) item.Dispose();
            _strip.Items.Clear();
        }

        internal void Place(BarManager manager)
        {
            var target = manager.DockTarget(this);
            if (target == null || _strip.Parent == target) return;
            _strip.Dock = target == manager.Form ? System.Windows.Forms.DockStyle.Top : System.Windows.Forms.DockStyle.Fill;
            target.Controls.Add(_strip);
            if (target is BarDockControl dockControl) dockControl.FitTo(_strip);
        }
    }

    /// <summary>Base of toolbar items; Caption, Glyph, Enabled and Visible apply at once to where the item is shown.</summary>
    public abstract class BarItem
    {
        private string _caption = "", _hint;
        private Image _glyph;
        private bool _enabled = true, _visible = true;
        private ToolStripItem _toolItem;

        public event ItemClickEventHandler ItemClick;

        public string Caption { get => _caption; set { _caption = value ?? ""; Apply(); } }
        public Image Glyph { get => _glyph; set { _glyph = value; Apply(); } }
        public string Hint { get => _hint; set { _hint = value; Apply(); } }
        public bool Enabled { get => _enabled; set { _enabled = value; Apply(); } }
        public bool Visible { get => _visible; set { _visible = value; Apply(); } }
        public object Tag { get; set; }

        public void PerformClick()
        {
            if (_enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }

        protected abstract ToolStripItem NewToolItem(bool inMenu);

        internal ToolStripItem CreateToolItem(bool inMenu)
        {
            _toolItem = NewToolItem(inMenu);
            _toolItem.Tag = this;
            _toolItem.Click += (s, e) => PerformClick();
            Apply();
            return _toolItem;
        }

        private void Apply()
        {
            if (_toolItem == null) return;
            _toolItem.Text = _caption;
            _toolItem.Image = _glyph;
            _toolItem.ToolTipText = _hint ?? _caption;
            _toolItem.DisplayStyle = _glyph != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            _toolItem.Enabled = _enabled;
            _toolItem.Available = _visible;
        }
    }

    public class BarButtonItem : BarItem
    {
        protected override ToolStripItem NewToolItem(bool inMenu) => inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
    }

    /// <summary>A drop-down button whose entries are its added items.</summary>
    public class BarSubItem : BarItem
    {
        private readonly Collection<BarItem> _items = new Collection<BarItem>();
        private ToolStripDropDownItem _dropDownItem;

        public BarItem[] Items => _items.ToArray();

        public void AddItem(BarItem item)
        {
            _items.Add(item);
            _dropDownItem?.DropDownItems.Add(item.CreateToolItem(true));
        }

        public void ClearItems()
        {
            _items.Clear();
            _dropDownItem?.DropDownItems.Clear();
        }

        protected override ToolStripItem NewToolItem(bool inMenu)
        {
            _dropDownItem = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            foreach (var item in _items) _dropDownItem.DropDownItems.Add(item.CreateToolItem(true));
            return _dropDownItem;
        }
    }

    /// <summary>A strip of the form's edge where the bars of that side are shown.</summary>
    public class BarDockControl : Panel
    {
        internal void FitTo(ToolStrip strip)
        {
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom) Height = strip.PreferredSize.Height;
            else Width = strip.PreferredSize.Width;
        }
    }

    /// <summary>A dock control placed anywhere on the form; a bar shows in it when Bar.StandaloneBarDockControl is set to it.</summary>
    public class StandaloneBarDockControl : BarDockControl { }
}

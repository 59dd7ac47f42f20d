// Stand-in for DevExpress (XtraLayout), written for this project from its callers: a panel that places its items' controls with their captions.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility { Always, Never, OnlyInCustomization, OnlyInRuntime }

    public struct Padding
    {
        public Padding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace DevExpress.XtraLayout
{
    public enum TextAlignModeItem { UseParentOptions, AutoSize, CustomSize, AutoSizeInLayoutControl }

    public enum SizeConstraintsType { Default, SupportHorzAlignment, Custom }

    public class OptionsView
    {
        internal Action Changed;
        private DefaultBoolean _isReadOnly = DefaultBoolean.Default;

        /// <summary>True makes every editor of the layout read-only.</summary>
        public DefaultBoolean IsReadOnly { get => _isReadOnly; set { _isReadOnly = value; Changed?.Invoke(); } }
    }

    public class OptionsCustomizationForm
    {
        public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; }
    }

    /// <summary>
    /// Places the controls of Root's items: each item keeps its designed Location and Size (inside a 10 px margin), with
    /// its caption drawn left of its control. Items with Visibility Never are hidden and the rows below move up; in a row
    /// the items right of a hidden one move left, and an item stretches to its right neighbour or to the right edge.
    /// OptionsView.IsReadOnly makes the editors read-only.
    /// </summary>
    public class LayoutControl : Control, ISupportInitialize
    {
        internal const int Edge = 10, ItemPadding = 2;
        private LayoutControlGroup _root;
        private readonly List<KeyValuePair<Rectangle, BaseLayoutItem>> _captions = new List<KeyValuePair<Rectangle, BaseLayoutItem>>();
        private bool _inLayout;

        public LayoutControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            OptionsView.Changed = () => PerformLayout();
        }

        public OptionsView OptionsView { get; } = new OptionsView();
        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();

        public LayoutControlGroup Root
        {
            get => _root;
            set
            {
                if (_root != null) _root.OwnerControl = null;
                _root = value;
                if (value != null) value.OwnerControl = this;
                PerformLayout();
            }
        }

        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout(true);

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (_inLayout || _root == null) return;
            _inLayout = true;
            try { Arrange(); }
            finally { _inLayout = false; }
            Invalidate();
        }

        private static bool IsShown(BaseLayoutItem item) => item.Visibility == LayoutVisibility.Always || item.Visibility == LayoutVisibility.OnlyInRuntime;

        private void Arrange()
        {
            // Only Root's direct items are arranged in this stub, so a nested LayoutControlGroup
            // gets neither its items placed nor a border or caption drawn, unlike DevExpress,
            // which lays out nested groups inside their parent.
            var items = _root.Items.ToList();
            var shown = items.Where(IsShown).ToList();
            int width = Math.Max(0, ClientSize.Width - 2 * Edge);
            // Vertical spans no shown item covers are closed up.
            var spans = shown.Select(i => new { From = i.Location.Y, To = i.Location.Y + i.Size.Height }).OrderBy(s => s.From).ToList();
            var gaps = new List<KeyValuePair<int, int>>();
            int covered = 0;
            foreach (var span in spans)
            {
                if (span.From > covered) gaps.Add(new KeyValuePair<int, int>(covered, span.From));
                covered = Math.Max(covered, span.To);
            }
            int ShiftY(int y) => gaps.Where(g => g.Key < y).Sum(g => Math.Min(g.Value, y) - g.Key);
            int ShiftX(BaseLayoutItem item) => items.Where(h => !IsShown(h) && h.Location.Y == item.Location.Y && h.Location.X < item.Location.X).Sum(h => h.Size.Width);
            bool readOnly = OptionsView.IsReadOnly == DefaultBoolean.True;

            _captions.Clear();
            var placed = new HashSet<Control>();
            foreach (var item in shown)
            {
                int x = item.Location.X - ShiftX(item), y = item.Location.Y - ShiftY(item.Location.Y);
                var neighbour = shown.Where(n => n != item && n.Location.X > item.Location.X
                        && n.Location.Y < item.Location.Y + item.Size.Height && item.Location.Y < n.Location.Y + n.Size.Height)
                    .OrderBy(n => n.Location.X).FirstOrDefault();
                int right = neighbour != null ? neighbour.Location.X - ShiftX(neighbour) : Math.Max(width, x + item.Size.Width);
                var bounds = new Rectangle(Edge + x, Edge + y, Math.Max(0, right - x), item.Size.Height);
                var inner = new Rectangle(bounds.X + ItemPadding + item.Spacing.Left, bounds.Y + ItemPadding + item.Spacing.Top,
                    bounds.Width - 2 * ItemPadding - item.Spacing.Left - item.Spacing.Right, bounds.Height - 2 * ItemPadding - item.Spacing.Top - item.Spacing.Bottom);
                if (item is SimpleLabelItem)
                {
                    _captions.Add(new KeyValuePair<Rectangle, BaseLayoutItem>(inner, item));
                    continue;
                }
                if (!(item is LayoutControlItem controlItem) || controlItem.Control == null) continue;
                int caption = 0;
                if (controlItem.TextVisible && !string.IsNullOrWhiteSpace(item.Text))
                {
                    caption = item.TextSize.Width > 0 ? item.TextSize.Width : TextRenderer.MeasureText(item.Text, Font, Size.Empty, TextFormatFlags.NoPadding).Width;
                    _captions.Add(new KeyValuePair<Rectangle, BaseLayoutItem>(new Rectangle(inner.X, inner.Y, caption, inner.Height), item));
                    caption += controlItem.TextToControlDistance;
                }
                var control = controlItem.Control;
                control.AutoSize = false;
                control.Bounds = new Rectangle(inner.X + caption, inner.Y, Math.Max(0, inner.Width - caption), Math.Max(0, inner.Height));
                control.Visible = true;
                if (control is BaseEdit edit && edit.LayoutReadOnly != readOnly) edit.LayoutReadOnly = readOnly;
                placed.Add(control);
            }
            foreach (var item in items.OfType<LayoutControlItem>())
                if (item.Control != null && !placed.Contains(item.Control)) item.Control.Visible = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var caption in _captions)
            {
                var item = caption.Value;
                var flags = TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding
                    | (item.AppearanceItemCaption.TextOptions.VAlignment == VertAlignment.Top ? TextFormatFlags.Top : TextFormatFlags.VerticalCenter);
                var bounds = item.AppearanceItemCaption.TextOptions.VAlignment == VertAlignment.Top ? new Rectangle(caption.Key.X, caption.Key.Y + 3, caption.Key.Width, caption.Key.Height) : caption.Key;
                var font = item.AppearanceItemCaption.Options.UseFont && item.AppearanceItemCaption.Font != null ? item.AppearanceItemCaption.Font : Font;
                // A caption wider than its place (the designer measured another font) is drawn smaller, down to 3/4.
                int width = TextRenderer.MeasureText(item.Text, font, Size.Empty, TextFormatFlags.NoPadding | TextFormatFlags.SingleLine).Width;
                if (width > bounds.Width && bounds.Width > 0)
                {
                    using (var smaller = new Font(font.FontFamily, font.Size * Math.Max(0.75f, (float)bounds.Width / width), font.Style))
                        TextRenderer.DrawText(e.Graphics, item.Text, smaller, bounds, ForeColor, flags);
                }
                else TextRenderer.DrawText(e.Graphics, item.Text, font, bounds, ForeColor, flags);
            }
        }
    }

    public abstract class BaseLayoutItem : ISupportInitialize
    {
        private string _text = "";
        private bool _textVisible = true;
        private LayoutVisibility _visibility = LayoutVisibility.Always;
        private int _initLevel;

        internal LayoutControlGroup Parent { get; set; }
        internal virtual LayoutControl Owner => Parent?.Owner;

        public string Name { get; set; }
        public string CustomizationFormText { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size TextSize { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        /// <summary>
        /// LayoutControl here never reads MinSize, MaxSize or SizeConstraintsType, so they do not
        /// limit an item's size, whereas DevExpress applies MinSize and MaxSize as constraints when
        /// the type is Custom.
        /// </summary>
        public SizeConstraintsType SizeConstraintsType { get; set; }
        /// <summary>
        /// LayoutControl here never reads TextAlignMode and takes the caption width from TextSize
        /// whenever its width is positive, while DevExpress uses TextSize only in CustomSize mode.
        /// </summary>
        public TextAlignModeItem TextAlignMode { get; set; }
        public XtraLayout.Utils.Padding Spacing { get; set; }
        public bool AllowHotTrack { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();

        public string Text { get => _text; set { _text = value ?? ""; Changed(); } }
        public bool TextVisible { get => _textVisible; set { _textVisible = value; Changed(); } }
        public LayoutVisibility Visibility { get => _visibility; set { _visibility = value; Changed(); } }

        protected void Changed()
        {
            if (_initLevel == 0) Owner?.PerformLayout();
        }

        void ISupportInitialize.BeginInit() => _initLevel++;

        void ISupportInitialize.EndInit()
        {
            if (_initLevel > 0) _initLevel--;
            Changed();
        }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        private Control _control;

        public Control Control { get => _control; set { _control = value; Changed(); } }
        public int TextToControlDistance { get; set; } = 3;
    }

    public class EmptySpaceItem : BaseLayoutItem { }

    /// <summary>A caption spanning its item.</summary>
    public class SimpleLabelItem : BaseLayoutItem { }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public LayoutControlGroup() { Items = new LayoutItemCollection(this); }

        internal LayoutControl OwnerControl { get; set; }
        internal override LayoutControl Owner => OwnerControl ?? base.Owner;
        public LayoutItemCollection Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        /// <summary>
        /// LayoutControl here never reads GroupBordersVisible and draws no group border or caption,
        /// whereas DevExpress shows the group's border and caption when it is true.
        /// </summary>
        public bool GroupBordersVisible { get; set; } = true;

        internal void ItemsChanged() => Changed();
    }

    public class LayoutItemCollection : Collection<BaseLayoutItem>
    {
        private readonly LayoutControlGroup _group;

        internal LayoutItemCollection(LayoutControlGroup group) { _group = group; }

        public void AddRange(BaseLayoutItem[] items)
        {
            foreach (var item in items) Add(item);
        }

        protected override void InsertItem(int index, BaseLayoutItem item)
        {
            base.InsertItem(index, item);
            item.Parent = _group;
            _group.ItemsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            _group.ItemsChanged();
        }
    }
}

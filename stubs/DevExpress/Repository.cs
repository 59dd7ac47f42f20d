// Stand-in for DevExpress (XtraEditors.Repository, .Controls, .Mask), written for this project from its callers: the settings editors carry in Properties.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings; a change re-applies them to the owning editor (deferred between BeginInit and EndInit).</summary>
    public class RepositoryItem : ISupportInitialize
    {
        private int _initLevel;
        private bool _readOnly;
        internal Action Owner;

        public RepositoryItem() { Appearance.Changed += OnChanged; }

        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnChanged(); } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public void BeginInit() => _initLevel++;

        public void EndInit()
        {
            if (_initLevel > 0) _initLevel--;
            OnChanged();
        }

        protected internal void OnChanged()
        {
            if (_initLevel == 0) Owner?.Invoke();
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private CharacterCasing _casing;
        private string _nullText = "";

        public MaskProperties Mask { get; } = new MaskProperties();
        public CharacterCasing CharacterCasing { get => _casing; set { _casing = value; OnChanged(); } }
        public string NullText { get => _nullText; set { _nullText = value ?? ""; OnChanged(); } }
        /// <summary>False: clearing the text does not set EditValue to null.</summary>
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _style;

        public RepositoryItemButtonEdit() { Buttons.Changed += OnChanged; }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => _style; set { _style = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items.Changed += OnChanged; }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object _dataSource;
        private string _displayMember = "", _valueMember = "";
        internal event Action DataSourceChanged;

        /// <summary>A BindingSource, an IList or a ListCollectionView; its ListChanged refreshes the editor.</summary>
        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is IBindingList oldList) oldList.ListChanged -= OnListChanged;
                _dataSource = value;
                if (value is IBindingList newList) newList.ListChanged += OnListChanged;
                DataSourceChanged?.Invoke();
                OnChanged();
            }
        }

        public string DisplayMember { get => _displayMember; set { _displayMember = value ?? ""; OnChanged(); } }
        /// <summary>Empty: EditValue is the row object itself.</summary>
        public string ValueMember { get => _valueMember; set { _valueMember = value ?? ""; OnChanged(); } }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            DataSourceChanged?.Invoke();
            OnChanged();
        }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public RepositoryItemButtonEdit VistaTimeProperties { get; } = new RepositoryItemButtonEdit();
    }

    public class RepositoryItemCalcEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        /// <summary>MinValue = MaxValue (both 0 by default) means no limits.</summary>
        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string _caption = "";
        public string Caption { get => _caption; set { _caption = value ?? ""; OnChanged(); } }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int _minimum, _maximum = 100;
        public int Minimum { get => _minimum; set { _minimum = value; OnChanged(); } }
        public int Maximum { get => _maximum; set { _maximum = value; OnChanged(); } }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Ellipsis, Combo }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public enum EditValueChangedFiringMode { Default, Buffered }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    /// <summary>An editor button; new EditorButton() is an Ellipsis ("...") button. A Combo button opens the editor's drop-down.</summary>
    public class EditorButton
    {
        private ButtonPredefines _kind;
        private string _caption;
        private bool _visible = true, _enabled = true;
        internal event Action Changed;

        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { _kind = kind; }

        /// <summary>
        /// This stub drops imageLocation, shortcut, appearance, superTip and
        /// enableImageTransparency, while DevExpress keeps them on the button as its ImageLocation,
        /// Shortcut, Appearance, SuperTip and EnableImageTransparency.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
            Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
        {
            _kind = kind;
            _caption = caption;
            _enabled = enabled;
            _visible = visible;
            Width = width;
            IsLeft = isLeft;
            Image = image;
            ToolTip = toolTip;
            Tag = tag;
        }

        public ButtonPredefines Kind { get => _kind; set { _kind = value; Changed?.Invoke(); } }
        public string Caption { get => _caption; set { _caption = value; Changed?.Invoke(); } }
        public bool Visible { get => _visible; set { _visible = value; Changed?.Invoke(); } }
        public bool Enabled { get => _enabled; set { _enabled = value; Changed?.Invoke(); } }
        /// <summary>Pixel width; -1 or 0 sizes the button to its caption.</summary>
        public int Width { get; set; } = -1;
        public bool IsLeft { get; set; }
        public Image Image { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event Action Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons) Add(button);
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            item.Changed += RaiseChanged;
            RaiseChanged();
        }

        protected override void SetItem(int index, EditorButton item)
        {
            this[index].Changed -= RaiseChanged;
            base.SetItem(index, item);
            item.Changed += RaiseChanged;
            RaiseChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= RaiseChanged;
            base.RemoveItem(index);
            RaiseChanged();
        }

        protected override void ClearItems()
        {
            foreach (var button in this) button.Changed -= RaiseChanged;
            base.ClearItems();
            RaiseChanged();
        }

        private void RaiseChanged() => Changed?.Invoke();
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        internal event Action Changed;

        public void AddRange(ICollection items)
        {
            foreach (var item in items) Items.Add(item);
            Changed?.Invoke();
        }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void SetItem(int index, object item) { base.SetItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    /// <summary>A column of a lookup's drop-down list: the row's FieldName value is shown there.</summary>
    public class LookUpColumnInfo
    {
        /// <summary>
        /// formatType and alignment are dropped in this stub, whereas DevExpress stores them as the
        /// column's FormatType and Alignment.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            FormatString = formatString;
            Visible = visible;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public string FormatString { get; set; }
        public bool Visible { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (var column in columns) Add(column);
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Simple, Regular }

    /// <summary>A RegEx mask rejects typing that cannot lead to a match of EditMask.</summary>
    public class MaskProperties
    {
        public string EditMask { get; set; } = "";
        public MaskType MaskType { get; set; }
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

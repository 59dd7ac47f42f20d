// Stand-in for DevExpress (XtraEditors editors), written for this project from its callers: WinForms controls that hold EditValue, show and edit it, raise EditValueChanged and bind through DataBindings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>
    /// Base of the editors. EditValue is bindable: setting it (in code, by typing or by a Binding) raises TextChanged and
    /// EditValueChanged, which a Binding in OnPropertyChanged mode takes to its source; OnValidation bindings are written
    /// when the editor is left. Changes of the bound source property (INotifyPropertyChanged) come back to the editor.
    /// </summary>
    public abstract class BaseEdit : Control
    {
        private readonly RepositoryItem _properties;
        private object _value;
        private bool _inChange, _layoutReadOnly;

        protected BaseEdit()
        {
            _properties = CreateProperties();
            _properties.Owner = OnPropertiesChanged;
            Size = new Size(100, 20);
            BindingSync.Attach(this);
        }

        public event EventHandler EditValueChanged;

        public RepositoryItem Properties => _properties;
        public object StyleController { get; set; }
        /// <summary>The control that takes focus and input (a TextBox or a CheckBox).</summary>
        protected Control InnerControl { get; set; }

        [Bindable(true)]
        public virtual object EditValue
        {
            get => _value;
            set => SetEditValue(value, true);
        }

        public override string Text
        {
            get => _properties == null ? "" : FormatText(_value);
            set => EditValue = ParseText(value ?? "");
        }

        internal bool InChange => _inChange;
        internal bool LayoutReadOnly { get => _layoutReadOnly; set { _layoutReadOnly = value; OnPropertiesChanged(); } }
        /// <summary>Properties.ReadOnly, or the hosting LayoutControl's OptionsView.IsReadOnly.</summary>
        protected bool IsReadOnlyNow => _properties.ReadOnly || _layoutReadOnly;

        protected abstract RepositoryItem CreateProperties();
        /// <summary>Shows EditValue in the inner control.</summary>
        protected abstract void UpdateDisplay();
        protected virtual object NormalizeValue(object value) => value;
        protected virtual string FormatText(object value) => Convert.ToString(value) ?? "";
        protected virtual object ParseText(string text) => text;

        protected internal virtual void OnPropertiesChanged()
        {
            _properties.Appearance.ApplyTo(this);
            UpdateDisplay();
        }

        /// <param name="updateDisplay">false while the user types, so the inner control keeps its text and caret.</param>
        protected void SetEditValue(object value, bool updateDisplay)
        {
            if (value is DBNull) value = null;
            value = NormalizeValue(value);
            if (Equals(value, _value))
            {
                if (updateDisplay) UpdateDisplay();
                return;
            }
            _value = value;
            if (updateDisplay) UpdateDisplay();
            _inChange = true;
            try
            {
                base.Text = FormatText(value);
                OnEditValueChanged(EventArgs.Empty);
            }
            finally { _inChange = false; }
        }

        protected virtual void OnEditValueChanged(EventArgs e)
        {
            var handlers = EditValueChanged;
            if (handlers == null) return;
            foreach (EventHandler handler in handlers.GetInvocationList())
            {
                if (!(handler.Target is Binding)) { handler(this, e); continue; }
                // A value the bound property cannot take (text in a number, null in a DateTime) leaves the source as it was.
                try { handler(this, e); }
                catch (Exception ex) when (IsInputError(ex)) { }
            }
        }

        /// <summary>Writes OnValidation bindings to their source and shows what the source then holds.</summary>
        protected void WriteBindings()
        {
            foreach (Binding binding in DataBindings)
            {
                // As WinForms does for formatting bindings, a value the source cannot take is dropped.
                try { if (binding.DataSourceUpdateMode == DataSourceUpdateMode.OnValidation) binding.WriteValue(); }
                catch (Exception ex) when (IsInputError(ex)) { }
            }
            foreach (Binding binding in DataBindings)
            {
                try { binding.ReadValue(); }
                catch (Exception ex) when (IsInputError(ex)) { }
            }
        }

        /// <summary>Text the bound property cannot take (a number, a date, null in a value type), also when its getter or setter parses it; anything else the property throws goes on.</summary>
        internal static bool IsInputError(Exception ex)
        {
            if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            return ex is FormatException || ex is ArgumentException || ex is InvalidCastException || ex is OverflowException;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (InnerControl != null && !InnerControl.Focused) InnerControl.Focus();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            UpdateDisplay();
        }
    }

    /// <summary>Mono's Binding does not take INotifyPropertyChanged changes of the source to the control and cannot put null into a nullable property; this keeps our controls' bindings in step.</summary>
    internal static class BindingSync
    {
        public static void Attach(Control control)
        {
            var hooked = new HashSet<Binding>();
            control.DataBindings.CollectionChanged += (s, e) =>
            {
                if (e.Action != CollectionChangeAction.Add || !(e.Element is Binding binding) || !hooked.Add(binding)) return;
                binding.DataSourceNullValue = null;
                Hook(control, binding);
            };
        }

        private static void Hook(Control control, Binding binding)
        {
            string field = binding.BindingMemberInfo.BindingField;
            void Changed(string name)
            {
                if (control.IsDisposed || (control is BaseEdit edit && edit.InChange)) return;
                if (!string.IsNullOrEmpty(name) && name != field) return;
                // Before the control is shown the binding has no manager yet; it reads the value when it gets one.
                try { binding.ReadValue(); }
                catch (Exception ex) when (BaseEdit.IsInputError(ex)) { }
            }
            if (binding.DataSource is IBindingList list)
            {
                ListChangedEventHandler handler = (s, e) => { if (e.ListChangedType == ListChangedType.ItemChanged) Changed(e.PropertyDescriptor?.Name); };
                list.ListChanged += handler;
                control.Disposed += (s, e) => list.ListChanged -= handler;
            }
            else if (binding.DataSource is INotifyPropertyChanged source)
            {
                PropertyChangedEventHandler handler = (s, e) => Changed(e.PropertyName);
                source.PropertyChanged += handler;
                control.Disposed += (s, e) => source.PropertyChanged -= handler;
            }
        }
    }

    internal static class DataHelper
    {
        /// <summary>Value of a property path ("A.B") of a row; null when a step is missing.</summary>
        public static object GetValue(object row, string path)
        {
            if (string.IsNullOrEmpty(path)) return row;
            foreach (var name in path.Split('.'))
            {
                if (row == null) return null;
                row = TypeDescriptor.GetProperties(row)[name]?.GetValue(row);
            }
            return row;
        }

        /// <summary>Rows of a data source: a BindingSource, an IListSource, an IList or a collection view.</summary>
        public static IEnumerable<object> Rows(object dataSource)
        {
            if (dataSource is IListSource listSource) dataSource = listSource.GetList();
            return dataSource is IEnumerable rows && !(dataSource is string) ? rows.Cast<object>() : Enumerable.Empty<object>();
        }

        public static decimal? ParseDecimal(string text)
        {
            var separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            text = text.Trim().Replace(" ", "").Replace(",", separator).Replace(".", separator);
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value) ? value : (decimal?)null;
        }
    }

    /// <summary>Text editor: EditValue is the typed text (null when cleared and the value was not text); RegEx masks reject input that cannot match.</summary>
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox { AutoSize = false, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill };
        private string _goodText = "";
        private bool _showing, _nullShown, _typed;

        public TextEdit()
        {
            Controls.Add(Box);
            InnerControl = Box;
            Box.TextChanged += (s, e) => OnBoxTextChanged();
            Box.Enter += (s, e) => { if (_nullShown) ShowText(""); };
            Box.Leave += (s, e) =>
            {
                if (_typed && !ParsesWhileTyping) SetEditValue(ParseText(Box.Text), false);
                _typed = false;
                WriteBindings();
                UpdateDisplay();
            };
            OnPropertiesChanged();
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemTextEdit();
        /// <summary>false: the typed text becomes EditValue when the editor is left (dates, lookups).</summary>
        protected virtual bool ParsesWhileTyping => true;

        protected override object ParseText(string text) => text.Length == 0 && !(EditValue is string) ? null : text;

        protected internal override void OnPropertiesChanged()
        {
            var props = Properties;
            Box.ReadOnly = IsReadOnlyNow || (props is RepositoryItemButtonEdit buttons && buttons.TextEditStyle != TextEditStyles.Standard);
            Box.CharacterCasing = props.CharacterCasing;
            Box.BackColor = props.Appearance.Options.UseBackColor && !props.Appearance.BackColor.IsEmpty ? props.Appearance.BackColor
                : IsReadOnlyNow || !Enabled ? SystemColors.Control : SystemColors.Window;
            base.OnPropertiesChanged();
        }

        protected override void UpdateDisplay()
        {
            if (Box.Focused && _typed) return;
            bool showNull = EditValue == null && !Box.Focused && Properties.NullText.Length > 0;
            ShowText(showNull ? Properties.NullText : FormatText(EditValue));
            _nullShown = showNull;
            var fore = Properties.Appearance.Options.UseForeColor && !Properties.Appearance.ForeColor.IsEmpty ? Properties.Appearance.ForeColor : SystemColors.WindowText;
            Box.ForeColor = showNull ? SystemColors.GrayText : fore;
        }

        private void ShowText(string text)
        {
            _goodText = text;
            _typed = false;
            if (Box.Text == text) return;
            _showing = true;
            try { Box.Text = text; }
            finally { _showing = false; }
        }

        private void OnBoxTextChanged()
        {
            if (_showing) return;
            if (!AcceptsText(Box.Text))
            {
                int caret = Math.Max(0, Box.SelectionStart - (Box.Text.Length - _goodText.Length));
                string good = _goodText;
                ShowText(good);
                _typed = true;
                Box.SelectionStart = Math.Min(caret, good.Length);
                return;
            }
            _goodText = Box.Text;
            _nullShown = false;
            _typed = true;
            if (ParsesWhileTyping) SetEditValue(ParseText(Box.Text), false);
        }

        /// <summary>Input check of Properties.Mask: a RegEx mask must still be completable, a date mask takes digits and separators.</summary>
        protected virtual bool AcceptsText(string text)
        {
            var mask = Properties.Mask;
            if (text.Length == 0) return true;
            switch (mask.MaskType)
            {
                case MaskType.RegEx:
                    return string.IsNullOrEmpty(mask.EditMask) || Regex.IsMatch(text, "^(?:" + PrefixPattern(mask.EditMask) + ")$");
                case MaskType.DateTime:
                case MaskType.DateTimeAdvancingCaret:
                    return text.All(c => char.IsDigit(c) || ".,/-: ".IndexOf(c) >= 0);
                // Numeric, Simple, Regular and any other mask kind let every text through in this
                // stub, whereas DevExpress enforces those masks as the user types.
                default:
                    return true;
            }
        }

        /// <summary>Turns "x{n}", "x{n,m}" and "x+" into "x{0,n}", "x{0,m}" and "x*", so a partly typed value still matches.</summary>
        private static string PrefixPattern(string mask)
        {
            // Only counted and + quantifiers are loosened. For example, "\d{2}-\d{2}" becomes
            // "\d{0,2}-\d{0,2}", so a partial "12" is still rejected for lack of the "-". A
            // DevExpress RegEx mask accepts any text that can still grow into a match.
            mask = Regex.Replace(mask, @"\{(\d+)(?:,(\d*))?\}", m => "{0," + (m.Groups[2].Success ? m.Groups[2].Value : m.Groups[1].Value) + "}");
            return Regex.Replace(mask, @"(?<!\\)\+", "*");
        }
    }

    /// <summary>Text editor with Properties.Buttons at its right; a click raises ButtonClick with the pressed button.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly Panel _buttonPanel = new Panel { Dock = DockStyle.Right, Width = 0 };
        private string _buttonsKey;

        public ButtonEdit()
        {
            Controls.Add(_buttonPanel);
        }

        public event ButtonPressedEventHandler ButtonClick;

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemButtonEdit();

        /// <summary>Combo buttons are shown only by drop-down editors.</summary>
        protected virtual bool ShowsButton(EditorButton button) => button.Visible && button.Kind != ButtonPredefines.Combo;

        public void PerformClick(EditorButton button)
        {
            if (button.Enabled && !IsReadOnlyNow && Enabled) OnClickButton(button);
        }

        protected virtual void OnClickButton(EditorButton button) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));

        protected internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var shown = Properties.Buttons.Where(ShowsButton).ToList();
            string key = IsReadOnlyNow + "|" + string.Join("|", shown.Select(b => b.Kind + b.Caption + b.Enabled + b.Width));
            if (key == _buttonsKey) return;
            _buttonsKey = key;
            foreach (Control old in _buttonPanel.Controls.Cast<Control>().ToList()) old.Dispose();
            int x = 0;
            foreach (var editorButton in shown)
            {
                string text = editorButton.Kind == ButtonPredefines.Combo ? "▼"
                    : !string.IsNullOrEmpty(editorButton.Caption) ? editorButton.Caption
                    : editorButton.Image == null ? "..." : "";
                int width = editorButton.Width > 0 ? editorButton.Width : Math.Max(20, TextRenderer.MeasureText(text, Font).Width + 8);
                var button = new SmallButton
                {
                    Caption = text, Image = editorButton.Image, Enabled = editorButton.Enabled && !IsReadOnlyNow,
                    Bounds = new Rectangle(x, 0, width, Height), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
                };
                button.Click += (s, e) => PerformClick(editorButton);
                _buttonPanel.Controls.Add(button);
                x += width;
            }
            _buttonPanel.Width = x;
        }
    }

    /// <summary>A button that draws its caption itself, so a narrow one still shows it.</summary>
    internal sealed class SmallButton : Button
    {
        public SmallButton()
        {
            TabStop = false;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderColor = SystemColors.ControlDark;
        }

        public string Caption { get; set; } = "";

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Caption, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>Editor with a drop-down opened by its Combo button, F4 or Alt+Down (or a click when text editing is disabled).</summary>
    public abstract class PopupBaseEdit : ButtonEdit
    {
        private Form _popup;

        protected PopupBaseEdit()
        {
            Box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) { ShowPopup(); e.Handled = true; }
            };
            Box.MouseClick += (s, e) => { if (Properties.TextEditStyle != TextEditStyles.Standard) ShowPopup(); };
        }

        protected override bool ShowsButton(EditorButton button) => button.Visible;
        /// <summary>The control shown in the drop-down; it picks a value with ClosePopup(value).</summary>
        protected abstract Control CreatePopupControl();

        protected override void OnClickButton(EditorButton button)
        {
            if (button.Kind == ButtonPredefines.Combo) ShowPopup();
            else base.OnClickButton(button);
        }

        public void ShowPopup()
        {
            if (IsReadOnlyNow || !Enabled) return;
            ClosePopup();
            var content = CreatePopupControl();
            _popup = new Form
            {
                FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual,
                Location = PointToScreen(new Point(0, Height)), ClientSize = content.Size, KeyPreview = true,
            };
            _popup.Controls.Add(content);
            _popup.ClientSize = content.Size;
            _popup.Deactivate += (s, e) => ClosePopup();
            _popup.Show(FindForm());
            content.Focus();
        }

        public void ClosePopup()
        {
            var popup = _popup;
            _popup = null;
            if (popup == null) return;
            popup.Close();
            popup.Dispose();
        }

        protected void ClosePopup(object value)
        {
            ClosePopup();
            SetEditValue(value, true);
            Box.Focus();
        }

        /// <summary>A list of rows for the drop-down; Enter or a click picks valueOf(row).</summary>
        protected ListBox CreateList(IEnumerable<object> rows, Func<object, string> textOf, Func<object, object> valueOf)
        {
            var list = new ListBox { BorderStyle = BorderStyle.FixedSingle, IntegralHeight = false, Font = Font };
            foreach (var row in rows) list.Items.Add(new ListRow(row, textOf(row)));
            foreach (ListRow row in list.Items)
                if (Equals(valueOf(row.Row), EditValue)) list.SelectedItem = row;
            list.Size = new Size(Math.Max(Width, 120), Math.Min(Math.Max(list.Items.Count, 1), 12) * list.ItemHeight + 4);
            void Pick() { if (list.SelectedItem is ListRow row) ClosePopup(valueOf(row.Row)); }
            list.MouseClick += (s, e) => Pick();
            list.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) Pick();
                else if (e.KeyCode == Keys.Escape) ClosePopup();
            };
            return list;
        }

        private sealed class ListRow
        {
            public ListRow(object row, string text) { Row = row; Text = text; }
            public object Row { get; }
            public string Text { get; }
            public override string ToString() => Text;
        }
    }

    /// <summary>EditValue is the chosen item of Properties.Items (or the typed text); SelectedValueChanged follows EditValue.</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemComboBox();

        public int SelectedIndex
        {
            get => EditValue == null ? -1 : Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        public object SelectedItem
        {
            get => SelectedIndex >= 0 ? EditValue : null;
            set => EditValue = value;
        }

        protected override object ParseText(string text) =>
            Properties.Items.FirstOrDefault(item => Convert.ToString(item) == text) ?? (text.Length == 0 ? null : text);

        protected override Control CreatePopupControl() => CreateList(Properties.Items, item => Convert.ToString(item), item => item);

        protected override void OnEditValueChanged(EventArgs e)
        {
            base.OnEditValueChanged(e);
            SelectedIndexChanged?.Invoke(this, e);
            SelectedValueChanged?.Invoke(this, e);
        }
    }

    /// <summary>Lists the rows of Properties.DataSource (showing its Columns) and shows the DisplayMember of the chosen row; with no ValueMember, EditValue is the row object.</summary>
    public class LookUpEdit : PopupBaseEdit
    {
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemLookUpEdit();
        protected override bool ParsesWhileTyping => false;

        private IEnumerable<object> Rows => DataHelper.Rows(Properties.DataSource);
        private object ValueOf(object row) => DataHelper.GetValue(row, Properties.ValueMember);
        private string DisplayOf(object row) => row == null ? "" : Convert.ToString(DataHelper.GetValue(row, Properties.DisplayMember)) ?? "";

        /// <summary>The data source row of EditValue (EditValue itself when there is no ValueMember).</summary>
        public object GetSelectedDataRow() =>
            string.IsNullOrEmpty(Properties.ValueMember) ? EditValue : Rows.FirstOrDefault(row => Equals(ValueOf(row), EditValue));

        protected override string FormatText(object value) =>
            DisplayOf(string.IsNullOrEmpty(Properties.ValueMember) ? value : Rows.FirstOrDefault(row => Equals(ValueOf(row), value)));

        protected override object ParseText(string text)
        {
            if (text.Trim().Length == 0) return Properties.AllowNullInput == DefaultBoolean.False ? EditValue : null;
            var found = Rows.FirstOrDefault(row => string.Equals(DisplayOf(row), text.Trim(), StringComparison.CurrentCultureIgnoreCase));
            return found == null ? EditValue : ValueOf(found);
        }

        /// <summary>
        /// The drop-down is a plain ListBox, at most 12 rows high, whose lines join the visible
        /// columns' formatted values with two spaces and have no header. DevExpress's LookUpEdit
        /// shows a grid popup with column headers.
        /// </summary>
        protected override Control CreatePopupControl()
        {
            var columns = Properties.Columns.Where(c => c.Visible).ToList();
            Func<object, string> textOf = columns.Count == 0 ? (Func<object, string>)DisplayOf
                : row => string.Join("  ", columns.Select(c => string.Format("{0:" + c.FormatString + "}", DataHelper.GetValue(row, c.FieldName))));
            return CreateList(Rows, textOf, ValueOf);
        }
    }

    /// <summary>EditValue is a DateTime or null (cleared text, unless AllowNullInput is False); the drop-down is a calendar.</summary>
    public class DateEdit : PopupBaseEdit
    {
        private static readonly CultureInfo Russian = CultureInfo.GetCultureInfo("ru-RU");

        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemDateEdit();
        protected override bool ParsesWhileTyping => false;

        public DateTime DateTime
        {
            get => EditValue is DateTime date ? date : DateTime.MinValue;
            set => EditValue = value;
        }

        protected override object NormalizeValue(object value) => value is string text ? ParseText(text) : value;
        /// <summary>
        /// Text is always day.month.four-digit-year whatever the culture. DevExpress's DateEdit
        /// formats by its DisplayFormat and EditMask settings, which default to the current
        /// culture's short date.
        /// </summary>
        protected override string FormatText(object value) => value is DateTime date ? date.ToString("dd.MM.yyyy") : "";

        protected override object ParseText(string text)
        {
            if (text.Trim().Length == 0) return Properties.AllowNullInput == DefaultBoolean.False ? EditValue : null;
            if (!DateTime.TryParse(text, Russian, DateTimeStyles.None, out var date) && !DateTime.TryParse(text, out date)) return EditValue;
            return date < Properties.MinValue ? Properties.MinValue : date > Properties.MaxValue ? Properties.MaxValue : date;
        }

        protected override Control CreatePopupControl()
        {
            // Mono's calendar leaves out day numbers that do not fit its cells, so it gets a named font of at most 8 pt.
            var calendar = new MonthCalendar { MaxSelectionCount = 1, Font = new Font(FontFamily.GenericSansSerif, Math.Min(Font.Size, 8f)) };
            if (Properties.MinValue > calendar.MinDate) calendar.MinDate = Properties.MinValue;
            calendar.SetDate(EditValue is DateTime date ? date : DateTime.Today);
            calendar.DateSelected += (s, e) => ClosePopup(e.Start);
            calendar.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) ClosePopup(calendar.SelectionStart);
                else if (e.KeyCode == Keys.Escape) ClosePopup();
            };
            return calendar;
        }
    }

    /// <summary>Number editor: EditValue is a decimal or null.</summary>
    public class CalcEdit : ButtonEdit
    {
        /// <summary>
        /// There is no drop-down calculator here, only a text box that parses decimals, unlike
        /// DevExpress's CalcEdit, which opens a calculator popup. A Combo button in
        /// Properties.Buttons is hidden by ButtonEdit.ShowsButton.
        /// </summary>
        public new RepositoryItemCalcEdit Properties => (RepositoryItemCalcEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemCalcEdit();

        public decimal Value
        {
            get => EditValue == null ? 0m : (decimal)EditValue;
            set => EditValue = value;
        }

        protected override object NormalizeValue(object value) => value is string text ? ParseText(text) : value == null ? null : (object)Convert.ToDecimal(value);
        protected override object ParseText(string text) => text.Trim().Length == 0 ? null : DataHelper.ParseDecimal(text) ?? EditValue;
        protected override bool AcceptsText(string text) => text.All(c => char.IsDigit(c) || ",.- ".IndexOf(c) >= 0);
    }

    /// <summary>Number editor with up/down buttons, arrow keys and wheel; EditValue is a decimal kept within MinValue..MaxValue.</summary>
    public class SpinEdit : ButtonEdit
    {
        public SpinEdit()
        {
            var spin = new Panel { Dock = DockStyle.Right, Width = 16 };
            var up = new SmallButton { Caption = "▲", Dock = DockStyle.Top, Font = new Font(Font.FontFamily, 5f) };
            var down = new SmallButton { Caption = "▼", Dock = DockStyle.Fill, Font = up.Font };
            spin.Controls.Add(down);
            spin.Controls.Add(up);
            spin.Resize += (s, e) => up.Height = spin.Height / 2;
            up.Click += (s, e) => Spin(1);
            down.Click += (s, e) => Spin(-1);
            Controls.Add(spin);
            Box.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Up) { Spin(1); e.Handled = true; }
                else if (e.KeyCode == Keys.Down) { Spin(-1); e.Handled = true; }
            };
            Box.MouseWheel += (s, e) => Spin(Math.Sign(e.Delta));
        }

        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemSpinEdit();
        protected override bool ShowsButton(EditorButton button) => false;

        public decimal Value
        {
            get => EditValue == null ? 0m : (decimal)EditValue;
            set => EditValue = value;
        }

        /// <summary>
        /// Steps by exactly the given step (1 from the buttons, keys and wheel). DevExpress's
        /// SpinEdit steps by Properties.Increment.
        /// </summary>
        public void Spin(int step)
        {
            if (!IsReadOnlyNow && Enabled) SetEditValue(Value + step, true);
        }

        protected override object NormalizeValue(object value)
        {
            if (value is string text) return ParseText(text);
            if (value == null) return null;
            decimal number = Convert.ToDecimal(value);
            var props = Properties;
            if (props.MinValue != props.MaxValue) number = Math.Min(Math.Max(number, props.MinValue), props.MaxValue);
            return number;
        }

        protected override object ParseText(string text) => text.Trim().Length == 0 ? null : DataHelper.ParseDecimal(text) ?? EditValue;
        protected override bool AcceptsText(string text) => text.All(c => char.IsDigit(c) || ",.- ".IndexOf(c) >= 0);
    }

    /// <summary>Check box: EditValue is a bool, Checked mirrors it.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _check = new CheckBox { Dock = DockStyle.Fill };
        private bool _showing;

        public CheckEdit()
        {
            Controls.Add(_check);
            InnerControl = _check;
            _check.CheckedChanged += (s, e) => { if (!_showing) SetEditValue(_check.Checked, false); };
            _check.Leave += (s, e) => WriteBindings();
            SetEditValue(false, true);
        }

        public event EventHandler CheckedChanged;

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;
        protected override RepositoryItem CreateProperties() => new RepositoryItemCheckEdit();

        public bool Checked
        {
            get => EditValue is bool value && value;
            set => EditValue = value;
        }

        /// <summary>
        /// Every EditValue becomes a bool here: null gives false and other values go through
        /// Convert.ToBoolean. DevExpress's CheckEdit keeps EditValue as set and compares it with
        /// Properties.ValueChecked, ValueUnchecked and ValueGrayed, so there null can stand for the
        /// grayed state.
        /// </summary>
        protected override object NormalizeValue(object value) => value != null && Convert.ToBoolean(value);

        protected override void UpdateDisplay()
        {
            _showing = true;
            _check.Checked = Checked;
            _check.Text = Properties.Caption;
            _check.AutoCheck = !IsReadOnlyNow;
            _showing = false;
        }

        protected override void OnEditValueChanged(EventArgs e)
        {
            base.OnEditValueChanged(e);
            CheckedChanged?.Invoke(this, e);
        }
    }
}

/*
 * Edits one payment document, known or unknown, through a PaymentDocumentEditViewModel that calls
 * back into the form through IPaymentEdit. The constructor only stacks empty panels.
 * CreateEditViewModel fills the common table, then only the known or the unknown group depending
 * on the document's type, and binds the paid-action grid, its toolbar and the buttons. Document
 * fields are bound straight to the document with Bind, and model fields through Link. UpdateState
 * copies visibility, enabled and read-only flags from the model; it runs once at the end of setup
 * and again on each PropertyChanged of the model.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Payment.ViewModels;
using IS.DaldeNia.UI.Payment.Views;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>
    /// Платежный документ: общие поля, поля известного или невыясненного платежа, расшифровки (платные действия,
    /// оплаченные документом) с кнопками «Добавить операцию» и «Удалить операцию».
    /// </summary>
    public class PaymentDocumentEditWinForm : AbstractEditWinForm<PersonPaymentView>, IPaymentEdit
    {
        private readonly TableLayoutPanel _common = Table();
        private readonly TableLayoutPanel _known = Table();
        private readonly TableLayoutPanel _unknown = Table();
        private readonly GroupBox _knownBox = new GroupBox { Text = "Известный платеж", Dock = DockStyle.Top, AutoSize = true };
        private readonly GroupBox _unknownBox = new GroupBox { Text = "Невыясненный платеж", Dock = DockStyle.Top, AutoSize = true };
        /// <summary>
        /// Hidden until UpdateState finds the model's PaymentVisible set.
        /// </summary>
        private readonly Panel _paymentsPanel = new Panel { Dock = DockStyle.Fill, Visible = false };
        private readonly DataGridControl _payments = Grid("Code|Код|50", "Name|Платное действие|180", "Action|Действие|200", "Price|Сумма",
            "GrzCar|ГРЗ", "MarkName|Марка", "CarName|Машина|120", "InspectorName|Инспектор|120", "InspectorateCode|Инспекция|60");
        private readonly EditFormButtonsControl _buttons = new EditFormButtonsControl { Dock = DockStyle.Bottom };
        private readonly TextEdit _number = new TextEdit();
        private readonly Label _numberHint = new Label { AutoSize = true, ForeColor = Color.DarkRed };
        private readonly ToolTip _toolTip = new ToolTip();
        private readonly TextEdit _residue = new TextEdit();
        private readonly DataLookUpEdit _knownGroup = Lookup("Name"), _knownKbk = Lookup("CodeNote"), _unknownGroup = Lookup("Name"),
            _unknownKbk = Lookup("CodeNote"), _adjustmentOkato = Lookup("CodeNote");
        private readonly DateEdit _knownDate = new DateEdit();
        private PaymentDocumentEditViewModel _vm;

        public PaymentDocumentEditWinForm()
        {
            Text = "Платежный документ";
            Size = new Size(900, 470);
            _paymentsPanel.Controls.Add(_payments);
            _knownBox.Controls.Add(_known);
            _unknownBox.Controls.Add(_unknown);
            // Docking goes from the last added control to the first: the buttons take the bottom
            // edge, then the common table, the known box and the unknown box stack from the top,
            // and the payments panel fills what is left.
            Controls.Add(_paymentsPanel);
            Controls.Add(_unknownBox);
            Controls.Add(_knownBox);
            Controls.Add(_common);
            Controls.Add(_buttons);
        }

        /// <summary>
        /// Both IDataView interfaces declare EditForm with different types, so each needs its own
        /// explicit implementation; neither returns a form.
        /// </summary>
        IExecutableForm<IS.DaldeNia.Platform.Core.Data.Payment> IDataView<IS.DaldeNia.Platform.Core.Data.Payment>.EditForm
        {
            get { return null; }
        }

        IExecutableForm<PaidActionView> IDataView<PaidActionView>.EditForm
        {
            get { return null; }
        }

        public IExecutableDataForm<PaidActionView> BindingPaidAction
        {
            get { return new BindingPaidActionDataWinForm(); }
        }

        /// <summary>Сведения о других документах с тем же номером (пустая строка — таких нет).</summary>
        public void ShowNumberTooltip(string text)
        {
            // An empty text clears both the label and the tooltip.
            _numberHint.Text = text;
            _toolTip.SetToolTip(_number, text);
        }

        protected override IAbstractEditViewModel<PersonPaymentView> CreateEditViewModel(ExecuteType executeType, PersonPaymentView item, params object[] properties)
        {
            _vm = new PaymentDocumentEditViewModel(executeType, item, this, this, properties);
            var doc = _vm.PaymentDoc;
            // Any document that is not a KnownPayment gets the unknown title; a KnownPayment gives
            // «Известный платежный документ».
            Text = (doc is KnownPayment ? "Известный" : "Невыясненный") + " платежный документ";
            // Видна только вкладка своего вида документа; ее номер модель берет для выбора списка КБК по группе.
            _vm.SelectedTab = doc is KnownPayment ? 0 : 1;
            var documentType = Lookup("Name");
            documentType.Properties.DataSource = _vm.ListDocumentType;
            var okato = _vm.ListOkato;
            var sum = new CalcEdit();
            Link(sum, _vm, "MoneySum", onLeave: true);
            // Residue is display-only; UpdateState sets its background from the model's
            // BackgroundColor.
            Link(_residue, _vm, "Residue").Properties.ReadOnly = true;
            // Bind writes Number into the document on every change, not only when the editor loses
            // focus.
            _number.Bind(doc, "Number");
            // Each Row call appends four cells to the four-column table, so the call order is the
            // row order. The person and inspector fields are linked read-only.
            Row(_common, "Плательщик", ReadOnly(Link(new TextEdit(), _vm, "PersonName")), "Адрес", ReadOnly(Link(new TextEdit(), _vm, "PersonAddress")));
            Row(_common, "Инспектор", ReadOnly(Link(new TextEdit(), _vm, "InspectorName")), "Вид документа", documentType.Bind(doc, "PaymentDocumentType"));
            Row(_common, "Номер", _number, "Дата оплаты", new DateEdit().Bind(doc, "PaymentDate"));
            Row(_common, "Сумма", sum, "Дата предъявления", new DateEdit().Bind(doc, "PresentationDate"));
            Row(_common, "Остаток", _residue, "Закрыт", Link(new CheckEdit(), _vm, "IsClosed"));
            Row(_common, "Назначение", new TextEdit().Bind(doc, "Purpose"), "Примечание", new TextEdit().Bind(doc, "Note"));
            // Added after the last row and spread over all four columns, so the hint gets a line
            // of its own below the fields.
            _common.Controls.Add(_numberHint);
            _common.SetColumnSpan(_numberHint, 4);

            if (doc is KnownPayment)
            {
                // The group editor starts on the document's group before its handler is attached.
                // Later picks move the model's current group, and the model refills the KBK list
                // from it.
                _knownGroup.Properties.DataSource = _vm.KbkGroupCollection;
                _knownGroup.EditValue = _vm.KnownKBKGroup;
                _knownGroup.EditValueChanged += (s, e) => _vm.KbkGroupCollection.MoveCurrentTo(_knownGroup.EditValue);
                _knownKbk.Properties.DataSource = _vm.KbkCollection;
                var knownOkato = Lookup("CodeNote");
                knownOkato.Properties.DataSource = okato;
                Row(_known, "Группа платежа", _knownGroup, "КБК", Link(_knownKbk, _vm, "KnownKBK"));
                // A null second editor makes the OKTMO field span the remaining three columns.
                Row(_known, "ОКТМО", knownOkato.Bind(doc, "OKATO"), null, null);
                FillKbkList(_vm.KnownKBKGroup);
            }
            else
            {
                var kind = new ComboBoxEdit();
                kind.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
                kind.Properties.Items.AddRange(_vm.ListUnknownPaymentType.ToList());
                _unknownGroup.Properties.DataSource = _vm.KbkGroupCollection;
                _unknownGroup.EditValue = _vm.UnknownKBKGroup;
                _unknownGroup.EditValueChanged += (s, e) => _vm.KbkGroupCollection.MoveCurrentTo(_unknownGroup.EditValue);
                _unknownKbk.Properties.DataSource = _vm.UnknownKbkCollection;
                _unknownKbk.EditValue = _vm.UnknownKBK;
                // KBK changes go through ChooseAdjustmentKbk so the adjustment payment's group
                // follows the chosen KBK.
                _unknownKbk.EditValueChanged += (s, e) => ChooseAdjustmentKbk(_unknownKbk.EditValue as KBK);
                _adjustmentOkato.Properties.DataSource = okato;
                _adjustmentOkato.EditValue = _vm.OKATOAdjustmentPayment;
                _adjustmentOkato.EditValueChanged += (s, e) => _vm.OKATOAdjustmentPayment = _adjustmentOkato.EditValue as OKATO;
                // The KBK text is bound to the document itself, while the OKTMO text goes through
                // the model.
                Row(_unknown, "КБК в документе", new TextEdit().Bind(doc, "KBK"), "ОКТМО в документе", Link(new TextEdit(), _vm, "UnknownOKATOText"));
                Row(_unknown, "Выяснение", Link(kind, _vm, "UnknownPaymentTypeSelected"), "Дата выяснения", _knownDate.Bind(doc, "KnownDate"));
                Row(_unknown, "Группа регулировки", _unknownGroup, "КБК регулировки", _unknownKbk);
                Row(_unknown, "ОКТМО регулировки", _adjustmentOkato, null, null);
                FillKbkList(_vm.UnknownKBKGroup);
            }

            _payments.DataCollection = _vm.PaymentCollection;
            var paymentsView = (GridView)_payments.MainView;
            // In read-only mode no grid cell is editable; otherwise only the Price column accepts
            // input.
            paymentsView.OptionsBehavior.Editable = !_vm.IsReadOnly;
            foreach (var column in paymentsView.Columns) column.OptionsColumn.AllowEdit = column.FieldName == "Price";
            Toolbar(_paymentsPanel).BarsCollection = _vm.PaymentBar;
            _buttons.ViewModel = _vm;
            // Walks every nested container, so editors inside the tables and group boxes also
            // become read-only. It runs after all editors have been created.
            if (_vm.IsReadOnly)
                foreach (var edit in Controls.OfType<Control>().SelectMany(Editors)) edit.Properties.ReadOnly = true;
            // Subscribes first, then sets the initial state, so the form starts in the model's
            // current state and follows each later change.
            _vm.PropertyChanged += (s, e) => UpdateState();
            UpdateState();
            return _vm;
        }

        // Заполняет список КБК группы документа (при смене группы его заполняет модель).
        private void FillKbkList(PaymentGroup group)
        {
            // No group means there is no list to load.
            if (group == null) return;
            // Moving to a new group lets the model fill the list. When the group is already
            // current, a move would change nothing, so SelectGroup is called directly.
            if (!ReferenceEquals(_vm.KbkGroupCollection.CurrentItem, group)) _vm.KbkGroupCollection.MoveCurrentTo(group);
            else _vm.SelectGroup(this, EventArgs.Empty);
        }

        // Группа регулировки берется из выбранного КБК: модель читает ее из регулировки при смене КБК.
        private void ChooseAdjustmentKbk(KBK kbk)
        {
            // Wired only in the unknown branch, where the document is treated as an
            // UnknownPayment.
            var adjustment = ((UnknownPayment)_vm.PaymentDoc).AdjustmentPayment;
            // With no KBK or no adjustment payment, the group stays as it was and only UnknownKBK
            // changes.
            if (kbk != null && adjustment != null)
            {
                // The group is written before UnknownKBK because the model reads it from the
                // adjustment when the KBK changes.
                adjustment.PaymentGroup = kbk.PaymentGroup;
                _vm.UnknownKBKGroup = kbk.PaymentGroup;
            }
            _vm.UnknownKBK = kbk;
        }

        private void UpdateState()
        {
            _knownBox.Visible = _vm.VisibilityKnown;
            _unknownBox.Visible = _vm.VisibilityUnknown;
            _paymentsPanel.Visible = _vm.PaymentVisible;
            // The OK button shows only when the form is editable and the model allows saving.
            _buttons.btnOk.Visible = !_vm.IsReadOnly && _vm.IsVisibleSaveButton;
            // The height only grows: showing the payments raises 470 to 730, and hiding them later
            // leaves 730.
            Height = Math.Max(Height, _vm.PaymentVisible ? 730 : 470);
            _knownGroup.Properties.ReadOnly = _vm.IsReadOnly || _vm.IsReadOnlyForPaymentGroup;
            _knownDate.Enabled = _vm.UnknownDateEnabled;
            // The adjustment fields are usable only while the model enables them and the payment
            // group is not locked.
            _unknownGroup.Enabled = _unknownKbk.Enabled = _adjustmentOkato.Enabled = _vm.KnownnPaymentEnabled && !_vm.IsReadOnlyForPaymentGroup;
            // Writing only on a difference keeps the editor's change handler, which sets
            // UnknownKBK, from firing for a value the editor already shows.
            if (!Equals(_unknownKbk.EditValue, _vm.UnknownKBK)) _unknownKbk.EditValue = _vm.UnknownKBK;
            // A null colour name falls back to the system colour Window.
            _residue.Properties.Appearance.BackColor = Color.FromName(_vm.BackgroundColor ?? "Window");
            _residue.Properties.Appearance.Options.UseBackColor = true;
        }

        /// <summary>
        /// Yields BaseEdit controls depth-first; an editor's own child controls are not searched.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<BaseEdit> Editors(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is BaseEdit edit) yield return edit;
                else foreach (var inner in Editors(child)) yield return inner;
            }
        }

        /// <summary>
        /// Four columns: a 130-pixel caption, an editor, a 140-pixel caption and an editor, with
        /// the two editors sharing the rest half and half.
        /// </summary>
        private static TableLayoutPanel Table()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            return table;
        }

        private static void Row(TableLayoutPanel table, string caption1, Control edit1, string caption2, Control edit2)
        {
            table.Controls.Add(Caption(caption1));
            edit1.Dock = DockStyle.Fill;
            table.Controls.Add(edit1);
            // With no second editor, the first one spans the three remaining columns and the
            // second caption is ignored.
            if (edit2 == null)
            {
                table.SetColumnSpan(edit1, 3);
                return;
            }
            table.Controls.Add(Caption(caption2));
            edit2.Dock = DockStyle.Fill;
            table.Controls.Add(edit2);
        }

        private static DataLookUpEdit Lookup(string displayMember)
        {
            var lookup = new DataLookUpEdit();
            lookup.Properties.DisplayMember = displayMember;
            lookup.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            return lookup;
        }

        /// <summary>
        /// Returns the same editor, so it can be made read-only inline inside a Row call.
        /// </summary>
        private static T ReadOnly<T>(T edit) where T : BaseEdit
        {
            edit.Properties.ReadOnly = true;
            return edit;
        }
    }
}

/*
 * Builds a two-tab payment-documents window whose state lives in a PaymentDocumentDataViewModel.
 * The constructor only lays out controls. CreateDataViewModel creates the model with the documents
 * control as its view, then binds to it the payer and payment grids, the second tab's toolbar, the
 * inspectorate lookup, the checkbox and the four date editors. Button, tab and editor handlers
 * forward to that model, so they assume CreateDataViewModel has already run. PickDocument chains
 * two selection forms, first a person and then one of that person's documents, and then refreshes
 * the model.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.NSI.WinForms;
using IS.DaldeNia.UI.Payment.WinControls;
using IS.DaldeNia.ViewModel.Payment;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>
    /// «Платежные документы»: вкладка плательщиков (фильтр по инспекции, «Все», «Только с платежами»; документы
    /// текущего плательщика — в PaymentDocumentDataWinControl) и вкладка всех платежей с фильтром по датам.
    /// </summary>
    public class PaymentDocumentDataWinForm : AbstractDataWinForm<PersonPaymentView>
    {
        private readonly PaymentDocumentDataWinControl _documents = new PaymentDocumentDataWinControl { Dock = DockStyle.Fill };
        private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };
        private readonly DataGridControl _payers = Grid("Number|Номер|70", "FullName|Плательщик|220", "Address|Адрес|260");
        private readonly DataGridControl _payments = Grid("CodeInspectorate|Код инспекции|60", "PersonFullName|Плательщик|180", "Type|Вид|40",
            "Number|Номер", "Kbk|КБК|150", "Okato|ОКТМО", "MoneySum|Сумма", "Residue|Остаток", "DatePay|Дата оплаты",
            "DatePresentation|Дата предъявления", "Explanation|НВ|40", "KnownDate|Дата выяснения", "Note|Примечание|150");
        private readonly DataLookUpEdit _inspectorate = new DataLookUpEdit { Width = 260 };
        private readonly CheckEdit _onlyWithPayment = new CheckEdit { Width = 150 };
        /// <summary>
        /// Payment date from and to, then presentation date from and to. CreateDataViewModel links
        /// them by index to model properties listed in the same order.
        /// </summary>
        private readonly DateEdit[] _dates = { new DateEdit(), new DateEdit(), new DateEdit(), new DateEdit() };
        private PaymentDocumentDataViewModel _vm;

        public PaymentDocumentDataWinForm()
        {
            Text = "Платежные документы";
            Size = new System.Drawing.Size(1200, 700);
            _inspectorate.Properties.DisplayMember = "Name";
            _inspectorate.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Combo));
            _onlyWithPayment.Properties.Caption = "Только с платежами";

            var all = new SimpleButton { Text = "Все", AutoSize = true };
            all.Click += (s, e) => ShowAllInspectorates();
            var pick = new SimpleButton { Text = "Подбор документа плательщика…", AutoSize = true };
            pick.Click += (s, e) => PickDocument();
            var payersFilter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            payersFilter.Controls.AddRange(new Control[] { Caption("Инспекция"), _inspectorate, all, _onlyWithPayment, pick });
            var split = new SplitContainer { Dock = DockStyle.Fill };
            // The split's width is only final once the form is shown, so the splitter is set then:
            // a 1000-pixel split gives the payer list 400 pixels.
            Shown += (s, e) => split.SplitterDistance = split.Width * 2 / 5;
            split.Panel1.Controls.Add(_payers);
            split.Panel2.Controls.Add(_documents);
            var payersTab = new TabPage("Плательщики");
            // The filling split is added before the top-docked filter because WinForms docks the
            // last added control first, so the filter takes its strip and the split fills the
            // rest.
            payersTab.Controls.Add(split);
            payersTab.Controls.Add(payersFilter);

            var show = new SimpleButton { Text = "Показать", AutoSize = true };
            // Reloads the all-payments list; its date filters reach the model through the editors
            // linked in CreateDataViewModel.
            show.Click += (s, e) => _vm.RefreshPaymentCollection(null);
            var datesFilter = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            datesFilter.Controls.AddRange(new Control[] { Caption("Дата оплаты с"), _dates[0], Caption("по"), _dates[1],
                Caption("Дата предъявления с"), _dates[2], Caption("по"), _dates[3], show });
            var paymentsTab = new TabPage("Все платежи");
            paymentsTab.Controls.Add(_payments);
            paymentsTab.Controls.Add(datesFilter);

            _tabs.TabPages.Add(payersTab);
            _tabs.TabPages.Add(paymentsTab);
            // Index 0 is the payers tab and 1 the all-payments tab, in the order they were added
            // above.
            _tabs.SelectedIndexChanged += (s, e) => _vm.SelectedTab = _tabs.SelectedIndex;
            Controls.Add(_tabs);
        }

        protected override IAbstractDataViewModel<PersonPaymentView> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // The documents control is both the view the model is created with and a consumer of
            // it, getting the same model back on the next line.
            _vm = new PaymentDocumentDataViewModel(_documents);
            _documents.ViewModel = _vm;
            _payers.DataCollection = _vm.PayerCollection;
            _payments.DataCollection = _vm.DataCollectionOnPayment;
            // Only the all-payments tab gets a toolbar, driven by the model's PaymentBars.
            Toolbar(_tabs.TabPages[1]).BarsCollection = _vm.PaymentBars;
            _inspectorate.Properties.DataSource = _vm.InspectorateList;
            // The initial value is set before the change handler is attached, so loading the form
            // writes nothing back into the model.
            _inspectorate.EditValue = _vm.SelectedInspectorate;
            _inspectorate.EditValueChanged += (s, e) =>
            {
                // Skips the write when the editor already shows the model's inspectorate. A value
                // that is not an Inspectorate reaches the model as null.
                if (Equals(_inspectorate.EditValue, _vm.SelectedInspectorate)) return;
                _vm.SelectedInspectorate = _inspectorate.EditValue as Inspectorate;
            };
            _onlyWithPayment.EditValueChanged += (s, e) => _vm.OnlyWithPayment = _onlyWithPayment.Checked;
            string[] dates = { "DatePaymentFrom", "DatePaymentTo", "DatePresentationFrom", "DatePresentationTo" };
            for (int i = 0; i < dates.Length; i++) Link(_dates[i], _vm, dates[i]);
            return _vm;
        }

        private void ShowAllInspectorates()
        {
            _vm.AllInspectorateCommand.Execute(null);
            // Clearing the editor fires its change handler, which writes null into
            // SelectedInspectorate unless the command already left it null.
            _inspectorate.EditValue = null;
        }

        /// <summary>Плательщик из списка лиц, затем его документ с остатком денег; выбранный документ показывается.</summary>
        private void PickDocument()
        {
            new SelectedPersonDataWinForm().Execute(DataFormExecuteType.ModalSelect, person =>
            {
                // A missing person, or one without a number, ends here, since the document
                // selection form needs the number as a long.
                if (person == null || !person.Number.HasValue) return;
                // The unit of work exists only for this selection and is disposed once the
                // selection form's Execute call returns.
                using (var unit = new UnitOfWork())
                    new PaymentDocumentDataSelectWinForm().Execute(DataFormExecuteType.Select, document =>
                        ShowMessage(string.Format("Выбран платежный документ {0} № {1} от {2:dd.MM.yyyy} плательщика {3}: сумма {4:0.00} р., остаток {5:0.00} р.",
                            document.Type, document.Number, document.DatePay, person.Name, document.MoneySum, document.Residue),
                            MessageBoxButton.OK, MessageBoxImage.Information),
                        person.Number.Value, unit);
                // Refreshes after any numbered person was picked, once the document selection has
                // returned.
                _vm.RefreshCommand.Execute(null);
            });
        }
    }
}

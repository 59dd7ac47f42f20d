/*
 * Edit form for one paid action type: two codes, name, payment group, KBK, price and price type,
 * bound by property name to a BindingSource typed as PaidActionType. Payment groups, KBKs and
 * price types are loaded from the PaidActionTypeEditViewModel, which also receives the caller's
 * extra properties. Attach then connects the view model, its Model, the layout and the buttons to
 * the binding source.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Вид платного действия: коды, наименование, группа, КБК группы, цена и тип цены.</summary>
    public class PaidActionTypeEditWinForm : FakePaidActionTypeEditWinForm
    {
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(PaidActionType) };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl();
        private readonly DataLookUpEdit lePaymentGroup = RefBookLayout.LookUp(null, "Name");
        private readonly DataLookUpEdit leKbk = RefBookLayout.LookUp(null, "CodeNote", "Code");
        /// <summary>
        /// The price-type combo starts empty; its items are added from the view model's TypePrice.
        /// </summary>
        private readonly ComboBoxEdit cbTypePrice = RefBookLayout.Combo(new string[0]);
        private readonly LayoutControl layoutControl1;

        public PaidActionTypeEditWinForm()
        {
            layoutControl1 = RefBookLayout.BuildEdit(this, "Вид платного действия", editFormButtonsControl1,
                ("Код", new DataTextEdit().Bind(modelBindingSource, "Code")),
                ("Альтернативный код", new DataTextEdit().Bind(modelBindingSource, "AlternativeCode")),
                ("Наименование", new DataTextEdit().Bind(modelBindingSource, "Name")),
                ("Группа платежей", lePaymentGroup.Bind(modelBindingSource, "PaymentGroup")),
                ("КБК", leKbk.Bind(modelBindingSource, "KBK")),
                ("Цена", new CalcEdit().Bind(modelBindingSource, "Price")),
                ("Тип цены", cbTypePrice.Bind(modelBindingSource, "TypePrice")));
        }

        protected override IAbstractEditViewModel<PaidActionType> CreateEditViewModel(ExecuteType executeType, PaidActionType item, params object[] properties)
        {
            // The caller's properties reach the view model unchanged, in the order Execute
            // received them.
            var vm = new PaidActionTypeEditViewModel(executeType, item, properties, this);
            lePaymentGroup.Properties.DataSource = vm.PaymentGroupList;
            leKbk.Properties.DataSource = vm.KBKList;
            cbTypePrice.Properties.Items.AddRange(vm.TypePrice);
            // All three lists are filled before Attach, ahead of the model being connected to the
            // editors.
            RefBookLayout.Attach(vm, vm.Model, layoutControl1, editFormButtonsControl1, modelBindingSource);
            return vm;
        }
    }
}

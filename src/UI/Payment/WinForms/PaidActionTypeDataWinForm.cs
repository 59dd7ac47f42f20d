/*
 * List window for paid action types with a payment-group lookup above the grid, bound to the view
 * model's SelectedPaymentGroup. The binding is declared in the constructor against a BindingSource
 * with no data yet; CreateDataViewModel then gives the lookup its group list and makes the view
 * model that source. Until then the lookup has no entries and no target.
 */
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Виды платных действий выбранной группы платежей; пока группа не выбрана, список пуст.</summary>
    public class PaidActionTypeDataWinForm : FakePaidActionTypeDataWinForm
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();
        private readonly BindingSource viewModelBindingSource = new BindingSource();
        private readonly DataLookUpEdit cbPaymentGroup = RefBookLayout.LookUp(null, "Name");

        public PaidActionTypeDataWinForm()
        {
            // The binding becomes live only when viewModelBindingSource.DataSource is set in
            // CreateDataViewModel.
            cbPaymentGroup.Bind(viewModelBindingSource, "SelectedPaymentGroup");
            RefBookLayout.BuildList<PaidActionType>(this, "Виды платных действий", gcData, bmData,
                RefBookLayout.Filter("Группа платежей", cbPaymentGroup, 250),
                "Code|Код", "AlternativeCode|Альтернативный код", "Name|Наименование", "KBK|КБК",
                "Price|Цена", "TypePrice|Тип цены", "PaymentGroup|Группа платежей");
        }

        protected override IAbstractDataViewModel<PaidActionType> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new PaidActionTypeDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            // The group list gives the filter lookup its entries; without it nothing could be
            // picked and the list would stay empty.
            cbPaymentGroup.Properties.DataSource = vm.PaymentGroupList;
            viewModelBindingSource.DataSource = vm;
            return vm;
        }
    }
}

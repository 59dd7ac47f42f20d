/*
 * List window for OKTMO codes with a "Только действующие" check box above the grid, bound to the
 * view model's OnlyActive property. The binding is declared in the constructor against a
 * BindingSource with no data yet, and CreateDataViewModel later sets the view model as that
 * source, which links the check box to the list.
 */
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Справочник ОКТМО: по умолчанию только действующие коды; удаление — деактивация кода.</summary>
    public class OkatoDataWinForm : FakeOKATODataWinForm
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();
        private readonly BindingSource viewModelBindingSource = new BindingSource();

        public OkatoDataWinForm()
        {
            // This binding takes effect only when viewModelBindingSource.DataSource is assigned in
            // CreateDataViewModel.
            var ceOnlyActive = RefBookLayout.Check("Только действующие").Bind(viewModelBindingSource, "OnlyActive");
            RefBookLayout.BuildList<OKATO>(this, "Справочник ОКТМО", gcData, bmData, RefBookLayout.Filter(null, ceOnlyActive, 200),
                "Code|Код ОКТМО", "Note|Примечание", "Inspectorate|Инспекция", "IsDefault|По умолчанию", "IsActive|Действующий");
        }

        protected override IAbstractDataViewModel<OKATO> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new OkatoDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            // Until this assignment the filter check box is not connected to any view model.
            viewModelBindingSource.DataSource = vm;
            return vm;
        }
    }
}

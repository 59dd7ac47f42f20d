/*
 * List window for QR-code categories showing name, KBK, operation type and amount; RefBookLayout
 * builds the grid and toolbar without a filter, and a CategoryOperationDataViewModel is attached
 * to both when the base form asks for it.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Payment.ViewModels;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Категории QR-кодов: добавление, изменение, просмотр и удаление.</summary>
    public class CategoryOperationDataWinForm : FakeCategoryOperationDataWinForm
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();

        public CategoryOperationDataWinForm()
        {
            RefBookLayout.BuildList<QRCodeCategory>(this, "Категории QR-кодов", gcData, bmData, null,
                "Name|Наименование", "KBK|КБК", "OperationTypeName|Вид операции", "Price|Сумма");
        }

        /// <summary>
        /// The execute mode and properties are not passed on; the view model takes only the form.
        /// </summary>
        protected override IAbstractDataViewModel<QRCodeCategory> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new CategoryOperationDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            return vm;
        }
    }
}

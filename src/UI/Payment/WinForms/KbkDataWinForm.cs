/*
 * List window for budget classification codes showing code, note, payment group and the default
 * flag; a KbkDataViewModel created on request drives both the grid and the toolbar.
 */
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Справочник КБК: добавление, изменение, просмотр и удаление.</summary>
    public class KbkDataWinForm : FakeKBKDataWinForm
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();

        public KbkDataWinForm()
        {
            RefBookLayout.BuildList<KBK>(this, "Справочник КБК", gcData, bmData, null,
                "Code|КБК", "Note|Примечание", "PaymentGroup|Группа платежей", "IsDefault|По умолчанию");
        }

        /// <summary>
        /// The execute mode and properties are not used; the view model gets only the form.
        /// </summary>
        protected override IAbstractDataViewModel<KBK> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new KbkDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            return vm;
        }
    }
}

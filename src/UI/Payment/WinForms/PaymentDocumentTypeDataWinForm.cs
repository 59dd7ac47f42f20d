/*
 * Read-only list of payment document types. The constructor lays out the grid and toolbar through
 * RefBookLayout.BuildList with three columns, and CreateDataViewModel gives both the same
 * PaymentDocumentTypeDataViewModel.
 */
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Типы платежных документов (только просмотр).</summary>
    public class PaymentDocumentTypeDataWinForm : FakePaymentDocumentTypeDataWinForm
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();

        public PaymentDocumentTypeDataWinForm()
        {
            // The null filter leaves out the filter panel; BuildList also sets the window title
            // and size.
            RefBookLayout.BuildList<PaymentDocumentType>(this, "Типы платежных документов", gcData, bmData, null,
                "Name|Наименование", "ShortName|Краткое наименование", "IsDefault|По умолчанию");
        }

        protected override IAbstractDataViewModel<PaymentDocumentType> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new PaymentDocumentTypeDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            return vm;
        }
    }
}

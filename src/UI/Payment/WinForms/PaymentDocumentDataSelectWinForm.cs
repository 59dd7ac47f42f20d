/*
 * Selection list of one payer's payment documents. The constructor builds the grid and toolbar
 * once. CreateDataViewModel then creates a PaymentDocumentDataSelectViewModel from the two execute
 * properties and gives the same instance to both, so toolbar commands and the grid share one
 * model.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Выбор известного платежного документа плательщика с остатком денег (свойства: номер плательщика, UnitOfWork).</summary>
    public class PaymentDocumentDataSelectWinForm : FakePaymentDocumentDataSelectWinForm
    {
        private readonly DataGridControl _grid = Grid("Type|Вид|40", "Number|Номер", "DatePay|Дата оплаты", "TypePayment|Вид платежа|110",
            "Kbk|КБК|150", "MoneySum|Сумма", "Residue|Остаток", "Purpose|Назначение|200");
        private readonly DataBarManager _bars;

        public PaymentDocumentDataSelectWinForm()
        {
            Text = "Выбор платежного документа";
            Size = new System.Drawing.Size(950, 450);
            Controls.Add(_grid);
            _bars = Toolbar(this);
        }

        protected override IAbstractDataViewModel<PersonPaymentView> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // The first property must be a boxed long payer number, as PickDocument in the
            // documents window passes it, or the cast throws. The second, a unit of work there, is
            // passed on unchanged.
            var vm = new PaymentDocumentDataSelectViewModel(this, (long)properties[0], properties[1]);
            _grid.ViewModel = vm;
            _bars.ViewModel = vm;
            return vm;
        }
    }
}

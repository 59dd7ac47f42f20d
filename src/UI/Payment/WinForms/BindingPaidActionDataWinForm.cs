/*
 * Window for choosing a paid action: a grid of date, code, name, price, paid sum, remainder,
 * vehicle and inspector columns with a toolbar, driven by a BindingPaidActionDataViewModel.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Выбор неоплаченного платного действия плательщика (свойства: номер плательщика, КБК документа).</summary>
    public class BindingPaidActionDataWinForm : FakePaidActionViewDataWinForm
    {
        private readonly DataGridControl _grid = Grid("OperationDate|Дата|80", "Code|Код|50", "Name|Платное действие|200", "Price|Цена",
            "SumPayment|Оплачено", "Residue|Остаток", "GrzCar|ГРЗ", "MarkName|Марка", "CarName|Машина|150", "OperationInspectorFullName|Инспектор|150");
        private readonly DataBarManager _bars;

        public BindingPaidActionDataWinForm()
        {
            Text = "Выбор платного действия";
            Size = new System.Drawing.Size(1000, 450);
            Controls.Add(_grid);
            _bars = Toolbar(this);
        }

        protected override IAbstractDataViewModel<PaidActionView> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // Unlike the reference-book forms, the caller's properties go straight to the view
            // model, so what the list holds depends on what the caller passes to Execute.
            var vm = new BindingPaidActionDataViewModel(executeType, this, properties);
            _grid.ViewModel = vm;
            _bars.ViewModel = vm;
            return vm;
        }
    }
}

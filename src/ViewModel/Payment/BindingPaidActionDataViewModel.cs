/*
 * Paid-action list used for picking one action. Its toolbar has only refresh, its rows are
 * filtered by two constructor properties, and a double-click selects the row.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class BindingPaidActionDataViewModel : AbstractDataViewModel<PaidActionView, PaidActionViewDAO, IDataView<PaidActionView>>
    {
        public BindingPaidActionDataViewModel(DataFormExecuteType executeType, IDataView<PaidActionView> view, object[] properties)
            : base(executeType, view, properties)
        {
         
        }

        protected override void CreateToolBar()
        {
            Bars.Clear();
            var barModel = new BarModel();
            Bars.Add(barModel);

            barModel.Commands.Add(RefreshCommand);
        }

        protected override void RefreshCollection(PaidActionView item)
        {
            // Properties[0] must be a boxed long and Properties[1] a string; a boxed int in slot 0
            // fails the unboxing cast, and an array with fewer than two items throws.
            CollectionHelper.Refresh(DataCollection, Client.Get((long)Properties[0], (string)Properties[1]), item);
        }

        public override void DataGridDoubleClick()
        {
            // A double-click selects the row rather than opening it for editing.
            Select();
        }
    }
}

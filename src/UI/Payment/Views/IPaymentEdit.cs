/*
 * Data view over both a Payment and a PaidActionView, plus a form that supplies the paid action to
 * bind.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Payment.Views
{
    public interface IPaymentEdit : IDataView<IS.DaldeNia.Platform.Core.Data.Payment>, IDataView<PaidActionView>      
    {
        IExecutableDataForm<PaidActionView> BindingPaidAction{get;}

    }
}

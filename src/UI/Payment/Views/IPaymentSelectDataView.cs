/*
 * Data view of a person's payments that also exposes a form for selecting a GISGMPChargeView.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Payment.Views
{
    public interface IPaymentSelectDataView : IDataView<PersonPaymentView>
    {
        IExecutableDataForm<GISGMPChargeView> GISGMPPaymentSelectForm { get; }
    }
}

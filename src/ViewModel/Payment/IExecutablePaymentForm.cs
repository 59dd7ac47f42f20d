using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;


namespace IS.DaldeNia.ViewModel.Payment
{
    /// <summary>
    /// Opens a payment document for the given mode and payer and returns the result.
    /// </summary>
    public interface IExecutablePaymentForm
    {
        PersonPaymentView Execute(ExecuteType executeType, PersonPaymentView paymentDocument,AllPersonView person);

    }
}

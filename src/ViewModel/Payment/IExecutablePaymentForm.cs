/*
 * Form contract: given an execution type, a payment document and a person, Execute returns the
 * resulting PersonPaymentView.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Payment.Views;


namespace IS.DaldeNia.ViewModel.Payment
{
    public interface IExecutablePaymentForm
    {
        PersonPaymentView Execute(ExecuteType executeType, PersonPaymentView paymentDocument,AllPersonView person);

    }
}

using IS.DaldeNia.Core.Data.Domain.Payment;

namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
        // Called by Get_Payee_string and Get_ForDoctor (PaymentReportManager.MedicalReports.cs): the agreement text is Get_Agreement's.
        private static object Get_Agreement_for_Payment(PaymentInform paymentInform)
        {
            return Get_Agreement(paymentInform);
        }
    }
}

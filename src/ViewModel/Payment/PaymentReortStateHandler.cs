/*
 * Delegate shape for handlers of PaymentReportManager.PaymentReportEventArgs notifications.
 */
namespace IS.DaldeNia.ViewModel.Payment
{
    public delegate void PaymentReortStateHandler(object sender, PaymentReportManager.PaymentReportEventArgs e);
}

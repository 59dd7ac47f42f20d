/*
 * Empty subclass that fixes AbstractDataWinControl to PersonPaymentView and serves as the base of
 * PaymentDocumentDataWinControl.
 */
using DevExpress.XtraGrid.Columns;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinControls
{
    public class FakePaymentDocumentDataWinControl : AbstractDataWinControl<PersonPaymentView>
    {
    }
}

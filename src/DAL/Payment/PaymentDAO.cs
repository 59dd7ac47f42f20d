using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Payment
{
    using Payment = Platform.Core.Data.Payment;

    /// <summary>Расшифровки платежных документов.</summary>
    public partial class PaymentDAO : AbstractDAO<Payment>
    {
        public PaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Убирает расшифровку из ее документа; сохраненная (Id != 0) удаляется из базы при следующем SaveChanges,
        /// как при удалении из локального набора EF.
        /// </summary>
        public new void DeleteFromLocal(Payment payment)
        {
            if (payment == null) return;
            payment.PaymentDocument?.Payment.Remove(payment);
            if (payment.Id != 0) Delete(payment);
            else base.DeleteFromLocal(payment);
        }
    }
}

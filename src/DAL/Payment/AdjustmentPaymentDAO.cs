/*
 * Data access for adjustments of unidentified payments, bound to the caller's unit of work, with
 * no queries of its own.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Регулировки невыясненных платежей.</summary>
    public partial class AdjustmentPaymentDAO : AbstractDAO<AdjustmentPayment>
    {
        public AdjustmentPaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

/*
 * Data access for known payment documents, bound to the caller's unit of work, with no queries of
 * its own.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Известные платежные документы.</summary>
    public partial class KnownPaymentDAO : AbstractDAO<KnownPayment>
    {
        public KnownPaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

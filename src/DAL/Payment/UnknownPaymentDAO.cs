/*
 * Data access for unknown payment documents, using only the operations inherited from AbstractDAO.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Невыясненные платежные документы.</summary>
    public partial class UnknownPaymentDAO : AbstractDAO<UnknownPayment>
    {
        public UnknownPaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

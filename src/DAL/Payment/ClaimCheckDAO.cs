/*
 * Data access for receipts; the query by issue date range is in ClaimCheckDAO.Receipts.cs.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Квитанции.</summary>
    public partial class ClaimCheckDAO : AbstractDAO<ClaimCheck>
    {
        public ClaimCheckDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

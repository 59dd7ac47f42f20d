/*
 * Data access for paid action types, with a lookup of the types that belong to one payment group.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Виды платных действий.</summary>
    public partial class PaidActionTypeDAO : AbstractDAO<PaidActionType>
    {
        public PaidActionTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public List<PaidActionType> GetAllByPaymentGroup(long paymentGroupId)
        {
            // The types are sorted by code; an empty list means the group has no types or the id
            // is unknown.
            return Where("paymentgroup_id = @paymentGroupId", new { paymentGroupId }, "code");
        }
    }
}

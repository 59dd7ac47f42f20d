/*
 * Data access for paid actions (charges), with a lookup of the charges that belong to one
 * administrative violation.
 */
using System.Collections.Generic;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Платные действия (начисления).</summary>
    public partial class PaidActionDAO : AbstractDAO<PaidAction>
    {
        public PaidActionDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Читает в контекст платные действия правонарушения (его штрафы).</summary>
        public List<PaidAction> Load(long administrativeViolationId)
        {
            // No sort order is passed, so the fines come back unordered; an unknown violation id,
            // or one with no fines, gives an empty list.
            return Where("administrativeviolation_id = @administrativeViolationId", new { administrativeViolationId });
        }
    }
}

/*
 * Provides the AbstractDAO operations for the platform's AdministrativeViolation class over the
 * given UnitOfWork and adds nothing of its own.
 */
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.AdministrativeViolation
{
    /// <summary>Административные правонарушения.</summary>
    public partial class AdministrativeViolationDAO : AbstractDAO<Platform.Core.Data.AdministrativeViolation>
    {
        public AdministrativeViolationDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

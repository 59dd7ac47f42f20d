/*
 * Looks up payments received from GIS GMP by the system identifier stored in their payment
 * identification data, through the caller's unit of work.
 */
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.GISGMP
{
    /// <summary>Платежи, полученные из ГИС ГМП.</summary>
    public partial class GISGMPPaymentDAO : AbstractDAO<GISGMPPayment>
    {
        public GISGMPPaymentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public GISGMPPayment GetBySystemIdentifier(string systemIdentifier)
        {
            var found = Where("paymenttypepaymentidentificationdatatypesystemidentifier = @systemIdentifier", new { systemIdentifier });
            // Returns the first matching row, or null when no payment has that identifier.
            return found.Count > 0 ? found[0] : null;
        }
    }
}

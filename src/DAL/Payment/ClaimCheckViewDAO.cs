/*
 * Data access for the receipt register view; adds nothing to AbstractDAO beyond binding it to the
 * caller's unit of work.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Реестр квитанций.</summary>
    public partial class ClaimCheckViewDAO : AbstractDAO<ClaimCheckView>
    {
        public ClaimCheckViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

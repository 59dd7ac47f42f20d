using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Группы платежей.</summary>
    public partial class PaymentGroupDAO : AbstractDAO<PaymentGroup>
    {
        public PaymentGroupDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Группа без ее видов платных действий (они не загружаются вместе с группой).</summary>
        public PaymentGroup GetByIdWithoutItems(long id)
        {
            return GetById(id);
        }
    }
}

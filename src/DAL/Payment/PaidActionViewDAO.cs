using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Платные действия с оплатой и остатком (представление paidactionview).</summary>
    public partial class PaidActionViewDAO : AbstractDAO<PaidActionView>
    {
        public PaidActionViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Неоплаченные платные действия плательщика, оплачиваемые по КБК документа.</summary>
        public IList<PaidActionView> Get(long personNumber, string kbk)
        {
            return Where("personnumber = @personNumber and kbk = @kbk and residue > 0", new { personNumber, kbk }, "operationdate, id");
        }

        /// <summary>Платные действия, оплаченные расшифровками документа.</summary>
        public IEnumerable<PaidActionView> GetPaidActionViewOnDocument(long paymentDocumentId)
        {
            return Where("id in (select paidaction_id from payment where paymentdocument_id = @paymentDocumentId)", new { paymentDocumentId });
        }
    }
}

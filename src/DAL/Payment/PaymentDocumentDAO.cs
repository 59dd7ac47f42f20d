using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Платежные документы обоих видов (таблица paymentdocument).</summary>
    public partial class PaymentDocumentDAO : AbstractDAO<PaymentDocument>
    {
        public PaymentDocumentDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Документ строки списка (известный или невыясненный — по Discriminator).</summary>
        public PaymentDocument GetByView(PersonPaymentView view)
        {
            return GetById(view.Id);
        }
    }
}

/*
 * A link row that credits part of a payment document to one paid action. Both ids are required and
 * the objects are unmapped.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Расшифровка платежного документа: часть его суммы, зачтённая в оплату платного действия.</summary>
    public partial class Payment : DomainObject
    {
        public long PaymentDocument_Id { get => Get<long>(); set => Set(value); }
        [NotMapped]
        public PaymentDocument PaymentDocument { get => Get<PaymentDocument>(); set => Set(value); }
        public long PaidAction_Id { get => Get<long>(); set => Set(value); }
        [NotMapped]
        public PaidAction PaidAction { get => Get<PaidAction>(); set => Set(value); }
        /// <summary>
        /// Nullable amount taken from the document for this action.
        /// </summary>
        public decimal? Price { get => Get<decimal?>(); set => Set(value); }
    }
}

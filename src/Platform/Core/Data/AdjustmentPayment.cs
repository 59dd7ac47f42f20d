/*
 * A row that assigns an unknown payment document its KBK, OKTMO code and payment group. Ids are
 * stored columns; the objects are not mapped and are filled separately.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Регулировка невыясненного платежа: КБК, ОКТМО и группа, к которым он отнесён.</summary>
    public partial class AdjustmentPayment : DomainObject
    {
        /// <summary>
        /// Id of the unknown payment document being adjusted.
        /// </summary>
        public long PaymentDocument_Id { get => Get<long>(); set => Set(value); }
        public string KBKAdjustment { get => Get<string>(); set => Set(value); }
        public long? OKATOAdjustment_Id { get => Get<long?>(); set => Set(value); }
        /// <summary>
        /// Not mapped: holds the loaded OKTMO row for OKATOAdjustment_Id.
        /// </summary>
        [NotMapped]
        public OKATO OKATOAdjustment { get => Get<OKATO>(); set => Set(value); }
        public long? PaymentGroup_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped]
        public PaymentGroup PaymentGroup { get => Get<PaymentGroup>(); set => Set(value); }
    }
}

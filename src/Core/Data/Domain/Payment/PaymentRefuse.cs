/*
 * Maps a refusal of one register row, holding the reason texts in five fixed columns and pointing
 * to the refused PaymentDetail by id.
 */
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Отказ в оплате строки реестра: до пяти формулировок причин.</summary>
    public partial class PaymentRefuse : DomainObject
    {
        /// <summary>
        /// The reasons are five separate properties, not a collection, so a sixth reason would need
        /// a new property and column.
        /// </summary>
        public string Statement1 { get; set; }
        public string Statement2 { get; set; }
        public string Statement3 { get; set; }
        public string Statement4 { get; set; }
        public string Statement5 { get; set; }
        public long? PaymentDetail_Id { get; set; }
        /// <summary>
        /// This is not persisted; only PaymentDetail_Id is stored.
        /// </summary>
        [NotMapped] public PaymentDetail PaymentDetail { get; set; }
    }
}

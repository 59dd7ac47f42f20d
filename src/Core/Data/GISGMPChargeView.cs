using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Платеж ГИС ГМП в списке выбора (представление gisgmpchargeview).</summary>
    public partial class GISGMPChargeView : IS.DaldeNia.Platform.Core.Data.DomainObject
    {
        public string SystemIdentifier { get; set; }
        public string PayerIdentifier { get; set; }
        public string PayerName { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? PaymentDate { get; set; }
        public decimal Amount { get; set; }
        public string Purpose { get; set; }
        public string KBK { get; set; }
        public string OKTMO { get; set; }
        public long? Person_Id { get; set; }
        /// <summary>Отмечен для привязки к плательщику (в списке выбора).</summary>
        public bool IsChecked { get; set; }
    }
}

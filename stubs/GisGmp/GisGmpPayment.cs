// Stands in for a payment record of the GIS GMP (state information system on state and municipal payments) export response.
using System;

namespace IS.DaldeNia.UI.Payment.GISGMPService
{
    public class GisGmpPayment
    {
        /// <summary>УПНО — уникальный номер платежа в ГИС ГМП.</summary>
        public string SystemIdentifier { get; set; }
        public string PayerIdentifier { get; set; }
        public string PayerName { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime PaymentDate { get; set; }
        public decimal Amount { get; set; }
        public string Purpose { get; set; }
        public string KBK { get; set; }
        public string OKTMO { get; set; }
        public string BankName { get; set; }
    }
}

/*
 * A payment as received from GIS GMP, kept apart from payment documents. A payment document made
 * from it stores its unique number in GISGMPPaymentId. Person_Id stays null until the payment is
 * bound to a payer.
 */
using System;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Платеж, полученный из ГИС ГМП. Person_Id — плательщик, к которому платеж привязан (null — свободен).</summary>
    public partial class GISGMPPayment : DomainObject
    {
        /// <summary>УПНО — уникальный номер платежа в ГИС ГМП.</summary>
        public string PaymentTypePaymentIdentificationDataTypeSystemIdentifier { get => Get<string>(); set => Set(value); }
        public string PayerIdentifier { get => Get<string>(); set => Set(value); }
        public string PayerName { get => Get<string>(); set => Set(value); }
        public string DocumentNumber { get => Get<string>(); set => Set(value); }
        public DateTime? PaymentDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Not nullable, unlike PaymentDocument.MoneySum, so every loaded payment has an amount.
        /// </summary>
        public decimal Amount { get => Get<decimal>(); set => Set(value); }
        public string Purpose { get => Get<string>(); set => Set(value); }
        public string KBK { get => Get<string>(); set => Set(value); }
        public string OKTMO { get => Get<string>(); set => Set(value); }
        public string BankName { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// When the payment was loaded into the program, separate from PaymentDate.
        /// </summary>
        public DateTime? LoadDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Null marks a payment not yet bound to any payer.
        /// </summary>
        public long? Person_Id { get => Get<long?>(); set => Set(value); }
    }
}

using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Невыясненный платежный документ; его ОКТМО хранится текстом (столбец OKATOCode).</summary>
    public partial class UnknownPayment : PaymentDocument
    {
        public string KBK { get => Get<string>(); set => Set(value); }
        public string OKATOCode { get => Get<string>(); set => Set(value); }
        [NotMapped]
        public string OKATO { get => OKATOCode; set => OKATOCode = value; }
        public DateTime? KnownDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>Регулировка (строка adjustmentpayment с PaymentDocument_Id = Id) или null.</summary>
        [NotMapped]
        public AdjustmentPayment AdjustmentPayment { get => Get<AdjustmentPayment>(); set => Set(value); }
    }
}

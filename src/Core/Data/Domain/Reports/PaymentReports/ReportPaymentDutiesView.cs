/*
 * Maps one payment-document row of the duties report with its payer, operation type, two amounts,
 * dates, document number, count, village and OKATO.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports
{
    /// <summary>Поступивший платежный документ сбора или госпошлины (функция reportpaymentduties).</summary>
    public partial class ReportPaymentDutiesView : DomainObject
    {
        public string PersonFullName { get; set; }
        public string OperationTypename { get; set; }
        /// <summary>
        /// Both amounts are non-nullable decimals, so a document with only one kind shows 0 in the
        /// other column.
        /// </summary>
        public decimal SborSum { get; set; }
        public decimal PoshlinaSum { get; set; }
        /// <summary>
        /// These dates are nullable, so a row may lack either one.
        /// </summary>
        public DateTime? DatePresentation { get; set; }
        public DateTime? DatePay { get; set; }
        public string DocNumber { get; set; }
        public int PayCount { get; set; }
        public string Village { get; set; }
        public string Okato { get; set; }
    }
}

/*
 * Maps one row of the year-to-date receipts report, keyed by a KBK code and holding five decimal
 * sums.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports
{
    /// <summary>Поступления по КБК (Code) с начала года (функция reportpaymentsd).</summary>
    public partial class ReportPaymentSDView : DomainObject
    {
        /// <summary>
        /// This is a string KBK, unlike the int department Code in ReportOperationKbkView.
        /// </summary>
        public string Code { get; set; }
        public decimal BeforePaymentSum { get; set; }
        public decimal PeriodPaymentSum { get; set; }
        public decimal PeriodCorrectPaymentSum { get; set; }
        public decimal PeriodActionSum { get; set; }
        public decimal AfterPaymentSum { get; set; }
    }
}

/*
 * Maps one inspectorate's row of the unknown-payments report with four sums. The class does no
 * arithmetic; each sum is whatever the report function returns.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports
{
    /// <summary>Невыясненные платежи инспекции за период (функция reportpaymentnvu).</summary>
    public partial class ReportPaymentNVUView : DomainObject
    {
        /// <summary>
        /// This is a non-nullable int code, separate from the inspectorate's name.
        /// </summary>
        public int InspectorateCode { get; set; }
        public string InspectorateName { get; set; }
        public decimal BeforeUncertainSum { get; set; }
        public decimal PeriodUncertainSum { get; set; }
        public decimal PeriodCorrectedSum { get; set; }
        public decimal AfterUncertainSum { get; set; }
    }
}

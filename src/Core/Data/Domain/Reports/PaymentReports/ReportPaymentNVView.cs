/*
 * Maps one line of the unknown-payments report. Detail and total lines share one shape, and
 * RowType tells them apart.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports
{
    /// <summary>Невыясненный платеж отдела (RowType 0) или итог (RowType 1) (функция reportpaymentnv).</summary>
    public partial class ReportPaymentNVView : DomainObject
    {
        /// <summary>
        /// Summing sums across all rows without filtering on this value would add total lines to
        /// the detail lines they already contain.
        /// </summary>
        public int RowType { get; set; }
        public string PersonName { get; set; }
        public string ShortName { get; set; }
        public string Number { get; set; }
        public DateTime? PaymentDate { get; set; }
        public decimal BeforeUncertainSum { get; set; }
        public decimal PeriodUncertainSum { get; set; }
        public decimal PeriodCorrectedSum { get; set; }
        /// <summary>
        /// This is nullable, so a payment still unresolved has no date here.
        /// </summary>
        public DateTime? KnownDate { get; set; }
        public string PaymentDescription { get; set; }
        public decimal AfterUncertainSum { get; set; }
    }
}

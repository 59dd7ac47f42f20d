/*
 * Maps a per-district row of monthly checkup counts keyed by Year and District_Code. The columns
 * cover months 1 to 11 of 2013 and months 2 to 8 of 2014. Each count is nullable, so a month
 * without data reads null rather than 0.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Сводные данные диаграммы осмотров района: число осмотров по месяцам (X2013_1 — январь 2013 г. и т. д.).</summary>
    public partial class CheckupDiagramViewConsolidatedReport : DomainObject
    {
        public int? Year { get; set; }
        public string District_Code { get; set; }
        /// <summary>
        /// The month is the number after the underscore, so X2013_3 is March 2013.
        /// </summary>
        public int? X2013_1 { get; set; }
        public int? X2013_2 { get; set; }
        public int? X2013_3 { get; set; }
        public int? X2013_4 { get; set; }
        public int? X2013_5 { get; set; }
        public int? X2013_6 { get; set; }
        public int? X2013_7 { get; set; }
        public int? X2013_8 { get; set; }
        public int? X2013_9 { get; set; }
        public int? X2013_10 { get; set; }
        public int? X2013_11 { get; set; }
        /// <summary>
        /// The 2014 columns begin at month 2.
        /// </summary>
        public int? X2014_2 { get; set; }
        public int? X2014_3 { get; set; }
        public int? X2014_4 { get; set; }
        public int? X2014_5 { get; set; }
        public int? X2014_6 { get; set; }
        public int? X2014_7 { get; set; }
        public int? X2014_8 { get; set; }
    }
}

/*
 * Maps a row of indicator 20.2, shaped exactly like DER20_1View: ShortPrintName plus four decimal
 * quarters.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Показатель 20.2 отдела по кварталам (функция reportder, kind 2).</summary>
    public partial class DER20_2View : DomainObject
    {
        public string ShortPrintName { get; set; }
        /// <summary>
        /// Decimal is non-nullable, so an unset quarter reads 0, not empty.
        /// </summary>
        public decimal NI { get; set; }
        public decimal NII { get; set; }
        public decimal NIII { get; set; }
        public decimal NIV { get; set; }
    }
}

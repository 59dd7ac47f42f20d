/*
 * A decision on an administrative violation: its number, date and fine.
 */
using System;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Постановление по административному правонарушению.</summary>
    public partial class AdministrationViolationDecision : DomainObject
    {
        public string Number { get => Get<string>(); set => Set(value); }
        public DateTime? DecisionDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Nullable, so a decision without a fine amount can be stored.
        /// </summary>
        public decimal? FineSum { get => Get<decimal?>(); set => Set(value); }
    }
}

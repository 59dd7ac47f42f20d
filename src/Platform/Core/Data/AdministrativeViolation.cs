/*
 * An administrative violation of one person. It may link to a decision, and its paid actions
 * (fines) point back to it by AdministrativeViolation_Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Административное правонарушение; его штраф — платное действие с AdministrativeViolation_Id.</summary>
    public partial class AdministrativeViolation : DomainObject
    {
        public long Person_Id { get => Get<long>(); set => Set(value); }
        public DateTime? ViolationDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Nullable: a violation can exist with no decision linked.
        /// </summary>
        public long? AdministrationViolationDecision_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped]
        public AdministrationViolationDecision AdministrationViolationDecision { get => Get<AdministrationViolationDecision>(); set => Set(value); }
        /// <summary>
        /// Not mapped, so this collection is not a column and stays unset until it is filled
        /// separately.
        /// </summary>
        [NotMapped]
        public ICollection<PaidAction> PaidAction { get => Get<ICollection<PaidAction>>(); set => Set(value); }
    }
}

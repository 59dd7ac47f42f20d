/*
 * A budget classification code belonging to a payment group. IsDefault marks the group's default
 * code.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Код бюджетной классификации; в группе платежей один КБК по умолчанию.</summary>
    public partial class KBK : DomainObject
    {
        [Required, Display(Name = "Код")]
        public string Code { get => Get<string>(); set => Set(value); }
        public string Note { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Marks the default code within its payment group.
        /// </summary>
        public bool IsDefault { get => Get<bool>(); set => Set(value); }
        public long? PaymentGroup_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped, Required, Display(Name = "Группа платежей")]
        public PaymentGroup PaymentGroup { get => Get<PaymentGroup>(); set => Set(value); }

        /// <summary>
        /// Note is appended in parentheses only when it has non-space text: Code "A" with Note null
        /// gives "A", with Note "b" gives "A (b)".
        /// </summary>
        public string CodeNote => string.IsNullOrWhiteSpace(Note) ? Code : Code + " (" + Note + ")";
    }
}

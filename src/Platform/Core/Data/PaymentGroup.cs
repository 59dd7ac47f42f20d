/*
 * A payment group with a name for screens and a separate name for reports.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Группа платежей: 1 — административный штраф, 2 — сбор, 3 — госпошлина.</summary>
    public partial class PaymentGroup : DomainObject
    {
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        public string NameForReport { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Returns Name, so lists and combo boxes show the group name.
        /// </summary>
        public override string ToString() => Name;
    }
}

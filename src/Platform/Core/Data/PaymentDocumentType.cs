/*
 * A payment document type with full and short names. IsDefault marks the preselected type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Тип платежного документа («ПП», «КВ»).</summary>
    public partial class PaymentDocumentType : DomainObject
    {
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "Краткое наименование")]
        public string ShortName { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Marks the type to preselect for new documents.
        /// </summary>
        public bool IsDefault { get => Get<bool>(); set => Set(value); }
    }
}

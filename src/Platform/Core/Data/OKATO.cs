/*
 * An OKTMO code of an inspectorate, with an active flag and a default flag.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Код ОКТМО инспекции; неактивные коды не предлагаются, один код инспекции — по умолчанию.</summary>
    public partial class OKATO : DomainObject
    {
        [Required, Display(Name = "Код")]
        public string Code { get => Get<string>(); set => Set(value); }
        public string Note { get => Get<string>(); set => Set(value); }
        public bool IsActive { get => Get<bool>(); set => Set(value); }
        public bool IsDefault { get => Get<bool>(); set => Set(value); }
        /// <summary>
        /// Nullable, so a code may belong to no inspectorate.
        /// </summary>
        public long? Inspectorate_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped]
        public Inspectorate Inspectorate { get => Get<Inspectorate>(); set => Set(value); }

        /// <summary>
        /// Same rule as KBK.CodeNote: a whitespace-only Note counts as none.
        /// </summary>
        public string CodeNote => string.IsNullOrWhiteSpace(Note) ? Code : Code + " (" + Note + ")";
    }
}

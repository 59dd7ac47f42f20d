/*
 * A region with a numeric code and a name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Регион (субъект РФ).</summary>
    public partial class Region : DomainObject
    {
        /// <summary>
        /// A byte, so codes range from 0 to 255; exposed as Current.RegionCode.
        /// </summary>
        public byte Code { get => Get<byte>(); set => Set(value); }
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
    }
}

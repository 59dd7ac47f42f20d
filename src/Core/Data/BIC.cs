/*
 * Maps one BIC directory row; every property reads and writes through the base class's Get/Set
 * pair rather than its own field.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Запись справочника БИК (импортируется из ED807 целиком).</summary>
    public partial class BIC : DomainObject
    {
        /// <summary>
        /// Only Code and Name carry [Required]; the other fields may stay empty.
        /// </summary>
        [Required, Display(Name = "БИК")]
        public string Code { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        public string Region { get => Get<string>(); set => Set(value); }
        public string Country { get => Get<string>(); set => Set(value); }
        public string Index { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is kept as text, like the other codes here.
        /// </summary>
        public string PrntBIC { get => Get<string>(); set => Set(value); }
        public string Adress { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is a non-nullable int, so it reads 0 when unset.
        /// </summary>
        public int Type { get => Get<int>(); set => Set(value); }
    }
}

/*
 * Extends Person with a Name held through Get/Set, and maps to the same "Person" table by [Table].
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Юридическое лицо.</summary>
    [Table("Person")]
    public partial class JuridicalPerson : Person
    {
        public string Name { get => Get<string>(); set => Set(value); }
    }
}

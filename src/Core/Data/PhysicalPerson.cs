/*
 * Adds surname, first name and middle name to Person, held through DomainObject's Get/Set, and
 * maps the class to the table named by [Table], lowercased by EntityMap.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Физическое лицо.</summary>
    [Table("Person")]
    public partial class PhysicalPerson : Person
    {
        public string Surname { get => Get<string>(); set => Set(value); }
        public string Firstname { get => Get<string>(); set => Set(value); }
        public string Middlename { get => Get<string>(); set => Set(value); }
    }
}

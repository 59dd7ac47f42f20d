/*
 * Abstract base for payers stored in one person table. EntityMap maps each simple read-write
 * property below to a column of that table. A query for a subclass filters rows by the
 * discriminator column holding the class name. A query for Person itself reads every row, with no
 * filter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Плательщик (таблица person; Discriminator — PhysicalPerson или JuridicalPerson).</summary>
    [Table("Person")]
    public abstract partial class Person : DomainObject
    {
        public long Number { get => Get<long>(); set => Set(value); }
        public string Inn { get => Get<string>(); set => Set(value); }
        public string Address { get => Get<string>(); set => Set(value); }
        public string IdentityDocument { get => Get<string>(); set => Set(value); }
        public bool IsActive { get => Get<bool>(); set => Set(value); }
        /// <summary>Версия данных о платежах плательщика (программа показывает плательщиков версии «2.0.1»).</summary>
        public string Version { get => Get<string>(); set => Set(value); }
    }
}

/*
 * Maps an operation type with its code and name, both stored through the base class's Get/Set
 * pair.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Вид операции (услуги), за которую начисляется плата.</summary>
    public partial class OperationType : DomainObject
    {
        /// <summary>
        /// The code is text, so leading zeros are kept as entered.
        /// </summary>
        public string Code { get => Get<string>(); set => Set(value); }
        public string Name { get => Get<string>(); set => Set(value); }
    }
}

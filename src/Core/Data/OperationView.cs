/*
 * Maps one payer operation with its date, price, type and the ids linking it to person and
 * inspectorate.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Операция плательщика с видом и стоимостью (представление operationview).</summary>
    public partial class OperationView : DomainObject
    {
        public DateTime? OperationDate { get; set; }
        /// <summary>
        /// Price is nullable, so an operation may have no price.
        /// </summary>
        public decimal? Price { get; set; }
        public string OperationTypeName { get; set; }
        public long? OperationType_Id { get; set; }
        /// <summary>
        /// Person_Id is required, while OperationType_Id and Inspectorate_Id are nullable, so every
        /// row belongs to a payer but may lack a type or inspectorate.
        /// </summary>
        public long Person_Id { get; set; }
        public long PersonNumber { get; set; }
        public long? Inspectorate_Id { get; set; }
    }
}

/*
 * A charge to a payer for a paid action, with its price, office, inspector and optional vehicle
 * data. It can be linked to an operation or to an administrative violation. Payment rows record
 * how much of a document pays it.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Платное действие (начисление) плательщику: операция, штраф и т.п.</summary>
    public partial class PaidAction : DomainObject
    {
        public long? PaidActionType_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped]
        public PaidActionType PaidActionType { get => Get<PaidActionType>(); set => Set(value); }
        /// <summary>
        /// Read-only alias that returns the same object as PaidActionType.
        /// </summary>
        public PaidActionType InternalPaidActionType => PaidActionType;
        public long Person_Id { get => Get<long>(); set => Set(value); }
        public long? Inspectorate_Id { get => Get<long?>(); set => Set(value); }
        public long? Inspector_Id { get => Get<long?>(); set => Set(value); }
        public long? Operation_Id { get => Get<long?>(); set => Set(value); }
        /// <summary>
        /// Set when this charge is the fine of that administrative violation.
        /// </summary>
        public long? AdministrativeViolation_Id { get => Get<long?>(); set => Set(value); }
        public DateTime? OperationDate { get => Get<DateTime?>(); set => Set(value); }
        /// <summary>
        /// Full charged amount; Payment.Price holds the part covered by one document.
        /// </summary>
        public decimal Price { get => Get<decimal>(); set => Set(value); }
        /// <summary>
        /// Vehicle fields as stored, kept as text.
        /// </summary>
        public string GrzCar { get => Get<string>(); set => Set(value); }
        public string MarkName { get => Get<string>(); set => Set(value); }
        public string CarName { get => Get<string>(); set => Set(value); }
    }
}

/*
 * Maps a medical case: its end date, number, patient name, and a link to its service condition
 * held as an id plus an unmapped object.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Случай оказания медицинской помощи.</summary>
    public partial class PaymentMedCase : DomainObject
    {
        public DateTime? DateEnd { get; set; }
        public string CaseNumber { get; set; }
        public string PatientLastName { get; set; }
        public string PatientFirstName { get; set; }
        public string PatientMiddleName { get; set; }
        public long? PaymentServiceCondition_Id { get; set; }
        /// <summary>
        /// [NotMapped] leaves this out of persistence, so only PaymentServiceCondition_Id is stored
        /// and this property stays null until code assigns it.
        /// </summary>
        [NotMapped] public PaymentServiceCondition PaymentServiceCondition { get; set; }
    }
}

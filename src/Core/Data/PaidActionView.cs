/*
 * Maps one paid action: its type, code, names, KBK, date and price, what has been paid against it,
 * the remainder, car details and the inspector.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Платное действие с его оплатой и остатком (представление paidactionview).</summary>
    public partial class PaidActionView : IS.DaldeNia.Platform.Core.Data.DomainObject
    {
        public long PaidActionTypeId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string PaidName { get; set; }
        public string KBK { get; set; }
        public DateTime? OperationDate { get; set; }
        /// <summary>
        /// Price is non-nullable, while SumPayment and Residue are nullable, so an action nothing
        /// was paid against can show null in both.
        /// </summary>
        public decimal Price { get; set; }
        public decimal? SumPayment { get; set; }
        public decimal? Residue { get; set; }
        /// <summary>
        /// These car fields are plain text and may be empty for actions not tied to a car.
        /// </summary>
        public string GrzCar { get; set; }
        public string MarkName { get; set; }
        public string CarName { get; set; }
        public string OperationInspectorFullName { get; set; }
        public int InspectorateCode { get; set; }
        public long Person_Id { get; set; }
        /// <summary>
        /// Both the payer's Id and the payer's number are carried, so a row can be shown or linked
        /// without loading the person.
        /// </summary>
        public long PersonNumber { get; set; }
    }
}

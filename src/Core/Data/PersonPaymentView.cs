/*
 * Maps one payment-document row of a payer, with its amounts, dates, inspectorate and payer.
 * Explanation is derived in code from explanationBase rather than read as a column. The class also
 * implements IInspectorateDomainObject.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Строка платежного документа плательщика (представление personpaymentview).</summary>
    public partial class PersonPaymentView : DomainObject, IInspectorateDomainObject
    {
        /// <summary>
        /// This is a plain flag, separate from the TypePaymentDocument enum's KNOWN/UNKNOWN values.
        /// </summary>
        public bool KnownOrUnknown { get; set; }
        public string Type { get; set; }
        public string Number { get; set; }
        public string TypePayment { get; set; }
        public string Kbk { get; set; }
        public string Okato { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public DateTime DatePay { get; set; }
        public DateTime DatePresentation { get; set; }
        public string Purpose { get; set; }
        public decimal MoneySum { get; set; }
        /// <summary>Сумма документа за вычетом его расшифровок.</summary>
        public decimal? Residue { get; set; }
        public string Note { get; set; }
        /// <summary>Невыясненный платеж без даты выяснения.</summary>
        public bool explanationBase { get; set; }
        /// <summary>
        /// This is get-only: if explanationBase is true it gives "НВ", otherwise null. Setting
        /// explanationBase is the only way to change it.
        /// </summary>
        public string Explanation => explanationBase ? "НВ" : null;
        public DateTime? KnownDate { get; set; }
        public bool IsClosed { get; set; }
        /// <summary>
        /// This holds both the inspectorate's numeric code and its Id; the two are separate values.
        /// </summary>
        public int CodeInspectorate { get; set; }
        public long Inspectorate_Id { get; set; }
        public long Person_Id { get; set; }
        public long PersonNumber { get; set; }
        public string PersonFullName { get; set; }
        public string Address { get; set; }
    }
}

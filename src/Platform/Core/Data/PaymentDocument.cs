/*
 * Abstract base for payment documents stored in one table, told apart by the Discriminator. It
 * holds the number, sum, dates, payer, office and document type. Payment lists the parts of the
 * sum credited to paid actions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Платежный документ плательщика (таблица paymentdocument; Discriminator — KnownPayment или UnknownPayment).
    /// </summary>
    public abstract partial class PaymentDocument : DomainObject, IInspectorateDomainObject
    {
        /// <summary>
        /// Starts Payment as an empty list, so a new document can take credit rows without a null
        /// check.
        /// </summary>
        protected PaymentDocument()
        {
            Payment = new List<Payment>();
        }

        [Required(ErrorMessage = "Номер документа")]
        public string Number { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Nullable so that an empty field can be shown; Required then fails validation with
        /// "Сумма" while it is null.
        /// </summary>
        [Required(ErrorMessage = "Сумма")]
        public decimal? MoneySum { get => Get<decimal?>(); set => Set(value); }
        /// <summary>
        /// Nullable flag, so a document may have no closed state set.
        /// </summary>
        public bool? IsClosed { get => Get<bool?>(); set => Set(value); }
        [Required(ErrorMessage = "Дата предъявления")]
        public DateTime? PresentationDate { get => Get<DateTime?>(); set => Set(value); }
        [Required(ErrorMessage = "Дата оплаты")]
        public DateTime? PaymentDate { get => Get<DateTime?>(); set => Set(value); }
        public string Purpose { get => Get<string>(); set => Set(value); }
        public string Note { get => Get<string>(); set => Set(value); }
        public string BankPayment { get => Get<string>(); set => Set(value); }
        /// <summary>УПНО платежа ГИС ГМП, из которого создан документ (GISGMPPayment.PaymentTypePaymentIdentificationDataTypeSystemIdentifier).</summary>
        public string GISGMPPaymentId { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// Not nullable, so it satisfies IInspectorateDomainObject and every document has an
        /// office.
        /// </summary>
        public long Inspectorate_Id { get => Get<long>(); set => Set(value); }
        [NotMapped]
        public Inspectorate Inspectorate { get => Get<Inspectorate>(); set => Set(value); }
        public long? Inspector_Id { get => Get<long?>(); set => Set(value); }
        public long? Person_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped]
        public Person Person { get => Get<Person>(); set => Set(value); }
        public long? PaymentDocumentType_Id { get => Get<long?>(); set => Set(value); }
        /// <summary>
        /// Required is on the object; PaymentDocumentType_Id alone does not pass validation.
        /// </summary>
        [NotMapped, Required(ErrorMessage = "Вид документа")]
        public PaymentDocumentType PaymentDocumentType { get => Get<PaymentDocumentType>(); set => Set(value); }

        /// <summary>
        /// Not mapped: the credit rows are not loaded with the document itself.
        /// </summary>
        [NotMapped]
        public ICollection<Payment> Payment { get => Get<ICollection<Payment>>(); set => Set(value); }
    }
}

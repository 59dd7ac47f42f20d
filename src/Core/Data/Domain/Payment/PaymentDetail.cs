using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    // Inside the namespace block, so that Person is the NSI one, not IS.DaldeNia.Core.Data.Person.
    using IS.DaldeNia.Core.Data.Domain.NSI;

    /// <summary>Строка реестра оплаты медицинской помощи: пациент, его документ, случай и счет (таблица paymentdetail).</summary>
    public partial class PaymentDetail : DomainObject
    {
        /// <summary>Код территории страхования (ОКАТО субъекта, как в справочнике TF_OKATO).</summary>
        public string TerritoryCode { get; set; }
        public string DoctorINN { get; set; }
        /// <summary>Серия и номер документа из формы (физлицо) и номер бланка.</summary>
        public string SerdocNumFizFORM { get; set; }
        public string SerdocNumberFORM { get; set; }
        public string PersonPassport { get; set; }
        public string PersonSerdoc { get; set; }
        public DateTime? MEDICAL_FIRST { get; set; }
        public DateTime? MEDICAL_LAST { get; set; }
        /// <summary>Заголовок реестра (основание оплаты).</summary>
        public string Zglv { get; set; }
        public long? PaymentInform_Id { get; set; }
        [NotMapped] public PaymentInform PaymentInform { get; set; }
        public long? PaymentStatement_Id { get; set; }
        [NotMapped] public PaymentStatement PaymentStatement { get; set; }
        public long? PaymentMedCase_Id { get; set; }
        [NotMapped] public PaymentMedCase PaymentMedCase { get; set; }
        public long? Person_Id { get; set; }
        [NotMapped] public Person Person { get; set; }
    }
}

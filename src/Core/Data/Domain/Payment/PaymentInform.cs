using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    // Inside the namespace block, so that Person is the NSI one, not IS.DaldeNia.Core.Data.Person.
    using IS.DaldeNia.Core.Data.Domain.NSI;

    /// <summary>Сведения о плательщике и платежном документе (PayerStatus "1" — физическое лицо).</summary>
    public partial class PaymentInform : DomainObject
    {
        public string PayerStatus { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        /// <summary>Плательщик-организация (наименование с реквизитами); пусто у физического лица.</summary>
        public string PayerORG { get; set; }
        public string DocumentNumber { get; set; }
        public string Agreement { get; set; }
        public long? PayerPerson_Id { get; set; }
        [NotMapped] public Person PayerPerson { get; set; }
    }
}

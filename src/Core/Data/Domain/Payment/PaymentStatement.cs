/*
 * Patient statement row with only a medical card number, which EntityMap stores in table
 * paymentstatement.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Заявление пациента (номер медицинской карты).</summary>
    public partial class PaymentStatement : DomainObject
    {
        public string MedCardNumber { get; set; }
    }
}

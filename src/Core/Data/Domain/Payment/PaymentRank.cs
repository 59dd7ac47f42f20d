using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Место врача в рейтинге отказов.</summary>
    public partial class PaymentRank : DomainObject
    {
        public string DoctorINN { get; set; }
    }
}

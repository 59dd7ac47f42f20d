/*
 * Maps a service-condition entry with its name.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Условие оказания помощи (3 — скорая помощь).</summary>
    public partial class PaymentServiceCondition : DomainObject
    {
        public string Name { get; set; }
        /// <summary>
        /// Casts the long Id to int, so an Id beyond int range is truncated.
        /// </summary>
        public int ID => (int)Id;
    }
}

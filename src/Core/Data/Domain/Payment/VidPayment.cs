using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment
{
    /// <summary>Вид оплаты; SELECTED — отметка выбора в списке видов.</summary>
    public partial class VidPayment : DomainObject
    {
        public string Code { get; set; }
        public string Name { get; set; }
        [NotMapped] public bool SELECTED { get; set; }
    }
}

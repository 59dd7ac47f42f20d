using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Показатель 20.4 отдела (поступило денег) по кварталам (функция reportder, kind 4).</summary>
    public partial class DER20_4View : DomainObject
    {
        public string ShortPrintName { get; set; }
        public decimal IQuarter { get; set; }
        public decimal IIQuarter { get; set; }
        public decimal IIIQuarter { get; set; }
        public decimal IVQuarter { get; set; }
    }
}

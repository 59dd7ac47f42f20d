using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Показатель 20.5 отдела (поступило платежных документов) по кварталам (функция reportder, kind 5).</summary>
    public partial class DER20_5View : DomainObject
    {
        public string ShortPrintName { get; set; }
        public int CountIQuarter { get; set; }
        public int CountIIQuarter { get; set; }
        public int CountIIIQuarter { get; set; }
        public int CountIVQuarter { get; set; }
    }
}

using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Начисление (платное действие) юридическому лицу в отчете по формам собственности (функция reportaccrualregionokopf).</summary>
    public partial class ReportAccrualOkopfView : DomainObject
    {
        public string Name { get; set; }
        public string Inn { get; set; }
        public string Okopf { get; set; }
        public string AccrualName { get; set; }
        public DateTime AccrualDate { get; set; }
        public decimal AccrualSum { get; set; }
        public string Kbk { get; set; }
        public string Oktmo { get; set; }
    }
}

using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports
{
    /// <summary>Начислено отделом (Code) по КБК за период (функция reportoperationkbk); PaymentGroup — Id группы платежей.</summary>
    public partial class ReportOperationKbkView : DomainObject
    {
        public int Code { get; set; }
        public long PaymentGroup { get; set; }
        public string Kbk { get; set; }
        public string KbkNote { get; set; }
        public decimal? Price { get; set; }
    }
}

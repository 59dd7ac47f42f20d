/*
 * Report row whose GroupNumber and RowNumber place it in the grouped report, each row carrying its
 * own count, operation sum, penalty, Tax and GosTax amounts.
 */
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Строка отчета об оказании услуг (функция reportoperationmain): RowNumber 0 — итог группы.</summary>
    public partial class ReportOperationView : DomainObject
    {
        public int GroupNumber { get; set; }
        public int RowNumber { get; set; }
        public string Name { get; set; }
        public int OperationCount { get; set; }
        public decimal OperationSum { get; set; }
        public decimal Penalty { get; set; }
        public decimal Tax { get; set; }
        public decimal GosTax { get; set; }
    }
}

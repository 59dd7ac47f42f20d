/*
 * Report row of plain auto-properties filled by column name; since Id is not set from a table,
 * UnitOfWork keeps such rows out of its identity map unless a base table of this name exists.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Операция юридического лица в отчете по формам собственности (функция reportoperationregionokopf).</summary>
    public partial class ReportOperationOkopfView : DomainObject
    {
        public string Name { get; set; }
        public string Inn { get; set; }
        public string Okopf { get; set; }
        public string OperationName { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal OperationSum { get; set; }
        public string Kbk { get; set; }
        public string Oktmo { get; set; }
    }
}

/*
 * Report row that Dapper fills by column name; UnitOfWork tracks it only if the schema has a base
 * table called reportoperationbypersonview, and otherwise returns it untracked and refuses to
 * delete it.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Операции плательщика одного вида, КБК и даты (функция reportoperationbyperson), в порядке группировки отчета.</summary>
    public partial class ReportOperationByPersonView : DomainObject
    {
        public int InspectorateCode { get; set; }
        public long PersonNumber { get; set; }
        public string PersonName { get; set; }
        public string PersonInn { get; set; }
        public long OperationType_Id { get; set; }
        public string OperationName { get; set; }
        public string PaidKBK { get; set; }
        public DateTime OperationDate { get; set; }
        public int OperationCount { get; set; }
        public decimal PaidSum { get; set; }
    }
}

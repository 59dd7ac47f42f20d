/*
 * Data access for payer operations with their prices; the report queries for a period and before
 * it are in OperationViewDAO.Reports.cs.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Operation
{
    /// <summary>Операции плательщиков с их стоимостью.</summary>
    public partial class OperationViewDAO : AbstractDAO<OperationView>
    {
        public OperationViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

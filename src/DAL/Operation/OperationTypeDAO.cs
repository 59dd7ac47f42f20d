/*
 * Data access for operation types; adds nothing to AbstractDAO beyond binding it to the caller's
 * unit of work.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Operation
{
    /// <summary>Виды операций.</summary>
    public partial class OperationTypeDAO : AbstractDAO<OperationType>
    {
        public OperationTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

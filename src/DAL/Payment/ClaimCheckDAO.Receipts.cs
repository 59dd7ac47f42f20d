using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    public partial class ClaimCheckDAO
    {
        /// <summary>Квитанции, выданные с from (включительно) по to (не включая), по номеру.</summary>
        public List<ClaimCheck> GetByOperationDate(DateTime from, DateTime to)
        {
            return Where("operationdate >= @from and operationdate < @to", new { from, to }, "paymentnumber, id");
        }
    }
}

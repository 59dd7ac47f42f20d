using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Operation
{
    /// <summary>Операции плательщика для акта сверки: начисления за период и до него.</summary>
    public partial class OperationViewDAO
    {
        /// <summary>Операции плательщика (по номеру) в инспекции (во всех при null) за период.</summary>
        public List<OperationView> GetOperationCosts(long? inspectorateId, long personNumber, DateTime begin, DateTime end)
        {
            return Where("personnumber = @personNumber and (@inspectorateId::bigint is null or inspectorate_id = @inspectorateId) and operationdate::date between @begin::date and @end::date",
                new { inspectorateId, personNumber, begin, end }, "operationdate, id");
        }

        /// <summary>Стоимость операций плательщика (по Id) в инспекции (во всех при null) до даты.</summary>
        public decimal? GetSumBeforePeriod(long? inspectorateId, long personId, DateTime date)
        {
            return _unitOfWork.Scalar<decimal?>("select coalesce(sum(price), 0) from operationview where person_id = @personId and (@inspectorateId::bigint is null or inspectorate_id = @inspectorateId) and operationdate::date < @date::date",
                new { inspectorateId, personId, date });
        }
    }
}

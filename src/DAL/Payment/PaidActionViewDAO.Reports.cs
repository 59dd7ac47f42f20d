using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Оплаты платных действий плательщика для акта сверки: за период и до него.</summary>
    public partial class PaidActionViewDAO
    {
        /// <summary>Оплаченные платные действия плательщика (по номеру) в инспекции с кодом (во всех при null) за период.</summary>
        public List<PaidActionView> GetPersonPaidActions(int? inspectorateCode, long personNumber, DateTime begin, DateTime end)
        {
            return Where("personnumber = @personNumber and sumpayment > 0 and (@inspectorateCode::int is null or inspectoratecode = @inspectorateCode) and operationdate::date between @begin::date and @end::date",
                new { inspectorateCode, personNumber, begin, end }, "operationdate, id");
        }

        /// <summary>Оплачено плательщиком (по номеру) в инспекции с кодом (во всех при null) до даты.</summary>
        public decimal? GetSumBeforePeriod(int? inspectorateCode, long personNumber, DateTime date)
        {
            return _unitOfWork.Scalar<decimal?>("select coalesce(sum(sumpayment), 0) from paidactionview where personnumber = @personNumber and (@inspectorateCode::int is null or inspectoratecode = @inspectorateCode) and operationdate::date < @date::date",
                new { inspectorateCode, personNumber, date });
        }
    }
}

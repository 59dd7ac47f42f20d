using System;
using System.Collections.Generic;

namespace IS.DaldeNia.DAL.Payment
{
    public partial class PaymentDAO
    {
        /// <summary>Расшифровки документов, оплаченных с from (включительно) по to (не включая), для выгрузки в csv.</summary>
        public List<Platform.Core.Data.Payment> GetByPaymentDate(DateTime from, DateTime to)
        {
            return Where("paymentdocument_id in (select id from paymentdocument where paymentdate >= @from and paymentdate < @to)", new { from, to });
        }
    }
}

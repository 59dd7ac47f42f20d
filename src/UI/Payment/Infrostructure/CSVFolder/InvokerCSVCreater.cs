/*
 * Writes the issued-claims CSV and then the paid-claims CSV from lists prepared by the caller.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.View;

namespace IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder
{
    public class InvokerCSVCreater
    {
        /// <summary>
        /// Runs the two exports in order, so if the first throws, the second file is not written;
        /// each path gets ".csv" appended.
        /// </summary>
        public void GenerateClaimFile (List<ClaimCheck> claimList, List<PaymentViewBuf> paymentList, string filePathClaim, string filePathPayment)
        {
            IssuedClaimCSVFileCreater issuedCreater = new IssuedClaimCSVFileCreater();
            issuedCreater.LoadClaimList(claimList);
            issuedCreater.CreateFile(filePathClaim);

            PayntedClaimCSVFileCreater paynedCreater = new PayntedClaimCSVFileCreater();
            paynedCreater.LoadPaymentList(paymentList);
            paynedCreater.CreateFile(filePathPayment);
        }
    }
}

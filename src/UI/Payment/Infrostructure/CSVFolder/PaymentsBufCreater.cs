/*
 * Converts payment entities into PaymentViewBuf rows for the paid-claims CSV export. For each
 * payment it copies document fields and derives the person name, INN, this payment's share of the
 * document sum and the service code. The operation date comes from a separate lookup through an
 * OperationViewDAO created along with the instance. An optional callback is told the progress
 * after each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IS.DaldeNia.UI.NSI.PersonImport;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enum;
using IS.DaldeNia.Core.Data.View;

using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder;


namespace IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder
{
    public class PaymentsBufCreater
    {
        /// <summary>
        /// Optional callback; when it is null, no progress is reported.
        /// </summary>
        private ProgresDelegate _progressDelegate; 

        /// <summary>
        /// One DAO, created with the instance, serves every operation lookup made by
        /// CreatePaymentsBufList.
        /// </summary>
        OperationViewDAO operatViewDao = new OperationViewDAO(new UnitOfWork(false));

        public PaymentsBufCreater( ProgresDelegate progressDelegate)
        {
            _progressDelegate = progressDelegate;
        }

        /// <summary>
        /// Builds one PaymentViewBuf per payment, in input order. An empty list returns an empty
        /// list and makes no progress calls.
        /// </summary>
        public List<PaymentViewBuf> CreatePaymentsBufList(List<IS.DaldeNia.Platform.Core.Data.Payment> payments)
        {
            List<PaymentViewBuf> payBufList = new List<PaymentViewBuf>();

            for (int i = 0; i < payments.Count; i++)
            {
                var p = payments[i];

                PaymentViewBuf paymentBuf = new PaymentViewBuf();
                paymentBuf.InsertPayntedDate = p.PaymentDocument.PresentationDate;
                paymentBuf.InspectorateCode = p.PaymentDocument.Inspectorate.Code;
                paymentBuf.PaymentType = p.PaidAction.PaidActionType.PaymentGroup.Name;
                paymentBuf.PayntedDate = p.PaymentDocument.PaymentDate;
                paymentBuf.PersonName = GetPersonsName(p);
                paymentBuf.INN = GetPersonINN(p);
                paymentBuf.Summa = GetPaymentsSumma(p);
                paymentBuf.CodService = GetPaymentsCode(p);
                paymentBuf.BankName = p.PaymentDocument.BankPayment;

                // Looked up separately because the paid action carries only the operation id; the
                // result may be null.
                OperationView operat = GetOperationView(p);

                paymentBuf.OperationDate = GetServicesDate(operat);

                paymentBuf.Price = GetServicesPrice(p);

                paymentBuf.DocumentNumber = p.PaymentDocument.Number;

                payBufList.Add(paymentBuf);
                if (_progressDelegate != null)
                {
                    // Called after each row with a zero-based index, so the last call is (Count −
                    // 1, Count).
                    _progressDelegate(i,payments.Count);
                }
            }
            
            return payBufList;
        }

        private decimal? GetServicesPrice(IS.DaldeNia.Platform.Core.Data.Payment pay)
        {
             if (pay!=null)
             {
                 return pay.Price;                 
             }
             return null;         
        }

        private static DateTime? GetServicesDate(OperationView operat)
        {
            if (operat != null)
            {
                return operat.OperationDate;
            }
            return null;
        }

        /// <summary>
        /// No database lookup happens when the paid action has no operation id.
        /// </summary>
        private OperationView GetOperationView(IS.DaldeNia.Platform.Core.Data.Payment pay)
        {
            if (pay.PaidAction.Operation_Id != null)
            {
                 return operatViewDao.GetByIdOrNull((int)pay.PaidAction.Operation_Id);                
            }
            return null;
        }


        private static string GetPaymentsCode(IS.DaldeNia.Platform.Core.Data.Payment pay)
             
        {
            // AlternativeCode is used whenever it is non-null, even if it is empty.
            if (pay.PaidAction.PaidActionType.AlternativeCode != null)
            {
                return pay.PaidAction.PaidActionType.AlternativeCode;
                
            }
            return pay.PaidAction.PaidActionType.Code;
        }

        /// <summary>
        /// Сумма всей квитанции / (колличеству работ в квитанции)
        /// </summary>
        private static decimal? GetPaymentsSumma(IS.DaldeNia.Platform.Core.Data.Payment pay)
        {
            // With one payment on the document, a sum above this payment's price gives the action
            // type's list price; otherwise the document sum is returned. A null price makes the
            // comparison false, so the document sum is used.
            if (pay.PaymentDocument.Payment.Count == 1)
            {
                 if (pay.PaymentDocument.MoneySum > pay.Price)
                 {
                     return pay.PaidAction.PaidActionType.Price;
                 }
                 return pay.PaymentDocument.MoneySum;
            }
            else if (pay.PaymentDocument.Payment.Count > 1)
            {
                List<IS.DaldeNia.Platform.Core.Data.Payment> paylist = pay.PaymentDocument.Payment.ToList();

                // Sum skips null prices.
                decimal? servicesPrisesum = paylist.Sum(e=>e.Price);

                // A document sum equal to or above the total price gives each payment its type's
                // list price. A shortfall is split evenly, so 240 over three payments priced 100
                // gives 80 each.
                if (pay.PaymentDocument.MoneySum == servicesPrisesum)
                {
                    return pay.PaidAction.PaidActionType.Price;
                }
                if (pay.PaymentDocument.MoneySum > servicesPrisesum)
                {
                    return pay.PaidAction.PaidActionType.Price;
                }
                if (pay.PaymentDocument.MoneySum < servicesPrisesum)
                {
                    return pay.PaymentDocument.MoneySum / paylist.Count;
                }
            }
            // Reached when the document has no payments, or when MoneySum or the price total is
            // null, since every lifted comparison is then false.
            return 0;
           
        }
        

        private static string GetPersonsName(IS.DaldeNia.Platform.Core.Data.Payment pay)        
        {
            // A physical person becomes "Surname Firstname Middlename" joined by spaces; a missing
            // part leaves its spaces in place.
            if (pay.PaymentDocument.Person is PhysicalPerson)
            {
               string lastname = ((PhysicalPerson)pay.PaymentDocument.Person).Surname;
               string firstname = ((PhysicalPerson)pay.PaymentDocument.Person).Firstname;
               string patronymic = ((PhysicalPerson)pay.PaymentDocument.Person).Middlename;
               return lastname +" " + firstname + " " + patronymic;                
            }

            if (pay.PaymentDocument.Person is IS.DaldeNia.Core.Data.JuridicalPerson)
            {
                return ((IS.DaldeNia.Core.Data.JuridicalPerson)pay.PaymentDocument.Person).Name;                
            }       
            // Any other person type yields an empty name.
            return "";
        }

        private string GetPersonINN(IS.DaldeNia.Platform.Core.Data.Payment pay)
        {
            string personINN = pay.PaymentDocument.Person.Inn;
              // A null or whitespace INN becomes an empty string; a null Person throws before this
              // check.
              if (!String.IsNullOrWhiteSpace(personINN))
              {
                  return personINN;
              }
              return "";            
        }
    }
}

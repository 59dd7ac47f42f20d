/*
 * Reads payment-document rows from the personpaymentview view through the inherited Where helper,
 * and payer rows from allpersonview through the unit of work's Query. Optional filters are passed
 * as SQL parameters. A null parameter switches its condition off inside the query, so one
 * statement covers every combination. Lists of documents put the latest payment date first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Строки платежных документов (personpaymentview) и плательщики (allpersonview).</summary>
    public partial class PaymentDocumentViewDAO : AbstractDAO<PersonPaymentView>
    {
        public PaymentDocumentViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public IEnumerable<PersonPaymentView> GetAllPaymentByPersonNumber(long personNumber)
        {
            // Rows with the same payment date come out in descending id order, so the order is the
            // same on every call.
            return Where("personnumber = @personNumber", new { personNumber }, "datepay desc, id desc");
        }

        /// <summary>Все документы инспекции (null — всех) с датами оплаты и предъявления в заданных пределах.</summary>
        public IList<PersonPaymentView> GetAllPayment(long? inspectorateId, DateTime? payFrom, DateTime? payTo, DateTime? presentationFrom, DateTime? presentationTo)
        {
            // Each parameter is cast so the database can type it even when its value is null.
            // Dates are cut to the day, and an upper bound D becomes "before D + 1", so the whole
            // of day D is included whatever time of day was passed.
            return Where(@"(cast(@inspectorateId as bigint) is null or inspectorate_id = @inspectorateId)
                and (cast(@payFrom as timestamp) is null or datepay >= cast(@payFrom as date))
                and (cast(@payTo as timestamp) is null or datepay < cast(@payTo as date) + 1)
                and (cast(@presentationFrom as timestamp) is null or datepresentation >= cast(@presentationFrom as date))
                and (cast(@presentationTo as timestamp) is null or datepresentation < cast(@presentationTo as date) + 1)",
                new { inspectorateId, payFrom, payTo, presentationFrom, presentationTo }, "datepay desc, id desc");
        }

        /// <summary>Плательщик с данными о платежах версии <paramref name="version"/>, или null.</summary>
        public AllPersonView GetAllPersonView(long personId, string version)
        {
            // Null when the payer has no row for that version.
            return _unitOfWork.Query<AllPersonView>("select * from allpersonview where id = @personId and version = @version",
                new { personId, version }).FirstOrDefault();
        }

        /// <summary>
        /// Плательщики с данными о платежах версии <paramref name="version"/>; инспекция (null — все) — та, где у плательщика
        /// есть документы или начисления; onlyWithPayment — только имеющие платежные документы.
        /// </summary>
        public IEnumerable<AllPersonView> GetAllPerson(bool onlyWithPayment, long? inspectorateId, string version)
        {
            // With onlyWithPayment false the second condition always holds. A payer matches an
            // inspectorate when they have either a payment document or a paid action there.
            // Sorting by id after the full name keeps payers with the same name in a fixed order.
            return _unitOfWork.Query<AllPersonView>(@"select * from allpersonview a where a.version = @version
                and (not @onlyWithPayment or exists (select 1 from paymentdocument d where d.person_id = a.id))
                and (cast(@inspectorateId as bigint) is null
                     or exists (select 1 from paymentdocument d where d.person_id = a.id and d.inspectorate_id = @inspectorateId)
                     or exists (select 1 from paidaction p where p.person_id = a.id and p.inspectorate_id = @inspectorateId))
                order by a.fullname, a.id", new { onlyWithPayment, inspectorateId, version });
        }

        public List<PersonPaymentView> GetPaymentsByNumber(string number)
        {
            return Where("number = @number", new { number });
        }

        /// <summary>Другие документы плательщика с тем же номером и суммой.</summary>
        public List<PersonPaymentView> GetEquelsPaymentByPersonNumber(long personNumber, string number, decimal moneySum, long excludeId)
        {
            // The id test keeps the document being checked out of its own list of duplicates.
            return Where("personnumber = @personNumber and number = @number and moneysum = @moneySum and id <> @excludeId",
                new { personNumber, number, moneySum, excludeId });
        }
    }
}

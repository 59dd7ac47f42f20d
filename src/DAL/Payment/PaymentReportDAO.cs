/*
 * Reads payment report rows by calling PostgreSQL report functions through Dapper on the
 * connection of the unit of work passed in. Every method builds one select with anonymous-object
 * parameters and returns the rows as a fully read list. Most take a nullable inspectorate id and a
 * date period. The DER20 methods share one query template and differ only in the kind filter and
 * in the column aliases that match each view class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Данные отчетов по платежам: функции report* из 03_reports.sql; строки отчетов не отслеживаются.</summary>
    public partial class PaymentReportDAO
    {
        /// <summary>
        /// Connection holder shared by every query below; the class neither opens nor disposes it.
        /// </summary>
        public UnitOfWork _unitOfWork;

        /// <summary>
        /// The unit of work's lifetime belongs to the caller, who must keep it open for as long as
        /// reports are read.
        /// </summary>
        public PaymentReportDAO(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// ToList reads every row before returning, so the result does not depend on the connection
        /// once the method ends.
        /// </summary>
        protected List<T> Rows<T>(string sql, object param) => _unitOfWork.Connection.Query<T>(sql, param).ToList();

        /// <summary>
        /// Template for string.Format: {0} is the alias prefix and {1} the suffix, so Dapper maps
        /// q1..q4 to properties by name. ("N", "") gives NI, NII, NIII, NIV; ("", "Quarter") gives
        /// IQuarter … IVQuarter.
        /// </summary>
        const string Der = "select shortprintname, q1 as {0}I{1}, q2 as {0}II{1}, q3 as {0}III{1}, q4 as {0}IV{1} from reportder(@year) where kind = @kind";

        /// <summary>
        /// kind picks the row set of reportder for this view; the first three views take the
        /// "N"-prefixed aliases.
        /// </summary>
        public List<DER20_1View> ReportOperationDER20_1(int year) => Rows<DER20_1View>(string.Format(Der, "N", ""), new { year, kind = 1 });
        public List<DER20_2View> ReportOperationDER20_2(int year) => Rows<DER20_2View>(string.Format(Der, "N", ""), new { year, kind = 2 });
        public List<DER20_3View> ReportOperationDER20_3(int year) => Rows<DER20_3View>(string.Format(Der, "N", ""), new { year, kind = 3 });
        /// <summary>
        /// Kind 4 uses the "Quarter" suffix aliases instead of the prefix.
        /// </summary>
        public List<DER20_4View> ReportOperationDER20_4(int year) => Rows<DER20_4View>(string.Format(Der, "", "Quarter"), new { year, kind = 4 });
        /// <summary>
        /// Kind 5 is written out in full because its quarters are cast to int and aliased
        /// CountIQuarter … CountIVQuarter.
        /// </summary>
        public List<DER20_5View> ReportOperationDER20_5(int year) =>
            Rows<DER20_5View>("select shortprintname, q1::int as CountIQuarter, q2::int as CountIIQuarter, q3::int as CountIIIQuarter, q4::int as CountIVQuarter from reportder(@year) where kind = 5", new { year });

        /// <summary>Услуги отдела (всех отделов при null) по строкам отчета; строки (1,5) и (3,3) есть всегда.</summary>
        public List<ReportOperationView> ReportOperationMain(long? inspectorateId, DateTime begin, DateTime end) =>
            Rows<ReportOperationView>("select * from reportoperationmain(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });

        /// <summary>
        /// Has no inspectorate filter; the ::date casts drop the time of day from both bounds, as
        /// in the other period queries.
        /// </summary>
        public List<ReportOperationKbkView> ReportOperationKbk(DateTime begin, DateTime end) =>
            Rows<ReportOperationKbkView>("select * from reportoperationkbk(@begin::date, @end::date)", new { begin, end });

        /// <summary>
        /// inspectorateId is not nullable here, so an office must always be given.
        /// </summary>
        public List<ReportPaymentNVView> ReportPaymentNV(long inspectorateId, DateTime begin, DateTime end) =>
            Rows<ReportPaymentNVView>("select * from reportpaymentnv(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });

        public List<ReportPaymentNVUView> ReportPaymentNVU(DateTime begin, DateTime end) =>
            Rows<ReportPaymentNVUView>("select * from reportpaymentnvu(@begin::date, @end::date)", new { begin, end });

        /// <summary>
        /// A null inspectorateId is passed to the function as SQL NULL.
        /// </summary>
        public List<ReportPaymentSDView> ReportPaymentSD(long? inspectorateId, DateTime begin, DateTime end) =>
            Rows<ReportPaymentSDView>("select * from reportpaymentsd(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });

        /// <summary>Плательщики отдела (всех при null) по группе платежей (всех групп при null).</summary>
        public List<ReportPaymentPayerView> ReportPaymentPayer(long? inspectorateId, DateTime begin, DateTime end, long? paymentGroupId) =>
            Rows<ReportPaymentPayerView>("select * from reportpaymentpayer(@inspectorateId, @begin::date, @end::date, @paymentGroupId)", new { inspectorateId, begin, end, paymentGroupId });

        /// <summary>personType: 0 — все, 1 — физические лица, 2 — юридические.</summary>
        public List<ReportOperationByPersonView> ReportOperationByPerson(long? inspectorateId, DateTime begin, DateTime end, int personType) =>
            Rows<ReportOperationByPersonView>("select * from reportoperationbyperson(@inspectorateId, @begin::date, @end::date, @personType)", new { inspectorateId, begin, end, personType });

        /// <summary>
        /// The operation and accrual OKOPF reports share one signature and differ only in the
        /// function and view.
        /// </summary>
        public List<ReportOperationOkopfView> ReportOperationRegionOkopf(long? inspectorateId, DateTime begin, DateTime end) =>
            Rows<ReportOperationOkopfView>("select * from reportoperationregionokopf(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });

        public List<ReportAccrualOkopfView> ReportAccrualRegionOkopf(long? inspectorateId, DateTime begin, DateTime end) =>
            Rows<ReportAccrualOkopfView>("select * from reportaccrualregionokopf(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });

        /// <summary>Число действующих инспекторов отдела и дел об административных правонарушениях с его начислениями за период.</summary>
        public (int InspectorCount, int AdmViolationCount) ReportConsolidatedCounts(long inspectorateId, DateTime begin, DateTime end) =>
            _unitOfWork.Connection.QuerySingle<(int, int)>("select * from reportconsolidatedcounts(@inspectorateId, @begin::date, @end::date)", new { inspectorateId, begin, end });
    }
}

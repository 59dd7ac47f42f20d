/*
 * Holds the template file names as constants in an abstract class, so the class is never
 * instantiated. Because they are const, their values are compiled into the code that uses them,
 * and any caller built against an old value keeps it until rebuilt.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>Имена файлов шаблонов Excel (SpreadsheetML 2003) в папке шаблонов.</summary>
    public abstract class ReportTemplateConsts
    {
        public const string ReportOperationConsolidated = "ReportOperationConsolidated.xml";
        /// <summary>
        /// This has the same stem as the DER20_1View to DER20_5View rows.
        /// </summary>
        public const string ReportOperationDER = "ReportOperationDER.xml";
        public const string ReportOperationRegional = "ReportOperationRegional.xml";
        /// <summary>
        /// This and ReportOperationRegionalModule extend the ReportOperationRegional name, but each
        /// is a separate file that must exist in the template folder.
        /// </summary>
        public const string ReportOperationRegionalKbk = "ReportOperationRegionalKbk.xml";
        public const string ReportOperationRegionalModule = "ReportOperationRegionalModule.xml";
        public const string ReportPaymentPayer = "ReportPaymentPayer.xml";
        /// <summary>
        /// This and the next line share their stems with ReportPaymentNVView and
        /// ReportPaymentNVUView.
        /// </summary>
        public const string ReportPaymentNV = "ReportPaymentNV.xml";
        public const string ReportPaymentNVU = "ReportPaymentNVU.xml";
        public const string ReportPaymentSD = "ReportPaymentSD.xml";
        public const string ReportOperationTypePayment = "ReportOperationTypePayment.xml";
        public const string ReportPaymentDuties = "ReportPaymentDuties.xml";
        /// <summary>
        /// This is the only name here without the "Report" prefix, so a lookup that assumes the
        /// prefix would miss it.
        /// </summary>
        public const string PaymentsComparisonAct = "PaymentsComparisonAct.xml";
        public const string ReportOperationOkopf = "ReportOperationOkopf.xml";
        public const string ReportAccrualOkopf = "ReportAccrualOkopf.xml";
        public const string ReportOperationByPerson = "ReportOperationByPerson.xml";
    }
}

/*
 * Keeps static, process-wide parameter sets and templates for three payment reports and builds
 * report values from a register row. A caller builds a ParameterPolyclinicReport, registers it
 * with Report_PolyclinicReportDetail so ReportHelper.Report_WriteToFile can find it by template
 * code, and takes a per-patient template copy from SetDataToRepertoryPolyclinicReportDetail. The
 * private constructor leaves only the static members usable, and every report shares one parameter
 * list per code.
 */
using System;
using IS.DaldeNia.Core.Data.Domain.Payment;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;

namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    /// <summary>Параметры и шаблоны отчетов по реестрам оплаты: сводная диаграмма осмотров, детализация поликлиники, счет.</summary>
    public sealed class PaymentReportServer : PaymentReportParameters
    {
        private PaymentReportServer()
        {
        }

        public static ReportParameterList ConsolidatedReport_CheckupDiagram_Sh { get; set; } = new ReportParameterList(Repertory.ConsolidatedReport_CheckupDiagram.Code);

        public static ParameterPolyclinicReport ParameterPolyclinicReportDetail { get; set; }
        public static PolyclinicReport PolyclinicReportDetail { get; } = new PolyclinicReport();
        public static ReportParameterList PolyclinicReportDetail_Sh { get; set; } = new ReportParameterList(Repertory.PolyclinicReportDetail.Code);

        /// <summary>
        /// new marks that this static property hides the inherited nested type of the same name.
        /// </summary>
        public static new ParameterScorerReportDetail ParameterScorerReportDetail { get; set; }
        public static ReportParameterList ScorerReportDetail_Sh { get; set; } = new ReportParameterList(Repertory.ScorerReportDetail.Code);

        public static bool ScorerReportDetail_singleLine
        {
            // Reads and writes the flag on whatever list ScorerReportDetail_Sh holds now, so
            // replacing that list also replaces the flag.
            get => ScorerReportDetail_Sh.singleLine;
            set => ScorerReportDetail_Sh.singleLine = value;
        }

        /// <summary>Шаблон счета или null, если его нет в базе.</summary>
        public static Repertory Repertory_Report_ScorerReportDetail
        {
            get
            {
                // Each access creates and disposes its own ReportBll; unlike
                // ReportHelper.GetTemplate, a missing template gives null here rather than an
                // exception.
                using (var bll = new ReportBll()) return bll.GetReportTemplate(Repertory.ScorerReportDetail);
            }
        }

        public static ParameterPolyclinicReport ParameterMethodPolyclinicReportDetail(PaymentDetail paymentDetail, string fio, string fullName,
                                                                                      string address, DateTime beginDate, DateTime endDate)
        {
            // Document joins trimmed series and number and drops the separating space when either
            // is empty: " 45 09 " with a null number gives "45 09"; both dates print as
            // dd.MM.yyyy.
            return new ParameterPolyclinicReport
            {
                Patient = fio,
                Document = ((paymentDetail.PersonSerdoc ?? "").Trim() + " " + (paymentDetail.PersonPassport ?? "").Trim()).Trim(),
                CaseNumber = paymentDetail.PaymentMedCase?.CaseNumber,
                MedicalInstitution = fullName,
                Address = address,
                Period = string.Format("с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate)
            };
        }

        /// <summary>Делает parameters параметрами отчета поликлиники.</summary>
        public static void Report_PolyclinicReportDetail(ParameterPolyclinicReport parameters)
        {
            var sh = PolyclinicReportDetail_Sh;
            // A property can't be passed by ref, so the list goes through a local and is assigned
            // back afterwards.
            ReportHelper.AddParameterListPayment(ref sh, parameters, PolyclinicReportDetail);
            PolyclinicReportDetail_Sh = sh;
        }

        /// <summary>Шаблон отчета поликлиники для строки реестра (файл на каждого пациента).</summary>
        public static Repertory SetDataToRepertoryPolyclinicReportDetail(PaymentDetail paymentDetail)
        {
            // The copy is marked with the row id and surname so each patient gets a separate
            // subject; a null Person leaves just the id and "_".
            return ReportHelper.GetTemplate(Repertory.PolyclinicReportDetail).CopyFor(paymentDetail.Id + "_" + paymentDetail.Person?.LAST_NAME);
        }

        /// <summary>Не больше length символов text с позиции start (за пределами строки — пусто).</summary>
        public static string GetSubstrByLenth(string text, int start, int length)
        {
            if (text == null || start >= text.Length) return "";
            // E.g. ("abcdef", 4, 5) gives "ef" because only two characters remain, and ("abc", 3,
            // 2) gives "" from the check above.
            return text.Substring(start, Math.Min(length, text.Length - start));
        }
    }
}

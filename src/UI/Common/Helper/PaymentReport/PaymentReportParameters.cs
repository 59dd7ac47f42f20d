/*
 * Holds the parameter classes whose public properties become report template fields, each paired
 * with a class whose Title serves as that report's initial values. PaymentReportServer derives
 * from this abstract class to reach the nested types by their short names. The values are read by
 * reflection in ReportHelper.GetParameters, so property names are what templates refer to.
 */
namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    /// <summary>
    /// Наборы параметров отчетов и их исходные значения (заголовки). Вынесены в базовый класс PaymentReportServer,
    /// поэтому имя типа ParameterScorerReportDetail и одноименное статическое свойство сервера не мешают друг другу.
    /// </summary>
    public abstract class PaymentReportParameters
    {
        /// <summary>
        /// Each public property, including every nullable X field, turns into a {Name} field by
        /// name; a null value fills as an empty string.
        /// </summary>
        public class ParameterConsolidatedReportCheckupDiagram
        {
            public string Year { get; set; }
            public bool ParameterRepeat { get; set; }
            public string DistrictName { get; set; }
            public int? X2013_1 { get; set; }
            public int? X2013_2 { get; set; }
            public int? X2013_3 { get; set; }
            public int? X2013_4 { get; set; }
            public int? X2013_5 { get; set; }
            public int? X2013_6 { get; set; }
            public int? X2013_7 { get; set; }
            public int? X2013_8 { get; set; }
            public int? X2013_9 { get; set; }
            public int? X2013_10 { get; set; }
            public int? X2013_11 { get; set; }
            public int? X2014_2 { get; set; }
            public int? X2014_3 { get; set; }
            public int? X2014_4 { get; set; }
            public int? X2014_5 { get; set; }
            public int? X2014_6 { get; set; }
            public int? X2014_7 { get; set; }
            public int? X2014_8 { get; set; }
        }

        /// <summary>
        /// Used as the initial-values source, so its Title only fills {Title} when the parameter
        /// set has no property of that name.
        /// </summary>
        public class ConsolidatedReportCheckupDiagram
        {
            public string Title => "Сводный отчет: диаграмма осмотров";
        }

        /// <summary>
        /// All properties are strings filled by ParameterMethodPolyclinicReportDetail, so they
        /// print exactly as built there.
        /// </summary>
        public class ParameterPolyclinicReport
        {
            public string Patient { get; set; }
            public string Document { get; set; }
            public string CaseNumber { get; set; }
            public string MedicalInstitution { get; set; }
            public string Address { get; set; }
            public string Period { get; set; }
        }

        public class PolyclinicReport
        {
            public string Title => "Детализация реестра поликлиники";
        }

        /// <summary>
        /// Property names map straight to template fields; renaming one leaves the old {Name}
        /// unfilled in templates that use it.
        /// </summary>
        public class ParameterScorerReportDetail
        {
            public string SerdocNumSado { get; set; }
            public string FORM_N_034_U { get; set; }
            public string FORM_TYPE_PATIENT { get; set; }
            public string Patient { get; set; }
            public string MedInsurance { get; set; }
            public string Telephone { get; set; }
            public string MedicalInstitution { get; set; }
            public string Doctor { get; set; }
            public string Payee { get; set; }
            public string Statement { get; set; }
        }

        public class ScorerReportDetail
        {
            public string Title => "Счет по случаю оказания медицинской помощи";
        }
    }
}

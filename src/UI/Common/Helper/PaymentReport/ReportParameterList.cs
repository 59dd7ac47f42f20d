namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    /// <summary>
    /// Параметры шаблона отчета с кодом Code: набор параметров (Parameters) и исходные значения отчета (IniValue,
    /// заголовок и т. п.). singleLine — каждое поле печатается одной строкой (списки — через "; ").
    /// </summary>
    public class ReportParameterList
    {
        public ReportParameterList(string code)
        {
            Code = code;
        }

        public string Code { get; }
        public object Parameters { get; set; }
        public object IniValue { get; set; }
        public bool singleLine { get; set; }
    }
}

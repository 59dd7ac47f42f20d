using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Плательщик в отчете о поступлении (функция reportpaymentpayer): остаток денег на начало, поступило, зачтено, остаток на конец.</summary>
    public partial class ReportPaymentPayerView : DomainObject
    {
        public int InspectorateCode { get; set; }
        public string PersonName { get; set; }
        public string Inn { get; set; }
        public decimal BeforePaymentSum { get; set; }
        public decimal PeriodPaymentSum { get; set; }
        public decimal PeriodActionSum { get; set; }
        public decimal AfterPaymentSum { get; set; }
        public string KBK { get; set; }
    }
}

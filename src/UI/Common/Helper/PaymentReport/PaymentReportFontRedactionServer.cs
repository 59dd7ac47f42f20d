using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Payment;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;

namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    /// <summary>Детализация реестра для фонда: отчет на каждый район (код территории строк реестра).</summary>
    public static class PaymentReportFontRedactionServer
    {
        public class ParameterFundReportDetail
        {
            public List<PaymentDetail> ReportDataSource { get; set; }
        }

        public class FundReportDetail
        {
            public string Title => "Детализация реестра для фонда по району";
        }

        /// <summary>Район отчета и строки реестра с его кодом территории.</summary>
        public class FundRegion
        {
            public string RegionCode { get; set; }
            public int RegionID { get; set; }
            public List<PaymentDetail> Details { get; set; }

            public IEnumerable<string> Rows => Details.Select((d, i) => string.Format("{0}. {1} {2} {3}; случай № {4}; {5}",
                i + 1, d.Person?.LAST_NAME, d.Person?.FIRST_NAME, d.Person?.MIDDLE_NAME, d.PaymentMedCase?.CaseNumber,
                ((d.PersonSerdoc ?? "").Trim() + " " + (d.PersonPassport ?? "").Trim()).Trim()));
        }

        public static ReportParameterList FundReportDetail_Sh { get; set; } = new ReportParameterList(Repertory.FundReportDetail.Code);

        public static Repertory Repertory_Report_FundReportDetail => ReportHelper.GetTemplate(Repertory.FundReportDetail);

        /// <summary>Район с кодом regionCode и строки текущего набора параметров отчета (ReportDataSource) этого района.</summary>
        public static FundRegion FundReportDetailGetCurRegion(string regionCode, int regionID)
        {
            var code = int.Parse(regionCode);
            var details = (FundReportDetail_Sh.Parameters as ParameterFundReportDetail)?.ReportDataSource ?? new List<PaymentDetail>();
            int parsed;
            return new FundRegion
            {
                RegionCode = regionCode,
                RegionID = regionID,
                Details = details.Where(d => int.TryParse(d.TerritoryCode, out parsed) && parsed == code).ToList()
            };
        }

        /// <summary>Шаблон после печати района: тот же текст, помеченный районом (каждый район печатается с одного шаблона).</summary>
        public static Repertory SetDataToRepertory(Repertory repertory, FundRegion curRegion, string regionName)
        {
            return repertory.CopyFor(curRegion.RegionCode + " " + regionName);
        }
    }
}

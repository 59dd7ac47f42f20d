using System;
using System.Globalization;
using System.IO;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;

namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    public static class PrintReportHelper
    {
        /// <summary>
        /// Печатает (пишет в файл) отчет фонда по району curRegion из шаблона data: поля района, его строки реестра,
        /// фонд fundID (справочник Okpo) и дата печати printDate. scanFileSh — копия отчета кладется и в папку Scan
        /// (для архива сканов). Возвращает путь файла.
        /// </summary>
        public static string PrintReport_FirstValue(UnitOfWork unitOfWork, DateTime printDate, string data,
                                                    PaymentReportFontRedactionServer.FundRegion curRegion, string regionName, int fundID, bool scanFileSh)
        {
            var sh = PaymentReportFontRedactionServer.FundReportDetail_Sh;
            var fund = DictionaryManager.Read(unitOfWork, NsiTables.Okpo, fundID.ToString(CultureInfo.InvariantCulture));
            var parameters = ReportHelper.GetParameters(sh.singleLine, curRegion,
                new { RegionName = regionName, Fund = fund?.GetPrintString() ?? fundID.ToString(), PrintDate = printDate.Date }, sh.IniValue);
            var path = ReportHelper.WriteToFile(ReportHelper.Fill(data, parameters), Repertory.FundReportDetail.Code, curRegion.RegionCode);
            if (scanFileSh)
                File.Copy(path, Path.Combine(Directory.CreateDirectory(Path.Combine(ClientOptionManager.OutputFolder, "Scan")).FullName, Path.GetFileName(path)), true);
            return path;
        }
    }
}

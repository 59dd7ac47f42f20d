/*
 * Turns a list of ClaimCheck records into semicolon-separated text with a nine-column header and
 * one line per claim. LoadClaimList must be called before CreateFile; otherwise CreateString
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Common;

namespace IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder
{
    public class IssuedClaimCSVFileCreater : AbstractCSVFileCreater
    {
        List<ClaimCheck> claimList;

        public void LoadClaimList(List<ClaimCheck> claimList)
        {
            this.claimList = claimList;
        }

        internal override string CreateString()
        {
            if (claimList == null)
            {
                throw new Exception("Ошибка - отсутствует список квитанций.");
            }

            string resString = "Код района;Название района;Наименование организации или частного лица;ИНН;Дата выдачи;Номер;КБК;Сумма;ОКТМО" + Environment.NewLine;

            foreach (ClaimCheck claim in claimList)
            {
                int rayonNumber;
                // A region number that does not parse as an int stops the whole export with an
                // exception, and no partial text is returned.
                if (!int.TryParse(claim.RayonNumber, out rayonNumber))
                {
                    throw new Exception("Неверно указан номер района " + claim.RayonNumber + " номер района должен быть положительным числом.");
                }

                // The parsed number selects both the export code and the region name.
                string str = NowgorodSwitcher.GetRayonExportCodeByRayonNumber(rayonNumber).ToString() + separator;
                str += NowgorodSwitcher.GetRayonNameByRayonNumber(rayonNumber) + separator;
                // Only the person name goes through Text quoting; the other fields are written as
                // they are.
                str += Text(claim.PersonName)+ separator;
                str += claim.INN + separator;
                str += DateHelper.GetDate(claim.OperationDate) + separator;
                str += claim.UniqueNumberKV + separator;
                str += claim.KBK + separator;
                str += claim.Summa.ToString() + separator;
                str += claim.OKTMO;
                // Each line ends with a newline, so the finished text ends with one too.
                resString += str + Environment.NewLine;
            }
            return resString;
        }
    }
}

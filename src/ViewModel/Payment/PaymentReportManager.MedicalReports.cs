/*
 * Builds parameter sets and text fragments for payment reports and passes them to shared report
 * state before the report templates are printed or written out. Most report methods read a static
 * parameter list from PaymentReportServer or PaymentReportFontRedactionServer, extend it through
 * ReportHelper.AddParameterListPayment by ref, and store it back before filling detail parameters
 * and producing the report. The Util and Get_ helpers turn PaymentDetail, PaymentInform and Person
 * data into names, doctor print strings and identity-document lines. They resolve codes through
 * DictionaryManager and doctor ids through ViewModelPaymentBase.PATIENT_CACHE.
 * Util_SelectOnlyRefuseRow instead drives the refuse filter views, switching their change triggers
 * off while it applies column filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.BLL.Payment;
using IS.DaldeNia.Core.Data.Domain.NSI;
using IS.DaldeNia.Core.Data.Domain.Payment;
using IS.DaldeNia.Core.Data.Domain.Payment.DTO;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;
using IS.DaldeNia.UI.Common.Helper;
using IS.DaldeNia.UI.Common.Helper.PaymentReport;
using IS.DaldeNia.UI.Common.View.Payment;
using IS.DaldeNia.UI.Payment.Views;

namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
        /// <summary>
        /// Copies the summary's year, the repeat flag, a district label and the X2013_1–X2013_11
        /// and X2014_2–X2014_8 values into a new parameter object. It appends that object to the
        /// shared checkup-diagram parameter list, then writes the report template to file. The
        /// parameter object is registered before the template is fetched and written.
        /// </summary>
        public static void PaymentReport_ConsolidatedReport_ChekupDiagram(bool parameterRepeat, CheckupDiagramViewConsolidatedReport summaryResult)
        {
            var parameters = new PaymentReportServer.ParameterConsolidatedReportCheckupDiagram();
            var parameterIniValue = new PaymentReportServer.ConsolidatedReportCheckupDiagram();

            // A null Year gives an empty string, otherwise its number as text, e.g. 2014 becomes
            // "2014".
            parameters.Year = summaryResult.Year != null ? summaryResult.Year.Value.ToString() : string.Empty;

            parameters.ParameterRepeat = parameterRepeat;
            // A null district code is looked up as an empty code. A code missing from the
            // dictionary leaves only the code itself.
            var districtCode = summaryResult.District_Code ?? "";
            // A null NAME concatenates as empty, so a missing code such as "05" yields " 05" with
            // a leading space, while a found name N yields "N 05".
            parameters.DistrictName = DictionaryManager.GetDictionaryItem(NsiTables.District, districtCode)?.NAME + " " +
                                      districtCode;

            parameters.X2013_1 = summaryResult.X2013_1;
            parameters.X2013_2 = summaryResult.X2013_2;
            parameters.X2013_3 = summaryResult.X2013_3;
            parameters.X2013_4 = summaryResult.X2013_4;
            parameters.X2013_5 = summaryResult.X2013_5;
            parameters.X2013_6 = summaryResult.X2013_6;
            parameters.X2013_7 = summaryResult.X2013_7;
            parameters.X2013_8 = summaryResult.X2013_8;
            parameters.X2013_9 = summaryResult.X2013_9;
            parameters.X2013_10 = summaryResult.X2013_10;
            parameters.X2013_11 = summaryResult.X2013_11;

            parameters.X2014_2 = summaryResult.X2014_2;
            parameters.X2014_3 = summaryResult.X2014_3;
            parameters.X2014_4 = summaryResult.X2014_4;
            parameters.X2014_5 = summaryResult.X2014_5;
            parameters.X2014_6 = summaryResult.X2014_6;
            parameters.X2014_7 = summaryResult.X2014_7;
            parameters.X2014_8 = summaryResult.X2014_8;

            // The shared list is read into a local so it can be passed by ref, and the result is
            // assigned back right after; without that write-back a list replaced by the helper
            // would be lost.
            var paramCheckupDigramSh = PaymentReportServer.ConsolidatedReport_CheckupDiagram_Sh;

            ReportHelper.AddParameterListPayment<PaymentReportServer.ParameterConsolidatedReportCheckupDiagram>(ref paramCheckupDigramSh, parameters, parameterIniValue);
            PaymentReportServer.ConsolidatedReport_CheckupDiagram_Sh = paramCheckupDigramSh;

            Repertory reportTemplate;
            // The template is fetched inside the using block, so the ReportBll is disposed before
            // the file is written; a null template means nothing is written and no error is
            // raised.
            using (var reportRepository = new ReportBll())
            { reportTemplate = reportRepository.GetReportTemplate(Repertory.ConsolidatedReport_CheckupDiagram); }
            if (reportTemplate != null)
            { ReportHelper.Report_WriteToFile(reportTemplate.Data, Repertory.ConsolidatedReport_CheckupDiagram); }
        }

        /// <summary>
        /// Writes the same checkup-diagram template to file as the method above, but registers no
        /// parameters, so the shared parameter list is left as it is.
        /// </summary>
        public static void PaymentReport_ConsolidatedReport_ChekupDiagram_Excel(CheckupDiagramViewConsolidatedReport summaryResult)
        {
           
            Repertory reportTemplate;
            using (var reportRepository = new ReportBll())
            { reportTemplate = reportRepository.GetReportTemplate(Repertory.ConsolidatedReport_CheckupDiagram); }
            if (reportTemplate != null)
            { ReportHelper.Report_WriteToFile(reportTemplate.Data, Repertory.ConsolidatedReport_CheckupDiagram); }
        }

        /// <summary>
        /// Collects the territory codes of the details as integers, skipping null and empty codes
        /// and dropping duplicates; e.g. codes "12", "", null, "12", "7" give the two values 12 and
        /// 7. A code that int.Parse cannot read, such as "A1", throws FormatException, so every
        /// non-empty code must be numeric. The count of this result sets the number of passes in
        /// Process_PaymentReport_FundReportDetail.
        /// </summary>
        public static List<int> PaymentReport_FundReportDetail_GetRegion(List<PaymentDetail> paymentDetailList)
        {
            return paymentDetailList.Where(x => x.TerritoryCode != "" && x.TerritoryCode != null)
                .Select(x => int.Parse(x.TerritoryCode))
              .Distinct().ToList();
        }

        #region Util

        /// <summary>
        /// Returns the payer's last, first and middle names joined by single spaces when
        /// PayerStatus is exactly "1", and the fixed unknown label for any other status, null
        /// included. PaymentInform must be non-null, as its PayerStatus is read first; null name
        /// parts join as empty, so a missing middle name leaves a trailing space.
        /// </summary>
        public static string Util_GetPayer(List<ReportParameter> items, PaymentDetail paymentDetail)
        {
            var paymentName = "Неизвестный";
            if (paymentDetail.PaymentInform.PayerStatus == "1")
            {
                paymentName = paymentDetail.PaymentInform.LastName + " " + paymentDetail.PaymentInform.FirstName + " " +
                              paymentDetail.PaymentInform.MiddleName;
            }
            return paymentName;
        }

        /// <summary>
        ///     Получить ФИО гражданина
        /// </summary>
        /// <param name="person">Гражданин</param>
        /// <returns>ФИО</returns>
        public static string Util_GetPersonFIO(Person person)
        {
            // Name parts are joined with single spaces and not trimmed; a null part concatenates
            // as empty, so LAST, FIRST and a null middle name give "LAST FIRST " with a trailing
            // space.
            var fio = person.LAST_NAME;
            fio += " " + person.FIRST_NAME;
            fio += " " + person.MIDDLE_NAME;
            return fio;
        }

        /// <summary>
        /// Makes selectedVidPayment the only selected entry of
        /// ViewModelPaymentBase.VIEW_MODEL.ListVidPayment, then pushes it into every visible filter
        /// column of the given grid and into both refuse filters. The order matters: selections are
        /// cleared before the chosen one is set, the triggers go off before any column filter is
        /// applied and on again afterwards, and the VidPayment filters of FILTER_DOCTOR_REFUSE and
        /// FILTER_FOND_REFUSE are set last.
        /// </summary>
        public static void Util_SelectOnlyRefuseRow(VidPayment selectedVidPayment, GridView _grdViewArisSelectOperation)
        {
            // Every entry is cleared first, so after the next step only the chosen entry is marked
            // if it belongs to the list; one outside the list is marked while all list entries
            // stay cleared.
            foreach (var item in ViewModelPaymentBase.VIEW_MODEL.ListVidPayment)
            {
                item.SELECTED = false;
            }

            selectedVidPayment.SELECTED = true;

            {
                // отключаем триггеры, которые вызывают событие <изменение фильтра>

                PaymentRefuseViewWorkarea.INSTANCE.SetFilterTrigger<PaymentDoctorView>(false);
                PaymentRefuseViewWorkarea.INSTANCE.SetFilterTrigger<PaymentFondView>(false);
                // triggerClearColumn is switched off together with the two view triggers and
                // restored with them below, so all three stay off for the whole column loop.
                PaymentRefuseViewWorkarea.INSTANCE.triggerClearColumn = false;

                // Hidden columns are skipped, and a visible column whose Name matches none of the
                // listed filter names is left alone; names are compared exactly, including case.
                foreach (var item in _grdViewArisSelectOperation.Columns)
                {
                    PaymentDoctorView.Column column;
                    PaymentFondView.Column column_;

                    if (item.Visible)
                    {
                        if (item.Name == "_FilterDoctorInformation")
                        {
                            column = PaymentDoctorView.Column.PaymentDoctorInformation;
                            // Each matching column first loads the full VidPayment list into its
                            // filter with SetFilterForceData and then applies the selected entry
                            // to that column; doctor filters take a PaymentDoctorView.Column
                            // value.
                            PaymentDoctorView.INSTANCE._FilterDoctorInformation.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentDoctorView.INSTANCE._FilterDoctorInformation.ApplyFilter(column, selectedVidPayment);
                        }
                        if (item.Name == "_FilterDoctorProtocol")
                        {
                            column = PaymentDoctorView.Column.PaymentDoctorProtocol;
                            PaymentDoctorView.INSTANCE._FilterDoctorProtocol.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentDoctorView.INSTANCE._FilterDoctorProtocol.ApplyFilter(column, selectedVidPayment);
                        }
                        if (item.Name == "_FilterDoctorAccount")
                        {
                            column = PaymentDoctorView.Column.PaymentDoctorAccount;
                            PaymentDoctorView.INSTANCE._FilterDoctorAccount.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentDoctorView.INSTANCE._FilterDoctorAccount.ApplyFilter(column, selectedVidPayment);
                        }
                        if (item.Name == "_FilterDoctorDPFS")
                        {
                            column = PaymentDoctorView.Column.PaymentDoctorDPFS;
                            PaymentDoctorView.INSTANCE._FilterDoctorDPFS.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentDoctorView.INSTANCE._FilterDoctorDPFS.ApplyFilter(column, selectedVidPayment);
                        }


                        // The fund-view columns follow the same two steps but use the
                        // PaymentFondView instance and a PaymentFondView.Column held in column_.
                        if (item.Name == "_FilterFondLicCheet")
                        {
                            column_ = PaymentFondView.Column.PaymentFondLicCheet;
                            PaymentFondView.INSTANCE._FilterFondLicCheet.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentFondView.INSTANCE._FilterFondLicCheet.ApplyFilter(column_, selectedVidPayment);
                        }


                        if (item.Name == "_FilterFondEstBill")
                        {
                            column_ = PaymentFondView.Column.PaymentFondEstBill;
                            PaymentFondView.INSTANCE._FilterFondEstBill.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentFondView.INSTANCE._FilterFondEstBill.ApplyFilter(column_, selectedVidPayment);
                        }


                        if (item.Name == "_FilterFondEmpCheet")
                        {
                            column_ = PaymentFondView.Column.PaymentFondEmpCheet;
                            PaymentFondView.INSTANCE._FilterFondEmpCheet.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentFondView.INSTANCE._FilterFondEmpCheet.ApplyFilter(column_, selectedVidPayment);
                        }


                        if (item.Name == "_FilterFondAccount")
                        {
                            column_ = PaymentFondView.Column.PaymentFondAccount;
                            PaymentFondView.INSTANCE._FilterFondAccount.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentFondView.INSTANCE._FilterFondAccount.ApplyFilter(column_, selectedVidPayment);
                        }


                        if (item.Name == "_FilterFondEmployees")
                        {
                            column_ = PaymentFondView.Column.PaymentFondEmployees;
                            PaymentFondView.INSTANCE._FilterFondEmployees.SetFilterForceData<VidPayment>(
                                ViewModelPaymentBase.VIEW_MODEL.ListVidPayment);
                            PaymentFondView.INSTANCE._FilterFondEmployees.ApplyFilter(column_, selectedVidPayment);
                        }
                    }
                }

                // включаем триггеры
                PaymentRefuseViewWorkarea.INSTANCE.SetFilterTrigger<PaymentDoctorView>(true);
                PaymentRefuseViewWorkarea.INSTANCE.SetFilterTrigger<PaymentFondView>(true);
                PaymentRefuseViewWorkarea.INSTANCE.triggerClearColumn = true;

                // Only these two filters are set after the triggers are back on; every column
                // filter above was applied while they were off.
                MainViewController.INSTANCE.FILTER_DOCTOR_REFUSE.SetFilter(
                    PaymentDoctorView.Column.PaymentDoctorVidPayment, selectedVidPayment);
                MainViewController.INSTANCE.FILTER_FOND_REFUSE.SetFilter(PaymentFondView.Column.PaymentFondVidPayment,
                                                                         selectedVidPayment);
            }
        }


        /// <summary>
        /// Resolves the detail's DoctorINN to a doctor id through PATIENT_CACHE, looks that id up
        /// in the Doctor dictionary and returns the item's print string, or the unknown label when
        /// no item is found. The cache and dictionary lookups run twice, once for the null test and
        /// once for the value. DoctorName and the two refuse variants below do the same, differing
        /// only in where the INN is read.
        /// </summary>
        public static string DoctorINN_DPFS(PaymentDetail pd)
        {
            // которых удалось определить по ИНН
            return DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                       ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN))
                   != null ?
                   DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                       ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN)).
                       GetPrintString()
                       : "Неизвестный";
        }

        /// <summary>
        /// Same lookup as DoctorINN_DPFS for a PaymentDetail;
        /// Process_PaymentReport_ScorerReportDetail uses it for the report's doctor field.
        /// </summary>
        public static string DoctorName(PaymentDetail pd)
        {
            // которых удалось определить по ИНН
            return DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                       ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN))
                   != null
                       ? DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                             ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN))
                             .
                             GetPrintString()
                       : "Неизвестный";
        }

        /// <summary>
        /// Same doctor lookup, reading the INN from a PaymentRank.
        /// </summary>
        public static string PaymentRefuseRankDoctorINN(PaymentRank pd)
        {
            // которых удалось определить по ИНН
            return DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                       ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN))
                   != null
                       ? DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                             ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.DoctorINN))
                             .
                             GetPrintString()
                       : "Неизвестный";
        }

        /// <summary>
        /// Same doctor lookup, reading the INN through pd.PaymentDetail, so a refuse without a
        /// PaymentDetail throws NullReferenceException before any lookup.
        /// </summary>
        public static string PaymentRefuseDoctorINN(PaymentRefuse pd)
        {
            // которых удалось определить по ИНН
            return DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                       ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.PaymentDetail.DoctorINN))
                   != null
                       ? DictionaryManager.GetDictionaryItem(NsiTables.Doctor,
                                                             ViewModelPaymentBase.PATIENT_CACHE.GetDoctorId(pd.PaymentDetail.DoctorINN))
                             .
                             GetPrintString()
                       : "Неизвестный";
        }

        public static string PaymentDoctorSerdocNumberPassport(PaymentDetail pd)
        {
            // Joins the three fields with single spaces and no trimming; string.Format prints null
            // as empty, so values A, null, C give "A  C" with two spaces.
            return string.Format("{0} {1} {2}", pd.SerdocNumFizFORM, pd.SerdocNumberFORM, pd.PersonPassport);
        }


        /// <summary>
        /// Builds a refuse description: the non-empty statements one to five in order, each
        /// followed by a newline, then a note for each medical date inside the test period. The
        /// period includes both ends, and its end is stretched to the last second of testEnd's day.
        /// With no statements and no date in range the result is an empty string.
        /// </summary>
        public static string PaymentDoctorGetInformation(PaymentRefuse pd, DateTime testBegin, DateTime testEnd)
        {
            string result = "", ss = "";
            ss = pd.Statement1;
            // Empty and null statements are skipped.
            if (!string.IsNullOrEmpty(ss))
            {
                result = ss + "\n";
            }
            ss = pd.Statement2;
            if (!string.IsNullOrEmpty(ss))
            {
                result = result + ss + "\n";
            }
            ss = pd.Statement3;
            if (!string.IsNullOrEmpty(ss))
            {
                result = result + ss + "\n";
            }
            ss = pd.Statement4;
            if (!string.IsNullOrEmpty(ss))
            {
                result = result + ss + "\n";
            }
            ss = pd.Statement5;
            if (!string.IsNullOrEmpty(ss))
            {
                result = result + ss + "\n";
            }
            // A null MEDICAL_FIRST or MEDICAL_LAST adds no note; the two checks are independent,
            // so both notes can appear, each ending in "; ".
            if (pd.PaymentDetail.MEDICAL_FIRST != null)
            {
                // testEnd.AddDays(1).AddSeconds(-1) turns a midnight testEnd into 23:59:59 of that
                // same day, so a check-up at any time on the final day still counts; a testEnd of
                // 10:00 gives 09:59:59 of the next day.
                if (pd.PaymentDetail.MEDICAL_FIRST.Value >= testBegin &&
                    pd.PaymentDetail.MEDICAL_FIRST.Value <= testEnd.AddDays(1).AddSeconds(-1))
                {
                    result = result + "Дата первого осмотра ненаступившая; ";
                }
            }

            if (pd.PaymentDetail.MEDICAL_LAST != null)
            {
                if (pd.PaymentDetail.MEDICAL_LAST.Value >= testBegin &&
                    pd.PaymentDetail.MEDICAL_LAST.Value <= testEnd.AddDays(1).AddSeconds(-1))
                {
                    result = result + "Дата последнего осмотра ненаступившая; ";
                }
            }

            return result;
        }

        /// <summary>
        /// Picks a payer text in order of preference: the organisation name, then the FIO of the
        /// linked PayerPerson, then the inform's own name parts trimmed and joined with spaces. In
        /// that last case LastName, FirstName and MiddleName must all be non-null, since each is
        /// trimmed.
        /// </summary>
        public static string Get_Payment_Long_String(PaymentInform paymentInform)
        {
            string result;

            if (paymentInform.PayerORG != null)
            {
                result = paymentInform.PayerORG;
            }
            // перечисление в пользу физического лица
            else
            {
                if (paymentInform.PayerPerson != null)
                {
                    result = PaymentReportManager.Util_GetPersonFIO(paymentInform.PayerPerson);
                }
                //для скорой
                else
                {
                    result = String.Format("{0} {1} {2}",
                                           paymentInform.LastName.Trim(),
                                           paymentInform.FirstName.Trim(),
                                           paymentInform.MiddleName.Trim());
                }
            }
            return result;
        }

        /// <summary>
        /// Returns constant text whatever the argument; the scorer report appends it directly after
        /// the payer name from Util_GetPayer.
        /// </summary>
        public static string Get_Payment_doctor_report_string(PaymentInform paymentInform)
        {
            return "ИНН " + "0000000000" + " КПП " + "000000000" + " ";
        }

        /// <summary>
        /// Builds the identity-document line of the scorer report. A null person, or one whose
        /// DOCUMENT_TYPE_ID has no DocumentType dictionary item, gets the default text from
        /// GetDefaultSerdocPrintString. Otherwise blank PersonSerdoc and PersonPassport print only
        /// the type name, and the rest is chosen by the item's ID: passport rules,
        /// birth-certificate rules, or the type name with a document value. In that dictionary
        /// branch both fields must be non-null, as they are trimmed before any null check.
        /// </summary>
        public static string Get_Payee_doctor_report(PaymentDetail paymentDetail, Person person)
        {
            string result = "";

            if (person != null)
            {
                //если нет селектора справочника
                if (DictionaryManager.GetDictionaryItem(NsiTables.DocumentType, person.DOCUMENT_TYPE_ID) == null)
                {
                    result += "   ДУЛ: " + GetDefaultSerdocPrintString(paymentDetail);
                }
                else
                {
                    //если строковые данные пусты
                    if (paymentDetail.PersonSerdoc.Trim() == "" && paymentDetail.PersonPassport.Trim() == "")
                    {
                        result += "   ДУЛ: " + DictionaryManager.GetDictionaryItem(NsiTables.DocumentType,
                                                                                   person.DOCUMENT_TYPE_ID).GetPrintString();
                    }


                    //по виду документа (паспорт или др.)
                    else
                    {
                        // The switch reads the ID of the dictionary item, cast to int, rather than
                        // person.DOCUMENT_TYPE_ID itself; Get_Payee_string and Get_ForDoctor
                        // switch on the raw id instead.
                        switch ((int) DictionaryManager.GetDictionaryItem(NsiTables.DocumentType,
                                                                          person.DOCUMENT_TYPE_ID).ID)
                        {
                            case 1:
                                {
                                    // Values are tried in order: a passport field accepted by
                                    // IsValidPassportSeries, then a serdoc accepted by
                                    // IsValidSerdocNumber behind a fixed prefix, then a non-empty
                                    // serdoc with an empty passport; anything else falls back to
                                    // the type name alone.
                                    if (StringHelper.IsValidPassportSeries(paymentDetail.PersonPassport.Trim()))
                                    {
                                        result += "   ДУЛ: ПАСПОРТ выдан " + paymentDetail.PersonPassport.Trim();
                                    }
                                    else
                                    {
                                        if (StringHelper.IsValidSerdocNumber(paymentDetail.PersonSerdoc.Trim()))
                                        {
                                            result += "ДУЛ:  ПАСПОРТ выдан " + "99" + ' ' + "99" + ' ' +
                                                      paymentDetail.PersonSerdoc.Trim();
                                        }
                                        else
                                        {
                                            //если буквокод пуст и судя по тому что были до этого пробелы значит данные из старой базы
                                            if (paymentDetail.PersonPassport.Trim() == "" &&
                                                paymentDetail.PersonSerdoc.Trim() != "")
                                            {
                                                result += "   ДУЛ: ПАСПОРТ выдан " + "99" + ' ' + "99" +
                                                          paymentDetail.PersonSerdoc.Trim().Trim();
                                            }
                                                //формат буквокода не верен
                                            else
                                            {
                                                result +=
                                                    "   ДУЛ: " +
                                                    DictionaryManager.GetDictionaryItem(NsiTables.DocumentType,
                                                                                        person.DOCUMENT_TYPE_ID).
                                                        GetPrintString();
                                            }
                                        }
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    // A serdoc that passes both checks is printed as is; one that
                                    // passes only the number check gets the current year in front;
                                    // an empty serdoc prints the passport field after the current
                                    // year; anything else prints the type name.
                                    if (StringHelper.IsValidBirthSerdoc(paymentDetail.PersonSerdoc.Trim()) &&
                                        StringHelper.IsValidSerdocNumber(paymentDetail.PersonSerdoc.Trim()))
                                    {
                                        result += "   ДУЛ: Свид.о рождении выдано " + paymentDetail.PersonSerdoc.Trim();
                                    }
                                    else
                                    {
                                        if (StringHelper.IsValidSerdocNumber(paymentDetail.PersonSerdoc.Trim()))
                                        {
                                            // DateTime.Now.ToString("dd.MM.yyyy") has the day at
                                            // positions 0–1, the month at 3–4 and the year at 6–9,
                                            // so Substring(6, 4) yields the four-digit current
                                            // year, followed by two space characters before the
                                            // value.
                                            result += "   ДУЛ: Свид.о рождении выдано " +
                                                      DateTime.Now.ToString("dd.MM.yyyy").Substring(6, 4) + ' ' + ' ' +
                                                      paymentDetail.PersonSerdoc.Trim();
                                        }
                                        else
                                        {
                                            //если поле номер документа пустое значит данные из старой базы
                                            if (paymentDetail.PersonSerdoc.Trim() == "")
                                            {
                                                result += "   ДУЛ: Свид.о рождении выдано " +
                                                          DateTime.Now.ToString("dd.MM.yyyy").Substring(6, 4) + ' ' +
                                                          ' ' + paymentDetail.PersonPassport.Trim();
                                            }
                                            else
                                            {
                                                result +=
                                                    "   ДУЛ: " +
                                                    DictionaryManager.GetDictionaryItem(NsiTables.DocumentType,
                                                                                        person.DOCUMENT_TYPE_ID).
                                                        GetPrintString();
                                            }
                                        }
                                    }
                                    break;
                                }
                            // Any other type prints the dictionary type name and a document value:
                            // with an empty serdoc the passport value is printed instead, and with
                            // a non-empty serdoc the serdoc is printed.
                            default:
                                {
                                    //если документ строковых данных нет
                                    if (paymentDetail.PersonSerdoc.Trim() == "")
                                    {
                                        //если документ строковых данных нет  и с серийным также пусто значит данные из старой базы
                                        if (paymentDetail.PersonPassport.Trim() == "")
                                        {
                                            result += "   ДУЛ: " + DictionaryManager.GetDictionaryItem(
                                                NsiTables.DocumentType,
                                                person.DOCUMENT_TYPE_ID).
                                                GetPrintString() + " " + paymentDetail.PersonSerdoc.Trim();
                                        }
                                        else
                                        {
                                            result += "   ДУЛ: " + DictionaryManager.GetDictionaryItem(
                                                NsiTables.DocumentType,
                                                person.DOCUMENT_TYPE_ID).
                                                GetPrintString() + " " + paymentDetail.PersonPassport.Trim();
                                        }
                                    }
                                    else
                                    {
                                        //если документ строковых данных нет  и с серийным также пусто значит данные из старой базы
                                        if (paymentDetail.PersonSerdoc.Trim() == "" &&
                                            paymentDetail.PersonPassport.Trim() == "")
                                        {
                                            result += "   ДУЛ: " + DictionaryManager.GetDictionaryItem(
                                                NsiTables.DocumentType,
                                                person.DOCUMENT_TYPE_ID).
                                                GetPrintString() + " " + paymentDetail.PersonSerdoc.Trim();
                                        }
                                        else
                                        {
                                            result += "   ДУЛ: " + DictionaryManager.GetDictionaryItem(
                                                NsiTables.DocumentType,
                                                person.DOCUMENT_TYPE_ID).
                                                GetPrintString() + " " + paymentDetail.PersonSerdoc.Trim();
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            else
            {
                result += "   ДУЛ: " + GetDefaultSerdocPrintString(paymentDetail);
            }
            // The duration label and the literal 0 are appended on every path, and the assignment
            // expression returns the final string.
            return result += " " + "Длительность: " + 0;
        }

        /// <summary>
        /// Appends, in order, the med card number when both PaymentStatement and its MedCardNumber
        /// exist, then the end date and time when the med case has one. It then adds the
        /// register-entry label, which appears on every call with no value after it. A detail with
        /// neither statement nor med case yields just that label.
        /// </summary>
        public static string Get_doctor_report_date_status(PaymentDetail paymentDetail)
        {
            string result = "";
            if (paymentDetail.PaymentStatement != null)
            {
                if (paymentDetail.PaymentStatement.MedCardNumber != null)
                {
                    result += " Медкарта: " + paymentDetail.PaymentStatement.MedCardNumber;
                }
            }


            // A med case without an end date prints no end date.
            if (paymentDetail.PaymentMedCase != null && paymentDetail.PaymentMedCase.DateEnd.HasValue)
            {
                // The formats dd.MM.yyyy and HH:mm give the date and a 24-hour time, separated by
                // a single space.
                result +=
                    "    Дата окончания: " + paymentDetail.PaymentMedCase.DateEnd.Value.ToString("dd.MM.yyyy") + " " +
                    paymentDetail.PaymentMedCase.DateEnd.Value.ToString("HH:mm");
            }

            result +=
                "   Дата ввода реестра в базу: ";


            return result;
        }

        /// <summary>
        /// Returns null only when Agreement is exactly the empty string; any other value is
        /// formatted into the agreement text. String.Format prints a null Agreement as empty, so
        /// that case gives the prefix with nothing after it.
        /// </summary>
        public static object Get_Agreement(PaymentInform paymentInform)
        {
            if (paymentInform.Agreement != "")
            {
                return String.Format("по догов.{0}", paymentInform.Agreement);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Prefers the serdoc over the passport: a serdoc that is non-null and not whitespace-only
        /// is printed with the birth-certificate prefix, otherwise such a passport with the
        /// passport prefix. When both are missing or blank the fixed fallback text is returned. The
        /// chosen value is printed untrimmed.
        /// </summary>
        private static string GetDefaultSerdocPrintString(PaymentDetail paymentDetail)
        {
            string result = "net dokumenta pacienta";
            if (paymentDetail.PersonSerdoc != null && paymentDetail.PersonSerdoc.Trim() != "")
            {
                result = " Св.о рождении выдано " + paymentDetail.PersonSerdoc;
            }
            else
            {
                if (paymentDetail.PersonPassport != null && paymentDetail.PersonPassport.Trim() != "")
                {
                    result = " Серия и номер паспорта " + paymentDetail.PersonPassport;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the payee document text and, for a known person, a second line with Zglv and
        /// Get_Agreement_for_Payment. The switch uses the raw DOCUMENT_TYPE_ID: 14 prints a
        /// passport line, 3 a birth-certificate line, any other id the dictionary type name with
        /// the serdoc, each ending in a newline. Without a person, only the default text from
        /// GetDefaultSerdocPrintString follows the prefix.
        /// </summary>
        public static string Get_Payee_string(PaymentDetail paymentDetail, Person person)
        {
            string result;
            result = "   ДУЛ: ";
            if (person != null)
            {
                switch (person.DOCUMENT_TYPE_ID)
                {
                    case 14:
                        {
                            // Case 14 trims PersonSerdoc unconditionally, so it must be non-null
                            // here; a null PersonPassport is replaced by fixed text instead of the
                            // passport value.
                            if (paymentDetail.PersonPassport != null)
                            {
                                result += " Паспорт " + paymentDetail.PersonSerdoc.Trim() + " " +
                                          paymentDetail.PersonPassport.Trim() + " \n";
                            }
                            else
                            {
                                result += " Паспорт " + paymentDetail.PersonSerdoc.Trim() + " 99 99 \n";
                            }
                            break;
                        }
                    case 3:
                        {
                            if (paymentDetail.PersonSerdoc != null)
                            {
                                result += " Св.о рождении " + paymentDetail.PersonSerdoc.Trim() + " 99 99 \n";
                            }
                            else
                            {
                                // Without a serdoc the person's own document number is printed.
                                result += " Св.о рождении " + person.DOCUMENT_NUMBER.Trim() + " \n";
                            }
                            break;
                        }
                    default:
                        {
                            // Other type ids print the dictionary name of the document type (none
                            // for a type missing from the dictionary), followed by the serdoc.
                            result += DictionaryManager.GetDictionaryItem(NsiTables.DocumentType, person.DOCUMENT_TYPE_ID)?.GetPrintString() + " " + paymentDetail.PersonSerdoc.Trim() + " \n";
                            break;
                        }
                }
                // The basis line is added only for a non-null person, after whichever case ran.
                result += "   Основание за проделанную работу " + paymentDetail.Zglv +
                          Get_Agreement_for_Payment(paymentDetail.PaymentInform) + "\n";
            }
            else
            {
                result += GetDefaultSerdocPrintString(paymentDetail);
            }
            return result;
        }

        /// <summary>
        /// Like Get_Payee_string, but the default text from GetDefaultSerdocPrintString comes first
        /// even when a person exists, so the type-specific text follows it on the same line. Case
        /// 14 trims both PersonSerdoc and PersonPassport, and the default case reads the dictionary
        /// item without a null check, so those fields and the type's entry must exist. For a null
        /// person the result is rebuilt as prefix, default text and newline.
        /// </summary>
        private static string Get_ForDoctor(PaymentDetail paymentDetail, PaymentInform paymentInform,
                                                  Person person)
        {
            string result;
            result = "   ДУЛ: " + GetDefaultSerdocPrintString(paymentDetail);
            if (person != null)
            {
                switch (person.DOCUMENT_TYPE_ID)
                {
                    case 14:
                        {
                            result += " Паспорт  " + paymentDetail.PersonSerdoc.Trim() + " " +
                                      paymentDetail.PersonPassport.Trim() + " \n";
                            break;
                        }
                    case 3:
                        {
                            result += " Св.о рождении " + paymentDetail.PersonSerdoc.Trim() + " 99 99 \n";
                            break;
                        }
                    default:
                        {
                            result += DictionaryManager.GetDictionaryItem(NsiTables.DocumentType,
                                                                          person.DOCUMENT_TYPE_ID).GetPrintString() +
                                      " " +
                                      paymentDetail.PersonSerdoc.Trim() + " \n";
                            break;
                        }
                }

                result += "Основание за проделанную работу: " + paymentDetail.Zglv +
                          Get_Agreement_for_Payment(paymentInform) + " ";
            }
            else
            {
                result = "   ДУЛ: " + GetDefaultSerdocPrintString(paymentDetail) + "\n";
            }
            return result;
        }
        #endregion

        #region process

        /// <summary>
        /// Prints one fund detail report per distinct territory code. An empty parameter object is
        /// registered in FundReportDetail_Sh on every call, but printing runs only when
        /// parameterRepeat is true. The first pass runs with FundDetail_Sh.singleLine false, later
        /// passes with it true. After each pass the repertory is updated, one detail with an empty
        /// last name is removed and the data source is re-sorted. Sorting by Person names requires
        /// every detail to have a non-null Person.
        /// </summary>
        public static void Process_PaymentReport_FundReportDetail(IEnumerable<PaymentDetail> paymentDetailList,
                                                                  bool parameterRepeat, int regionID, int fundID, bool parameterScanFileSh)
        {
            var param = new PaymentReportFontRedactionServer.ParameterFundReportDetail();
            var parameterIniValue = new PaymentReportFontRedactionServer.FundReportDetail();

            // For a code missing from TF_OKATO the region is labelled with this text and the code,
            // e.g. code 45 gives the label followed by 45.
            const string unknownRegion = "Неизвестный район ";

            var parameterIniValueSh =
                PaymentReportFontRedactionServer.FundReportDetail_Sh;

            // An argument that is already an IList is used as is, otherwise it is copied once into
            // a List; in the first case the removals below change the caller's collection.
            var paymentDetails = paymentDetailList as IList<PaymentDetail> ?? paymentDetailList.ToList();
            ReportHelper.AddParameterListPayment(ref parameterIniValueSh, param, parameterIniValue);
            PaymentReportFontRedactionServer.FundReportDetail_Sh = parameterIniValueSh;
            if (parameterRepeat)
            {
                int loop;
                // With no details loop stays 0, so no report is printed, though the parameter
                // object above is still registered.
                if (paymentDetails.Any())
                {
                    param.ReportDataSource =
                        paymentDetails.OrderBy(p => p.Person.LAST_NAME)
                                      .ThenBy(p => p.Person.FIRST_NAME)
                                      .ThenBy(p => p.Person.MIDDLE_NAME)
                                      .ToList();
                    var printCount =
                        paymentDetails.OrderBy(p => p.Person.LAST_NAME)
                                      .ThenBy(p => p.Person.FIRST_NAME)
                                      .ThenBy(p => p.Person.MIDDLE_NAME)
                                      .ToList();
                    // printCount is never empty here because paymentDetails.Any() held, so loop
                    // always equals the number of distinct regions.
                    loop = printCount.Any() ? PaymentReport_FundReportDetail_GetRegion(printCount).Count : 0;
                }
                else loop = 0;
                var FundDetail_Sh =
                    PaymentReportFontRedactionServer.FundReportDetail_Sh;
                FundDetail_Sh.singleLine = false;

                var repertory = PaymentReportFontRedactionServer.Repertory_Report_FundReportDetail;

                // The region list is taken once, before any pass removes a detail, so the region
                // at index i stays the one counted for the loop.
                var regionList = PaymentReportManager.PaymentReport_FundReportDetail_GetRegion(paymentDetails
                                                                                                   .OrderBy(p => p.Person.LAST_NAME)
                                                                                                   .ThenBy(p => p.Person
                                                                                                                 .FIRST_NAME)
                                                                                                   .ThenBy(p => p.Person
                                                                                                                 .MIDDLE_NAME)
                                                                                                   .ToList()
                    );
                // The loop count is the number of distinct regions, and each pass indexes the
                // distinct region list, so every index exists and one report is printed per
                // region.
                for (var i = 0; i < loop; i++)
                {
                    var curRegion = PaymentReportFontRedactionServer.FundReportDetailGetCurRegion(regionList[i]
                        .ToString(), regionID);
                    // The name is the fixed prefix followed by the TF_OKATO short name; with no
                    // item the null short name would leave only the prefix, so the next step
                    // replaces the whole name with the unknown-region label.
                    var regionName = "ГУ-РООУ ТФОМС " +
                                     DictionaryManager.GetDictionaryItem(NsiTables.TF_OKATO, regionList[i].ToString())
                                         ?.SHORTNAME;
                    if (DictionaryManager.GetDictionaryItem(NsiTables.TF_OKATO, regionList[i].ToString()) == null)
                    {
                        regionName = unknownRegion + regionList[i];
                    }
                    // The print runs through DbContextFactory.InvokeInContext with the repertory
                    // data as it stands before this pass updates it; fundID and
                    // parameterScanFileSh are passed through unchanged.
                    DbContextFactory.InvokeInContext(
                        (s, c) =>
                        PrintReportHelper.PrintReport_FirstValue(s, c, repertory.Data, curRegion, regionName,
                                                              fundID, parameterScanFileSh));
                    // The updated repertory is carried into the next pass, so each print after the
                    // first sees the data set for the previous region.
                    repertory = PaymentReportFontRedactionServer.SetDataToRepertory(repertory, curRegion, regionName);
                    // At most one detail goes per pass: the first whose LAST_NAME equals the empty
                    // string. When none matches, FirstOrDefault gives null, and
                    // List<T>.Remove(null) returns false, leaving the list as it was.
                    paymentDetails.Remove(paymentDetails.Where(p => p.Person.LAST_NAME == string.Empty).FirstOrDefault());
                    // The data source is rebuilt from the shortened list in the same last, first,
                    // middle name order.
                    param.ReportDataSource =
                        paymentDetails.OrderBy(p => p.Person.LAST_NAME)
                                      .ThenBy(p => p.Person.FIRST_NAME)
                                      .ThenBy(p => p.Person.MIDDLE_NAME)
                                      .ToList();
                    FundDetail_Sh.singleLine = true;
                }
            }
        }

        /// <summary>
        /// Writes one polyclinic detail report per detail whose Person is set, after registering
        /// the current shared parameters in PolyclinicReportDetail_Sh. Each detail's parameters,
        /// built from its FIO, the Okpo name and address for doctorID, and the period dates, are
        /// stored in ParameterPolyclinicReportDetail before Report_PolyclinicReportDetail reads
        /// them back. The repertory built from the detail is then written to file. Nothing is
        /// written when parameterRepeat is false.
        /// </summary>
        public static void Process_PaymentReport_PolyclinicReportDetail(List<PaymentDetail> paymentDetailList, bool parameterRepeat, int doctorID, DateTime beginDate, DateTime endDate)
        {
            var parameters = PaymentReportServer.ParameterPolyclinicReportDetail;
            var parameterIniValue = PaymentReportServer.PolyclinicReportDetail;

            var parameterIniValueSh =
                PaymentReportServer.PolyclinicReportDetail_Sh;

            ReportHelper.AddParameterListPayment(ref parameterIniValueSh, parameters, parameterIniValue);

            PaymentReportServer.PolyclinicReportDetail_Sh = parameterIniValueSh;

            if (parameterRepeat)
            {
                // Details are sorted by the person's name; those without a Person sort first and
                // are skipped.
                foreach (var paymentDetail in paymentDetailList.OrderBy(p => p.Person?.LAST_NAME).ThenBy(p => p.Person?.FIRST_NAME).ThenBy(p => p.Person?.MIDDLE_NAME).ToList())
                {
                    if (paymentDetail.Person != null)
                    {
                        // The Okpo item of doctorID is looked up six times per detail and must
                        // exist; the address text is POSTCODE, ", ", ADDRESS, ".", COUNTRY, ", ",
                        // SUBJECT, so parts P, A, C and S give "P, A.C, S".
                        var polyclinicReportDetail = PaymentReportServer.ParameterMethodPolyclinicReportDetail(paymentDetail, Util_GetPersonFIO(paymentDetail.Person), DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).FULLNAME ?? ""
                            ,DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).POSTCODE  + ", "
                               + DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).ADDRESS  +"." 
                               + DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).COUNTRY + ", "
                               + DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).SUBJECT ?? ""
                               , beginDate,endDate);
                        PaymentReportServer.ParameterPolyclinicReportDetail = polyclinicReportDetail;
                        PaymentReportServer.Report_PolyclinicReportDetail(PaymentReportServer.ParameterPolyclinicReportDetail);
                        var repertory = PaymentReportServer.SetDataToRepertoryPolyclinicReportDetail(paymentDetail);
                        ReportHelper.Report_WriteToFile(repertory.Data, repertory);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the scorer report detail from the med case, payer, doctor and document data, then
        /// writes the shared scorer repertory to file. The singleLine flag is false while
        /// parameters are built and set true before writing. When parameterRepeat is false,
        /// ParameterScorerReportDetail is not replaced, so the file uses whatever value it held
        /// before. When it is true, PaymentMedCase and its PaymentServiceCondition must be set.
        /// </summary>
        public static void Process_PaymentReport_ScorerReportDetail(int doctorID, PaymentInform paymentInform, PaymentDetail paymentDetail, bool parameterRepeat, PaymentStatement paymentStatement = null)
        {
            var parameters = new PaymentReportServer.ParameterScorerReportDetail();
            var parameterIniValue = new PaymentReportServer.ScorerReportDetail();

            PaymentReportServer.ScorerReportDetail_singleLine = false;

            var parameterIniValueSh =
                PaymentReportServer.ScorerReportDetail_Sh;

            ReportHelper.AddParameterListPayment(ref parameterIniValueSh, parameters, parameterIniValue);
            PaymentReportServer.ScorerReportDetail_Sh = parameterIniValueSh;

            var repertory = PaymentReportServer.Repertory_Report_ScorerReportDetail;

            if (parameterRepeat)
            {
                const int emergencyNumber = 3;
                parameters.SerdocNumSado = paymentDetail.PaymentMedCase.CaseNumber;
                parameters.SerdocNumSado = paymentDetail.PaymentMedCase.CaseNumber;
                parameters.FORM_N_034_U = PaymentReportServer.GetSubstrByLenth(paymentInform.DocumentNumber, 5, 10);
                switch (paymentDetail.PaymentMedCase.PaymentServiceCondition.ID)
                {
                    // A service condition id equal to emergencyNumber, which is 3, sets patient
                    // type "4"; any other id sets "3".
                    case emergencyNumber:
                        {
                            parameters.FORM_TYPE_PATIENT = "4";
                            break;
                        }
                    default:
                        {
                            parameters.FORM_TYPE_PATIENT = "3";
                            break;
                        }
                }
                parameters.Patient = paymentDetail.PaymentMedCase.PatientLastName + " " + paymentDetail.PaymentMedCase.PatientFirstName + " " + paymentDetail.PaymentMedCase.PatientMiddleName;
                // The Okpo item of doctorID must exist, since FULLNAME and PHONE are read from it
                // directly; each value gets one leading space.
                parameters.MedInsurance = " " + DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).FULLNAME ?? "";
                parameters.Telephone = " " + DictionaryManager.GetDictionaryItem(NsiTables.Okpo, doctorID).PHONE ?? "";
                // The institution text is the payer name, or the unknown label when the payer
                // status isn't "1", followed by the constant text of
                // Get_Payment_doctor_report_string.
                parameters.MedicalInstitution = Util_GetPayer(null, paymentDetail) +
                                       Get_Payment_doctor_report_string(paymentInform);
                parameters.Doctor = PaymentReportManager.DoctorName(paymentDetail);
                parameters.Payee = Get_Payee_doctor_report(paymentDetail, paymentDetail.Person);
                // Only the presence of the paymentStatement argument is tested; the statement text
                // itself is built from paymentDetail.PaymentStatement and its PaymentMedCase.
                if (paymentStatement != null)
                {
                    parameters.Statement = Get_doctor_report_date_status(paymentDetail);
                }
                else
                {
                    parameters.Statement = "";
                }

                PaymentReportServer.ParameterScorerReportDetail = parameters;

            }
            PaymentReportServer.ScorerReportDetail_singleLine = true;
            // The repertory is read again from the shared property here; a null repertory means
            // nothing is written.
            if (PaymentReportServer.Repertory_Report_ScorerReportDetail != null)
            {
                ReportHelper.Report_WriteToFile(
                    PaymentReportServer.Repertory_Report_ScorerReportDetail.Data,
                    PaymentReportServer.Repertory_Report_ScorerReportDetail);
              }

        }

        #endregion
    }
}

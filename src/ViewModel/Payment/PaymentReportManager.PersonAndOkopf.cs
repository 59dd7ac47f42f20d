/*
 * Fills Excel templates with payment reports: a mutual-settlement act for one person, two
 * inspectorate listings of operations and accruals by organisational form, and an
 * operations-by-person report with merged group cells and per-KBK totals. Each print method
 * follows the same sequence. It opens Excel through ExcelHelper, saves the application's
 * ReferenceStyle, loads a template and its first sheet, and writes header cells. It then builds a
 * two-dimensional object array and writes it with one SetCellValues call, formats the range as a
 * table, restores ReferenceStyle and releases Excel. The nested UnitedPayment puts operations and
 * payments in one chronological list for the act.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;


namespace IS.DaldeNia.ViewModel.Payment
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.DAL.Operation;
    using IS.DaldeNia.DAL.Payment;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.DAL.Common;
    using IS.DaldeNia.UI.Common.ViewModels;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Менеджер печати отчетов по платежам.
    /// </summary>
    public static partial class PaymentReportManager
    {       
        /// <summary>
        /// One row of the settlement act: a dated operation on the debit side, a dated payment on
        /// the credit side, or an undated balance row.
        /// </summary>
        private class UnitedPayment
        {
            /// <summary>
            /// Nullable, so a missing amount prints as an empty string, because
            /// Nullable&lt;decimal&gt;.ToString returns "" when there is no value.
            /// </summary>
            public decimal? Sum;

            public DateTime? Date;

            public string Name;

            /// <summary>
            /// With a Date, a debit named X prints as 'Начислено за "X" (d)' and a credit as
            /// 'Оплата "X" (d)', where d is the culture's short date. Without a Date only Name is
            /// printed, which is how the two balance rows appear.
            /// </summary>
            public string PrintName
            {
                get
                {
                    return Date.HasValue ? (IsDebet ? "Начислено за" : "Оплата") + @" """ + Name + @""" (" + Date.Value.ToShortDateString() + ")" : Name;
                }
            }
            /// <summary>
            /// Chooses the output column: true writes Sum to array column 2, false to column 3.
            /// </summary>
            public bool IsDebet;
        }

        /// <summary>
        /// Печать отчета "Акт сверки взаиморасчетов".
        /// </summary>        
        public static void PrintPaymentsComparisionAct(DateTime startDate, DateTime endDate, Inspectorate inspectorate, PersonView person, string templatesType, string accountantName, Inspectorate inspectorateForPrint)
        {

            // Template row where the data table starts; maxColsCount is the width of the array
            // written there.
            int startRowsCount = 11;
            int maxColsCount = 8;
            object objExcel = null;
            object objTemplate = null;
            object objList = null;
            object ReferenceStyle = null;
            // The current ReferenceStyle is read before the template is loaded so it can be
            // written back before release.
            objExcel = ExcelHelper.OpenWorkbook();
            if (objExcel != null)
                ReferenceStyle = ((Excel.Application)objExcel).ReferenceStyle;
            // objExcel is passed by ref, so GetXlc may replace the application object that is
            // later released.
            objTemplate = ExcelHelper.GetXlc(ReportTemplateConsts.PaymentsComparisonAct, ref objExcel);
            // A templatesType of "2" means Open Office printing. A missing template throws only
            // when running as a service; otherwise Excel is released and the act is silently skipped.
            if (templatesType == "2" && objTemplate == null)
                if (ExcelHelper.IsService)
                    throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                else
                {
                    ExcelHelper.ReleaseExcel(objExcel, null);
                    return;
                }
            // All cell writes below go to the template's first sheet.
            objList = ExcelHelper.GetSheet(objTemplate, 1);

            // Opening balance row, placed on the credit side so it adds into the closing balance.
            UnitedPayment start = new UnitedPayment { Name = "Сальдо на " + startDate.ToShortDateString(), IsDebet = false };
            List<OperationView> operations = new List<OperationView>();
            List<PaidActionView> payments = new List<PaidActionView>();
            using (UnitOfWork unitOfWork = new UnitOfWork(false))
            {
                OperationViewDAO operationViewDao = new OperationViewDAO(unitOfWork);
                PaidActionViewDAO paidActionViewDao = new PaidActionViewDAO(unitOfWork);

                // person.Number must have a value or .Value throws. Operations are filtered by
                // inspectorate Id and payments by inspectorate Code, and a null inspectorate
                // passes null for both.
                operations = operationViewDao.GetOperationCosts(inspectorate?.Id, person.Number.Value, startDate, endDate);
                payments = paidActionViewDao.GetPersonPaidActions(inspectorate?.Code, person.Number.Value, startDate, endDate);

                // Opening balance is payments before startDate minus operation costs before
                // startDate; the operation side is queried by person.Id, not Number. Example: 1000
                // paid and 300 charged gives 700.
                start.Sum = paidActionViewDao.GetSumBeforePeriod(inspectorate?.Code, person.Number.Value, startDate) - operationViewDao.GetSumBeforePeriod(inspectorate?.Id, person.Id, startDate);
            }

            // The opening balance is added first so it is always row 1 of the table.
            var list = new List<UnitedPayment>() { start };

            // UnitedPayment does not override equality, so Union compares references and keeps
            // every entry. OrderBy is stable, so on equal dates operations stay ahead of payments.
            list.AddRange(
                operations.Select(x => new UnitedPayment { Date = x.OperationDate, Sum = x.Price, Name = x.OperationTypeName, IsDebet = true })
                .Union(payments.Select(x => new UnitedPayment { Date = x.OperationDate, Sum = x.SumPayment, Name = x.PaidName, IsDebet = false }))
                .OrderBy(x => x.Date)
                .ToList()
                );

            // Closing balance row, undated so PrintName shows only its label.
            UnitedPayment end = new UnitedPayment { Name = "Сальдо на " + endDate.ToShortDateString() };
            // Nullable decimal Sum skips entries whose Sum is null. The opening balance is in list
            // as a credit line, so it is counted once among the credits.
            end.Sum = list.Where(x => !x.IsDebet).Sum(x => x.Sum) - list.Where(x => x.IsDebet).Sum(x => x.Sum);
            // The closing balance goes in the credit column, like the opening one.
            end.IsDebet = false;

            list.Add(end);

            // Header and signature cells are written before any rows are added, so their row
            // numbers refer to the unexpanded template.
            ExcelHelper.SetCell(objList, 2, 1, "взаимных расчетов по состоянию на " + string.Format("{0:dd.MM.yyyy}", endDate) + "г.");

            ExcelHelper.SetCell(objList, 3, 1, "Между " + inspectorateForPrint.LongPrintName + " и " + person.Name);

            ExcelHelper.SetCell(objList, 4, 1, "Мы, нижеподписавшиеся, " + inspectorateForPrint.BossPost + " " + inspectorateForPrint.BossName + ", главный бухгалтер " + accountantName + " с одной стороны, и");
            ExcelHelper.SetCell(objList, 5, 1, person.Name);
            ExcelHelper.SetCell(objList, 8, 1, "По данным " + inspectorateForPrint.LongPrintName + ", руб.");
            ExcelHelper.SetCell(objList, 8, 5, "По данным " + person.Name + ", руб.");

            ExcelHelper.SetCell(objList, 13, 2, inspectorateForPrint.LongPrintName);
            ExcelHelper.SetCell(objList, 13, 6, person.Name);

            ExcelHelper.SetCell(objList, 15, 3, "(" + inspectorateForPrint.BossName + ")");
            ExcelHelper.SetCell(objList, 15, 7, "(" + person.Name + ")");

            ExcelHelper.SetCell(objList, 19, 3, "(" + accountantName + ")");


            // One array row per list entry; only the first four columns are filled and the rest
            // stay null.
            object[,] data = new object[list.Count, maxColsCount];
            int i = 0;
            foreach (UnitedPayment v in list)
            {
                // The template has one data row at row 11, so n entries make n - 1 AddRows calls
                // there.
                if (i > 0)
                    ExcelHelper.AddRows(objList, startRowsCount, 1, startRowsCount, maxColsCount);
                // Running number, starting at 1 with the opening balance.
                data[i, 0] = i + 1;
                data[i, 1] = v.PrintName;
                if (v.IsDebet)
                    data[i, 2] = v.Sum.ToString();
                else
                    data[i, 3] = v.Sum.ToString();
                i++;
            }

            // The range covers rows 11 to 11 + i - 1, e.g. five entries fill rows 11 to 15.
            ExcelHelper.SetCellValues(objList, startRowsCount, 1, startRowsCount + i - 1, maxColsCount, data);

            ExcelHelper.MakeTableAtRange(objList, startRowsCount, 1, startRowsCount + i - 1, maxColsCount, true);
            ExcelHelper.AutoSizeRange(objList, 1, startRowsCount, maxColsCount, startRowsCount + i - 1);

            // The summary line goes directly under the table; end.Sum is appended with default
            // decimal formatting.
            ExcelHelper.SetCell(objList, startRowsCount + i, 1, "Сальдо по " + person.Name + " на " + endDate.ToShortDateString() + " составляет " + end.Sum);
            // Fixed row heights below the table, taken relative to its last row so they follow its
            // length.
            ExcelHelper.SetCellHeight(objList, startRowsCount + i, 1, 30);
            ExcelHelper.SetCellHeight(objList, startRowsCount + i + 3, 1, 30);
            //При выводе отчета принудительно сбрасываем настройку ReferenceStyle, чтобы отображалась буквенная версия для вывода на листе.
            if (ReferenceStyle != null) ((Excel.Application)objExcel).ReferenceStyle = (Excel.XlReferenceStyle)ReferenceStyle;
            // Releases both the application and the template after ReferenceStyle has been
            // restored.
            ExcelHelper.ReleaseExcel(objExcel, objTemplate);
        }

        /// <summary>
        /// Печать отчета "Начислено по формам собственности".
        /// </summary>        
        public static void PrintReportOperationOkopf(long? inspectorate_Id, DateTime beginDate, DateTime endDate, string templatesType, string inspectorateShortName)
        {
            // OpenOffice is rejected before any data is read or Excel is opened.
            if (templatesType == "2")
                throw new Exception("Печать документа не поддерживается в OpenOffice.");

            // Data is loaded before Excel is opened, so a query failure leaves no Excel instance
            // to release.
            List<ReportOperationOkopfView> data;
            using (UnitOfWork unitOfWork = new UnitOfWork(false))
            {
                PaymentReportDAO dao = new PaymentReportDAO(unitOfWork);
                data = dao.ReportOperationRegionOkopf(inspectorate_Id, beginDate, endDate);
            }

            object objExcel = null;
            object objTemplate = null;
            object objList = null;
            object ReferenceStyle = null;
            // The template's extension is passed to ReleaseExcel at the end.
            string ext = Path.GetExtension(ReportTemplateConsts.ReportOperationOkopf);
            objExcel = ExcelHelper.OpenWorkbook();
            if (objExcel != null)
                ReferenceStyle = ((Excel.Application)objExcel).ReferenceStyle;
            objTemplate = ExcelHelper.GetXlc(ReportTemplateConsts.ReportOperationOkopf, ref objExcel);
            objList = ExcelHelper.GetSheet(objTemplate, 1);

            // Placeholder {2} puts the inspectorate name first, giving "name с dd.MM.yyyy по
            // dd.MM.yyyy".
            ExcelHelper.SetCell(objList, 5, 1, String.Format("{2} с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate, inspectorateShortName));

            // Nine columns per row, in the template's column order starting with the running
            // number.
            object[,] value = new object[data.Count, 9];
            for (int i = 0; i < data.Count; i++)
            {
                ReportOperationOkopfView v = data[i];
                value[i, 0] = (i + 1);
                value[i, 1] = v.Name;
                value[i, 2] = v.Inn;
                value[i, 3] = v.Okopf;
                value[i, 4] = v.OperationName;
                value[i, 5] = v.OperationDate;
                value[i, 6] = v.OperationSum;
                // KBK and OKTMO values arrive joined by ", "; each is moved onto its own line
                // inside the cell, and null stays null.
                value[i, 7] = v.Kbk != null ? v.Kbk.Replace(", ", "\n") : null;
                value[i, 8] = v.Oktmo != null ? v.Oktmo.Replace(", ", "\n") : null;
            }
            // Receives the same start row 11 and the row count used for the data range below.
            ExcelHelper.SetSummCell(objList, 11, data.Count);
            // Rows 11 to 11 + Count - 1; with no data the end row is 10, one above the start.
            ExcelHelper.SetCellValues(objList, 11, 1, data.Count + 11 - 1, 9, value);
            ExcelHelper.MakeTableAtRange(objList, 11, 1, data.Count + 11 - 1, 9);

            //При выводе отчета принудительно сбрасываем настройку ReferenceStyle, чтобы отображалась буквенная версия для вывода на листе.
            if (ReferenceStyle != null) ((Excel.Application)objExcel).ReferenceStyle = (Excel.XlReferenceStyle)ReferenceStyle;
            ExcelHelper.ReleaseExcel(objExcel, objTemplate, ext, null);
        }

        /// <summary>
        /// Печать отчета "Перечислено/Начислено  для выдачи документов, подтверждающих факт оплаты".
        /// </summary>        
        public static void PrintReportAccrualOkopf(long? inspectorate_Id, DateTime beginDate, DateTime endDate, string templatesType, string inspectorateShortName = null)
        {
            // OpenOffice is rejected before any data is read or Excel is opened.
            if (templatesType == "2")
                throw new Exception("Печать документа не поддерживается в OpenOffice.");

            // Same flow as the operations report, but built from accruals.
            List<ReportAccrualOkopfView> data;
            using (UnitOfWork unitOfWork = new UnitOfWork(false))
            {
                PaymentReportDAO dao = new PaymentReportDAO(unitOfWork);
                data = dao.ReportAccrualRegionOkopf(inspectorate_Id, beginDate, endDate);
            }

            object objExcel = null;
            object objTemplate = null;
            object objList = null;
            object ReferenceStyle = null;
            string ext = Path.GetExtension(ReportTemplateConsts.ReportAccrualOkopf);
            objExcel = ExcelHelper.OpenWorkbook();
            if (objExcel != null)
                ReferenceStyle = ((Excel.Application)objExcel).ReferenceStyle;
            objTemplate = ExcelHelper.GetXlc(ReportTemplateConsts.ReportAccrualOkopf, ref objExcel);
            objList = ExcelHelper.GetSheet(objTemplate, 1);

            // With no name given, the current inspectorate's short name is used after the
            // "Инспекция" prefix.
            ExcelHelper.SetCell(objList, 5, 1, String.Format("Инспекция {2} с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate, inspectorateShortName ?? Current.Inspectorate.ShortInspectorateName));

            object[,] value = new object[data.Count, 9];
            for (int i = 0; i < data.Count; i++)
            {
                ReportAccrualOkopfView v = data[i];
                value[i, 0] = (i + 1);
                value[i, 1] = v.Name;
                value[i, 2] = v.Inn;
                value[i, 3] = v.Okopf;
                value[i, 4] = v.AccrualName;
                value[i, 5] = v.AccrualDate;
                value[i, 6] = v.AccrualSum;
                // Unlike the operations report, KBK and OKTMO are written as they come, without
                // splitting onto lines.
                value[i, 7] = v.Kbk;
                value[i, 8] = v.Oktmo;
            }
            // Rows start at 11 as in the operations report; with no data the end row is 10.
            ExcelHelper.SetSummCell(objList, 11, data.Count);
            ExcelHelper.SetCellValues(objList, 11, 1, data.Count + 11 - 1, 9, value);
            ExcelHelper.MakeTableAtRange(objList, 11, 1, data.Count + 11 - 1, 9);

            //При выводе отчета принудительно сбрасываем настройку ReferenceStyle, чтобы отображалась буквенная версия для вывода на листе.
            if (ReferenceStyle != null) ((Excel.Application)objExcel).ReferenceStyle = (Excel.XlReferenceStyle)ReferenceStyle;
            ExcelHelper.ReleaseExcel(objExcel, objTemplate, ext, null);
        }

        /// <summary>
        /// Печать отчета "Отчет об операциях над объектом исчисления"
        /// </summary>
        public static void PrintReportOperationByPerson(DateTime? beginDate, DateTime? endDate, string templatesType,
            List<ReportOperationByPersonView> dataCollection, string reportName, string operationName)
        {
            // The rows come from the caller, not a DAO; OpenOffice is rejected before Excel is
            // opened.
            if (templatesType == "2")
                throw new Exception("Печать документа не поддерживается в OpenOffice.");

            object objExcel = null;
            object objTemplate = null;
            object objList = null;
            object ReferenceStyle = null;
            string ext = Path.GetExtension(ReportTemplateConsts.ReportOperationByPerson);
            objExcel = ExcelHelper.OpenWorkbook();
            if (objExcel != null)
                ReferenceStyle = ((Excel.Application)objExcel).ReferenceStyle;
            objTemplate = ExcelHelper.GetXlc(ReportTemplateConsts.ReportOperationByPerson, ref objExcel);
            objList = ExcelHelper.GetSheet(objTemplate, 1);

            ExcelHelper.SetCell(objList, 3, 1, reportName);

            // A null operationName means the report covers all service types.
            ExcelHelper.SetCell(objList, 5, 1, operationName == null ? "По всем видам услуг" : "Вид услуги : " + operationName);

            // Four nested groups, each a begin/end pair of sheet rows: column 1 by inspectorate
            // code, column 2 by person, column 4 by operation type, column 5 by KBK. All start at
            // row 8, the first data row, and the last* values hold the previous record's keys.
            int firstBeginMergeRow = 8;
            int firstEndMergeRow = 8;
            int lastInspectorateCode = 0;

            int insBeginMergeRow = 8;
            int insEndMergeRow = 8;
            long lastPersonNumber = 0;

            int perBeginMergeRow = 8;
            int perEndMergeRow = 8;
            long lastOperationTypeId = 0;

            int opBeginMergeRow = 8;
            int opEndMergeRow = 8;
            string lastPaidKBK = string.Empty;

            int rowIndex = 0;
            // One extra row is reserved for the totals line.
            object[,] data = new object[dataCollection.Count + 1, 8];

            foreach (var v in dataCollection)
            {
                data[rowIndex, 0] = v.InspectorateCode;
                data[rowIndex, 1] = v.PersonName;
                data[rowIndex, 2] = v.PersonInn != null ? v.PersonInn : string.Empty;
                data[rowIndex, 3] = v.OperationName;
                data[rowIndex, 4] = v.PaidKBK;
                data[rowIndex, 5] = v.OperationDate.ToString("dd.MM.yyyy");
                data[rowIndex, 6] = v.OperationCount;
                data[rowIndex, 7] = v.PaidSum;

                // The first record only seeds the keys; every run already begins at row 8.
                if (rowIndex == 0)
                {
                    lastInspectorateCode = v.InspectorateCode;
                    lastPersonNumber = v.PersonNumber;
                    lastOperationTypeId = v.OperationType_Id;
                    lastPaidKBK = v.PaidKBK;
                    rowIndex++;
                    continue;
                }

                // A change of inspectorate closes all four runs. Each run is merged only if it
                // spans more than one row, and the new run starts on the current row.
                if (v.InspectorateCode != lastInspectorateCode)
                {
                    if (firstBeginMergeRow != firstEndMergeRow)
                        ExcelHelper.MergeCells(objList, 1, firstBeginMergeRow, 1, firstEndMergeRow, false);
                    firstBeginMergeRow = firstEndMergeRow = firstEndMergeRow + 1;

                    if (insBeginMergeRow != insEndMergeRow)
                        ExcelHelper.MergeCells(objList, 2, insBeginMergeRow, 2, insEndMergeRow, false);
                    insBeginMergeRow = insEndMergeRow = insEndMergeRow + 1;

                    if (perBeginMergeRow != perEndMergeRow)
                        ExcelHelper.MergeCells(objList, 4, perBeginMergeRow, 4, perEndMergeRow, false);
                    perBeginMergeRow = perEndMergeRow = perEndMergeRow + 1;

                    if (opBeginMergeRow != opEndMergeRow)
                        ExcelHelper.MergeCells(objList, 5, opBeginMergeRow, 5, opEndMergeRow, false);
                    opBeginMergeRow = opEndMergeRow = opEndMergeRow + 1;
                }
                else
                {
                    // Same inspectorate, so the column 1 run grows; the lower levels are checked
                    // in order.
                    firstEndMergeRow++;

                    // A person change closes the person, operation and KBK runs; a change at one
                    // level always closes every level below it.
                    if (v.PersonNumber != lastPersonNumber)
                    {
                        if (insBeginMergeRow != insEndMergeRow)
                            ExcelHelper.MergeCells(objList, 2, insBeginMergeRow, 2, insEndMergeRow, false);
                        insBeginMergeRow = insEndMergeRow = insEndMergeRow + 1;

                        if (perBeginMergeRow != perEndMergeRow)
                            ExcelHelper.MergeCells(objList, 4, perBeginMergeRow, 4, perEndMergeRow, false);
                        perBeginMergeRow = perEndMergeRow = perEndMergeRow + 1;

                        if (opBeginMergeRow != opEndMergeRow)
                            ExcelHelper.MergeCells(objList, 5, opBeginMergeRow, 5, opEndMergeRow, false);
                        opBeginMergeRow = opEndMergeRow = opEndMergeRow + 1;
                    }
                    else
                    {
                        // Example: keys (A,1,T,K), (A,1,T,K), (A,2,T,K). The second row extends
                        // every run to row 9. The third row merges columns 2, 4 and 5 over rows
                        // 8-9, starts them at row 10, and keeps column 1 running.
                        insEndMergeRow++;
                        if (v.OperationType_Id != lastOperationTypeId)
                        {
                            if (perBeginMergeRow != perEndMergeRow)
                                ExcelHelper.MergeCells(objList, 4, perBeginMergeRow, 4, perEndMergeRow, false);
                            perBeginMergeRow = perEndMergeRow = perEndMergeRow + 1;

                            if (opBeginMergeRow != opEndMergeRow)
                                ExcelHelper.MergeCells(objList, 5, opBeginMergeRow, 5, opEndMergeRow, false);
                            opBeginMergeRow = opEndMergeRow = opEndMergeRow + 1;
                        }
                        else
                        {
                            perEndMergeRow++;

                            if (v.PaidKBK != lastPaidKBK)
                            {
                                if (opBeginMergeRow != opEndMergeRow)
                                    ExcelHelper.MergeCells(objList, 5, opBeginMergeRow, 5, opEndMergeRow, false);
                                opBeginMergeRow = opEndMergeRow = opEndMergeRow + 1;
                            }
                            else
                            {
                                // All four keys match the previous record, so every run now ends
                                // on this row.
                                opEndMergeRow++;
                            }
                        }
                    }
                }

                // Keys are updated after the comparisons so the next record is compared with this
                // one.
                lastInspectorateCode = v.InspectorateCode;
                lastPersonNumber = v.PersonNumber;
                lastOperationTypeId = v.OperationType_Id;
                lastPaidKBK = v.PaidKBK;
                rowIndex++;
            }

            // Closes the runs still open after the last record, since no later key change will
            // close them.
            if (firstBeginMergeRow != firstEndMergeRow)
                ExcelHelper.MergeCells(objList, 1, firstBeginMergeRow, 1, firstEndMergeRow, false);

            if (insBeginMergeRow != insEndMergeRow)
                ExcelHelper.MergeCells(objList, 2, insBeginMergeRow, 2, insEndMergeRow, false);

            if (perBeginMergeRow != perEndMergeRow)
                ExcelHelper.MergeCells(objList, 4, perBeginMergeRow, 4, perEndMergeRow, false);

            if (opBeginMergeRow != opEndMergeRow)
                ExcelHelper.MergeCells(objList, 5, opBeginMergeRow, 5, opEndMergeRow, false);

            // The totals row sits at array index Count. Column 2 counts distinct person numbers;
            // the other columns sum all rows.
            data[rowIndex, 0] = "Итого:";
            data[rowIndex, 1] = dataCollection.Select(x => x.PersonNumber).Distinct().Count();
            data[rowIndex, 6] = dataCollection.Sum(x => x.OperationCount);
            data[rowIndex, 7] = dataCollection.Sum(x => x.PaidSum);

            // Writes Count + 1 rows starting at row 8, so the totals row is row Count + 8.
            ExcelHelper.SetCellValues(objList, 8, 1, rowIndex + 8, 8, data);

            ExcelHelper.AutoSizeRange(objList, 1, 8, 2, rowIndex + 8);
            ExcelHelper.AutoSizeRange(objList, 1, 8, 3, rowIndex + 8);

            ExcelHelper.MakeTableAtRange(objList, 8, 1, rowIndex + 8, 8);

            //Вывод итогов по КБК
            var collectionKBK = new List<ReportOperationByPersonView>();
            // Groups rows by KBK in first-seen order and skips null KBK. The first row for each
            // KBK is stored by reference and receives the others' counts and sums, so those
            // objects in dataCollection change. The totals and the main array were filled before
            // this loop and are not affected.
            foreach (var v in dataCollection)
            {
                if (v.PaidKBK == null) continue;
                int index = collectionKBK.FindIndex(x => x.PaidKBK == v.PaidKBK);
                if (index == -1)
                    collectionKBK.Add(v);
                else
                {
                    collectionKBK[index].OperationCount += v.OperationCount;
                    collectionKBK[index].PaidSum += v.PaidSum;
                }
            }

            // One line per distinct KBK.
            object[,] dataKBK = new object[collectionKBK.Count, 8];
            int irow = 0;
            foreach (var v in collectionKBK)
            {
                dataKBK[irow, 0] = "Итого по КБК:";
                dataKBK[irow, 4] = v.PaidKBK;
                dataKBK[irow, 6] = v.OperationCount;
                dataKBK[irow, 7] = v.PaidSum;
                irow++;
            }

            // The KBK block starts right under the totals row. Example: 5 records put the totals
            // on row 13 and the KBK lines from row 14.
            ExcelHelper.SetCellValues(objList, rowIndex + 9, 1, rowIndex + 8 + irow, 8, dataKBK);
            ExcelHelper.MakeTableAtRange(objList, rowIndex + 9, 1, rowIndex + 8 + irow, 8);

            //При выводе отчета принудительно сбрасываем настройку ReferenceStyle, чтобы отображалась буквенная версия для вывода на листе.
            if (ReferenceStyle != null) ((Excel.Application)objExcel).ReferenceStyle = (Excel.XlReferenceStyle)ReferenceStyle;
            // ReferenceStyle has been restored just above; the template's extension is passed back
            // with the release.
            ExcelHelper.ReleaseExcel(objExcel, objTemplate, ext, null);
        }

        /// <summary>
        /// Событие отчета по платежам.
        /// </summary>
        public class PaymentReportEventArgs
        {
            /// <summary>
            /// All values are set only by the constructor and cannot change afterwards.
            /// </summary>
            public string Message { get; }

            public bool IsError { get; }

            /// <summary>
            /// Optional count; it may be null when no count applies.
            /// </summary>
            public int? CountReaded { get; }
            public bool IsFinish { get; }

            public long? ReportId { get; }

            /// <summary>
            /// reportId defaults to null when omitted.
            /// </summary>
            public PaymentReportEventArgs(string mes, bool isError, int? count, bool isFinish, long? reportId = null)
            {
                this.Message = mes;
                this.IsError = isError;
                this.CountReaded = count;
                this.IsFinish = isFinish;
                this.ReportId = reportId;
            }
        }
    }
}

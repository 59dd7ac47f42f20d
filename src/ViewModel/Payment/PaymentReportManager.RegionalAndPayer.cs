/*
 * Builds four Excel reports from templates. Three are regional summaries that query data for each
 * inspectorate through DAOs sharing one unit of work; the fourth is a payer report that writes a
 * list the caller supplies. Each method follows the same sequence: open Excel, remember the
 * application's reference style and load its template. It stops early if the template is missing
 * under template type "2". It then fills the header cells, builds all data in one two-dimensional
 * array written as a single block, formats the table and restores the reference style. The finally
 * block passes the Excel objects to ReleaseExcel whether the method ends normally, returns early
 * or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.DAL.Common;
using Microsoft.Office.Interop.Excel;

namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
        /// <summary>
        /// Формирование отчета в Excel по сводному отчету об операциях с видом платность
        /// </summary>
        public static void PrintReportOperationRegional(DateTime beginDate, DateTime endDate, string templatesType, int currentRegionCode)
        {
            // The 152 columns are code, name, total count and total sum, followed by count/sum
            // pairs. That leaves room for 74 pairs, so ReportOperationMain must return at most 74
            // rows per inspectorate to fit the array.
            const int columnCount = 152;
            // First sheet row of data; rows 1 and 2 receive the title lines written below.
            const int startRow = 8;

            object ExcelApp = null;
            object Xlc = null;
            try
            {
                object Sheet = null;
                object style = null;

                ExcelApp = ExcelHelper.OpenWorkbook();
                if (ExcelApp != null)
                {
                    // The reference style is saved here and written back only when the report
                    // reaches its end. After an exception or an early return it is not restored.
                    style = ((Application)ExcelApp).ReferenceStyle;
                }

                Xlc = ExcelHelper.GetXlc(Consts.ReportTemplateConsts.ReportOperationRegional, ref ExcelApp, true);
                // A missing template stops the report only for template type "2": inside a service
                // it throws, otherwise it returns quietly. For other template types, execution
                // continues with whatever GetXlc returned.
                if (templatesType == "2" && Xlc == null)
                {
                    if (ExcelHelper.IsService)
                    {
                        throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                    }

                    return;
                }
                Sheet = ExcelHelper.GetSheet(Xlc, 1);

                // Период формирования отчета
                ExcelHelper.SetCell(Sheet, 1, 3, string.Format("Отчет об оказании услуг по управлению с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate));

                ExcelHelper.SetCell(Sheet, 2, 3, "по Управлению государственного технического надзора");

                using (UnitOfWork uow = new UnitOfWork(false))
                {
                    var inspectorateDao = new InspectorateDAO(uow);
                    var reportAdapter = new PaymentReportDAO(uow);
                    // Inspectorates with Code 0 are left out. The int region code is narrowed to
                    // byte, so a value above 255 wraps; for example, 300 becomes 44.
                    List<Inspectorate> tOList = inspectorateDao.GetAll((byte)currentRegionCode).Where(x => x.Code != 0).ToList();

                    // One array row per inspectorate. The whole block goes to the sheet in a
                    // single SetCellValues call rather than cell by cell.
                    object[,] datas = new object[tOList.Count, columnCount];
                    for (int i = 0; i < tOList.Count; i++)
                    {
                        // Номер ТО в таблице
                        datas[i, 0] = tOList[i].Code;
                        // Название территориального отдела
                        datas[i, 1] = tOList[i].Name;
                        // The total count and sum in array columns 2 and 3 add up three things:
                        // all RowNumber 0 rows, the single row at group 1 row 5, and the single
                        // row at group 3 row 3. Example: RowNumber 0 counts 3 and 2, a group 1 row
                        // 5 count of 4 and a group 3 row 3 count of 1 give a total of 10.
                        var result = reportAdapter.ReportOperationMain(tOList[i].Id, beginDate, endDate);
                        var queryResults = result.ToArray();
                        var queryResultsCount = result.Count();
                        // Rows are placed in the order the query returns them: row j fills array
                        // columns 4+2j and 5+2j. So row 0 lands in sheet columns 5 and 6, and row
                        // 1 in 7 and 8.
                        for (int j = 0; j < queryResultsCount; j++)
                        {
                            ReportOperationView row = queryResults[j];
                            datas[i, 4 + j * 2] = row.OperationCount;
                            datas[i, 4 + j * 2 + 1] = row.OperationSum;
                        }
                        // Количество операций по ТО
                        datas[i, 2] = result.Where(x => x.RowNumber == 0)
                                             .Sum(x => x.OperationCount)
                                       + result.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationCount
                                       + result.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationCount;
                        // Сумма по операциям по ТО
                        datas[i, 3] = result.Where(x => x.RowNumber == 0)
                                             .Sum(x => x.OperationSum)
                                       + result.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationSum
                                       + result.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationSum;
                    }

                    // Данные
                    ExcelHelper.SetCellValues(Sheet, startRow, 1, tOList.Count + startRow - 1, columnCount, datas);

                    // Оформление таблицы
                    ExcelHelper.MakeTableAtRange(Sheet, startRow, 1, tOList.Count + 1 + startRow - 1, columnCount, false, true);

                    // Data covers rows startRow to startRow+Count-1, e.g. rows 8–12 for five
                    // inspectorates, while the table formatting reaches one row further, to 13.
                    // SetSummRow gets the same start row and count plus column bounds 3 and
                    // columnCount.
                    ExcelHelper.SetSummRow(Sheet, startRow, tOList.Count, columnCount, 3, columnCount);
                }

                if (style != null)
                {
                    ((Application)ExcelApp).ReferenceStyle = (XlReferenceStyle)style;
                }
            }
            finally
            {
                // Уничтожение объекта Excel, если он не был удален сборщиком мусора или закрыт пользователем
                ExcelHelper.ReleaseExcel(ExcelApp, Xlc, null, null);
            }
        }


        /// <summary>
        /// Формирование отчета в Excel по сводному отчету о КБК
        /// </summary>
        public static void PrintReportOperationRegionalKbk(DateTime beginDate, DateTime endDate, string templatesType, byte currentRegionCode)
        {
            // Unlike the other regional reports, the width is not fixed; it is set once the
            // distinct KBK columns are known.
            int columnCount = 0;

            object ExcelApp = null;
            object Xlc = null;
            try
            {
                object Sheet = null;
                object style = null;

                ExcelApp = ExcelHelper.OpenWorkbook();
                if (ExcelApp != null)
                {
                    style = ((Application)ExcelApp).ReferenceStyle;
                }

                Xlc = ExcelHelper.GetXlc(Consts.ReportTemplateConsts.ReportOperationRegionalKbk, ref ExcelApp, true);
                if (templatesType == "2" && Xlc == null)
                {
                    if (ExcelHelper.IsService)
                    {
                        throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                    }

                    return;
                }
                Sheet = ExcelHelper.GetSheet(Xlc, 1);

                // Период формирования отчета
                ExcelHelper.SetCell(Sheet, 1, 1, string.Format("Отчет об оказании услуг по КБК с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate));

                ExcelHelper.SetCell(Sheet, 2, 1, "по Управлению государственного технического надзора");

                using (UnitOfWork uow = new UnitOfWork(false))
                {
                    var inspectorateDao = new InspectorateDAO(uow);
                    var reportAdapter = new PaymentReportDAO(uow);
                    // One query covers every inspectorate for the period; its rows are matched to
                    // inspectorates by Code further down.
                    var queryResults = reportAdapter.ReportOperationKbk(beginDate, endDate);

                    // Each distinct pair of KBK code and note becomes one column, so the same code
                    // with two different notes gives two columns. Anonymous types compare by all
                    // their properties, so Distinct removes only exact pairs.
                    var kbkList = queryResults.OrderBy(x => x.PaymentGroup).
                                               ThenBy(x => x.KbkNote).
                                               Select(x => new { kbkCode = x.Kbk, note = x.KbkNote }).
                                               Distinct().ToList();

                    // Two leading columns, code and name, come before the KBK columns; for
                    // example, 10 distinct pairs give 12 columns.
                    columnCount = kbkList.Count() + 2;

                    // All inspectorates of the region are listed here, including any with Code 0,
                    // which the other regional reports drop.
                    List<Inspectorate> tOList = inspectorateDao.GetAll(currentRegionCode).ToList();

                    object[,] datas = new object[tOList.Count, columnCount];
                    for (int i = 0; i < kbkList.Count(); i++)
                    {
                        var kbk = kbkList[i];
                        var kbkValue = kbk.kbkCode;
                        // A non-blank note is shown with the code in brackets, e.g. note N and
                        // code K give "N (K)"; otherwise the bare code is the heading.
                        if (!string.IsNullOrWhiteSpace(kbk.note))
                        {
                            kbkValue = string.Format("{0} ({1})", kbk.note, kbk.kbkCode);
                        }
                        // Headings go into row 4 at column i+3. That is the same sheet column that
                        // array column i+2 maps to, because the block is written starting at
                        // column 1.
                        ExcelHelper.SetObjCell(Sheet, 4, i + 3, kbkValue);
                    }

                    for (int i = 0; i < tOList.Count; i++)
                    {
                        // Номер ТО в таблице
                        datas[i, 0] = tOList[i].Code;
                        // Название территориального отдела
                        datas[i, 1] = tOList[i].Name;

                        for (int j = 0; j < kbkList.Count(); j++)
                        {
                            var kbkItem = kbkList[j];
                            // The cell takes the Price of the first row matching the inspectorate
                            // code, KBK code and note. A missing row or a null Price writes 0. The
                            // query result is scanned again for every cell.
                            var result = queryResults.Where(x=>x.Code == tOList[i].Code && x.Kbk == kbkItem.kbkCode && x.KbkNote == kbkItem.note).FirstOrDefault();
                            datas[i, j + 2] = result != null && result.Price.HasValue ? result.Price : 0;
                        }
                    }

                    // Данные
                    ExcelHelper.SetCellValues(Sheet, 5, 1, tOList.Count + 5 - 1, columnCount, datas);

                    // Оформление таблицы
                    ExcelHelper.MakeTableAtRange(Sheet, 4, 1, tOList.Count + 1 + 5 - 1, columnCount, false, true);

                    // Data rows start at 5, under heading row 4. Formatting spans row 4 to
                    // Count+5, e.g. rows 4–8 for three inspectorates, one row past the data at
                    // rows 5–7.
                    ExcelHelper.SetSummRow(Sheet, 5, tOList.Count, columnCount, 3, columnCount);

                }

                if (style != null)
                {
                    ((Application)ExcelApp).ReferenceStyle = (XlReferenceStyle)style;
                }
            }
            finally
            {
                // Уничтожение объекта Excel, если он не был удален сборщиком мусора или закрыт пользователем
                ExcelHelper.ReleaseExcel(ExcelApp, Xlc, null, null);
            }
        }

        /// <summary>
        /// Формирование отчета в Excel по сводному отчету об операциях с видом платность
        /// </summary>
        public static void PrintReportOperationRegionalModule(DateTime beginDate, DateTime endDate, string templatesType, byte currentRegionCode)
        {
            // The 28 columns hold code, name, the two totals and 12 count/sum pairs, so at most 12
            // RowNumber 0 rows fit per inspectorate.
            const int columnCount = 28;
            const int startRow = 7;
            object ExcelApp = null;
            object Xlc = null;
            try
            {
                object Sheet = null;
                object style = null;

                ExcelApp = ExcelHelper.OpenWorkbook();
                if (ExcelApp != null)
                {
                    style = ((Application)ExcelApp).ReferenceStyle;
                }

                Xlc = ExcelHelper.GetXlc(Consts.ReportTemplateConsts.ReportOperationRegionalModule, ref ExcelApp, true);
                if (templatesType == "2" && Xlc == null)
                {
                    if (ExcelHelper.IsService)
                    {
                        throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                    }

                    return;
                }
                Sheet = ExcelHelper.GetSheet(Xlc, 1);

                // Период формирования отчета
                ExcelHelper.SetCell(Sheet, 1, 1, string.Format("Отчет об оказании услуг по управлению с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate));

                ExcelHelper.SetCell(Sheet, 2, 3, "по Управлению государственного технического надзора");

                using (UnitOfWork uow = new UnitOfWork(false))
                {
                    var inspectorateDao = new InspectorateDAO(uow);
                    var reportAdapter = new PaymentReportDAO(uow);
                    // Inspectorates with Code 0 are excluded, as in the first regional report.
                    List<Inspectorate> tOList = inspectorateDao.GetAll(currentRegionCode).Where(x => x.Code != 0).ToList();

                    object[,] datas = new object[tOList.Count, columnCount];
                    for (int i = 0; i < tOList.Count; i++)
                    {
                        // Номер ТО в таблице
                        datas[i, 0] = tOList[i].Code;
                        // Название территориального отдела
                        datas[i, 1] = tOList[i].Name;
                        var result = reportAdapter.ReportOperationMain(tOList[i].Id, beginDate, endDate);
                        // Only RowNumber 0 rows get columns of their own. The group 1 row 5 and
                        // group 3 row 3 rows are still added into the totals below, although they
                        // appear in no pair column.
                        var queryResult = result.Where(x => x.RowNumber == 0).ToList();
                        for (int j = 0; j < queryResult.Count; j++)
                        {
                            ReportOperationView row = queryResult[j];
                            datas[i, 4 + j * 2] = row.OperationCount;
                            datas[i, 4 + j * 2 + 1] = row.OperationSum;
                        }
                        // Количество операций по ТО
                        datas[i, 2] = result.Where(x => x.RowNumber == 0)
                                             .Sum(x => x.OperationCount)
                                       + result.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationCount
                                       + result.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationCount;
                        // Сумма по операциям по ТО
                        datas[i, 3] = result.Where(x => x.RowNumber == 0)
                                             .Sum(x => x.OperationSum)
                                       + result.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationSum
                                       + result.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationSum;
                    }

                    // Данные
                    ExcelHelper.SetCellValues(Sheet, startRow, 1, tOList.Count + startRow - 1, columnCount, datas);

                    // Оформление таблицы
                    ExcelHelper.MakeTableAtRange(Sheet, startRow, 1, tOList.Count + 1 + startRow - 1, columnCount, false, true);

                    // Same layout rule as the first report: data at rows 7 to 6+Count, formatting
                    // one row further, and SetSummRow given start row 7 and the inspectorate
                    // count.
                    ExcelHelper.SetSummRow(Sheet, startRow, tOList.Count, columnCount, 3, columnCount);
                }

                if (style != null)
                {
                    ((Application)ExcelApp).ReferenceStyle = (XlReferenceStyle)style;
                }
            }
            finally
            {
                // Уничтожение объекта Excel, если он не был удален сборщиком мусора или закрыт пользователем
                ExcelHelper.ReleaseExcel(ExcelApp, Xlc, null, null);
            }
        }

        /// <summary>
        /// Excel is released in the finally block, so also after an exception or the early return.
        /// </summary>
        public static void PrintReportPaymentPayer(long? inspectorate_Id, DateTime beginDate, DateTime endDate, PaymentGroup paymentGroup, string templatesType, List<ReportPaymentPayerView> dataCollection, bool withKBK = false, string inspectorateShortName = null)
        {
            // Rows 3 to 7 hold the titles, and row 10 receives the KBK heading when withKBK is
            // set; data begins at row 11.
            const int startRow = 11;

            // Seven fixed columns, widened to eight when withKBK adds the KBK column.
            int colCount = 7;

            object ExcelApp = null;
            object Xlc = null;
            try
            {
                object Sheet = null;
                object style = null;

                ExcelApp = ExcelHelper.OpenWorkbook();
                if (ExcelApp != null)
                {
                    style = ((Application)ExcelApp).ReferenceStyle;
                }

                Xlc = ExcelHelper.GetXlc(Consts.ReportTemplateConsts.ReportPaymentPayer, ref ExcelApp, true);
                if (templatesType == "2" && Xlc == null)
                {
                    if (ExcelHelper.IsService)
                    {
                        throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                    }

                    return;
                }

                Sheet = ExcelHelper.GetSheet(Xlc, 1);

                ExcelHelper.SetCell(Sheet, 3, 1, string.Format("Отчет о поступлении {0} по плательщикам", paymentGroup.NameForReport));
                ExcelHelper.SetCell(Sheet, 4, 1, string.Format("с {0:dd.MM.yyyy} по {1:dd.MM.yyyy} и нарастающим итогом с начала года", beginDate, endDate));
                // With an inspectorate id, the caller's short name is used, falling back to the
                // current inspectorate's short name when it is null. Without an id, the heading
                // names the whole directorate.
                ExcelHelper.SetCell(Sheet, 5, 1, inspectorate_Id.HasValue
                    ? string.Format("по территориальному отделу {0}", inspectorateShortName ?? Platform.DAL.Common.Current.Inspectorate.ShortInspectorateName)
                    : "по Управлению государственного технического надзора");
                // The KBK line is derived from the payment group id. The ОКТМО line is written
                // only when an inspectorate id is given.
                ExcelHelper.SetCell(Sheet, 6, 1, string.Format("КБК {0}", GetKbk(paymentGroup.Id)));
                if (inspectorate_Id.HasValue)
                {
                    ExcelHelper.SetCell(Sheet, 7, 1, string.Format("ОКТМО {0}", GetOkato(inspectorate_Id.Value)));
                }

                // withKBK raises the column count to 8 before the array is sized, so the array has
                // room for index 7. The heading, alignment and borders on row 10 frame the added
                // column.
                if (withKBK)
                {
                    colCount = 8;
                    ExcelHelper.SetCell(Sheet, 10, 8, "КБК");
                    ExcelHelper.SetCellsAlignmentCenter(Sheet, 10, 10, 8, 8);
                    ExcelHelper.SetCellsVerticalAlignmentCenter(Sheet, 10, 10, 8, 8);

                    ExcelHelper.SetRangeBorder(Sheet, 10, 1, 10, colCount, 1, 1, 1, 1);
                    ExcelHelper.SetRangeBorder(Sheet, 10, colCount, 10, colCount, 1, 1, 1, 1);
                }

                // dataCollection must not be null; an empty list gives a zero-row array. Rows are
                // written in list order, one sheet row each from row 11. Unlike the regional
                // reports, the table formatting covers only the data rows, and no summary row is
                // added.
                object[,] datas = new object[dataCollection.Count, colCount];
                for (int i = 0; i < dataCollection.Count; i++)
                {
                    ReportPaymentPayerView row = dataCollection[i];
                    // Код ТО
                    datas[i, 0] = row.InspectorateCode;
                    // Наименование плательщика
                    datas[i, 1] = row.PersonName;
                    // ИНН плательщика
                    datas[i, 2] = row.Inn;
                    // Начислить на начало периода
                    datas[i, 3] = row.BeforePaymentSum;
                    // Начислено за период
                    datas[i, 4] = row.PeriodPaymentSum;
                    // Уплачено за период
                    datas[i, 5] = row.PeriodActionSum;
                    // Начислить на конец периода
                    datas[i, 6] = row.AfterPaymentSum;
                    // The KBK value is stored only when the extra column exists; otherwise index 7
                    // would fall outside the seven-column array.
                    if (withKBK)
                    {
                        datas[i, 7] = row.KBK;
                    }
                }

                // Данные
                ExcelHelper.SetCellValues(Sheet, startRow, 1, dataCollection.Count + startRow - 1, colCount, datas);

                // Оформление таблицы
                ExcelHelper.MakeTableAtRange(Sheet, startRow, 1, dataCollection.Count + startRow - 1, colCount, false, true);

                if (style != null)
                {
                    ((Application)ExcelApp).ReferenceStyle = (XlReferenceStyle)style;
                }
            }
            finally
            {
                ExcelHelper.ReleaseExcel(ExcelApp, Xlc, null, null);
            }
        }

    }
}

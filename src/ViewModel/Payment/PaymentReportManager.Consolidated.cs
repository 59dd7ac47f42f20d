/*
 * Builds a per-office consolidated sheet in two phases. First, inside one UnitOfWork, it queries
 * PaymentReportDAO for each territorial office and fills an in-memory object grid, computing each
 * office's score and then its place. Only after that does it open Excel through ExcelHelper, load
 * the template and write the headers, the grid, table formatting and a sum row. Progress goes out
 * through RaiseReportEvent. Cancellation, the missing-template case, an error and success each end
 * with an event marked as finishing. ReleaseExcel runs in finally, and it gets the workbook only
 * when filling completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using Excel = Microsoft.Office.Interop.Excel;

namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
        /// <summary>
        /// Сводный отчет об операциях территориальных отделов региона (код не 0) за период: инспекторы,
        /// операции и их сумма (итоги как в отчете по управлению), регистрации (группа 1), удостоверения
        /// (группа 3), дела об административных правонарушениях; нагрузка на инспектора и итоговый показатель
        /// Kload·операций + KadmViolCountInsp·правонарушений + Kcer·удостоверений + Kr·регистраций на инспектора,
        /// место отдела по нему. PaymentReportEvent сообщает о каждом отделе (CountReaded — сколько обработано)
        /// и о завершении; отмена токена останавливает отчет до записи книги.
        /// </summary>
        public static void PrintReportOperationConsolidated(DateTime beginDate, DateTime endDate, byte currentRegionCode, CancellationToken token, string templatesType,
            int consolidationReportKload, int consolidationReportKadmViolCountInsp, int consolidationReportKcer, int consolidationReportKr, long? reportId = null)
        {
            // Headers go to rows 1 to 3 and data starts at row 6. columnCount matches the 12
            // values of each office row; the last value is the place, filled once all scores
            // exist.
            const int startRow = 6, columnCount = 12;
            // These are declared outside try so that finally can pass them to ReleaseExcel
            // whichever way the method exits.
            object excelApp = null, xlc = null;
            bool filled = false;
            object[,] datas;
            try
            {
                using (var uow = new UnitOfWork(false))
                {
                    var offices = new InspectorateDAO(uow).GetAll(currentRegionCode).Where(x => x.Code != 0).ToList();
                    var dao = new PaymentReportDAO(uow);
                    datas = new object[offices.Count, columnCount];
                    var score = new decimal[offices.Count];
                    for (int i = 0; i < offices.Count; i++)
                    {
                        // Checked before each office. The count sent is the number of offices
                        // already processed, for example 3 when the fourth is about to start.
                        if (token.IsCancellationRequested)
                        {
                            RaiseReportEvent("Формирование отчета отменено пользователем", false, i, true, reportId);
                            return;
                        }
                        List<ReportOperationView> rows = dao.ReportOperationMain(offices[i].Id, beginDate, endDate);
                        var counts = dao.ReportConsolidatedCounts(offices[i].Id, beginDate, endDate);
                        // Line uses First, so a result lacking group 1 row 5 or group 3 row 3
                        // throws InvalidOperationException. The catch below reports it as an
                        // error.
                        ReportOperationView duplicates = Line(rows, 1, 5), permits = Line(rows, 3, 3);
                        // Totals take every group's row 0 plus the duplicates and permits lines.
                        // Registrations and certificates below add the same two lines to their
                        // group's row 0.
                        int operations = rows.Where(x => x.RowNumber == 0).Sum(x => x.OperationCount) + duplicates.OperationCount + permits.OperationCount;
                        decimal sum = rows.Where(x => x.RowNumber == 0).Sum(x => x.OperationSum) + duplicates.OperationSum + permits.OperationSum;
                        int registrations = Line(rows, 1, 0).OperationCount + duplicates.OperationCount;
                        int certificates = Line(rows, 3, 0).OperationCount + permits.OperationCount;
                        // Max prevents division by zero when an office has no inspectors, while
                        // the sheet still shows the real count. Example: 4 inspectors, 50
                        // operations, 6 violations, 10 certificates, 20 registrations and all
                        // coefficients 1 give load 12.5, violations 1.5 and score 12.5 + 1.5 +
                        // 30/4 = 21.5.
                        decimal inspectors = Math.Max(counts.InspectorCount, 1);
                        decimal load = Math.Round(operations / inspectors, 2), violations = Math.Round(counts.AdmViolationCount / inspectors, 2);
                        score[i] = Math.Round(consolidationReportKload * load + consolidationReportKadmViolCountInsp * violations
                                              + (consolidationReportKcer * certificates + consolidationReportKr * registrations) / inspectors, 2);
                        object[] row = { offices[i].Code, offices[i].Name, counts.InspectorCount, operations, sum, registrations, certificates,
                                         counts.AdmViolationCount, load, violations, score[i], null };
                        for (int j = 0; j < columnCount; j++)
                            datas[i, j] = row[j];
                        RaiseReportEvent(string.Format("Обработан отдел {0} ({1} из {2})", offices[i].Name, i + 1, offices.Count), false, i + 1, false, reportId);
                    }
                    // Место: 1 + число отделов с большим показателем (равные показатели делят место).
                    for (int i = 0; i < offices.Count; i++)
                        datas[i, columnCount - 1] = 1 + score.Count(x => x > score[i]);
                }
                // A cancel that arrives while the last office is being processed is caught here,
                // before Excel is opened.
                if (token.IsCancellationRequested)
                {
                    RaiseReportEvent("Формирование отчета отменено пользователем", false, datas.GetLength(0), true, reportId);
                    return;
                }

                // The application's reference style is read before the template opens and is set
                // back only after a successful fill.
                object style = null;
                excelApp = ExcelHelper.OpenWorkbook();
                if (excelApp != null)
                    style = ((Excel.Application)excelApp).ReferenceStyle;
                xlc = ExcelHelper.GetXlc(ReportTemplateConsts.ReportOperationConsolidated, ref excelApp, true);
                // For templatesType "2", a missing template ends the report. Under
                // ExcelHelper.IsService it throws into the catch below; otherwise it finishes with
                // the unsupported-Open-Office message.
                if (templatesType == "2" && xlc == null)
                {
                    if (ExcelHelper.IsService)
                        throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                    RaiseReportEvent(PrintTypeConsts.UnsupportedOpenOffice, true, null, true, reportId);
                    return;
                }
                object sheet = ExcelHelper.GetSheet(xlc, 1);
                int count = datas.GetLength(0);
                ExcelHelper.SetCell(sheet, 1, 1, string.Format("Сводный отчет об операциях территориальных отделов с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}", beginDate, endDate));
                ExcelHelper.SetCell(sheet, 2, 1, "по Управлению государственного технического надзора");
                ExcelHelper.SetCell(sheet, 3, 1, string.Format("Коэффициенты: нагрузки {0}, правонарушений на инспектора {1}, удостоверений {2}, регистраций {3}",
                    consolidationReportKload, consolidationReportKadmViolCountInsp, consolidationReportKcer, consolidationReportKr));
                // Data fills rows startRow to startRow + count − 1, for example rows 6 to 10 for
                // five offices. The table range on the next line reaches one row further.
                ExcelHelper.SetCellValues(sheet, startRow, 1, startRow + count - 1, columnCount, datas);
                ExcelHelper.MakeTableAtRange(sheet, startRow, 1, startRow + count, columnCount, false, true);
                ExcelHelper.SetSummRow(sheet, startRow, count, columnCount, 3, 8);
                if (style != null)
                    ((Excel.Application)excelApp).ReferenceStyle = (Excel.XlReferenceStyle)style;
                filled = true;
            }
            catch (Exception ex)
            {
                // Reported as a finishing error; the return skips the success event.
                RaiseReportEvent(ex.Message, true, null, true, reportId);
                return;
            }
            finally
            {
                // Незаполненная книга (отмена, ошибка) не сохраняется.
                ExcelHelper.ReleaseExcel(excelApp, filled ? xlc : null);
            }
            RaiseReportEvent("Сводный отчет сформирован", false, datas.GetLength(0), true, reportId);
        }

        private static ReportOperationView Line(List<ReportOperationView> rows, int group, int row) =>
            rows.First(x => x.GroupNumber == group && x.RowNumber == row);

        /// <summary>
        /// The manager is static, so the sender is null. Nothing is raised when no handler is
        /// subscribed.
        /// </summary>
        private static void RaiseReportEvent(string message, bool isError, int? count, bool isFinish, long? reportId) =>
            PaymentReportEvent?.Invoke(null, new PaymentReportEventArgs(message, isError, count, isFinish, reportId));
    }
}

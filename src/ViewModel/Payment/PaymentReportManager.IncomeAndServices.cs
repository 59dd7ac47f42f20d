/*
 * Builds five Excel reports from payment data. Each public method queries a DAO for rows, opens
 * Excel through ExcelHelper, loads a named template, writes header text and a block of values into
 * the first sheet, and releases Excel in a finally block. All five follow the same order: remember
 * the application's ReferenceStyle, load the template, stop or throw if template type "2" could
 * not be loaded, fill the sheet, then put the ReferenceStyle back. Rows are first copied into a
 * two-dimensional object array, so the whole block can be written with one SetCellValues call over
 * a range sized from the row count.
 */
using System;
using System.Linq;
using IS.DaldeNia.BLL.Payment;
using Microsoft.Office.Interop.Excel;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using System.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data.Domain.Reports.PaymentReports;
namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
         /// <summary>
         /// Fills the template for one inspectorate. The department line uses inspectorateShortName
         /// when it is given, otherwise the current session's inspectorate short name. Each data
         /// row becomes one sheet row of eleven columns, starting at row 11.
         /// </summary>
         public static void PrintReportPaymentNV(long inspectorate_Id, DateTime beginDate, DateTime endDate,string templatesType, string inspectorateShortName = null)
         {
             var dao = new PaymentReportDAO(new UnitOfWork());
             // The query runs outside the try block, so if it throws, ReleaseExcel is never
             // reached and no Excel object has been created yet.
             var data = dao.ReportPaymentNV(inspectorate_Id, beginDate, endDate);
             const string templateName = ReportTemplateConsts.ReportPaymentNV;
         
             object xlApp = null;
             object workbook = null;//книга
             try
             {
                 Application oldExcelApplication = null;
                 // The current ReferenceStyle is captured before the template is loaded so it can
                 // be restored after the sheet is filled. It stays null when OpenWorkbook returns
                 // null, and then no restore happens.
                 object oldReferenceStyle = null;

                 xlApp = ExcelHelper.OpenWorkbook();

                 if (xlApp != null)
                 {
                     oldExcelApplication = xlApp as Microsoft.Office.Interop.Excel.Application;
                     oldReferenceStyle = oldExcelApplication.ReferenceStyle;
                 }

                 // xlApp is passed by ref, so GetXlc can assign or replace the application object.
                 // Whatever object is left in xlApp is the one released in the finally block.
                 workbook = ExcelHelper.GetXlc(templateName, ref xlApp);

                 // A missing workbook stops the report only for template type "2". When
                 // ExcelHelper.IsService is set, the method throws a general Exception; otherwise
                 // it returns without output. The finally block still runs in both cases.
                 if (templatesType == "2" && workbook == null)
                 {
                     if (ExcelHelper.IsService)
                     {
                         throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                     }
                     else
                     {
                         return;
                     }
                 }

                 object sheet = ExcelHelper.GetSheet(workbook, 1);//лист

                 // Rows 3, 4 and 5 of column 1 receive the title, the period with both dates as
                 // dd.MM.yyyy, and the department line.
                 ExcelHelper.SetCell(sheet, 3, 1, "Отчет о невыясненных платежах");
                 ExcelHelper.SetCell(sheet, 4, 1, string.Format("с {0:dd.MM.yyyy} по {1:dd.MM.yyyy} и нарастающим итогом с начала года", beginDate, endDate));
                 ExcelHelper.SetCell(sheet, 5, 1, string.Format("по территориальному отделу {0}", inspectorateShortName ?? Current.Inspectorate.ShortInspectorateName));

                 // One array row per data row and eleven columns, matching the width of the target
                 // range below.
                 var valuesArray = new object[data.Count(), 11];

                 for (int i = 0; i < data.Count(); i++)
                 {
                     var x = data[i];

                     // Only rows with RowType 0 get a sequence number, and that number is the
                     // row's position in the whole list, not a count of numbered rows. For
                     // example, if the second row (i = 1) has another RowType, the third row is
                     // still numbered 3.
                     valuesArray[i, 0] = x.RowType == 0 ? (i + 1).ToString() : string.Empty;
                     valuesArray[i, 1] = x.PersonName;
                     valuesArray[i, 2] = x.ShortName;
                     valuesArray[i, 3] = x.Number;
                     valuesArray[i, 4] = x.PaymentDate;
                     valuesArray[i, 5] = x.BeforeUncertainSum;
                     valuesArray[i, 6] = x.PeriodUncertainSum;
                     valuesArray[i, 7] = x.PeriodCorrectedSum;
                     valuesArray[i, 8] = x.KnownDate;
                     valuesArray[i, 9] = x.PaymentDescription;
                     valuesArray[i, 10] = x.AfterUncertainSum;
                 }

                 // The range runs from row 11 to row 11 + Count - 1 and from column 1 to 11. For 3
                 // data rows that is rows 11 to 13, which matches the 3 by 11 array.
                 // MakeTableAtRange is then applied to the same range.
                 ExcelHelper.SetCellValues(sheet, 11, 1, data.Count() + 11 - 1, 11, valuesArray);
                 ExcelHelper.MakeTableAtRange(sheet, 11, 1, data.Count() + 11 - 1, 11, false, true);

                 // Restores the captured ReferenceStyle on the application instance it was read
                 // from, before ReleaseExcel runs.
                 if (oldReferenceStyle != null)
                 {
                     oldExcelApplication.ReferenceStyle =
                         (XlReferenceStyle)oldReferenceStyle;
                 }
             }
             finally
             {
                 ExcelHelper.ReleaseExcel(xlApp, workbook);
             }
         }//PrintReportPaymentNV

         /// <summary>
         /// Same flow as PrintReportPaymentNV but without an inspectorate filter. The department
         /// line is fixed text, and each row holds an inspectorate code, a name and four sums in
         /// six columns.
         /// </summary>
         public static void PrintReportPaymentNVU(DateTime beginDate, DateTime endDate, string templatesType)
         {
             var dao = new PaymentReportDAO(new UnitOfWork());
             var data = dao.ReportPaymentNVU(beginDate, endDate);
             const string templateName = ReportTemplateConsts.ReportPaymentNVU;

             object xlApp = null;
             object workbook = null;//книга
             try
             {
                 Application oldExcelApplication = null;
                 object oldReferenceStyle = null;

                 xlApp = ExcelHelper.OpenWorkbook();

                 if (xlApp != null)
                 {
                     oldExcelApplication = xlApp as Microsoft.Office.Interop.Excel.Application;
                     oldReferenceStyle = oldExcelApplication.ReferenceStyle;
                 }

                 workbook = ExcelHelper.GetXlc(templateName, ref xlApp);

                 if (templatesType == "2" && workbook == null)
                 {
                     if (ExcelHelper.IsService)
                     {
                         throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                     }
                     else
                     {
                         return;
                     }
                 }

                 object sheet = ExcelHelper.GetSheet(workbook, 1);//лист

                 ExcelHelper.SetCell(sheet, 3, 1, "Отчет о невыясненных платежах");
                 ExcelHelper.SetCell(sheet, 4, 1, string.Format("с {0:dd.MM.yyyy} по {1:dd.MM.yyyy} и нарастающим итогом с начала года", beginDate, endDate));
                 ExcelHelper.SetCell(sheet, 5, 1, "по Управлению государственного технического надзора");

                 var valuesArray = new object[data.Count(), 6];

                 for (int i = 0; i < data.Count(); i++)
                 {
                     var x = data[i];

                     valuesArray[i, 0] = x.InspectorateCode;
                     valuesArray[i, 1] = x.InspectorateName;
                     valuesArray[i, 2] = x.BeforeUncertainSum;
                     valuesArray[i, 3] = x.PeriodUncertainSum;
                     valuesArray[i, 4] = x.PeriodCorrectedSum;
                     valuesArray[i, 5] = x.AfterUncertainSum;
                 }

                 // For 4 rows this writes rows 11 to 14, columns 1 to 6, and formats the same
                 // block as a table.
                 ExcelHelper.SetCellValues(sheet, 11, 1, data.Count() + 11 - 1, 6, valuesArray);
                 ExcelHelper.MakeTableAtRange(sheet, 11, 1, data.Count() + 11 - 1, 6, false, true);

                 if (oldReferenceStyle != null)
                 {
                     oldExcelApplication.ReferenceStyle =
                         (XlReferenceStyle)oldReferenceStyle;
                 }
             }
             finally
             {
                 ExcelHelper.ReleaseExcel(xlApp, workbook);
             }
         }

         /// <summary>
         /// Works with or without an inspectorate. inspectorate_Id is passed to the DAO as is, and
         /// it also decides which text goes on row 5 and whether row 7 gets the OKTMO line.
         /// </summary>
         public static void PrintReportPaymentSD(Int64? inspectorate_Id, DateTime beginDate, DateTime endDate, string templatesType, string inspectorateShortName = null)
         {
             var data = new PaymentReportDAO(new UnitOfWork()).ReportPaymentSD(inspectorate_Id, beginDate, endDate);
             const string templateName = ReportTemplateConsts.ReportPaymentSD;

             object xlApp = null;
             object workbook = null;//книга
             try
             {
                 Application oldExcelApplication = null;
                 object oldReferenceStyle = null;

                 xlApp = ExcelHelper.OpenWorkbook();

                 if (xlApp != null)
                 {
                     oldExcelApplication = xlApp as Microsoft.Office.Interop.Excel.Application;
                     oldReferenceStyle = oldExcelApplication.ReferenceStyle;
                 }

                 workbook = ExcelHelper.GetXlc(templateName, ref xlApp);

                 if (templatesType == "2" && workbook == null)
                 {
                     if (ExcelHelper.IsService)
                     {
                         throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                     }
                     else
                     {
                         return;
                     }
                 }

                 object sheet = ExcelHelper.GetSheet(workbook, 1);//лист

                 ExcelHelper.SetCell(sheet, 3, 1, "Сводный отчет о поступлении всех видов доходов");
                 ExcelHelper.SetCell(sheet, 4, 1, string.Format("с {0:dd.MM.yyyy} по {1:dd.MM.yyyy} и нарастающим итогом с начала года", beginDate, endDate));
                 ExcelHelper.SetCell(sheet, 5, 1, inspectorate_Id.HasValue ? string.Format("по территориальному отделу {0}", inspectorateShortName ?? Current.Inspectorate.ShortInspectorateName) : "по Управлению государственного технического надзора");
                 // Row 7 is written only for a single inspectorate, using the value GetOkato
                 // returns for that id. Otherwise the template's row 7 is left untouched.
                 if (inspectorate_Id.HasValue)
                     ExcelHelper.SetCell(sheet, 7, 1, string.Format("ОКТМО {0}", GetOkato((long)inspectorate_Id)));

                 var valuesArray = new object[data.Count(), 6];

                 for (int i = 0; i < data.Count(); i++)
                 {
                     var x = data[i];

                     // Each row is a code followed by five sums, six columns in all.
                     valuesArray[i, 0] = x.Code;
                     valuesArray[i, 1] = x.BeforePaymentSum;
                     valuesArray[i, 2] = x.PeriodPaymentSum;
                     valuesArray[i, 3] = x.PeriodCorrectPaymentSum;
                     valuesArray[i, 4] = x.PeriodActionSum;
                     valuesArray[i, 5] = x.AfterPaymentSum;
                 }

                 ExcelHelper.SetCellValues(sheet, 11, 1, data.Count() + 11 - 1, 6, valuesArray);
                 ExcelHelper.MakeTableAtRange(sheet, 11, 1, data.Count() + 11 - 1, 6, false, true);

                 if (oldReferenceStyle != null)
                 {
                     oldExcelApplication.ReferenceStyle =
                         (XlReferenceStyle)oldReferenceStyle;
                 }
             }
             finally
             {
                 ExcelHelper.ReleaseExcel(xlApp, workbook);
             }
         }

         /// <summary>
         /// Fills a services template whose header text sits in rows 1 and 2 and whose data block
         /// starts at row 6, column 3. The block gets one extra row for totals computed in this
         /// method.
         /// </summary>
         public static void PrintReportOperationTypePayment(Int64? inspectorate_Id, DateTime beginDate, DateTime endDate, string templatesType, string inspectorateShortName = null)
         {
             var data = new PaymentReportDAO(new UnitOfWork()).ReportOperationMain(inspectorate_Id, beginDate, endDate);
             const string templateName = ReportTemplateConsts.ReportOperationTypePayment;

             object xlApp = null, workbook = null;
             try
             {
                 object oldReferenceStyle = null;

                 xlApp = ExcelHelper.OpenWorkbook();

                 if (xlApp != null)
                 {
                     // Unlike the methods above, the cast application object is not kept. The
                     // restore below casts xlApp again, so it applies to whatever object GetXlc
                     // left in xlApp.
                     oldReferenceStyle = (xlApp as Microsoft.Office.Interop.Excel.Application).ReferenceStyle;
                 }

                 workbook = ExcelHelper.GetXlc(templateName, ref xlApp);

                 if (templatesType == "2" && workbook == null)
                 {
                     if (ExcelHelper.IsService)
                     {
                         throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                     }
                     else
                     {
                         return;
                     }
                 }
                 object sheet = null;

                 {
                     sheet = ExcelHelper.GetSheet(workbook, 1);//лист
                     ExcelHelper.SetCell(sheet, 1, 1, string.Format("Отчет об оказании услуг с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}",
                                                                   beginDate, endDate));
                     ExcelHelper.SetCell(sheet, 2, 1, inspectorate_Id.HasValue ? string.Format("по территориальному отделу {0}", inspectorateShortName ?? Current.Inspectorate.ShortInspectorateName) : "по Управлению государственного технического надзора");

                     // One row more than the data: index data.Count() is the totals row, filled
                     // after the loop.
                     var valuesArray = new object[data.Count() + 1, 5];

                     for (int i = 0; i < data.Count(); i++)
                     {
                         var x = data[i];

                         // Only the five numeric columns are written. The columns to the left of
                         // column 3 are not touched by this method.
                         valuesArray[i, 0] = x.OperationCount;
                         valuesArray[i, 1] = x.OperationSum;
                         valuesArray[i, 2] = x.Penalty;
                         valuesArray[i, 3] = x.Tax;
                         valuesArray[i, 4] = x.GosTax;
                     }

                     // Each total adds every RowNumber 0 row plus two specific rows: GroupNumber 1
                     // with RowNumber 5, and GroupNumber 3 with RowNumber 3. The code expects both
                     // rows to exist. For example, RowNumber 0 counts of 4 and 6 plus those two
                     // rows holding 2 and 1 give 13. The same formula repeats for each of the five
                     // columns.
                     valuesArray[data.Count(), 0] = data.Where(x => x.RowNumber == 0).Sum(x => x.OperationCount) +
                                      data.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationCount
                                      +
                                      data.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationCount;
                     valuesArray[data.Count(), 1] = data.Where(x => x.RowNumber == 0).Sum(x => x.OperationSum) +
                                                    data.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).OperationSum
                                                    +
                                                    data.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).OperationSum;
                     valuesArray[data.Count(), 2] = data.Where(x => x.RowNumber == 0).Sum(x => x.Penalty) +
                                                    data.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).Penalty
                                                    +
                                                    data.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).Penalty;
                     valuesArray[data.Count(), 3] = data.Where(x => x.RowNumber == 0).Sum(x => x.Tax) +
                                                    data.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).Tax
                                                    +
                                                    data.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).Tax;
                     valuesArray[data.Count(), 4] = data.Where(x => x.RowNumber == 0).Sum(x => x.GosTax) +
                                                    data.FirstOrDefault(x => x.GroupNumber == 1 && x.RowNumber == 5).GosTax
                                                    +
                                                    data.FirstOrDefault(x => x.GroupNumber == 3 && x.RowNumber == 3).GosTax;


                     // The end row is 6 + Count + 1 - 1, so 20 data rows fill rows 6 to 26, with
                     // the totals on row 26, across columns 3 to 7. No MakeTableAtRange call
                     // follows, unlike the other reports.
                     ExcelHelper.SetCellValues(sheet, 6, 3, data.Count() + 1 + 6 - 1, 7, valuesArray);
                     

                     if (oldReferenceStyle != null)
                     {
                         (xlApp as Microsoft.Office.Interop.Excel.Application).ReferenceStyle =
                             (XlReferenceStyle)oldReferenceStyle;
                     }
                 }
             }
             finally
             {
                 ExcelHelper.ReleaseExcel(xlApp, workbook);
             }
         }

         /// <summary>
         /// Journal report filtered by an optional inspectorate, date range and OKTMO code. Null
         /// filters are passed to the DAO unchanged.
         /// </summary>
         public static void PrintReportPaymentDuties(long? inspectorate_id, DateTime? startDate, DateTime? endDate, string okatoCode, string templatesType)
         {
             Inspectorate inspectorate = null;
             // The inspectorate entity is loaded only to print its LongPrintName. Without an id,
             // the name part of the heading stays empty.
             if (inspectorate_id.HasValue)
                 inspectorate = new InspectorateDAO(new UnitOfWork()).GetById((long)inspectorate_id);
             var data = new PaymentDutiesReportDAO(new UnitOfWork()).GetReport(inspectorate_id, startDate, endDate, okatoCode);
             var sheetName = string.Format("Журнал поступивших спецсборов и госпошлины за период с {0:dd.MM.yyyy}г. по {1:dd.MM.yyyy}г. {2}{3} {0}", startDate, endDate, inspectorate != null ? inspectorate.LongPrintName : "", okatoCode != null ? ", ОКТМО=" + okatoCode : "");

             const string templateName = ReportTemplateConsts.ReportPaymentDuties;

             object xlApp = null, workbook = null;
             try
             {

                 object oldReferenceStyle = null;

                 xlApp = ExcelHelper.OpenWorkbook();

                 if (xlApp != null)
                 {
                     oldReferenceStyle = (xlApp as Microsoft.Office.Interop.Excel.Application).ReferenceStyle;
                 }

                 workbook = ExcelHelper.GetXlc(templateName, ref xlApp);

                 if (templatesType == "2" && workbook == null)
                 {
                     if (ExcelHelper.IsService)
                     {
                         throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                     }
                     else
                     {
                         return;
                     }
                 }

                 var sheet = ExcelHelper.GetSheet(workbook, 1);//лист
                 // startDate and endDate are nullable, and a null value formats as an empty
                 // string, so the matching date is simply left blank.
                 ExcelHelper.SetCell(sheet, 2, 1, string.Format("за период c {0:dd.MM.yyyy}г. по {1:dd.MM.yyyy}г.",
                                                                startDate, endDate));
                 // Row 3 joins the inspectorate name and, when okatoCode is not null, a
                 // comma-separated OKTMO suffix. Either part may be empty.
                 ExcelHelper.SetCell(sheet, 3, 1, string.Format("{0}{1}", inspectorate != null ? inspectorate.LongPrintName : "", okatoCode != null ? ", ОКТМО=" + okatoCode : ""));
                 ExcelHelper.SetCellBold(sheet, 2, 1);
                 ExcelHelper.SetCellBold(sheet, 3, 1);
                 var valuesArray = new object[data.Count, 11];
                 for (int i = 0; i < data.Count; i++)
                 {
                     var x = data[i];

                     // Unlike PrintReportPaymentNV, every row is numbered, and the number is
                     // stored as a number rather than a string.
                     valuesArray[i, 0] = i + 1;
                     valuesArray[i, 1] = x.PersonFullName;
                     valuesArray[i, 2] = x.OperationTypename;
                     valuesArray[i, 3] = x.SborSum;
                     valuesArray[i, 4] = x.PoshlinaSum;
                     valuesArray[i, 5] = x.DatePresentation;
                     valuesArray[i, 6] = x.DatePay;
                     valuesArray[i, 7] = x.DocNumber;
                     valuesArray[i, 8] = x.PayCount;
                     valuesArray[i, 9] = x.Village;
                     valuesArray[i, 10] = x.Okato;
                 }

                 // Values go to rows 5 through 5 + Count - 1, while the table range starts one row
                 // higher at row 4, so row 4 is included in the formatting. For 10 rows, values
                 // fill rows 5 to 14 and the table covers rows 4 to 14.
                 ExcelHelper.SetCellValues(sheet, 5, 1, 5 + data.Count - 1, 11, valuesArray);
                 ExcelHelper.MakeTableAtRange(sheet, 4, 1, 4 + data.Count, 11, true, true);

                 if (oldReferenceStyle != null)
                 {
                     (xlApp as Microsoft.Office.Interop.Excel.Application).ReferenceStyle = (XlReferenceStyle)oldReferenceStyle;
                 }
             }
             finally
             {
                 // Runs on every exit from the try block, including the early return when the
                 // template could not be loaded.
                 ExcelHelper.ReleaseExcel(xlApp, workbook);
             }
         }


    }
}

/*
 * Builds a quarterly report in Excel from a template for one year. Five data sets are loaded
 * through one shared unit of work, and each is written to its own detail sheet starting at row 6.
 * The unused template rows are then removed and the filled block is formatted as a table. After
 * each data set is written, one row of summary sheet 40 gets per-quarter means, or plain totals
 * for the last data set, but only for quarters up to the chosen one. The Excel handles are
 * released in a finally block, and the reference style read before the template is opened is put
 * back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using System.Windows;

namespace IS.DaldeNia.ViewModel.Payment
{
    /// <summary>
    /// Фабрика журналов и отчетов
    /// </summary>
    public static partial class PaymentReportManager
    {
        /// <summary>
        /// The year selects the data each DAO call returns. The quarter (1 to 4) picks what column
        /// 16 shows and how far each summary row is filled. A quarter outside 1..4 matches no case,
        /// so column 16 and every summary row stay as the template has them, and only the
        /// per-quarter detail columns are written. The templates type only decides whether anything
        /// is built at all.
        /// </summary>
        public static void PrintReportDER(int year, int quartal,string templatesType)
        {
            // Only the exact string "2" is turned away, with a warning and no workbook. Any other
            // value, including null, goes on to the Excel path below.
            if(templatesType == "2")
            MdiManager.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, "Внимание!", 
                        MessageBoxButton.OK, MessageBoxImage.Warning);
            else
            {
                // These are declared outside the try so the finally block can release whatever was
                // actually created. If opening the workbook throws, both are still null when
                // ReleaseExcel is called.
                Object excelApp = null;
                Object xlc = null;
                try
                {
                    
                    // A single unit of work is shared by the five PaymentReportDAO instances
                    // below, so all data sets are read through the same one. It is disposed before
                    // the finally block releases Excel.
                    using (var uow = new UnitOfWork(false))
                    {
                        Object objSheet20_3 = null;
                        // This holds the application's reference style as it was before the
                        // template is loaded. It stays null if no application object came back,
                        // and then the restore near the end is skipped.
                        Object curReferStyle = null;
                        excelApp = ExcelHelper.OpenWorkbook();
                        if (excelApp != null)
                            curReferStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
                        // excelApp is passed by ref, so GetXlc may assign or replace it. That is
                        // why it is read again from the variable, not from a saved copy, when the
                        // style is restored and when Excel is released.
                        xlc = ExcelHelper.GetXlc(ReportTemplateConsts.ReportOperationDER, ref excelApp, true);
                        // Sheets are fetched by their fixed template positions: 35 to 39 are the
                        // detail sheets and 40 is the summary sheet. Changing the template's sheet
                        // order means changing these indexes to match.
                        objSheet20_3 = ExcelHelper.GetSheet(xlc, 37);
                        // The summary sheet uses one row per data set: row 6 for the 20_1 data, 7
                        // for 20_2, 8 for 20_3, 9 for 20_4 and 10 for 20_5. Quarter columns are 3,
                        // 6, 9 and 12, and column 15 holds the whole-year figure, which only
                        // quarter 4 fills.
                        var objSheetWeb = ExcelHelper.GetSheet(xlc, 40);
                        List<DER20_3View> der20_3Report = new PaymentReportDAO(uow).ReportOperationDER20_3(year);
                        // Row 6 is the first data row of each detail sheet, so item i goes to row
                        // 6 + i. Column 1 gets a 1-based running number, for example 1, 2, 3 for
                        // three rows. The same layout is repeated for every detail sheet below.
                        for (int i = 0; i < der20_3Report.Count; i++)
                        {
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 1, (i + 1).ToString());
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 2, der20_3Report[i].ShortPrintName);
                            // The four quarters go into columns 4, 7, 10 and 13, a step of three
                            // columns, which is the layout shared by all five detail sheets.
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 4, der20_3Report[i].NI.ToString());
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 7, der20_3Report[i].NII.ToString());
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 10, der20_3Report[i].NIII.ToString());
                            ExcelHelper.SetCell(objSheet20_3, 6 + i, 13, der20_3Report[i].NIV.ToString());
                            // Column 16 repeats the value of the chosen quarter alone. For
                            // example, with quartal 2 it gets NII, the same figure already written
                            // to column 7.
                            switch (quartal)
                            {
                                case 1:
                                    ExcelHelper.SetCell(objSheet20_3, 6 + i, 16,
                                        der20_3Report[i].NI.ToString());
                                    break;
                                case 2:
                                    ExcelHelper.SetCell(objSheet20_3, 6 + i, 16,
                                        der20_3Report[i].NII.ToString());
                                    break;
                                case 3:
                                    ExcelHelper.SetCell(objSheet20_3, 6 + i, 16,
                                        der20_3Report[i].NIII.ToString());
                                    break;
                                case 4:
                                    ExcelHelper.SetCell(objSheet20_3, 6 + i, 16,
                                        der20_3Report[i].NIV.ToString());
                                    break;
                            }
                        }
                        // The removal starts at the first row after the data: with 3 items, data
                        // fills rows 6 to 8 and removal begins at row 9. The numbers 106 and 17
                        // are the other bounds of the removed block, so the data must go through
                        // this call in this order, after the loop and before the table is
                        // formatted.
                        ExcelHelper.DeleteRows(objSheet20_3, der20_3Report.Count + 6, 1, 106, 17);
                        // The table spans columns 1 to 17, from row 6 to the last data row (count
                        // + 5). With 3 items that is rows 6 to 8. With no items the end row works
                        // out to 5.
                        ExcelHelper.MakeTableAtRange(objSheet20_3, 6, 1,
                            der20_3Report.Count + 6 - 1, 17, false, true);

                        // Summary row 8 is fed by sheet 37. Only quarters up to the chosen one are
                        // written, so later quarters stay as the template has them. Quarter
                        // columns are 3, 6, 9 and 12, the same three-column step as the detail
                        // sheets. Each value is the quarter's sum divided by the number of
                        // organisations, formatted with two decimals. With no organisations there
                        // is no average, so no case matches and the row stays as the template has it.
                        switch (der20_3Report.Count > 0 ? quartal : 0)
                        {
                            case 1:
                                ExcelHelper.SetCell(objSheetWeb, 8, 3, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NI) / der20_3Report.Count));
                                break;
                            case 2:
                                ExcelHelper.SetCell(objSheetWeb, 8, 3, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NI) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 6, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NII) / der20_3Report.Count));
                                break;
                            case 3:
                                ExcelHelper.SetCell(objSheetWeb, 8, 3, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NI) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 6, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NII) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 9, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NIII) / der20_3Report.Count));
                                break;
                            case 4:
                                ExcelHelper.SetCell(objSheetWeb, 8, 3, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NI) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 6, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NII) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 9, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NIII) / der20_3Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 8, 12, String.Format("{0:0.00}", der20_3Report.Sum(x => x.NIV) / der20_3Report.Count));
                                // Only quarter 4 writes column 15. That value is the sum of all
                                // four quarter totals divided by the number of organisations. For
                                // example, two organisations whose quarter sums are 10, 20, 30 and
                                // 40 give 100 / 2, shown as "50.00".
                                ExcelHelper.SetCell(objSheetWeb, 8, 15, String.Format("{0:0.00}", (der20_3Report.Sum(x => x.NIV) + der20_3Report.Sum(x => x.NIII) + der20_3Report.Sum(x => x.NII) + der20_3Report.Sum(x => x.NI)) / der20_3Report.Count));
                                break;
                        }

                        // The 20_4 data follows the same detail layout as sheet 37, but its fields
                        // are named IQuarter to IVQuarter. Its summary row 9 is written further
                        // down, after the 20_1 and 20_2 blocks.
                        var objSheet20_4 = ExcelHelper.GetSheet(xlc, 38);
                        List<DER20_4View> der20_4Report = new PaymentReportDAO(uow).ReportOperationDER20_4(year);
                        for (int i = 0; i < der20_4Report.Count; i++)
                        {
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 1, (i + 1).ToString());
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 2, der20_4Report[i].ShortPrintName);
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 4, der20_4Report[i].IQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 7, der20_4Report[i].IIQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 10, der20_4Report[i].IIIQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_4, 6 + i, 13, der20_4Report[i].IVQuarter.ToString());
                            switch (quartal)
                            {
                                case 1:
                                    ExcelHelper.SetCell(objSheet20_4, 6 + i, 16,
                                        der20_4Report[i].IQuarter.ToString());
                                    break;
                                case 2:
                                    ExcelHelper.SetCell(objSheet20_4, 6 + i, 16,
                                        der20_4Report[i].IIQuarter.ToString());
                                    break;
                                case 3:
                                    ExcelHelper.SetCell(objSheet20_4, 6 + i, 16,
                                        der20_4Report[i].IIIQuarter.ToString());
                                    break;
                                case 4:
                                    ExcelHelper.SetCell(objSheet20_4, 6 + i, 16,
                                        der20_4Report[i].IVQuarter.ToString());
                                    break;
                            }
                        }
                        // This trims the rows as for sheet 37: removal starts at row count + 6,
                        // and the remaining bounds are the same 106 and 17.
                        ExcelHelper.DeleteRows(objSheet20_4, der20_4Report.Count + 6, 1, 106, 17);
                        ExcelHelper.MakeTableAtRange(objSheet20_4, 6, 1,
                            der20_4Report.Count + 6 - 1, 17, false, true);


                        // The 20_1 data goes to sheet 35 in the same layout, and its summary row 6
                        // is written straight after the table is formatted.
                        var objSheet20_1 = ExcelHelper.GetSheet(xlc, 35);
                        List<DER20_1View> der20_1Report = new PaymentReportDAO(uow).ReportOperationDER20_1(year);
                        for (int i = 0; i < der20_1Report.Count; i++)
                        {
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 1, (i + 1).ToString());
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 2, der20_1Report[i].ShortPrintName);
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 4, der20_1Report[i].NI.ToString());
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 7, der20_1Report[i].NII.ToString());
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 10, der20_1Report[i].NIII.ToString());
                            ExcelHelper.SetCell(objSheet20_1, 6 + i, 13, der20_1Report[i].NIV.ToString());
                            switch (quartal)
                            {
                                case 1:
                                    ExcelHelper.SetCell(objSheet20_1, 6 + i, 16,
                                        der20_1Report[i].NI.ToString());
                                    break;
                                case 2:
                                    ExcelHelper.SetCell(objSheet20_1, 6 + i, 16,
                                        der20_1Report[i].NII.ToString());
                                    break;
                                case 3:
                                    ExcelHelper.SetCell(objSheet20_1, 6 + i, 16,
                                        der20_1Report[i].NIII.ToString());
                                    break;
                                case 4:
                                    ExcelHelper.SetCell(objSheet20_1, 6 + i, 16,
                                        der20_1Report[i].NIV.ToString());
                                    break;
                            }
                        }
                        ExcelHelper.DeleteRows(objSheet20_1, der20_1Report.Count + 6, 1, 106, 17);
                        ExcelHelper.MakeTableAtRange(objSheet20_1, 6, 1,
                            der20_1Report.Count + 6 - 1, 17, false, true);

                        // As with row 8, a zero count maps to 0 so no case runs and nothing is
                        // divided by zero. For example, with quartal 3 and two organisations whose
                        // NI values are 10 and 20, column 3 of row 6 gets "15.00", and columns 6
                        // and 9 get the NII and NIII means.
                        switch (der20_1Report.Count > 0 ? quartal : 0)
                        {
                            case 1:
                                ExcelHelper.SetCell(objSheetWeb, 6, 3, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NI) / der20_1Report.Count));
                                break;
                            case 2:
                                ExcelHelper.SetCell(objSheetWeb, 6, 3, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NI) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 6, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NII) / der20_1Report.Count));
                                break;
                            case 3:
                                ExcelHelper.SetCell(objSheetWeb, 6, 3, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NI) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 6, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NII) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 9, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NIII) / der20_1Report.Count));
                                break;
                            case 4:
                                ExcelHelper.SetCell(objSheetWeb, 6, 3, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NI) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 6, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NII) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 9, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NIII) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 12, String.Format("{0:0.00}", der20_1Report.Sum(x => x.NIV) / der20_1Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 6, 15, String.Format("{0:0.00}", (der20_1Report.Sum(x => x.NIV) + der20_1Report.Sum(x => x.NIII) + der20_1Report.Sum(x => x.NII) + der20_1Report.Sum(x => x.NI)) / der20_1Report.Count));
                                break;
                        }

                        // The 20_2 data goes to sheet 36 in the same layout and feeds summary row
                        // 7.
                        var objSheet20_2 = ExcelHelper.GetSheet(xlc, 36);
                        List<DER20_2View> der20_2Report = new PaymentReportDAO(uow).ReportOperationDER20_2(year);
                        for (int i = 0; i < der20_2Report.Count; i++)
                        {
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 1, (i + 1).ToString());
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 2, der20_2Report[i].ShortPrintName);
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 4, der20_2Report[i].NI.ToString());
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 7, der20_2Report[i].NII.ToString());
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 10, der20_2Report[i].NIII.ToString());
                            ExcelHelper.SetCell(objSheet20_2, 6 + i, 13, der20_2Report[i].NIV.ToString());
                            switch (quartal)
                            {
                                case 1:
                                    ExcelHelper.SetCell(objSheet20_2, 6 + i, 16,
                                        der20_2Report[i].NI.ToString());
                                    break;
                                case 2:
                                    ExcelHelper.SetCell(objSheet20_2, 6 + i, 16,
                                        der20_2Report[i].NII.ToString());
                                    break;
                                case 3:
                                    ExcelHelper.SetCell(objSheet20_2, 6 + i, 16,
                                        der20_2Report[i].NIII.ToString());
                                    break;
                                case 4:
                                    ExcelHelper.SetCell(objSheet20_2, 6 + i, 16,
                                        der20_2Report[i].NIV.ToString());
                                    break;
                            }
                        }
                        ExcelHelper.DeleteRows(objSheet20_2, der20_2Report.Count + 6, 1, 106, 17);
                        ExcelHelper.MakeTableAtRange(objSheet20_2, 6, 1,
                            der20_2Report.Count + 6 - 1, 17, false, true);

                        // This works the same way as the row 6 block: each quarter up to the
                        // chosen one gets its sum divided by the organisation count. Column 15
                        // gets the whole-year mean only when quartal is 4, and an empty list
                        // leaves the row untouched.
                        switch (der20_2Report.Count > 0 ? quartal : 0)
                        {
                            case 1:
                                ExcelHelper.SetCell(objSheetWeb, 7, 3, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NI) / der20_2Report.Count));
                                break;
                            case 2:
                                ExcelHelper.SetCell(objSheetWeb, 7, 3, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NI) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 6, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NII) / der20_2Report.Count));
                                break;
                            case 3:
                                ExcelHelper.SetCell(objSheetWeb, 7, 3, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NI) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 6, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NII) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 9, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NIII) / der20_2Report.Count));
                                break;
                            case 4:
                                ExcelHelper.SetCell(objSheetWeb, 7, 3, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NI) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 6, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NII) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 9, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NIII) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 12, String.Format("{0:0.00}", der20_2Report.Sum(x => x.NIV) / der20_2Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 7, 15, String.Format("{0:0.00}", (der20_2Report.Sum(x => x.NIV) + der20_2Report.Sum(x => x.NIII) + der20_2Report.Sum(x => x.NII) + der20_2Report.Sum(x => x.NI)) / der20_2Report.Count));
                                break;
                        }


                        // Row 9 is filled from the 20_4 list read earlier, using the same
                        // zero-count guard and mean rule as rows 6 to 8.
                        switch (der20_4Report.Count > 0 ? quartal : 0)
                        {
                            case 1:
                                ExcelHelper.SetCell(objSheetWeb, 9, 3, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IQuarter) / der20_4Report.Count));
                                break;
                            case 2:
                                ExcelHelper.SetCell(objSheetWeb, 9, 3, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 6, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IIQuarter) / der20_4Report.Count));
                                break;
                            case 3:
                                ExcelHelper.SetCell(objSheetWeb, 9, 3, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 6, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IIQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 9, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IIIQuarter) / der20_4Report.Count));
                                break;
                            case 4:
                                ExcelHelper.SetCell(objSheetWeb, 9, 3, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 6, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IIQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 9, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IIIQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 12, String.Format("{0:0.00}", der20_4Report.Sum(x => x.IVQuarter) / der20_4Report.Count));
                                ExcelHelper.SetCell(objSheetWeb, 9, 15, String.Format("{0:0.00}", (der20_4Report.Sum(x => x.IVQuarter) + der20_4Report.Sum(x => x.IIIQuarter) + der20_4Report.Sum(x => x.IIQuarter) + der20_4Report.Sum(x => x.IQuarter)) / der20_4Report.Count));
                                break;
                        }


                        // The 20_5 data holds counts rather than values to be averaged. Its detail
                        // sheet and summary row therefore use running totals instead of
                        // single-quarter figures and means.
                        var objSheet20_5 = ExcelHelper.GetSheet(xlc, 39);
                        List<DER20_5View> der20_5Report = new PaymentReportDAO(uow).ReportOperationDER20_5(year);
                        for (int i = 0; i < der20_5Report.Count; i++)
                        {
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 1, (i + 1).ToString());
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 2, der20_5Report[i].ShortPrintName);
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 4, der20_5Report[i].CountIQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 7, der20_5Report[i].CountIIQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 10, der20_5Report[i].CountIIIQuarter.ToString());
                            ExcelHelper.SetCell(objSheet20_5, 6 + i, 13, der20_5Report[i].CountIVQuarter.ToString());
                            // Unlike the other detail sheets, column 16 here is the running total
                            // up to the chosen quarter, not that quarter's figure alone. For
                            // example, quarter counts 2, 5 and 1 with quartal 3 give 8.
                            switch (quartal)
                            {
                                case 1:
                                    ExcelHelper.SetCell(objSheet20_5, 6 + i, 16,
                                        der20_5Report[i].CountIQuarter.ToString());
                                    break;
                                case 2:
                                    ExcelHelper.SetCell(objSheet20_5, 6 + i, 16,
                                        (der20_5Report[i].CountIQuarter + der20_5Report[i].CountIIQuarter).ToString());
                                    break;
                                case 3:
                                    ExcelHelper.SetCell(objSheet20_5, 6 + i, 16,
                                        (der20_5Report[i].CountIQuarter + der20_5Report[i].CountIIQuarter + der20_5Report[i].CountIIIQuarter).ToString());
                                    break;
                                case 4:
                                    ExcelHelper.SetCell(objSheet20_5, 6 + i, 16,
                                        (der20_5Report[i].CountIQuarter + der20_5Report[i].CountIIQuarter + der20_5Report[i].CountIIIQuarter + der20_5Report[i].CountIVQuarter).ToString());
                                    break;
                            }
                        }
                        // The same trim and table formatting as the other detail sheets, so rows
                        // after count + 6 are removed before the table is formatted.
                        ExcelHelper.DeleteRows(objSheet20_5, der20_5Report.Count + 6, 1, 106, 17);
                        ExcelHelper.MakeTableAtRange(objSheet20_5, 6, 1,
                            der20_5Report.Count + 6 - 1, 17, false, true);

                        // Row 10 writes plain sums with no division. So there is no zero-count
                        // guard, and an empty list writes 0 for each reached quarter. As
                        // elsewhere, only quarters up to the chosen one are filled.
                        switch (quartal)
                        {
                            case 1:
                                ExcelHelper.SetCell(objSheetWeb, 10, 3, der20_5Report.Sum(x => x.CountIQuarter).ToString());
                                break;
                            case 2:
                                ExcelHelper.SetCell(objSheetWeb, 10, 3, der20_5Report.Sum(x => x.CountIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 6, der20_5Report.Sum(x => x.CountIIQuarter).ToString());
                                break;
                            case 3:
                                ExcelHelper.SetCell(objSheetWeb, 10, 3, der20_5Report.Sum(x => x.CountIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 6, der20_5Report.Sum(x => x.CountIIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 9, der20_5Report.Sum(x => x.CountIIIQuarter).ToString());
                                break;
                            case 4:
                                ExcelHelper.SetCell(objSheetWeb, 10, 3, der20_5Report.Sum(x => x.CountIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 6, der20_5Report.Sum(x => x.CountIIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 9, der20_5Report.Sum(x => x.CountIIIQuarter).ToString());
                                ExcelHelper.SetCell(objSheetWeb, 10, 12, der20_5Report.Sum(x => x.CountIVQuarter).ToString());
                                // The whole-year cell adds the four quarter totals. For example,
                                // totals of 4, 3, 2 and 1 give 10.
                                ExcelHelper.SetCell(objSheetWeb, 10, 15, (der20_5Report.Sum(x => x.CountIVQuarter) + der20_5Report.Sum(x => x.CountIIIQuarter) + der20_5Report.Sum(x => x.CountIIQuarter) + der20_5Report.Sum(x => x.CountIQuarter)).ToString());
                                break;
                        }


                        // The original reference style is restored only when it was captured and
                        // every step above finished. This line sits inside the try rather than the
                        // finally, so an exception earlier skips it.
                        if (curReferStyle != null)
                            ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (Microsoft.Office.Interop.Excel.XlReferenceStyle)curReferStyle;
                    }
                }
                finally
                {
                    // This runs whether or not building the report succeeded, so the Excel
                    // application and workbook handle are handed to ReleaseExcel even when one or
                    // both are still null.
                    ExcelHelper.ReleaseExcel(excelApp, xlc, null, null);
                }
            }
        }
    }
}

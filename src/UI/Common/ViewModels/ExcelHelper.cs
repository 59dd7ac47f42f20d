/*
 * Drives Excel through COM with dynamic calls. OpenWorkbook starts the Excel application. GetXlc
 * opens a template workbook in it and switches the application to R1C1 references. GetSheet and
 * the cell, row, border and total helpers edit a sheet by row and column numbers through Cell and
 * Area. ReleaseExcel saves the workbook to the output folder and quits Excel. When TemplatesType
 * is "2", both opening methods return null and ReleaseExcel does nothing for the null application.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualBasic;
using Excel = Microsoft.Office.Interop.Excel;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Excel поздним связыванием: книга по шаблону, заполнение листов, сохранение в папку вывода.</summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Excel constants are given as plain numbers, so they pass straight into the dynamic calls
        /// below.
        /// </summary>
        const int xlCenter = -4108, xlContinuous = 1, xlShiftUp = -4162, xlShiftDown = -4121, xlFormatFromRightOrBelow = 1;
        const int xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10;
        // Колонка суммы в отчетах по формам собственности (ОКОПФ), единственных вызывающих SetSummCell.
        const int SummColumn = 7;

        // Работа без пользователя (настройка IsService = true): без сообщений.
        public static bool IsService =>
            string.Equals(ClientOptionManager.Get("IsService", "false"), "true", StringComparison.OrdinalIgnoreCase);

        // null, когда включена печать в Open Office (TemplatesType "2").
        public static object OpenWorkbook()
        {
            if (ClientOptionManager.TemplatesType == "2") return null;
            try
            {
                // CreateObject starts an Excel application by its ProgID; with DisplayAlerts off,
                // Excel's confirmation prompts do not stop the save and close calls in
                // ReleaseExcel.
                dynamic app = Interaction.CreateObject("Excel.Application", "");
                app.DisplayAlerts = false;
                return app;
            }
            catch (Exception ex)
            {
                // The startup failure is rethrown with a readable message and the original
                // exception as the inner exception.
                throw new Exception("Не удалось запустить Microsoft Excel: " + ex.Message, ex);
            }
        }

        // Шаблон из папки шаблонов; null в режиме Open Office. Книга заполняется по номерам строк и столбцов
        // (стиль ссылок R1C1), прежний стиль вызывающий возвращает перед ReleaseExcel.
        public static object GetXlc(string templateName, ref object app, bool visible = false)
        {
            if (ClientOptionManager.TemplatesType == "2") return null;
            // A caller may pass a null app and get the started application back through ref, to
            // hand it to ReleaseExcel later.
            if (app == null) app = OpenWorkbook();
            string path = Path.Combine(ClientOptionManager.TemplatesFolder, templateName);
            // This check runs after Excel has been started, so when the template is missing the
            // started application is already stored in app.
            if (!File.Exists(path)) throw new FileNotFoundException("Не найден шаблон отчета: " + path, path);
            ((Excel.Application)app).ReferenceStyle = Excel.XlReferenceStyle.xlR1C1;
            dynamic excel = app;
            excel.Visible = visible;
            // The returned workbook is what GetSheet and ReleaseExcel take.
            return excel.Workbooks.Open(path);
        }

        /// <summary>
        /// Excel numbers worksheets from 1.
        /// </summary>
        public static object GetSheet(object workbook, int index) => ((dynamic)workbook).Worksheets[index];

        public static void SetCell(object sheet, int row, int col, string value) => Cell(sheet, row, col).Value2 = value;

        public static void SetObjCell(object sheet, int row, int col, object value) => Cell(sheet, row, col).Value2 = value;

        public static void SetCellValues(object sheet, int row1, int col1, int row2, int col2, object[,] values)
        {
            // An array with no elements is skipped. Otherwise the whole 2-D array is assigned to
            // the area in one call, and each element lands in the cell at its position from row1,
            // col1.
            if (values.Length > 0) Area(sheet, row1, col1, row2, col2).Value2 = values;
        }

        // Рамка у каждой ячейки; по флагам перенос текста и ширина колонок по содержимому.
        public static void MakeTableAtRange(object sheet, int row1, int col1, int row2, int col2, bool wrapText = false, bool autoFit = false)
        {
            // An empty range, such as a report with no data rows, gets no borders.
            if (row2 < row1) return;
            dynamic range = Area(sheet, row1, col1, row2, col2);
            range.Borders.LineStyle = xlContinuous;
            if (wrapText) range.WrapText = true;
            if (autoFit) range.Columns.AutoFit();
        }

        public static void DeleteRows(object sheet, int row1, int col1, int row2, int col2)
        {
            // An empty range (row2 < row1) deletes nothing.
            if (row2 >= row1) Area(sheet, row1, col1, row2, col2).EntireRow.Delete(xlShiftUp);
        }

        // Новые строки перед row1 с оформлением строки row1.
        public static void AddRows(object sheet, int row1, int col1, int row2, int col2) =>
            Area(sheet, row1, col1, row2, col2).EntireRow.Insert(xlShiftDown, xlFormatFromRightOrBelow);

        // Строка "Итого" под данными: суммы колонок fromCol..toCol, жирная до columnCount.
        public static void SetSummRow(object sheet, int startRow, int rowCount, int columnCount, int fromCol, int toCol)
        {
            // The totals row lies directly below the data: startRow 5 and rowCount 3 put it in row
            // 8, under rows 5 to 7.
            int row = startRow + rowCount;
            // The label goes one column left of the first summed column, and only if such a column
            // exists.
            if (fromCol > 1) Cell(sheet, row, fromCol - 1).Value2 = "Итого";
            // Every cell from fromCol to toCol gets its own column sum.
            Sum(Area(sheet, row, fromCol, row, toCol), rowCount);
            Area(sheet, row, 1, row, columnCount).Font.Bold = true;
        }

        public static void SetSummCell(object sheet, int startRow, int rowCount)
        {
            int row = startRow + rowCount;
            // With SummColumn 7, the label is in column 6 and the sum is in column 7.
            Cell(sheet, row, SummColumn - 1).Value2 = "Итого:";
            Sum(Cell(sheet, row, SummColumn), rowCount);
            Area(sheet, row, SummColumn - 1, row, SummColumn).Font.Bold = true;
        }

        public static void SetCellsAlignmentCenter(object sheet, int row1, int row2, int col1, int col2) =>
            Area(sheet, row1, col1, row2, col2).HorizontalAlignment = xlCenter;

        public static void SetCellsVerticalAlignmentCenter(object sheet, int row1, int row2, int col1, int col2) =>
            Area(sheet, row1, col1, row2, col2).VerticalAlignment = xlCenter;

        // Тип линии левой, верхней, правой и нижней границы (0 — не менять).
        public static void SetRangeBorder(object sheet, int row1, int col1, int row2, int col2, int left, int top, int right, int bottom)
        {
            dynamic borders = Area(sheet, row1, col1, row2, col2).Borders;
            if (left != 0) borders[xlEdgeLeft].LineStyle = left;
            if (top != 0) borders[xlEdgeTop].LineStyle = top;
            if (right != 0) borders[xlEdgeRight].LineStyle = right;
            if (bottom != 0) borders[xlEdgeBottom].LineStyle = bottom;
        }

        public static void SetCellBold(object sheet, int row, int col) => Cell(sheet, row, col).Font.Bold = true;

        // Порядок аргументов: колонка, строка.
        public static void AutoSizeRange(object sheet, int col1, int row1, int col2, int row2) =>
            Area(sheet, row1, col1, row2, col2).Columns.AutoFit();

        public static void SetCellHeight(object sheet, int row, int col, double height) => Cell(sheet, row, col).RowHeight = height;

        // Порядок аргументов: колонка, строка; across — каждую строку отдельно.
        public static void MergeCells(object sheet, int col1, int row1, int col2, int row2, bool across) =>
            Area(sheet, row1, col1, row2, col2).Merge(across);

        // Книга в папку вывода (fileName или имя шаблона с датой и временем, расширение ext или шаблона),
        // Excel закрывается, путь сообщается.
        public static void ReleaseExcel(object app, object workbook, string ext = null, string fileName = null)
        {
            // In Open Office mode no application was started, so there is nothing to save or quit.
            if (app == null) return;
            dynamic excel = app;
            string path = null;
            try
            {
                if (workbook != null)
                {
                    dynamic book = workbook;
                    string name = book.Name;
                    string extension = string.IsNullOrEmpty(ext) ? Path.GetExtension(name) : ext;
                    // Without fileName, the name is the workbook name minus its extension plus the
                    // current time as _yyyyMMdd_HHmmss. The extension comes from ext or, when ext
                    // is empty, from the workbook name.
                    path = ClientOptionManager.FreeOutputPath(fileName ?? Path.GetFileNameWithoutExtension(name) + DateTime.Now.ToString("_yyyyMMdd_HHmmss"), extension);
                    // The save format code is chosen by extension: one for .xlsx, one for .xls and
                    // a third for anything else. The book is closed without saving again.
                    book.SaveAs(path, extension == ".xlsx" ? 51 : extension == ".xls" ? 56 : 46);
                    book.Close(false);
                }
            }
            finally
            {
                // Excel quits even when SaveAs throws. The exception still propagates, so no
                // success message is shown.
                excel.Quit();
            }
            // Without a workbook there is no saved file to report.
            if (path == null) return;
            Trace.WriteLine("Excel: отчет сохранен в " + path);
            if (!IsService) MdiManager.ShowMessage("Отчет сохранен: " + path);
        }

        static void Sum(dynamic range, int rowCount)
        {
            // The R1C1 formula is relative: rowCount 3 gives =SUM(R[-3]C:R[-1]C), the three cells
            // above in the same column, and each cell of a multi-cell area sums its own column.
            // With zero rows a plain 0 is written, so no formula refers to its own row.
            if (rowCount > 0) range.FormulaR1C1 = "=SUM(R[-" + rowCount + "]C:R[-1]C)";
            else range.Value2 = 0;
        }

        static dynamic Cell(object sheet, int row, int col) => ((dynamic)sheet).Cells[row, col];

        static dynamic Area(object sheet, int row1, int col1, int row2, int col2)
        {
            dynamic s = sheet;
            // The range spans from the corner cell (row1, col1) to (row2, col2), both included.
            return s.Range[s.Cells[row1, col1], s.Cells[row2, col2]];
        }
    }
}

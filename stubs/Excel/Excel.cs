// Stands in for Microsoft Excel (no COM here): the application, workbooks, sheets and ranges as
// IS.DaldeNia.UI.Common.ViewModels.ExcelHelper drives them late-bound; Mono's
// Interaction.CreateObject("Excel.Application", "") finds the [ProgId] class in Excel.dll beside
// the program. Workbooks are SpreadsheetML 2003 files (SpreadsheetMl.cs). Template format
// (src/Templates/*.xml), read by Workbooks.Open and written back by SaveAs:
//   <?xml version="1.0" encoding="utf-8"?>
//   <?mso-application progid="Excel.Sheet"?>
//   <Workbook xmlns="urn:schemas-microsoft-com:office:spreadsheet"
//             xmlns:ss="urn:schemas-microsoft-com:office:spreadsheet">
//    <Styles><Style ss:ID="h"><Font ss:Bold="1"/><Alignment ss:Horizontal="Center" ss:WrapText="1"/></Style></Styles>
//    <Worksheet ss:Name="Отчет">             one per sheet; the code picks sheets by position (from 1)
//     <Table>                                 may be left out on a sheet nothing is written to
//      <Column ss:Index="2" ss:Width="180"/>  width in points; ss:Index, ss:Span optional
//      <Row ss:Index="10" ss:Height="30">     ss:Index optional (previous row + 1)
//       <Cell ss:Index="1" ss:StyleID="h" ss:MergeAcross="2" ss:MergeDown="1">  ss:Index optional
//        <Data ss:Type="String">Наименование</Data>   String | Number | DateTime | Boolean
//     ...</Table><WorksheetOptions .../>     other elements are kept as they are
// Attributes take the ss: prefix. Formulas are ss:Formula in R1C1 form ("=SUM(R[-3]C:R[-1]C)");
// SUM is computed here and saved with the formula. Template styles are kept; cells the helper
// formats get derived styles. No ExpandedRowCount/ColumnCount needed. Saved rows and cells all
// carry ss:Index.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using XlReferenceStyle = Microsoft.Office.Interop.Excel.XlReferenceStyle;

namespace ExcelStandIn
{
    // Excel's Workbooks and Worksheets collections are the application and the workbook themselves here.
    [ProgId("Excel.Application")]
    public class Application : Microsoft.Office.Interop.Excel.Application
    {
        internal readonly List<Workbook> Books = new List<Workbook>();
        public Application Workbooks => this;
        public XlReferenceStyle ReferenceStyle { get; set; } = XlReferenceStyle.xlA1;
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; } = true;
        public void Quit() => Books.Clear();
        public Workbook Open(string fileName)
        {
            var book = SpreadsheetMl.Read(this, Path.GetFullPath(fileName));
            Books.Add(book);
            return book;
        }
    }

    public class Workbook
    {
        internal readonly Application App;
        internal readonly XDocument Document;
        internal readonly List<Worksheet> Sheets = new List<Worksheet>();
        internal Workbook(Application app, string path, XDocument document) { App = app; FullName = path; Document = document; }
        public string FullName { get; private set; }
        public string Name => Path.GetFileName(FullName);
        public Workbook Worksheets => this;
        public Worksheet this[int index] => index >= 1 && index <= Sheets.Count ? Sheets[index - 1]
            : throw new ArgumentException($"В книге {Name} нет листа {index}: в ней листов {Sheets.Count}.");

        // 46 = xlXMLSpreadsheet, the only format written here.
        public void SaveAs(string fileName, object fileFormat = null)
        {
            if (fileFormat != null && Convert.ToInt32(fileFormat) != 46)
                throw new NotSupportedException("Заменитель Excel сохраняет книгу только как XML-таблицу 2003 (.xml).");
            string path = Path.GetFullPath(fileName);
            SpreadsheetMl.Write(this, path);
            FullName = path;
        }
        public void Close(object saveChanges = null) => App.Books.Remove(this);
    }

    internal class Cell
    {
        public object Value;
        public string Formula, StyleId;
        public SortedDictionary<string, string> Fmt;
        public int MergeAcross, MergeDown;
        public Cell CopyFormat() => new Cell { StyleId = StyleId, Fmt = Fmt == null ? null : new SortedDictionary<string, string>(Fmt) };
        public void Set(string key, string value)
        {
            if (value != null) (Fmt = Fmt ?? new SortedDictionary<string, string>())[key] = value;
            else Fmt?.Remove(key);
        }
    }

    public class Worksheet
    {
        internal const int MaxRow = 65536, MaxCol = 256;
        internal Dictionary<(int Row, int Col), Cell> Map = new Dictionary<(int, int), Cell>();
        internal Dictionary<int, double> RowHeights = new Dictionary<int, double>(), ColWidths = new Dictionary<int, double>();
        internal Worksheet(string name) { Name = name; }
        public string Name { get; }
        public ExcelStandIn.Range Cells => new ExcelStandIn.Range(this, 1, 1, MaxRow, MaxCol);
        // sheet.Range[cell1, cell2], as Excel writes it.
        public Worksheet Range => this;
        public ExcelStandIn.Range this[ExcelStandIn.Range cell1, ExcelStandIn.Range cell2] =>
            new ExcelStandIn.Range(this, cell1.R1, cell1.C1, cell2.R2, cell2.C2);

        internal Cell Get(int row, int col, bool create)
        {
            if (!Map.TryGetValue((row, col), out var cell) && create) Map[(row, col)] = cell = new Cell();
            return cell;
        }

        internal object ValueAt(int row, int col, int depth = 0)
        {
            var cell = Get(row, col, false);
            return cell?.Formula != null ? Evaluate(cell.Formula, row, col, depth) : cell?.Value;
        }

        // count > 0 inserts rows before at, count < 0 deletes -count rows from at; only cells in columns
        // c1..c2 move (all of them for whole rows). Inserted rows take the format of the row below
        // (formatFromBelow) or above.
        internal void MoveRows(int at, int count, int c1, int c2, bool formatFromBelow = false)
        {
            int end = at - count - 1;
            var moved = new Dictionary<(int, int), Cell>();
            foreach (var p in Map)
            {
                var (r, c) = p.Key;
                var cell = p.Value;
                bool inside = c >= c1 && c <= c2;
                if (inside && count < 0 && r >= at && r <= end) continue;
                if (inside && r < at && r + cell.MergeDown >= at)
                    cell.MergeDown += count > 0 ? count : at - Math.Min(r + cell.MergeDown, end) - 1;
                moved[inside && r >= at ? (r + count, c) : (r, c)] = cell;
            }
            Map = moved;
            bool whole = c1 == 1 && c2 == MaxCol;
            if (whole)
                RowHeights = RowHeights.Where(p => count > 0 || p.Key < at || p.Key > end).ToDictionary(p => p.Key >= at ? p.Key + count : p.Key, p => p.Value);
            if (count < 0) return;
            int source = formatFromBelow ? at + count : at - 1;
            foreach (var p in Map.Where(p => p.Key.Row == source && p.Key.Col >= c1 && p.Key.Col <= c2).ToList())
                for (int r = at; r < at + count; r++) Map[(r, p.Key.Col)] = p.Value.CopyFormat();
            if (whole && RowHeights.TryGetValue(source, out double height))
                for (int r = at; r < at + count; r++) RowHeights[r] = height;
        }

        static readonly Regex Sum = new Regex(@"^=\s*SUM\((.*)\)\s*$", RegexOptions.IgnoreCase);
        static readonly Regex Ref = new Regex(@"^R(\[-?\d+\]|\d+)?C(\[-?\d+\]|\d+)?(:R(\[-?\d+\]|\d+)?C(\[-?\d+\]|\d+)?)?$");

        // Only SUM over R1C1 references is computed; any other formula is left to Excel on opening.
        object Evaluate(string formula, int row, int col, int depth)
        {
            var m = Sum.Match(formula);
            if (!m.Success || depth > 32) return null;
            decimal total = 0;
            foreach (string arg in m.Groups[1].Value.Split(','))
            {
                var a = Ref.Match(arg.Trim());
                if (!a.Success) return null;
                int ra = Pos(a.Groups[1], row), ca = Pos(a.Groups[2], col);
                int rb = a.Groups[3].Success ? Pos(a.Groups[4], row) : ra, cb = a.Groups[3].Success ? Pos(a.Groups[5], col) : ca;
                for (int r = Math.Min(ra, rb); r <= Math.Max(ra, rb); r++)
                    for (int c = Math.Min(ca, cb); c <= Math.Max(ca, cb); c++)
                    {
                        object v = ValueAt(r, c, depth + 1);
                        if (SpreadsheetMl.IsNumber(v)) total += Convert.ToDecimal(v);
                    }
            }
            return total;
        }

        static int Pos(Group g, int current) =>
            !g.Success || g.Value == "" ? current
            : g.Value[0] == '[' ? current + int.Parse(g.Value.Trim('[', ']')) : int.Parse(g.Value);
    }

    public class Range
    {
        readonly Worksheet sheet;
        internal readonly int R1, C1, R2, C2;
        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2)
        {
            this.sheet = sheet;
            R1 = Math.Min(r1, r2); R2 = Math.Max(r1, r2); C1 = Math.Min(c1, c2); C2 = Math.Max(c1, c2);
        }
        public Range this[int row, int column] => new Range(sheet, R1 + row - 1, C1 + column - 1, R1 + row - 1, C1 + column - 1);

        // A two-dimensional array fills the cells from the top left; anything else goes into every cell.
        public object Value2
        {
            get => sheet.ValueAt(R1, C1);
            set
            {
                if (value is object[,] a)
                {
                    for (int i = 0; i < a.GetLength(0) && R1 + i <= R2; i++)
                        for (int j = 0; j < a.GetLength(1) && C1 + j <= C2; j++)
                            Put(R1 + i, C1 + j, a[a.GetLowerBound(0) + i, a.GetLowerBound(1) + j], null);
                }
                else Each((r, c) => Put(r, c, value, null));
            }
        }
        public string FormulaR1C1 { set => Each((r, c) => Put(r, c, null, value)); }
        public Range EntireRow => new Range(sheet, R1, 1, R2, Worksheet.MaxCol);
        public Range Columns => this;
        public Font Font => new Font(this);
        public Borders Borders => new Borders(this);
        public int HorizontalAlignment { set => Format("Horizontal", Align(value)); }
        public int VerticalAlignment { set => Format("Vertical", Align(value)); }
        public bool WrapText { set => Format("WrapText", value ? "1" : null); }
        public double RowHeight { set { for (int r = R1; r <= R2; r++) sheet.RowHeights[r] = value; } }

        // Cells move down or up (rows only); CopyOrigin 1 = xlFormatFromRightOrBelow.
        public void Insert(object shift = null, object copyOrigin = null) =>
            sheet.MoveRows(R1, R2 - R1 + 1, C1, C2, copyOrigin != null && Convert.ToInt32(copyOrigin) == 1);
        public void Delete(object shift = null) => sheet.MoveRows(R1, R1 - R2 - 1, C1, C2);

        // Like Excel, only the top left value survives a merge.
        public void Merge(bool across = false)
        {
            if (R1 == R2 && C1 == C2) return;
            Each((r, c) =>
            {
                if (c == C1 && (across || r == R1))
                {
                    var cell = sheet.Get(r, c, true);
                    cell.MergeAcross = C2 - C1;
                    cell.MergeDown = across ? 0 : R2 - R1;
                }
                else if (sheet.Get(r, c, false) is Cell other) { other.Value = null; other.Formula = null; other.MergeAcross = other.MergeDown = 0; }
            });
        }

        // Width in points from the longest line of text in each column of the range.
        public void AutoFit()
        {
            for (int c = C1; c <= C2; c++)
            {
                int longest = 0;
                foreach (var p in sheet.Map.Where(p => p.Key.Col == c && p.Key.Row >= R1 && p.Key.Row <= R2))
                {
                    object v = sheet.ValueAt(p.Key.Row, c);
                    if (v != null) longest = Math.Max(longest, SpreadsheetMl.Text(v).Split('\n').Max(l => l.Length));
                }
                if (longest > 0) sheet.ColWidths[c] = Math.Min(6 + longest * 5.6, 409);
            }
        }

        internal Range Sub(int r1, int c1, int r2, int c2) => new Range(sheet, r1, c1, r2, c2);

        internal void Format(string key, string value) => Each((r, c) => sheet.Get(r, c, true).Set(key, value));

        internal void Each(Action<int, int> action)
        {
            for (int r = R1; r <= R2; r++)
                for (int c = C1; c <= C2; c++) action(r, c);
        }

        void Put(int r, int c, object value, string formula)
        {
            var cell = sheet.Get(r, c, true);
            cell.Value = value;
            cell.Formula = formula;
        }

        static string Align(int value) =>
            value == -4108 ? "Center" : value == -4131 ? "Left" : value == -4152 ? "Right" : value == -4160 ? "Top" : value == -4107 ? "Bottom" : null;
    }

    public class Font
    {
        readonly Range range;
        internal Font(Range range) { this.range = range; }
        public bool Bold { set => range.Format("Bold", value ? "1" : null); }
    }

    // Borders.LineStyle frames every cell of the range; Borders[xlEdge...] one outer edge.
    public class Borders
    {
        readonly Range range;
        internal Borders(Range range) { this.range = range; }
        public object LineStyle
        {
            set { foreach (string edge in new[] { "Left", "Top", "Right", "Bottom" }) range.Format("Border." + edge, Style(value)); }
        }
        public Border this[int index] => new Border(range, index);

        // -4142 = xlLineStyleNone; any other line style is drawn as a continuous line.
        internal static string Style(object value) => Convert.ToInt32(value) == -4142 ? null : "Continuous";
    }

    public class Border
    {
        readonly Range range;
        readonly int index;
        internal Border(Range range, int index) { this.range = range; this.index = index; }
        public object LineStyle
        {
            set
            {
                Range r = range;
                Range side = index == 7 ? r.Sub(r.R1, r.C1, r.R2, r.C1) : index == 8 ? r.Sub(r.R1, r.C1, r.R1, r.C2)
                    : index == 9 ? r.Sub(r.R2, r.C1, r.R2, r.C2) : index == 10 ? r.Sub(r.R1, r.C2, r.R2, r.C2)
                    : throw new NotSupportedException("Заменитель Excel рисует только внешние границы диапазона (7-10).");
                string edge = index == 7 ? "Left" : index == 8 ? "Top" : index == 9 ? "Bottom" : "Right";
                side.Format("Border." + edge, Borders.Style(value));
            }
        }
    }
}

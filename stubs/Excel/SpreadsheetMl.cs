// Stands in for Excel's file handling: reads and writes the SpreadsheetML 2003 workbooks of the
// Excel stand-in (format note at the top of Excel.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using XlReferenceStyle = Microsoft.Office.Interop.Excel.XlReferenceStyle;

namespace ExcelStandIn
{
    internal static class SpreadsheetMl
    {
        static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
        static readonly XNamespace x = "urn:schemas-microsoft-com:office:excel";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] StyleOrder = { "Alignment", "Borders", "Font", "Interior", "NumberFormat", "Protection" };

        static string A(XElement e, string name) => (string)e.Attribute(ss + name) ?? (string)e.Attribute(name);
        static int? N(XElement e, string name) => int.TryParse(A(e, name), out int v) ? v : (int?)null;

        public static Workbook Read(Application app, string path)
        {
            XDocument doc;
            try { doc = XDocument.Load(path); }
            catch (XmlException e) { throw new InvalidDataException($"{path} не является XML-таблицей Excel 2003: {e.Message}", e); }
            // Only SpreadsheetML 2003 XML is read, and any other file ends in
            // InvalidDataException. Excel itself also opens .xlsx, .xls and CSV workbooks.
            if (doc.Root?.Name != ss + "Workbook")
                throw new InvalidDataException($"{path} не является XML-таблицей Excel 2003: корневой элемент не ss:Workbook.");
            var book = new Workbook(app, path, doc);
            foreach (var ws in doc.Root.Elements(ss + "Worksheet"))
                book.Sheets.Add(ReadSheet(ws));
            return book;
        }

        static Worksheet ReadSheet(XElement ws)
        {
            var sheet = new Worksheet(A(ws, "Name") ?? "Лист");
            var table = ws.Element(ss + "Table");
            if (table == null) return sheet;
            int col = 0, row = 0;
            foreach (var c in table.Elements(ss + "Column"))
            {
                col = N(c, "Index") ?? col + 1;
                int span = N(c, "Span") ?? 0;
                if (double.TryParse(A(c, "Width"), NumberStyles.Float, Inv, out double w))
                    for (int k = 0; k <= span; k++) sheet.ColWidths[col + k] = w;
                col += span;
            }
            foreach (var r in table.Elements(ss + "Row"))
            {
                row = N(r, "Index") ?? row + 1;
                if (double.TryParse(A(r, "Height"), NumberStyles.Float, Inv, out double h)) sheet.RowHeights[row] = h;
                int index = 0;
                foreach (var c in r.Elements(ss + "Cell"))
                {
                    index = N(c, "Index") ?? index + 1;
                    var cell = new Cell
                    {
                        StyleId = A(c, "StyleID"), Formula = A(c, "Formula"),
                        MergeAcross = N(c, "MergeAcross") ?? 0, MergeDown = N(c, "MergeDown") ?? 0
                    };
                    var data = c.Element(ss + "Data");
                    if (data != null) cell.Value = Parse(A(data, "Type"), data.Value);
                    sheet.Map[(row, index)] = cell;
                    index += cell.MergeAcross;
                }
                row += N(r, "Span") ?? 0;
            }
            return sheet;
        }

        static object Parse(string type, string text)
        {
            switch (type)
            {
                case "Number":
                    // A number comes back as a decimal when it parses as one and as a double
                    // otherwise. Excel's Value2 always gives a double, so callers can see a
                    // different type here.
                    return decimal.TryParse(text, NumberStyles.Float, Inv, out decimal d) ? d : (object)double.Parse(text, Inv);
                // A date comes back as a DateTime. Excel's Value2 gives a date as a double serial
                // number instead.
                case "DateTime": return DateTime.Parse(text, Inv);
                case "Boolean": return text.Trim() == "1";
                default: return text;
            }
        }

        public static bool IsNumber(object v) =>
            v is int || v is long || v is decimal || v is double || v is float || v is short || v is byte
            || v is uint || v is ulong || v is ushort || v is sbyte;

        public static string Text(object v) =>
            v is bool b ? (b ? "1" : "0") : v is DateTime t ? t.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv) : Convert.ToString(v, Inv);

        public static void Write(Workbook book, string path)
        {
            var doc = new XDocument(book.Document);
            var root = doc.Root;
            // Elements are written in the default namespace and attributes with ss:, which needs the
            // default declaration last.
            var declarations = root.Attributes().Where(a => a.IsNamespaceDeclaration).ToList();
            declarations.ForEach(a => a.Remove());
            root.Add(new XAttribute(XNamespace.Xmlns + "ss", ss.NamespaceName),
                declarations.Where(a => a.Name.LocalName != "ss" && a.Name.LocalName != "xmlns"),
                new XAttribute("xmlns", ss.NamespaceName));

            var options = root.Element(x + "ExcelWorkbook");
            if (book.App.ReferenceStyle == XlReferenceStyle.xlR1C1)
            {
                if (options == null) InsertBefore(root, options = new XElement(x + "ExcelWorkbook"), "Styles", "Names", "Worksheet");
                if (options.Element(x + "RefModeR1C1") == null) options.Add(new XElement(x + "RefModeR1C1"));
            }
            else options?.Element(x + "RefModeR1C1")?.Remove();

            var styles = root.Element(ss + "Styles");
            if (styles == null) InsertBefore(root, styles = new XElement(ss + "Styles"), "Names", "Worksheet");
            var derived = new Dictionary<string, string>();
            var sheets = root.Elements(ss + "Worksheet").ToList();
            for (int i = 0; i < sheets.Count; i++)
            {
                var table = WriteTable(book.Sheets[i], cell => StyleFor(styles, derived, cell));
                var old = sheets[i].Element(ss + "Table");
                if (old != null) old.ReplaceWith(table); else sheets[i].AddFirst(table);
            }
            // Folders on the path that do not exist yet are created here. Excel's SaveAs fails on
            // such a path.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // An existing file is overwritten without asking, whatever DisplayAlerts holds. Excel
            // asks first when DisplayAlerts is true.
            doc.Save(path);
        }

        static void InsertBefore(XElement root, XElement element, params string[] names)
        {
            var next = root.Elements().FirstOrDefault(e => names.Contains(e.Name.LocalName));
            if (next != null) next.AddBeforeSelf(element); else root.Add(element);
        }

        static XElement WriteTable(Worksheet sheet, Func<(Cell, object), string> style)
        {
            var table = new XElement(ss + "Table");
            foreach (var w in sheet.ColWidths.OrderBy(p => p.Key))
                table.Add(new XElement(ss + "Column", new XAttribute(ss + "Index", w.Key), new XAttribute(ss + "Width", w.Value.ToString(Inv))));
            // Cells under another cell's merge are not written (Excel refuses overlapping cells).
            var covered = new HashSet<(int, int)>();
            foreach (var p in sheet.Map.Where(p => p.Value.MergeAcross > 0 || p.Value.MergeDown > 0))
                for (int r = p.Key.Row; r <= p.Key.Row + p.Value.MergeDown; r++)
                    for (int c = p.Key.Col; c <= p.Key.Col + p.Value.MergeAcross; c++)
                        if (r != p.Key.Row || c != p.Key.Col) covered.Add((r, c));
            var rows = sheet.Map.Where(p => !covered.Contains(p.Key)).GroupBy(p => p.Key.Row).ToDictionary(g => g.Key, g => g.OrderBy(p => p.Key.Col).ToList());
            foreach (int r in rows.Keys.Union(sheet.RowHeights.Keys).OrderBy(r => r))
            {
                var row = new XElement(ss + "Row", new XAttribute(ss + "Index", r));
                if (sheet.RowHeights.TryGetValue(r, out double h))
                    row.Add(new XAttribute(ss + "AutoFitHeight", 0), new XAttribute(ss + "Height", h.ToString(Inv)));
                if (rows.TryGetValue(r, out var cells))
                    foreach (var p in cells)
                    {
                        var cell = p.Value;
                        object value = sheet.ValueAt(r, p.Key.Col);
                        string styleId = style((cell, value));
                        if (value == null && cell.Formula == null && styleId == null && cell.MergeAcross == 0 && cell.MergeDown == 0) continue;
                        var e = new XElement(ss + "Cell", new XAttribute(ss + "Index", p.Key.Col));
                        if (styleId != null) e.Add(new XAttribute(ss + "StyleID", styleId));
                        if (cell.MergeAcross > 0) e.Add(new XAttribute(ss + "MergeAcross", cell.MergeAcross));
                        if (cell.MergeDown > 0) e.Add(new XAttribute(ss + "MergeDown", cell.MergeDown));
                        if (cell.Formula != null) e.Add(new XAttribute(ss + "Formula", cell.Formula));
                        if (value != null)
                            e.Add(new XElement(ss + "Data", new XAttribute(ss + "Type",
                                value is bool ? "Boolean" : value is DateTime ? "DateTime" : IsNumber(value) ? "Number" : "String"), Text(value)));
                        row.Add(e);
                    }
                table.Add(row);
            }
            return table;
        }

        // A formatted cell gets a copy of its template style with the helper's settings applied;
        // a date without a number format is shown as a short date.
        static string StyleFor(XElement styles, Dictionary<string, string> derived, (Cell Cell, object Value) c)
        {
            var fmt = c.Cell.Fmt ?? new SortedDictionary<string, string>();
            if (c.Value is DateTime && c.Cell.Fmt?.ContainsKey("NumberFormat") != true && c.Cell.StyleId == null)
                fmt = new SortedDictionary<string, string>(fmt) { ["NumberFormat"] = "Short Date" };
            if (fmt.Count == 0) return c.Cell.StyleId;
            string key = c.Cell.StyleId + "|" + string.Join(";", fmt.Select(p => p.Key + "=" + p.Value));
            if (derived.TryGetValue(key, out string id)) return id;
            id = "sa" + (derived.Count + 1);
            var baseStyle = styles.Elements(ss + "Style").FirstOrDefault(s => A(s, "ID") == c.Cell.StyleId);
            var style = baseStyle != null ? new XElement(baseStyle) : new XElement(ss + "Style");
            style.SetAttributeValue(ss + "ID", id);
            style.SetAttributeValue(ss + "Name", null);
            style.SetAttributeValue(ss + "Parent", null);
            foreach (var p in fmt)
            {
                if (p.Key == "Bold") Child(style, "Font").SetAttributeValue(ss + "Bold", p.Value);
                else if (p.Key == "NumberFormat") Child(style, "NumberFormat").SetAttributeValue(ss + "Format", p.Value);
                else if (p.Key.StartsWith("Border."))
                {
                    string position = p.Key.Substring(7);
                    var borders = Child(style, "Borders");
                    borders.Elements(ss + "Border").Where(b => A(b, "Position") == position).Remove();
                    borders.Add(new XElement(ss + "Border", new XAttribute(ss + "Position", position),
                        new XAttribute(ss + "LineStyle", p.Value), new XAttribute(ss + "Weight", 1)));
                }
                else Child(style, "Alignment").SetAttributeValue(ss + p.Key, p.Value);
            }
            style.ReplaceNodes(style.Elements().OrderBy(e => { int i = Array.IndexOf(StyleOrder, e.Name.LocalName); return i < 0 ? 99 : i; }).ToList());
            styles.Add(style);
            return derived[key] = id;
        }

        static XElement Child(XElement parent, string name)
        {
            var e = parent.Element(ss + name);
            if (e == null) parent.Add(e = new XElement(ss + name));
            return e;
        }
    }
}

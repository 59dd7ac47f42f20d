// Stands in for Microsoft Word (no COM here): the application and documents as
// IS.DaldeNia.UI.Common.Helpers.WordHelper drives them late-bound. Under Mono,
// Interaction.CreateObject("Word.Application", "") finds the [ProgId] class below in Word.dll
// beside the program. A document is an HTML template whose fields are written {FIELD}:
// Range.Find.Execute finds a field, Range.Text replaces it, InlineShapes.AddPicture puts a picture
// there, and SaveAs writes the HTML with each picture as <document>_<FIELD>.png beside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace WordStandIn
{
    // Word's Documents collection is the application itself here.
    [ProgId("Word.Application")]
    public class Application : IEnumerable
    {
        internal readonly List<Document> Docs = new List<Document>();
        public Application Documents => this;
        public bool Visible { get; set; }
        public void Quit() => Docs.Clear();
        public IEnumerator GetEnumerator() => Docs.ToList().GetEnumerator();
        public Document Open(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            var doc = new Document(this, path, File.ReadAllText(path));
            Docs.Add(doc);
            return doc;
        }
    }

    public class Document
    {
        readonly Application app;
        internal string Html;
        internal readonly List<InlineShape> Shapes = new List<InlineShape>();
        internal Document(Application app, string path, string html) { this.app = app; FullName = path; Html = html; }
        public string FullName { get; private set; }
        public string Name => Path.GetFileName(FullName);
        public Range Content => new Range(this, 0, Html.Length);
        public InlineShapes InlineShapes => new InlineShapes(this);

        internal void Replace(Range range, string text)
        {
            Html = Html.Remove(range.Start, range.End - range.Start).Insert(range.Start, text);
            range.End = range.Start + text.Length;
        }

        // 10 = wdFormatFilteredHTML, the only format written here.
        public void SaveAs(string fileName, object fileFormat = null)
        {
            if (fileFormat != null && Convert.ToInt32(fileFormat) != 10)
                throw new NotSupportedException("Заменитель Word сохраняет документ только как HTML.");
            string path = Path.GetFullPath(fileName), folder = Path.GetDirectoryName(path);
            string stem = Path.GetFileNameWithoutExtension(path), html = Html;
            Directory.CreateDirectory(folder);
            var used = new HashSet<string>();
            for (int i = 0; i < Shapes.Count; i++)
            {
                var shape = Shapes[i];
                string png = stem + "_" + shape.Field + (used.Add(shape.Field) ? "" : "_" + i) + ".png";
                using (var data = new MemoryStream(shape.Data))
                using (var image = Image.FromStream(data))
                    image.Save(Path.Combine(folder, png), ImageFormat.Png);
                html = html.Replace(shape.Token, string.Format(CultureInfo.InvariantCulture,
                    "<img src=\"{0}\" alt=\"{1}\" style=\"width:{2:0.#}pt;height:{3:0.#}pt\">", Uri.EscapeDataString(png), shape.Field, shape.Width, shape.Height));
            }
            File.WriteAllText(path, html, new UTF8Encoding(false));
            FullName = path;
        }

        public void Close(object saveChanges = null) => app.Docs.Remove(this);
    }

    public class Range
    {
        internal readonly Document Doc;
        internal Range(Document doc, int start, int end) { Doc = doc; Start = start; End = end; }
        public int Start { get; internal set; }
        public int End { get; internal set; }
        public string Text
        {
            get => Doc.Html.Substring(Start, End - Start);
            set => Doc.Replace(this, WebUtility.HtmlEncode(value ?? "").Replace("\r\n", "<br>").Replace("\n", "<br>"));
        }
        public Find Find => new Find(this);
    }

    public class Find
    {
        readonly Range range;
        internal Find(Range range) { this.range = range; }
        // As in Word, a successful search narrows the range to the text found.
        public bool Execute(string findText)
        {
            int i = range.Doc.Html.IndexOf(findText, range.Start, range.End - range.Start, StringComparison.Ordinal);
            if (i < 0) return false;
            range.Start = i;
            range.End = i + findText.Length;
            return true;
        }
    }

    public class InlineShapes
    {
        readonly Document doc;
        internal InlineShapes(Document doc) { this.doc = doc; }

        // The picture replaces the range (the start of the document without one); its file is read
        // at once, as SaveWithDocument does. Width and Height are in points, at first the picture's own.
        public InlineShape AddPicture(string fileName, object linkToFile = null, object saveWithDocument = null, object range = null)
        {
            var target = range as Range ?? new Range(doc, 0, 0);
            string field = new string(target.Text.Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
            var shape = new InlineShape
            {
                Data = File.ReadAllBytes(fileName),
                Field = field.Length > 0 ? field : "picture" + (doc.Shapes.Count + 1),
                Token = "\u0001picture" + doc.Shapes.Count + "\u0001"
            };
            using (var data = new MemoryStream(shape.Data))
            using (var image = Image.FromStream(data))
            {
                shape.Width = image.Width * 72f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f);
                shape.Height = image.Height * 72f / (image.VerticalResolution > 0 ? image.VerticalResolution : 96f);
            }
            doc.Replace(target, shape.Token);
            doc.Shapes.Add(shape);
            return shape;
        }
    }

    public class InlineShape
    {
        internal byte[] Data;
        internal string Field, Token;
        public float Width { get; set; }
        public float Height { get; set; }
    }
}

/*
 * Drives Microsoft Word through late-bound COM calls to fill document templates: OpenWorkbook
 * starts Word, GetDoc opens a template file, the SetTemplate methods replace {FIELD} placeholders
 * with text or inserted pictures, and ReleaseWord saves each open document as HTML in the output
 * folder and quits Word. When Word can't start the app object is null, GetDoc then returns null,
 * and the field calls throw on that null document. A picture passes through a temporary PNG that
 * exists only during the insert.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.VisualBasic;

namespace IS.DaldeNia.UI.Common.Helpers
{
    // Шаблоны квитанций в src/Templates: ReceiptKVBarCode.html (со штрихкодом) и ReceiptKVQRCode.html (с QR-кодом).
    /// <summary>Word поздним связыванием: шаблон с полями {ПОЛЕ}, заполнение, сохранение в папку вывода.</summary>
    public static class WordHelper
    {
        /// <summary>
        /// Passed to SaveAs as the file format of saved documents, matching the .html extension
        /// chosen in ReleaseWord.
        /// </summary>
        const int wdFormatFilteredHTML = 10;
        // Штрихкод на листе не шире 15 см, QR-код — квадрат 3,5 см (в пунктах).
        const float MaxPictureWidth = 425f, QRCodeSize = 99f;

        public static object OpenWorkbook()
        {
            try
            {
                // The ProgID is resolved at run time, so no Word interop assembly is referenced;
                // on failure the error is logged and shown, and the caller gets null.
                return Interaction.CreateObject("Word.Application", "");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Word: " + ex);
                MdiManager.ShowMessage("Не удалось запустить Microsoft Word: " + ex.Message);
                return null;
            }
        }

        // Шаблон из templatesFolder, по умолчанию из папки шаблонов.
        public static object GetDoc(string template, ref object app, object templatesFolder = null, bool visible = false)
        {
            // A null app means Word didn't start; returning null passes that on without opening
            // anything.
            if (app == null) return null;
            string path = Path.Combine(templatesFolder as string ?? ClientOptionManager.TemplatesFolder, template);
            if (!File.Exists(path)) throw new FileNotFoundException("Не найден шаблон документа: " + path, path);
            dynamic word = app;
            // Word stays hidden by default while fields are filled.
            word.Visible = visible;
            return word.Documents.Open(path);
        }

        // Заполняет первое еще не заполненное поле {field}.
        public static void SetTemplate(object doc, object app, string field, string value) => Field(doc, field).Text = value ?? "";

        public static void SetTemplate(object doc, object app, string field, Bitmap image)
        {
            dynamic shape = Picture(doc, field, image);
            // Only oversized pictures shrink, by one factor for both sides: 850 by 100 points
            // becomes 425 by 50. Height is set first because it uses the old width.
            if (shape.Width > MaxPictureWidth)
            {
                shape.Height = shape.Height * MaxPictureWidth / shape.Width;
                shape.Width = MaxPictureWidth;
            }
        }

        public static void SetTemplateQRCode(object doc, object app, string field, Bitmap image)
        {
            dynamic shape = Picture(doc, field, image);
            // Both sides are set to the same size, so the image always ends up square.
            shape.Width = QRCodeSize;
            shape.Height = QRCodeSize;
        }

        // Документы в папку вывода (имя шаблона с датой и временем), Word закрывается, путь сообщается;
        // save = false — документы закрываются без сохранения (печать не удалась).
        public static void ReleaseWord(object app, bool save = true)
        {
            if (app == null) return;
            dynamic word = app;
            var saved = new List<string>();
            try
            {
                var docs = new List<object>();
                // Documents are copied to a list first so closing them doesn't change the
                // collection being enumerated.
                foreach (object doc in word.Documents) docs.Add(doc);
                foreach (dynamic doc in docs)
                {
                    if (save)
                    {
                        // Timestamp plus FreeOutputPath keep names distinct: two documents with
                        // the same name saved within one second get a _1 suffix.
                        string path = ClientOptionManager.FreeOutputPath(Path.GetFileNameWithoutExtension((string)doc.Name) + DateTime.Now.ToString("_yyyyMMdd_HHmmss"), ".html");
                        doc.SaveAs(path, wdFormatFilteredHTML);
                        saved.Add(path);
                    }
                    // Closing with false skips Word's save prompt; with save false the filled
                    // documents are discarded.
                    doc.Close(false);
                }
            }
            finally
            {
                // Quit runs even when a save throws; the exception then propagates after Quit and
                // no messages are shown.
                word.Quit();
            }
            // Messages are shown only after Word has quit and only for files actually saved.
            foreach (string path in saved)
            {
                Trace.WriteLine("Word: документ сохранен в " + path);
                MdiManager.ShowMessage("Документ сохранен: " + path);
            }
        }

        static dynamic Field(object doc, string field)
        {
            if (doc == null) throw new InvalidOperationException("Документ Word не открыт.");
            dynamic range = ((dynamic)doc).Content;
            // Find.Execute narrows range to the first match, so the returned range is the
            // placeholder itself; once it is replaced, the next call finds the next occurrence.
            if (!range.Find.Execute("{" + field + "}"))
                throw new ArgumentException("В шаблоне " + ((dynamic)doc).Name + " нет поля " + field + ".");
            return range;
        }

        static object Picture(object doc, string field, Bitmap image)
        {
            dynamic range = Field(doc, field);
            // A GUID name keeps this file apart from other files in the temp folder.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            image.Save(file, ImageFormat.Png);
            try
            {
                // LinkToFile false and SaveWithDocument true embed the picture, so the temporary
                // file can be deleted right after the insert.
                return ((dynamic)doc).InlineShapes.AddPicture(file, false, true, range);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

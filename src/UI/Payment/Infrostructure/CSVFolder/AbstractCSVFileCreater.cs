/*
 * Base class for CSV exports. A subclass builds the whole text in CreateString, and CreateFile
 * writes it to the given path with ".csv" appended, encoded in code page 866, replacing any
 * existing file. Any failure while writing is rethrown as an ApplicationException that wraps the
 * original exception.
 */
using System;
using System.IO;
using System.Text;

namespace IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder
{
    public abstract class AbstractCSVFileCreater
    {
        protected string separator = ";";

        internal abstract string CreateString();

        /// <summary>
        /// A text value that holds the separator or a line break goes in quotes, its quotes doubled.
        /// </summary>
        protected string Text(string value)
        {
            // Null values and values without a separator or line break pass through unchanged. So
            // "a;b" becomes "\"a;b\"", while a value that holds quotes but no separator stays
            // unquoted.
            return value != null && (value.Contains(separator) || value.IndexOfAny(new[] { '\r', '\n' }) >= 0) ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }

        public void CreateFile(string filePath)
        {
            WriteToFile(filePath, CreateString());
        }
        protected void WriteToFile(string fileName, string resString)
        {
            try
            {

                using (StreamWriter sw = new StreamWriter(new FileStream(fileName + ".csv", FileMode.Create, FileAccess.Write,
                FileShare.Write), Encoding.GetEncoding(866)))
                {
                    sw.WriteLine(resString);
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Ошибка при формировании файла .csv", ex);
            }
        }
    }
}

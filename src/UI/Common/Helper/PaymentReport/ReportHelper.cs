/*
 * Turns parameter objects into named text values by reflection, substitutes them into {Name}
 * placeholders of a text template, and writes the result as a UTF-8 .txt file in the output
 * folder. Parameter sets are registered per template code in a shared dictionary by
 * AddParameterListPayment and looked up by Report_WriteToFile; GetParameters, Fill and WriteToFile
 * can also be called directly with any sources. Because the first source with a property name
 * wins, parameters override initial values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using IS.DaldeNia.Core.Data.Domain.Payment.DTO;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;

namespace IS.DaldeNia.UI.Common.Helper.PaymentReport
{
    /// <summary>
    /// Заполнение текстовых шаблонов отчетов: поле {Имя} заменяется значением одноименного свойства параметров
    /// отчета (затем исходных значений); готовый отчет пишется в папку вывода (ClientOptionManager.OutputFolder).
    /// </summary>
    public static class ReportHelper
    {
        /// <summary>
        /// Keyed by template code and shared across threads under a lock on itself; registering
        /// again for the same code replaces the earlier list.
        /// </summary>
        private static readonly Dictionary<string, ReportParameterList> Lists = new Dictionary<string, ReportParameterList>();

        /// <summary>Делает parameters текущим набором параметров отчета sh (с исходными значениями iniValue).</summary>
        public static void AddParameterListPayment<T>(ref ReportParameterList sh, T parameters, object iniValue)
        {
            sh.Parameters = parameters;
            sh.IniValue = iniValue;
            // Parameters and IniValue change on the list object itself, so every holder of sh sees
            // the new set even before the dictionary entry is written.
            lock (Lists) Lists[sh.Code] = sh;
        }

        /// <summary>Шаблон отчета из базы; если его нет — исключение с именем отчета.</summary>
        public static Repertory GetTemplate(Repertory key)
        {
            using (var bll = new ReportBll())
                return bll.GetReportTemplate(key) ?? throw new InvalidOperationException("В базе нет шаблона отчета " + key.Code + ".");
        }

        /// <summary>Заполняет шаблон data параметрами отчета repertory.Code и пишет файл; возвращает его путь.</summary>
        public static string Report_WriteToFile(string data, Repertory repertory)
        {
            ReportParameterList sh;
            // Without a registered list the template is still written, with every field left as
            // typed.
            lock (Lists) Lists.TryGetValue(repertory.Code, out sh);
            // Parameters come before IniValue, so a field both define takes the parameter's value.
            var parameters = sh == null ? new List<ReportParameter>() : GetParameters(sh.singleLine, sh.Parameters, sh.IniValue);
            return WriteToFile(Fill(data, parameters), repertory.Code, repertory.Subject);
        }

        /// <summary>Поля отчета из свойств источников; из одноименных берется первое.</summary>
        public static List<ReportParameter> GetParameters(bool singleLine, params object[] sources)
        {
            var result = new List<ReportParameter>();
            foreach (var source in sources.Where(s => s != null))
                foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (property.GetIndexParameters().Length == 0 && result.All(p => !string.Equals(p.Name, property.Name, StringComparison.OrdinalIgnoreCase)))
                        result.Add(new ReportParameter(property.Name, Format(property.GetValue(source), singleLine)));
            return result;
        }

        /// <summary>Поле без параметра остается в тексте как есть.</summary>
        public static string Fill(string template, List<ReportParameter> parameters)
        {
            // \w+ matches letters, digits and underscore only: {Patient} is replaced, while
            // {Period from} stays as typed; {{X}} keeps the outer braces around the value.
            return Regex.Replace(template ?? "", @"\{(\w+)\}", m =>
                parameters.FirstOrDefault(p => string.Equals(p.Name, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase))?.Value ?? m.Value);
        }

        public static string WriteToFile(string text, string code, string subject)
        {
            // E.g. code R1 with subject "12 North" gives R1_12 North.txt; a null subject uses the
            // code alone, and an existing file of that name is overwritten.
            var name = subject == null ? code : code + "_" + subject;
            // Each character the file system rejects in a name, such as '/' or ':', becomes '_'.
            name = Path.GetInvalidFileNameChars().Aggregate(name, (n, c) => n.Replace(c, '_'));
            var path = Path.Combine(ClientOptionManager.OutputFolder, name + ".txt");
            File.WriteAllText(path, text, Encoding.UTF8);
            Trace.WriteLine("Отчет сохранен в " + path);
            return path;
        }

        private static string Format(object value, bool singleLine)
        {
            // A value exactly at midnight prints as day.month.year only; any other time adds hours
            // and minutes.
            if (value is DateTime date) return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "dd.MM.yyyy" : "dd.MM.yyyy HH:mm");
            // Strings are IEnumerable too, so they are excluded here; list items are formatted
            // single-line each and joined with "; " or one per line.
            if (value is IEnumerable list && !(value is string))
                return string.Join(singleLine ? "; " : Environment.NewLine, list.Cast<object>().Select(v => Format(v, true)));
            var text = Convert.ToString(value) ?? "";
            // Runs of CR and LF collapse to one space, so a two-line address prints on a single
            // line.
            return singleLine ? Regex.Replace(text, @"[\r\n]+", " ") : text;
        }
    }
}

/*
 * Reads program settings from appSettings and overlays user-changed values kept as key=value lines
 * in a text file in the output folder. Only values read through GetUser and GetInt see that
 * overlay; ConnectionString, Inspector and the folder settings come from appSettings alone. The
 * file is read lazily once and cached; the ChiefAccountant setter changes only that cache until
 * Save writes the whole dictionary back.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>
    /// Настройки программы: appSettings файла IS.DaldeNia.Payment.exe.config, поверх них — измененные
    /// пользователем значения из options.txt в папке вывода (Save).
    /// </summary>
    public static class ClientOptionManager
    {
        private const string OptionsFile = "options.txt";
        private static Dictionary<string, string> _user;

        private static Dictionary<string, string> User
        {
            // Loaded once per process, so later edits to the file on disk are not seen; the first
            // access also evaluates and creates OutputFolder.
            get { return _user ?? (_user = ReadFile(Path.Combine(OutputFolder, OptionsFile))); }
        }

        /// <summary>Значение из appSettings (или defaultValue).</summary>
        public static string Get(string key, string defaultValue = null)
        {
            var value = ConfigurationManager.AppSettings[key];
            // An empty value counts as missing, so an empty appSettings entry still yields
            // defaultValue.
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private static string GetUser(string key, string defaultValue)
        {
            string value;
            // A user value wins even when it is empty, unlike appSettings, where empty falls
            // through to the default.
            return User.TryGetValue(key, out value) ? value : Get(key, defaultValue);
        }

        private static int GetInt(string key, int defaultValue)
        {
            int value;
            // Parsed with the invariant culture; a missing or non-numeric value such as "abc"
            // gives defaultValue.
            return int.TryParse(GetUser(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static string ConnectionString => Get("ConnectionString");
        public static string Inspector => Get("Inspector");
        /// <summary>Папка шаблонов; относительный путь — от папки программы.</summary>
        public static string TemplatesFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Get("TemplatesFolder", "Templates"));
        /// <summary>Папка готовых документов; относительный путь — от рабочей папки. Создается при обращении.</summary>
        public static string OutputFolder => Directory.CreateDirectory(Path.GetFullPath(Get("OutputFolder", "output"))).FullName;

        /// <summary>Путь нового файла name+ext в папке вывода; занятое имя получает суффикс _1, _2, ...</summary>
        public static string FreeOutputPath(string name, string ext)
        {
            string folder = OutputFolder;
            string path = Path.Combine(folder, name + ext);
            // E.g. with report.html and report_1.html present, the loop returns report_2.html; the
            // suffix goes before the extension.
            for (int i = 1; File.Exists(path); i++) path = Path.Combine(folder, name + "_" + i + ext);
            return path;
        }
        public static string GisGmpFolder => Directory.CreateDirectory(Path.GetFullPath(Get("GisGmpFolder", "gisgmp"))).FullName;
        /// <summary>"1" — Microsoft Office, "2" — OpenOffice (печать квитанций не поддерживается).</summary>
        public static string TemplatesType => GetUser("TemplatesType", "1");
        /// <summary>
        /// Only "true" in any letter case turns it on; "1" or "yes" count as false.
        /// </summary>
        public static bool IsSmallQRCode => string.Equals(GetUser("IsSmallQRCode", "false"), "true", StringComparison.OrdinalIgnoreCase);
        public static int ConsolidationReportKload => GetInt("ConsolidationReportKload", 1);
        public static int ConsolidationReportKadmViolCountInsp => GetInt("ConsolidationReportKadmViolCountInsp", 1);
        public static int ConsolidationReportKcer => GetInt("ConsolidationReportKcer", 1);
        public static int ConsolidationReportKr => GetInt("ConsolidationReportKr", 1);

        public static string ChiefAccountant
        {
            get { return GetUser("ChiefAccountant", ""); }
            // Null is stored as an empty string; the change stays in memory until Save.
            set { User["ChiefAccountant"] = value ?? ""; }
        }

        /// <summary>Сохраняет значения, измененные пользователем.</summary>
        public static void Save()
        {
            // Writes every cached entry, including ones only read from the file, so the whole file
            // is rewritten.
            WriteFile(Path.Combine(OutputFolder, OptionsFile), User);
        }

        internal static Dictionary<string, string> ReadFile(string path)
        {
            var values = new Dictionary<string, string>();
            if (!File.Exists(path)) return values;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int at = line.IndexOf('=');
                // Lines without '=' or starting with it are skipped; the key is trimmed but the
                // value keeps its spaces, and a repeated key keeps the last line's value.
                if (at > 0) values[line.Substring(0, at).Trim()] = line.Substring(at + 1);
            }
            return values;
        }

        internal static void WriteFile(string path, Dictionary<string, string> values)
        {
            // Line breaks in values become spaces so each entry stays on one line and ReadFile can
            // split it back at the first '='.
            File.WriteAllLines(path, values.Select(x => x.Key + "=" + (x.Value ?? "").Replace("\r", " ").Replace("\n", " ")), Encoding.UTF8);
        }
    }
}

using System.Linq;
using System.Text.RegularExpressions;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>Выделение цифр из строк документов и списков.</summary>
    public static class ReportHelper
    {
        /// <summary>Все цифры строки подряд: "45 06 № 123456" → "4506123456".</summary>
        public static string GetNumbers(string text)
        {
            return new string((text ?? "").Where(char.IsDigit).ToArray());
        }

        /// <summary>Цифры вне круглых скобок: "46701000 (г. Образцовск 2)" → "46701000".</summary>
        public static string GetRoundNumbers(string text)
        {
            return GetNumbers(Regex.Replace(text ?? "", @"\([^)]*\)?", ""));
        }
    }
}

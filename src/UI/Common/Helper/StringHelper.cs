using System.Text.RegularExpressions;

namespace IS.DaldeNia.UI.Common.Helper
{
    /// <summary>Проверка формата реквизитов документов, удостоверяющих личность.</summary>
    public static class StringHelper
    {
        /// <summary>Серия паспорта РФ (4 цифры, можно "45 09"), за ней может идти номер из 6 цифр.</summary>
        public static bool IsValidPassportSeries(string text)
        {
            return text != null && Regex.IsMatch(text, @"^\d{2} ?\d{2}( *№? *\d{6})?$");
        }

        /// <summary>Строка оканчивается номером документа из 6 цифр.</summary>
        public static bool IsValidSerdocNumber(string text)
        {
            return text != null && Regex.IsMatch(text, @"(^|[^\d])\d{6}$");
        }

        /// <summary>Серия свидетельства о рождении: римские цифры, дефис, две русские буквы ("IV-МЮ"), затем номер.</summary>
        public static bool IsValidBirthSerdoc(string text)
        {
            return text != null && Regex.IsMatch(text, @"^[IVXLC]{1,6}-[А-ЯЁ]{2}( *№? *\d{6})?$");
        }
    }
}

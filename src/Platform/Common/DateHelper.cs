using System;

namespace IS.DaldeNia.Platform.Common
{
    public static class DateHelper
    {
        /// <summary>Начало учета в системе: более ранние даты документов — ошибка ввода.</summary>
        public static readonly DateTime TaltatorBeginDate = new DateTime(2000, 1, 1);

        /// <summary>Дата в виде "дд.ММ.гггг"; пустая строка, если даты нет.</summary>
        public static string GetDate(DateTime? date)
        {
            return date.HasValue ? date.Value.ToString("dd.MM.yyyy") : "";
        }
    }
}

/*
 * Resolves a district number to its export code or name through two parallel arrays. Both lookups
 * share Index, which turns the 1-based district number into an array position and rejects numbers
 * outside 1 to Names.Length.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Районы Образцовской области: код района для выгрузки в csv и его название по номеру района.
    /// </summary>
    public static class NowgorodSwitcher
    {
        // номер района = индекс + 1
        static readonly int[] ExportCodes = { 49201, 49204, 49206, 49208, 49210, 49212, 49214, 49216, 49218, 49401 };
        /// <summary>
        /// This array must keep the same length and order as ExportCodes. Index checks only
        /// Names.Length, so a shorter ExportCodes would throw IndexOutOfRangeException for a number
        /// that passed the check.
        /// </summary>
        static readonly string[] Names =
        {
            "Образцовский", "Северный", "Южный", "Заречный", "Озерный",
            "Лесной", "Степной", "Луговой", "Приречный", "г. Образцовск"
        };

        public static int GetRayonExportCodeByRayonNumber(int rayonNumber)
        {
            return ExportCodes[Index(rayonNumber)];
        }

        public static string GetRayonNameByRayonNumber(int rayonNumber)
        {
            return Names[Index(rayonNumber)];
        }

        static int Index(int rayonNumber)
        {
            // For example, rayonNumber 3 gives index 2, which is 49206 and "Южный". A rayonNumber
            // of 0 or 11 throws ArgumentOutOfRangeException.
            if (rayonNumber < 1 || rayonNumber > Names.Length)
                throw new ArgumentOutOfRangeException(nameof(rayonNumber), rayonNumber,
                    "Нет района с номером " + rayonNumber + " (допустимо от 1 до " + Names.Length + ").");
            return rayonNumber - 1;
        }
    }
}

/*
 * Appends a check digit to a code. Each character is weighted, the sum is taken modulo 11, a
 * second set of weights is tried when the first result is 10, and 0 is used when both results are
 * 10.
 */
using System;

namespace IS.DaldeNia.UI.Payment.Infrostructure
{
    public class UinGenerator
    {
        public static string GeneratePersonUin(string str)
        {
            int key = GetKey1(str);

            if (key == 10)
            {
                key = GetKey2(str);
            }
            if (key == 10)
            {
                key = 0;
            }
            // For example, "123" gives 1·1 + 2·2 + 3·3 = 14, and 14 mod 11 = 3, so the result is
            // "1233".
            return str + key.ToString();
        }

        public static int GetKey1(string cod)
        {
            int summa = 0;
            for (int i = 0; i < cod.Length; i++)
            {
                summa += GetVeight1(i) * GetRazrad(cod[i]);               
            }
            return summa % 11;
        }

        public static int GetKey2(string cod)
        {
            int summa = 0;
            for (int i = 0; i < cod.Length; i++)
            {
                summa += GetVeight2(i) * GetRazrad(cod[i]);                
            }
            return summa % 11;
        }

        /// <summary>
        /// A digit counts as its value and the character with code 1066 counts as 3; any other
        /// character throws.
        /// </summary>
        public static int GetRazrad(char simvol)
        {
            if (Char.IsNumber(simvol))
            {
                return int.Parse(simvol.ToString());
            }
                
            if (simvol == 1066)
            {
                return 3;
            }
            
                throw new Exception("Неверное значение для рассчета разрада(значения символа) UIN");            
        }

        /// <summary>
        /// The weights 1 to 10 appear twice, so a code longer than 20 characters makes the index go
        /// out of range.
        /// </summary>
        public static int GetVeight1(int index)
        {
            int[] resArray = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10,1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

            return resArray[index];

         
        }
        /// <summary>
        /// Same weights as GetVeight1, shifted to start at 3.
        /// </summary>
        public static int GetVeight2(int index)
        {
            int[] resArray = { 3, 4, 5, 6, 7, 8, 9, 10, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 1, 2 };

            return resArray[index];
        }
    }
}

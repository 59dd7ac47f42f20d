/*
 * Builds the digit string of a payment barcode and renders it as an image with BarcodeLib.
 * GenerateBarKodeNumber joins a 5-character recipient code, a 9-digit unique receipt number from
 * CalculateUnicNumberKV, the cbc and oktmo codes, an 8-digit amount and a check key, and
 * BarCodeParser reads the same layout back by fixed offsets. The key is the sum of three weighted
 * parts from CalculateCodePoluchatelForKey, CalculateCodePaymentForKey and CalculateSummForKey. It
 * is computed either from the raw fields or, through the string overload of CalculateKey, from a
 * number that is already built. All members are static and share no state.
 */
using System;
using BarcodeLib;
using System.Drawing;
namespace IS.DaldeNia.UI.Payment.Infrostructure
{
    public class BarCodeGenerator
    {


        /// <param name="barNumber">Номер штрих кода</param>
        /// <param name="typeBarCode">типШ-код</param>
        /// <param name="width">шриина шрихкода</param>
        /// <param name="height">высота штрихкода</param>
        public static Bitmap GenerateBarCodeImage(string barNumber ,TYPE typeBarCode,int width,int height)
        {
            // Spaces are removed so that a number written in groups encodes as one continuous
            // value.
            barNumber = barNumber.Replace(" ", "");
            BarcodeLib.Barcode barGenerator = new Barcode();

            barGenerator.Alignment = AlignmentPositions.CENTER;
            barGenerator.Width = width;
            barGenerator.Height = height;
            barGenerator.RotateFlipType = System.Drawing.RotateFlipType.RotateNoneFlipNone;
            barGenerator.BackColor = System.Drawing.Color.White;
            barGenerator.ForeColor = System.Drawing.Color.Black;

            // Encode yields an Image, which is cast to Bitmap for the caller.
            return (System.Drawing.Bitmap)barGenerator.Encode(typeBarCode, barNumber);
        }

        /// <param name="SummaCop">Сумма</param>
        /// <param name="paymentNumber">Номер квитанции</param>
        public static string GenerateBarKodeNumber(double SummaCop, long paymentNumber, string cbc, string oktmo, string rayonNumber, int PO_Bank)
        {
            // Trimming first keeps stray spaces out of both the barcode and the key, which must be
            // computed from the same strings.
            cbc = cbc.Trim();
            oktmo = oktmo.Trim();
            rayonNumber = rayonNumber.Trim();

            string unickVNumber = CalculateUnicNumberKV(paymentNumber, rayonNumber);
            // A leading zero plus PO_Bank padded to four digits gives 5 characters, so 12 becomes
            // "00012"; BarCodeParser.GetPO_Bank reads characters 1 to 4 back. A PO_Bank with more
            // than four digits is not truncated.
            string codPoluchatel = "0"+PO_Bank.ToString().PadLeft(4,'0');

            string codePayment = unickVNumber.ToString() + cbc + oktmo;

            // The amount is padded to 8 characters, so 150 becomes "00000150"; CalculateSummForKey
            // pads it the same way.
            string summa = SummaCop.ToString().PadLeft(8,'0');


            double key = CalculateKey(SummaCop, cbc, oktmo, unickVNumber, PO_Bank);

            // The key is a whole-number double, so it prints without a fraction, and the int 0 is
            // appended as a final "0" character.
            return codPoluchatel + codePayment + summa + key + 0;

        }
        /// <summary>
        /// Recomputes the key from a number built by GenerateBarKodeNumber, reading the fields back
        /// through BarCodeParser. It uses the integer overload of CalculateCodePaymentForKey on the
        /// parser's joined 40-character code, so no trimming or length checks run.
        /// </summary>
        public static string CalculateKey(string barNumberWithoutKey)
        {
            BarCodeParser parser = new BarCodeParser(barNumberWithoutKey);

            parser.GetCodPoluchatel();

            string codePayment = parser.GetCodePayment();

            string summa = parser.GetSumm();

            int codePoluchatelForKey = CalculateCodePoluchatelForKey(int.Parse(parser.GetPO_Bank()));
            int codePaymentForKey = CalculateCodePaymentForKey(codePayment);
            // For digit input the amount part is a whole number, so the cast to int loses nothing.
            int summForKey = (int)CalculateSummForKey(double.Parse(summa));

            return (codePoluchatelForKey + codePaymentForKey + summForKey).ToString();
        }
        /// <summary>
        /// Forms the 9-character receipt number as region (at least 2 digits) + last two digits of
        /// the current year + payment number. For example, region "7" and payment 123 give "07" +
        /// YY + "00123". The payment part is cut from the left or zero-padded until the total is
        /// exactly 9, so a 3-digit region leaves only 4 payment digits.
        /// </summary>
        public static string CalculateUnicNumberKV(long paymentNumber,string rayonNumber)
        {
            rayonNumber = rayonNumber.Trim();
            string rayonNumberString = rayonNumber;

            if (rayonNumberString.Length == 1)
            {
                rayonNumberString = rayonNumberString.PadLeft(2, '0');
            }
            // Characters 2 and 3 of the four-digit year are its last two digits, so the result
            // depends on the clock at the time of the call.
            string year = DateTime.Now.Year.ToString()[2].ToString() + DateTime.Now.Year.ToString()[3].ToString();

            string numberKV = paymentNumber.ToString().PadLeft(5, '0');


            string unickVNumber = rayonNumberString + year + numberKV;

            while (unickVNumber.Length > 9)
            {
                numberKV = numberKV.Substring(1);
                unickVNumber = rayonNumberString + year + numberKV;
            }

            while (unickVNumber.Length < 9)
            {
                numberKV = "0" + numberKV;
                unickVNumber = rayonNumberString + year + numberKV;
            }
            return unickVNumber;
        }

        /// <summary>
        /// Weights each digit of unique number + cbc + oktmo by 6, 7, 8 and so on, in order.
        /// CheckLengthArguments first enforces 9 characters, exactly 20, and at least 9. Any
        /// non-digit character makes Convert.ToInt32 throw.
        /// </summary>
        public static double CalculateCodePaymentForKey(string unickVNumber, string cbc, string oktmo)
        {
            cbc = cbc.Trim();
            oktmo = oktmo.Trim();

            CheckLengthArguments(unickVNumber,cbc,oktmo);

            string unickNumber = unickVNumber + cbc + oktmo;

            int multiplier = 6;

            double resSumm = 0;

            for (int i = 0; i < unickNumber.Length; i++)
            {
                int value = Convert.ToInt32(unickNumber[i].ToString());
                int multWithValue = value * multiplier;

                resSumm += multWithValue;
                multiplier++;
            }

            return  resSumm;
        }

        /// <summary>
        /// Uses the same weighting as the other overload but skips trimming and length checks. For
        /// example, "123" gives 1·6 + 2·7 + 3·8 = 44.
        /// </summary>
        public static int CalculateCodePaymentForKey(string codePayment)
        {
            int multiplier = 6;

            int resSumm = 0;

            for (int i = 0; i < codePayment.Length; i++)
            {
                int value = Convert.ToInt32(codePayment[i].ToString());
                int multWithValue = value * multiplier;

                resSumm += multWithValue;
                multiplier++;
            }

            return resSumm;
        }


        /// <summary>
        /// Pads the value to 4 digits and weights them 2, 3, 4 and 5; 12 becomes "0012", giving 1·4
        /// + 2·5 = 14. A null value prints as empty and pads to "0000", giving 0. Only the first
        /// four characters of a longer number count.
        /// </summary>
        public static int CalculateCodePoluchatelForKey(int? PO_Bank)
        {
            string codPoluchatelString =  PO_Bank.ToString().PadLeft(4,'0');

            int resSumm =0;

            int first = Convert.ToInt32(codPoluchatelString[0].ToString()) * 2;
            int second = Convert.ToInt32(codPoluchatelString[1].ToString()) * 3;
            int third = Convert.ToInt32(codPoluchatelString[2].ToString()) * 4;
            int fours = Convert.ToInt32(codPoluchatelString[3].ToString()) * 5;

            resSumm = resSumm + first + second + third + fours;

            return resSumm;

        }

        /// <summary>
        /// Adds the three key parts for GenerateBarKodeNumber; cbc and oktmo are trimmed and
        /// length-checked inside CalculateCodePaymentForKey.
        /// </summary>
        public static double CalculateKey(double Summa, string cbc, string oktmo, string unicKVnumber,int PO_Bank)
        {
            double codePoluchatelForKey = CalculateCodePoluchatelForKey(PO_Bank);
            double codePaymentForKey = CalculateCodePaymentForKey(unicKVnumber,cbc,oktmo);
            double summForKey = CalculateSummForKey(Summa);

            return codePoluchatelForKey + summForKey + codePaymentForKey;
        }


        /// <summary>
        /// Pads the amount to 8 characters and reads only the first eight, each of which must be a
        /// digit or int.Parse throws. The first six digits are squared and weighted 46 to 51, the
        /// last two are weighted 52 and 53 without squaring, and 1234 is added. For example,
        /// "00000150" gives 1²·51 + 5·52 + 1234 = 1545.
        /// </summary>
        public static double CalculateSummForKey(double summDouble)
        {
            string summString = summDouble.ToString().PadLeft(8,'0');

            string first = summString[0].ToString();
            string second = summString[1].ToString();
            string third = summString[2].ToString();
            string fours = summString[3].ToString();
            string fives = summString[4].ToString();
            string six = summString[5].ToString();
            string seven = summString[6].ToString();
            string eight = summString[7].ToString();

            double firstK = Math.Pow(int.Parse(first), 2) * 46;
            double secondK = Math.Pow(int.Parse(second), 2) * 47;
            double thirthK = Math.Pow(int.Parse(third), 2) * 48;
            double fourthK = Math.Pow(int.Parse(fours), 2) * 49;
            double fivesK = Math.Pow(int.Parse(fives), 2) * 50;
            double sixK = Math.Pow(int.Parse(six), 2) * 51;
            int sevenK = int.Parse(seven) * 52;
            int eigthK = int.Parse(eight) * 53;


            return firstK + secondK + thirthK + fourthK + fivesK + sixK + sevenK + eigthK + 1234;
        }

        /// <summary>
        /// Throws a plain Exception for the first field whose length is wrong; oktmo has only a
        /// lower bound.
        /// </summary>
        private static void CheckLengthArguments(string unickVNumber, string cbc, string oktmo)
        {
            if (unickVNumber.Length != 9)
            {
                throw new Exception("Длина уникального номера квитанции не равена 9");
            }

            if (cbc.Length != 20) 
            {
                throw new Exception("Длина кода КБК не равен 20");
            }
            if (oktmo.Length < 9)
            {
                throw new Exception("Длина кода ОКТМО не может быть меньше 9");
            }
        }
    }
}

/*
 * Reads the fields of a barcode number back by fixed character offsets that match
 * GenerateBarKodeNumber: recipient code 0–4, unique number 5–13, KBK 14–33, OKATO 34–44, amount
 * 45–52 and key 53–57.
 */
namespace IS.DaldeNia.UI.Payment.Infrostructure
{
    public class BarCodeParser
    {
        private string _barCod;

        public BarCodeParser(string barCod)
        {
            _barCod = barCod;
        }


        public string GetCodPoluchatel()
        {
            return _barCod.Substring(0,5);
        }
        public string GetKBK()
        {
            return _barCod.Substring(14, 20);
        }
        public string GetKey()
        {
            return _barCod.Substring(53,5);
        }
        public string GetOKATO()
        {
            // Reads 11 characters, so GetSumm and GetKey line up only when the oktmo part of the
            // number is 11 characters long.
            return _barCod.Substring(34, 11);
        }

        public string GetSumm()
        {
            return _barCod.Substring(45, 8);
        }

        public string GetCodePayment()
        {
            string unickkVNumber = GetUnikKVNumber();
            string cbc = GetKBK();
            string oktmo = GetOKATO();

            return unickkVNumber + cbc + oktmo;
        }

        public string GetUnikKVNumber()
        {
            return _barCod.Substring(5, 9);
        }

        /// <summary>
        /// Skips the leading zero of the recipient code and returns its four PO_Bank digits.
        /// </summary>
        public string GetPO_Bank()
        {
            return _barCod.Substring(1, 4);
        }

        public static string GetRegionNumber(string unikKVNumber)
        {
            return unikKVNumber.Substring(0,2);
        }

    }
}

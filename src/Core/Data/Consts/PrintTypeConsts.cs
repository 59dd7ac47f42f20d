namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Печатные формы: имена шаблонов Word и сообщения печати.
    /// </summary>
    public static class PrintTypeConsts
    {
        public const string UnsupportedOpenOffice = "Печать этой формы в OpenOffice не поддерживается. Выберите в настройках шаблоны Microsoft Word.";

        public const string PrintReceiptKVBarCode = "ReceiptKVBarCode.html";

        public const string PrintReceiptKVQRCode = "ReceiptKVQRCode.html";
    }
}

namespace IS.DaldeNia.UI.Common
{
    /// <summary>Реквизиты получателя платежей для квитанций (настройки Bank, BankAccount, BIK, INN, KPP).</summary>
    public static class Options
    {
        public static string Bank => ClientOptionManager.Get("Bank", "");
        public static string BankAccount => ClientOptionManager.Get("BankAccount", "");
        public static string BIK => ClientOptionManager.Get("BIK", "");
        public static string INN => ClientOptionManager.Get("INN", "");
        public static string KPP => ClientOptionManager.Get("KPP", "");
    }
}

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Плательщик (представление allpersonview): одна строка на лицо и версию формата ГИС ГМП,
    /// в которой записан его идентификатор плательщика (таблица personpaymentdata).
    /// </summary>
    public partial class AllPersonView : IS.DaldeNia.Platform.Core.Data.DomainObject
    {
        public long Number { get; set; }
        public string FullName { get; set; }
        public string Address { get; set; }
        public string Version { get; set; }
        public string PayerIdentifier { get; set; }
    }
}

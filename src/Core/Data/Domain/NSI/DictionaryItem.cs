using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.NSI
{
    /// <summary>Элемент справочника НСИ (строка таблицы district, doctor, documenttype, tf_okato или okpo); ищется по коду (code).</summary>
    public partial class DictionaryItem : DomainObject
    {
        public long ID => Id;
        public string NAME { get; set; }
        public string SHORTNAME { get; set; }
        public string FULLNAME { get; set; }
        public string POSTCODE { get; set; }
        public string ADDRESS { get; set; }
        public string COUNTRY { get; set; }
        public string SUBJECT { get; set; }
        public string PHONE { get; set; }

        /// <summary>Наименование для печати (NAME, иначе FULLNAME, иначе SHORTNAME).</summary>
        public string GetPrintString()
        {
            return (NAME ?? FULLNAME ?? SHORTNAME ?? "").Trim();
        }
    }
}

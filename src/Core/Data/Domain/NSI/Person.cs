using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.NSI
{
    /// <summary>Гражданин из справочника застрахованных (таблица nsiperson); DOCUMENT_TYPE_ID — код вида документа (F011: 14 — паспорт, 3 — свид. о рождении).</summary>
    [Table("NsiPerson")]
    public partial class Person : DomainObject
    {
        public string LAST_NAME { get; set; }
        public string FIRST_NAME { get; set; }
        public string MIDDLE_NAME { get; set; }
        public int DOCUMENT_TYPE_ID { get; set; }
        public string DOCUMENT_NUMBER { get; set; }
    }
}

using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Плательщик для выбора и печати (представление personview).</summary>
    public partial class PersonView : DomainObject
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public long? Number { get; set; }
        public bool? IsActive { get; set; }
        /// <summary>Документ, удостоверяющий личность: вид и номер, например «ПАСПОРТ ГРАЖДАНИНА РФ 4510 123456».</summary>
        public string IdentityDocument { get; set; }
    }
}

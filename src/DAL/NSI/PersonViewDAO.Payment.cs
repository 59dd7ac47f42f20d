using System.Linq;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    public partial class PersonViewDAO
    {
        /// <summary>Плательщик с данным номером из общего реестра лиц, или null.</summary>
        public PersonView GetByPersonNumberFromPersonCommon(long personNumber)
        {
            return Where("number = @personNumber", new { personNumber }).FirstOrDefault();
        }
    }
}

/*
 * Looks up payment document types through AbstractDAO's Where: the default type, or one by short
 * name; each returns null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Типы платежных документов.</summary>
    public partial class PaymentDocumentTypeDAO : AbstractDAO<PaymentDocumentType>
    {
        public PaymentDocumentTypeDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Тип по умолчанию (первый отмеченный IsDefault, иначе первый).</summary>
        public PaymentDocumentType Get()
        {
            // Descending isdefault puts default rows first, then lowest id: with rows id 3 default
            // and id 1 not, id 3 is returned; with no default, the lowest id.
            return Where(null, null, "isdefault desc, id").FirstOrDefault();
        }

        public PaymentDocumentType GetOnShortName(string shortName)
        {
            return Where("shortname = @shortName", new { shortName }).FirstOrDefault();
        }
    }
}

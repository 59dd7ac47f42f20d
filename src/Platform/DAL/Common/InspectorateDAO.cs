/*
 * Reads inspectorate records through AbstractDAO's Where helper, ordered by code in both cases:
 * either all of them or only those whose region has a given code.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Инспекции.</summary>
    public partial class InspectorateDAO : AbstractDAO<Inspectorate>
    {
        public InspectorateDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public override List<Inspectorate> GetAll()
        {
            return Where(null, null, "code");
        }

        /// <summary>Инспекции региона с кодом regionCode.</summary>
        public List<Inspectorate> GetAll(byte regionCode)
        {
            // The byte is cast to int before it becomes the @regionCode parameter; the subquery
            // matches regions by code, so an unknown code yields an empty list.
            return Where("region_id in (select id from region where code = @regionCode)", new { regionCode = (int)regionCode }, "code");
        }
    }
}

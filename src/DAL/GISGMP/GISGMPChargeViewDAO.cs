using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.DAL.GISGMP
{
    /// <summary>Платежи ГИС ГМП для выбора (представление gisgmpchargeview).</summary>
    public partial class GISGMPChargeViewDAO : AbstractDAO<GISGMPChargeView>
    {
        public GISGMPChargeViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Не привязанные ни к кому платежи с идентификатором плательщика этого лица.</summary>
        public List<GISGMPChargeView> GetFreeByPerson(long personId)
        {
            return Where("person_id is null and payeridentifier = (select payeridentifier from allpersonview where id = @personId)",
                new { personId }, "paymentdate, id");
        }
    }
}

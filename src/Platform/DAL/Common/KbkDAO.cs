/*
 * Queries budget classification code records by code or by payment group, lists ordered by code,
 * and clears the default flag within a group. The flag update writes to the database first and
 * then applies the same change to KBK objects the unit of work already tracks, so in-memory copies
 * agree with the table.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Коды бюджетной классификации.</summary>
    public partial class KbkDAO : AbstractDAO<KBK>
    {
        public KbkDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public override List<KBK> GetAll()
        {
            return Where(null, null, "code");
        }

        public List<KBK> GetAllByGroup(long paymentGroupId)
        {
            return Where("paymentgroup_id = @paymentGroupId", new { paymentGroupId }, "code");
        }

        public KBK GetKBKOnCode(string code)
        {
            // Returns null when no record has this code; if several share it, whichever the query
            // returns first is used.
            return Where("code = @code", new { code }).FirstOrDefault();
        }

        /// <summary>Снимает признак «по умолчанию» со всех КБК группы, кроме kbkId (сразу в базе).</summary>
        public void SetNotDefaultAllKBKOnGroup(long paymentGroupId, long kbkId)
        {
            _unitOfWork.Execute("update kbk set isdefault = false where paymentgroup_id = @paymentGroupId and id <> @kbkId", new { paymentGroupId, kbkId });
            // Tracked objects that still show IsDefault would otherwise disagree with the row just
            // updated; only those still true are touched.
            foreach (var kbk in _unitOfWork.Tracked<KBK>().Where(x => x.PaymentGroup_Id == paymentGroupId && x.Id != kbkId && x.IsDefault))
                _unitOfWork.ApplySaved(kbk, () => kbk.IsDefault = false);
        }
    }
}

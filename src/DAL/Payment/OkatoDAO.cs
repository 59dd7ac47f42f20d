using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Коды ОКТМО инспекций.</summary>
    public partial class OkatoDAO : AbstractDAO<OKATO>
    {
        public OkatoDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public override List<OKATO> GetAll()
        {
            return Where(null, null, "code");
        }

        public List<OKATO> Get(bool onlyActive)
        {
            return onlyActive ? Where("isactive", null, "code") : GetAll();
        }

        /// <summary>Действующие коды инспекции.</summary>
        public List<OKATO> GetByInspectorateId(long inspectorateId)
        {
            return Where("inspectorate_id = @inspectorateId and isactive", new { inspectorateId }, "code");
        }

        public List<OKATO> GetDefaultByInspectorateId(long inspectorateId)
        {
            return Where("inspectorate_id = @inspectorateId and isactive and isdefault", new { inspectorateId }, "code");
        }

        /// <summary>Код инспекции по его значению (в том числе неактивный); null, если такого нет.</summary>
        public OKATO GetOKATOOnCode(string code, long inspectorateId)
        {
            return Where("code = @code and inspectorate_id = @inspectorateId", new { code, inspectorateId }, "isactive desc, id").FirstOrDefault();
        }

        /// <summary>Делает код недействующим (и не по умолчанию) сразу в базе.</summary>
        public void DeactivateAndCommit(long id)
        {
            _unitOfWork.Execute("update okato set isactive = false, isdefault = false where id = @id", new { id });
            var local = GetLocalById(id);
            if (local != null) _unitOfWork.ApplySaved(local, () => { local.IsActive = false; local.IsDefault = false; });
        }

        /// <summary>Снимает признак «по умолчанию» с остальных кодов инспекции (сразу в базе).</summary>
        public void SetNotDefaultAllOKATO(long okatoId, long inspectorateId)
        {
            _unitOfWork.Execute("update okato set isdefault = false where inspectorate_id = @inspectorateId and id <> @okatoId", new { okatoId, inspectorateId });
            foreach (var okato in _unitOfWork.Tracked<OKATO>().Where(x => x.Inspectorate_Id == inspectorateId && x.Id != okatoId && x.IsDefault))
                _unitOfWork.ApplySaved(okato, () => okato.IsDefault = false);
        }

        /// <summary>Число платежных документов с этим кодом: известных, невыясненных (код текстом, та же инспекция) и с регулировкой на него.</summary>
        public int GetCountPayments(long okatoId)
        {
            return _unitOfWork.Scalar<int>(
                @"select count(*) from paymentdocument d join okato o on o.id = @okatoId
                  where d.okato_id = o.id
                     or (d.okatocode = o.code and d.inspectorate_id = o.inspectorate_id)
                     or exists (select 1 from adjustmentpayment a where a.paymentdocument_id = d.id and a.okatoadjustment_id = o.id)", new { okatoId });
        }
    }
}

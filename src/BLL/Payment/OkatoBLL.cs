/*
 * Validates an OKATO record before it is saved and returns an OkatoValidateResult. The checks run
 * in a fixed order, and the first that decides ends the method: view mode, then the "IN" right,
 * then the code format. For an active record, a database lookup then finds other active records
 * with the same code, and that lookup decides between rejection, a warning, or plain success.
 * Valid and Invalid build every result. The class keeps only the rights and unit of work passed to
 * its constructor.
 */
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.Payment
{
    /// <summary>Правила справочника ОКТМО.</summary>
    public class OkatoBLL
    {
        private readonly UserRights _rights;
        private readonly UnitOfWork _unitOfWork;

        public OkatoBLL(UserRights rights, UnitOfWork unitOfWork)
        {
            _rights = rights;
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Код — 8 или 11 цифр; действующий код не повторяется в той же инспекции; тот же действующий код
        /// другой инспекции — предупреждение. Изменять справочник может пользователь с правом «IN».
        /// </summary>
        public OkatoValidateResult IsValidate(OKATO okato, OkatoParamValidate param)
        {
            // This returns before the rights check, so opening a record only for viewing needs no
            // "IN" right.
            if (param.ExecuteType == ExecuteType.View) return Valid(null);
            // Missing rights count the same as lacking the right.
            if (_rights == null || !_rights.Has(typeof(OKATO).Name, "IN"))
                return Invalid("Недостаточно прав для изменения справочника ОКТМО.");
            // A null code becomes "", which fails the length check. Trimming lets " 45000000 "
            // pass as "45000000", but okato.Code itself keeps the spaces.
            var code = (okato.Code ?? "").Trim();
            if (!(code.Length == 8 || code.Length == 11) || !code.All(char.IsDigit))
                return Invalid("Код ОКТМО должен состоять из 8 или 11 цифр.");
            // Inactive records skip the duplicate lookup entirely.
            if (!okato.IsActive) return Valid(null);
            // The loaded inspectorate's Id wins over the foreign key when both are present.
            var inspectorateId = okato.Inspectorate != null ? okato.Inspectorate.Id : okato.Inspectorate_Id;
            // o.id <> @id keeps a saved record from matching itself. Ordering by i.code makes
            // others[0] the inspectorate with the lowest code.
            var others = _unitOfWork.Query<Inspectorate>(
                @"select i.* from okato o join inspectorate i on i.id = o.inspectorate_id
                  where o.code = @code and o.isactive and o.id <> @id order by i.code", new { code, id = okato.Id });
            // A duplicate in the same inspectorate is checked first, so it rejects even when other
            // inspectorates also hold the code.
            if (others.Any(i => i.Id == inspectorateId))
                return Invalid(string.Format("Действующий код ОКТМО {0} в этой инспекции уже есть.", code));
            if (others.Count > 0)
                return Valid(string.Format("Код ОКТМО {0} уже действует в инспекции «{1}». Сохранить?", code, others[0].Name));
            return Valid(null);
        }

        private static OkatoValidateResult Valid(string warning)
        {
            return new OkatoValidateResult { IsValidate = true, Message = warning };
        }

        private static OkatoValidateResult Invalid(string message)
        {
            return new OkatoValidateResult { IsValidate = false, Message = message };
        }
    }
}

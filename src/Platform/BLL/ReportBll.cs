using System;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Domain.Platform;

namespace IS.DaldeNia.Platform.BLL
{
    /// <summary>Чтение шаблонов отчетов из таблицы repertory.</summary>
    public class ReportBll : IDisposable
    {
        private readonly UnitOfWork _unitOfWork = new UnitOfWork(false);

        /// <summary>Шаблон с кодом ключа или null, если его нет в базе.</summary>
        public Repertory GetReportTemplate(Repertory key)
        {
            return _unitOfWork.Query<Repertory>("select * from repertory where code = @Code", new { key.Code }).FirstOrDefault();
        }

        public void Dispose()
        {
            _unitOfWork.Dispose();
        }
    }
}

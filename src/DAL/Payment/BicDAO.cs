using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Payment
{
    /// <summary>Справочник БИК.</summary>
    public partial class BicDAO : AbstractDAO<BIC>
    {
        public BicDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Наименование банка по БИК; null, если БИК нет в справочнике.</summary>
        public string GetBankByCode(string code)
        {
            return _unitOfWork.Scalar<string>("select name from bic where code = @code order by id limit 1", new { code });
        }

        /// <summary>Помечает к удалению весь справочник: записи удаляются тем же сохранением, что загружает новые (AddAll).</summary>
        public void ClearAll()
        {
            foreach (var bic in GetAll()) _unitOfWork.Remove(bic);
        }

        /// <summary>Добавляет записи и сохраняет их одной транзакцией.</summary>
        public void AddAll(List<BIC> list)
        {
            foreach (var bic in list) _unitOfWork.Add(bic);
            _unitOfWork.SaveChanges();
        }
    }
}

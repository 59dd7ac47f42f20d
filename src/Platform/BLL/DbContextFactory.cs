using System;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.Platform.BLL
{
    public static class DbContextFactory
    {
        /// <summary>Выполняет действие в отдельном сеансе работы с базой; второй аргумент — текущее время сервера базы.</summary>
        public static void InvokeInContext(Action<UnitOfWork, DateTime> action)
        {
            using (var unitOfWork = new UnitOfWork(false))
            {
                action(unitOfWork, unitOfWork.Scalar<DateTime>("select localtimestamp"));
            }
        }
    }
}

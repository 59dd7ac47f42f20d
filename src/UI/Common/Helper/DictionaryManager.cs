using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.NSI;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Common.Helper
{
    /// <summary>Справочники НСИ; имя элемента — имя таблицы базы.</summary>
    public enum NsiTables { District, Doctor, DocumentType, TF_OKATO, Okpo }

    /// <summary>Элементы справочников НСИ по коду; прочитанные элементы (и отсутствие элемента) запоминаются до конца работы.</summary>
    public static class DictionaryManager
    {
        private static readonly ConcurrentDictionary<string, DictionaryItem> Cache = new ConcurrentDictionary<string, DictionaryItem>();

        /// <summary>Элемент справочника с кодом key (число или строка) или null; null-ключ — null.</summary>
        public static DictionaryItem GetDictionaryItem(NsiTables table, object key)
        {
            if (key == null) return null;
            var code = Convert.ToString(key, CultureInfo.InvariantCulture);
            return Cache.GetOrAdd(table + "|" + code, _ =>
            {
                using (var unitOfWork = new UnitOfWork(false)) return Read(unitOfWork, table, code);
            });
        }

        /// <summary>Элемент справочника, прочитанный в сеансе unitOfWork.</summary>
        public static DictionaryItem Read(UnitOfWork unitOfWork, NsiTables table, string code)
        {
            return unitOfWork.Query<DictionaryItem>("select * from " + table.ToString().ToLowerInvariant() + " where code = @code",
                new { code }).FirstOrDefault();
        }
    }
}

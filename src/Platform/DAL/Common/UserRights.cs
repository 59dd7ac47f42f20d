using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// Права пользователя из Inspector.Rights: коды через запятую; «IN» — право на все записи,
    /// «Payment.IN» — только на записи Payment.
    /// </summary>
    public class UserRights
    {
        private readonly HashSet<string> _codes;

        public UserRights(string rights)
        {
            _codes = new HashSet<string>((rights ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim()), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Есть ли право right; entity = null — право, не привязанное к записям одного вида.</summary>
        public bool Has(string entity, string right)
        {
            return _codes.Contains(right) || (entity != null && _codes.Contains(entity + "." + right));
        }
    }
}

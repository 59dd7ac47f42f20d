/*
 * Gives access to inspector records through AbstractDAO, sharing the unit of work passed in;
 * GetInspectorName reads one record by id and returns its ShortName.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>Инспекторы.</summary>
    public partial class InspectorDAO : AbstractDAO<Inspector>
    {
        public InspectorDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>Фамилия и инициалы инспектора.</summary>
        public string GetInspectorName(long id)
        {
            return GetById(id).ShortName;
        }
    }
}

/*
 * Data access for payers over the caller's unit of work; the lookup by number is in
 * PersonViewDAO.Payment.cs.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>Плательщики (personview).</summary>
    public partial class PersonViewDAO : AbstractDAO<PersonView>
    {
        public PersonViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

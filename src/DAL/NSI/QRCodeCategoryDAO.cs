/*
 * Data access for QR code categories; adds nothing to AbstractDAO beyond binding it to the
 * caller's unit of work.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>Категории QR-кодов.</summary>
    public partial class QRCodeCategoryDAO : AbstractDAO<QRCodeCategory>
    {
        public QRCodeCategoryDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }
    }
}

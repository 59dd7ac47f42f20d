using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.NSI
{
    /// <summary>Журнал напечатанных QR-кодов.</summary>
    public partial class QRCodeDAO : AbstractDAO<QRCode>
    {
        public QRCodeDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// New record, saved when the unit of work is disposed once its Code (the encoded payment string) is filled:
        /// the receipt print fills it inside using (new UnitOfWork()) and never calls SaveChanges.
        /// </summary>
        public override QRCode Create()
        {
            var qrCode = base.Create();
            var unitOfWork = _unitOfWork;
            unitOfWork.OnDispose(() =>
            {
                if (qrCode.Id == 0 && !string.IsNullOrEmpty(qrCode.Code)) unitOfWork.SaveChanges();
            });
            return qrCode;
        }
    }
}

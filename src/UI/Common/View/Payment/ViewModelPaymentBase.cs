using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Payment;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>Общие данные экранов оплаты: виды оплаты (из таблицы vidpayment, читаются при первом обращении) и кэш врачей.</summary>
    public class ViewModelPaymentBase
    {
        public static readonly ViewModelPaymentBase VIEW_MODEL = new ViewModelPaymentBase();
        public static readonly DoctorCache PATIENT_CACHE = new DoctorCache();

        private List<VidPayment> _listVidPayment;

        public List<VidPayment> ListVidPayment
        {
            get
            {
                if (_listVidPayment == null)
                    using (var unitOfWork = new UnitOfWork(false))
                        _listVidPayment = unitOfWork.Query<VidPayment>("select * from vidpayment order by id");
                return _listVidPayment;
            }
        }

        /// <summary>Коды врачей (справочник Doctor) по ИНН; прочитанные коды запоминаются.</summary>
        public class DoctorCache
        {
            private readonly ConcurrentDictionary<string, string> _codes = new ConcurrentDictionary<string, string>();

            /// <summary>Код врача с ИНН inn или null.</summary>
            public string GetDoctorId(string inn)
            {
                if (string.IsNullOrWhiteSpace(inn)) return null;
                return _codes.GetOrAdd(inn.Trim(), key =>
                {
                    using (var unitOfWork = new UnitOfWork(false))
                        return unitOfWork.Scalar<string>("select code from doctor where inn = @key", new { key });
                });
            }
        }
    }
}

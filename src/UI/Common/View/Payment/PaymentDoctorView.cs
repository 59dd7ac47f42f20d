/*
 * Shared instance holding GridFilter objects for four of the five doctor grid columns, all but
 * PaymentDoctorVidPayment. Because they are typed by the nested Column enum, each filter checks
 * the PaymentDoctorView trigger before raising FilterChanged.
 */
namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>Отказы по врачам: фильтры столбцов таблицы.</summary>
    public class PaymentDoctorView
    {
        public enum Column { PaymentDoctorInformation, PaymentDoctorProtocol, PaymentDoctorAccount, PaymentDoctorDPFS, PaymentDoctorVidPayment }

        public static readonly PaymentDoctorView INSTANCE = new PaymentDoctorView();

        public readonly GridFilter<Column> _FilterDoctorInformation = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterDoctorProtocol = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterDoctorAccount = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterDoctorDPFS = new GridFilter<Column>();
    }
}

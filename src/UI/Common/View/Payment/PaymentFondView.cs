/*
 * Shared instance holding GridFilter objects for five of the six fund grid columns, all but
 * PaymentFondVidPayment. Because they are typed by the nested Column enum, each filter checks the
 * PaymentFondView trigger in PaymentRefuseViewWorkarea before raising FilterChanged.
 */
namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>Отказы фонда: фильтры столбцов таблицы.</summary>
    public class PaymentFondView
    {
        public enum Column { PaymentFondLicCheet, PaymentFondEstBill, PaymentFondEmpCheet, PaymentFondAccount, PaymentFondEmployees, PaymentFondVidPayment }

        public static readonly PaymentFondView INSTANCE = new PaymentFondView();

        public readonly GridFilter<Column> _FilterFondLicCheet = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterFondEstBill = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterFondEmpCheet = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterFondAccount = new GridFilter<Column>();
        public readonly GridFilter<Column> _FilterFondEmployees = new GridFilter<Column>();
    }
}

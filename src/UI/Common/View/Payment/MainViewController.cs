/*
 * Keeps one shared instance that holds the VidPayment filters for the doctor refusal grid and the
 * fund refusal grid, each typed by its own view's Column enum.
 */
namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>Фильтры видов оплаты таблиц отказов (врачей и фонда).</summary>
    public class MainViewController
    {
        public static readonly MainViewController INSTANCE = new MainViewController();

        public readonly GridFilter<PaymentDoctorView.Column> FILTER_DOCTOR_REFUSE = new GridFilter<PaymentDoctorView.Column>();
        public readonly GridFilter<PaymentFondView.Column> FILTER_FOND_REFUSE = new GridFilter<PaymentFondView.Column>();
    }
}

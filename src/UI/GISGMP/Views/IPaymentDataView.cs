using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.GISGMP.Views
{
    /// <summary>Экран платежных документов: выбор платежей ГИС ГМП и форма акта сверки расчетов.</summary>
    public interface IPaymentDataView
    {
        IExecutableDataForm<GISGMPChargeView> GISGMPPaymentSelectForm { get; }
        AbstractWinForm GetPaymentsComparisonReportPrintForm(PersonView person);
    }
}

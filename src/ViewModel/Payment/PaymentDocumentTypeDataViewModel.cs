/*
 * Data view model for PaymentDocumentType records, built on AbstractDataViewModel with
 * PaymentDocumentTypeDAO for data access; its toolbar override replaces any existing bars with one
 * bar that holds just the show command.
 */
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaymentDocumentTypeDataViewModel : AbstractDataViewModel<PaymentDocumentType, PaymentDocumentTypeDAO, IDataView<PaymentDocumentType>>
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="view">ссылка на View</param>
        public PaymentDocumentTypeDataViewModel(IDataView<PaymentDocumentType> view)
            : base(view) { }

        /// <summary>
        /// Создание контролов (бары, гриды и тд)
        /// </summary>
        protected override void CreateToolBar()
        {
            // Clearing first drops any bars already present, so after this call the view has only
            // the single bar added below.
            this.Bars.Clear();
            BarModel toolbarModel = new BarModel();
            this.Bars.Add(toolbarModel);
            toolbarModel.Commands.Add(this.ShowCommand);
        }
    }
}

/*
 * Edit view model for one PaymentDocumentType that adds no behaviour of its own: its constructor
 * passes the execute type, the edited item and the view unchanged to AbstractEditViewModel, typed
 * with PaymentDocumentTypeDAO and IEditView.
 */
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaymentDocumentTypeEditViewModel : AbstractEditViewModel<PaymentDocumentType, PaymentDocumentTypeDAO, IEditView>
    {
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="executeType">тип сохранения</param>
        /// <param name="item">редактируемый элемент</param>
        /// <param name="view">ссылка на view</param>
        public PaymentDocumentTypeEditViewModel(ExecuteType executeType, PaymentDocumentType item, IEditView view) : base(executeType, item, view) {  }

    }
}

/*
 * Edit view model for a single BIC record that passes the execute type, item and view to the base
 * class and adds nothing else.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class BicEditViewModel : AbstractEditViewModel<BIC, BicDAO, IEditView>
    {
        public BicEditViewModel(ExecuteType executeType, BIC item, IEditView view)
            : base(executeType, item, view)
        {
           

        }

        
    }
}

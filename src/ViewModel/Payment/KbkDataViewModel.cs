/*
 * List view model for KBK records that uses KbkDAO and keeps all base data-view behaviour
 * unchanged.
 */
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class KbkDataViewModel : AbstractDataViewModel<Platform.Core.Data.KBK, KbkDAO, IDataView<Platform.Core.Data.KBK>>
    {
        public KbkDataViewModel(IDataView<Platform.Core.Data.KBK> view)
            : base(view)
        {

        }
    }
}

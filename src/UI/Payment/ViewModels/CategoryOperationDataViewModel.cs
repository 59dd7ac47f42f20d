/*
 * Data view model for QRCodeCategory records read through QRCodeCategoryDAO, with all of its
 * behaviour inherited from AbstractDataViewModel.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Payment.ViewModels
{
    class CategoryOperationDataViewModel : AbstractDataViewModel<QRCodeCategory, QRCodeCategoryDAO, IDataView<QRCodeCategory>>
    {
        #region CategoryOperationDataViewModel

        #region Constructors
        /// <summary>
        /// Only hands the view to the base class and sets up no state of its own.
        /// </summary>
        public CategoryOperationDataViewModel(IDataView<QRCodeCategory> view)
            : base(view)
        {
        }
        #endregion

        #endregion
    }
}

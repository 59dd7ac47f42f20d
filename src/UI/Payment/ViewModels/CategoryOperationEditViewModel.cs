/*
 * Edit view model for a QRCodeCategory record. After the base class has stored the execute type,
 * item and view, the constructor fills two lookup lists that an edit view can bind to: all KBK
 * records, and the operation type names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Payment.ViewModels
{
    class CategoryOperationEditViewModel : AbstractEditViewModel<QRCodeCategory, QRCodeCategoryDAO, IEditView>
    {
        #region CategoryOperationEditViewModel

        #region Properties
        public List<KBK> ListKBK { get; set; }
        public List<String> ListOperationTypeName { get; set; }
        #endregion

        #region Constructors
        public CategoryOperationEditViewModel(ExecuteType executeType, QRCodeCategory item, IEditView view)
            : base(executeType, item, view)
        {
            // Loads every KBK record once, at construction, so later changes in the store are not
            // seen until a new view model is built.
            ListKBK = GetDAO<KbkDAO>().GetAll();
            // Sorts by name and then keeps only the names, so names "B","A" become ["A","B"], and
            // duplicate names stay duplicated.
            ListOperationTypeName = GetDAO<OperationTypeDAO>().GetAll().OrderBy(p=>p.Name).Select(p=>p.Name).ToList();
        }
        #endregion

        #endregion
    }
}

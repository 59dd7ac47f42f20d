/*
 * Edit-form model for one paid action type, supplying the lists its form binds to. On Add, the
 * group passed in properties[0] is loaded again without its items and assigned to the model; on
 * other modes the model keeps its own group. The KBK list is then restricted to that group, so
 * Model.PaymentGroup must be set by that point.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaidActionTypeEditViewModel : AbstractEditViewModel<PaidActionType, PaidActionTypeDAO, IEditView>
    {
        private List<string> _typePrice = new List<string>() { "Изменяемый", "Фиксированный" };

        public PaidActionTypeEditViewModel(ExecuteType executeType, PaidActionType item, object[] properties, IEditView view)
            : base(executeType, item, view)
        {
            if (executeType == ExecuteType.Add)
                Model.PaymentGroup = GetDAO<PaymentGroupDAO>().GetByIdWithoutItems(((PaymentGroup)properties[0]).Id);
            PaymentGroupList = new RangeListCollectionView(GetDAO<PaymentGroupDAO>().GetAll());
            // All KBK records are loaded and filtered in memory once, here; for a group with Id 5
            // only KBKs whose group Id is 5 are listed, and a later change of group does not
            // rebuild this list.
            KBKList = new RangeListCollectionView(GetDAO<KbkDAO>().GetAll().Where(x => x.PaymentGroup.Id == Model.PaymentGroup.Id).ToList());
        }

        public List<string> TypePrice
        {
            get { return _typePrice; }
        }

        public RangeListCollectionView KBKList { get; set; }

        public RangeListCollectionView PaymentGroupList { get; set; }
    }
}

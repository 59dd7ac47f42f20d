using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class KbkEditViewModel : AbstractEditViewModel<KBK, KbkDAO, IEditView>
    {
        public KbkEditViewModel(ExecuteType executeType, KBK item, IEditView view)
            : base(executeType, item, view)
        {
            Model.PropertyChanged += Model_PropertyChanged;
        }

        /// <summary>
        /// When a KBK is marked default, the others in its payment group are unset immediately,
        /// before saving; if no group is chosen yet, this happens once it is chosen.
        /// </summary>
        void Model_PropertyChanged(object o, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GetPropertyName<bool>(x => x.IsDefault) || e.PropertyName == GetPropertyName<PaymentGroup>(x => x.PaymentGroup))
            {
                if (Model.IsDefault && Model.PaymentGroup != null)
                    Client.SetNotDefaultAllKBKOnGroup(Model.PaymentGroup.Id, Model.Id);
                
            }
        }

        /// <summary>
        /// Queried again on each get, sorted by name.
        /// </summary>
        public IList<PaymentGroup>  PaymentGroupList
        {
            get
            {

                return GetDAO<PaymentGroupDAO>().GetAll().OrderBy(x => x.Name).ToList();
            }
        }

        /// <summary>
        /// Unsubscribes so the model no longer refers to this view model.
        /// </summary>
        public override void Dispose()
        {
            Model.PropertyChanged -= Model_PropertyChanged;
            base.Dispose();
        }
    }
}

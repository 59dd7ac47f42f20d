/*
 * Edit form for one KBK: code and note text boxes, a payment-group lookup and the default check
 * box, all bound through one BindingSource. The group list is loaded from the view model once it
 * is created, and the check box stays enabled only while the model has a payment group.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>КБК: код, примечание, группа платежей и признак «по умолчанию» в группе.</summary>
    public class KbkEditWinForm : FakeKBKEditWinForm
    {
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(KBK) };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl();
        /// <summary>
        /// Groups are shown by Name; the lookup's list is set in CreateEditViewModel.
        /// </summary>
        private readonly DataLookUpEdit lePaymentGroup = RefBookLayout.LookUp(null, "Name");
        private readonly CheckEdit ceDefault = RefBookLayout.Check("По умолчанию");
        private readonly LayoutControl layoutControl1;

        public KbkEditWinForm()
        {
            layoutControl1 = RefBookLayout.BuildEdit(this, "КБК", editFormButtonsControl1,
                ("КБК", new DataTextEdit().Bind(modelBindingSource, "Code")),
                ("Примечание", new DataTextEdit().Bind(modelBindingSource, "Note")),
                ("Группа платежей", lePaymentGroup.Bind(modelBindingSource, "PaymentGroup")),
                (null, ceDefault.Bind(modelBindingSource, "IsDefault")));
        }

        protected override IAbstractEditViewModel<KBK> CreateEditViewModel(ExecuteType executeType, KBK item, params object[] properties)
        {
            var vm = new KbkEditViewModel(executeType, item, this);
            lePaymentGroup.Properties.DataSource = vm.PaymentGroupList;
            // Признак «по умолчанию» снимается с остальных КБК группы, поэтому он доступен только при выбранной группе.
            ceDefault.Enabled = vm.Model.PaymentGroup != null;
            // Any property change of the model re-checks the group, not only a change of
            // PaymentGroup; disabling the box leaves IsDefault as it was.
            vm.Model.PropertyChanged += (s, e) => ceDefault.Enabled = vm.Model.PaymentGroup != null;
            RefBookLayout.Attach(vm, vm.Model, layoutControl1, editFormButtonsControl1, modelBindingSource);
            return vm;
        }
    }
}

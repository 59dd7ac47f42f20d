/*
 * Edit form for one QR-code category. The constructor lays out four editors bound by property name
 * to a BindingSource typed as QRCodeCategory, and the KBK lookup and operation-type combo start
 * with nothing to offer. CreateEditViewModel fills both lists from the view model, then Attach
 * connects the view model, its Model, the layout and the buttons to that binding source.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Payment.ViewModels;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Категория QR-кода: наименование, КБК, вид операции и сумма.</summary>
    public class CategoryOperationEditWinForm : FakeCategoryOperationEditWinForm
    {
        /// <summary>
        /// Setting the source to a type lets the editors bind by property name before any model
        /// object exists.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(QRCodeCategory) };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl();
        private readonly DataLookUpEdit leKbk = RefBookLayout.LookUp(null, "CodeNote", "Code");
        /// <summary>
        /// The combo starts with no items; they are added from the view model in
        /// CreateEditViewModel.
        /// </summary>
        private readonly ComboBoxEdit cbOperationType = RefBookLayout.Combo(new string[0]);
        private readonly LayoutControl layoutControl1;

        public CategoryOperationEditWinForm()
        {
            layoutControl1 = RefBookLayout.BuildEdit(this, "Категория QR-кода", editFormButtonsControl1,
                ("Наименование", new DataTextEdit().Bind(modelBindingSource, "Name")),
                ("КБК", leKbk.Bind(modelBindingSource, "KBK")),
                ("Вид операции", cbOperationType.Bind(modelBindingSource, "OperationTypeName")),
                ("Сумма", new CalcEdit().Bind(modelBindingSource, "Price")));
        }

        protected override IAbstractEditViewModel<QRCodeCategory> CreateEditViewModel(ExecuteType executeType, QRCodeCategory item, params object[] properties)
        {
            var vm = new CategoryOperationEditViewModel(executeType, item, this);
            leKbk.Properties.DataSource = vm.ListKBK;
            // The lookup and combo are filled before Attach, ahead of the model being connected to
            // the editors.
            cbOperationType.Properties.Items.AddRange(vm.ListOperationTypeName);
            RefBookLayout.Attach(vm, vm.Model, layoutControl1, editFormButtonsControl1, modelBindingSource);
            return vm;
        }
    }
}

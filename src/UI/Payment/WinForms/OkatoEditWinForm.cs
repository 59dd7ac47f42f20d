/*
 * Edit form for one OKTMO code: code, note, an inspectorate lookup and the default and active
 * check boxes, all bound to one BindingSource typed as OKATO. It derives directly from
 * AbstractEditWinForm. The inspectorate list is loaded from the OkatoEditViewModel before Attach
 * connects the view model and its Model to the layout and buttons.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>ОКТМО: код, примечание, инспекция, признаки «по умолчанию» и «действующий».</summary>
    public class OkatoEditWinForm : AbstractEditWinForm<OKATO>
    {
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(OKATO) };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl();
        /// <summary>
        /// Inspectorates are shown by Name; the lookup's list is set in CreateEditViewModel.
        /// </summary>
        private readonly DataLookUpEdit leInspectorate = RefBookLayout.LookUp(null, "Name");
        private readonly LayoutControl layoutControl1;

        public OkatoEditWinForm()
        {
            layoutControl1 = RefBookLayout.BuildEdit(this, "ОКТМО", editFormButtonsControl1,
                ("Код ОКТМО", new DataTextEdit().Bind(modelBindingSource, "Code")),
                ("Примечание", new DataTextEdit().Bind(modelBindingSource, "Note")),
                ("Инспекция", leInspectorate.Bind(modelBindingSource, "Inspectorate")),
                (null, RefBookLayout.Check("По умолчанию").Bind(modelBindingSource, "IsDefault")),
                (null, RefBookLayout.Check("Действующий").Bind(modelBindingSource, "IsActive")));
        }

        /// <summary>
        /// executeType and item go to the view model; properties are not passed on.
        /// </summary>
        protected override IAbstractEditViewModel<OKATO> CreateEditViewModel(ExecuteType executeType, OKATO item, params object[] properties)
        {
            var vm = new OkatoEditViewModel(executeType, item, this);
            leInspectorate.Properties.DataSource = vm.InspectorateList;
            RefBookLayout.Attach(vm, vm.Model, layoutControl1, editFormButtonsControl1, modelBindingSource);
            return vm;
        }
    }
}

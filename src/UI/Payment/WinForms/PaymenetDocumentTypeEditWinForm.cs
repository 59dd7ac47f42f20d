/*
 * Edit form for one payment document type with name, short name and a default check box, all bound
 * to a BindingSource typed as PaymentDocumentType. With no lookup lists to load,
 * CreateEditViewModel only builds the view model and lets Attach connect it, its Model, the layout
 * and the buttons to the binding source.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Тип платежного документа.</summary>
    public class PaymenetDocumentTypeEditWinForm : FakePaymentDocumentTypeEditWinForm
    {
        /// <summary>
        /// Setting the source to a type lets the three editors bind by property name before any
        /// model exists.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(PaymentDocumentType) };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl();
        private readonly LayoutControl layoutControl1;

        public PaymenetDocumentTypeEditWinForm()
        {
            layoutControl1 = RefBookLayout.BuildEdit(this, "Тип платежного документа", editFormButtonsControl1,
                ("Наименование", new DataTextEdit().Bind(modelBindingSource, "Name")),
                ("Краткое наименование", new DataTextEdit().Bind(modelBindingSource, "ShortName")),
                (null, RefBookLayout.Check("По умолчанию").Bind(modelBindingSource, "IsDefault")));
        }

        /// <summary>
        /// executeType and item go to the view model; properties are ignored.
        /// </summary>
        protected override IAbstractEditViewModel<PaymentDocumentType> CreateEditViewModel(ExecuteType executeType, PaymentDocumentType item, params object[] properties)
        {
            var vm = new PaymentDocumentTypeEditViewModel(executeType, item, this);
            RefBookLayout.Attach(vm, vm.Model, layoutControl1, editFormButtonsControl1, modelBindingSource);
            return vm;
        }
    }
}

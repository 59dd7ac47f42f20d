/*
 * Shows one payer's GIS GMP payments in a modal grid with a toolbar, both bound to a
 * GISGMPPaymentSelectDataViewModel. Execute finds the PersonView and an optional UnitOfWork among
 * the extra arguments by type. It binds the grid and the toolbar before initializing the model,
 * and it disposes the model and then the form when the dialog closes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.ViewModel.GISGMP;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.GISGMP.WinForms
{
    /// <summary>
    /// Свободные платежи ГИС ГМП плательщика: отмеченные двойным щелчком привязываются к нему как известные
    /// платежные документы. Свойства: PersonView плательщика и, если есть, UnitOfWork вызывающей формы. Окно модальное
    /// в любом режиме, чтобы вызывающая форма обновляла свой список уже после привязки.
    /// </summary>
    public class GISGMPPaymentSelectDataWinForm : AbstractWinForm, IExecutableDataForm<GISGMPChargeView>, IDataView<GISGMPChargeView>
    {
        /// <summary>
        /// Each column is described by its property name and caption, plus a third part for some
        /// columns, separated by '|'.
        /// </summary>
        private readonly DataGridControl _grid = Grid("IsChecked|Выбрать|60", "PaymentDate|Дата платежа", "DocumentNumber|Номер", "Amount|Сумма",
            "PayerName|Плательщик|180", "PayerIdentifier|Идентификатор плательщика|150", "KBK|КБК|150", "OKTMO|ОКТМО", "Purpose|Назначение|200",
            "SystemIdentifier|УПНО|200");
        private readonly DataBarManager _bars;

        public GISGMPPaymentSelectDataWinForm()
        {
            Text = "Платежи ГИС ГМП";
            Size = new System.Drawing.Size(1100, 450);
            // The button returns Cancel, and as the form's CancelButton it also closes the form on
            // Esc.
            var close = new Button { Text = "Закрыть", Dock = DockStyle.Bottom, Height = 30, DialogResult = DialogResult.Cancel };
            CancelButton = close;
            Controls.Add(_grid);
            Controls.Add(close);
            _bars = Toolbar(this);
        }

        IExecutableForm<GISGMPChargeView> IDataView<GISGMPChargeView>.EditForm
        {
            // This list offers callers no edit form.
            get { return null; }
        }

        public void Execute(DataFormExecuteType executeType, AfterExecuteAction<GISGMPChargeView> afterSelect, params object[] properties)
        {
            // A null properties array finds no payer, so the message is shown and nothing opens.
            var person = properties?.OfType<PersonView>().FirstOrDefault();
            if (person == null)
            {
                ShowMessage("Не выбран плательщик.", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            Text = "Платежи ГИС ГМП: " + person.Name;
            // The using blocks dispose the model first, then the form.
            using (this)
            using (var vm = new GISGMPPaymentSelectDataViewModel(this, person, properties.OfType<UnitOfWork>().FirstOrDefault()))
            {
                _grid.ViewModel = vm;
                _bars.ViewModel = vm;
                // The grid and the toolbar are bound before Initialize, so the ToolbarCreated
                // event raised while the toolbar is built reaches the DataBarManager.
                vm.Initialize();
                ShowDialog(MdiManager.MainWindow);
            }
        }
    }
}

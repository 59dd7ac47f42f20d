/*
 * Window for picking a payer: a grid of number, name, address and identity document with a
 * toolbar, both tied to a SelectedPersonDataViewModel once the base form asks for one.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.NSI.ViewModels;
using static IS.DaldeNia.UI.Payment.WinForms.PaymentFormHelper;

namespace IS.DaldeNia.UI.NSI.WinForms
{
    /// <summary>Выбор плательщика для квитанции: двойной щелчок или «Выбрать» возвращает строку.</summary>
    public class SelectedPersonDataWinForm : AbstractDataWinForm<PersonView>
    {
        private readonly DataGridControl _grid = Grid("Number|Номер|70", "Name|Плательщик|220", "Address|Адрес|260", "IdentityDocument|Документ|240");
        private readonly DataBarManager _bars;

        public SelectedPersonDataWinForm()
        {
            Text = "Выбор плательщика";
            Size = new System.Drawing.Size(900, 450);
            Controls.Add(_grid);
            _bars = Toolbar(this);
        }

        /// <summary>
        /// The grid and toolbar get the view model here rather than in the constructor, because it
        /// exists only once the base form creates it; executeType is passed on so the view model
        /// knows the mode the form was opened in.
        /// </summary>
        protected override IAbstractDataViewModel<PersonView> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new SelectedPersonDataViewModel(executeType, this);
            _grid.ViewModel = vm;
            _bars.ViewModel = vm;
            return vm;
        }
    }
}

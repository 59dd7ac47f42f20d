/*
 * Reference-book window for bank identifier codes: RefBookLayout builds a grid of code, name,
 * address, region, country, parent-bank and participant-type columns with a toolbar and no filter,
 * and a BicDataViewModel drives both. As an IDataView it also supplies the edit window for a
 * record.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Справочник БИК: просмотр, обновление и импорт справочника из xml-файла.</summary>
    public class BicDataWinForm : AbstractDataWinForm<BIC>, IDataView<BIC>
    {
        private readonly DataGridControl gcData = new DataGridControl();
        private readonly DataBarManager bmData = new DataBarManager();

        public BicDataWinForm()
        {
            RefBookLayout.BuildList<BIC>(this, "Справочник БИК", gcData, bmData, null,
                "Code|БИК", "Name|Наименование", "Adress|Адрес", "Index|Индекс", "Region|Код территории",
                "Country|Код страны", "PrntBIC|БИК головной организации", "Type|Тип участника перевода");
        }

        /// <summary>
        /// executeType and properties are ignored; the view model is built the same way in every
        /// mode.
        /// </summary>
        protected override IAbstractDataViewModel<BIC> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var vm = new BicDataViewModel(this);
            gcData.ViewModel = vm;
            bmData.ViewModel = vm;
            return vm;
        }

        public IExecutableForm<BIC> EditForm
        {
            // Each read of EditForm creates a new BicEditWinForm, so every caller gets its own
            // window.
            get { return new BicEditWinForm(); }
        }
    }
}

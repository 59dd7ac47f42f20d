/*
 * Supplies the payer-selection list: every person from the DAO except those explicitly marked
 * inactive, sorted by name, with a toolbar that offers only refresh.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.NSI.ViewModels
{
    /// <summary>Выбор плательщика: действующие лица по наименованию.</summary>
    public class SelectedPersonDataViewModel : AbstractDataViewModel<PersonView, PersonViewDAO, IView>
    {
        public SelectedPersonDataViewModel(DataFormExecuteType executeType, IView view)
            : base(executeType, view, null)
        {
        }

        /// <summary>
        /// Only the refresh command is offered; the list serves for picking a row, not for editing.
        /// </summary>
        protected override void CreateToolBar()
        {
            var bar = new BarModel();
            bar.Commands.Add(RefreshCommand);
            Bars.Add(bar);
        }

        protected override void RefreshCollection(PersonView item)
        {
            // IsActive != false keeps both true and null, so persons with no activity flag still
            // appear; item is passed to CollectionHelper.Refresh together with the new list.
            CollectionHelper.Refresh(DataCollection, Client.GetAll().Where(x => x.IsActive != false).OrderBy(x => x.Name).ToList(), item);
            OnCollectionRefreshed();
        }
    }
}

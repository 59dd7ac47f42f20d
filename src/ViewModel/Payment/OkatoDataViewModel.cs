/*
 * OKATO list view model in which deleting a record deactivates it, and the list can be limited to
 * active records. Loading waits until the constructor has set OnlyActive, so the first query
 * already uses the filter.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using System.Windows;
using System;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class OkatoDataViewModel : AbstractDataViewModel<Platform.Core.Data.OKATO, OkatoDAO, IDataView<Platform.Core.Data.OKATO>>
    {
        private bool _onlyActive;
        /// <summary>
        /// Stays false until the end of the constructor, so any refresh called earlier, including
        /// the one from the OnlyActive setter, does nothing.
        /// </summary>
        private readonly bool _initialized;

        public OkatoDataViewModel(IDataView<Platform.Core.Data.OKATO> view)
            : base(view)
        {
            OnlyActive = true;
            _initialized = true;
            RefreshCollection();
        }

        protected override string DeleteCaption
        {
            get { return "Деактивировать"; }
        }

        public bool OnlyActive
        {
            get
            {
                return _onlyActive;
            }
            set
            {
                _onlyActive = value;
                OnPropertyChanged(() => OnlyActive);
                // Each assignment reloads the list, even when the value is unchanged.
                RefreshCollection();
            }
        }

        protected override bool CheckCanEdit(DomainObject item)
        {
            // Editing depends only on Current.IsMain and never on the item passed in.
            return Current.IsMain;
        }   

        protected override void Delete()
        {
            // The record is deactivated and committed rather than removed. On an exception the
            // message is shown as a warning and the list is not refreshed.
            try { Client.DeactivateAndCommit(SelectedItem.Id); RefreshCollection();}
            catch (Exception ex) { _view.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Warning); }
        }
  
        protected override void RefreshCollection(Platform.Core.Data.OKATO item)
        {
            if (_initialized)
            {
                CollectionHelper.Refresh(DataCollection, Client.Get(OnlyActive), item);
                OnCollectionRefreshed();
            }
        }

    }
}

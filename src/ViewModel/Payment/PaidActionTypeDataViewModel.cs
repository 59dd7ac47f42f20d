/*
 * Lists paid action types for the payment group chosen in a drop-down, and routes add, edit, show
 * and delete through the base data-view machinery. Setting SelectedPaymentGroup clears the rows
 * and refills them from the DAO for that group. The same group is passed to the edit form as its
 * only property when adding. Add, Edit, Show and RefreshCollection do nothing while no group is
 * chosen. After an edit form finishes or a delete succeeds, the DAO is reloaded before the visible
 * list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.ViewModel.Payment
{
    public class PaidActionTypeDataViewModel : AbstractDataViewModel<PaidActionType, PaidActionTypeDAO, IDataView<PaidActionType>>
    {
        /// <summary>
        /// Группа платежей, выбранная в выпадающем списке
        /// </summary>
        private PaymentGroup _selectedPaymentGroup;

        public PaidActionTypeDataViewModel(IDataView<PaidActionType> view)
            : base(view)
        {
            // Rows are sorted by Code ascending, and the sort description stays on the view while
            // the setter below replaces its items.
            DataCollection.SortDescriptions.Add(new SortDescription(GetPropertyName<string>(x => x.Code), ListSortDirection.Ascending));
        }

        protected override object[] EditFormProperties
        {
            // Add hands this array to the edit form, and PaidActionTypeEditViewModel reads
            // properties[0] to preset the new item's group.
            get { return new object[] { _selectedPaymentGroup }; }
        }

        /// <summary>
        /// Коллекция для выпадающего списка из которого выбирается группа платежей
        /// </summary>
        public List<PaymentGroup> PaymentGroupList
        {
            // Each read queries the DAO again, so every binding refresh fetches all groups anew.
            get { return GetDAO<PaymentGroupDAO>().GetAll(); }
        }

        public PaymentGroup SelectedPaymentGroup
        {
            get { return _selectedPaymentGroup; }
            set
            {
                // A null value is ignored, so the previous group and its rows stay; the binding
                // cannot clear the selection.
                if (value != null)
                {
                    _selectedPaymentGroup = value;
                    // Rows are removed from the front one by one, then each item of the chosen
                    // group is added and the pending new item is committed.
                    while (DataCollection.Count > 0)
                        DataCollection.RemoveAt(0);
                    foreach (PaidActionType p in Client.GetAllByPaymentGroup(value.Id))
                        DataCollection.AddNewItem(p);
                    DataCollection.CommitNew();
                }
            }
        }

        protected override void CreateToolBar()
        {
            // Any existing bars are replaced by a single bar holding only Edit, Show and Refresh,
            // so Add and Delete do not appear on this toolbar.
            Bars.Clear();
            BarModel bar = new BarModel();
            Bars.Add(bar);
            bar.Commands.Add(EditCommand);
            bar.Commands.Add(ShowCommand);
            bar.Commands.Add(RefreshCommand);
            ChangeToolbarVisibility();
            OnToolbarCreated();
        }

        protected override void RefreshCollection(PaidActionType item)
        {
            // The list is defined by the chosen group, so without one there is nothing to reload.
            if (_selectedPaymentGroup != null)
                CollectionHelper.Refresh(DataCollection, Client.GetAllByPaymentGroup(_selectedPaymentGroup.Id), item);
        }

        // Реализация удаления для классификаторов
        protected override void Delete()
        {
            try
            {
                // Errors from deleting, reloading or refreshing are shown to the user as a warning
                // instead of propagating.
                Client.DeleteAndCommit(SelectedItem);
                Client.Load();
                RefreshCollection();
            }
            catch (Exception ex)
            {
                _view.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        // Реализация добавления
        protected override void Add()
        {
            if (_selectedPaymentGroup != null)
                _view.EditForm.Execute(ExecuteType.Add, null, item =>
                {
                    Client.Load();
                    RefreshCollectionById(item);
                }, EditFormProperties);
        }

        // Реализация редактирования для справочников
        protected override void Edit()
        {
            if (_selectedPaymentGroup != null)
            {
                // Only the Id is passed, and no properties, so the edit form keeps the group
                // stored on the item; afterwards the whole group list is refreshed rather than a
                // single row.
                _view.EditForm.Execute(ExecuteType.Edit, new PaidActionType { Id = SelectedItem.Id }, item =>
                {
                    Client.Load();
                    RefreshCollection(null);
                }, null);
            }
        }

        // Реализация просмотра для классификаторов
        protected override void Show()
        {
            if (_selectedPaymentGroup != null)
            {
                base.Show();
            }
        }
    }
}

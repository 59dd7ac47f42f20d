/*
 * Backs a list screen over one DAO. The constructor builds the Add, Edit, Show, Delete and Refresh
 * commands, and Initialize fills DataCollection from the DAO and builds the toolbar. Each command
 * either opens the view's edit form or deletes through the DAO, and after a save the callback
 * reloads the DAO, refreshes the rows and makes the saved record current. The execute type decides
 * whether the list is for work or for picking: outside View mode, double-click raises Selected
 * instead of editing. Changing data needs the "IN" right and a record of the user's own
 * inspectorate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Модель списка: строки в DataCollection, панель инструментов в Bars, команды добавления, правки, просмотра,
    /// удаления и обновления через форму редактирования представления.
    /// </summary>
    public abstract class AbstractDataViewModel<T, TDao, TView> : AbstractViewModel, IAbstractDataViewModel<T>
        where T : DomainObject
        where TDao : AbstractDAO<T>
        where TView : IView
    {
        protected TView _view;
        protected TDao Client;
        /// <summary>
        /// View means the list is open for work; any other value makes it a picker, where
        /// double-click selects a record and the editing commands are off.
        /// </summary>
        private readonly DataFormExecuteType _executeType;
        /// <summary>
        /// Lets Initialize tell whether subclass toolbar code already raised ToolbarCreated, so
        /// that the event is not raised a second time.
        /// </summary>
        private bool _toolbarNotified;

        protected AbstractDataViewModel(TView view) : this(DataFormExecuteType.View, view, null) { }

        protected AbstractDataViewModel(DataFormExecuteType executeType, TView view, object[] properties)
        {
            _view = view;
            _executeType = executeType;
            // A null array becomes empty, so the base EditFormProperties never hands null to the
            // edit form.
            Properties = properties ?? new object[0];
            // The DAO is built on this model's own UnitOfWork, so it shares one context with every
            // other DAO the model creates through GetDAO.
            Client = GetDAO<TDao>();
            DataCollection = new RangeListCollectionView(new List<T>());
            Bars = new ObservableCollection<BarModel>();
            // IsEditing is read once here to set the commands' initial enabled state;
            // ChangeToolbarVisibility evaluates it again during Initialize.
            bool editing = IsEditing;
            AddCommand = Command(Add, editing, "Добавить", "add");
            EditCommand = Command(EditWithCheck, editing, "Изменить", "edit");
            ShowCommand = Command(ShowWithCheck, true, "Просмотр", "view");
            DeleteCommand = Command(AskAndDeleteWithCheck, editing, DeleteCaption, "delete");
            // Refresh rereads the DAO first and then rebuilds the rows, keeping the current record
            // current if it is still present.
            RefreshCommand = Command(() => { Client.Load(); RefreshCollection(); }, true, "Обновить", "refresh");
        }

        /// <summary>
        /// Icons are found by name in the 32 and 16 pixel folders; for example, "edit" gives
        /// /Images/Icons32/edit_32.png and /Images/Icons16/edit_16.png.
        /// </summary>
        private static MyCommand Command(Action action, bool enabled, string caption, string icon)
        {
            return new MyCommand(action, enabled)
            {
                Caption = caption,
                LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/" + icon + "_32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/" + icon + "_16.png")
            };
        }

        public RangeListCollectionView DataCollection { get; private set; }
        public ObservableCollection<BarModel> Bars { get; private set; }
        /// <summary>Параметры, с которыми открыта форма списка.</summary>
        public object[] Properties { get; private set; }

        public MyCommand AddCommand { get; private set; }
        public MyCommand EditCommand { get; private set; }
        public MyCommand ShowCommand { get; private set; }
        public MyCommand DeleteCommand { get; private set; }
        public MyCommand RefreshCommand { get; private set; }

        public virtual T SelectedItem
        {
            // Returns null when no row is current or when the current row is not a T.
            get { return DataCollection.CurrentItem as T; }
        }

        /// <summary>Список открыт для работы (не для выбора), и у пользователя есть право изменять данные.</summary>
        public bool IsEditing
        {
            // Both conditions are needed. A picker list never edits, even with the right, and in
            // View mode a user without "IN", or with no UserRights loaded, can only view.
            get { return _executeType == DataFormExecuteType.View && UserHasRights("IN"); }
        }

        public event EventHandler ToolbarCreated;
        public event EventHandler CollectionRefreshed;
        public event EventHandler RefreshParent;
        public event Action<T> Selected;

        protected virtual object[] EditFormProperties
        {
            get { return Properties; }
        }

        protected virtual string DeleteCaption
        {
            get { return "Удалить"; }
        }

        protected string GetPropertyName<TProp>(Expression<Func<T, TProp>> property)
        {
            return MemberName(property.Body);
        }

        public void Initialize()
        {
            // No record to select is passed, so CollectionHelper keeps the previously current row,
            // matched by Id, if it is still in the new rows.
            RefreshCollection(null);
            Bars.Clear();
            _toolbarNotified = false;
            CreateToolBar();
            ChangeToolbarVisibility();
            // Raised here only when the subclass toolbar code did not already call
            // OnToolbarCreated.
            if (!_toolbarNotified) OnToolbarCreated();
        }

        protected virtual void CreateToolBar()
        {
            var bar = new BarModel();
            if (IsEditing)
            {
                bar.Commands.Add(AddCommand);
                bar.Commands.Add(EditCommand);
            }
            bar.Commands.Add(ShowCommand);
            if (IsEditing) bar.Commands.Add(DeleteCommand);
            bar.Commands.Add(RefreshCommand);
            Bars.Add(bar);
        }

        /// <summary>Панель готова: панель инструментов формы перестраивается по Bars.</summary>
        protected void OnToolbarCreated()
        {
            _toolbarNotified = true;
            ToolbarCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Кнопки изменения данных доступны, только пока список открыт для работы и есть право изменять.</summary>
        protected void ChangeToolbarVisibility()
        {
            // Runs after CreateToolBar, so the editing commands are switched off in picker mode or
            // without rights even when a subclass placed them on its own bar.
            AddCommand.IsEnabled = EditCommand.IsEnabled = DeleteCommand.IsEnabled = IsEditing;
        }

        protected void OnRefreshParent()
        {
            RefreshParent?.Invoke(this, EventArgs.Empty);
        }

        protected void OnCollectionRefreshed()
        {
            CollectionRefreshed?.Invoke(this, EventArgs.Empty);
        }

        protected void RefreshCollection()
        {
            RefreshCollection(SelectedItem);
        }

        protected virtual void RefreshCollection(T item)
        {
            // Rows come from Client.GetAll. Refresh and Delete call Client.Load before this to
            // reread them.
            CollectionHelper.Refresh(DataCollection, Client.GetAll(), item);
            OnCollectionRefreshed();
        }

        protected virtual void RefreshCollectionById(DomainObject item)
        {
            // First the whole list is rebuilt. Then the saved record is reread by Id, replaced in
            // place or appended, and made current, and CollectionRefreshed fires a second time.
            // For example, a new record with Id 42 that GetAll did not return is still appended
            // and selected.
            RefreshCollection();
            if (item == null) return;
            CollectionHelper.RefreshItem(DataCollection, Client.GetById(item.Id));
            OnCollectionRefreshed();
        }

        public virtual void DataGridDoubleClick()
        {
            // Picker mode always selects. In View mode editing is tried only when the toolbar
            // really holds EditCommand, so a subclass bar without it falls back to viewing.
            if (_executeType != DataFormExecuteType.View) Select();
            else if (IsEditing && Bars.Any(b => b.Commands.Contains(EditCommand))) EditWithCheck();
            else ShowWithCheck();
        }

        protected virtual void Select()
        {
            if (SelectedItem != null) Selected?.Invoke(SelectedItem);
        }

        void IAbstractDataViewModel<T>.Select()
        {
            Select();
        }

        /// <summary>Запрет менять записи чужой инспекции.</summary>
        protected virtual bool CheckCanEdit(DomainObject item)
        {
            var own = item as IInspectorateDomainObject;
            // Objects that carry no inspectorate, and those of the current user's inspectorate,
            // pass; any other record gets a warning and is refused.
            if (own == null || own.Inspectorate_Id == Current.Inspectorate_Id) return true;
            _view.ShowMessage("Редактирование и удаление записей других инспекций запрещено.", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        protected virtual void ShowWithCheck()
        {
            if (SelectedItem != null) Show();
        }

        protected virtual void EditWithCheck()
        {
            if (SelectedItem != null && CheckCanEdit(SelectedItem)) Edit();
        }

        protected virtual void AskAndDeleteWithCheck()
        {
            if (SelectedItem != null && CheckCanEdit(SelectedItem)) AskAndDelete();
        }

        protected void AskAndDelete()
        {
            // Only a Yes answer deletes. The question is built from DeleteCaption, for example
            // "Удалить выбранную запись?".
            if (_view.ShowMessage(DeleteCaption + " выбранную запись?", "Подтверждение", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                Delete();
        }

        protected virtual void Delete()
        {
            try
            {
                DeleteSelected();
                // After the delete the DAO is reloaded and the rows are rebuilt with no record to
                // select. An exception from the delete or the reload is shown as a warning with
                // its message, and the rows are then not rebuilt.
                Client.Load();
                RefreshCollection(null);
            }
            catch (Exception ex)
            {
                _view.ShowMessage(ex.Message, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>Удаляет из базы выбранную запись.</summary>
        protected virtual void DeleteSelected()
        {
            Client.DeleteAndCommit(SelectedItem);
        }

        protected virtual void Add()
        {
            // Add passes no record to the form; the callback reloads the DAO and selects whatever
            // record the form reports as saved.
            OpenEditForm(ExecuteType.Add, null, saved => { Client.Load(); RefreshCollectionById(saved); });
        }

        protected virtual void Edit()
        {
            var item = SelectedItem;
            // The selected record is captured before the form opens, so if the form reports no
            // saved record, the originally selected record is reread instead.
            OpenEditForm(ExecuteType.Edit, item, saved => { Client.Load(); RefreshCollectionById(saved ?? item); });
        }

        protected virtual void Show()
        {
            OpenEditForm(ExecuteType.View, SelectedItem, null);
        }

        /// <summary>Открывает форму редактирования представления; afterSave получает сохраненную запись.</summary>
        protected virtual void OpenEditForm(ExecuteType executeType, T item, Action<DomainObject> afterSave)
        {
            // An edit form is opened only when the view implements IDataView<T> and has one;
            // otherwise the command does nothing. The T-typed callback is wrapped into the
            // DomainObject one, and View mode passes no callback.
            var form = _view is IDataView<T> dataView ? dataView.EditForm : null;
            if (form != null)
                form.Execute(executeType, item, afterSave == null ? null : new Action<T>(saved => afterSave(saved)), EditFormProperties);
        }
    }
}

/*
 * Backs a form that adds, edits or views one record. The constructor rereads an existing record by
 * Id through the model's DAO, or creates a new record when none was passed. Save validates,
 * commits the model's context and, when exiting, raises ExecutionFinished with the model. View
 * mode makes the form read-only, and Save then writes nothing.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Модель формы редактирования одной записи: загрузка по Id в свой UnitOfWork, проверка, сохранение и
    /// сигнал форме о завершении. Режим просмотра — только чтение.
    /// </summary>
    public abstract class AbstractEditViewModel<T, TDao, TView> : AbstractViewModel, IAbstractEditViewModel<T>
        where T : DomainObject
        where TDao : AbstractDAO<T>
        where TView : IEditView
    {
        protected TDao Client;
        protected TView _view;
        protected ExecuteType _executeType;
        private T _model;

        protected AbstractEditViewModel()
        {
            Client = GetDAO<TDao>();
        }

        protected AbstractEditViewModel(ExecuteType executeType, T item, TView view) : this()
        {
            _executeType = executeType;
            _view = view;
            IsReadOnly = executeType == ExecuteType.View;
            Model = item;
            // LoadData rereads only records with a nonzero Id. A passed record with Id 0 is kept
            // as it is and added to the model's context, and a null record is replaced by
            // Client.Create().
            LoadData();
            if (Model == null) Model = Client.Create();
            else if (Model.Id == 0) _context.Add(Model);
        }

        public T Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public bool IsReadOnly { get; set; }

        /// <summary>Проверку перед сохранением вызывает сама модель-наследник, а не Save.</summary>
        public bool UseExplicitValidation { get; set; }

        public event Action<T> ExecutionFinished;

        protected string GetPropertyName<TProp>(Expression<Func<T, TProp>> property)
        {
            return MemberName(property.Body);
        }

        /// <summary>Перечитывает сохраненную запись Model из базы.</summary>
        protected void LoadData()
        {
            // Reading through Client ties the record to the context the DAO was created with, the
            // same one SaveChanges commits.
            if (Model != null && Model.Id != 0) Model = Client.GetById(Model.Id);
        }

        protected virtual bool IsValidate()
        {
            var result = Client.Validate(Model);
            if (result.IsValid) return true;
            // All validation messages are joined, one per line, into a single warning.
            _view.ShowMessage(string.Join(Environment.NewLine, result.ValidationErrors.Select(e => e.ErrorMessage)),
                "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
        }

        protected void SaveChanges()
        {
            Client.SaveChanges();
        }

        protected virtual bool Save(bool exit)
        {
            // The order is: refuse in read-only mode, then validate unless the subclass validates
            // on its own, then commit. A commit exception is shown with its message, and false
            // comes back without ExecutionFinished.
            if (IsReadOnly) return false;
            if (!UseExplicitValidation && !IsValidate()) return false;
            try
            {
                SaveChanges();
            }
            catch (Exception ex)
            {
                _view.ShowMessage("Невозможно сохранить запись: " + ex.Message, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // Only with exit set and after a successful commit does the form learn the result;
            // Save(false) saves and keeps the form open.
            if (exit) RaiseExecutionFinishedEvent(Model);
            return true;
        }

        protected virtual void SaveAndExit()
        {
            Save(true);
        }

        void IAbstractEditViewModel.SaveAndExit()
        {
            SaveAndExit();
        }

        protected void RaiseExecutionFinishedEvent(T item)
        {
            ExecutionFinished?.Invoke(item);
        }
    }
}

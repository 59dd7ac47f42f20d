/*
 * Narrows the base list to register rows filtered by inspectorate and registration date. Add, edit
 * and delete work on the TEntity record behind each row, matched by Id. The filters start at the
 * user's own inspectorate and at the current month up to today, and FindCommand or
 * AllInspectorateCommand rebuild the rows. Subclasses can stop add and edit through
 * CheckPersonViolations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Реестр: строки TRow за период и по инспекции (null — все инспекции); записи правятся формой TEntity.
    /// </summary>
    public abstract class AbstractRegisterDataViewModel<TRow, TEntity, TDao, TView> : AbstractDataViewModel<TRow, TDao, TView>
        where TRow : DomainObject, IRegisterRow
        where TEntity : DomainObject, new()
        where TDao : AbstractDAO<TRow>
        where TView : IDataView<TEntity>
    {
        private Inspectorate _inspectorate;
        private DateTime? _startDate;
        private DateTime? _endDate;

        protected AbstractRegisterDataViewModel(TView view) : base(view)
        {
            // Inspectorates are sorted by code. The selected one is the user's, matched by Id, or
            // null, meaning all inspectorates, when no match exists.
            InspectorateList = GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Code).ToList();
            _inspectorate = InspectorateList.FirstOrDefault(x => x.Id == Current.Inspectorate_Id);
            // The period starts on the first day of the current month. For example, if today is
            // the 17th, the period runs from the 1st to the 17th.
            _startDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            _endDate = DateTime.Today;
            FindCommand = new RelayCommand(() => RefreshCollection(null));
            // Only the inspectorate filter is dropped; the date period still applies.
            AllInspectorateCommand = new RelayCommand(() => { Inspectorate = null; RefreshCollection(null); });
        }

        public List<Inspectorate> InspectorateList { get; private set; }
        public ICommand FindCommand { get; private set; }
        public ICommand AllInspectorateCommand { get; private set; }

        public Inspectorate Inspectorate
        {
            get { return _inspectorate; }
            set { _inspectorate = value; OnPropertyChanged("Inspectorate"); }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set { _startDate = value; OnPropertyChanged("StartDate"); }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set { _endDate = value; OnPropertyChanged("EndDate"); }
        }

        /// <summary>Проверка плательщика перед добавлением и правкой записи; реестр без плательщиков ее не требует.</summary>
        protected virtual bool CheckPersonViolations()
        {
            return true;
        }

        protected override void RefreshCollection(TRow item)
        {
            // Filtering runs in memory over GetAll, and inspectorates are matched by Code, not by
            // Id. The end date is inclusive: with EndDate on day D, a row at D 23:59 passes but
            // one at D+1 00:00 does not. A null StartDate or EndDate leaves that side open.
            var rows = Client.GetAll().Where(x =>
                (Inspectorate == null || x.InspectorateCode == Inspectorate.Code)
                && (StartDate == null || x.RegisterDate >= StartDate.Value.Date)
                && (EndDate == null || x.RegisterDate < EndDate.Value.Date.AddDays(1))).ToList();
            CollectionHelper.Refresh(DataCollection, rows, item);
            OnCollectionRefreshed();
        }

        protected override void Add()
        {
            if (CheckPersonViolations()) base.Add();
        }

        protected override void Edit()
        {
            if (CheckPersonViolations()) base.Edit();
        }

        /// <summary>Строки реестра — строки представления: удаляется запись TEntity с Id выбранной строки.</summary>
        protected override void DeleteSelected()
        {
            // The record is taken from the context if it is already loaded; otherwise a stub
            // carrying only the Id is removed, so no read is needed. The commit goes through the
            // model's context.
            _context.Remove(_context.GetLocal(typeof(TEntity), SelectedItem.Id) ?? new TEntity { Id = SelectedItem.Id });
            _context.SaveChanges();
        }

        protected override void OpenEditForm(ExecuteType executeType, TRow item, Action<DomainObject> afterSave)
        {
            var form = _view.EditForm;
            // The form gets a TEntity stub holding only the row's Id, or null for Add. The saved
            // TEntity is passed back, and the base reloads its row through GetById with that Id.
            if (form != null)
                form.Execute(executeType, item == null ? null : new TEntity { Id = item.Id },
                    afterSave == null ? null : new Action<TEntity>(saved => afterSave(saved)), EditFormProperties);
        }
    }
}

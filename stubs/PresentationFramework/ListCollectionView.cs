// Stand-in for WPF's System.Windows.Data.ListCollectionView (PresentationFramework), written for this project: a sorted, filtered view over an IList with a current item, bindable by WinForms (IList, IBindingList, ITypedList).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace System.Windows.Data
{
    public class ListCollectionView : ICollectionView, IEditableCollectionView, IList, IBindingList, ITypedList, INotifyPropertyChanged
    {
        private readonly IList _source;
        private readonly List<object> _view = new List<object>();
        private Predicate<object> _filter;
        private object _current, _newItem, _editItem;
        private int _position = -1, _deferLevel;
        private ObservableCollection<GroupDescription> _groups;

        /// <summary>
        /// The view does not listen to the source's CollectionChanged, unlike WPF, which tracks
        /// source changes itself; after changing the list in place, call Refresh.
        /// </summary>
        public ListCollectionView(IList list)
        {
            _source = list ?? throw new ArgumentNullException(nameof(list));
            SortDescriptions = new SortDescriptionCollection();
            ((INotifyCollectionChanged)SortDescriptions).CollectionChanged += (s, e) => Refresh();
            Rebuild();
            if (_view.Count > 0) { _position = 0; _current = _view[0]; }
        }

        public event EventHandler CurrentChanged;
        public event CurrentChangingEventHandler CurrentChanging;
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event ListChangedEventHandler ListChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public IEnumerable SourceCollection => _source;
        /// <summary>The items of the view, in view order (filtered and sorted).</summary>
        protected IList InternalList => _view;
        public int Count => _view.Count;
        public bool IsEmpty => _view.Count == 0;
        public object CurrentItem => _current;
        public int CurrentPosition => _position;
        public bool IsCurrentBeforeFirst => _position < 0;
        public bool IsCurrentAfterLast => _position >= _view.Count;
        public SortDescriptionCollection SortDescriptions { get; }
        public CultureInfo Culture { get; set; }
        public bool CanFilter => true;
        public bool CanSort => true;
        /// <summary>
        /// Grouping is not done here. GroupDescriptions are kept but never applied, and CanGroup is
        /// false, unlike WPF's ListCollectionView, where it is true.
        /// </summary>
        public bool CanGroup => false;
        public ObservableCollection<GroupDescription> GroupDescriptions => _groups ?? (_groups = new ObservableCollection<GroupDescription>());
        public ReadOnlyObservableCollection<object> Groups => null;

        public Predicate<object> Filter
        {
            get => _filter;
            set { _filter = value; Refresh(); }
        }

        /// <summary>Type of the rows: the list's element type, else the first item's type.</summary>
        public Type ItemType
        {
            get
            {
                var generic = _source.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>));
                if (generic != null && generic.GetGenericArguments()[0] != typeof(object)) return generic.GetGenericArguments()[0];
                return _source.Count > 0 ? _source[0]?.GetType() : null;
            }
        }

        public object GetItemAt(int index) => _view[index];
        public int IndexOf(object item) => _view.IndexOf(item);
        public bool Contains(object item) => _view.Contains(item);
        public IEnumerator GetEnumerator() => _view.GetEnumerator();

        #region Current item
        public bool MoveCurrentTo(object item)
        {
            int index = item == null ? -1 : _view.IndexOf(item);
            MoveCurrentToPosition(index);
            return index >= 0;
        }

        public bool MoveCurrentToPosition(int position)
        {
            if (position < -1 || position > _view.Count) throw new ArgumentOutOfRangeException(nameof(position));
            object item = position >= 0 && position < _view.Count ? _view[position] : null;
            if (position == _position && Equals(item, _current)) return item != null;
            var changing = new CurrentChangingEventArgs();
            CurrentChanging?.Invoke(this, changing);
            if (changing.Cancel) return false;
            SetCurrent(position, true);
            return item != null;
        }

        public bool MoveCurrentToFirst() => MoveCurrentToPosition(_view.Count > 0 ? 0 : -1);
        public bool MoveCurrentToLast() => MoveCurrentToPosition(_view.Count - 1);
        public bool MoveCurrentToNext() => _position < _view.Count && MoveCurrentToPosition(_position + 1);
        public bool MoveCurrentToPrevious() => _position >= 0 && MoveCurrentToPosition(_position - 1);

        private void SetCurrent(int position, bool raise)
        {
            object item = position >= 0 && position < _view.Count ? _view[position] : null;
            bool changed = position != _position || !ReferenceEquals(item, _current);
            _position = position;
            _current = item;
            if (!raise || !changed) return;
            CurrentChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(CurrentItem));
            OnPropertyChanged(nameof(CurrentPosition));
        }
        #endregion

        #region Refresh
        public IDisposable DeferRefresh()
        {
            _deferLevel++;
            return new Deferral(this);
        }

        /// <summary>Rebuilds the view from the source list (after it was changed in place), keeping the current item when it is still there.</summary>
        public void Refresh()
        {
            if (_deferLevel == 0) RefreshOverride();
        }

        protected virtual void RefreshOverride()
        {
            object old = _current;
            int oldPosition = _position;
            Rebuild();
            int position = old == null ? -1 : _view.IndexOf(old);
            if (position < 0) position = _view.Count == 0 ? -1 : Math.Min(Math.Max(oldPosition, 0), _view.Count - 1);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            SetCurrent(position, true);
        }

        private void Rebuild()
        {
            IEnumerable<object> items = _source.Cast<object>();
            if (_filter != null) items = items.Where(x => _filter(x));
            IOrderedEnumerable<object> sorted = null;
            foreach (var sort in SortDescriptions)
            {
                string path = sort.PropertyName;
                Func<object, object> key = x => GetValue(x, path);
                bool desc = sort.Direction == ListSortDirection.Descending;
                sorted = sorted == null
                    ? (desc ? items.OrderByDescending(key, ValueComparer) : items.OrderBy(key, ValueComparer))
                    : (desc ? sorted.ThenByDescending(key, ValueComparer) : sorted.ThenBy(key, ValueComparer));
            }
            var list = (sorted ?? items).ToList();
            _view.Clear();
            _view.AddRange(list);
        }

        /// <summary>
        /// Sorting ignores the Culture property and compares text with the current culture, unlike
        /// WPF, which sorts with the view's Culture.
        /// </summary>
        private static readonly IComparer<object> ValueComparer = Comparer<object>.Create((a, b) =>
            a == null ? (b == null ? 0 : -1) : b == null ? 1 :
            a is IComparable c && a.GetType() == b.GetType() ? c.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture));

        private static object GetValue(object item, string path)
        {
            foreach (var name in (path ?? "").Split('.'))
            {
                if (item == null || name.Length == 0) return item;
                item = item.GetType().GetProperty(name)?.GetValue(item);
            }
            return item;
        }

        private sealed class Deferral : IDisposable
        {
            private ListCollectionView _owner;
            public Deferral(ListCollectionView owner) { _owner = owner; }
            public void Dispose()
            {
                if (_owner == null) return;
                if (--_owner._deferLevel == 0) _owner.Refresh();
                _owner = null;
            }
        }
        #endregion

        #region Editing
        public bool CanAddNew => !_source.IsFixedSize && ItemType?.GetConstructor(Type.EmptyTypes) != null;
        public bool CanRemove => !_source.IsFixedSize;
        public bool CanCancelEdit => _editItem is IEditableObject;
        public bool IsAddingNew => _newItem != null;
        public bool IsEditingItem => _editItem != null;
        public object CurrentAddItem => _newItem;
        public object CurrentEditItem => _editItem;

        public NewItemPlaceholderPosition NewItemPlaceholderPosition
        {
            get => NewItemPlaceholderPosition.None;
            // Only None is accepted, unlike WPF, which also supports AtBeginning and AtEnd.
            set { if (value != NewItemPlaceholderPosition.None) throw new NotSupportedException(); }
        }

        public object AddNew() => AddNewItem(Activator.CreateInstance(ItemType));

        /// <summary>Adds the item to the source and the end of the view and makes it current; CommitNew sorts it in.</summary>
        public object AddNewItem(object newItem)
        {
            CommitNew();
            CommitEdit();
            _source.Add(newItem);
            _view.Add(newItem);
            _newItem = newItem;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, newItem, _view.Count - 1));
            MoveCurrentTo(newItem);
            return newItem;
        }

        public void CommitNew()
        {
            if (_newItem == null) return;
            _newItem = null;
            if (_filter != null || SortDescriptions.Count > 0) Refresh();
        }

        public void CancelNew()
        {
            if (_newItem == null) return;
            var item = _newItem;
            _newItem = null;
            Remove(item);
        }

        public void EditItem(object item)
        {
            if (ReferenceEquals(item, _newItem)) return;
            CommitNew();
            CommitEdit();
            _editItem = item;
            (item as IEditableObject)?.BeginEdit();
        }

        public void CommitEdit()
        {
            if (_editItem == null) return;
            var item = _editItem;
            _editItem = null;
            (item as IEditableObject)?.EndEdit();
            int index = _view.IndexOf(item);
            if (_filter != null || SortDescriptions.Count > 0) Refresh();
            else if (index >= 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
        }

        public void CancelEdit()
        {
            (_editItem as IEditableObject)?.CancelEdit();
            _editItem = null;
        }

        public void Remove(object item)
        {
            int index = _view.IndexOf(item);
            if (index >= 0) RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            object item = _view[index];
            if (ReferenceEquals(item, _newItem)) _newItem = null;
            if (ReferenceEquals(item, _editItem)) _editItem = null;
            _source.Remove(item);
            _view.RemoveAt(index);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
            if (index < _position) _position--;
            else if (index == _position) SetCurrent(Math.Min(_position, _view.Count - 1), true);
        }
        #endregion

        #region Notifications
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            ListChangedEventArgs args;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add: args = new ListChangedEventArgs(ListChangedType.ItemAdded, e.NewStartingIndex); break;
                case NotifyCollectionChangedAction.Remove: args = new ListChangedEventArgs(ListChangedType.ItemDeleted, e.OldStartingIndex); break;
                case NotifyCollectionChangedAction.Replace: args = new ListChangedEventArgs(ListChangedType.ItemChanged, e.NewStartingIndex); break;
                default: args = new ListChangedEventArgs(ListChangedType.Reset, -1); break;
            }
            ListChanged?.Invoke(this, args);
            OnPropertyChanged(nameof(Count));
        }

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        #endregion

        #region IList, IBindingList, ITypedList (for WinForms binding)
        public bool IsReadOnly => false;
        public bool IsFixedSize => _source.IsFixedSize;
        object ICollection.SyncRoot => this;
        bool ICollection.IsSynchronized => false;
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_view).CopyTo(array, index);

        public object this[int index]
        {
            get => _view[index];
            set
            {
                object old = _view[index];
                int at = _source.IndexOf(old);
                if (at >= 0) _source[at] = value; else _source.Add(value);
                _view[index] = value;
                if (ReferenceEquals(old, _current)) _current = value;
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, old, index));
            }
        }

        int IList.Add(object value)
        {
            _source.Add(value);
            _view.Add(value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, _view.Count - 1));
            return _view.Count - 1;
        }

        void IList.Insert(int index, object value)
        {
            _source.Add(value);
            _view.Insert(index, value);
            if (index <= _position) _position++;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
        }

        void IList.Clear()
        {
            _source.Clear();
            Refresh();
        }

        bool IBindingList.AllowNew => false;
        bool IBindingList.AllowEdit => true;
        bool IBindingList.AllowRemove => CanRemove;
        bool IBindingList.SupportsChangeNotification => true;
        bool IBindingList.SupportsSearching => false;
        bool IBindingList.SupportsSorting => true;
        bool IBindingList.IsSorted => SortDescriptions.Count > 0;
        ListSortDirection IBindingList.SortDirection => SortDescriptions.Count > 0 ? SortDescriptions[0].Direction : ListSortDirection.Ascending;
        PropertyDescriptor IBindingList.SortProperty =>
            SortDescriptions.Count > 0 ? ((ITypedList)this).GetItemProperties(null).Find(SortDescriptions[0].PropertyName, false) : null;

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            using (DeferRefresh())
            {
                SortDescriptions.Clear();
                SortDescriptions.Add(new SortDescription(property.Name, direction));
            }
        }

        void IBindingList.RemoveSort() => SortDescriptions.Clear();
        int IBindingList.Find(PropertyDescriptor property, object key) => throw new NotSupportedException();
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (listAccessors != null && listAccessors.Length > 0) return TypeDescriptor.GetProperties(listAccessors[listAccessors.Length - 1].PropertyType);
            var type = ItemType;
            return type != null ? TypeDescriptor.GetProperties(type) : new PropertyDescriptorCollection(new PropertyDescriptor[0]);
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) => ItemType?.Name ?? "";
        #endregion
    }
}

/*
 * Holds mapped property values in a per-instance dictionary, keyed by the property name that Get
 * and Set receive through CallerMemberName. Get falls back to the lazy loader that the tracking
 * unit of work sets, and caches the result. Set ignores unchanged values, marks the object dirty,
 * keeps a navigation reference and its X_Id key in step, and then raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Базовый класс объектов предметной области: идентификатор и уведомление об изменении свойств.
    /// </summary>
    public abstract class DomainObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        // Set by the UnitOfWork that tracks the object: loads a navigation reference or collection on first read.
        internal Func<DomainObject, string, object> _lazyLoader;

        public long Id { get; set; }

        /// <summary>Объект изменён после загрузки или создания.</summary>
        [NotMapped]
        public bool IsDirty { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            // A stored null is returned as it is, without asking the loader.
            if (_values.TryGetValue(name, out value)) return (T)value;
            if (_lazyLoader != null)
            {
                value = _lazyLoader(this, name);
                // A null from the loader is not cached, so the next read asks again.
                if (value != null)
                {
                    _values[name] = value;
                    return (T)value;
                }
            }
            return default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            object old;
            bool has = _values.TryGetValue(name, out old);
            // When nothing is stored, assigning the default (0 to a long, null to a string) counts
            // as no change and leaves IsDirty false. A null assigned to a DomainObject-typed
            // reference still goes through, so its key can be cleared.
            if (has ? Equals(old, value) : Equals(default(T), value) && !typeof(DomainObject).IsAssignableFrom(typeof(T))) return;
            _values[name] = value;
            IsDirty = true;
            // Runs before the notification, so handlers already see the reference and its key
            // matching.
            FixUpRelation(name, value);
            OnPropertyChanged(name);
        }

        /// <summary>Value stored by Set (or loaded); false when the property was never set nor loaded.</summary>
        internal bool TryGetStored(string name, out object value)
        {
            return _values.TryGetValue(name, out value);
        }

        internal void ForgetStored(string name)
        {
            _values.Remove(name);
        }

        // Keeps a navigation reference and its foreign key X_Id in step.
        private void FixUpRelation(string name, object value)
        {
            if (name.EndsWith("_Id", StringComparison.Ordinal))
            {
                var navName = name.Substring(0, name.Length - 3);
                object nav;
                // A cached reference that no longer matches the new key is dropped, so the next
                // Get reloads it through the lazy loader.
                if (_values.TryGetValue(navName, out nav) && (nav == null || value == null || ((DomainObject)nav).Id != Convert.ToInt64(value)))
                    _values.Remove(navName);
                return;
            }
            var reference = value as DomainObject;
            if (reference == null && value != null) return;
            var fk = GetType().GetProperty(name + "_Id");
            // An unsaved reference (Id 0) leaves the key unchanged.
            if (fk == null || !fk.CanWrite || (reference != null && reference.Id == 0)) return;
            var fkType = Nullable.GetUnderlyingType(fk.PropertyType);
            // A null reference cannot clear a non-nullable key, so that key keeps its value.
            if (reference == null && fkType == null) return;
            // Example: setting Person to an object with Id 7 writes 7 to Person_Id through its
            // setter. If that setter uses Set, the nested fix-up sees the matching Id and keeps
            // the reference.
            fk.SetValue(this, reference == null ? null : Convert.ChangeType(reference.Id, fkType ?? fk.PropertyType));
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

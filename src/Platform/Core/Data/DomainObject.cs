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

        public long Id { get; set; }

        /// <summary>Объект изменён после загрузки или создания.</summary>
        [NotMapped]
        public bool IsDirty { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return _values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            if (Equals(Get<T>(name), value)) return;
            _values[name] = value;
            IsDirty = true;
            OnPropertyChanged(name);
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

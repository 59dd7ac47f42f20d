using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Payment;

namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>
    /// Фильтр таблицы отказов по виду оплаты: хранит строки (Data), столбец и вид оплаты, на которые он установлен,
    /// и отдает строки, прошедшие фильтр. Изменение фильтра сообщается (FilterChanged), только если триггер
    /// представления (PaymentRefuseViewWorkarea) включен; представление — тип, в который вложено перечисление столбцов.
    /// </summary>
    public class GridFilter<TColumn> where TColumn : struct
    {
        private List<object> _data = new List<object>();

        public event EventHandler FilterChanged;

        public IReadOnlyList<object> Data => _data;
        public TColumn? Column { get; private set; }
        public VidPayment Value { get; private set; }

        /// <summary>Строки, прошедшие фильтр (равные виду оплаты фильтра); без фильтра — все.</summary>
        public IEnumerable<object> FilteredRows => Value == null ? _data : _data.Where(r => Equals(r, Value));

        public void SetFilterForceData<T>(IEnumerable<T> data)
        {
            _data = data.Cast<object>().ToList();
        }

        public void ApplyFilter(TColumn column, VidPayment value)
        {
            Column = column;
            Value = value;
            if (PaymentRefuseViewWorkarea.INSTANCE.IsFilterTriggerOn(typeof(TColumn).DeclaringType))
                FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetFilter(TColumn column, VidPayment value)
        {
            ApplyFilter(column, value);
        }
    }
}

using System;
using System.Collections.Generic;

namespace IS.DaldeNia.UI.Common.View.Payment
{
    /// <summary>Рабочая область отказов: триггеры изменения фильтров по представлениям.</summary>
    public class PaymentRefuseViewWorkarea
    {
        public static readonly PaymentRefuseViewWorkarea INSTANCE = new PaymentRefuseViewWorkarea();

        private readonly HashSet<Type> _triggersOff = new HashSet<Type>();

        /// <summary>Очищать ли фильтры других столбцов при изменении фильтра столбца.</summary>
        public bool triggerClearColumn = true;

        public void SetFilterTrigger<TView>(bool on)
        {
            if (on) _triggersOff.Remove(typeof(TView));
            else _triggersOff.Add(typeof(TView));
        }

        public bool IsFilterTriggerOn(Type view)
        {
            return !_triggersOff.Contains(view);
        }
    }
}

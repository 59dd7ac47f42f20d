using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Общая основа моделей представления: уведомления об изменении свойств, свой UnitOfWork для всех DAO модели и проверка прав.
    /// Значения DependencyProperty хранит сама (GetValue/SetValue): DependencyObject в Mono не реализует GetHashCode и Equals,
    /// без которых модель нельзя привязать к WinForms.
    /// </summary>
    public abstract class AbstractViewModel : INotifyPropertyChanged
    {
        protected UnitOfWork _context;
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected AbstractViewModel()
        {
            _context = new UnitOfWork();
        }

        public object GetValue(DependencyProperty property)
        {
            object value;
            return _values.TryGetValue(property, out value) ? value : property.DefaultMetadata?.DefaultValue;
        }

        public void SetValue(DependencyProperty property, object value)
        {
            _values[property] = value;
            OnPropertyChanged(property.Name);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<TProp>(Expression<Func<TProp>> property)
        {
            OnPropertyChanged(MemberName(property.Body));
        }

        protected static string MemberName(System.Linq.Expressions.Expression body)
        {
            if (body is UnaryExpression unary) body = unary.Operand;
            return ((MemberExpression)body).Member.Name;
        }

        /// <summary>DAO того же контекста, что и у модели: изменения сохраняются одним SaveChanges.</summary>
        protected TD GetDAO<TD>()
        {
            return (TD)Activator.CreateInstance(typeof(TD), _context);
        }

        protected bool UserHasRights(string right)
        {
            return Current.UserRights != null && Current.UserRights.Has(null, right);
        }

        protected bool UserHasRights<TEntity>(string right)
        {
            return Current.UserRights != null && Current.UserRights.Has(typeof(TEntity).Name, right);
        }

        public virtual void Dispose()
        {
            _context?.Dispose();
            _context = null;
        }
    }
}

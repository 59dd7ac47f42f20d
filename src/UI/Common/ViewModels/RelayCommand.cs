/*
 * An ICommand that always allows execution and calls the given action.
 */
using System;
using System.Windows.Input;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Команда без условий доступности, для привязки кнопок формы к методу модели.</summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        public RelayCommand(Action execute)
        {
            _execute = execute;
        }

        /// <summary>
        /// The accessors ignore subscribers because availability never changes, so no handler is
        /// kept.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The action is called directly, so it must not be null.
            _execute();
        }
    }
}

/*
 * An ICommand whose availability is a settable flag: changing IsEnabled raises CanExecuteChanged,
 * which DataBarManager uses to enable or disable the matching toolbar item.
 */
using System;
using System.Drawing;
using System.Windows.Input;

namespace IS.DaldeNia.UI.Common.ViewModels.Controls
{
    /// <summary>Кнопка панели инструментов: подпись, значки и доступность.</summary>
    public class MyCommand : ICommand
    {
        private readonly Action _execute;
        private bool _isEnabled;

        public MyCommand(Action execute) : this(execute, true) { }

        public MyCommand(Action execute, bool canExecute)
        {
            _execute = execute;
            _isEnabled = canExecute;
        }

        public string Caption { get; set; }
        public Image LargeGlyph { get; set; }
        public Image SmallGlyph { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // Setting the same value again raises no event.
                if (_isEnabled == value) return;
                _isEnabled = value;
                CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // A command built without an action, as MyGroupCommand is, never executes even when
            // enabled.
            return IsEnabled && _execute != null;
        }

        public void Execute(object parameter)
        {
            // Execute checks again, so a click on a disabled or action-less command does nothing.
            if (CanExecute(parameter)) _execute();
        }
    }
}

/*
 * Runs a list form in one of two ways. In View mode it opens maximized as a child of the main
 * window, and Execute returns at once. In the other modes it opens modally with a "Выбрать" strip
 * and closes with OK when the model raises Selected. The model comes from CreateDataViewModel,
 * which returns null here, so without an override nothing ever raises Selected and afterSelect is
 * never called.
 */
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>
    /// Окно списка. View — дочернее окно главного; Select, ModalSelect, ADD — модальный выбор строки
    /// (двойной щелчок или «Выбрать»), выбранная строка передается в afterSelect.
    /// </summary>
    public class AbstractDataWinForm<T> : AbstractWinForm, IExecutableDataForm<T>
    {
        private IAbstractDataViewModel<T> _dataViewModel;
        private T _selected;
        private bool _hasSelected;

        /// <summary>Модель списка формы; наследник привязывает к ней таблицу и панель инструментов.</summary>
        protected virtual IAbstractDataViewModel<T> CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            return null;
        }

        public void Execute(DataFormExecuteType executeType, AfterExecuteAction<T> afterSelect, params object[] properties)
        {
            _dataViewModel = CreateDataViewModel(executeType, properties);
            if (_dataViewModel != null)
            {
                // The model is initialized before the form is shown, so the toolbar and rows exist
                // when it appears.
                _dataViewModel.Initialize();
                // In View mode the model is disposed when the child window closes, long after
                // Execute has returned.
                FormClosed += (s, e) => _dataViewModel.Dispose();
            }
            if (executeType == DataFormExecuteType.View)
            {
                WindowState = FormWindowState.Maximized;
                MdiManager.ShowChild(this);
                return;
            }
            if (_dataViewModel != null) _dataViewModel.Selected += Pick;
            AddPickButtons();
            // The form is disposed after the dialog, so each instance can run Execute only once.
            using (this)
            {
                // afterSelect runs only for OK with a picked row; Cancel or the window's close
                // button skip it.
                if (ShowDialog(MdiManager.MainWindow) == DialogResult.OK && _hasSelected && afterSelect != null)
                    afterSelect(_selected);
            }
        }

        private void Pick(T item)
        {
            _selected = item;
            // A null item still closes the dialog with OK, but it counts as no selection.
            _hasSelected = item != null;
            DialogResult = DialogResult.OK;
        }

        private void AddPickButtons()
        {
            var buttons = new EditFormButtonsControl { Dock = DockStyle.Bottom };
            buttons.btnOk.Text = "Выбрать";
            // "Выбрать" asks the model to raise Selected for its current row. The strip's own
            // handlers do nothing here because no model is assigned to the strip.
            buttons.btnOk.Click += (s, e) => _dataViewModel?.Select();
            buttons.btnCancel.Click += (s, e) => DialogResult = DialogResult.Cancel;
            Controls.Add(buttons);
        }
    }
}

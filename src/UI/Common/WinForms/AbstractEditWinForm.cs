/*
 * Runs an edit form modally. Execute builds the model through CreateEditViewModel and shows the
 * dialog until the model raises ExecutionFinished, which sets DialogResult to OK and so closes it,
 * or until the user closes it. Then it disposes the model and the form, and it calls afterSave
 * only when a save was reported.
 */
using System;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>
    /// Модальное окно редактирования записи. Модель строит наследник; окно закрывается, когда модель сообщает
    /// о сохранении, и сохраненная запись передается в afterSave.
    /// </summary>
    public class AbstractEditWinForm<T> : AbstractWinForm, IEditView, IExecutableForm<T>
    {
        protected IAbstractEditViewModel<T> _viewModel;

        protected virtual IAbstractEditViewModel<T> CreateEditViewModel(ExecuteType executeType, T item, params object[] properties)
        {
            // Derived forms must override this; the base throws, so Execute fails before anything
            // is shown.
            throw new NotSupportedException(GetType().Name + " не создает модель редактирования.");
        }

        public void Execute(ExecuteType executeType, T item, Action<T> afterSave, params object[] properties)
        {
            bool saved = false;
            // The saved record is kept in locals captured by the handler, because the form is
            // already disposed when afterSave runs.
            T result = default(T);
            _viewModel = CreateEditViewModel(executeType, item, properties);
            _viewModel.ExecutionFinished += x =>
            {
                saved = true;
                result = x;
                DialogResult = DialogResult.OK;
            };
            using (this)
            {
                try
                {
                    ShowDialog(MdiManager.MainWindow);
                }
                finally
                {
                    // The model is disposed even if ShowDialog throws.
                    _viewModel.Dispose();
                }
            }
            // afterSave runs after the form is disposed, so it must not use the form.
            if (saved && afterSave != null) afterSave(result);
        }
    }
}

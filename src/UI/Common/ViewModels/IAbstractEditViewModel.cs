/*
 * The edit model as seen by AbstractEditWinForm and EditFormButtonsControl: the buttons call
 * SaveAndExit and hide OK when IsReadOnly is set, and the form closes on ExecutionFinished.
 */
using System;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    public interface IAbstractEditViewModel : IDisposable
    {
        bool IsReadOnly { get; }
        void SaveAndExit();
    }

    public interface IAbstractEditViewModel<T> : IAbstractEditViewModel
    {
        T Model { get; }
        /// <summary>Запись сохранена, форму можно закрыть.</summary>
        event Action<T> ExecutionFinished;
    }
}

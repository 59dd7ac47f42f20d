/*
 * The entry point of an edit form: the caller passes the mode, the record and extra arguments, and
 * gets the saved record back.
 */
using System;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Форма редактирования: afterSave получает сохраненную запись.</summary>
    public interface IExecutableForm<T>
    {
        void Execute(ExecuteType executeType, T item, Action<T> afterSave, params object[] properties);
    }
}

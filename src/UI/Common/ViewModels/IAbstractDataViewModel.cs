using System;
using System.Collections.ObjectModel;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>То, что нужно таблице и панели инструментов от модели списка.</summary>
    public interface IAbstractDataViewModel : IDisposable
    {
        RangeListCollectionView DataCollection { get; }
        ObservableCollection<BarModel> Bars { get; }
        event EventHandler ToolbarCreated;
        event EventHandler CollectionRefreshed;
        /// <summary>Строит панель инструментов и загружает строки.</summary>
        void Initialize();
        void DataGridDoubleClick();
    }

    public interface IAbstractDataViewModel<T> : IAbstractDataViewModel
    {
        T SelectedItem { get; }
        event Action<T> Selected;
        void Select();
    }
}

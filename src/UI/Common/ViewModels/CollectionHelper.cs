using System.Collections;
using System.Linq;
using System.Windows.Data;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Обновление строк представления на месте: источник (List&lt;T&gt;) остается тем же объектом.</summary>
    public static class CollectionHelper
    {
        /// <summary>Заменяет строки; текущей становится select, иначе прежняя строка с тем же Id.
        /// needRefreshRowCount оставлен вызывающим: число строк представление сообщает само при Refresh.</summary>
        public static void Refresh(ListCollectionView view, IEnumerable items, DomainObject select = null, bool needRefreshRowCount = false)
        {
            var source = (IList)view.SourceCollection;
            var keep = select ?? view.CurrentItem as DomainObject;
            var fresh = items == null ? new object[0] : items.Cast<object>().ToArray();
            source.Clear();
            foreach (var item in fresh) source.Add(item);
            view.Refresh();
            if (keep != null) MoveTo(view, keep.Id);
        }

        /// <summary>Заменяет строку с тем же Id (или добавляет новую) и делает ее текущей.</summary>
        public static void RefreshItem(ListCollectionView view, DomainObject item)
        {
            if (item == null) return;
            var source = (IList)view.SourceCollection;
            var old = source.OfType<DomainObject>().FirstOrDefault(x => x.Id == item.Id);
            if (old != null) source[source.IndexOf(old)] = item;
            else source.Add(item);
            view.Refresh();
            view.MoveCurrentTo(item);
        }

        private static void MoveTo(ListCollectionView view, long id)
        {
            var found = view.OfType<DomainObject>().FirstOrDefault(x => x.Id == id);
            if (found != null) view.MoveCurrentTo(found);
        }
    }
}

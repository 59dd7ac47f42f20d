/*
 * A collection view over a plain list that appends a batch of items and then refreshes once.
 */
using System.Collections;
using System.Windows.Data;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>ListCollectionView, в который можно добавить сразу много строк одним обновлением.</summary>
    public class RangeListCollectionView : ListCollectionView
    {
        private readonly IList _list;

        public RangeListCollectionView(IList list) : base(list)
        {
            _list = list;
        }

        public void AddRange(IEnumerable items)
        {
            // Items go straight into the underlying list, and the single Refresh afterwards makes
            // the view show them.
            foreach (var item in items) _list.Add(item);
            Refresh();
        }
    }
}

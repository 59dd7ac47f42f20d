/*
 * The grid shows a list model's rows. Assigning ViewModel unhooks the previous model's refresh
 * event and the view's double-click, hooks the new ones, and passes the model's collection to
 * DataCollection. That collection goes into the form's BindingSource if one is attached, or
 * becomes the DataSource itself.
 */
using System;
using System.Windows.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>
    /// Таблица строк модели списка: показывает DataCollection (через BindingSource формы, если он задан),
    /// текущая строка коллекции следует за выделенной строкой, двойной щелчок — DataGridDoubleClick модели.
    /// </summary>
    public class DataGridControl : GridControl
    {
        private IAbstractDataViewModel _viewModel;
        private GridView _view;

        public IAbstractDataViewModel ViewModel
        {
            set
            {
                // Detaching first stops a model that is no longer shown from still refreshing this
                // grid, and stops a double-click from reaching it.
                if (_viewModel != null) _viewModel.CollectionRefreshed -= OnCollectionRefreshed;
                if (_view != null) _view.DoubleClick -= OnRowDoubleClick;
                _viewModel = value;
                // MainView is read only at assignment, so it must be set before ViewModel, or
                // double-clicks are never forwarded.
                _view = MainView as GridView;
                // Assigning null only detaches; the rows already bound stay.
                if (value == null) return;
                value.CollectionRefreshed += OnCollectionRefreshed;
                if (_view != null) _view.DoubleClick += OnRowDoubleClick;
                DataCollection = value.DataCollection;
            }
        }

        /// <summary>Строки таблицы; null оставляет источник данных, заданный формой.</summary>
        public ListCollectionView DataCollection
        {
            set
            {
                if (value == null) return;
                if (DataSource is BindingSource source) source.DataSource = value;
                else DataSource = value;
            }
        }

        private void OnRowDoubleClick(object sender, EventArgs e)
        {
            _viewModel?.DataGridDoubleClick();
        }

        /// <summary>
        /// Reads MainView afresh rather than the stored view.
        /// </summary>
        private void OnCollectionRefreshed(object sender, EventArgs e)
        {
            (MainView as GridView)?.RefreshData();
        }
    }
}

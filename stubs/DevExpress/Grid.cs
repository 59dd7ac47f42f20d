// Stand-in for DevExpress (XtraGrid), written for this project from its callers: a WinForms DataGridView showing the DataSource rows in the view's visible columns, with a summary footer.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Shows DataSource (a BindingSource, a list or a collection view) in MainView's visible columns. The focused row is
    /// kept in step with the current item of a collection view behind the data source, both ways.
    /// </summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        internal readonly System.Windows.Forms.DataGridView Table = new System.Windows.Forms.DataGridView();
        internal readonly Panel Footer = new Panel { Dock = DockStyle.Bottom, Height = 22, Visible = false };
        private object _dataSource;
        private BaseView _mainView;
        private int _initLevel;

        public GridControl()
        {
            Table.Dock = DockStyle.Fill;
            Table.AutoGenerateColumns = false;
            Table.AllowUserToAddRows = false;
            Table.AllowUserToDeleteRows = false;
            Table.MultiSelect = false;
            Table.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Table.RowHeadersWidth = 24;
            Table.BackgroundColor = SystemColors.Window;
            Controls.Add(Table);
            Controls.Add(Footer);
            ViewCollection = new ViewCollection(this);
        }

        public ViewCollection ViewCollection { get; }
        public object MenuManager { get; set; }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null && !ViewCollection.Contains(value)) ViewCollection.Add(value);
                OnDataSourceChanged(this, EventArgs.Empty);
            }
        }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is BindingSource oldSource) oldSource.DataSourceChanged -= OnDataSourceChanged;
                _dataSource = value;
                if (value is BindingSource newSource) newSource.DataSourceChanged += OnDataSourceChanged;
                Table.DataSource = value;
                OnDataSourceChanged(this, EventArgs.Empty);
            }
        }

        private void OnDataSourceChanged(object sender, EventArgs e) => (MainView as GridView)?.OnDataSourceChanged();

        /// <summary>Recreates the table's columns from the main view.</summary>
        internal void Rebuild()
        {
            if (_initLevel == 0) (MainView as GridView)?.BuildColumns();
        }

        void ISupportInitialize.BeginInit() => _initLevel++;

        void ISupportInitialize.EndInit()
        {
            if (_initLevel > 0) _initLevel--;
            Rebuild();
        }
    }

    public class ViewCollection : Collection<BaseView>
    {
        private readonly GridControl _grid;

        internal ViewCollection(GridControl grid) { _grid = grid; }

        public void AddRange(BaseView[] views)
        {
            foreach (var view in views) Add(view);
        }

        protected override void InsertItem(int index, BaseView item)
        {
            base.InsertItem(index, item);
            if (item.GridControl != _grid) item.GridControl = _grid;
        }
    }

    public class GridSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }

        /// <summary>The summary of the rows' FieldName values.</summary>
        public object Calculate(IEnumerable<object> rows)
        {
            if (SummaryType == SummaryItemType.Count) return rows.Count();
            var values = rows.Select(r => DataHelper.GetValue(r, FieldName)).Where(v => v != null && !(v is DBNull)).ToList();
            switch (SummaryType)
            {
                case SummaryItemType.Sum: return values.Sum(v => Convert.ToDecimal(v));
                case SummaryItemType.Average: return values.Count == 0 ? 0m : values.Average(v => Convert.ToDecimal(v));
                case SummaryItemType.Min: return values.Min();
                case SummaryItemType.Max: return values.Max();
                default: return null;
            }
        }

        public string GetDisplayText(IEnumerable<object> rows)
        {
            var value = Calculate(rows);
            return value == null ? "" : string.Format(string.IsNullOrEmpty(DisplayFormat) ? "{0}" : DisplayFormat, value);
        }
    }

    public class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem() { }

        public GridColumnSummaryItem(SummaryItemType summaryType, string fieldName, string displayFormat)
        {
            SummaryType = summaryType;
            FieldName = fieldName;
            DisplayFormat = displayFormat;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";
    }

    public class GridColumnSummaryItemCollection : Collection<GridSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items)
        {
            foreach (var item in items) Add(item);
        }
    }

    /// <summary>A column shows the rows' FieldName value (a property path) under Caption, formatted by DisplayFormat.</summary>
    public class GridColumn
    {
        private bool _visible;
        private int _visibleIndex = -1, _width = 75;
        private string _caption, _fieldName = "";

        internal GridView View { get; set; }

        public string Name { get; set; }
        public string Caption { get => _caption; set { _caption = value; Changed(); } }
        public string FieldName { get => _fieldName; set { _fieldName = value ?? ""; Changed(); } }
        public bool Visible { get => _visible; set { _visible = value; Changed(); } }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; Changed(); } }
        public int Width { get => _width; set { _width = value; Changed(); } }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        public UnboundColumnType UnboundType { get; set; }

        private void Changed() => View?.GridControl?.Rebuild();
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView _view;

        internal GridColumnCollection(GridView view) { _view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            _view.GridControl?.Rebuild();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            _view.GridControl?.Rebuild();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl _grid;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get => _grid;
            set
            {
                if (_grid == value) return;
                _grid = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                OnGridControlChanged();
            }
        }

        protected virtual void OnGridControlChanged() { }

        void ISupportInitialize.BeginInit() => (GridControl as ISupportInitialize)?.BeginInit();
        void ISupportInitialize.EndInit() => (GridControl as ISupportInitialize)?.EndInit();
    }

}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }

    public class GridOptionsBehavior
    {
        public bool ReadOnly { get; set; }
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsView
    {
        internal Action Changed;
        private bool _showFooter;

        /// <summary>
        /// The stub stores this flag but never reads it, so no auto filter row is ever shown,
        /// whereas XtraGrid shows a filter row above the data rows when it is true.
        /// </summary>
        public bool ShowAutoFilterRow { get; set; }
        /// <summary>
        /// The stub stores this flag but never reads it, so no group panel is ever drawn, whereas
        /// XtraGrid shows its group panel above the column headers while this is true, which is the
        /// default.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        /// <summary>Shows the columns' summary items under the rows.</summary>
        public bool ShowFooter { get => _showFooter; set { _showFooter = value; Changed?.Invoke(); } }
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>
    /// Row handles are row indexes of the shown list (GridControl.InvalidRowHandle when there is none). Raises
    /// DoubleClick on a double-click of a row and RowStyle for each row drawn (its Appearance colours the row).
    /// </summary>
    public class GridView : BaseView
    {
        private int _focused = GridControl.InvalidRowHandle;
        private ICollectionView _collectionView;
        private IBindingList _list;
        private bool _syncing;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            OptionsView.Changed = () => GridControl?.Rebuild();
        }

        public event EventHandler DoubleClick;
        public event RowStyleEventHandler RowStyle;

        public GridColumnCollection Columns { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        /// <summary>
        /// The stub stores this mode but never reads it and has no row grouping at all, unlike
        /// XtraGrid, which groups rows and shows group footers according to this mode.
        /// </summary>
        public GroupFooterShowMode GroupFooterShowMode { get; set; }

        private System.Windows.Forms.DataGridView Table => GridControl?.Table;
        public int RowCount => Table?.RowCount ?? 0;

        public int FocusedRowHandle
        {
            get => _focused;
            set
            {
                var table = Table;
                if (table == null || value < 0 || value >= table.RowCount || table.Columns.Count == 0) return;
                var column = table.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
                if (column != null) table.CurrentCell = table.Rows[value].Cells[column.Index];
            }
        }

        public object GetRow(int rowHandle)
        {
            var table = Table;
            return table != null && rowHandle >= 0 && rowHandle < table.RowCount ? table.Rows[rowHandle].DataBoundItem : null;
        }


        /// <summary>Reads the rows again from the data source.</summary>
        public void RefreshData()
        {
            (GridControl?.DataSource as BindingSource)?.ResetBindings(false);
            Table?.Invalidate();
            GridControl?.Footer.Invalidate();
        }

        private IEnumerable<object> Rows() => DataHelper.Rows(GridControl?.DataSource);

        protected override void OnGridControlChanged()
        {
            var table = Table;
            if (table == null) return;
            table.CurrentCellChanged += (s, e) => UpdateFocusedRow();
            table.DataBindingComplete += (s, e) => { UpdateFocusedRow(); GridControl.Footer.Invalidate(); };
            // DoubleClick is raised here only for a double-click on a data cell. XtraGrid raises
            // its DoubleClick for a double-click anywhere in the view, including the column
            // headers and empty space, so its handlers usually check the hit location themselves.
            table.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) DoubleClick?.Invoke(this, EventArgs.Empty); };
            table.CellFormatting += OnCellFormatting;
            table.ColumnWidthChanged += (s, e) => GridControl.Footer.Invalidate();
            table.Scroll += (s, e) => GridControl.Footer.Invalidate();
            GridControl.Footer.Paint += OnFooterPaint;
            GridControl.Rebuild();
        }

        internal void OnDataSourceChanged()
        {
            if (_collectionView != null) _collectionView.CurrentChanged -= OnCurrentItemChanged;
            var source = GridControl?.DataSource;
            _collectionView = source as ICollectionView ?? (source as BindingSource)?.List as ICollectionView;
            if (_collectionView != null) _collectionView.CurrentChanged += OnCurrentItemChanged;
            if (_list != null) _list.ListChanged -= OnListChanged;
            _list = source as IBindingList;
            if (_list != null) _list.ListChanged += OnListChanged;
            GridControl?.Rebuild();
            OnCurrentItemChanged(this, EventArgs.Empty);
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => GridControl?.Footer.Invalidate();

        private void OnCurrentItemChanged(object sender, EventArgs e)
        {
            var table = Table;
            if (_syncing || _collectionView?.CurrentItem == null || table == null) return;
            for (int i = 0; i < table.RowCount; i++)
            {
                if (!ReferenceEquals(table.Rows[i].DataBoundItem, _collectionView.CurrentItem)) continue;
                _syncing = true;
                try { FocusedRowHandle = i; }
                finally { _syncing = false; }
                break;
            }
        }

        private void UpdateFocusedRow()
        {
            var table = Table;
            int handle = table?.CurrentCell != null ? table.CurrentCell.RowIndex : GridControl.InvalidRowHandle;
            if (handle == _focused) return;
            _focused = handle;
            var row = GetRow(handle);
            if (!_syncing && row != null && _collectionView != null && !ReferenceEquals(_collectionView.CurrentItem, row))
            {
                _syncing = true;
                try { _collectionView.MoveCurrentTo(row); }
                finally { _syncing = false; }
            }
        }

        internal void BuildColumns()
        {
            var table = Table;
            if (table == null) return;
            var properties = ListBindingHelper.GetListItemProperties(GridControl.DataSource);
            bool readOnly = OptionsBehavior.ReadOnly || !OptionsBehavior.Editable;
            table.Columns.Clear();
            // Visible and VisibleIndex are independent in this stub: a visible column whose
            // VisibleIndex is -1 is still shown, after all the indexed columns. In XtraGrid the
            // two are linked, so a VisibleIndex of -1 hides the column.
            foreach (var column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
            {
                var type = properties.Find(column.FieldName, true)?.PropertyType;
                type = Nullable.GetUnderlyingType(type ?? typeof(object)) ?? type;
                bool check = column.UnboundType == UnboundColumnType.Boolean || type == typeof(bool);
                DataGridViewColumn gridColumn = check ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                gridColumn.Name = column.Name ?? column.FieldName;
                gridColumn.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
                gridColumn.DataPropertyName = column.FieldName.Contains(".") ? "" : column.FieldName;
                gridColumn.Width = column.Width > 0 ? column.Width : 75;
                gridColumn.ReadOnly = readOnly || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly;
                gridColumn.SortMode = DataGridViewColumnSortMode.Automatic;
                gridColumn.Tag = column;
                // Without a FormatString, a DateTime column gets a fixed day.month.year pattern
                // here, whereas XtraGrid shows such values with the current culture's short date
                // format.
                gridColumn.DefaultCellStyle.Format = !string.IsNullOrEmpty(column.DisplayFormat.FormatString) ? column.DisplayFormat.FormatString
                    : type == typeof(DateTime) ? "dd.MM.yyyy" : "";
                table.Columns.Add(gridColumn);
            }
            table.ReadOnly = readOnly;
            table.AutoSizeColumnsMode = table.Columns.Cast<DataGridViewColumn>().Sum(c => c.Width) < table.ClientSize.Width
                ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            GridControl.Footer.Visible = OptionsView.ShowFooter;
            GridControl.Footer.Invalidate();
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var column = Table.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column != null && column.FieldName.Contains("."))
            {
                var value = DataHelper.GetValue(GetRow(e.RowIndex), column.FieldName);
                e.Value = value == null ? "" : value is IFormattable f && !string.IsNullOrEmpty(e.CellStyle.Format) ? f.ToString(e.CellStyle.Format, null) : value.ToString();
                e.FormattingApplied = true;
            }
            // RowStyle is raised from CellFormatting, so it fires once for every formatted cell of
            // a row rather than once per row as in XtraGrid. Only the back and fore colours of its
            // Appearance are applied; any other appearance settings, such as a font, are ignored.
            if (RowStyle == null) return;
            var args = new RowStyleEventArgs(e.RowIndex);
            RowStyle(this, args);
            if (!args.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = args.Appearance.BackColor;
            if (!args.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = args.Appearance.ForeColor;
        }

        private void OnFooterPaint(object sender, PaintEventArgs e)
        {
            var table = Table;
            var rows = Rows().ToList();
            foreach (DataGridViewColumn gridColumn in table.Columns)
            {
                if (!(gridColumn.Tag is GridColumn column) || column.Summary.Count == 0) continue;
                var bounds = table.GetColumnDisplayRectangle(gridColumn.Index, false);
                if (bounds.Width == 0) continue;
                string text = string.Join("  ", column.Summary.Select(s => s.GetDisplayText(rows)));
                int width = Math.Max(bounds.Width, TextRenderer.MeasureText(text, table.Font).Width + 6);
                var cell = new Rectangle(bounds.Right - width, 2, width, GridControl.Footer.Height - 4);
                ControlPaint.DrawBorder3D(e.Graphics, cell, Border3DStyle.SunkenOuter);
                TextRenderer.DrawText(e.Graphics, text, table.Font, cell, table.ForeColor,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}

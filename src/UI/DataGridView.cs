using DevExpress.XtraGrid.Views.Grid;

namespace IS.DaldeNia.UI
{
    /// <summary>Представление таблицы DataGridControl (имя в пространстве IS.DaldeNia.UI, чтобы не спорить с WinForms DataGridView).</summary>
    public class DataGridView : GridView { }
}

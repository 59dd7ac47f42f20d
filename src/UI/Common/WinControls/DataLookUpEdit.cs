using DevExpress.XtraEditors;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>Выпадающий список строк источника данных (EditValue — строка, если ValueMember не задан).</summary>
    public class DataLookUpEdit : LookUpEdit { }
}

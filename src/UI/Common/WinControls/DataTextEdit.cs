using DevExpress.XtraEditors;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>Текстовое поле формы редактирования, привязываемое к свойству записи.</summary>
    public class DataTextEdit : TextEdit { }
}

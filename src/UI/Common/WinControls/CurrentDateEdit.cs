using System;
using DevExpress.XtraEditors;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>Поле даты, которое открывается с сегодняшней датой.</summary>
    public class CurrentDateEdit : DateEdit
    {
        public CurrentDateEdit()
        {
            EditValue = DateTime.Today;
        }
    }
}

/*
 * Builds WinForms pieces for the payment forms. Grid turns column specs into a read-only
 * DataGridControl, and Toolbar puts a DataBarManager over a host control. Link binds a DevExpress
 * editor to a named property by reflection, in both directions. Caption makes a label for a row of
 * editors.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.UI.Common.WinControls;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>Построение таблиц, панелей инструментов и привязок форм платежных документов.</summary>
    internal static class PaymentFormHelper
    {
        /// <summary>Таблица только для чтения; столбец — "Поле|Заголовок" или "Поле|Заголовок|ширина".</summary>
        public static DataGridControl Grid(params string[] columns)
        {
            var view = new GridView();
            view.OptionsBehavior.Editable = false;
            view.OptionsView.ShowGroupPanel = false;
            for (int i = 0; i < columns.Length; i++)
            {
                // "Amount|Сумма|120" gives FieldName Amount, Caption Сумма, Name colAmount and
                // Width 120; without the third part Width is 0. A spec with no '|' makes part[1]
                // throw.
                var part = columns[i].Split('|');
                view.Columns.Add(new GridColumn { FieldName = part[0], Caption = part[1], Name = "col" + part[0], Visible = true, VisibleIndex = i, Width = part.Length > 2 ? int.Parse(part[2]) : 0 });
            }
            var grid = new DataGridControl { Dock = DockStyle.Fill };
            // The view is set before the grid is returned, because DataGridControl.ViewModel reads
            // MainView when it is assigned.
            grid.MainView = view;
            return grid;
        }

        /// <summary>Панель инструментов поверх содержимого host (добавлять после остальных элементов host).</summary>
        public static DataBarManager Toolbar(Control host)
        {
            return new DataBarManager { Form = host };
        }

        /// <summary>
        /// Связывает редактор со свойством модели представления: значение свойства показывается и при его смене,
        /// ввод пишется в свойство сразу или, при onLeave, при уходе из редактора.
        /// </summary>
        public static T Link<T>(T edit, INotifyPropertyChanged model, string property, bool onLeave = false) where T : BaseEdit
        {
            // An unknown property name gives null here, and the first show() then throws.
            var info = model.GetType().GetProperty(property);
            // Setting EditValue raises EditValueChanged. While showing is true, write ignores
            // that, so a value read from the model is not written straight back; finally clears
            // the flag even if the getter throws.
            bool showing = false;
            Action show = () =>
            {
                showing = true;
                try { edit.EditValue = info.GetValue(model); }
                finally { showing = false; }
            };
            show();
            // The handler stays on the model for its lifetime; disposed editors are only skipped.
            model.PropertyChanged += (s, e) => { if (e.PropertyName == property && !edit.IsDisposed) show(); };
            // A property without a public setter is bound one way only.
            if (!info.CanWrite || info.GetSetMethod() == null) return edit;
            EventHandler write = (s, e) =>
            {
                if (showing) return;
                var type = Nullable.GetUnderlyingType(info.PropertyType) ?? info.PropertyType;
                var value = edit.EditValue;
                // Null and values already of the property's type pass unchanged. Others are
                // converted to the underlying type: decimal 5 for an int? property becomes 5.
                info.SetValue(model, value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
            };
            // With onLeave, the model sees one write when focus leaves instead of one per edit.
            if (onLeave) edit.Leave += write;
            else edit.EditValueChanged += write;
            return edit;
        }

        public static Label Caption(string text)
        {
            // The larger top margin moves the text down.
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) };
        }
    }
}

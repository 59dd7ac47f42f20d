/*
 * Static helpers that build reference-book windows in code. BuildList turns field-and-caption
 * strings into a read-only DevExpress grid view, docks the grid, an optional filter panel and a
 * toolbar on the form, and hands the form to the bar manager. BuildEdit lays out captioned editors
 * in fixed-height rows above the buttons and sizes the form to fit; Attach then applies the
 * model's read-only flag, gives the buttons the model and sets the record source. The remaining
 * methods create or bind single editors.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>
    /// Разметка окон справочников: у списка панель инструментов, необязательная панель фильтра и таблица;
    /// у формы редактирования поля с подписями одно под другим и кнопки ОК/Отмена.
    /// </summary>
    internal static class RefBookLayout
    {
        /// <summary>Колонки таблицы задаются строками «Поле|Заголовок».</summary>
        public static void BuildList<T>(Form form, string title, DataGridControl grid, DataBarManager bars, Control filter, params string[] columns)
        {
            var view = new DataGridView();
            // Each spec becomes a column named col plus the field, shown at its position and not
            // editable. A spec without a bar throws, and any part after the caption is ignored.
            view.Columns.AddRange(columns.Select((c, i) =>
            {
                var parts = c.Split('|');
                var column = new GridColumn { FieldName = parts[0], Caption = parts[1], Name = "col" + parts[0], Visible = true, VisibleIndex = i };
                column.OptionsColumn.AllowEdit = false;
                return column;
            }).ToArray());
            view.OptionsBehavior.ReadOnly = true;
            view.OptionsView.ShowAutoFilterRow = true;
            view.OptionsView.ShowGroupPanel = false;
            // A type as DataSource makes the BindingSource an empty list typed as T until data
            // arrives.
            grid.DataSource = new BindingSource { DataSource = typeof(T) };
            // The view is registered both ways: as the grid's main view and in its view
            // collection, with the grid as its owner.
            grid.MainView = view;
            grid.ViewCollection.AddRange(new BaseView[] { view });
            view.GridControl = grid;
            grid.Dock = DockStyle.Fill;

            var top = new BarDockControl { Dock = DockStyle.Top, CausesValidation = false };
            bars.Bars.AddRange(new[] { new Bar { BarName = "Toolbox", Text = "Toolbox", DockStyle = BarDockStyle.Top } });
            bars.DockControls.Add(top);

            form.Text = title;
            form.ClientSize = new Size(800, 500);
            // Added in reverse of docking order: the toolbar dock control goes last so it takes
            // the top edge first, an optional filter sits under it, and the grid fills the rest.
            form.Controls.Add(grid);
            if (filter != null)
            {
                filter.Dock = DockStyle.Top;
                form.Controls.Add(filter);
            }
            form.Controls.Add(top);
            bars.Form = form;
        }

        /// <summary>Панель фильтра над таблицей: подпись и поле.</summary>
        public static PanelControl Filter(string caption, Control editor, int editorWidth)
        {
            var panel = new PanelControl { Height = 40 };
            var label = new LabelControl { Text = caption, Location = new Point(12, 12) };
            panel.Controls.Add(label);
            // The editor starts 12 pixels right of the measured caption, so a caption 60 pixels
            // wide puts it at x = 84. With no caption it takes the label's x of 12.
            if (!string.IsNullOrEmpty(caption)) editor.Location = new Point(24 + TextRenderer.MeasureText(caption, label.Font).Width, 9);
            else editor.Location = new Point(12, 9);
            editor.Size = new Size(editorWidth, 20);
            panel.Controls.Add(editor);
            return panel;
        }

        /// <summary>Форма редактирования: строки «подпись — поле», снизу кнопки.</summary>
        public static LayoutControl BuildEdit(Form form, string title, EditFormButtonsControl buttons, params (string Caption, Control Editor)[] rows)
        {
            const int width = 460, height = 26;
            var layout = new LayoutControl { Dock = DockStyle.Fill, Root = new LayoutControlGroup { GroupBordersVisible = false, TextVisible = false } };
            // Row i sits at y = i × 26 and is 460 pixels wide. BaseEdit editors take their style
            // from the layout, and an empty caption hides the caption area.
            for (int i = 0; i < rows.Length; i++)
            {
                var editor = rows[i].Editor;
                if (editor is BaseEdit edit) edit.StyleController = layout;
                layout.Controls.Add(editor);
                layout.Root.Items.Add(new LayoutControlItem
                {
                    Control = editor,
                    Text = rows[i].Caption,
                    TextVisible = !string.IsNullOrEmpty(rows[i].Caption),
                    TextAlignMode = TextAlignModeItem.CustomSize,
                    TextSize = new Size(140, 13),
                    Location = new Point(0, i * height),
                    Size = new Size(width, height)
                });
            }
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 40;
            form.Text = title;
            // Client size is 480 wide and rows × 26 + 60 high; for example, three rows give 138
            // pixels.
            form.ClientSize = new Size(width + 20, rows.Length * height + 20 + buttons.Height);
            // The layout is added before the buttons, so the buttons dock to the bottom first and
            // the layout fills the rest.
            form.Controls.Add(layout);
            form.Controls.Add(buttons);
            return layout;
        }

        /// <summary>Поле пишет значение в запись сразу при изменении.</summary>
        public static TEdit Bind<TEdit>(this TEdit editor, object source, string member) where TEdit : BaseEdit
        {
            // Formatting is enabled, and the record is updated on every change of EditValue rather
            // than on validation.
            editor.DataBindings.Add(new Binding("EditValue", source, member, true, DataSourceUpdateMode.OnPropertyChanged));
            return editor;
        }

        /// <summary>Привязка к модели редактирования: только чтение в режиме просмотра, кнопки, источник записи.</summary>
        public static void Attach(IAbstractEditViewModel vm, object model, LayoutControl layout, EditFormButtonsControl buttons, BindingSource modelSource)
        {
            layout.OptionsView.IsReadOnly = vm.IsReadOnly ? DefaultBoolean.True : DefaultBoolean.False;
            buttons.ViewModel = vm;
            modelSource.DataSource = model;
        }

        public static DataLookUpEdit LookUp(object dataSource, string displayMember, string valueMember = null)
        {
            var edit = new DataLookUpEdit();
            edit.Properties.DataSource = dataSource;
            edit.Properties.DisplayMember = displayMember;
            edit.Properties.ValueMember = valueMember;
            // No header row, and a null value shows as empty text.
            edit.Properties.ShowHeader = false;
            edit.Properties.NullText = "";
            edit.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
            return edit;
        }

        public static ComboBoxEdit Combo(System.Collections.ICollection items)
        {
            var edit = new ComboBoxEdit();
            edit.Properties.Items.AddRange(items);
            // Values can only be picked from the list, not typed.
            edit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            edit.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
            return edit;
        }

        public static CheckEdit Check(string caption)
        {
            var edit = new CheckEdit();
            edit.Properties.Caption = caption;
            return edit;
        }
    }
}

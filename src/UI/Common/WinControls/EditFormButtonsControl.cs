/*
 * A button strip whose buttons act only when an edit model is assigned. Without a model, both
 * clicks do nothing here, so a host such as AbstractDataWinForm adds its own handlers. The
 * ViewModel setter reads IsReadOnly once, so a later change of that flag does not update the
 * buttons.
 */
using System.Windows.Forms;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>
    /// Кнопки «ОК» и «Отмена» внизу формы. С моделью редактирования: ОК сохраняет и закрывает (через модель),
    /// «Отмена» закрывает без сохранения; в режиме просмотра ОК скрыта.
    /// </summary>
    public class EditFormButtonsControl : UserControl
    {
        public Button btnOk;
        public Button btnCancel;
        private IAbstractEditViewModel _viewModel;

        public EditFormButtonsControl()
        {
            // Both buttons are anchored right at fixed positions in the 400-pixel strip, so they
            // stay at its right edge when the strip is resized.
            btnOk = new Button { Text = "ОК", Size = new System.Drawing.Size(90, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnCancel = new Button { Text = "Отмена", Size = new System.Drawing.Size(90, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            Size = new System.Drawing.Size(400, 40);
            btnCancel.Location = new System.Drawing.Point(300, 8);
            btnOk.Location = new System.Drawing.Point(204, 8);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // OK does not close the form itself; closing is left to the model's SaveAndExit.
            btnOk.Click += (s, e) => _viewModel?.SaveAndExit();
            btnCancel.Click += (s, e) =>
            {
                var form = FindForm();
                // The form closes only when a model is set, and its DialogResult is Cancel, so a
                // ShowDialog caller treats it as not saved.
                if (_viewModel != null && form != null)
                {
                    form.DialogResult = DialogResult.Cancel;
                    form.Close();
                }
            };
        }

        public IAbstractEditViewModel ViewModel
        {
            set
            {
                _viewModel = value;
                // With no model, OK stays visible. A read-only model hides OK and relabels the
                // other button "Закрыть".
                btnOk.Visible = value == null || !value.IsReadOnly;
                btnCancel.Text = value != null && value.IsReadOnly ? "Закрыть" : "Отмена";
            }
        }
    }
}

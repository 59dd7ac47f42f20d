/*
 * A base for list screens hosted in a form. On load it gives its Text to a form that has no title
 * and focuses the first grid. It shows messages through MdiManager, titled with the screen's Text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>Экран списка, встраиваемый в окно: сообщения, заголовок окна (Text) и таблицы экрана.</summary>
    public class AbstractDataWinControl<T> : UserControl, IView
    {
        /// <summary>Таблицы экрана; по умолчанию — все DataGridControl на нем.</summary>
        protected virtual List<DataGridControl> ListDataGridControls
        {
            // The list is recomputed on every read by walking the whole control tree, so grids
            // added after construction are found too.
            get { return All(this).ToList(); }
        }

        /// <summary>Заголовок экрана, который получает окно без своего заголовка.</summary>
        protected new virtual string Text
        {
            // OnLoad and ShowMessage read this property, so an override changes both the form
            // title and the message captions.
            get { return base.Text; }
        }

        private static IEnumerable<DataGridControl> All(Control parent)
        {
            // Depth first in Controls order: each grid is returned before any grids nested inside
            // it.
            foreach (Control child in parent.Controls)
            {
                if (child is DataGridControl grid) yield return grid;
                foreach (var inner in All(child)) yield return inner;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var form = FindForm();
            // Only an empty form title is replaced; a title set by the form itself is kept.
            if (form != null && string.IsNullOrEmpty(form.Text)) form.Text = Text;
            // A screen without a grid focuses nothing.
            ListDataGridControls.FirstOrDefault()?.Focus();
        }

        public MessageBoxResult ShowMessage(string text, MessageBoxButton button, MessageBoxImage image)
        {
            // An empty caption falls back to "Сообщение".
            return ShowMessage(text, string.IsNullOrEmpty(Text) ? "Сообщение" : Text, button, image);
        }

        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MdiManager.ShowMessage(text, caption, button, image);
        }
    }
}

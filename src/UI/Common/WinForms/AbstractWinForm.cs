/*
 * The base window for the program: it opens centered on its parent and shows messages through
 * MdiManager, titled with the form's caption or "Сообщение" when the caption is empty.
 */
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>Окно программы: сообщения пользователю с заголовком окна.</summary>
    public class AbstractWinForm : Form, IView
    {
        public AbstractWinForm()
        {
            // CenterParent applies to the modal ShowDialog calls with an owner that the derived
            // forms make.
            StartPosition = FormStartPosition.CenterParent;
        }

        public MessageBoxResult ShowMessage(string text, MessageBoxButton button, MessageBoxImage image)
        {
            return ShowMessage(text, string.IsNullOrEmpty(Text) ? "Сообщение" : Text, button, image);
        }

        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            return MdiManager.ShowMessage(text, caption, button, image);
        }
    }
}

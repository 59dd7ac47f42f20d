/*
 * Opens child forms inside the main window and routes user messages. ShowMessage writes each
 * message to Trace as caption and text, then returns whatever the replaceable Answer delegate
 * returns, which by default is a Windows Forms message box.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>Главное окно программы: дочерние окна и сообщения пользователю.</summary>
    public static class MdiManager
    {
        public static Form MainWindow { get; set; }

        /// <summary>Кто отвечает на сообщения: окно сообщения Windows Forms (тесты подставляют свой ответ).</summary>
        public static Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> Answer = AskUser;

        public static void ShowChild(Form form)
        {
            // A form becomes an MDI child only if a main window is set, is an MDI container and is
            // not the form itself; otherwise it opens as a top-level window.
            if (MainWindow != null && MainWindow.IsMdiContainer && !ReferenceEquals(form, MainWindow))
                form.MdiParent = MainWindow;
            form.Show();
            form.Activate();
        }

        public static void ShowMessage(string text)
        {
            ShowMessage(text, "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            Trace.WriteLine(caption + ": " + text);
            return Answer(text, caption, button, image);
        }

        private static MessageBoxResult AskUser(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            // A disposed main window cannot own the box, so the box is then shown without an
            // owner.
            var owner = MainWindow != null && !MainWindow.IsDisposed ? MainWindow : null;
            return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(owner, text, caption, (MessageBoxButtons)button, (MessageBoxIcon)image);
        }
    }
}

/*
 * Starts the desktop client: sets Russian culture for existing and future threads, shows UI-thread
 * exceptions in a message box, sets the connection string and signs in the configured inspector,
 * and opens the main window only if both steps succeed. Any failure there shows a message, sets
 * exit code 1 and returns without a window.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI;
using IS.DaldeNia.UI.Common;

namespace IS.DaldeNia
{
    public static class Program
    {
        /// <summary>
        /// Подключение к базе из настроек, вход инспектора, указанного в настройке Inspector (без пароля),
        /// и главное окно.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var russian = CultureInfo.GetCultureInfo("ru-RU");
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = russian;
            // The default culture covers threads created later; the current thread already exists
            // and has to be set separately.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = russian;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (s, e) =>
                MdiManager.ShowMessage(e.Exception.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
            try
            {
                UnitOfWork.ConnectionString = ClientOptionManager.ConnectionString;
                // Checking here turns a missing setting into the same sign-in error message as any
                // other startup failure.
                if (string.IsNullOrEmpty(UnitOfWork.ConnectionString))
                    throw new InvalidOperationException("В настройках не указана строка подключения ConnectionString.");
                Current.SignIn(ClientOptionManager.Inspector);
            }
            catch (Exception ex)
            {
                MdiManager.ShowMessage("Вход в программу не выполнен: " + ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.ExitCode = 1;
                return;
            }
            Application.Run(new MainForm());
        }
    }
}

/*
 * Builds the main MDI window and its menu, which opens the payment module's reference books,
 * receipts, payment documents and reports as child windows. Every menu action goes through Item,
 * which catches any exception thrown while opening a screen and shows its message instead of
 * letting it leave the click handler. Reference books and lists start in view mode through Open,
 * while reports are shown directly through MdiManager. The constructor registers the form as
 * MdiManager.MainWindow, and disposal clears that registration only if it still points at this
 * form.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Payment.WinForms;

namespace IS.DaldeNia.UI
{
    /// <summary>Главное окно: меню экранов модуля платежей; экраны открываются дочерними окнами.</summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            // The caption reads the current inspector and inspectorate, so Current must be filled
            // before this form is created.
            Text = string.Format("ИС ДалДения — Платежи — {0}, {1}", Current.Inspector.ShortName, Current.Inspectorate.Name);
            IsMdiContainer = true;
            WindowState = FormWindowState.Maximized;
            Size = new System.Drawing.Size(1024, 700);

            var menu = new MenuStrip();
            var books = new ToolStripMenuItem("Справочники");
            books.DropDownItems.Add(Item("БИК", () => Open(new BicDataWinForm())));
            books.DropDownItems.Add(Item("КБК", () => Open(new KbkDataWinForm())));
            books.DropDownItems.Add(Item("ОКТМО", () => Open(new OkatoDataWinForm())));
            books.DropDownItems.Add(Item("Виды платных действий", () => Open(new PaidActionTypeDataWinForm())));
            books.DropDownItems.Add(Item("Типы платежных документов", () => Open(new PaymentDocumentTypeDataWinForm())));
            books.DropDownItems.Add(Item("Категории QR-кодов", () => Open(new CategoryOperationDataWinForm())));
            menu.Items.Add(books);
            menu.Items.Add(Item("Квитанции", () => Open(new ClaimCheckDataWinForm())));
            menu.Items.Add(Item("Платежные документы", () => Open(new PaymentDocumentDataWinForm())));
            var reports = new ToolStripMenuItem("Отчеты");
            foreach (var report in PaymentReportWinForm.OfferedReports)
            {
                // Type and Title are read once, while the menu is built, and the lambda captures
                // these locals rather than the report object.
                var type = report.Type;
                var title = report.Title;
                reports.DropDownItems.Add(Item(title, () => MdiManager.ShowChild(new PaymentReportWinForm(type) { Text = title })));
            }
            menu.Items.Add(reports);
            var windows = new ToolStripMenuItem("Окна");
            menu.Items.Add(windows);
            // With MdiWindowListItem set, WinForms lists the open child windows under "Окна" by
            // itself.
            menu.MdiWindowListItem = windows;
            MainMenuStrip = menu;
            Controls.Add(menu);
            MdiManager.MainWindow = this;
            // The check stops this form from clearing the registration if another form has since
            // become MdiManager.MainWindow.
            Disposed += (s, e) => { if (MdiManager.MainWindow == this) MdiManager.MainWindow = null; };
        }

        private static ToolStripMenuItem Item(string text, Action open)
        {
            return new ToolStripMenuItem(text, null, (s, e) =>
            {
                try
                {
                    open();
                }
                catch (Exception ex)
                {
                    // Only the top-level exception message is shown; inner exceptions are not
                    // included.
                    MdiManager.ShowMessage(ex.Message, "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// Opens the form in view mode with no extra properties; every reference-book and list
        /// entry in the menu goes through here.
        /// </summary>
        private static void Open<T>(IExecutableDataForm<T> form)
        {
            form.Execute(DataFormExecuteType.View, null);
        }
    }
}

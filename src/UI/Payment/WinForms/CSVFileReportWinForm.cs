/*
 * Dialog that exports receipts issued and payments made within a date range into two csv files.
 * Changing a date suggests file names in the output folder, which the user may replace through
 * save dialogs. Export checks the range and both paths, reads both sets within one UnitOfWork,
 * turns payments into buffer rows while the progress bar follows each processed row, and passes
 * both lists to InvokerCSVCreater to write the files. The export button is disabled for the run
 * and re-enabled however it ends.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    /// <summary>
    /// Выгрузка для Образцовска: квитанции, выданные за период, и платежи, оплаченные за период, в два csv-файла.
    /// </summary>
    public class CSVFileReportWinForm : AbstractWinForm
    {
        private readonly DateTimePicker dtFrom = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly DateTimePicker dtTo = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly TextBox tbClaimFile = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox tbPaymentFile = new TextBox { Dock = DockStyle.Fill };
        private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Fill };
        private readonly Button btnExport = new Button { Text = "Выгрузить", AutoSize = true };

        public CSVFileReportWinForm()
        {
            Text = "Выгрузка csv файла для Образцовска";
            ClientSize = new System.Drawing.Size(620, 190);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            // The default period runs from the first day of the current month to today, e.g. on
            // the 17th it covers the 1st to the 17th.
            dtFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtTo.Value = DateTime.Today;
            // A change to either date rewrites both paths, replacing any path the user typed or
            // picked.
            dtFrom.ValueChanged += (s, e) => SuggestFiles();
            dtTo.ValueChanged += (s, e) => SuggestFiles();
            // Called once here so both text boxes are filled before the form is shown.
            SuggestFiles();

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            var period = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
            period.Controls.AddRange(new Control[] { dtFrom, new Label { Text = "по", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, dtTo });
            AddRow(table, "Период с", period, null);
            AddRow(table, "Файл квитанций", tbClaimFile, Browse(tbClaimFile));
            AddRow(table, "Файл платежей", tbPaymentFile, Browse(tbPaymentFile));
            AddRow(table, "", progress, null);
            var btnClose = new Button { Text = "Закрыть", AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { btnClose, btnExport });
            // RowCount already counts the rows added by AddRow, so the buttons go into the next
            // free row and span all three columns.
            table.Controls.Add(buttons, 0, table.RowCount);
            table.SetColumnSpan(buttons, 3);
            Controls.Add(table);
            CancelButton = btnClose;
            btnExport.Click += (s, e) => Export();
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control editor, Control button)
        {
            // Post-increment returns the count before the call, so the first row is 0 and each
            // call adds one.
            int row = table.RowCount++;
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(editor, 1, row);
            if (button != null) table.Controls.Add(button, 2, row);
        }

        private Button Browse(TextBox target)
        {
            var button = new Button { Text = "...", Width = 30 };
            button.Click += (s, e) =>
            {
                // The dialog opens with the current text as its file name, so browsing starts from
                // the suggested path.
                using (var dialog = new SaveFileDialog { Filter = "Файлы csv (*.csv)|*.csv", FileName = target.Text })
                    if (dialog.ShowDialog(this) == DialogResult.OK) target.Text = dialog.FileName;
            };
            return button;
        }

        private void SuggestFiles()
        {
            // Both dates are formatted as yyyyMMdd and joined by a hyphen, so each file name
            // carries its period, e.g. Квитанции_<from>-<to>.csv.
            string period = dtFrom.Value.ToString("yyyyMMdd") + "-" + dtTo.Value.ToString("yyyyMMdd");
            tbClaimFile.Text = Path.Combine(ClientOptionManager.OutputFolder, "Квитанции_" + period + ".csv");
            tbPaymentFile.Text = Path.Combine(ClientOptionManager.OutputFolder, "Платежи_" + period + ".csv");
        }

        // Создатели файлов сами добавляют ".csv".
        private static string WithoutExtension(string path)
        {
            // Trimming first keeps surrounding spaces out of the name; only the last extension is
            // dropped, e.g. "out\Платежи.csv" becomes "out\Платежи", and a bare file name comes
            // back as just the name, since its directory part is empty.
            path = path.Trim();
            return Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path));
        }

        private void Export()
        {
            // Only the dates are compared, so the same day at both ends is accepted.
            if (dtFrom.Value.Date > dtTo.Value.Date)
            {
                ShowMessage("Начало периода позже его окончания.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (string.IsNullOrWhiteSpace(tbClaimFile.Text) || string.IsNullOrWhiteSpace(tbPaymentFile.Text))
            {
                ShowMessage("Укажите оба файла выгрузки.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            btnExport.Enabled = false;
            progress.Value = 0;
            try
            {
                // The upper bound is midnight starting the day after the chosen end, so the range
                // reaches past the start of the last day instead of stopping there.
                DateTime from = dtFrom.Value.Date, to = dtTo.Value.Date.AddDays(1);
                // Both DAOs share this unit of work, which is disposed when the export finishes or
                // throws.
                using (var unitOfWork = new UnitOfWork(false))
                {
                    var claims = new ClaimCheckDAO(unitOfWork).GetByOperationDate(from, to);
                    // ShowProgress is handed to the buffer creator, which reports to it as it
                    // processes the payments.
                    var payments = new PaymentsBufCreater(ShowProgress).CreatePaymentsBufList(new PaymentDAO(unitOfWork).GetByPaymentDate(from, to));
                    new InvokerCSVCreater().GenerateClaimFile(claims, payments, WithoutExtension(tbClaimFile.Text), WithoutExtension(tbPaymentFile.Text));
                    // The bar is set to full after the files are written, whatever the last
                    // callback reported.
                    progress.Value = progress.Maximum;
                    // The counts are the sizes of the lists read from the database.
                    MdiManager.ShowMessage(string.Format("Выгружено квитанций: {0}, платежей: {1}.\n{2}\n{3}",
                        claims.Count, payments.Count, tbClaimFile.Text, tbPaymentFile.Text));
                }
            }
            catch (Exception ex)
            {
                // One level of inner exception message is appended when present; deeper ones are
                // not shown.
                ShowMessage("Ошибка выгрузки: " + ex.Message + (ex.InnerException != null ? " " + ex.InnerException.Message : ""),
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Runs after success and after failure alike, so the button is not left disabled.
                btnExport.Enabled = true;
            }
        }

        // Создатель буфера сообщает номер обработанной строки с нуля.
        private void ShowProgress(int current, int total)
        {
            // Maximum is reset on each call, so the bar follows whatever total the creator
            // reports.
            progress.Maximum = total;
            // current starts at zero, so adding one gives rows done, e.g. current 4 of total 10
            // shows 5; Min keeps Value within Maximum, since a larger value makes ProgressBar
            // throw.
            progress.Value = Math.Min(current + 1, total);
            // The export runs on the UI thread, so without Update the bar would not repaint until
            // it finished.
            progress.Update();
        }
    }
}

/*
 * Runs each PaymentReportManager report against the seeded ReportData and checks the cells of the
 * saved workbook. A report announces its file with a message starting "Отчет сохранен: " followed
 * by a path. The constructor swaps MdiManager.Answer to record every message, and Saved takes the
 * latest such message, loads the file as an XML spreadsheet and maps (row, column) to text. Row,
 * RowOf and Num then read cells from that map. A report must therefore run in the same test before
 * Saved is called, and Saved always reads the latest one; Dispose restores the original Answer
 * after each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.ViewModel.Payment;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    /// <summary>
    /// Each report through PaymentReportManager on data of its own (a region with offices A1, A2 and the
    /// regional office, payers P1 and P2, 2031 operations, paid actions and documents), read back from the
    /// workbook the Excel stand-in saves.
    /// </summary>
    [Collection("db")]
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// Static, so the first test instance seeds the data and every later one reuses it; xUnit
        /// builds a new instance for each test.
        /// </summary>
        private static ReportData _data;
        /// <summary>
        /// One list per test, locked because a report's messages may arrive from its worker thread.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// A field initializer, so it captures the handler before the constructor replaces it;
        /// Dispose restores it.
        /// </summary>
        private readonly Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> _answer = MdiManager.Answer;
        /// <summary>
        /// Y1 and Y2 span the whole of 2031. Apr starts the second quarter: after the January and
        /// March documents, before the April operations.
        /// </summary>
        private static readonly DateTime Y1 = new DateTime(2031, 1, 1), Y2 = new DateTime(2031, 12, 31), Apr = new DateTime(2031, 4, 1);

        public ReportTests(TestDatabase db)
        {
            // Every message is recorded and answered with OK.
            MdiManager.Answer = (text, caption, button, image) => { lock (_messages) _messages.Add(text); return MessageBoxResult.OK; };
            // Seeds only when no earlier test has done so.
            _data = _data ?? new ReportData();
        }

        public void Dispose() => MdiManager.Answer = _answer;

        private ReportData D => _data;

        [Fact]
        public void ConsolidatedReportRanksTheRegionsOfficesAndStopsOnCancel()
        {
            var events = new List<PaymentReportManager.PaymentReportEventArgs>();
            PaymentReortStateHandler handler = (s, e) => events.Add(e);
            PaymentReportManager.PaymentReportEvent += handler;
            try
            {
                // The last argument, 77, comes back as ReportId in every event.
                PaymentReportManager.PrintReportOperationConsolidated(Y1, Y2, D.RegionCode, CancellationToken.None, "1", 2, 1, 1, 1, 77);
                // Three events for the region's two offices: progress counts 1 and 2, then the
                // finish event, still at 2.
                Assert.Equal(new int?[] { 1, 2, 2 }, events.Select(e => e.CountReaded).ToArray());
                Assert.True(events.Last().IsFinish && !events.Last().IsError && events.All(e => e.ReportId == 77));
                var s = Saved(1);
                // Rows 6 and 7 hold A1 and A2 by code and name, and row 8 is the total.
                Assert.Equal(new[] { D.C1.ToString(), "Отдел А " + D.S, D.C2.ToString(), "Отдел Б " + D.S, "Итого" }, new[] { s[(6, 1)], s[(6, 2)], s[(7, 1)], s[(7, 2)], s[(8, 2)] });
                // A1 has 2 inspectors and 4 operations summing 350 + 400 + 500 + 150 = 1400; its
                // last column, 1, compares with A2's 2.
                Assert.Equal(new[] { 2, 4, 1400, 2, 1, 1, 2, 0.5m, 6, 1 }, Row(s, 6, 12).Skip(2).Select(Num));
                // A2 has 1 inspector and 1 operation of 200.
                Assert.Equal(new[] { 1m, 1, 200, 0, 1, 0, 1, 0, 3, 2 }, Row(s, 7, 12).Skip(2).Select(Num));
                // The total row: 3 inspectors, 5 operations, 1400 + 200 = 1600.
                Assert.Equal(new[] { 3m, 5, 1600, 2, 2, 1 }, Row(s, 8, 8).Skip(2).Select(Num));

                events.Clear();
                var cancelled = new CancellationTokenSource();
                // Cancelled before the call, so the report stops at once.
                cancelled.Cancel();
                PaymentReportManager.PrintReportOperationConsolidated(Y1, Y2, D.RegionCode, cancelled.Token, "1", 1, 1, 1, 1);
                var finish = Assert.Single(events);
                Assert.True(finish.IsFinish && !finish.IsError);
                Assert.Contains("отменено", finish.Message);
                // The only message is the first run's save notice, so the cancelled run adds no
                // message.
                Assert.Single(_messages);
            }
            finally
            {
                // The event is static and would otherwise also receive later tests' reports.
                PaymentReportManager.PaymentReportEvent -= handler;
            }
        }

        [Fact]
        public void ConsolidatedReportFormRunsAgainAfterCancel()
        {
            using (var form = new PaymentReportWinForm(ReportType.OperationlConsolidated))
            {
                form.Show();
                // Private members of the form are reached by reflection through Field.
                System.Windows.Forms.Button cancel = Field(form, "editFormButtonsControl1").btnCancel;
                bool first = true;
                // Only on the first event does it press Cancel, marshalled to the UI thread with
                // Invoke; the second run is left to finish.
                PaymentReortStateHandler handler = (s, e) => { if (first) { first = false; form.Invoke(new Action(() => cancel.PerformClick())); } };
                PaymentReportManager.PaymentReportEvent += handler;
                System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true; // the report's events come from its worker thread
                try
                {
                    // Run pumps messages, which lets the Invoke above and the form's status
                    // updates go through.
                    Run(form);
                    Assert.Equal("Формирование отчета отменено пользователем", (string)Field(form, "lbStatus").Text);
                    Run(form);
                    Assert.Equal("Сводный отчет сформирован", (string)Field(form, "lbStatus").Text);
                    // OK is enabled again after the completed run.
                    Assert.True(Field(form, "editFormButtonsControl1").btnOk.Enabled);
                }
                finally
                {
                    System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;
                    PaymentReportManager.PaymentReportEvent -= handler;
                }
            }
        }

        [Fact]
        public void DerFillsTheQuarterSheetsAndTheSummary()
        {
            // Counts every office in the database except code 0, which ReportData gives the
            // regional office.
            int offices = Count("select count(*) from inspectorate where code <> 0");
            PaymentReportManager.PrintReportDER(2031, 2, "1");
            var operations = Saved(35);
            // A1's row is found by its name in column 2; columns 4 to 16 are compared.
            int a1 = RowOf(operations, "Отдел А " + D.S, 2);
            Assert.Equal(new[] { "1", "", "", "2", "", "", "1", "", "", "0", "", "", "2" }, Row(operations, a1, 16).Skip(3));
            var money = Saved(38);
            Assert.Equal(1200m, Num(money[(RowOf(money, "Отдел А " + D.S, 2), 4)]));
            var documents = Saved(39);
            Assert.Equal("4", documents[(RowOf(documents, "Отдел А " + D.S, 2), 16)]);
            var summary = Saved(40);
            // 2 divided by the counted offices, with two decimals in the current culture; with 40
            // offices that is 0.05, or "0,05" with a comma separator.
            Assert.Equal(string.Format("{0:0.00}", 2m / offices), summary[(6, 3)]);
            Assert.Equal(string.Format("{0:0.00}", 2m / offices), summary[(6, 6)]);
            Assert.Equal("2", summary[(10, 3)]);
            // No data cell exists at row 6, column 9.
            Assert.False(summary.ContainsKey((6, 9)));
        }

        [Fact]
        public void RegionalReportsListTheRegionsOffices()
        {
            PaymentReportManager.PrintReportOperationRegional(Y1, Y2, "1", D.RegionCode);
            var s = Saved(1);
            Assert.Equal(new[] { D.C1.ToString(), "Отдел А " + D.S }, Row(s, 8, 2));
            // A1's 4 operations for 1400, then the single registration, operation type (1, 1), for
            // 350.
            Assert.Equal(new[] { 4m, 1400, 1, 350 }, Row(s, 8, 6).Skip(2).Select(Num));
            // Row 9 is A2; columns 29 and 30 hold its single operation of 200.
            Assert.Equal(new[] { 1m, 200 }, Row(s, 9, 30).Skip(28).Select(Num));
            // All five operations of the region.
            Assert.Equal(5m, Num(s[(10, 3)]));

            PaymentReportManager.PrintReportOperationRegionalKbk(Y1, Y2, "1", D.RegionCode);
            s = Saved(1);
            // One column per KBK, in the order K1, K2, K3.
            Assert.Equal(new[] { D.K1, D.K2, D.K3 }, Row(s, 4, 5).Skip(2));
            // Row 5 is the regional office, code 0.
            Assert.Equal(new[] { "0", "Управление " + D.S }, Row(s, 5, 2));
            // Paid-action sums by KBK: K1 is the fine of 1000, K2 is tTo's 400, and K3 is
            // registration 350 + certificate 500 = 850.
            Assert.Equal(new[] { 1000m, 400m, 850m }, Row(s, 6, 5).Skip(2).Select(Num));

            PaymentReportManager.PrintReportOperationRegionalModule(Y1, Y2, "1", D.RegionCode);
            s = Saved(1);
            // A1's total, then count and sum for the registration (350), tTo (400) and tCert (500)
            // operation types.
            Assert.Equal(new[] { 4m, 1400, 1, 350, 1, 400, 1, 500 }, Row(s, 7, 10).Skip(2).Select(Num));
            // Grand total: 1400 + 200.
            Assert.Equal(1600m, Num(s[(9, 4)]));
        }

        [Fact]
        public void PayersReportWithAndWithoutKbk()
        {
            // Group 2 holds tTo, D2, D3 and U1's adjustment; NameForReport goes into the title.
            var group = new PaymentGroup { Id = 2, Name = "Сбор", NameForReport = "Сборы" };
            foreach (var withKbk in new[] { false, true })
            {
                List<ReportPaymentPayerView> rows;
                using (var uow = new UnitOfWork(false))
                    rows = new PaymentReportDAO(uow).ReportPaymentPayer(D.A1, Apr, Y2, 2);
                PaymentReportManager.PrintReportPaymentPayer(D.A1, Apr, Y2, group, "1", rows, withKbk, "Отдел А");
                var s = Saved(1);
                Assert.Equal("Отчет о поступлении Сборы по плательщикам", s[(3, 1)]);
                Assert.Equal("ОКТМО " + D.O1, s[(7, 1)]);
                Assert.Equal(new[] { 200m, 300m, 300m, 200m }, Row(s, RowOf(s, D.P1Name, 2), 7).Skip(3).Select(Num));
                // P2's only group-2 document is D3 of 600, and P2 has no charge in the group.
                Assert.Equal(new[] { 0m, 600m, 0m, 600m }, Row(s, RowOf(s, D.P2Name, 2), 7).Skip(3).Select(Num));
                // With KBK, the cell at (11, 8) holds K2; without it, no data cell is there.
                Assert.Equal(withKbk ? D.K2 : null, s.TryGetValue((11, 8), out var kbk) ? kbk : null);
            }
        }

        [Fact]
        public void UnexplainedPaymentsOfAnOfficeAndOfAllOffices()
        {
            PaymentReportManager.PrintReportPaymentNV(D.A1, Y1, Y2, "1", "Отдел А");
            var s = Saved(1);
            // U1 (200, P1) and U2 (700, P2) are the only unknown-payment documents.
            Assert.Equal(new[] { "1", D.P1Name }, Row(s, 11, 2));
            Assert.Equal(new[] { 200m, 0m, 200m }, Row(s, 11, 8).Skip(5).Select(Num));
            // Column 11 is 0 for U1, which has a knowndate, and the total row shows 700 there,
            // U2's sum, U2 having none.
            Assert.Equal(0m, Num(s[(11, 11)]));
            Assert.Equal(new[] { 0m, 700m, 0m }, Row(s, 12, 8).Skip(5).Select(Num));
            Assert.Equal(new[] { "", "Итого" }, Row(s, 13, 2));
            Assert.Equal(new[] { 200m, 700m, 200m }, Row(s, 13, 8).Skip(5).Select(Num));
            Assert.Equal(700m, Num(s[(13, 11)]));

            PaymentReportManager.PrintReportPaymentNVU(Y1, Y2, "1");
            s = Saved(1);
            // The all-offices variant puts the same figures on A1's row, found by its code in
            // column 1.
            Assert.Equal(new[] { 200m, 700m, 200m, 700m }, Row(s, RowOf(s, D.C1.ToString(), 1), 6).Skip(2).Select(Num));
        }

        [Fact]
        public void IncomeSummaryByKbkAndServicesByPaymentKind()
        {
            PaymentReportManager.PrintReportPaymentSD(D.A1, Apr, Y2, "1", "Отдел А");
            var s = Saved(1);
            // K3 shows D1's 1000 from January in the first and last of these columns.
            Assert.Equal(new[] { 1000m, 0m, 0m, 0m, 1000m }, Row(s, RowOf(s, D.K3, 1), 6).Skip(1).Select(Num));
            // K2: 200 matches U1's adjustment to K2, 900 is D2's 300 plus D3's 600, and 300 is
            // D2's payment against tTo.
            Assert.Equal(new[] { 200m, 900m, 0m, 300m, 1100m }, Row(s, RowOf(s, D.K2, 1), 6).Skip(1).Select(Num));

            PaymentReportManager.PrintReportOperationTypePayment(D.A1, Y1, Y2, "1", "Отдел А");
            s = Saved(1);
            // Row 6, the registration type: 1 operation of 350.
            Assert.Equal(new[] { 1m, 350m, 0m, 0m, 350m }, Row(s, 6, 7).Skip(2).Select(Num));
            // Row 19, A1's totals: 4 operations for 1400, where 400 and 850 match the K2 and K3
            // sums of paid actions.
            Assert.Equal(new[] { 4m, 1400m, 0m, 400m, 850m }, Row(s, 19, 7).Skip(2).Select(Num));
        }

        [Fact]
        public void DutiesJournalFiltersByOktmo()
        {
            // No OKTMO filter, so all of A1's known documents are listed.
            PaymentReportManager.PrintReportPaymentDuties(D.A1, Y1, Y2, null, "1");
            var s = Saved(1);
            Assert.Equal(new[] { "1", D.P1Name }, Row(s, 5, 2));
            // P1's row holds D1's 1000 in column 5.
            Assert.Equal(new[] { 0m, 1000m }, Row(s, 5, 5).Skip(3).Select(Num));
            // Row 7 holds D3's 600.
            Assert.Equal(new[] { 600m, 0m }, Row(s, 7, 5).Skip(3).Select(Num));
            // Filtered by O1, D3, which has no OKTMO, drops out; only D1 and D2 remain, so row 7
            // is empty.
            PaymentReportManager.PrintReportPaymentDuties(D.A1, Y1, Y2, D.O1, "1");
            s = Saved(1);
            Assert.Equal("D2-" + D.S, s[(6, 8)]);
            Assert.False(s.ContainsKey((7, 2)));
        }

        [Fact]
        public void ReconciliationActHasOpeningAndClosingSaldo()
        {
            // Built in memory with only the fields the act prints; a1 is passed both as the first
            // and the last office argument.
            var a1 = new Inspectorate { Id = D.A1, Code = D.C1, LongPrintName = "Инспекция А", BossPost = "Главный инспектор", BossName = "Б. Б. Борисов" };
            var person = new PersonView { Id = D.P1, Number = D.N1, Name = D.P1Name };
            PaymentReportManager.PrintPaymentsComparisionAct(Apr, Y2, a1, person, "1", "В. В. Васильева", a1);
            var s = Saved(1);
            // The opening saldo on April 1 is 0. Row 12 is tTo's charge of 400 on April 10 and row
            // 13 is D2's payment of 300 on April 5, so the closing saldo is 0 - 400 + 300 = -100.
            Assert.Equal("Сальдо на " + Apr.ToShortDateString(), s[(11, 2)]);
            Assert.Equal(0m, Num(s[(11, 4)]));
            Assert.Equal(400m, Num(s[(12, 3)]));
            Assert.Equal(300m, Num(s[(13, 4)]));
            Assert.Equal(-100m, Num(s[(14, 4)]));
            // Commas become dots so the check does not depend on the culture's decimal separator.
            Assert.Equal("Сальдо по " + D.P1Name + " на " + Y2.ToShortDateString() + " составляет -100.00", s[(15, 1)].Replace(',', '.'));
            Assert.Equal("(В. В. Васильева)", s[(19 + 3, 3)]);

            // From May the April charge and payment make the opening saldo, which the closing one keeps.
            PaymentReportManager.PrintPaymentsComparisionAct(new DateTime(2031, 5, 1), Y2, a1, person, "1", "В. В. Васильева", a1);
            s = Saved(1);
            Assert.Equal(new[] { -100m, -100m }, new[] { Num(s[(11, 4)]), Num(s[(12, 4)]) });
        }

        [Fact]
        public void OwnershipFormAndPersonReports()
        {
            PaymentReportManager.PrintReportOperationOkopf(D.A1, Y1, Y2, "1", "Отдел А");
            var s = Saved(1);
            Assert.Equal(new[] { "1", D.P2Name, "5260" + D.S, "12300 ООО" }, Row(s, 11, 4));
            Assert.Equal(D.K3, s[(11, 8)]);
            // Row 13's total of 650 is P2's certificate 500 plus the type (1, 5) operation of 150.
            Assert.Equal(650m, Num(s[(13, 7)]));

            PaymentReportManager.PrintReportAccrualOkopf(D.A1, Y1, Y2, "1", "Отдел А");
            s = Saved(1);
            // P2's only paid action is tCert's 500, so both its row and the total show 500.
            Assert.Equal(500m, Num(s[(11, 7)]));
            Assert.Equal(500m, Num(s[(12, 7)]));

            List<ReportOperationByPersonView> rows;
            using (var uow = new UnitOfWork(false))
                rows = new PaymentReportDAO(uow).ReportOperationByPerson(D.A1, Y1, Y2, 0);
            PaymentReportManager.PrintReportOperationByPerson(Y1, Y2, "1", rows, "Отчет", null);
            s = Saved(1);
            // First row: A1's registration of P1 on 15.01.2031 under K3.
            Assert.Equal(new[] { D.C1.ToString(), D.P1Name, "", "Регистрация", D.K3, "15.01.2031" }, Row(s, 8, 6));
            Assert.Equal(new[] { 1m, 350 }, Row(s, 8, 8).Skip(6).Select(Num));
            Assert.Equal(new[] { "Итого:", "2" }, Row(s, 12, 2));
            Assert.Equal(new[] { 4m, 650m }, Row(s, 12, 8).Skip(6).Select(Num));
            Assert.Equal(new[] { "Итого по КБК:", D.K3 }, new[] { s[(13, 1)], s[(13, 5)] });

            using (var uow = new UnitOfWork(false))
                rows = new PaymentReportDAO(uow).ReportOperationByPerson(D.A1, Y1, Y2, 2);
            Assert.All(rows, r => Assert.Equal(D.P2Name, r.PersonName));
        }

        [Fact]
        public void OpenOfficeTemplatesAreRefused()
        {
            // With print type "2", the DER report shows the unsupported message through Answer.
            PaymentReportManager.PrintReportDER(2031, 1, "2");
            Assert.Equal(new[] { PrintTypeConsts.UnsupportedOpenOffice }, _messages);
            // The ownership report throws for the same print type instead, here with a null office
            // and names.
            var e = Assert.Throws<Exception>(() => PaymentReportManager.PrintReportOperationOkopf(null, Y1, Y2, "2", null));
            Assert.Equal("Печать документа не поддерживается в OpenOffice.", e.Message);
        }

        [Fact]
        public void ReportFormRunsTheActForThePersonOfThePaymentsScreen()
        {
            var person = new PersonView { Id = D.P1, Number = D.N1, Name = D.P1Name };
            using (var form = new PaymentReportWinForm(ReportType.PaymentsComparisonReport, person))
            {
                form.Show();
                Field(form, "seInspectorate").EditValue = null;
                Field(form, "edBeginDate").EditValue = Apr;
                Field(form, "edEndDate").EditValue = Y2;
                Run(form);
                // All offices: opening 350 paid - 550 charged, then 400 charged and 300 paid in the period.
                var s = Saved(1);
                Assert.Equal(new[] { -200m, 400, 300 }, new[] { s[(11, 4)], s[(12, 3)], s[(13, 4)] }.Select(Num));
                Assert.Equal("Между Управление государственного технического надзора Образцовской области и " + D.P1Name, s[(3, 1)]);
            }
        }

        /// <summary>Presses OK on the report form and pumps its messages until the report's task ends.</summary>
        private static void Run(PaymentReportWinForm form)
        {
            // Up to 600 rounds of 50 ms, about 30 seconds. reportTask is null until the report
            // starts, which counts as not completed. The method returns without failing on
            // timeout, leaving the check to the caller's asserts.
            Field(form, "editFormButtonsControl1").btnOk.PerformClick();
            for (int i = 0; i < 600 && !(Field(form, "reportTask")?.IsCompleted ?? false); i++)
            {
                // DoEvents lets Invoke calls from the worker and status updates run on this
                // thread.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Reads a private instance field by name; dynamic lets callers use its members without a
        /// cast. An unknown name makes GetField return null, and the call then throws.
        /// </summary>
        private static dynamic Field(object form, string name) =>
            form.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);

        /// <summary>Cells (row, column) → text of sheet n of the workbook the last report saved.</summary>
        private Dictionary<(int, int), string> Saved(int n)
        {
            string message;
            // The latest save notice, whose text after the prefix is the saved workbook's path.
            lock (_messages) message = _messages.LastOrDefault(m => m.StartsWith("Отчет сохранен: "));
            Assert.NotNull(message);
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            // n is 1-based: sheet 1 is the first Worksheet element.
            var sheet = XDocument.Load(message.Substring("Отчет сохранен: ".Length)).Root.Elements(ss + "Worksheet").ElementAt(n - 1);
            var cells = new Dictionary<(int, int), string>();
            int r = 0;
            foreach (var row in sheet.Descendants(ss + "Row"))
            {
                // A row with ss:Index jumps to that number, and any other row follows the previous
                // one, so skipped rows simply have no cells.
                r = (int?)row.Attribute(ss + "Index") ?? r + 1;
                int c = 0;
                foreach (var cell in row.Elements(ss + "Cell"))
                {
                    // Cells are numbered the same way within a row.
                    c = (int?)cell.Attribute(ss + "Index") ?? c + 1;
                    // Cells without Data are left out, so a missing key means an empty cell.
                    if (cell.Element(ss + "Data") != null) cells[(r, c)] = (string)cell.Element(ss + "Data");
                    // A merged cell spans MergeAcross more columns: a cell at column 3 with
                    // MergeAcross 2 covers 3 to 5, so the next unindexed cell is column 6.
                    c += (int?)cell.Attribute(ss + "MergeAcross") ?? 0;
                }
            }
            return cells;
        }

        /// <summary>
        /// Columns 1 to cols of a row, with absent cells as "", so Skip(k) starts at column k + 1.
        /// </summary>
        private static string[] Row(Dictionary<(int, int), string> s, int row, int cols) =>
            Enumerable.Range(1, cols).Select(c => s.TryGetValue((row, c), out var v) ? v : "").ToArray();

        /// <summary>
        /// Single throws if the text is missing from that column or appears on more than one row.
        /// </summary>
        private static int RowOf(Dictionary<(int, int), string> s, string text, int col) => s.Single(x => x.Key.Item2 == col && x.Value == text).Key.Item1;

        /// <summary>
        /// Empty text reads as 0. A comma separator is turned into a dot and parsed invariantly, so
        /// "-100,00" gives -100.
        /// </summary>
        private static decimal Num(string text) =>
            decimal.Parse(string.IsNullOrEmpty(text) ? "0" : text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);

        private static int Count(string sql)
        {
            // The count comes back as long and is narrowed to int.
            using (var uow = new UnitOfWork(false)) return (int)uow.Scalar<long>(sql);
        }

        /// <summary>A region (code RegionCode) with the regional office and offices A1 (code C1, 2 inspectors) and A2 (C2, 1 inspector).</summary>
        private class ReportData
        {
            /// <summary>
            /// A random six-digit suffix, 100000 to 999999, that sets this data's names, codes and
            /// numbers apart from other rows.
            /// </summary>
            public readonly string S = new Random().Next(100000, 999999).ToString();
            public byte RegionCode;
            public int C1, C2;
            public long A1, A2, P1, P2, N1, N2;
            public string K1, K2, K3, O1, P1Name, P2Name;

            public ReportData()
            {
                // Each KBK is "901" + 6 + 11 digits = 20 characters. O1 is "9" + 6 digits + "1" =
                // 8 digits, one of the two lengths the OKTMO editor accepts.
                K1 = "901" + S + "00000000001"; K2 = "901" + S + "00000000002"; K3 = "901" + S + "00000000003"; O1 = "9" + S + "1";
                P1Name = "Тестов Иван " + S; P2Name = "ООО Тест " + S;
                using (var u = new UnitOfWork(false))
                {
                    // The smallest region code from 100 to 250 not yet used, which fits in a byte.
                    RegionCode = (byte)u.Scalar<int>("select min(c) from generate_series(100, 250) c where c not in (select code from region)");
                    // C1 and C2 follow the largest office code in use.
                    C1 = u.Scalar<int>("select max(code) + 1 from inspectorate"); C2 = C1 + 1;
                    long region = Id(u, "insert into region (code, name) values (@RegionCode, @S)", new { RegionCode = (int)RegionCode, S });
                    Func<int, string, long> office = (code, name) => Id(u, "insert into inspectorate (code, name, shortinspectoratename, region_id) values (@code, @name, @name, @region)", new { code, name = name + " " + S, region });
                    // The regional office gets code 0; A1 and A2 get C1 and C2.
                    office(0, "Управление"); A1 = office(C1, "Отдел А"); A2 = office(C2, "Отдел Б");
                    // Two inspectors for A1 and one for A2, with logins made unique by S.
                    foreach (var (o, i) in new[] { (A1, 1), (A1, 2), (A2, 3) })
                        u.Execute("insert into inspector (login, surname, inspectorate_id) values (@login, 'Инспектор', @o)", new { login = "rep" + S + i, o });
                    u.Execute("insert into okato (code, inspectorate_id) values (@O1, @A1)", new { O1, A1 });
                    // Person numbers built from S: with S = 123456, N1 = 900123456 and N2 =
                    // 901123456.
                    N1 = 900000000 + long.Parse(S); N2 = N1 + 1000000;
                    P1 = Id(u, "insert into person (discriminator, number, surname, firstname) values ('PhysicalPerson', @N1, 'Тестов', @f)", new { N1, f = "Иван " + S });
                    P2 = Id(u, "insert into person (discriminator, number, inn, name, okopf) values ('JuridicalPerson', @N2, @inn, @P2Name, '12300 ООО')", new { N2, inn = "5260" + S, P2Name });
                    // Operation types are placed by (reportgroup, reportrow); only (1, 1) is named
                    // "Регистрация".
                    Func<int, int, long> type = (g, r) => Id(u, "insert into operationtype (name, reportgroup, reportrow) values (@name, @g, @r)", new { name = g == 1 && r == 1 ? "Регистрация" : "Вид " + g + "." + r, g, r });
                    long reg = type(1, 1), dup = type(1, 5), to = type(2, 1), cert = type(3, 2), perm = type(3, 3);
                    Func<string, long, string, long> actionType = (name, g, kbk) => Id(u, "insert into paidactiontype (code, name, kbk, paymentgroup_id) values ('T', @name, @kbk, @g)", new { name, kbk, g });
                    // Paid action types with their payment group and KBK: registration and
                    // certificate in group 3 under K3, tTo in group 2 under K2, and the fine in
                    // group 1 under K1.
                    long tReg = actionType("Госпошлина за регистрацию", 3, K3), tTo = actionType("Сбор за осмотр", 2, K2), tCert = actionType("Госпошлина за удостоверение", 3, K3), tFine = actionType("Штраф", 1, K1);
                    Func<long, long, long, string, decimal, long> operation = (o, p, t, d, price) =>
                        Id(u, "insert into operation (operationtype_id, person_id, inspectorate_id, operationdate, price) values (@t, @p, @o, @d::date, @price)", new { o, p, t, d, price });
                    // A1 gets registration 350 (P1), tTo 400 (P1), certificate 500 (P2) and,
                    // below, a July type (1, 5) operation of 150 (P2). A2 gets one operation of
                    // 200 for P1. So A1 sums to 1400 and A2 to 200.
                    long oReg = operation(A1, P1, reg, "2031-01-15", 350), oTo = operation(A1, P1, to, "2031-04-10", 400), oCert = operation(A1, P2, cert, "2031-04-20", 500);
                    operation(A1, P2, dup, "2031-07-01", 150); operation(A2, P1, perm, "2031-02-01", 200);
                    // Every paid action is booked to A1.
                    Func<long, long?, long, long?, string, decimal, long> action = (p, op, t, av, d, price) =>
                        Id(u, "insert into paidaction (paidactiontype_id, person_id, inspectorate_id, operation_id, administrativeviolation_id, operationdate, price) values (@t, @p, @A1, @op, @av, @d::date, @price)", new { p, op, t, av, d, price, A1 });
                    long paReg = action(P1, oReg, tReg, null, "2031-01-15", 350), paTo = action(P1, oTo, tTo, null, "2031-04-10", 400);
                    action(P2, oCert, tCert, null, "2031-04-20", 500);
                    // The fine refers to an administrative violation instead of an operation.
                    action(P1, null, tFine, Id(u, "insert into administrativeviolation (person_id) values (@P1)", new { P1 }), "2031-03-01", 1000);
                    // A number starting with D makes a KnownPayment and any other an
                    // UnknownPayment. The stored number gets "-" + S appended, as in "D2-" + S,
                    // and every document belongs to A1.
                    Func<string, long, string, decimal, long?, string, long?, string, long> doc = (number, p, d, sum, g, kbk, okato, known) =>
                        Id(u, "insert into paymentdocument (discriminator, number, moneysum, paymentdate, presentationdate, kbk, inspectorate_id, person_id, paymentgroup_id, okato_id, knowndate) " +
                              "values (@kind, @number, @sum, @d::date, @d::date, @kbk, @A1, @p, @g, @okato, @known::date)",
                              new { kind = number[0] == 'D' ? "KnownPayment" : "UnknownPayment", number = number + "-" + S, p, d, sum, g, kbk, okato, known, A1 });
                    long okatoId = u.Scalar<long>("select id from okato where code = @O1", new { O1 });
                    // D1 and D2 carry O1's id; D3 has none.
                    long d1 = doc("D1", P1, "2031-01-10", 1000, 3, K3, okatoId, null), d2 = doc("D2", P1, "2031-04-05", 300, 2, K2, okatoId, null);
                    doc("D3", P2, "2031-05-01", 600, 2, K2, null, null);
                    // U1 is dated in 2030 with a knowndate of 2031-02-10; U2 has no knowndate.
                    long u1 = doc("U1", P1, "2030-12-20", 200, null, null, null, "2031-02-10");
                    doc("U2", P2, "2031-03-15", 700, null, null, null, null);
                    // U1 is adjusted to K2 in payment group 2.
                    u.Execute("insert into adjustmentpayment (paymentdocument_id, kbkadjustment, paymentgroup_id) values (@u1, @K2, 2)", new { u1, K2 });
                    // D1 pays the registration in full (350); D2 pays 300 of tTo's 400.
                    u.Execute("insert into payment (paymentdocument_id, paidaction_id, price) values (@d1, @paReg, 350), (@d2, @paTo, 300)", new { d1, paReg, d2, paTo });
                }
            }

            /// <summary>
            /// Same as the outer Id, but runs on the shared unit of work u.
            /// </summary>
            private static long Id(UnitOfWork u, string sql, object param) => u.Scalar<long>(sql + " returning id", param);
        }
    }
}

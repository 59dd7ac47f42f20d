/*
 * Runs one payment report, chosen when the form is built, on a background task while the form
 * shows progress and blocks a second start. On OK, GetReport turns the current editor values into
 * an action ready to run. A missing required choice throws InvalidOperationException, which is
 * shown as a warning. The action then runs in a task, and ReportSetStatus, subscribed to the
 * static PaymentReportManager.PaymentReportEvent, updates the status, progress and enabled state
 * through Invoke. Cancel either signals the current token, while the task is running, or closes
 * the form.
 */
using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.WinForms;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using UnitOfWork = IS.DaldeNia.DAL.Common.UnitOfWork;
using System;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.ViewModel.Payment;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    public partial class PaymentReportWinForm : AbstractWinForm
    {
        /// <summary>
        /// Set once by the constructor; it picks both which editors are visible and which report
        /// GetReport builds.
        /// </summary>
        private ReportType _reportType;
        /// <summary>
        /// The user's own inspectorate from the loaded list, or the first entry when it is absent;
        /// the comparison act falls back to it when no inspectorate is selected.
        /// </summary>
        public Inspectorate SelectedInspectorate;
        /// <summary>
        /// Replaced by a fresh source on each OK, so Cancel stops only the running report and the
        /// next OK runs again.
        /// </summary>
        System.Threading.CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Null until the first OK; both buttons check it to tell whether a report is still
        /// running.
        /// </summary>
        private Task reportTask;
        /// <summary>
        /// Copy of the current source's token, read by PrintOperationConsolidatedReport, so Cancel
        /// reaches only the consolidated report.
        /// </summary>
        private System.Threading.CancellationToken token;
        /// <summary>
        /// Passed in by the constructor; only the comparison act needs it, and GetReport refuses
        /// that report when it is null.
        /// </summary>
        private PersonView _person;

        /// <summary>Отчеты главного меню: вид отчета (набор параметров формы) и его название.</summary>
        public static readonly (ReportType Type, string Title)[] OfferedReports =
        {
            (ReportType.OperationlConsolidated, "Сводный отчет об операциях по территориальным отделам"),
            (ReportType.TaxationAnalytical, "Показатели деятельности за год (по кварталам)"),
            (ReportType.KVSRegions, "Отчет об оказании услуг по управлению"),
            (ReportType.PaymentListCancel, "Отчет об оказании услуг по управлению (по группам услуг)"),
            (ReportType.PaymentListPayed, "Отчет об оказании услуг по КБК"),
            (ReportType.EconomyTaxKind, "Отчет о поступлении платежей по плательщикам"),
            (ReportType.Statistics, "Отчет о невыясненных платежах территориального отдела"),
            (ReportType.AdvanceFounds, "Отчет о невыясненных платежах по управлению"),
            (ReportType.EconomyClass, "Сводный отчет о поступлении всех видов доходов"),
            (ReportType.ByStatus, "Отчет об оказании услуг по видам платежей"),
            (ReportType.BKUMonth, "Журнал поступивших спецсборов и госпошлины"),
            (ReportType.EconomyTaxOrg, "Начислено по формам собственности"),
            (ReportType.PaymentListClosing, "Перечислено/начислено для выдачи документов по формам собственности"),
            (ReportType.ReceivePayments, "Отчет об операциях над объектом исчисления"),
        };

        // Under Mono the form's own layout pass leaves the docked layout and buttons where the designer put them
        // (out of sight once the constructor shrinks the form); a second pass docks them.
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            LayoutEngine.Layout(this, e);
        }

        /// <summary>
        /// Builds the report on the UI thread, where the editors can be read, then runs it on a
        /// task and leaves the form disabled until a finish status arrives.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Ignores clicks while a previous run is still going.
            if (reportTask != null && !reportTask.IsCompleted)
                return;
            Action report;
            try
            {
                // Validation failures surface here as InvalidOperationException; a
                // NotSupportedException for an unknown report type is not caught.
                report = GetReport(edBeginDate.DateTime.Date, edEndDate.DateTime.Date, seInspectorate.EditValue as Inspectorate, ClientOptionManager.TemplatesType);
            }
            catch (InvalidOperationException ex)
            {
                ShowMessage(ex.Message, "Внимание!", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            cancelTokenSource = new CancellationTokenSource();
            token = cancelTokenSource.Token;
            // Removing before adding keeps exactly one subscription, whatever state the previous
            // run left.
            PaymentReportManager.PaymentReportEvent -= ReportSetStatus;
            PaymentReportManager.PaymentReportEvent += ReportSetStatus;
            SetDisableForm(true);
            SetStatusBar("Формирование отчета...", false);
            reportTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    report();
                    // The consolidated report sends its own finish status through the event, so
                    // the form does not add a second one.
                    if (_reportType != ReportType.OperationlConsolidated)
                        ReportSetStatus(this, new PaymentReportManager.PaymentReportEventArgs("Формирование отчета завершено", false, null, true));
                }
                catch (Exception ex)
                {
                    // Any failure becomes a finish status with IsError set, which shows the
                    // message box and re-enables the form.
                    ReportSetStatus(this, new PaymentReportManager.PaymentReportEventArgs(ex.Message, true, null, true));
                }
                finally
                {
                    // The event is static, so the handler is removed here to stop later reports
                    // from reaching this form.
                    PaymentReportManager.PaymentReportEvent -= ReportSetStatus;
                }
            });
        }

        /// <summary>Отчет вида формы с выбранными на форме значениями; данные отчетов, которым их передают, читаются при запуске.</summary>
        private Action GetReport(DateTime begin, DateTime end, Inspectorate insp, string templatesType)
        {
            // A null inspectorate, after the "Все" button clears the selection, passes a null id,
            // meaning every inspectorate.
            long? inspId = insp?.Id;
            string inspName = insp?.ShortInspectorateName;
            switch (_reportType)
            {
                case ReportType.OperationlConsolidated:
                    // Reads the date editors itself when run and takes the token of the current
                    // run.
                    return PrintOperationConsolidatedReport;
                case ReportType.TaxationAnalytical:
                    // Year and quarter are captured now; the designer limits the quarter to 1..4.
                    int year = (int)seYear.Value, quartal = (int)seQuartal.Value;
                    return () => PaymentReportManager.PrintReportDER(year, quartal, templatesType);
                case ReportType.KVSRegions:
                    return () => PaymentReportManager.PrintReportOperationRegional(begin, end, templatesType, Current.RegionCode);
                case ReportType.PaymentListCancel:
                    return () => PaymentReportManager.PrintReportOperationRegionalModule(begin, end, templatesType, Current.RegionCode);
                case ReportType.PaymentListPayed:
                    return () => PaymentReportManager.PrintReportOperationRegionalKbk(begin, end, templatesType, Current.RegionCode);
                case ReportType.EconomyTaxKind:
                    var group = cbPaymentGroup.EditValue as PaymentGroup;
                    bool withKbk = ceWithKBK.Checked;
                    if (group == null)
                        throw new InvalidOperationException("Не выбрана группа платежей");
                    // Id 0 is the "Все" entry the constructor adds; a copy with a report caption
                    // replaces it, so the list item stays unchanged.
                    if (group.Id == 0)
                        group = new PaymentGroup { Id = 0, Name = group.Name, NameForReport = "платежей всех групп" };
                    return () =>
                    {
                        // The unit of work opens inside the action, so the rows are read when the
                        // task runs and released after printing.
                        using (var uow = new UnitOfWork(false))
                        {
                            // Example: the "Все" group has Id 0, so null is passed and no group
                            // filter applies.
                            var rows = new PaymentReportDAO(uow).ReportPaymentPayer(inspId, begin, end, group.Id == 0 ? (long?)null : group.Id);
                            PaymentReportManager.PrintReportPaymentPayer(inspId, begin, end, group, templatesType, rows, withKbk, inspName);
                        }
                    };
                case ReportType.Statistics:
                    if (insp == null)
                        throw new InvalidOperationException("Не выбран территориальный отдел");
                    return () => PaymentReportManager.PrintReportPaymentNV(insp.Id, begin, end, templatesType, inspName);
                case ReportType.AdvanceFounds:
                    return () => PaymentReportManager.PrintReportPaymentNVU(begin, end, templatesType);
                case ReportType.EconomyClass:
                    return () => PaymentReportManager.PrintReportPaymentSD(inspId, begin, end, templatesType, inspName);
                case ReportType.ByStatus:
                    return () => PaymentReportManager.PrintReportOperationTypePayment(inspId, begin, end, templatesType, inspName);
                case ReportType.BKUMonth:
                    // Null when no code is selected.
                    string okato = (cbOKATO.EditValue as OKATO)?.Code;
                    return () => PaymentReportManager.PrintReportPaymentDuties(inspId, begin, end, okato, templatesType);
                case ReportType.EconomyTaxOrg:
                    return () => PaymentReportManager.PrintReportOperationOkopf(inspId, begin, end, templatesType, inspName ?? "Все территориальные отделы");
                case ReportType.PaymentListClosing:
                    return () => PaymentReportManager.PrintReportAccrualOkopf(inspId, begin, end, templatesType, inspName);
                case ReportType.ReceivePayments:
                    // Index into "Все", physical person, legal person, so 0..2, with 0 preselected
                    // by the constructor.
                    int personType = cePersonType.SelectedIndex;
                    return () =>
                    {
                        using (var uow = new UnitOfWork(false))
                        {
                            var rows = new PaymentReportDAO(uow).ReportOperationByPerson(inspId, begin, end, personType);
                            // The inspectorate name follows a comma only when one is selected; for
                            // all inspectorates the title ends with the end date.
                            string title = string.Format("Отчет об операциях над объектом исчисления с {0:dd.MM.yyyy} по {1:dd.MM.yyyy}{2}", begin, end, insp == null ? "" : ", " + insp.Name);
                            PaymentReportManager.PrintReportOperationByPerson(begin, end, templatesType, rows, title, null);
                        }
                    };
                case ReportType.PaymentsComparisonReport:
                    if (_person == null)
                        throw new InvalidOperationException("Не выбран плательщик");
                    string accountant = teAccountant.Text;
                    // The printed inspectorate falls back to SelectedInspectorate, while the
                    // report itself still receives the possibly null selection.
                    var forPrint = insp ?? SelectedInspectorate;
                    return () => PaymentReportManager.PrintPaymentsComparisionAct(begin, end, insp, _person, templatesType, accountant, forPrint);
                default:
                    // Types the constructor lays out but this switch does not list, such as
                    // Deduct, end here.
                    throw new NotSupportedException(string.Format("Неподдерживемый тип отчета: {0}", _reportType));
            }
        }

    }
}

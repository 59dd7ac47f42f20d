/*
 * Runs the medical report functions of PaymentReportManager against the seeded rows and
 * dictionaries. Each report test deletes its old output files, loads entities straight from their
 * tables, calls one report function, then reads the .txt file it wrote and looks for expected
 * lines. Load, Report and Delete all use ClientOptionManager.OutputFolder, so a file name
 * identifies which report was written. Other tests call the string helpers directly, or check what
 * Util_SelectOnlyRefuseRow does to the singletons of the view layer. Several tests then change
 * loaded entities in memory to reach fallback branches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.Core.Data.Domain.Payment;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.UI.Common.View.Payment;
using IS.DaldeNia.ViewModel.Payment;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    /// <summary>
    /// The medical registry calls of PaymentReportManager.MedicalReports.cs on the rows, dictionaries and report templates
    /// of 04_medical.sql: details 1 (Иванов, region 52, physical payer, passport), 2 (Петрова, region 52,
    /// juridical payer, birth certificate, emergency case) and 3 (Сидоров, region 45, foreign passport).
    /// </summary>
    [Collection("db")]
    public class MedicalReportTests
    {
        /// <summary>
        /// Read on each use, so all helpers and all report functions agree on one folder.
        /// </summary>
        private static string Output => IS.DaldeNia.UI.Common.ClientOptionManager.OutputFolder;

        /// <summary>
        /// Reads every row of a table ordered by id, so indexes 0, 1 and 2 are the seeded details
        /// 1, 2 and 3. Only literal table names are passed in.
        /// </summary>
        private static List<T> Load<T>(string table) where T : Platform.Core.Data.DomainObject
        {
            using (var unitOfWork = new UnitOfWork(false))
                return unitOfWork.Query<T>("select * from " + table + " order by id");
        }

        /// <summary>
        /// Takes the report name without its extension, fails with the full path as the message
        /// when the file is missing, and returns the whole text.
        /// </summary>
        private static string Report(string name)
        {
            var path = Path.Combine(Output, name + ".txt");
            Assert.True(File.Exists(path), path);
            return File.ReadAllText(path);
        }

        /// <summary>
        /// Removes earlier output that matches the pattern, so a file left by another test cannot
        /// satisfy an assertion.
        /// </summary>
        private static void Delete(string pattern)
        {
            foreach (var file in Directory.GetFiles(Output, pattern)) File.Delete(file);
        }

        [Fact]
        public void CheckupDiagram_BothCallsWriteTheDistrictsMonths()
        {
            Delete("ConsolidatedReport_CheckupDiagram.txt");
            // Single requires the view to hold exactly one summary row.
            var summary = Load<CheckupDiagramViewConsolidatedReport>("checkupdiagramviewconsolidatedreport").Single();

            PaymentReportManager.PaymentReport_ConsolidatedReport_ChekupDiagram(true, summary);

            var text = Report("ConsolidatedReport_CheckupDiagram");
            Assert.Contains("Сводный отчет: диаграмма осмотров", text);
            Assert.Contains("Год: 2014", text);
            Assert.Contains("Район: Первомайский район 01", text);
            // Eleven months, January through November, give eleven counts, 11 to 21. The February
            // to August line has seven counts, 32 to 38.
            Assert.Contains("(январь–ноябрь): 11 12 13 14 15 16 17 18 19 20 21", text);
            Assert.Contains("(февраль–август): 32 33 34 35 36 37 38", text);

            // The Excel variant writes the same template with the parameters the first call left.
            Delete("ConsolidatedReport_CheckupDiagram.txt");
            PaymentReportManager.PaymentReport_ConsolidatedReport_ChekupDiagram_Excel(summary);
            // The whole file must match the first call's output, not only the lines checked above.
            Assert.Equal(text, Report("ConsolidatedReport_CheckupDiagram"));

            // A district code missing from the dictionary is printed alone.
            summary.District_Code = "99";
            PaymentReportManager.PaymentReport_ConsolidatedReport_ChekupDiagram(true, summary);
            // A known district prints as name, space, code ("Первомайский район 01"). An unknown
            // code leaves an empty name, so two spaces come before "99" and the line ends right
            // after it.
            Assert.Contains("Район:  99\n", Report("ConsolidatedReport_CheckupDiagram"));
        }

        [Fact]
        public void FundReportDetail_WritesOneReportPerRegionWithItsRows()
        {
            Delete("FundReportDetail_*.txt");
            var details = Load<PaymentDetail>("paymentdetail");

            // Written with the last argument true. The second call below passes false.
            PaymentReportManager.Process_PaymentReport_FundReportDetail(details, true, 52, 2, true);

            // One file per distinct TerritoryCode: details 1 and 2 share 52 and detail 3 has 45,
            // which gives two files. The names are sorted so the comparison does not depend on
            // directory order.
            Assert.Equal(new[] { "FundReportDetail_45.txt", "FundReportDetail_52.txt" },
                Directory.GetFiles(Output, "FundReportDetail_*.txt").Select(Path.GetFileName).OrderBy(f => f));
            var region52 = Report("FundReportDetail_52");
            Assert.Contains("ГУ-РООУ ТФОМС Образцовской области (код территории 52)", region52);
            Assert.Contains("Фонд: Территориальный фонд ОМС Образцовской области", region52);
            // Each line is the position within the region, the full name, the case number, then
            // the identity document data.
            Assert.Contains("1. Иванов Иван Петрович; случай № С-0001; 123456 4509 123456", region52);
            Assert.Contains("2. Петрова Анна Сергеевна; случай № С-0002", region52);
            Assert.DoesNotContain("Сидоров", region52);
            var region45 = Report("FundReportDetail_45");
            Assert.Contains("ГУ-РООУ ТФОМС г. Москвы (код территории 45)", region45);
            // Numbering starts again at 1 in every region file.
            Assert.Contains("1. Сидоров Олег Ильич; случай № С-0003", region45);
            Assert.DoesNotContain("Иванов", region45);
            // After the first call, region 45's report must also exist under the Scan subfolder of
            // the output folder.
            Assert.True(File.Exists(Path.Combine(Output, "Scan", "FundReportDetail_45.txt")));

            // A territory code missing from TF_OKATO gets the fallback name.
            details[2].TerritoryCode = "77";
            PaymentReportManager.Process_PaymentReport_FundReportDetail(details, true, 52, 2, false);
            // The unknown territory gets its own file, FundReportDetail_77, named by the new code.
            Assert.Contains("Неизвестный район 77 (код территории 77)", Report("FundReportDetail_77"));
        }

        [Fact]
        public void FundReportDetail_APersonWithoutLastNameShiftsNoRegion()
        {
            Delete("FundReportDetail_*.txt");
            var details = Load<PaymentDetail>("paymentdetail");
            // Detail 2 gets an empty last name and moves from region 52 to region 45.
            details[1].Person.LAST_NAME = "";
            details[1].TerritoryCode = "45";

            PaymentReportManager.Process_PaymentReport_FundReportDetail(details, true, 52, 2, false);

            // The file set stays at 45 and 52, and Ivanov is still number 1 in region 52, so the
            // change neither adds a file nor renumbers the other region.
            Assert.Equal(new[] { "FundReportDetail_45.txt", "FundReportDetail_52.txt" },
                Directory.GetFiles(Output, "FundReportDetail_*.txt").Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("1. Иванов Иван Петрович", Report("FundReportDetail_52"));
        }

        [Fact]
        public void PolyclinicReportDetail_WritesOneFilePerPerson()
        {
            Delete("PolyclinicReportDetail_*.txt");
            var details = Load<PaymentDetail>("paymentdetail");

            // Called with the month of March 2024. The dates print as dd.MM.yyyy in the period
            // line.
            PaymentReportManager.Process_PaymentReport_PolyclinicReportDetail(details, true, 1, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));

            // One file per detail: three seeded rows give three files.
            Assert.Equal(3, Directory.GetFiles(Output, "PolyclinicReportDetail_*.txt").Length);
            foreach (var detail in details)
            {
                // Each file is named PolyclinicReportDetail_{Id}_{LAST_NAME}, for example
                // PolyclinicReportDetail_1_Иванов for detail 1.
                var text = Report("PolyclinicReportDetail_" + detail.Id + "_" + detail.Person.LAST_NAME);
                Assert.Contains("Пациент: " + PaymentReportManager.Util_GetPersonFIO(detail.Person), text);
                Assert.Contains("Случай: " + detail.PaymentMedCase.CaseNumber, text);
                Assert.Contains("Медицинская организация: ГБУЗ \"Городская поликлиника № 1\"", text);
                Assert.Contains("Адрес: 603000, г. Образцовск, ул. Ленина, д. 1.Россия, Образцовская область", text);
                Assert.Contains("Период: с 01.03.2024 по 31.03.2024", text);
            }

            // A detail without a Person is skipped.
            Delete("PolyclinicReportDetail_*.txt");
            details[0].Person = null;
            PaymentReportManager.Process_PaymentReport_PolyclinicReportDetail(details, true, 1, new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // With the first detail's Person removed, only the other two files are written, and
            // the call does not throw.
            Assert.Equal(2, Directory.GetFiles(Output, "PolyclinicReportDetail_*.txt").Length);
        }

        /// <summary>
        /// Detail 1 is a physical payer with a passport and a medical card. Detail 2 is a juridical
        /// payer with a birth certificate and no card number, which leaves only spaces before the
        /// end date.
        /// </summary>
        [Theory]
        [InlineData(1, "3", "Иванов Иван Петрович", "Иванов Иван ПетровичИНН 0000000000 КПП 000000000", "Соколова Елена Викторовна",
            "ДУЛ: ПАСПОРТ выдан 4509 123456 Длительность: 0", "Сведения: Медкарта: МК-1001    Дата окончания: 15.03.2024 10:30")]
        [InlineData(2, "4", "Петрова Анна Сергеевна", "НеизвестныйИНН 0000000000 КПП 000000000", "Морозов Андрей Павлович",
            "ДУЛ: Свид.о рождении выдано IV-МЮ 654321 Длительность: 0", "Сведения:    Дата окончания: 20.03.2024 08:05")]
        public void ScorerReportDetail_WritesTheCaseOfTheDetail(long id, string patientType, string patient, string payer, string doctor, string payee, string statement)
        {
            Delete("ScorerReportDetail.txt");
            var detail = Load<PaymentDetail>("paymentdetail").Single(d => d.Id == id);

            // Passes an empty PaymentStatement, which makes the statement line print the card and
            // end date. The next test omits it.
            PaymentReportManager.Process_PaymentReport_ScorerReportDetail(1, detail.PaymentInform, detail, true, new PaymentStatement());

            var text = Report("ScorerReportDetail");
            Assert.Contains("тип пациента " + patientType, text);
            Assert.Contains("Случай: " + detail.PaymentMedCase.CaseNumber, text);
            Assert.Contains("Пациент: " + patient, text);
            Assert.Contains("Страховая медицинская организация: ГБУЗ \"Городская поликлиника № 1\", тел.: (831) 200-00-01", text);
            // The payer name runs straight into "ИНН" with no separator, and a juridical payer
            // prints as "Неизвестный".
            Assert.Contains("Плательщик: " + payer, text);
            Assert.Contains("Врач: " + doctor, text);
            Assert.Contains(payee, text);
            Assert.Contains(statement, text);
        }

        [Fact]
        public void ScorerReportDetail_FormNumberFromTheDocumentNumber_NoStatementWithoutPaymentStatement()
        {
            Delete("ScorerReportDetail.txt");
            var detail = Load<PaymentDetail>("paymentdetail").First();

            // No PaymentStatement argument is given.
            PaymentReportManager.Process_PaymentReport_ScorerReportDetail(1, detail.PaymentInform, detail, true);

            var text = Report("ScorerReportDetail");
            // The form number comes from the payment document number, "024-000123".
            Assert.Contains("Форма N 034/у: 024-000123,", text);
            // Without a statement, "Сведения:" is followed directly by the line end. Removing \r
            // makes the check hold for both CRLF and LF output.
            Assert.Contains("Сведения:\n", text.Replace("\r", ""));
        }

        /// <summary>
        /// Checks that choosing one refuse row leaves only that kind selected and points the
        /// visible column filters of the doctor and fund views at it.
        /// </summary>
        [Fact]
        public void SelectOnlyRefuseRow_ClearsTheMarksAndFiltersTheVisibleColumns()
        {
            var kinds = ViewModelPaymentBase.VIEW_MODEL.ListVidPayment;
            Assert.Equal(3, kinds.Count);
            // All three kinds start selected, so the call must clear two of them.
            kinds.ForEach(k => k.SELECTED = true);
            var selected = kinds[1];
            var grid = new GridView();
            // The DPFS column is hidden while the other two are visible, which lets the test tell
            // which filters follow column visibility.
            grid.Columns.AddRange(new[]
            {
                new GridColumn { Name = "_FilterDoctorInformation", Visible = true },
                new GridColumn { Name = "_FilterDoctorDPFS", Visible = false },
                new GridColumn { Name = "_FilterFondAccount", Visible = true }
            });
            var changed = new List<string>();
            // Each filter's FilterChanged is recorded, to see which filters announced their
            // change.
            var information = PaymentDoctorView.INSTANCE._FilterDoctorInformation;
            information.FilterChanged += (s, e) => changed.Add("information");
            MainViewController.INSTANCE.FILTER_DOCTOR_REFUSE.FilterChanged += (s, e) => changed.Add("doctor refuse");

            PaymentReportManager.Util_SelectOnlyRefuseRow(selected, grid);

            Assert.Equal(new[] { false, true, false }, kinds.Select(k => k.SELECTED));
            Assert.Equal(PaymentDoctorView.Column.PaymentDoctorInformation, information.Column);
            Assert.Same(selected, information.Value);
            // The filter keeps all three kinds as Data, but only the chosen row passes it.
            Assert.Equal(3, information.Data.Count);
            Assert.Equal(new object[] { selected }, information.FilteredRows);
            var account = PaymentFondView.INSTANCE._FilterFondAccount;
            Assert.Equal(PaymentFondView.Column.PaymentFondAccount, account.Column);
            Assert.Same(selected, account.Value);
            // A hidden column keeps its filter; the column filters change while the triggers are off.
            Assert.Null(PaymentDoctorView.INSTANCE._FilterDoctorDPFS.Value);
            Assert.Equal(PaymentDoctorView.Column.PaymentDoctorVidPayment, MainViewController.INSTANCE.FILTER_DOCTOR_REFUSE.Column);
            Assert.Equal(PaymentFondView.Column.PaymentFondVidPayment, MainViewController.INSTANCE.FILTER_FOND_REFUSE.Column);
            Assert.Same(selected, MainViewController.INSTANCE.FILTER_FOND_REFUSE.Value);
            // Of the two subscribed filters, only the doctor refuse filter raised FilterChanged.
            Assert.Equal(new[] { "doctor refuse" }, changed);
            // The refuse work area is left with triggerClearColumn set after the call.
            Assert.True(PaymentRefuseViewWorkarea.INSTANCE.triggerClearColumn);
        }

        /// <summary>
        /// Three seeded details: a physical payer with a passport and an agreement, a juridical
        /// payer with a birth certificate, and a juridical payer with a foreign passport under
        /// another registry.
        /// </summary>
        [Theory]
        [InlineData(1, "Иванов Иван Петрович", "Иванов Иван Петрович",
            "   ДУЛ:  Паспорт 123456 4509 123456 \n   Основание за проделанную работу Реестр № 15 от 31.03.2024 по догов.123/24\n",
            "   ДУЛ: ПАСПОРТ выдан 4509 123456 Длительность: 0")]
        [InlineData(2, "Неизвестный", "ООО \"Ромашка\", ИНН 5260000001",
            "   ДУЛ:  Св.о рождении IV-МЮ 654321 99 99 \n   Основание за проделанную работу Реестр № 15 от 31.03.2024 \n",
            "   ДУЛ: Свид.о рождении выдано IV-МЮ 654321 Длительность: 0")]
        [InlineData(3, "Неизвестный", "ООО \"Ромашка\", ИНН 5260000001",
            "   ДУЛ: Паспорт иностранного гражданина 75 1234567 \n   Основание за проделанную работу Реестр № 16 от 31.03.2024 \n",
            "   ДУЛ: Паспорт иностранного гражданина 75 1234567 Длительность: 0")]
        public void StringHelpers_PayerAndPayeeByPayerAndDocumentType(long id, string payer, string longPayer, string payee, string doctorPayee)
        {
            var detail = Load<PaymentDetail>("paymentdetail").Single(d => d.Id == id);

            // The short payer is the person's full name for a physical payer and "Неизвестный"
            // otherwise. The long form gives the organisation name with its INN.
            Assert.Equal(payer, PaymentReportManager.Util_GetPayer(null, detail));
            Assert.Equal(longPayer, PaymentReportManager.Get_Payment_Long_String(detail.PaymentInform));
            // Payee text is an indented "ДУЛ:" line with the document type and numbers, then a
            // basis line with the registry number, its date and the agreement if there is one.
            // Without an agreement, the line ends in a space before the newline.
            Assert.Equal(payee, PaymentReportManager.Get_Payee_string(detail, detail.Person));
            // The doctor variant spells the document type differently, for example "ПАСПОРТ выдан"
            // instead of "Паспорт", and ends with the duration.
            Assert.Equal(doctorPayee, PaymentReportManager.Get_Payee_doctor_report(detail, detail.Person));
        }

        [Fact]
        public void StringHelpers_DoctorsDocumentsStatusAndAgreement()
        {
            var details = Load<PaymentDetail>("paymentdetail");
            var refuse = Load<PaymentRefuse>("paymentrefuse").Single();

            Assert.Equal("Соколова Елена Викторовна", PaymentReportManager.DoctorName(details[0]));
            Assert.Equal("Морозов Андрей Павлович", PaymentReportManager.DoctorINN_DPFS(details[1]));
            // An INN that matches no doctor gives "Неизвестный".
            Assert.Equal("Неизвестный", PaymentReportManager.DoctorName(new PaymentDetail { DoctorINN = "000000000000" }));
            Assert.Equal("Соколова Елена Викторовна", PaymentReportManager.PaymentRefuseDoctorINN(refuse));
            Assert.Equal("Морозов Андрей Павлович", PaymentReportManager.PaymentRefuseRankDoctorINN(Load<PaymentRank>("paymentrank").Single()));
            Assert.Equal("4509 123456 4509 123456", PaymentReportManager.PaymentDoctorSerdocNumberPassport(details[0]));
            // Refuse reasons are joined with newlines, and the last one ends with "; ".
            Assert.Equal("Нет согласия пациента\nСчет оформлен с ошибками\nДата последнего осмотра ненаступившая; ",
                PaymentReportManager.PaymentDoctorGetInformation(refuse, new DateTime(2024, 3, 10), new DateTime(2024, 3, 15)));
            Assert.Equal("ИНН 0000000000 КПП 000000000 ", PaymentReportManager.Get_Payment_doctor_report_string(details[0].PaymentInform));
            // The end date prints as dd.MM.yyyy HH:mm after four spaces. The registry entry date
            // is empty for this detail.
            Assert.Equal(" Медкарта: МК-1001    Дата окончания: 15.03.2024 10:30   Дата ввода реестра в базу: ",
                PaymentReportManager.Get_doctor_report_date_status(details[0]));
            Assert.Equal("по догов.123/24", PaymentReportManager.Get_Agreement(details[0].PaymentInform));
            // Detail 2 has no agreement, so the result is null rather than an empty string.
            Assert.Null(PaymentReportManager.Get_Agreement(details[1].PaymentInform));
            // Regions come out in order of first appearance, 52 and then 45, with no duplicates
            // even though details 1 and 2 both belong to 52.
            Assert.Equal(new List<int> { 52, 45 }, PaymentReportManager.PaymentReport_FundReportDetail_GetRegion(details));

            // A case without an end date, a birth certificate without serdoc, a document type missing from the dictionary.
            details[0].PaymentMedCase.DateEnd = null;
            // Without an end date that segment and one of its spaces disappear, leaving three
            // spaces before the registry date.
            Assert.Equal(" Медкарта: МК-1001   Дата ввода реестра в базу: ", PaymentReportManager.Get_doctor_report_date_status(details[0]));
            details[1].PersonSerdoc = null;
            // Without PersonSerdoc, the "99 99" that followed the certificate number is gone, so
            // those digits come from the serdoc.
            Assert.StartsWith("   ДУЛ:  Св.о рождении IV-МЮ 654321 \n", PaymentReportManager.Get_Payee_string(details[1], details[1].Person));
            details[2].Person.DOCUMENT_TYPE_ID = 99;
            // A document type id missing from the dictionary prints an empty type name, leaving
            // two spaces after "ДУЛ:" and just the numbers.
            Assert.StartsWith("   ДУЛ:  75 1234567 \n", PaymentReportManager.Get_Payee_string(details[2], details[2].Person));
        }
    }
}

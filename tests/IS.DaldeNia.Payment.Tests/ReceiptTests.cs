/*
 * Tests for receipt building and export, in two groups. ReceiptTests calls the generators and the
 * CSV writer directly, under a temporary ru-RU culture, and checks the barcode number, check
 * digits, nine-digit receipt numbers and CSV rows. ReceiptDbTests works against a shared database
 * and drives the receipt edit and register forms. It replaces MdiManager.Answer to record every
 * message and answer it, and restores it afterwards. It also presses dialogs through RefBookTests
 * hooks and reads the results back with SQL or by decoding the printed barcode and QR images.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Payment.Infrostructure;
using IS.DaldeNia.UI.Payment.Infrostructure.CSVFolder;
using IS.DaldeNia.UI.Payment.ViewModels;
using IS.DaldeNia.UI.Payment.WinForms;
using Xunit;
using PaymentEntity = IS.DaldeNia.Platform.Core.Data.Payment;

namespace IS.DaldeNia.Payment.Tests
{
    public class ReceiptTests
    {
        // Последние две цифры текущего года входят в номер квитанции.
        private static readonly string YY = (DateTime.Now.Year % 100).ToString("00");

        /// <summary>
        /// Runs action with the thread culture set to name and restores the previous culture in
        /// finally, even when action throws, so later tests on the same thread keep their culture.
        /// It returns action's result; callers with nothing to return hand back a dummy 0.
        /// </summary>
        internal static T WithCulture<T>(string name, Func<T> action)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            try { return action(); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }

        [Fact]
        public void BarcodeNumberOfKnownReceiptHasItsKeyAndParsesBack()
        {
            // The sum is passed in kopecks: 150.00 * 100 gives 15000, which appears zero-padded as
            // "00015000" in the number.
            string number = WithCulture("ru-RU", () =>
                BarCodeGenerator.GenerateBarKodeNumber(150.00 * 100, 123, "18811630020016000140", "08701000001", "5", 12));

            // получатель 0012 → 14, сумма 00015000 → 2533, КБК → 906, ОКТМО → 631, номер 05yy00123 → 115 + 8·y1 + 9·y2
            int key = 14 + 2533 + 906 + 631 + 115 + 8 * (YY[0] - '0') + 9 * (YY[1] - '0');
            Assert.Equal("00012" + "05" + YY + "00123" + "18811630020016000140" + "08701000001" + "00015000" + key + "0", number);
            Assert.Equal(58, number.Length);

            // The parser must split the generated string back into the same fields, and
            // recomputing the key from the whole number must give the same value.
            var parser = new BarCodeParser(number);
            Assert.Equal("00012", parser.GetCodPoluchatel());
            Assert.Equal("0012", parser.GetPO_Bank());
            Assert.Equal("05" + YY + "00123", parser.GetUnikKVNumber());
            Assert.Equal("18811630020016000140", parser.GetKBK());
            Assert.Equal("08701000001", parser.GetOKATO());
            Assert.Equal("00015000", parser.GetSumm());
            Assert.Equal(key.ToString(), BarCodeGenerator.CalculateKey(number));
        }

        [Theory]
        [InlineData("123", "1233")]                                    // 1·1+2·2+3·3 = 14 ≡ 3
        [InlineData("Ъ000651010000000000", "Ъ0006510100000000002")]    // Ъ = 3: 79 ≡ 2
        [InlineData("Ъ000651011234567890", "Ъ0006510112345678902")]    // 329 ≡ 10, вторые веса: 431 ≡ 2
        [InlineData("1234567890", "12345678900")]                      // 285 ≡ 10 по обоим весам → 0
        public void PersonUinGetsCheckDigit(string source, string uin)
        {
            // The expected digit is a weighted sum modulo 11. A remainder of 10 is retried with a
            // second set of weights, and a second 10 gives 0, as the last case shows.
            Assert.Equal(uin, UinGenerator.GeneratePersonUin(source));
        }

        [Theory]
        [InlineData(123, "5", "05yy00123")]        // район дополняется до двух знаков
        [InlineData(123, " 5 ", "05yy00123")]      // и обрезается
        [InlineData(1234567, "05", "05yy34567")]   // лишние первые цифры номера отбрасываются
        [InlineData(1, "123", "123yy0001")]        // длинный район теснит номер
        [InlineData(1, "", "yy0000001")]           // без района номер дополняется нулями до 9 знаков
        public void UniqueReceiptNumberIsNineDigits(long number, string rayon, string expected)
        {
            // The expected strings use "yy" as a marker, replaced here by the current year's two
            // digits. The district is trimmed and zero-padded to two digits, then the year
            // follows, and the number is cut or zero-padded to fill the rest of the nine digits.
            Assert.Equal(expected.Replace("yy", YY), BarCodeGenerator.CalculateUnicNumberKV(number, rayon));
        }

        [Fact]
        public void ReceiptsCsvRow()
        {
            var claim = new ClaimCheck
            {
                RayonNumber = "5", PersonName = "Иванов И.И.", INN = "7701234567", OperationDate = new DateTime(2026, 3, 5, 14, 30, 0),
                UniqueNumberKV = "052600123", KBK = "18811630020016000140", Summa = 150.00m, OKTMO = "08701000001"
            };
            // Only the claims file is read, with an empty payment list.
            var lines = Export(new List<ClaimCheck> { claim }, new List<Core.Data.View.PaymentViewBuf>()).Item1;
            Assert.Equal("Код района;Название района;Наименование организации или частного лица;ИНН;Дата выдачи;Номер;КБК;Сумма;ОКТМО", lines[0]);
            // The expected row shows district "5" written as code 49210 with its name. Under ru-RU
            // the date is dd.MM.yyyy and the sum uses a comma.
            Assert.Equal("49210;Озерный;Иванов И.И.;7701234567;05.03.2026;052600123;18811630020016000140;150,00;08701000001", lines[1]);
        }

        // Сумма платежа: один платеж — цена вида действия при переплате, иначе сумма документа;
        // несколько — цена вида, если денег хватает на все, иначе сумма документа поровну.
        [Theory]
        [InlineData(1, "500.00", "350,00")]
        [InlineData(1, "200.00", "200,00")]
        [InlineData(4, "300.00", "75,00")]
        [InlineData(4, "400.00", "350,00")]
        [InlineData(4, "500.00", "350,00")]
        public void PaymentsCsvRow(int count, string moneySum, string summa)
        {
            var group = new PaymentGroup { Name = "Госпошлина" };
            var type = new PaidActionType { Code = "101", AlternativeCode = "A101", Price = 350.00m, PaymentGroup = group };
            var document = new KnownPayment
            {
                Number = "15", MoneySum = decimal.Parse(moneySum, CultureInfo.InvariantCulture), BankPayment = "ПАО Банк",
                PaymentDate = new DateTime(2026, 3, 10), PresentationDate = new DateTime(2026, 3, 11),
                Inspectorate = new Inspectorate { Code = 3 },
                Person = new Core.Data.PhysicalPerson { Surname = "Петров", Firstname = "Петр", Middlename = "Петрович", Inn = "526012345678" }
            };
            // With one payment its Price is 300, otherwise each is 100. So in the cases above, a
            // document sum of 500 exceeds 300 and gives the type price 350, and 200 gives 200. For
            // four payments, 400 or 500 covers 4 × 100 and gives 350, while 300 falls short and is
            // split as 300 / 4 = 75.
            for (int i = 0; i < count; i++)
                document.Payment.Add(new PaymentEntity { PaymentDocument = document, PaidAction = new PaidAction { PaidActionType = type }, Price = count == 1 ? 300.00m : 100.00m });
            var progress = new List<int>();
            // Only the first payment goes into the buffer, and the progress callback is expected
            // to report index 0 exactly once.
            var buffer = new PaymentsBufCreater((current, total) => progress.Add(current)).CreatePaymentsBufList(document.Payment.Take(1).ToList());
            Assert.Equal(new[] { 0 }, progress);

            var lines = Export(new List<ClaimCheck>(), buffer).Item2;
            Assert.StartsWith("Код района;Название района;Вид платежа", lines[0]);
            string price = count == 1 ? "300,00" : "100,00";
            // The row has district code 0 with an empty name, the group name, document number,
            // payment date, bank and payer. It ends with the computed sum, the type's
            // AlternativeCode with "1" and the payment's own Price, then the presentation date.
            Assert.Equal("0;;Госпошлина;15;10.03.2026;ПАО Банк;Петров Петр Петрович;526012345678;" + summa + ";A101::1::" + price + ";11.03.2026", lines[1]);
        }

        private static Tuple<string[], string[]> Export(List<ClaimCheck> claims, List<Core.Data.View.PaymentViewBuf> payments)
        {
            // A fresh folder named with a GUID keeps parallel or repeated runs from reading each
            // other's files; finally deletes it with its contents.
            string folder = Path.Combine(Path.GetTempPath(), "receipts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                WithCulture("ru-RU", () =>
                {
                    // Both files are written at once. The paths are given without extension, and
                    // the files are then read as claims.csv and payments.csv.
                    new InvokerCSVCreater().GenerateClaimFile(claims, payments, Path.Combine(folder, "claims"), Path.Combine(folder, "payments"));
                    return 0;
                });
                // The files are read in code page 866, the encoding the Cyrillic text is expected
                // to be written in.
                var cp866 = Encoding.GetEncoding(866);
                return Tuple.Create(File.ReadAllLines(Path.Combine(folder, "claims.csv"), cp866), File.ReadAllLines(Path.Combine(folder, "payments.csv"), cp866));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>
    /// xUnit does not run tests of the same collection in parallel, so tests here that clear or
    /// read the claimcheck table do not interleave with others in the "db" collection.
    /// </summary>
    [Collection("db")]
    public class ReceiptDbTests
    {
        private const string Kbk = "18811630020016000140", Oktmo = "08701000001", Payer = "Кузнецов Петр Сергеевич";

        /// <summary>
        /// Subclass that exposes the form's protected view model and edit-model creation, so a new
        /// receipt model can be built without showing the form.
        /// </summary>
        private class EditForm : ClaimCheckEditWinForm
        {
            public ClaimCheckEditViewModel Vm => (ClaimCheckEditViewModel)_viewModel;
            public ClaimCheckEditViewModel Open() => (ClaimCheckEditViewModel)CreateEditViewModel(ExecuteType.Create, null);
        }

        private class RegisterForm : ClaimCheckDataWinForm
        {
            /// <summary>
            /// Builds the register view model directly, for Run to initialize and drive.
            /// </summary>
            public IAbstractDataViewModel<ClaimCheckView> Open() => CreateDataViewModel(DataFormExecuteType.View);
        }

        /// <summary>
        /// Inserts a complete receipt with fixed values and the given PO bank, owned by the current
        /// inspector, and returns its id. These values (number 123, district "5", sum 150, KBK,
        /// OKTMO) are the ones the print and export tests expect back.
        /// </summary>
        private static long NewReceipt(string poBank)
        {
            using (var unitOfWork = new UnitOfWork())
                return unitOfWork.Scalar<long>("insert into claimcheck (paymentnumber, uniquenumberkv, operationdate, bankname, correspacc, bik, accauntrecipient, inn, kpp, " +
                    "rayonnumber, pobank, personname, personadres, personuin, kbk, oktmo, summa, inspector_id) values (123, '052600123', now(), 'ОТДЕЛЕНИЕ ОБРАЗЦОВСК', " +
                    "'40102810745370000024', '042202001', '03100643000000013200', '5260000000', '526001001', '5', @poBank, @Payer, 'г. Образцовск', '11111111111', " +
                    "@Kbk, @Oktmo, 150, @inspector) returning id", new { poBank, Payer, Kbk, Oktmo, inspector = Current.Inspector_Id });
        }

        [Fact]
        public void EmptyNewReceiptIsRefusedNamingTheEmptyFields()
        {
            File.Delete(Path.Combine(ClientOptionManager.OutputFolder, "claimstate.txt")); // no remembered district
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            // Every message box text is collected and answered OK; the original handler is
            // restored in finally so other tests are not affected.
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.OK; };
            try
            {
                using (var form = new EditForm())
                {
                    var vm = form.Open();
                    ((IAbstractEditViewModel)vm).SaveAndExit();
                    // The save is refused, so the model never gets a database id.
                    Assert.Equal(0, vm.Model.Id);
                }
            }
            finally { MdiManager.Answer = answer; }
            // All four missing fields must be reported together in one message, not one message
            // per field.
            foreach (var field in new[] { "Номер района", "ПО банка", "ФИО плательщика", "Сумма платежа" })
                Assert.Contains("Не заполнено поле «" + field + "»", messages.Single());
        }

        /// <summary>Opens the register, makes the receipt current and runs the command (or one of its print group), then check on the register;
        /// returns the messages shown, each answered Yes.</summary>
        private static List<string> Run(long id, string command, string templatesType = "1", Action<IAbstractDataViewModel<ClaimCheckView>> check = null)
        {
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            // The user option dictionary is private, so it is reached by reflection to set the
            // template type for the print commands; the key is removed again in finally.
            var options = (Dictionary<string, string>)typeof(ClientOptionManager).GetProperty("User", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.Yes; };
            options["TemplatesType"] = templatesType;
            try
            {
                using (var form = new RegisterForm())
                using (var vm = form.Open())
                {
                    vm.Initialize();
                    // The receipt must be in the loaded register, and it is made current because
                    // the commands act on the current row.
                    vm.DataCollection.MoveCurrentTo(vm.DataCollection.Cast<ClaimCheckView>().Single(x => x.Id == id));
                    // Group commands are flattened into their members so a print variant can be
                    // found by caption, and exactly one command may match.
                    vm.Bars.SelectMany(b => b.Commands).SelectMany(c => (c as MyGroupCommand)?.Commands ?? (IEnumerable<MyCommand>)new[] { c })
                        .Single(c => c.Caption == command).Execute(null);
                    check?.Invoke(vm);
                }
                return messages;
            }
            finally
            {
                options.Remove("TemplatesType");
                MdiManager.Answer = answer;
            }
        }

        /// <summary>The text of a picture field of the document the print reported as saved.</summary>
        private static string Decode(List<string> messages, string field)
        {
            // The single message is expected to be the save notice followed by the path of the
            // HTML document.
            var html = Assert.Single(messages).Substring("Документ сохранен: ".Length);
            Assert.True(File.Exists(html));
            var reader = new ZXing.BarcodeReader { Options = { CharacterSet = "UTF-8", TryHarder = true } };
            // The picture is read from a PNG beside the document, named after the document without
            // its extension plus "_" and the field name.
            using (var image = new System.Drawing.Bitmap(Path.ChangeExtension(html, null) + "_" + field + ".png"))
                return reader.Decode(image)?.Text;
        }

        [Fact]
        public void NewReceiptIsNumberedAfterTheGreatestOrOneOnAnEmptyTable()
        {
            using (var unitOfWork = new UnitOfWork()) unitOfWork.Execute("delete from claimcheck");
            // On an empty table the first number is 1.
            using (var form = new EditForm()) Assert.Equal(1, form.Open().Model.PaymentNumber);

            using (var unitOfWork = new UnitOfWork())
                unitOfWork.Execute("insert into claimcheck (paymentnumber, operationdate) values (41, now()), (7, now())");
            // Numbers 41 and 7 give 42, so the next number follows the greatest existing number,
            // not the row count.
            using (var form = new EditForm()) Assert.Equal(42, form.Open().Model.PaymentNumber);
        }

        [Fact]
        public void NewReceiptTakesTheSettingsRefusesAnEarlyDateAndSavesWhatWasEntered()
        {
            long next;
            using (var unitOfWork = new UnitOfWork())
            {
                // The expected payment number is taken before the receipt is created, and a bank
                // is added for the BIK lookup below.
                next = unitOfWork.Scalar<long>("select coalesce(max(paymentnumber), 0) + 1 from claimcheck");
                unitOfWork.Execute("insert into bic (code, name) values ('049999003', 'БАНК ТЕСТА КВИТАНЦИЙ')");
            }
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.Yes; };
            // Registers a handler for the next shown dialog that fills it and presses OK, then
            // runs the form; the callback captures the saved receipt, which stays null if nothing
            // is saved.
            ClaimCheck Edit(ExecuteType type, ClaimCheck item, Action<ClaimCheckEditViewModel, Form> fill)
            {
                var form = new EditForm();
                ClaimCheck saved = null;
                RefBookTests.WhenShown(f => { fill(form.Vm, f); RefBookTests.PressOk(f); return true; });
                form.Execute(type, item, x => saved = x);
                return saved;
            }
            try
            {
                var receipt = Edit(ExecuteType.Create, null, (vm, f) =>
                {
                    vm.RayonNumber = 5;
                    vm.Po_Bank = 12;
                    vm.Model.PersonName = Payer;
                    vm.Model.Summa = 150m;
                    vm.Model.KBK = Kbk;
                    vm.Model.OKTMO = Oktmo;
                    // The first OK with this early date must be refused with a message, leaving
                    // the dialog open. The date is then set to now and the handler's own OK saves.
                    vm.Model.OperationDate = new DateTime(1999, 12, 31);
                    RefBookTests.PressOk(f);
                    vm.Model.OperationDate = DateTime.Now;
                });
                Assert.Equal("042202001 ОТДЕЛЕНИЕ ОБРАЗЦОВСК", receipt.BIK + " " + receipt.BankName);
                // Новая квитанция читает поля банка из настроек при каждом обращении, поэтому банк по БИК ищет открытая для правки.
                Edit(ExecuteType.Edit, receipt, (vm, f) => vm.Bik = "049999003");
                // Квитанция без БИК: код вводится так же.
                using (var unitOfWork = new UnitOfWork()) unitOfWork.Execute("update claimcheck set bik = null where id = @Id", receipt);
                Edit(ExecuteType.Edit, receipt, (vm, f) => vm.Bik = "049999003");

                // One refusal for the date, then one bank-name question for each of the two edits,
                // both answered Yes so the name is replaced.
                Assert.Equal(new[] { "Некорректная дата выдачи квитанции.", "Изменить наименование банка на \"БАНК ТЕСТА КВИТАНЦИЙ\"?",
                                     "Изменить наименование банка на \"БАНК ТЕСТА КВИТАНЦИЙ\"?" }, messages);
                // The whole saved row is compared at once. The receipt number is derived from the
                // payment number and district "5", the bank fields come from the settings with the
                // new BIK and name, and the date is today.
                using (var unitOfWork = new UnitOfWork())
                    Assert.Equal(string.Join("|", next, BarCodeGenerator.CalculateUnicNumberKV(next, "5"), "5", "12", Payer, "150.00", Kbk, Oktmo, "049999003", "БАНК ТЕСТА КВИТАНЦИЙ",
                            "40102810745370000024", "40102810745370000024", "5260000000", "526001001", Current.Inspector_Id, DateTime.Today.ToString("yyyy-MM-dd")),
                        unitOfWork.Scalar<string>("select concat_ws('|', paymentnumber, uniquenumberkv, rayonnumber, pobank, personname, summa, kbk, oktmo, bik, bankname, " +
                                                  "correspacc, accauntrecipient, inn, kpp, inspector_id, operationdate::date) from claimcheck where id = @Id", receipt));
            }
            finally { MdiManager.Answer = answer; }
        }

        [Fact]
        public void ChosenPayerGivesNameAddressAndOnlyARussianPassportNumber()
        {
            var chosen = new List<string>();
            using (var form = new EditForm())
            using (var vm = form.Open())
                foreach (var number in new long?[] { 1002, 1001 })
                {
                    RefBookTests.WhenShown(f =>
                    {
                        var grid = RefBookTests.Grid(f);
                        // The dialog's grid row with the wanted person number is made current
                        // before OK.
                        grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => ((PersonView)r.DataBoundItem).Number == number).Cells[0];
                        RefBookTests.PressOk(f);
                        return true;
                    });
                    vm.SelectPersona();
                    chosen.Add(string.Join("|", vm.Model.PersonName, vm.Model.PersonAdres, vm.Model.PersonPassportNumber));
                }
            // The first chosen person gives an empty passport number, while the second's number is
            // copied.
            Assert.Equal(new[] { "Орлова Мария Ивановна|Первомайский район, с. Луговое, ул. Полевая, 12|",
                                 "Кузнецов Петр Сергеевич|г. Образцовск, ул. Садовая, 5|2204123456" }, chosen);
        }

        [Fact]
        public void DeleteRemovesTheSelectedReceipt()
        {
            var id = NewReceipt("12");
            Assert.Equal(new[] { "Удалить выбранную запись?" },
                Run(id, "Удалить", check: vm => Assert.DoesNotContain(vm.DataCollection.Cast<ClaimCheckView>(), x => x.Id == id)));
            using (var unitOfWork = new UnitOfWork()) Assert.Equal(0L, unitOfWork.Scalar<long>("select count(*) from claimcheck where id = @id", new { id }));
        }

        [Fact]
        public void EmptiedDistrictOfASavedReceiptIsShownAgainAndTheReceiptSavesUnchanged()
        {
            var id = NewReceipt("12");
            string Row() { using (var unitOfWork = new UnitOfWork()) return unitOfWork.Scalar<string>("select concat_ws('|', rayonnumber, pobank, uniquenumberkv) from claimcheck where id = @id", new { id }); }
            var before = Row();
            string shown = null;
            RefBookTests.WhenShown(f =>
            {
                // The district editor is found by name, and its inner TextBox is cleared directly;
                // moving focus to the PO bank field then runs the editor's leave handling.
                var district = RefBookTests.All(f).OfType<DevExpress.XtraEditors.TextEdit>().Single(c => c.Name == "teRayonNumber");
                var box = district.Controls.OfType<TextBox>().Single();
                box.Focus();
                box.Text = "";
                RefBookTests.All(f).OfType<DevExpress.XtraEditors.TextEdit>().Single(c => c.Name == "tePoBank").Focus();
                shown = box.Text;
                // OK is pressed only if the district came back as "5"; otherwise the dialog is
                // cancelled so the assertions below fail on the shown value.
                if (shown == "5") RefBookTests.PressOk(f);
                else f.DialogResult = DialogResult.Cancel;
                return true;
            });
            // No messages are expected, and the stored district, PO bank and receipt number must
            // be unchanged.
            Assert.Empty(Run(id, "Изменить"));
            Assert.Equal("5", shown);
            Assert.Equal(before, Row());
        }

        [Theory]
        [InlineData("2", "7", "Печать квитанции со штрихкодом", PrintTypeConsts.UnsupportedOpenOffice)]
        [InlineData("2", "7", "Печать квитанции с QR-кодом", PrintTypeConsts.UnsupportedOpenOffice)]
        [InlineData("1", "", "Печать квитанции со штрихкодом", "Не заполнено значение ПО Банка.")]
        [InlineData("1", " ", "Печать квитанции с QR-кодом", "Не заполнено значение ПО Банка.")]
        public void PrintIsRefused(string templatesType, string poBank, string command, string message)
        {
            // Template type "2" is refused for both print commands whatever the PO bank. Type "1"
            // is refused when the PO bank is empty or blank.
            Assert.Equal(new[] { message }, Run(NewReceipt(poBank), command, templatesType));
        }

        [Fact]
        public void BarcodePrintWritesTheReceiptWithItsNumberAsBarcode()
        {
            // The same values NewReceipt stores (sum 150 in kopecks, number 123, district "5", PO
            // bank 12) must give the number read back from the printed barcode.
            var number = BarCodeGenerator.GenerateBarKodeNumber(150.0 * 100, 123, Kbk, Oktmo, "5", 12);
            Assert.Equal(number, Decode(Run(NewReceipt("12"), "Печать квитанции со штрихкодом"), "BAR_COD"));
        }

        [Fact]
        public void QrPrintSavesTheReceiptsPayloadAndWritesItsCode()
        {
            // The sum appears in kopecks as 15000, PersAcc is the receipt's unique number, and the
            // payer's full name is split into three parts.
            var payload = "ST00012|Name=ОБРАЗЦОВЫЙ ПОЛУЧАТЕЛЬ ПЛАТЕЖЕЙ|PersonalAcc=03100643000000013200|BankName=ОТДЕЛЕНИЕ ОБРАЗЦОВСК|BIC=042202001|CorrespAcc=0|Sum=15000|" +
                          "PayeeINN=5260000000|KPP=526001001|CBC=" + Kbk + "|OKTMO=" + Oktmo + "|PersAcc=052600123|lastName=Кузнецов|firstName=Петр|middleName=Сергеевич|UIN=0";
            Assert.Equal(payload, Decode(Run(NewReceipt("12"), "Печать квитанции с QR-кодом"), "QRCode"));
            using (var unitOfWork = new UnitOfWork())
                Assert.Single(unitOfWork.Query<QRCode>("select * from qrcode where code = @payload", new { payload }), x => x.IsPP && x.Inspector_Id == Current.Inspector_Id);
        }

        [Fact]
        public void CsvExportFromTheRegisterWritesTheReceiptsOfThePeriod()
        {
            // The table is cleared so the export finds only the receipt created below.
            using (var unitOfWork = new UnitOfWork()) unitOfWork.Execute("delete from claimcheck");
            RefBookTests.WhenShown(f =>
            {
                // In the export dialog, which is shown next, "Выгрузить" is clicked and the dialog
                // is closed.
                RefBookTests.All(f).OfType<Button>().Single(b => b.Text == "Выгрузить").PerformClick();
                f.Close();
                return true;
            });
            // The command runs under ru-RU, so the file gets a dd.MM.yyyy date and a comma
            // decimal. The single message is split into a summary line and the written claims file
            // path.
            var files = ReceiptTests.WithCulture("ru-RU", () => Run(NewReceipt("12"), "Выгрузка csv файла для Образцовска")).Single().Split('\n');
            Assert.StartsWith("Выгружено квитанций: 1, платежей: ", files[0]);
            // NewReceipt stores now() as the issue date, so the row must carry today's date.
            Assert.Contains("49210;Озерный;" + Payer + ";5260000000;" + DateTime.Today.ToString("dd.MM.yyyy") + ";052600123;" + Kbk + ";150,00;" + Oktmo,
                File.ReadAllLines(files[1], Encoding.GetEncoding(866)));
        }
    }
}

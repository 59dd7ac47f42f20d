using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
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
using IS.DaldeNia.UI.Payment.WinForms;
using Xunit;
using PaymentEntity = IS.DaldeNia.Platform.Core.Data.Payment;

namespace IS.DaldeNia.Payment.Tests
{
    public class ReceiptTests
    {
        // Последние две цифры текущего года входят в номер квитанции.
        private static readonly string YY = (DateTime.Now.Year % 100).ToString("00");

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
            string number = WithCulture("ru-RU", () =>
                BarCodeGenerator.GenerateBarKodeNumber(150.00 * 100, 123, "18811630020016000140", "08701000001", "5", 12));

            // получатель 0012 → 14, сумма 00015000 → 2533, КБК → 906, ОКТМО → 631, номер 05yy00123 → 115 + 8·y1 + 9·y2
            int key = 14 + 2533 + 906 + 631 + 115 + 8 * (YY[0] - '0') + 9 * (YY[1] - '0');
            Assert.Equal("00012" + "05" + YY + "00123" + "18811630020016000140" + "08701000001" + "00015000" + key + "0", number);
            Assert.Equal(58, number.Length);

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
            var lines = Export(new List<ClaimCheck> { claim }, new List<Core.Data.View.PaymentViewBuf>()).Item1;
            Assert.Equal("Код района;Название района;Наименование организации или частного лица;ИНН;Дата выдачи;Номер;КБК;Сумма;ОКТМО", lines[0]);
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
            for (int i = 0; i < count; i++)
                document.Payment.Add(new PaymentEntity { PaymentDocument = document, PaidAction = new PaidAction { PaidActionType = type }, Price = count == 1 ? 300.00m : 100.00m });
            var progress = new List<int>();
            var buffer = new PaymentsBufCreater((current, total) => progress.Add(current)).CreatePaymentsBufList(document.Payment.Take(1).ToList());
            Assert.Equal(new[] { 0 }, progress);

            var lines = Export(new List<ClaimCheck>(), buffer).Item2;
            Assert.StartsWith("Код района;Название района;Вид платежа", lines[0]);
            string price = count == 1 ? "300,00" : "100,00";
            Assert.Equal("0;;Госпошлина;15;10.03.2026;ПАО Банк;Петров Петр Петрович;526012345678;" + summa + ";A101::1::" + price + ";11.03.2026", lines[1]);
        }

        private static Tuple<string[], string[]> Export(List<ClaimCheck> claims, List<Core.Data.View.PaymentViewBuf> payments)
        {
            string folder = Path.Combine(Path.GetTempPath(), "receipts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                WithCulture("ru-RU", () =>
                {
                    new InvokerCSVCreater().GenerateClaimFile(claims, payments, Path.Combine(folder, "claims"), Path.Combine(folder, "payments"));
                    return 0;
                });
                var cp866 = Encoding.GetEncoding(866);
                return Tuple.Create(File.ReadAllLines(Path.Combine(folder, "claims.csv"), cp866), File.ReadAllLines(Path.Combine(folder, "payments.csv"), cp866));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }

    [Collection("db")]
    public class ReceiptDbTests
    {
        private class EditForm : ClaimCheckEditWinForm
        {
            public long? NewNumber()
            {
                using (var vm = CreateEditViewModel(ExecuteType.Create, null)) return vm.Model.PaymentNumber;
            }

            public long SaveEmpty()
            {
                using (var vm = CreateEditViewModel(ExecuteType.Create, null)) { ((IAbstractEditViewModel)vm).SaveAndExit(); return vm.Model.Id; }
            }
        }

        private class RegisterForm : ClaimCheckDataWinForm
        {
            public IAbstractDataViewModel<ClaimCheckView> Open() => CreateDataViewModel(DataFormExecuteType.View);
        }

        [Fact]
        public void NewReceiptIsNumberedAfterTheGreatestOrOneOnAnEmptyTable()
        {
            using (var unitOfWork = new UnitOfWork()) unitOfWork.Execute("delete from claimcheck");
            using (var form = new EditForm()) Assert.Equal(1, form.NewNumber());

            using (var unitOfWork = new UnitOfWork())
                unitOfWork.Execute("insert into claimcheck (paymentnumber, operationdate) values (41, now()), (7, now())");
            using (var form = new EditForm()) Assert.Equal(42, form.NewNumber());
        }

        [Fact]
        public void EmptyNewReceiptIsRefusedNamingTheEmptyFields()
        {
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.OK; };
            try
            {
                using (var form = new EditForm()) Assert.Equal(0, form.SaveEmpty());
            }
            finally { MdiManager.Answer = answer; }
            foreach (var field in new[] { "Номер района", "ПО банка", "ФИО плательщика", "Сумма платежа" })
                Assert.Contains("Не заполнено поле «" + field + "»", messages.Single());
        }

        [Fact]
        public void DeleteRemovesTheSelectedReceipt()
        {
            long id;
            using (var unitOfWork = new UnitOfWork())
                id = unitOfWork.Scalar<long>("insert into claimcheck (paymentnumber, operationdate, inspector_id) values (600, now(), @inspector) returning id", new { inspector = Current.Inspector_Id });
            var answer = MdiManager.Answer;
            MdiManager.Answer = (text, caption, button, image) => MessageBoxResult.Yes;
            try
            {
                using (var form = new RegisterForm())
                using (var vm = form.Open())
                {
                    vm.Initialize();
                    vm.DataCollection.MoveCurrentTo(vm.DataCollection.Cast<ClaimCheckView>().Single(x => x.Id == id));
                    vm.Bars.SelectMany(b => b.Commands).Single(c => c.Caption == "Удалить").Execute(null);
                    Assert.DoesNotContain(vm.DataCollection.Cast<ClaimCheckView>(), x => x.Id == id);
                }
            }
            finally { MdiManager.Answer = answer; }
            using (var unitOfWork = new UnitOfWork()) Assert.Equal(0L, unitOfWork.Scalar<long>("select count(*) from claimcheck where id = @id", new { id }));
        }

        [Theory]
        [InlineData("2", "7", "Печать квитанции со штрихкодом", PrintTypeConsts.UnsupportedOpenOffice)]
        [InlineData("2", "7", "Печать квитанции с QR-кодом", PrintTypeConsts.UnsupportedOpenOffice)]
        [InlineData("1", "", "Печать квитанции со штрихкодом", "Не заполнено значение ПО Банка.")]
        [InlineData("1", " ", "Печать квитанции с QR-кодом", "Не заполнено значение ПО Банка.")]
        public void PrintIsRefused(string templatesType, string poBank, string command, string message)
        {
            long id;
            using (var unitOfWork = new UnitOfWork())
                id = unitOfWork.Scalar<long>("insert into claimcheck (paymentnumber, uniquenumberkv, operationdate, pobank, rayonnumber, summa, inspector_id) " +
                                             "values (500, '052600500', now(), @poBank, '5', 100, @inspector) returning id", new { poBank, inspector = Current.Inspector_Id });
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            var options = (Dictionary<string, string>)typeof(ClientOptionManager).GetProperty("User", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.OK; };
            options["TemplatesType"] = templatesType;
            try
            {
                using (var form = new RegisterForm())
                using (var vm = form.Open())
                {
                    vm.Initialize();
                    vm.DataCollection.MoveCurrentTo(vm.DataCollection.Cast<ClaimCheckView>().Single(x => x.Id == id));
                    vm.Bars.SelectMany(b => b.Commands).OfType<MyGroupCommand>().SelectMany(g => g.Commands).Single(c => c.Caption == command).Execute(null);
                }
                Assert.Equal(new[] { message }, messages);
            }
            finally
            {
                options.Remove("TemplatesType");
                MdiManager.Answer = answer;
                using (var unitOfWork = new UnitOfWork()) unitOfWork.Execute("delete from claimcheck where id = @id", new { id });
            }
        }
    }
}

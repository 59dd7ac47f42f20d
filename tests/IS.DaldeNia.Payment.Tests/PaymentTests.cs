/*
 * Tests payment documents end to end against the database. Helpers insert payers, documents, paid
 * actions and payments by SQL, then the tests drive the real view models and forms and read
 * results back by SQL. The constructor points MdiManager.Answer at _messages and _answer, so a
 * test sees every message text and can accept or refuse a confirmation. The fake views at the end
 * stand in for the payments screen, the GIS GMP selection and the paid action picker. They record
 * what the view models try to open or select instead of showing forms. Payer numbers come from a
 * static counter so rows from different tests do not clash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enum;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.GISGMP.Views;
using IS.DaldeNia.UI.Payment.ViewModels;
using IS.DaldeNia.UI.Payment.Views;
using IS.DaldeNia.UI.Payment.WinControls;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.ViewModel.GISGMP;
using IS.DaldeNia.ViewModel.Payment;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    [Collection("db")]
    public class PaymentTests
    {
        /// <summary>
        /// The one KBK every document, paid action lookup and GIS GMP file in these tests uses. A
        /// new known document is expected to default to it.
        /// </summary>
        private const string StateFeeKbk = "99910807142011000110";
        /// <summary>
        /// Evaluated as 700000 + (Ticks % 100000) * 10, so the start lies between 700000 and
        /// 1699990 and always ends in 0. For example, a remainder of 12345 gives 823450, and the
        /// first payer then gets 823451 because NewPayer pre-increments.
        /// </summary>
        private static long _number = 700000 + DateTime.Now.Ticks % 100000 * 10;
        private readonly List<string> _messages = new List<string>();
        private MessageBoxResult _answer = MessageBoxResult.Yes;

        /// <summary>
        /// xUnit creates a new instance for each test, so _messages starts empty every time.
        /// MdiManager.Answer is static and stays set to the last instance's handler.
        /// </summary>
        public PaymentTests()
        {
            MdiManager.Answer = (text, caption, button, image) => { _messages.Add(text); return _answer; };
        }

        /// <summary>
        /// Runs one scalar statement in its own unit of work. It serves both for queries and for
        /// inserts that end in "returning id".
        /// </summary>
        private static T Sql<T>(string sql, object param = null)
        {
            using (var unit = new UnitOfWork()) return unit.Scalar<T>(sql, param);
        }

        /// <summary>
        /// Inserts an active PhysicalPerson with the next number and an optional INN, then reads it
        /// back as an AllPersonView through the same DAO the screens use, with the same version
        /// string.
        /// </summary>
        private static AllPersonView NewPayer(string inn = null)
        {
            var id = Sql<long>("insert into person (discriminator, number, inn, isactive, version, surname, firstname) " +
                               "values ('PhysicalPerson', @number, @inn, true, '2.0.1', 'Тестов', 'Тест') returning id", new { number = ++_number, inn });
            using (var unit = new UnitOfWork()) return new PaymentDocumentViewDAO(unit).GetAllPersonView(id, "2.0.1");
        }

        /// <summary>
        /// Defaults to inspectorate 1 and a known payment. The document type is found by its short
        /// name, OKATO by code 22701000, and the group is fixed at 3. gisId links the document to a
        /// GIS GMP payment by its system identifier.
        /// </summary>
        private static long NewDocument(AllPersonView payer, string number, decimal sum, long inspectorateId = 1, string kind = "KnownPayment", string gisId = null)
        {
            return Sql<long>("insert into paymentdocument (discriminator, number, moneysum, paymentdate, presentationdate, kbk, inspectorate_id, person_id, " +
                             "paymentdocumenttype_id, okato_id, paymentgroup_id, gisgmppaymentid) values (@kind, @number, @sum, current_date, current_date, @kbk, " +
                             "@inspectorateId, @person, (select id from paymentdocumenttype where shortname = 'ПП'), (select id from okato where code = '22701000'), 3, @gisId) returning id",
                new { kind, number, sum, kbk = StateFeeKbk, inspectorateId, person = payer.Id, gisId });
        }

        /// <summary>
        /// Uses the paid action type with the lowest id that has the test KBK, for inspectorate 1
        /// and today's date.
        /// </summary>
        private static long NewPaidAction(AllPersonView payer, decimal price)
        {
            return Sql<long>("insert into paidaction (paidactiontype_id, person_id, inspectorate_id, operationdate, price) " +
                             "select id, @person, 1, current_date, @price from paidactiontype where kbk = @kbk order by id limit 1 returning id",
                new { person = payer.Id, price, kbk = StateFeeKbk });
        }

        private static void Pay(long document, long paidAction, decimal price)
        {
            Sql<long>("insert into payment (paymentdocument_id, paidaction_id, price) values (@document, @paidAction, @price) returning id", new { document, paidAction, price });
        }

        /// <summary>
        /// Opens a new document in New mode. The same form serves as both view arguments, and the
        /// payer and document type travel as the extra properties.
        /// </summary>
        private static PaymentDocumentEditViewModel NewDocumentForm(AllPersonView payer, TypePaymentDocument type)
        {
            var form = new PaymentDocumentEditWinForm();
            return new PaymentDocumentEditViewModel(ExecuteType.New, null, form, form, new object[] { payer, type });
        }

        /// <summary>
        /// Returns the row passed to ExecutionFinished, or null when the save stops at validation
        /// or a refused confirmation. Tests read null as "not saved".
        /// </summary>
        private static PersonPaymentView SaveAndExit(PaymentDocumentEditViewModel vm)
        {
            PersonPaymentView saved = null;
            vm.ExecutionFinished += x => saved = x;
            ((IAbstractEditViewModel)vm).SaveAndExit();
            return saved;
        }

        // The payments screen for the payer: "Все" inspectorates, the payer current, then the document current.
        private static PaymentDocumentDataViewModel Screen(FakeScreen view, AllPersonView payer, long? document = null)
        {
            var vm = new PaymentDocumentDataViewModel(view);
            vm.SelectedInspectorate = null;
            vm.PayerCollection.MoveCurrentTo(vm.PayerCollection.Cast<AllPersonView>().First(x => x.Id == payer.Id));
            if (document != null) vm.DataCollection.MoveCurrentTo(vm.DataCollection.Cast<PersonPaymentView>().Single(x => x.Id == document));
            return vm;
        }

        [Fact]
        public void ResidueIsSumLessPayments_PickerOffersOnlyKnownDocumentsWithMoneyLeft()
        {
            var payer = NewPayer();
            // A document of 1000 paid 400 should show a residue of 600. One of 500 paid 500 should
            // show 0 and be closed. An unpaid unknown payment of 300 keeps 300 and is flagged for
            // explanation.
            var open = NewDocument(payer, "R-1", 1000);
            var closed = NewDocument(payer, "R-2", 500);
            var unknown = NewDocument(payer, "R-3", 300, kind: "UnknownPayment");
            Pay(open, NewPaidAction(payer, 400), 400);
            Pay(closed, NewPaidAction(payer, 500), 500);

            using (var unit = new UnitOfWork())
            {
                var rows = new PaymentDocumentViewDAO(unit).GetAllPaymentByPersonNumber(payer.Number).ToDictionary(x => x.Id);
                Assert.Equal(600m, rows[open].Residue);
                Assert.Equal(0m, rows[closed].Residue);
                Assert.True(rows[closed].IsClosed);
                Assert.Equal(300m, rows[unknown].Residue);
                Assert.True(rows[unknown].explanationBase);

                // The picker offers only the open known document: the closed one has nothing left
                // and the unknown one is of the wrong kind.
                var picker = new PaymentDocumentDataSelectViewModel(new PaymentDocumentDataSelectWinForm(), payer.Number, unit);
                var offered = picker.DataCollection.Cast<PersonPaymentView>().ToList();
                Assert.Equal(new[] { open }, offered.Select(x => x.Id));
                Assert.Equal(600m, offered[0].Residue);
            }
        }

        [Fact]
        public void PayersDocumentPicker_RefreshesThePayersDocumentsWhenClosed()
        {
            var payer = NewPayer();
            long added = 0;
            // Finds the first data grid anywhere in a control's tree.
            Func<System.Windows.Forms.Control, DataGridControl> grid = c => RefBookTests.All(c).OfType<DataGridControl>().First();
            using (var form = new PaymentDocumentDataWinForm())
            {
                form.Execute(DataFormExecuteType.View, null);
                var buttons = RefBookTests.All(form).OfType<SimpleButton>().ToList();
                buttons.Single(b => b.Text == "Все").PerformClick();
                // The payers grid is found by its source, a view over List<AllPersonView>.
                var payers = RefBookTests.All(form).OfType<DataGridControl>().Select(g => g.DataSource).OfType<ListCollectionView>().First(l => l.SourceCollection is List<AllPersonView>);
                var onlyWithPayment = RefBookTests.All(form).OfType<CheckEdit>().Single(c => c.Properties.Caption == "Только с платежами");
                onlyWithPayment.Checked = true;
                // A fresh payer has no documents, so it is hidden while the filter is checked, and
                // the filter is cleared before picking it.
                Assert.DoesNotContain(payers.Cast<AllPersonView>(), x => x.Id == payer.Id);
                onlyWithPayment.Checked = false;
                payers.MoveCurrentTo(payers.Cast<AllPersonView>().Single(x => x.Id == payer.Id));
                // Answers each form shown during the pick. The person selection gets the payer
                // made current and confirmed with OK. The document picker gets a new document
                // inserted while it is open and is then closed.
                RefBookTests.WhenShown(f =>
                {
                    if (f is PaymentDocumentDataSelectWinForm)
                    {
                        added = NewDocument(payer, "F-1", 200); // the document binding a GIS GMP payment in the picker makes
                        f.Close();
                        return true;
                    }
                    var persons = (ListCollectionView)grid(f).DataSource;
                    persons.MoveCurrentTo(persons.Cast<PersonView>().Single(x => x.Id == payer.Id));
                    RefBookTests.PressOk(f);
                    return false;
                });
                buttons.Single(b => b.Text.StartsWith("Подбор")).PerformClick();
                var documents = (GridView)grid(RefBookTests.All(form).OfType<PaymentDocumentDataWinControl>().Single()).MainView;
                // The document grid must hold exactly the document added while the picker was
                // open, which proves the payer's documents are reloaded when the picker closes.
                Assert.Equal(new[] { added }, Enumerable.Range(0, documents.RowCount).Select(i => ((PersonPaymentView)documents.GetRow(i)).Id));
            }
        }

        [Fact]
        public void KnownDocument_MissingFieldsAreListed_ThenSavedWithInspectorateDefaults()
        {
            var payer = NewPayer();
            var vm = NewDocumentForm(payer, TypePaymentDocument.KnownPayment);
            // A first save with no number and no sum is refused, and a single message lists both
            // missing fields.
            Assert.Null(SaveAndExit(vm));
            Assert.Contains(_messages, m => m.StartsWith("Не заполнены обязательные поля формы:") && m.Contains("Номер документа") && m.Contains("Сумма"));

            vm.PaymentDoc.Number = "K-1";
            vm.MoneySum = 700;
            var saved = SaveAndExit(vm);

            Assert.NotNull(saved);
            // Once number and sum are filled in, the document saves with the state fee type, the
            // KBK, the OKATO code and document type from NewDocument, the payer, and the signed-in
            // user's inspectorate.
            Assert.Equal("Госпошлина", saved.TypePayment);
            using (var unit = new UnitOfWork())
            {
                var doc = (KnownPayment)new PaymentDocumentDAO(unit).GetById(saved.Id);
                Assert.Equal(700m, doc.MoneySum);
                Assert.Equal(StateFeeKbk, doc.KBK);
                Assert.Equal("22701000", doc.OKATO.Code);
                Assert.Equal("ПП", doc.PaymentDocumentType.ShortName);
                Assert.Equal(payer.Id, doc.Person_Id);
                Assert.Equal(Current.Inspectorate_Id, doc.Inspectorate_Id);
            }
        }

        [Fact]
        public void UnknownDocument_AdjustmentNeedsDateKbkAndOktmo_ThenSavedWithAdjustment()
        {
            var payer = NewPayer();
            var vm = NewDocumentForm(payer, TypePaymentDocument.UnknownPayment);
            vm.PaymentDoc.Number = "U-1";
            vm.MoneySum = 200;
            // The adjustment type makes the known date, KBK and OKATO required, so this first save
            // must fail and name all three.
            vm.UnknownPaymentTypeSelected = "Регулировка";
            Assert.Null(SaveAndExit(vm));
            Assert.Contains(_messages, m => m.Contains("Дата выяснения") && m.Contains("KBK") && m.Contains("OKATO"));

            var unknown = (UnknownPayment)vm.PaymentDoc;
            unknown.KnownDate = DateTime.Today;
            vm.SelectedTab = 1; // as the form sets it for an unknown document
            // Group 3 is chosen, and the KBK is then picked from that group's unknown-payment
            // KBKs.
            vm.KbkGroupCollection.MoveCurrentTo(vm.ListPaymentGroup.Single(x => x.Id == 3));
            var kbk = vm.UnknownKbkCollection.Cast<KBK>().Single(x => x.Code == StateFeeKbk);
            unknown.AdjustmentPayment.PaymentGroup = kbk.PaymentGroup;
            vm.UnknownKBK = kbk;
            vm.OKATOAdjustmentPayment = vm.ListOkato.First();
            var saved = SaveAndExit(vm);

            Assert.NotNull(saved);
            // An adjusted unknown document no longer needs explanation, and its adjustment row
            // keeps the chosen KBK.
            Assert.False(saved.explanationBase);
            Assert.Equal(StateFeeKbk, Sql<string>("select kbkadjustment from adjustmentpayment where paymentdocument_id = @id", new { id = saved.Id }));
        }

        [Fact]
        public void UnknownDocumentForRefund_ShowsNoOk()
        {
            bool? ok = null;
            RefBookTests.WhenShown(f =>
            {
                // The form has a single combo box. Setting it to refund is expected to hide OK,
                // and the visibility is read while the form is shown.
                RefBookTests.All(f).OfType<ComboBoxEdit>().Single().EditValue = "Возврат";
                ok = RefBookTests.All(f).OfType<EditFormButtonsControl>().Single().btnOk.Visible;
                f.Close();
                return true;
            });
            new PaymentDocumentEditWinForm().Execute(ExecuteType.New, null, null, NewPayer(), TypePaymentDocument.UnknownPayment);
            Assert.False(ok);
        }

        [Fact]
        public void SameNumberAndSumForThePayer_AsksBeforeSaving()
        {
            var payer = NewPayer();
            NewDocument(payer, "D-7", 500);
            Func<long> count = () => Sql<long>("select count(*) from paymentdocument where person_id = @id and number = 'D-7'", new { id = payer.Id });

            // Refusing the duplicate question stops the save and leaves one D-7. Answering Yes
            // with the same view model then saves a second one.
            _answer = MessageBoxResult.No;
            var vm = NewDocumentForm(payer, TypePaymentDocument.KnownPayment);
            vm.PaymentDoc.Number = "D-7";
            vm.MoneySum = 500;
            Assert.Null(SaveAndExit(vm));
            Assert.Contains(_messages, m => m.Contains("Найден платежный документ с номером D-7 и суммой 500"));
            Assert.Equal(1, count());

            _answer = MessageBoxResult.Yes;
            Assert.NotNull(SaveAndExit(vm));
            Assert.Equal(2, count());
        }

        [Fact]
        public void OnlyBookkeeperMayEditAnotherOfficesDocument()
        {
            var payer = NewPayer();
            // The document belongs to inspectorate 2, so a user who is not a bookkeeper is refused
            // with a message and nothing opens.
            var document = NewDocument(payer, "B-1", 100, inspectorateId: 2);
            var view = new FakeScreen();
            var vm = Screen(view, payer, document);
            try
            {
                vm.EditCommand.Execute(null);
                Assert.Empty(view.Opened);
                Assert.Contains(view.Messages, m => m.Contains("других инспекций запрещено"));

                // Current.Inspector is shared, so the finally block clears the flag again.
                Current.Inspector.IsBokker = true;
                vm.EditCommand.Execute(null);
                Assert.Equal(ExecuteType.EXECUTE_TYPE_UPDATE, Assert.Single(view.Opened));
            }
            finally
            {
                Current.Inspector.IsBokker = false;
                vm.Dispose();
            }
        }

        [Fact]
        public void PaidActionIsPaidAtMostTheResidue_AndItsPaymentCanBeDeleted()
        {
            var payer = NewPayer();
            var document = NewDocument(payer, "P-1", 1000);
            var cheap = NewPaidAction(payer, 350);
            var dear = NewPaidAction(payer, 900);
            var picker = new FakePicker();
            var vm = new PaymentDocumentEditViewModel(ExecuteType.Edit, new PersonPaymentView { Id = document }, new PaymentDocumentEditWinForm(), picker, null);
            Action<string> click = caption => vm.PaymentBar.SelectMany(b => b.Commands).Single(c => c.Caption == caption).Execute(null);

            // A document of 1000 pays the 350 action in full, leaving 650. The 900 action then
            // gets only those 650, which leaves the residue at 0.
            picker.Choose = cheap;
            click("Добавить операцию");
            picker.Choose = dear;
            click("Добавить операцию");

            // The picker is opened with the payer's number and the document's KBK as properties.
            Assert.Equal(new object[] { payer.Number, StateFeeKbk }, picker.Properties);
            Func<long, decimal?> paid = action => Sql<decimal?>("select sum(price) from payment where paymentdocument_id = @document and paidaction_id = @action", new { document, action });
            Assert.Equal(350m, paid(cheap));
            Assert.Equal(650m, paid(dear));
            Assert.Equal(0m, vm.Residue);
            var line = (Core.Data.View.PaymentView)vm.PaymentCollection.CurrentItem;
            // The current line is the payment to the dearer action, already stored with an id and
            // with its action loaded.
            Assert.True(line.Payment.PaidAction_Id == dear && line.Id != 0 && line.Action != null);

            // Deleting the line restores the residue to 650 and removes the payment row at once,
            // before the document is saved.
            click("Удалить операцию");
            Assert.Equal(650m, vm.Residue);
            Assert.Null(paid(dear));
            Assert.NotNull(SaveAndExit(vm));
            Assert.Equal(350m, paid(cheap));
        }

        [Fact]
        public void DeletingGisGmpDocument_UnbindsItsPayment()
        {
            var payer = NewPayer();
            var systemId = "SI-" + payer.Number;
            var gis = Sql<long>("insert into gisgmppayment (paymenttypepaymentidentificationdatatypesystemidentifier, amount, person_id) values (@systemId, 100, @person) returning id",
                new { systemId, person = payer.Id });
            var document = NewDocument(payer, "G-1", 100, gisId: systemId);
            var view = new FakeScreen();
            using (var vm = Screen(view, payer, document))
                vm.DeleteCommand.Execute(null);

            // Deleting a document bound to a GIS GMP payment removes the document and clears the
            // payment's person, so it can be bound again.
            Assert.Equal(0L, Sql<long>("select count(*) from paymentdocument where id = @document", new { document }));
            Assert.Null(Sql<long?>("select person_id from gisgmppayment where id = @gis", new { gis }));
        }

        [Fact]
        public void GisGmpLoadStoresOnlyNewPayments_AndBindingMakesKnownDocuments()
        {
            var folder = ClientOptionManager.GisGmpFolder;
            // The payer gets INN "77" plus the current counter value, which also names the dropped
            // files.
            var payer = NewPayer("77" + _number);
            // Writes one payment XML file into the GIS GMP folder, with a fixed amount of 150.50,
            // today's date, the test KBK and OKTMO 22701000.
            Action<string, string> drop = (id, inn) => File.WriteAllText(Path.Combine(folder, id + ".xml"), string.Format(
                "<Payment SystemIdentifier='{0}' PayerIdentifier='{1}' DocumentNumber='{0}' PaymentDate='{2:yyyy-MM-dd}' Amount='150.50' KBK='{3}' OKTMO='22701000'/>",
                id, inn, DateTime.Today, StateFeeKbk));
            drop("A" + _number, payer.PayerIdentifier);
            drop("B" + _number, payer.PayerIdentifier);
            // C carries a different payer identifier, "1" prepended, so it is not counted as this
            // payer's payment.
            drop("C" + _number, "1" + payer.PayerIdentifier);
            Func<long> stored = () => Sql<long>("select count(*) from gisgmppayment where payeridentifier = @id", new { id = payer.PayerIdentifier });

            var view = new FakeScreen();
            using (var vm = Screen(view, payer))
            {
                vm.LoadGISGMPPayment();
                Assert.Equal(2, stored());
                vm.LoadGISGMPPayment();
                drop("D" + _number, payer.PayerIdentifier);
                vm.LoadGISGMPPayment();
            }
            Assert.Equal(3, stored());
            // Each load reports a count after the last colon, as in "...: 2.". Skipping ": " and
            // trimming the period gives the numbers 2, 0 and 1: two new files, none on the repeat
            // load, and D alone.
            Assert.Equal(new[] { 2, 0, 1 }, view.Messages.Select(m => int.Parse(m.Substring(m.LastIndexOf(':') + 2).TrimEnd('.'))));

            var person = new PersonView { Id = payer.Id, Name = payer.FullName };
            using (var select = new GISGMPPaymentSelectDataViewModel(new FakeChargeView(), person, null))
            {
                select.Initialize();
                var rows = select.DataCollection.Cast<GISGMPChargeView>().ToList();
                // The selection for the person lists the three stored payments that carry the
                // payer's identifier.
                Assert.Equal(3, rows.Count);
                // Binding payment A returns an empty result, sets the payer on the GIS GMP row and
                // creates a known document for 150.50 with the test KBK.
                Assert.Empty(select.Bind(rows.Where(x => x.SystemIdentifier == "A" + _number)));
            }
            Assert.Equal(payer.Id, Sql<long>("select person_id from gisgmppayment where paymenttypepaymentidentificationdatatypesystemidentifier = @id", new { id = "A" + _number }));
            Assert.Equal(150.50m, Sql<decimal>("select moneysum from paymentdocument where gisgmppaymentid = @id and person_id = @person and kbk = @kbk",
                new { id = "A" + _number, person = payer.Id, kbk = StateFeeKbk }));
            // On the payments tab the payer of the selected document is the one whose GIS GMP payments are picked.
            using (var vm = Screen(view, payer))
            {
                // On the payments tab, the selected document's payer is the person passed as the
                // first property to the GIS GMP selection form.
                vm.SelectedTab = 1;
                vm.DataCollectionOnPayment.MoveCurrentTo(vm.DataCollectionOnPayment.Cast<PersonPaymentView>().First(x => x.Person_Id == payer.Id));
                vm.SelectGISGMPPayment();
            }
            Assert.Equal(payer.Id, ((PersonView)view.Selecting[0]).Id);
            // The dropped XML files are removed at the end of the test.
            foreach (var file in new[] { "A", "B", "C", "D" }) File.Delete(Path.Combine(folder, file + _number + ".xml"));
        }

        /// <summary>
        /// Records every message text and always answers Yes, so it does not follow _answer.
        /// </summary>
        private class FakeView : IView
        {
            public readonly List<string> Messages = new List<string>();
            public MessageBoxResult ShowMessage(string text, MessageBoxButton button, MessageBoxImage image) { Messages.Add(text); return MessageBoxResult.Yes; }
            public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image) => ShowMessage(text, button, image);
        }

        /// <summary>
        /// Stands in for the payments screen and its two forms: Opened keeps only the execute types
        /// of edit requests, and Selecting keeps the properties passed to the GIS GMP selection.
        /// </summary>
        private class FakeScreen : FakeView, IDataView<PersonPaymentView>, IPaymentDataView, IExecutableForm<PersonPaymentView>, IExecutableDataForm<GISGMPChargeView>
        {
            public readonly List<ExecuteType> Opened = new List<ExecuteType>();
            public object[] Selecting;
            public IExecutableForm<PersonPaymentView> EditForm => this;
            public IExecutableDataForm<GISGMPChargeView> GISGMPPaymentSelectForm => this;
            public void Execute(DataFormExecuteType executeType, AfterExecuteAction<GISGMPChargeView> afterSelect, params object[] properties) => Selecting = properties;
            public AbstractWinForm GetPaymentsComparisonReportPrintForm(PersonView person) => null;
            public void Execute(ExecuteType executeType, PersonPaymentView item, Action<PersonPaymentView> afterSave, params object[] properties) => Opened.Add(executeType);
        }

        /// <summary>
        /// A GIS GMP list view with no edit form, for the selection view model.
        /// </summary>
        private class FakeChargeView : FakeView, IDataView<GISGMPChargeView>
        {
            public IExecutableForm<GISGMPChargeView> EditForm => null;
        }

        // The paid-action picker: returns the row of Choose from the rows the picker's query offers.
        private class FakePicker : FakeView, IPaymentEdit, IExecutableDataForm<PaidActionView>
        {
            public long Choose;
            public object[] Properties;
            IExecutableForm<Platform.Core.Data.Payment> IDataView<Platform.Core.Data.Payment>.EditForm => null;
            IExecutableForm<PaidActionView> IDataView<PaidActionView>.EditForm => null;
            public IExecutableDataForm<PaidActionView> BindingPaidAction => this;

            /// <summary>
            /// Keeps the properties, then loads the paid actions for the payer number and KBK they
            /// carry. Single throws unless the row with id Choose is among the offered rows, so
            /// each pick also checks the picker's query.
            /// </summary>
            public void Execute(DataFormExecuteType executeType, AfterExecuteAction<PaidActionView> afterSelect, params object[] properties)
            {
                Properties = properties;
                using (var unit = new UnitOfWork())
                    afterSelect(new PaidActionViewDAO(unit).Get((long)properties[0], (string)properties[1]).Single(x => x.Id == Choose));
            }
        }
    }
}

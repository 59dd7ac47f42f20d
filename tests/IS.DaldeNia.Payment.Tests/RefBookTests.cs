/*
 * Drives the payment module's reference-book screens against the shared test database. Each test
 * inserts its own rows through Id, works a WinForms form or a view model, and reads the outcome
 * back with Value. Modal edit forms block inside Execute, so a test first arms WhenShown with what
 * to do in the dialog and only then opens it. The timer callback runs inside the dialog's message
 * loop, fills controls found by All and saves through PressOk. Message boxes are captured either
 * by swapping MdiManager.Answer and restoring it in finally, or by the View stub handed to view
 * models.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.ViewModel.Payment;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    /// <summary>
    /// xUnit runs test classes of the same "db" collection one after another, never in parallel, so
    /// these tests and ReportTests never use the database at the same time.
    /// </summary>
    [Collection("db")]
    public class RefBookTests
    {
        /// <summary>
        /// Test double for the view side of a view model: it records every message and every form
        /// it is asked to open instead of showing anything, and answers each message box with
        /// Answer.
        /// </summary>
        private class View<T> : IDataView<T>, IEditView, IExecutableForm<T>
        {
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Each Execute call lands here as (execute type, item), so a test can check which item
            /// a command opened and in which mode.
            /// </summary>
            public readonly List<Tuple<ExecuteType, T>> Opened = new List<Tuple<ExecuteType, T>>();
            /// <summary>
            /// Returned for every message; Yes by default, so confirmation prompts are accepted
            /// unless a test sets another answer.
            /// </summary>
            public MessageBoxResult Answer = MessageBoxResult.Yes;
            /// <summary>
            /// Returns itself, so when a view model opens its edit form the call reaches Execute
            /// below and is recorded.
            /// </summary>
            public IExecutableForm<T> EditForm => this;
            public void Execute(ExecuteType type, T item, Action<T> afterSave, params object[] properties) => Opened.Add(Tuple.Create(type, item));
            /// <summary>
            /// The overload without a caption forwards to the full one, so both kinds of call end
            /// up in Messages.
            /// </summary>
            public MessageBoxResult ShowMessage(string text, MessageBoxButton b, MessageBoxImage i) => ShowMessage(text, "", b, i);
            public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton b, MessageBoxImage i) { Messages.Add(text); return Answer; }
        }

        /// <summary>
        /// Runs an insert and returns the new row's id. Because " returning id" is appended, sql
        /// must be a single statement without its own returning clause.
        /// </summary>
        private static long Id(string sql, object param = null)
        {
            using (var u = new UnitOfWork(false)) return u.Scalar<long>(sql + " returning id", param);
        }

        /// <summary>
        /// Reads one scalar value, each call on its own UnitOfWork; a test also uses it to run a
        /// delete.
        /// </summary>
        private static T Value<T>(string sql, object param = null)
        {
            using (var u = new UnitOfWork(false)) return u.Scalar<T>(sql, param);
        }

        /// <summary>
        /// Flattens a control tree depth-first, with each control placed before its own children,
        /// so OfType on the result finds controls at any nesting level.
        /// </summary>
        internal static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>Works the next modal window from a timer of its message loop; closes it if act never succeeds.</summary>
        internal static void WhenShown(Func<Form, bool> act)
        {
            // A WinForms timer ticks on the UI thread's message loop, which keeps running while
            // ShowDialog blocks. That lets the callback reach a dialog opened after WhenShown
            // returns, so it must be armed before the call that opens the dialog.
            var timer = new Timer { Interval = 200 };
            int ticks = 0;
            timer.Tick += (s, e) =>
            {
                // Only modal forms are tried, over a copied list so the loop does not enumerate
                // OpenForms directly. The first form for which act returns true stops the timer.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    if (act(form)) { timer.Stop(); return; }
                // 50 ticks of 200 ms give the dialog about ten seconds; until then a false result
                // just waits for the next tick.
                if (++ticks < 50) return;
                timer.Stop();
                // After that every modal form is closed, so a test whose dialog never matched ends
                // instead of hanging in ShowDialog.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) form.Close();
            };
            timer.Start();
        }

        /// <summary>Types the path into the file dialog and presses «Open».</summary>
        private static bool PickFile(Form dialog, string path)
        {
            // The ampersand marks a keyboard mnemonic in button text, so "&Open" also matches.
            var open = All(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
            // The file-name box is taken to be the combo box with the editable DropDown style.
            var name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            // Returns false while these controls are not found yet, which makes WhenShown try
            // again on its next tick.
            if (open == null || name == null) return false;
            name.Text = path;
            open.PerformClick();
            return true;
        }

        /// <summary>
        /// Single throws unless the form holds exactly one EditFormButtonsControl.
        /// </summary>
        internal static void PressOk(Form form) => All(form).OfType<EditFormButtonsControl>().Single().btnOk.PerformClick();

        /// <summary>
        /// Likewise throws unless the form holds exactly one grid.
        /// </summary>
        internal static System.Windows.Forms.DataGridView Grid(Form form) => All(form).OfType<System.Windows.Forms.DataGridView>().Single();

        [Fact]
        public void BicImportReplacesDirectoryAndRefusesFileWithoutEntries()
        {
            // Three input files. The good file has three entries, of which only two carry
            // ParticipantInfo. The empty file has no entries. The noName file has a second entry
            // without a NameP attribute.
            var good = Path.Combine(Path.GetTempPath(), "bic_ed807.xml");
            var empty = Path.Combine(Path.GetTempPath(), "bic_empty.xml");
            File.WriteAllText(good, @"<ED807 xmlns=""urn:cbr-ru:ed:v2.0""><PartInfo PartNo=""1""/>
<BICDirectoryEntry BIC=""042202001""><ParticipantInfo NameP=""ОТДЕЛЕНИЕ ОБРАЗЦОВСК"" Rgn=""22"" CntrCd=""RU"" Ind=""603000"" Tnp=""г."" Nnp=""Образцовск,"" Adr=""ул. Большая, 1"" PtType=""0""/></BICDirectoryEntry>
<BICDirectoryEntry BIC=""049999000""><Accounts Account=""30101810000000000001""/></BICDirectoryEntry>
<BICDirectoryEntry BIC=""044525225""><ParticipantInfo NameP=""ПАО СБЕРБАНК"" Rgn=""45"" CntrCd=""RU"" Ind=""117997"" Tnp=""г"" Nnp=""Москва"" Adr=""ул. Вавилова, 19"" PtType=""20""/></BICDirectoryEntry>
</ED807>");
            File.WriteAllText(empty, @"<ED807 xmlns=""urn:cbr-ru:ed:v2.0""><PartInfo PartNo=""1""/></ED807>");
            var noName = Path.Combine(Path.GetTempPath(), "bic_no_name.xml");
            File.WriteAllText(noName, @"<ED807 xmlns=""urn:cbr-ru:ed:v2.0"">
<BICDirectoryEntry BIC=""049999001""><ParticipantInfo NameP=""НОВЫЙ БАНК"" PtType=""0""/></BICDirectoryEntry>
<BICDirectoryEntry BIC=""049999002""><ParticipantInfo Rgn=""22"" PtType=""0""/></BICDirectoryEntry>
</ED807>");
            // A row that exists before the import, which the first import must replace rather than
            // keep.
            Id("insert into bic (code, name) values ('000000000', 'Старый банк')");
            var messages = new List<string>();
            // The original handler is put back in finally; the replacement records each message
            // text and confirms with Yes.
            var answer = MdiManager.Answer;
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.Yes; };
            try
            {
                using (var form = new BicDataWinForm())
                {
                    // Execute returns here, so the list form stays open for the toolbar clicks
                    // below.
                    form.Execute(DataFormExecuteType.View, null);
                    // Single throws unless the toolbars have exactly one item with the import
                    // caption.
                    var import = All(form).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Импорт xml-файла");

                    WhenShown(f => PickFile(f, good));
                    import.PerformClick();
                    // Three entries go in and two are loaded: 049999000 has only Accounts and no
                    // ParticipantInfo. The old 000000000 row is gone, so the table holds exactly
                    // the two loaded rows.
                    Assert.Equal("Загружено 2 записей.", messages.Last());
                    Assert.Equal(2L, Value<long>("select count(*) from bic"));
                    // The address joins Tnp, Nnp and Adr with single spaces: "г" + "Москва" + "ул.
                    // Вавилова, 19".
                    Assert.Equal("г Москва ул. Вавилова, 19", Value<string>("select adress from bic where code = '044525225'"));
                    // The grid is refreshed after the import and shows the same two rows.
                    Assert.Equal(2, Grid(form).RowCount);

                    WhenShown(f => PickFile(f, empty));
                    import.PerformClick();
                    // A file without entries is refused with a cancel message, and the table keeps
                    // its two rows.
                    Assert.StartsWith("Импорт был отменен", messages.Last());
                    Assert.Equal(2L, Value<long>("select count(*) from bic"));

                    WhenShown(f => PickFile(f, noName));
                    // 23502 is the PostgreSQL not_null_violation SQLSTATE, raised for the entry
                    // without NameP. The exception comes out of the click itself, so
                    // Record.Exception catches it.
                    Assert.Contains("23502", Record.Exception(() => import.PerformClick()).Message);
                    // The two codes of the first import remain and 049999001 from the failed file
                    // is absent, so the failed import leaves the table as the first import left
                    // it.
                    Assert.Equal("042202001,044525225", Value<string>("select string_agg(code, ',' order by code) from bic"));
                }
            }
            finally { MdiManager.Answer = answer; }
        }

        [Fact]
        public void KbkMarkedDefaultUnsetsTheOtherDefaultOfItsGroupOnly()
        {
            // The old default and the edited KBK share a fresh group, so the checks below touch
            // only this group's defaults.
            var group = Id("insert into paymentgroup (name) values ('Группа теста КБК')");
            var oldDefault = Id("insert into kbk (code, isdefault, paymentgroup_id) values ('11100000000000000001', true, @group)", new { group });
            var kbk = Id("insert into kbk (code, isdefault, paymentgroup_id) values ('11100000000000000002', false, @group)", new { group });
            object groups = null;
            // Runs inside the modal edit form: it captures the group list, ticks the form's single
            // check box and saves.
            WhenShown(f =>
            {
                groups = All(f).OfType<DataLookUpEdit>().Single().Properties.DataSource;
                All(f).OfType<CheckEdit>().Single().Checked = true;
                PressOk(f);
                return true;
            });
            KBK saved = null;
            // Execute blocks until the dialog closes; the third argument receives the saved item.
            new KbkEditWinForm().Execute(ExecuteType.Edit, new KBK { Id = kbk }, x => saved = x);

            Assert.Contains(((IEnumerable<PaymentGroup>)groups), g => g.Id == group);
            Assert.Equal(kbk, saved.Id);
            // The edited KBK becomes default and its group's old default is cleared. A KBK of
            // another group, with code 99911601071010000140, still reads true.
            Assert.True(Value<bool>("select isdefault from kbk where id = @kbk", new { kbk }));
            Assert.False(Value<bool>("select isdefault from kbk where id = @oldDefault", new { oldDefault }));
            Assert.True(Value<bool>("select isdefault from kbk where code = '99911601071010000140'"));

            // A new KBK marked default before its group is chosen unsets the group's default once the group is chosen.
            using (var vm = new KbkEditViewModel(ExecuteType.Add, null, new View<KBK>()))
            {
                // The default flag is set first, while no group is chosen. Choosing the group
                // afterwards is what clears that group's current default, which is kbk after the
                // edit above.
                vm.Model.IsDefault = true;
                vm.Model.PaymentGroup = vm.PaymentGroupList.Single(g => g.Id == group);
            }
            // The view model is disposed without any save call, yet kbk's flag is already false in
            // the database.
            Assert.False(Value<bool>("select isdefault from kbk where id = @kbk", new { kbk }));
        }

        [Fact]
        public void KbkListShowsTheOldDefaultOfTheGroupUnsetAfterEdit()
        {
            var group = Id("insert into paymentgroup (name) values ('Группа теста списка КБК')");
            Id("insert into kbk (code, isdefault, paymentgroup_id) values ('11100000000000000003', true, @group)", new { group });
            var kbk = Id("insert into kbk (code, isdefault, paymentgroup_id) values ('11100000000000000004', false, @group)", new { group });
            using (var form = new KbkDataWinForm())
            {
                form.Execute(DataFormExecuteType.View, null);
                // A deferred query over the grid's row collection, so each use re-reads the bound
                // items as they are at that moment.
                var rows = Grid(form).Rows.Cast<DataGridViewRow>().Select(r => (KBK)r.DataBoundItem);
                // Makes kbk's row current, so the edit toolbar item opens that KBK.
                Grid(form).CurrentCell = Grid(form).Rows[rows.ToList().FindIndex(k => k.Id == kbk)].Cells[0];
                // The dialog ticks the default check box and saves.
                WhenShown(f => { All(f).OfType<CheckEdit>().Single().Checked = true; PressOk(f); return true; });
                All(form).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Изменить").PerformClick();
                // After the edit, kbk is the only default of its group in the grid, so the list
                // shows the old default cleared without the test reloading it.
                Assert.Equal(new[] { kbk }, rows.Where(k => k.IsDefault && k.PaymentGroup_Id == group).Select(k => k.Id));
            }
        }

        [Fact]
        public void KbkWithoutPaymentGroupIsRefused()
        {
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            // Answers OK; the refusal message is recorded here.
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(text); return MessageBoxResult.OK; };
            KBK saved = null;
            try
            {
                // Enters a code but no payment group, presses OK, then closes the form so Execute
                // returns even if the refused save leaves it open.
                WhenShown(f => { All(f).OfType<DataTextEdit>().First().EditValue = "11100000000000000005"; PressOk(f); f.Close(); return true; });
                new KbkEditWinForm().Execute(ExecuteType.Add, null, x => saved = x);
            }
            finally { MdiManager.Answer = answer; }
            // Nothing is saved, and exactly one message, naming the payment group field, is shown.
            Assert.Null(saved);
            Assert.Equal("Не заполнено поле «Группа платежей»", messages.Single());
        }

        [Fact]
        public void OktmoListShowsActiveCodesAndDeactivates()
        {
            var active = Id("insert into okato (code, isactive, inspectorate_id) values ('22641101', true, 2)");
            var inactive = Id("insert into okato (code, isactive, inspectorate_id) values ('22641102', false, 2)");
            var view = new View<OKATO>();
            var vm = new OkatoDataViewModel(view);
            // Initialize loads the list; at first only active codes are in DataCollection.
            vm.Initialize();
            var rows = vm.DataCollection.Cast<OKATO>();
            Assert.Contains(rows, o => o.Id == active);
            Assert.DoesNotContain(rows, o => o.Id == inactive);

            // Turning OnlyActive off reloads the list with inactive codes as well.
            vm.OnlyActive = false;
            Assert.Contains(vm.DataCollection.Cast<OKATO>(), o => o.Id == inactive);

            vm.OnlyActive = true;
            // The delete command acts on the current item of DataCollection.
            vm.DataCollection.MoveCurrentTo(vm.DataCollection.Cast<OKATO>().Single(o => o.Id == active));
            Assert.Equal("Деактивировать", vm.DeleteCommand.Caption);
            vm.DeleteCommand.Execute(null);
            // With OnlyActive on, deletion only clears isactive: the row stays in the table but
            // leaves the list.
            Assert.False(Value<bool>("select isactive from okato where id = @active", new { active }));
            Assert.DoesNotContain(vm.DataCollection.Cast<OKATO>(), o => o.Id == active);
        }

        [Fact]
        public void OktmoEditWarnsBeforeChangingAUsedCodeAndBlocksABadOne()
        {
            var okato = Id("insert into okato (code, isactive, inspectorate_id) values ('22641201', true, 2)");
            var doc = Id("insert into paymentdocument (discriminator, number, inspectorate_id, okato_id) values ('KnownPayment', 'ОКТМО-1', 2, @okato)", new { okato });
            // OK is returned to every message, so the first save attempt stops only at the
            // validation.
            var view = new View<OKATO> { Answer = MessageBoxResult.OK };
            var vm = new OkatoEditViewModel(ExecuteType.Edit, new OKATO { Id = okato }, view);
            try
            {
                // Six digits is too short for the 8-or-11-digit rule, so the save stops with a
                // message.
                vm.Model.Code = "226412";
                ((IAbstractEditViewModel)vm).SaveAndExit();
                Assert.Equal("Код ОКТМО должен состоять из 8 или 11 цифр.", view.Messages.Last());

                // Answering Cancel to the warning below must leave the stored code unchanged.
                view.Answer = MessageBoxResult.Cancel;
                vm.Model.Code = "22641202";
                ((IAbstractEditViewModel)vm).SaveAndExit();
                // The warning counts the payment documents that refer to this code, here the one
                // inserted above.
                Assert.StartsWith("По данному ОКТМО имеется 1 платежных документов.", view.Messages.Last());
                Assert.Equal("22641201", Value<string>("select code from okato where id = @okato", new { okato }));

                // Confirming the same warning lets the save go through.
                view.Answer = MessageBoxResult.OK;
                ((IAbstractEditViewModel)vm).SaveAndExit();
                Assert.Equal("22641202", Value<string>("select code from okato where id = @okato", new { okato }));
            }
            finally
            {
                // The view model is disposed before the delete that removes the inserted document;
                // the scalar Value returns for the delete is ignored.
                vm.Dispose();
                Value<int>("delete from paymentdocument where id = @doc", new { doc });
            }
        }

        [Fact]
        public void PaidActionTypesOfTheChosenGroupAreListedByCode()
        {
            var group = Id("insert into paymentgroup (name) values ('Группа теста видов')");
            // Inserted out of order, so the list's ordering by code is visible.
            foreach (var code in new[] { "30", "10", "20" })
                Id("insert into paidactiontype (code, name, paymentgroup_id) values (@code, 'Вид ' || @code, @group)", new { code, group });
            using (var form = new PaidActionTypeDataWinForm())
            {
                form.Execute(DataFormExecuteType.View, null);
                // No group is chosen yet, so the grid is empty.
                Assert.Equal(0, Grid(form).RowCount);
                var chooser = All(form).OfType<DataLookUpEdit>().Single();
                // The lookup's EditValue is the group object itself, taken from its own data
                // source.
                chooser.EditValue = ((IEnumerable<PaymentGroup>)chooser.Properties.DataSource).Single(g => g.Id == group);
                // DoEvents lets the form handle the change and refill the grid before it is read.
                Application.DoEvents();
                var codes = Grid(form).Rows.Cast<DataGridViewRow>().Select(r => ((PaidActionType)r.DataBoundItem).Code);
                Assert.Equal(new[] { "10", "20", "30" }, codes);
            }
        }

        [Fact]
        public void PaidActionTypeEditedInItsFormIsSavedWithAKbkOfItsGroup()
        {
            var group = Id("insert into paymentgroup (name) values ('Группа теста вида')");
            // The group's only KBK, so the form's KBK list is expected to offer it alone.
            Id("insert into kbk (code, paymentgroup_id) values ('22200000000000000001', @group)", new { group });
            // Starts with name "Вид 77", price 100 and price type "Изменяемый"; the dialog below
            // changes the name, KBK, price and price type.
            var type = Id("insert into paidactiontype (code, name, price, typeprice, paymentgroup_id) values ('77', 'Вид 77', 100, 'Изменяемый', @group)", new { group });
            string[] kbks = null;
            WhenShown(f =>
            {
                // The last text editor on the form is taken as the name field.
                All(f).OfType<DataTextEdit>().Last().EditValue = "Вид 77 правленый";
                var kbk = All(f).OfType<DataLookUpEdit>().Last();
                // Records the codes the KBK lookup offers; its EditValue is set to a KBK code, not
                // to an object.
                kbks = ((System.Collections.IEnumerable)kbk.Properties.DataSource).Cast<KBK>().Select(k => k.Code).ToArray();
                kbk.EditValue = kbks[0];
                All(f).OfType<CalcEdit>().Single().EditValue = 250m;
                All(f).OfType<ComboBoxEdit>().Single().EditValue = "Фиксированный";
                PressOk(f);
                return true;
            });
            PaidActionType saved = null;
            new PaidActionTypeEditWinForm().Execute(ExecuteType.Edit, new PaidActionType { Id = type }, x => saved = x);

            Assert.Equal(new[] { "22200000000000000001" }, kbks);
            Assert.Equal(type, saved.Id);
            // The price reads back as 250.00, with two decimals, and the price type as the new
            // choice.
            Assert.Equal("Вид 77 правленый|22200000000000000001|250.00|Фиксированный",
                Value<string>("select concat_ws('|', name, kbk, price, typeprice) from paidactiontype where id = @type", new { type }));
        }

        [Fact]
        public void PaymentDocumentTypesOfferOnlyShow()
        {
            var view = new View<PaymentDocumentType>();
            var vm = new PaymentDocumentTypeDataViewModel(view);
            vm.Initialize();
            // Exactly one toolbar with exactly one command, the show command, so no add, edit or
            // delete is offered.
            Assert.Same(vm.ShowCommand, vm.Bars.Single().Commands.Single());
            var types = vm.DataCollection.Cast<PaymentDocumentType>().ToList();
            Assert.Contains(types, t => t.ShortName == "ПП");
            // The show command opens the current item; View<T> records the call instead of showing
            // a form.
            vm.DataCollection.MoveCurrentTo(types.Single(t => t.ShortName == "КВ"));
            vm.ShowCommand.Execute(null);
            // Opened in View mode for the item that was made current.
            Assert.Equal(ExecuteType.View, view.Opened.Single().Item1);
            Assert.Equal("КВ", view.Opened.Single().Item2.ShortName);
        }

        [Fact]
        public void QrCategoryIsSavedWithItsKbkAndOperationType()
        {
            string kbk = null, operation = null;
            WhenShown(f =>
            {
                All(f).OfType<DataTextEdit>().First().EditValue = "Категория теста";
                var lookUp = All(f).OfType<DataLookUpEdit>().Single();
                // Single throws unless the offered KBKs include exactly one with this code, which
                // must already exist in the database.
                kbk = ((IEnumerable<KBK>)lookUp.Properties.DataSource).Single(k => k.Code == "99911302992020000130").Code;
                lookUp.EditValue = kbk;
                var combo = All(f).OfType<ComboBoxEdit>().Single();
                // Takes the first operation type the combo offers and keeps it for the check
                // below.
                combo.EditValue = operation = (string)combo.Properties.Items[0];
                PressOk(f);
                return true;
            });
            QRCodeCategory saved = null;
            new CategoryOperationEditWinForm().Execute(ExecuteType.Add, null, x => saved = x);

            // A non-zero Id shows that the callback received the saved row with its database key.
            Assert.NotEqual(0, saved.Id);
            Assert.Equal(kbk, Value<string>("select kbk from qrcodecategory where id = @id", new { id = saved.Id }));
            Assert.Equal(operation, Value<string>("select operationtypename from qrcodecategory where name = 'Категория теста'"));
        }
    }
}

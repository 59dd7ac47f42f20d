/*
 * Checks the shared screen framework: the main menu opens every screen, the paid action type list
 * stays inert until a payment group is chosen, OKTMO records open as view only for the "rayon"
 * sign-in, and a data bar manager builds its toolbar from the view model without duplicating
 * items. FakeView stands in for the list and edit forms and records what the view models ask it to
 * open. Two tests change process-wide state, MdiManager.Answer and the signed-in user, and put it
 * back in finally blocks so later tests start from the default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using DevExpress.XtraBars;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.ViewModel.Payment;
using Xunit;

namespace IS.DaldeNia.Payment.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never race on the
    /// shared database or on the static state they change.
    /// </summary>
    [Collection("db")]
    public class FrameworkTests
    {
        /// <summary>List view of the tests: records what it is asked to open and answers questions with Answer.</summary>
        private class FakeView<T> : IDataView<T>, IExecutableForm<T>
        {
            /// <summary>
            /// Each Execute call is stored as (execute type, item, extra properties), so a test can
            /// check which row was opened, in which mode and with which context.
            /// </summary>
            public readonly List<Tuple<ExecuteType, T, object[]>> Opened = new List<Tuple<ExecuteType, T, object[]>>();
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Returned for every question; it defaults to Yes, and a test can set it to refuse a
            /// confirmation.
            /// </summary>
            public MessageBoxResult Answer = MessageBoxResult.Yes;

            /// <summary>
            /// Returns the fake itself, so the add, edit and show commands of a view model end in
            /// Execute instead of a real form.
            /// </summary>
            public IExecutableForm<T> EditForm => this;

            public void Execute(ExecuteType executeType, T item, Action<T> afterSave, params object[] properties)
            {
                // afterSave is never called because nothing is saved here.
                Opened.Add(Tuple.Create(executeType, item, properties));
            }

            /// <summary>
            /// Forwards with an empty caption, so questions from both overloads land in Messages.
            /// </summary>
            public MessageBoxResult ShowMessage(string text, MessageBoxButton button, MessageBoxImage image) => ShowMessage(text, "", button, image);

            public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage image)
            {
                Messages.Add(text);
                return Answer;
            }
        }

        /// <summary>
        /// Clicks every leaf menu entry and requires each one to open exactly one MDI child without
        /// raising any message.
        /// </summary>
        [Fact]
        public void MainMenuOpensEveryScreen()
        {
            var messages = new List<string>();
            var answer = MdiManager.Answer;
            // Every message box a screen raises is recorded as "caption: text" and answered with
            // Cancel, so a failing screen cannot block the test with a dialog.
            MdiManager.Answer = (text, caption, button, image) => { messages.Add(caption + ": " + text); return MessageBoxResult.Cancel; };
            try
            {
                using (var main = new MainForm())
                {
                    main.WindowState = FormWindowState.Normal;
                    main.Show();
                    var menu = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().ToList();
                    // Leaf entries are top-level items with no drop-down, apart from the MDI
                    // window list, plus every menu item one level down inside the drop-downs.
                    // Deeper submenus are not walked.
                    var entries = menu.Where(m => m.DropDownItems.Count == 0 && m != main.MainMenuStrip.MdiWindowListItem)
                        .Concat(menu.SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>())).ToList();
                    // Eight fixed entries plus one per offered report. For example, with 5 offered
                    // reports the menu must have 13 leaf entries.
                    Assert.Equal(8 + PaymentReportWinForm.OfferedReports.Length, entries.Count);
                    var titles = new List<string>();
                    foreach (var entry in entries)
                    {
                        entry.PerformClick();
                        // Lets the queued work of the click run, so the child form exists before
                        // it is counted.
                        Application.DoEvents();
                        Assert.True(main.MdiChildren.Length == 1, entry.Text + " не открылся: " + string.Join("; ", messages));
                        titles.Add(main.MdiChildren[0].Text);
                        // Closing the child keeps the count at zero before the next click, so each
                        // entry is checked on its own.
                        main.MdiChildren[0].Close();
                    }
                    Assert.Empty(messages);
                    Assert.Contains("Квитанции", titles);
                }
            }
            finally
            {
                MdiManager.Answer = answer;
            }
        }

        [Fact]
        public void PaidActionTypesWaitForAGroupAndAreSortedByCode()
        {
            // A new group gets three types inserted with codes 30, 05 and 17, out of order, so the
            // later check proves sorting rather than insertion order.
            long groupId;
            using (var uow = new UnitOfWork())
            {
                groupId = uow.Scalar<long>("insert into paymentgroup (name) values ('Группа для сортировки') returning id");
                foreach (var code in new[] { "30", "05", "17" })
                    uow.Execute("insert into paidactiontype (code, name, paymentgroup_id) values (@code, @name, @groupId)",
                        new { code, name = "Действие " + code, groupId });
            }
            var view = new FakeView<PaidActionType>();
            var vm = new PaidActionTypeDataViewModel(view);
            vm.Initialize();

            // With no group selected, the add, edit and show commands must reach the view zero
            // times and the list must be empty.
            vm.AddCommand.Execute(null);
            vm.EditCommand.Execute(null);
            vm.ShowCommand.Execute(null);
            Assert.Empty(view.Opened);
            Assert.True(vm.DataCollection.IsEmpty);

            var group = vm.PaymentGroupList.Single(g => g.Id == groupId);
            vm.SelectedPaymentGroup = group;
            // The codes are compared as strings, so "05" comes before "17" and "30".
            Assert.Equal(new[] { "05", "17", "30" }, vm.DataCollection.Cast<PaidActionType>().Select(x => x.Code));

            vm.DataCollection.MoveCurrentToLast();
            // Edit opens the last row, while Add opens with no item and passes the selected group
            // as the first extra property.
            vm.EditCommand.Execute(null);
            vm.AddCommand.Execute(null);
            Assert.Equal(ExecuteType.Edit, view.Opened[0].Item1);
            Assert.Equal(vm.DataCollection.Cast<PaidActionType>().Last().Id, view.Opened[0].Item2.Id);
            Assert.Equal(ExecuteType.Add, view.Opened[1].Item1);
            Assert.Null(view.Opened[1].Item2);
            Assert.Same(group, view.Opened[1].Item3[0]);
        }

        [Fact]
        public void OktmoIsEditedOnlyByTheMainOffice()
        {
            // Under the default sign-in, the one the finally block restores, editing the first
            // OKTMO row opens it in Edit mode.
            var main = new FakeView<OKATO>();
            var vm = new OkatoDataViewModel(main);
            vm.Initialize();
            vm.DataCollection.MoveCurrentToFirst();
            vm.EditCommand.Execute(null);
            Assert.Equal(ExecuteType.Edit, main.Opened.Single().Item1);

            try
            {
                // Current is process-wide, so the finally block must restore "inspector" or later
                // tests would run as "rayon".
                Current.SignIn("rayon");
                var office = new FakeView<OKATO>();
                vm = new OkatoDataViewModel(office);
                vm.Initialize();
                vm.DataCollection.MoveCurrentToFirst();
                vm.EditCommand.Execute(null);
                vm.ShowCommand.Execute(null);
                // Of the edit and show commands together, exactly one open reaches the view, and
                // it is in View mode.
                Assert.Equal(ExecuteType.View, office.Opened.Single().Item1);
            }
            finally
            {
                Current.SignIn("inspector");
            }
        }

        [Fact]
        public void ToolbarIsBuiltFromBarsOnceWhenCreatedAgain()
        {
            var bic = new BicDataViewModel(new FakeView<BIC>());
            var kbk = new KbkDataViewModel(new FakeView<KBK>());
            using (var bicBar = new DataBarManager())
            using (var kbkBar = new DataBarManager())
            {
                bicBar.Bars.Add(new Bar());
                kbkBar.Bars.Add(new Bar());
                int built = 0;
                // The counter is subscribed on the BIC view model only.
                bic.ToolbarCreated += (s, e) => built++;
                bicBar.ViewModel = bic;
                kbkBar.ViewModel = kbk;

                bic.Initialize();
                bic.Initialize();
                kbk.Initialize();
                kbk.Initialize();

                // ToolbarCreated fires once per Initialize, twice here, yet each caption below
                // appears once, so building again does not append a second set of items. The BIC
                // bar offers no add, edit or delete commands and has an import command of its own.
                Assert.Equal(2, built);
                Assert.Equal(new[] { "Просмотр", "Обновить", "Импорт xml-файла" }, bicBar.Bars[0].Items.Select(i => i.Caption));
                Assert.Equal(new[] { "Добавить", "Изменить", "Просмотр", "Удалить", "Обновить" }, kbkBar.Bars[0].Items.Select(i => i.Caption));
            }
        }
    }
}

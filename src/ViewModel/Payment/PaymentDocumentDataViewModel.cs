/*
 * Drives a payments screen with two tabs: on tab 0 a payer list whose current payer's payments
 * fill DataCollection, and on the other tab a flat payment list in DataCollectionOnPayment
 * filtered by inspectorate and date bounds. The first constructor builds the general screen, where
 * setting SelectedInspectorate reloads both lists and changing the current payer reloads that
 * payer's payments through SelectPerson. The second constructor builds a form for one payer: it
 * pins the payer list to that payer, skips the flat payment query and pushes residue sums back to
 * its caller through two delegates. Show, edit and delete use SelectedTab to pick which
 * collection's current item they act on, and deleting a known payment also clears the payer link
 * on the matching GIS GMP payment once the document can no longer be read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enum;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.GISGMP.Views;
using IS.DaldeNia.UI.Payment.GISGMPService;
using IS.DaldeNia.UI.Payment.Views;
using IS.DaldeNia.DAL.AdministrativeViolation;
using PersonPaymentView = IS.DaldeNia.Core.Data.PersonPaymentView;
using IS.DaldeNia.BLL.Payment;
using AllInspectorate = IS.DaldeNia.Platform.Core.Data.Inspectorate;
using IS.DaldeNia.DAL.Common;
using BarcodeLib;

namespace IS.DaldeNia.ViewModel.Payment
{
    public partial class PaymentDocumentDataViewModel : AbstractDataViewModel<PersonPaymentView, PaymentDocumentViewDAO, IDataView<PersonPaymentView>>
    {
        /// <summary>
        /// True only when built by the second constructor; it pins PayerCollection to _person and
        /// turns RefreshPaymentCollection into a no-op.
        /// </summary>
        private bool _isOperationForm = false;

        /// <summary>
        /// Delete picks this DAO or _clientUnknownPayment by the row's KnownOrUnknown flag.
        /// </summary>
        private KnownPaymentDAO _clientKnownPayment;
        private UnknownPaymentDAO _clientUnknownPayment;

        public PaymentDocumentDataViewModel(IDataView<PersonPaymentView> view)
            : base(view)
        {
            // DataCollectionOnPayment must exist before SelectedInspectorate is assigned below,
            // because that setter reloads it through RefreshPayerCollection and
            // RefreshPaymentCollection.
            DataCollectionOnPayment = new RangeListCollectionView(new List<PersonPaymentView>());
            PaymentBars = new ObservableCollection<BarModel>();
            CreateToolPaymentBar();
            SelectedTab = 0;

            _clientKnownPayment = GetDAO<KnownPaymentDAO>();
            _clientUnknownPayment = GetDAO<UnknownPaymentDAO>();

            // This is the start of the payment date filter that RefreshPaymentCollection passes to
            // GetAllPayment; the end is the moment of construction.
            var now = DateTime.Now;
            // Start of the current month at midnight: the 15th at 14:37:22 gives the 1st at 00:00:00.
            DatePaymentFrom = now.Date.AddDays(-(now.Day - 1));
            DatePaymentTo = DateTime.Now;
            // PayerCollection must also be created before SelectedInspectorate is assigned, since
            // the setter refills it; the CurrentChanged handler then loads the payments of
            // whichever payer becomes current.
            PayerCollection = new RangeListCollectionView(new List<AllPersonView>());
            PayerCollection.CurrentChanged += SelectPerson;

            //для фильтра инспекций
            InspectorateList = new ListCollectionView(GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Name).ToList());
            // Assigning the property, not the field, runs the setter, which performs the first
            // load of both the payment list and the payer list for the user's own inspectorate (or
            // with no inspectorate id if none matches).
            SelectedInspectorate = InspectorateList.SourceCollection.OfType<Inspectorate>().Where(x => x.Id == Current.Inspectorate_Id).SingleOrDefault();
        }

        /// <summary>
        /// Builds the form for a single payer: the caller supplies the payer card and a getter and
        /// setter for its summary, which UpdatePersonSummury uses to write back residue totals.
        /// </summary>
        public PaymentDocumentDataViewModel(IDataView<PersonPaymentView> view, PersonView person, SetPersonViewSummury setPersonViewSummury, GetPersonViewSummury getPersonViewSummury)
            : base(view)
        {
            _isOperationForm = true;
            _setPersonViewSummury = setPersonViewSummury;
            _getPersonViewSummury = getPersonViewSummury;
            // An active payer gets its full record from the DAO; otherwise a record is built from
            // the card's Id, name, address and, when present, number.
            if (person.IsActive.Value)
            {
                _person = GetDAO<PaymentDocumentViewDAO>().GetAllPersonView(person.Id, "2.0.1");
            }
            else
            {
                _person = new AllPersonView();
                _person.Id = person.Id;
                _person.FullName = person.Name;
                _person.Address = person.Address;
                if (person.Number.HasValue)
                {
                    _person.Number = person.Number.Value;
                }
            }
            DataCollectionOnPayment = new RangeListCollectionView(new List<PersonPaymentView>());

            _clientKnownPayment = GetDAO<KnownPaymentDAO>();
            _clientUnknownPayment = GetDAO<UnknownPaymentDAO>();

            PayerCollection = new RangeListCollectionView(new List<AllPersonView>());
            PayerCollection.CurrentChanged += SelectPerson;
            // Setting _selectedPerson makes SelectedPerson return this object on tab 0 instead of
            // the payer list's current item, so payment queries use this payer's Number.
            SelectedPerson = new AllPersonView();
            SelectedPerson.Id = person.Id;
            SelectedPerson.FullName = _person.FullName;
            SelectedPerson.Address = _person.Address;
            SelectedPerson.Number = _person.Number;
            var now = DateTime.Now;
            // Unlike the first constructor, this subtracts the day of month from the current
            // moment: the 15th at 14:37 gives the last day of the previous month at 14:37.
            DatePaymentFrom = now.AddDays(-DateTime.Now.Day);
            DatePaymentTo = DateTime.Now;

            //для фильтра инспекций
            if (!_isOperationForm)
            {
                InspectorateList = new ListCollectionView(GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Name).ToList());
                SelectedInspectorate = InspectorateList.SourceCollection.OfType<Inspectorate>().Where(x => x.Id == Current.Inspectorate_Id).SingleOrDefault();
            }
            else
            {
                // Initial load: SelectedTab is still 0, so this fills DataCollection with the
                // payer's payments by number and then pushes the residue sums to the caller.
                RefreshCollection(null);
            }
        }

        /// <summary>
        /// Source for the inspectorate filter, sorted by name; only the first constructor fills it.
        /// </summary>
        public ListCollectionView InspectorateList { get; set; }

        private Inspectorate _selectedInspectorate;
        public Inspectorate SelectedInspectorate
        {
            get { return _selectedInspectorate; }
            // Each assignment, including null, reloads both the flat payment list and the payer
            // list with the new inspectorate id.
            set
            {
                _selectedInspectorate = value;
                OnPropertyChanged(() => SelectedInspectorate);
                RefreshPayerCollection(null);
            }
        }

        private int _selectedTab;
        /// <summary>
        /// 0 selects the payer tab; any other value makes SelectedItem, SelectedPerson, Show and
        /// RefreshCollection work on the flat payment list instead.
        /// </summary>
        public int SelectedTab
        {
            get
            {
                return _selectedTab;
            }
            set
            {
                _selectedTab = value;
                OnPropertyChanged(() => SelectedTab);
            }
        }

        private AllPersonView _selectedPerson;
        public AllPersonView SelectedPerson
        {
            get
            {
                // On the payer tab an explicitly set payer wins; otherwise the payer list's
                // current item is used, and null is returned when nothing is current.
                if (SelectedTab == 0)
                {
                    if (_selectedPerson == null)
                    {
                        if (PayerCollection.CurrentItem != null)
                        {
                            var item = PayerCollection.CurrentItem as AllPersonView;
                            Trace.Assert(item != null, "Объект коллекции имеет неверный тип.");
                            return item;
                        }
                        return null;
                    }
                    return _selectedPerson;
                }
                // On the payments tab there is no payer list selection. A payer is built from the
                // selected payment so the act and the filter still receive an AllPersonView: the
                // payment's payer Id and number.
                if (SelectedPayment != null)
                {
                    //вынужден добавить это, так как в акте сверки расчетов и в фильтре вывод данных основывается на AllPersonView
                    var person = new AllPersonView()
                    {
                        FullName = SelectedPayment.PersonFullName,
                        Address = SelectedPayment.Address,
                    };
                    person.Id = SelectedPayment.Person_Id;
                    person.Number = SelectedPayment.PersonNumber;
                    return person;
                }

                return null;
            }
            set
            {
                _selectedPerson = value;
            }
        }

        /// <summary>
        /// The current row of the flat payment list, or null when it has none.
        /// </summary>
        private PersonPaymentView SelectedPayment
        {
            get
            {
                if (DataCollectionOnPayment.CurrentItem != null)
                {
                    var item = DataCollectionOnPayment.CurrentItem as PersonPaymentView;
                    Trace.Assert(item != null, "Объект коллекции имеет неверный тип.");
                    return item;
                }

                return null;
            }
        }

        /// <summary>
        /// On tab 0 the current row of the payer's payments; on any other tab the same row as
        /// SelectedPayment.
        /// </summary>
        public override PersonPaymentView SelectedItem
        {
            get
            {
                if (SelectedTab == 0)
                {
                    if (DataCollection.CurrentItem != null)
                    {
                        var item = DataCollection.CurrentItem as PersonPaymentView;
                        Trace.Assert(item != null, "Объект коллекции имеет неверный тип.");
                        return item;
                    }
                    return null;
                }

                return SelectedPayment;
            }
        }

        public RangeListCollectionView PayerCollection { get; private set; }

        public RangeListCollectionView DataCollectionOnPayment { get; protected set; }

        private bool _onlyWithPayment;
        /// <summary>
        /// The payer list is reloaded with the new flag before change notification is raised, so
        /// bindings see the refreshed list.
        /// </summary>
        public bool OnlyWithPayment
        {
            get
            {
                return _onlyWithPayment;
            }
            set
            {
                _onlyWithPayment = value;
                RefreshPayerCollection(null);
                OnPropertyChanged(() => OnlyWithPayment);
            }
        }

        /// <summary>
        /// Passed unchanged to GetAllPayment; the presentation bounds start as null, and nothing
        /// here assigns them.
        /// </summary>
        public DateTime? DatePaymentFrom { get; set; }
        public DateTime? DatePaymentTo { get; set; }
        public DateTime? DatePresentationFrom { get; set; }
        public DateTime? DatePresentationTo { get; set; }

        /// <summary>
        /// Full payer record: fixed for the second constructor, reloaded by SelectPerson on tab 0
        /// for the general screen; RefreshCollection checks it before querying.
        /// </summary>
        private AllPersonView _person;

        /// <summary>
        /// Supplied by the caller of the second constructor so payer residues can be read, updated
        /// and written back without this class holding the summary.
        /// </summary>
        public delegate void SetPersonViewSummury(PersonSummuryView item);
        public delegate PersonSummuryView GetPersonViewSummury();

        private SetPersonViewSummury _setPersonViewSummury;
        private GetPersonViewSummury _getPersonViewSummury;

        /// <summary>
        /// Runs when the payer list's current item changes: loads the payments of the selected
        /// payer by number into DataCollection, and on tab 0 also fetches that payer's full record
        /// into _person.
        /// </summary>
        private void SelectPerson(object sender, EventArgs e)
        {
            if (SelectedPerson != null)
            {
                CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(SelectedPerson.Number));

                if (SelectedTab == 0)
                {
                    _person = GetDAO<PaymentDocumentViewDAO>().GetAllPersonView(SelectedPerson.Id, "2.0.1");
                }
            }
        }

        /// <summary>
        /// Показать платежи
        /// </summary>
        public void RefreshPaymentCollection(PersonPaymentView entity)
        {
            // The operation form never fills the flat list; elsewhere the query uses the
            // inspectorate id (null when none is selected) and all four date bounds, then
            // reselects the given payment if one is passed.
            if (!_isOperationForm)
            {
                CollectionHelper.Refresh(DataCollectionOnPayment, Client.GetAllPayment(SelectedInspectorate == null ? (long?)null : SelectedInspectorate.Id, DatePaymentFrom, DatePaymentTo, DatePresentationFrom, DatePresentationTo));

                if (entity != null)
                {
                    this.DataCollectionOnPayment.MoveCurrentTo(entity);
                }
            }
        }

        /// <summary>
        /// Показать плательщиков
        /// </summary>
        private void RefreshPayerCollection(AllPersonView entity)
        {
            // The flat payment list is reloaded first, so every inspectorate or OnlyWithPayment
            // change refreshes both tabs.
            RefreshPaymentCollection(null);

            // On the operation form the payer list holds only the fixed payer; otherwise it is
            // refilled from the filtered query.
            if (_isOperationForm)
            {
                CollectionHelper.Refresh(PayerCollection, new[] { _person }, _person);
            }
            else
            {
                CollectionHelper.Refresh(PayerCollection, Client.GetAllPerson(OnlyWithPayment, SelectedInspectorate == null ? (long?)null : SelectedInspectorate.Id, "2.0.1"));
            }

            // Moving the current item raises CurrentChanged, so SelectPerson then reloads that
            // payer's payments.
            if (entity != null)
            {
                PayerCollection.MoveCurrentTo(entity);
            }
        }

        /// <summary>
        /// Instance fields filled by CreateToolBar: each group gets its child commands as it is
        /// added to the toolbar.
        /// </summary>
        private MyGroupCommand GisGmpGroupCommand = new MyGroupCommand
        {
            Caption = "ГИС ГМП",
            LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/gis_32.png"),
            SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/gis_16.png"),
        };

        private MyGroupCommand PaymentsPrintCommandGroup = new MyGroupCommand
        {
            Caption = "Печать",
            LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/printer_32.png"),
            SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/printer_16.png"),
        };

        /// <summary>
        /// A new command object is made on each read, so the rights check runs when the command is
        /// fetched.
        /// </summary>
        public MyCommand SelectGISGMPPaymentCommand
        {
            get
            {
                return new MyCommand(SelectGISGMPPayment, UserHasRights<Platform.Core.Data.Payment>("IN"))
                {
                    Caption = "Выбрать платежи из ГИС ГМП"
                };
            }
        }

        public MyCommand PrintPaymentsComparisionActCommand
        {
            get { return new MyCommand(PrintPaymentsComparisionAct, true) { Caption = "Печать акта сверки расчетов" }; }
        }

        /// <summary>
        /// Works on both tabs because SelectedPerson builds a payer from the selected payment when
        /// the payments tab is shown; it needs _view to implement IPaymentDataView.
        /// </summary>
        private void PrintPaymentsComparisionAct()
        {
            if (SelectedPerson != null)
            {
                // The act form takes a PersonView, so only Id, name and number are copied over;
                // the form is disposed when its dialog closes.
                var view = (IPaymentDataView)_view;
                PersonView item = new PersonView();
                item.Id = SelectedPerson.Id;
                item.Name = SelectedPerson.FullName;
                item.Number = SelectedPerson.Number;

                //сформировать акт
                using (var frm = view.GetPaymentsComparisonReportPrintForm(item))
                    frm.ShowDialog();
            }
            else
            {
                _view.ShowMessage("Не выбрана запись плательщика", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Loads the full payer card by Id for the GIS GMP selection form, opened in view mode,
        /// then reloads the current tab once the Execute call returns.
        /// </summary>
        public void SelectGISGMPPayment()
        {
            if (SelectedPerson != null)
            {
                var view = (IPaymentDataView)_view;
                PersonView person = GetDAO<PersonViewDAO>().GetById(SelectedPerson.Id);
                view.GISGMPPaymentSelectForm.Execute(DataFormExecuteType.View, null, person);
                this.RefreshCollection(null);
            }
            else
            {
                _view.ShowMessage("Не выбрана запись плательщика", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Enabled by the user's rights on GISGMPPayment, while SelectGISGMPPaymentCommand checks
        /// rights on Payment.
        /// </summary>
        protected MyCommand LoadGISGMPPaymentCommand
        {
            get
            {
                return new MyCommand(LoadGISGMPPayment, UserHasRights<GISGMPPayment>("IN"))
                {
                    Caption = "Загрузить платежи из ГИС ГМП"
                };
            }
        }

        /// <summary>
        /// Opens the edit form for a new document, passing the payer and the document type as
        /// properties; the callback reloads both tabs and moves each to the saved item. Nothing
        /// happens when no payer is selected.
        /// </summary>
        private void AddKnownPayment()
        {
            if (SelectedPerson != null)
            {
                var properties = new object[] { SelectedPerson, TypePaymentDocument.KnownPayment };
                _view.EditForm.Execute(ExecuteType.New, null, item =>
                {
                    this.RefreshCollection(item);
                    RefreshPaymentCollection(item);
                }, properties);
            }
        }

        /// <summary>
        /// Same flow as AddKnownPayment but marks the new document as an unknown payment.
        /// </summary>
        private void AddUnknownPayment()
        {
            if (SelectedPerson != null)
            {
                var properties = new object[] { SelectedPerson, TypePaymentDocument.UnknownPayment };
                _view.EditForm.Execute(ExecuteType.New, null, item =>
                {
                    this.RefreshCollection(item);
                    RefreshPaymentCollection(item);
                }, properties);
            }
        }

        /// <summary>
        /// Both add commands use the same rights check and are grouped under addGroupCommand by
        /// CreateToolBar.
        /// </summary>
        private MyParentCommand AddKnownPaymentCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.Add, AddKnownPayment, UserHasRights("IN")) { Caption = "Добавить известный платёж" };
            }
        }

        private MyParentCommand AddUnknownPaymentCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.Add, AddUnknownPayment, UserHasRights("IN")) { Caption = "Добавить неизвестный платёж" };
            }
        }

        /// <summary>
        /// Registered as a dependency property so the view can bind the payments tab toolbar; its
        /// default is null until a constructor assigns a collection.
        /// </summary>
        public static readonly DependencyProperty PaymentBarsProperty =
            DependencyProperty.Register("PaymentBars", typeof(ObservableCollection<BarModel>),
            typeof(PaymentDocumentDataViewModel), new PropertyMetadata(null));

        public ObservableCollection<BarModel> PaymentBars
        {
            get { return (ObservableCollection<BarModel>)GetValue(PaymentBarsProperty); }
            set { SetValue(PaymentBarsProperty, value); }
        }

        /// <summary>
        /// Builds the payments tab toolbar with delete, edit, refresh and show only; the add and
        /// GIS GMP commands appear only on the main toolbar.
        /// </summary>
        protected void CreateToolPaymentBar()
        {
            var bar = new BarModel();
            PaymentBars.Add(bar);

            bar.Commands.Add(DeleteCommand);
            bar.Commands.Add(EditCommand);
            bar.Commands.Add(RefreshCommand);
            bar.Commands.Add(ShowCommand);
        }

        /// <summary>
        /// Проверка инспекции
        /// </summary>
        /// <param name="operation">Проверяемый объект</param>
        /// <returns>Если false - объект менять НЕЛЬЗЯ</returns>
        protected bool CheckCanEditForBooker(DomainObject operation)
        {
            // Objects that carry no inspectorate always pass. A booker may edit any inspectorate's
            // record; anyone else gets a warning and false when the record's inspectorate differs
            // from their own.
            var inspectorateObject = operation as IInspectorateDomainObject;
            if (inspectorateObject != null)
            {
                if (Current.IsBokker)
                    return true;
                else if (inspectorateObject.Inspectorate_Id != Current.Inspectorate_Id)
                {
                    _view.ShowMessage("Редактирование, удаление записей и открытие операций других инспекций запрещено.", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The tab decides which selection must be present; with no selection on the active tab
        /// nothing happens. Show then reads the same tab's row.
        /// </summary>
        protected override void ShowWithCheck()
        {
            if (SelectedItem != null && SelectedTab == 0)
            {
                this.Show();
            }
            else if (SelectedPayment != null && SelectedTab == 1)
            {
                this.Show();
            }
        }

        /// <summary>
        /// Edit goes through the inspectorate check in CheckCanEditForBooker, which lets bookers
        /// edit other inspectorates' records.
        /// </summary>
        protected override void EditWithCheck()
        {
            if (SelectedItem != null && SelectedTab == 0)
            {
                if (!CheckCanEditForBooker(SelectedItem))
                    return;

                this.Edit();
            }
            else if (SelectedPayment != null && SelectedTab == 1)
            {
                if (!CheckCanEditForBooker(SelectedPayment))
                    return;

                this.Edit();
            }
        }

        /// <summary>
        /// Deletion uses the base class CheckCanEdit rather than the booker check used for editing.
        /// </summary>
        protected override void AskAndDeleteWithCheck()
        {
            if (SelectedItem != null && SelectedTab == 0)
            {
                if (!CheckCanEdit(SelectedItem))
                    return;

                this.AskAndDelete();
            }
            else if (SelectedPayment != null && SelectedTab == 1)
            {
                if (!CheckCanEdit(SelectedPayment))
                    return;

                this.AskAndDelete();
            }
        }

        /// <summary>
        /// Runs only when the caller supplied the summary delegates. It sums Residue over the
        /// payer's payments by type name, case-insensitively, and ignores rows with no type: two
        /// matching rows of 100 and 50 give 150. The cast requires DataCollection to be backed by a
        /// List.
        /// </summary>
        private void UpdatePersonSummury()
        {
            //обновление данных о задолженности в карточке плательщика
            if (_setPersonViewSummury != null)
            {
                PersonSummuryView person = _getPersonViewSummury();
                person.GovernmentDutyResidue = ((List<PersonPaymentView>)DataCollection.SourceCollection).Where(x => x.TypePayment != null
                    && x.TypePayment.Equals("Госпошлина", StringComparison.InvariantCultureIgnoreCase)).Sum(x => x.Residue);
                person.DutyResidue = ((List<PersonPaymentView>)DataCollection.SourceCollection).Where(x => x.TypePayment != null
                    && x.TypePayment.Equals("Сбор", StringComparison.InvariantCultureIgnoreCase)).Sum(x => x.Residue);

                _setPersonViewSummury(person);
            }
        }

        /// <summary>
        /// On tab 0 both branches run the same query and need a selected payer; the summary is then
        /// updated even if no query ran. On other tabs the flat list is reloaded and the current
        /// payment reselected.
        /// </summary>
        protected override void RefreshCollection(PersonPaymentView item)
        {
            if (SelectedTab == 0)
            {
                if (_person != null && SelectedPerson != null)
                {
                    CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(SelectedPerson.Number), item);
                }
                else if (PayerCollection != null && SelectedPerson != null)
                {
                    CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(SelectedPerson.Number), item);
                }

                UpdatePersonSummury();
            }
            else
            {
                // SelectedItem is read before the reload, so the previously selected payment is
                // passed in to be reselected.
                RefreshPaymentCollection(SelectedItem);
            }
        }

        /// <summary>
        /// Add, GIS GMP, edit and delete commands appear only in editing mode, and the GIS GMP
        /// group also needs the visibility flag; show, refresh and print are always present.
        /// </summary>
        protected override void CreateToolBar()
        {
            var bar = new BarModel();
            Bars.Add(bar);

            if (IsEditing)
            {
                addGroupCommand.Commands.Add(AddKnownPaymentCommand);
                addGroupCommand.Commands.Add(AddUnknownPaymentCommand);

                bar.Commands.Add(addGroupCommand);

                if (Current.IsVisibleGISGMP)
                {
                    bar.Commands.Add(GisGmpGroupCommand);
                    GisGmpGroupCommand.Commands.Add(SelectGISGMPPaymentCommand);
                    GisGmpGroupCommand.Commands.Add(LoadGISGMPPaymentCommand);
                }
                bar.Commands.Add(EditCommand);
                bar.Commands.Add(DeleteCommand);
            }
            bar.Commands.Add(ShowCommand);
            bar.Commands.Add(RefreshCommand);
            bar.Commands.Add(PaymentsPrintCommandGroup);
            PaymentsPrintCommandGroup.Commands.Add(PrintPaymentsComparisionActCommand);
        }

        private MyGroupCommand addGroupCommand = new MyGroupCommand
        {
            Caption = "Добавить",
            LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/add2_32.png"),
            SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/add2_16.png"),
        };

        /// <summary>
        /// The edit form gets a fresh object holding only the Id, so it loads the record itself;
        /// ShowWithCheck ensures the tab's selection is not null.
        /// </summary>
        protected override void Show()
        {
            if (SelectedTab == 0)
            {
                _view.EditForm.Execute(ExecuteType.View, new PersonPaymentView() { Id = SelectedItem.Id }, null);
            }
            else
            {
                _view.EditForm.Execute(ExecuteType.View, new PersonPaymentView() { Id = SelectedPayment.Id }, null);
            }
        }

        /// <summary>
        /// Fetches the current row by Id and replaces it in both collections, so a payment shown on
        /// both tabs stays in step, then notifies the parent and updates the payer summary.
        /// </summary>
        protected override void RefreshCollectionById(DomainObject item)
        {
            if (item != null)
            {
                var refreshitem = Client.GetById(item.Id);
                CollectionHelper.RefreshItem(DataCollectionOnPayment, refreshitem);
                CollectionHelper.RefreshItem(DataCollection, refreshitem);

                OnRefreshParent();
                OnCollectionRefreshed();

                UpdatePersonSummury();
            }
        }

        protected override void Delete()
        {
            // The view row and the full document are captured before deletion, because the GIS GMP
            // cleanup below still needs the document's GISGMPPaymentId after the row is gone.
            PersonPaymentView payment = null;

            PaymentDocument paymentDocument = null;
            long docId = 0;

            #region
            if (SelectedTab == 0 && DataCollection.CurrentItem != null)
            {
                payment = (PersonPaymentView)DataCollection.CurrentItem;
                docId = payment.Id;

                paymentDocument = GetDAO<PaymentDocumentDAO>().GetById(payment.Id);

                // KnownOrUnknown true routes to the known-payment DAO and false to the unknown
                // one; the payer's payments are then reloaded with the row count refreshed.
                if (payment.KnownOrUnknown)
                {
                    _clientKnownPayment.DeleteAndCommit(SelectedItem.Id);
                    CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(SelectedPerson.Number), needRefreshRowCount: true);
                }
                else
                {
                    _clientUnknownPayment.DeleteAndCommit(SelectedItem.Id);
                    CollectionHelper.Refresh(DataCollection, Client.GetAllPaymentByPersonNumber(SelectedPerson.Number), needRefreshRowCount: true);
                }

                UpdatePersonSummury();
            }
            else if (SelectedPayment != null)
            {
                // Payments tab path: the same delete by type, followed by a reload of the flat
                // list.
                payment = (PersonPaymentView)DataCollectionOnPayment.CurrentItem;
                docId = payment.Id;

                paymentDocument = GetDAO<PaymentDocumentDAO>().GetById(payment.Id);

                if (payment.KnownOrUnknown)
                {
                    _clientKnownPayment.DeleteAndCommit(SelectedPayment.Id);
                    RefreshPaymentCollection(null);
                }
                else
                {
                    _clientUnknownPayment.DeleteAndCommit(SelectedPayment.Id);
                    RefreshPaymentCollection(null);
                }
            }
            #endregion

            // Only known payments are linked to a GIS GMP payment record, so only they need the
            // cleanup.
            if (payment != null && payment.KnownOrUnknown)
            {
                using (var unit = new UnitOfWork(false))
                {
                    GISGMPPayment gisPayment = null;
                    Boolean isDeleted = false;
                    try
                    {
                        // Reading the document again is the existence check: an exception marks it
                        // as deleted, while a successful read leaves the GIS GMP record untouched.
                        GetDAO<PaymentDocumentDAO>().GetById(docId); //проверка актуальности значения платежа
                    }
                    catch
                    {
                        isDeleted = true;
                    }

                    if (isDeleted == true)
                    {
                        // Finds the GIS GMP payment whose system identifier equals the deleted
                        // document's GISGMPPaymentId and clears its payer link, saved through the
                        // same unit of work.
                        gisPayment = new GISGMPPaymentDAO(unit).GetAll().Where(x => x.PaymentTypePaymentIdentificationDataTypeSystemIdentifier == paymentDocument.GISGMPPaymentId).FirstOrDefault();
                        if (gisPayment != null)
                        {
                            gisPayment.Person_Id = null;
                            unit.SaveChanges();
                        }
                    }
                }
            }

            // Reloads the flat list once more after the cleanup.
            RefreshPaymentCollection(null);
        }

        /// <summary>
        /// The edit form always receives the selected payer with the known-payment type, whichever
        /// kind of document is being edited.
        /// </summary>
        protected override object[] EditFormProperties
        {
            get
            {
                return new object[] { SelectedPerson, TypePaymentDocument.KnownPayment };
            }
        }


        /// <summary>
        /// Each read builds a new RelayCommand bound to AllInspectorate.
        /// </summary>
        public virtual ICommand AllInspectorateCommand
        {
            get { return new RelayCommand(AllInspectorate); }
        }

        /// <summary>
        /// Clears the inspectorate filter: the setter reloads both lists with a null inspectorate
        /// id.
        /// </summary>
        private void AllInspectorate()
        {
            this.SelectedInspectorate = null;
        }
    }
}

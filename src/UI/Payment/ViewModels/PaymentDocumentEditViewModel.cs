/*
 * Backs the form for creating, editing and viewing a person's payment document. A document is
 * either a known payment, with a group, KBK and OKATO, or an unidentified one that may carry an
 * adjustment with its own group, KBK and OKATO. The constructor picks or loads the document by
 * execute type and fills the person and inspector fields. It can also prefill the document from a
 * fine or from portal data passed in properties. Operations (Payment rows) split the document's
 * amount: Residue, MoneySum and ValidatePrice keep their total within the amount, and the group
 * becomes read-only once any operation exists. Adding an operation saves the document before and
 * after attaching it, RefreshPaymentCollection rebuilds the grid after each change, and Save
 * copies grid prices back by position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Utils;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Enum;
using IS.DaldeNia.Core.Data.View;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Payment.Views;

namespace IS.DaldeNia.UI.Payment.ViewModels
{
    using Payment = IS.DaldeNia.Platform.Core.Data.Payment;

    /// <summary>
    /// PaymentDoc is the entity being edited; KnownPaymentDocument or UnknownPaymentDocument hold
    /// the record of the matching kind, loaded again by the same id.
    /// </summary>
    public class PaymentDocumentEditViewModel : AbstractEditViewModel<PersonPaymentView, PaymentDocumentViewDAO, IEditView>
    {
        /// <summary>
        /// The order of the two entries is relied on throughout: index 0 is the kind that keeps an
        /// AdjustmentPayment and allows operations, and index 1 is the kind without one.
        /// UnknownPaymentTypeSelected, IsValidate and ReloadAndFillPayment all pick entries by
        /// these indexes.
        /// </summary>
        private IList<string> _listUnknownPaymentType = new List<string> { "Регулировка", "Возврат" };
        private string _inspectorName = string.Empty;
        /// <summary>
        /// Both tabs start visible; the constructor or ReloadAndFillPayment hides the one that does
        /// not match the document kind.
        /// </summary>
        private bool _visibilityUnknown = true;
        private bool _visibilityKnown = true;

        #region Properties

        /// <summary>
        /// Holds the toolbar models; the constructor assigns a new collection and
        /// CreateToolPaymentBar adds one bar to it.
        /// </summary>
        public static readonly DependencyProperty PaymentBarsProperty =
            DependencyProperty.Register("PaymentBars", typeof(System.Collections.ObjectModel.ObservableCollection<BarModel>), typeof(PaymentDocumentEditViewModel), new PropertyMetadata());

        public ObservableCollection<BarModel> PaymentBar
        {
            get { return (ObservableCollection<BarModel>)GetValue(PaymentBarsProperty); }
            set { SetValue(PaymentBarsProperty, value); }
        }

        /// <summary>
        /// Queried from the DAO on every read, so each access returns a fresh list sorted by code.
        /// Outside add mode it also appends the document's current OKATO when that OKATO is missing
        /// from the inspectorate's list, so a stored value from elsewhere still appears as a
        /// choice.
        /// </summary>
        public IList<OKATO> ListOkato
        {
            get
            {
                var list = GetDAO<OkatoDAO>().GetByInspectorateId(Current.Inspectorate_Id).OrderBy(x => x.Code).ToList();
                if (_executeType != ExecuteType.EXECUTE_TYPE_ADD)
                {
                    if (PaymentDoc is KnownPayment)
                    {
                        if (KnownPaymentDocument.OKATO != null && !list.Contains(KnownPaymentDocument.OKATO))
                        {
                            list.Add(GetDAO<OkatoDAO>().GetById(KnownPaymentDocument.OKATO.Id));
                        }
                    }
                    else
                    {
                        // For an unidentified document, both the adjustment's OKATO and the OKATO
                        // looked up from the document's code text are added if they are absent.
                        if (UnknownPaymentDocument.AdjustmentPayment != null && !list.Contains(UnknownPaymentDocument.AdjustmentPayment.OKATOAdjustment))
                        {
                            list.Add(GetDAO<OkatoDAO>().GetById(UnknownPaymentDocument.AdjustmentPayment.OKATOAdjustment.Id));
                        }
                        if (!list.Contains(GetDAO<OkatoDAO>().GetOKATOOnCode(UnknownPaymentDocument.OKATO, Current.Inspectorate_Id)))
                        {
                            list.Add(GetDAO<OkatoDAO>().GetOKATOOnCode(UnknownPaymentDocument.OKATO, Current.Inspectorate_Id));
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Loaded and sorted by name on every read.
        /// </summary>
        public IList<PaymentDocumentType> ListDocumentType
        {
            get { return GetDAO<PaymentDocumentTypeDAO>().GetAll().OrderBy(x => x.Name).ToList(); }
        }

        public IList<string> ListUnknownPaymentType
        {
            get { return _listUnknownPaymentType; }
        }

        /// <summary>
        /// Loaded once in the constructor; the add path and the fine path look groups up by id.
        /// </summary>
        public IList<PaymentGroup> ListPaymentGroup
        {
            get { return _listPaymentGroup; }
        }

        /// <summary>
        /// Grid rows of PaymentView built by RefreshPaymentCollection; Save reads prices back from
        /// it by index.
        /// </summary>
        public RangeListCollectionView PaymentCollection { get; private set; }
        public PaymentDocument PaymentDoc { get; protected set; }

        /// <summary>
        /// Set by ReloadAndFillPayment and GiveViewAfterSave; ListOkato reads it for known
        /// documents outside add mode.
        /// </summary>
        public KnownPayment KnownPaymentDocument { get; protected set; }

        public UnknownPayment UnknownPaymentDocument { get; protected set; }
        /// <summary>
        /// Holds the last adjustment KBK and OKATO. UnknownPaymentTypeSelected copies them in
        /// before deleting the document's adjustment, and copies them back into a new adjustment
        /// when index 0 is chosen again, so switching kinds keeps them. The update path creates an
        /// empty one; in view mode it stays null until index 0 creates one.
        /// </summary>
        public AdjustmentPayment AdjustmentPayment { get; protected set; }

        /// <summary>
        /// DAO clients taken once in the constructor; ReloadAndFillPayment uses the document client
        /// and IsValidate uses the known and unknown clients.
        /// </summary>
        protected PaymentDocumentDAO PaymentClient { get; set; }
        protected KnownPaymentDAO KnownPaymentClient { get; set; }
        protected UnknownPaymentDAO UnknownPaymentClient { get; set; }

        public bool IsVisibleSaveButton
        {
            // Set from properties[2] when the array has three entries, and true for every other
            // length. It is later hidden for unidentified documents whose kind is not index 0, and
            // on the fine path.
            get { return _isVisibleSaveButton; }
            set
            {
                _isVisibleSaveButton = value;
                OnPropertyChanged(() => IsVisibleSaveButton);
            }
        }

        public string InspectorName
        {
            get { return _inspectorName; }
            set
            {
                _inspectorName = value;
                OnPropertyChanged(() => InspectorName);
            }
        }

        /// <summary>
        /// Both adjustment wrappers cast PaymentDoc to UnknownPayment, so using them on a known
        /// document throws InvalidCastException. With no adjustment, reads give null and writes are
        /// dropped.
        /// </summary>
        public string KBKAdjustmentPayment
        {
            get { return ((UnknownPayment)PaymentDoc).AdjustmentPayment != null ? ((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment : null; }
            set { if (((UnknownPayment)PaymentDoc).AdjustmentPayment != null) ((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment = value; }
        }
        public OKATO OKATOAdjustmentPayment
        {
            get { return ((UnknownPayment)PaymentDoc).AdjustmentPayment != null ? ((UnknownPayment)PaymentDoc).AdjustmentPayment.OKATOAdjustment : null; }
            set { if (((UnknownPayment)PaymentDoc).AdjustmentPayment != null) ((UnknownPayment)PaymentDoc).AdjustmentPayment.OKATOAdjustment = value; }
        }
        /// <summary>
        /// Uses a type check instead of a cast, so on a known document it reads null and ignores
        /// writes.
        /// </summary>
        public string UnknownOKATOText
        {
            get { return PaymentDoc is UnknownPayment ? ((UnknownPayment)PaymentDoc).OKATO : null; }
            set { if (PaymentDoc is UnknownPayment) ((UnknownPayment)PaymentDoc).OKATO = value; }
        }

        /// <summary>
        /// The constructor starts it at 432, and Save sets 732 when the form stays open after
        /// saving.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnPropertyChanged(() => Height);
            }
        }
        public bool VisibilityKnown
        {
            get
            {
                return _visibilityKnown;
            }
            set
            {
                _visibilityKnown = value;
                OnPropertyChanged(() => VisibilityKnown);
            }
        }
        public bool VisibilityUnknown
        {
            get
            {
                return _visibilityUnknown;
            }
            set
            {
                _visibilityUnknown = value;
                OnPropertyChanged(() => VisibilityUnknown);
            }
        }

        /// <summary>
        /// Shows the operations area. It is set for known documents once they are loaded or saved,
        /// and for unidentified ones only when they have an adjustment.
        /// </summary>
        public bool PaymentVisible
        {
            get
            {
                return _paymentVisible;
            }
            set
            {
                _paymentVisible = value;
                OnPropertyChanged(() => PaymentVisible);
            }
        }

        /// <summary>
        /// The constructor, ReloadAndFillPayment, OnAddPaidAction and DeletePayment recompute it
        /// from the operation count; view mode also sets it to true.
        /// </summary>
        public bool IsReadOnlyForPaymentGroup
        {
            get { return _isReadOnlyForPaymentGroup; }
            set
            {
                _isReadOnlyForPaymentGroup = value;
                OnPropertyChanged(() => IsReadOnlyForPaymentGroup);
            }
        }

        /// <summary>
        /// Writes the KBK code into a known document only for a non-null value. Setting null leaves
        /// the document's code as it is until FillPaymentForSave clears it at save time.
        /// </summary>
        public KBK KnownKBK
        {
            get { return _knownKBK; }
            set
            {
                _knownKBK = value;
                if (PaymentDoc is KnownPayment && value != null)
                {
                    ((KnownPayment)PaymentDoc).KBK = value.Code;
                }
                OnPropertyChanged(() => KnownKBK);
            }
        }

        /// <summary>
        /// Requires a non-null value and a known document, because value.Id and the result of the
        /// as-cast are both dereferenced. When the current KBK belongs to another group,
        /// SetKbkForGroup picks a KBK for the new group. When no KBK is set yet, nothing is picked,
        /// so the add path calls SetKbkForGroup itself. No change notification is raised here.
        /// </summary>
        public PaymentGroup KnownKBKGroup
        {
            get { return _knownKBKGroup; }
            set
            {
                _knownKBKGroup = value;
                (PaymentDoc as KnownPayment).PaymentGroup_Id = value.Id;
                if (KnownKBK != null && _knownKBKGroup != KnownKBK.PaymentGroup)
                {
                    SetKbkForGroup();
                    (PaymentDoc as KnownPayment).PaymentGroup_Id = value.Id;
                }
            }
        }

        /// <summary>
        /// Picks a KBK for the current known group in three steps. First it tries the
        /// inspectorate's configured code for group 3, 2 or 1 (KBKForStateFee, KBKForFee,
        /// KBKForAdmViolation). Next it tries the group's KBK flagged IsDefault, and last the
        /// group's first KBK. For example, group 2 with KBKForFee null skips the first step and
        /// takes the flagged KBK. If every step finds nothing, KnownKBK becomes null.
        /// </summary>
        public void SetKbkForGroup()
        {
            KBK kbk = null;
            if (KnownKBKGroup.Id == 3 && Current.Inspectorate.KBKForStateFee != null)
            {
                kbk = GetDAO<KbkDAO>().GetKBKOnCode(Current.Inspectorate.KBKForStateFee);
            }
            else if (KnownKBKGroup.Id == 2 && Current.Inspectorate.KBKForFee != null)
            {
                kbk = GetDAO<KbkDAO>().GetKBKOnCode(Current.Inspectorate.KBKForFee);
            }
            else if (KnownKBKGroup.Id == 1 && Current.Inspectorate.KBKForAdmViolation != null)
            {
                kbk = GetDAO<KbkDAO>().GetKBKOnCode(Current.Inspectorate.KBKForAdmViolation);
            }
            if (kbk == null)
            {
                kbk = GetDAO<KbkDAO>().GetAllByGroup(_knownKBKGroup.Id).FirstOrDefault(x => x.IsDefault);
            }
            if (kbk == null)
            {
                kbk = GetDAO<KbkDAO>().GetAllByGroup(_knownKBKGroup.Id).FirstOrDefault();
            }
            KnownKBK = kbk;
        }

        /// <summary>
        /// Requires an unidentified document. A non-null value copies its code into an existing
        /// adjustment and sets UnknownKBKGroup from that adjustment's group. It then selects kind
        /// index 0, which creates an adjustment if none exists; in that case the code is not copied
        /// into the new adjustment. Null only clears the field.
        /// </summary>
        public KBK UnknownKBK
        {
            get { return _unknownKBK; }
            set
            {
                if (value != null)
                {
                    if (((UnknownPayment)PaymentDoc).AdjustmentPayment != null)
                    {
                        UnknownKBKGroup = ((UnknownPayment)PaymentDoc).AdjustmentPayment.PaymentGroup;
                        ((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment = value.Code;
                    }
                    _unknownKBK = value;
                    UnknownPaymentTypeSelected = _listUnknownPaymentType[0];
                }
                else
                {
                    _unknownKBK = null;
                }
                OnPropertyChanged(() => UnknownKBK);
            }
        }

        /// <summary>
        /// The value must be non-null whenever the document has an adjustment, because its Id is
        /// written into the adjustment's group id. No change notification is raised.
        /// </summary>
        public PaymentGroup UnknownKBKGroup
        {
            get { return _unknownKBKGroup; }
            set
            {
                _unknownKBKGroup = value;
                if (PaymentDoc is UnknownPayment && ((UnknownPayment)PaymentDoc).AdjustmentPayment != null)
                {
                    ((UnknownPayment)PaymentDoc).AdjustmentPayment.PaymentGroup_Id = value.Id;
                }
            }
        }

        /// <summary>
        /// Attached to PaymentDoc.PropertyChanged only at the end of the constructor, so values set
        /// during construction, such as the portal number, do not trigger it. On a Number change it
        /// totals every payment found with that number and shows a tooltip with the use count, the
        /// summed residue and the summed amount. For example, 100 and 50 with residues 30 and 0
        /// give count 2 and residue 30 of 150. With no matches, the tooltip text is empty.
        /// </summary>
        private void PropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if ((e.PropertyName).Equals("Number"))
            {
                var list = GetDAO<PaymentDocumentViewDAO>().GetPaymentsByNumber(PaymentDoc.Number);
                var sum = list.Sum(x => x.MoneySum);
                var sumResidue = list.Sum(x => x.Residue);
                var count = list.Count;
                var tooltipText = string.Empty;
                if (count > 0)
                    tooltipText = string.Format("Платёжный документ с этим номером использовался {0} раз. Остаток: {1}р. из {2}р.", count, sumResidue, sum);
                (_view as WinForms.PaymentDocumentEditWinForm).ShowNumberTooltip(tooltipText);
            }
        }

        /// <summary>
        /// Set from the person in add and update modes and left at 0 in view mode. It feeds the
        /// duplicate check in Save and the operation picker in OnAddPaidAction.
        /// </summary>
        public long PersonNumber { get; set; }

        public string PersonName
        {
            get { return _personName; }
            set
            {
                _personName = value;
                OnPropertyChanged(() => PersonName);
            }
        }

        public string PersonAddress
        {
            get { return _personAddress; }
            set
            {
                _personAddress = value;
                OnPropertyChanged(() => PersonAddress);
            }
        }

        /// <summary>
        /// 0 is the known tab and 1 the unidentified tab; SelectGroup uses it to decide which KBK
        /// list to refill.
        /// </summary>
        public int SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                OnPropertyChanged(() => SelectedTab);
            }
        }

        /// <summary>
        /// KbkGroupCollection is sorted by name, and its CurrentChanged event drives SelectGroup,
        /// which refills KbkCollection or UnknownKbkCollection.
        /// </summary>
        public ListCollectionView KbkGroupCollection { get; private set; }
        public ListCollectionView KbkCollection { get; private set; }
        public ListCollectionView UnknownKbkCollection { get; private set; }

        /// <summary>
        /// Switching the unidentified kind has side effects. Index 0 enables paid operations,
        /// creates an AdjustmentPayment if there is none, and shows the save button. Any other
        /// value hides operations and the save button. If the document has no linked payments, that
        /// value also deletes the adjustment, first in the database and, if that throws, only
        /// locally. If linked payments exist, the kind is set back to index 0 with its operations
        /// and save button, so the adjustment cannot be removed while operations depend on it.
        /// </summary>
        public string UnknownPaymentTypeSelected
        {
            get
            {
                return unknownPaymentType;
            }
            set
            {
                if (value != null)
                {
                    unknownPaymentType = value;
                    // Any non-null kind enables the date field.
                    UnknownDateEnabled = true;
                    if (unknownPaymentType == _listUnknownPaymentType[0])
                    {
                        KnownnPaymentEnabled = true;
                        // Operations are shown only once IsSave is true, which
                        // ReloadAndFillPayment and Save set.
                        if (IsSave)
                        {
                            PaymentVisible = true;
                        }
                        if (((UnknownPayment)PaymentDoc).AdjustmentPayment == null)
                        {
                            ((UnknownPayment)PaymentDoc).AdjustmentPayment = new AdjustmentPayment();
                            // Restores the KBK and OKATO that an earlier switch to index 1 kept in
                            // AdjustmentPayment, then points AdjustmentPayment at the new
                            // adjustment.
                            if (AdjustmentPayment != null)
                            {
                                ((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment = AdjustmentPayment.KBKAdjustment;
                                ((UnknownPayment)PaymentDoc).AdjustmentPayment.OKATOAdjustment = AdjustmentPayment.OKATOAdjustment;
                            }
                            AdjustmentPayment = ((UnknownPayment)PaymentDoc).AdjustmentPayment;
                        }
                        IsVisibleSaveButton = true;
                        OnPropertyChanged(() => KnownnPaymentEnabled);
                    }
                    else
                    {
                        KnownnPaymentEnabled = false;
                        PaymentVisible = false;
                        // With operations present, the adjustment is kept. The recursive call
                        // re-selects index 0 and raises the notifications itself, so this call
                        // returns before raising its own.
                        if (((UnknownPayment)PaymentDoc).Payment.Count > 0)
                        {
                            UnknownPaymentTypeSelected = _listUnknownPaymentType[0];
                            return;
                        }
                        else
                        {
                            if (((UnknownPayment)PaymentDoc).AdjustmentPayment != null)
                            {
                                // Keeps the adjustment's KBK and OKATO in AdjustmentPayment before
                                // deletion, so a later switch back to index 0 can restore them.
                                AdjustmentPayment.KBKAdjustment = ((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment;
                                AdjustmentPayment.OKATOAdjustment = ((UnknownPayment)PaymentDoc).AdjustmentPayment.OKATOAdjustment;
                                try
                                {
                                    // Any exception from the database delete falls back to
                                    // removing only the local copy; the error itself is not shown.
                                    GetDAO<AdjustmentPaymentDAO>().DeleteAndCommit(((UnknownPayment)PaymentDoc).AdjustmentPayment);
                                }
                                catch (Exception)
                                {
                                    GetDAO<AdjustmentPaymentDAO>().DeleteFromLocal(((UnknownPayment)PaymentDoc).AdjustmentPayment);
                                }
                            }
                            ((UnknownPayment)PaymentDoc).AdjustmentPayment = null;
                        }
                        IsVisibleSaveButton = false;
                    }
                }
                else
                {
                    // A null value clears the kind and the date toggle.
                    unknownPaymentType = null;
                    UnknownDateEnabled = false;
                    UnknownnPaymentEnabled = true;
                }
                // Raised on every path that reaches this point, even for values whose own setters
                // already raised them.
                OnPropertyChanged(() => IsVisibleSaveButton);
                OnPropertyChanged(() => KnownnPaymentEnabled);
                OnPropertyChanged(() => PaymentVisible);
                OnPropertyChanged(() => UnknownDateEnabled);
                OnPropertyChanged(() => UnknownPaymentTypeSelected);
            }
        }

        public bool UnknownDateEnabled
        {
            get
            {
                return unknownDateEnabled;
            }
            set
            {
                unknownDateEnabled = value;
                OnPropertyChanged(() => UnknownDateEnabled);
            }
        }

        public bool UnknownnPaymentEnabled
        {
            get
            {
                return unknownnPaymentEnabled;
            }
            set
            {
                unknownnPaymentEnabled = value;
                OnPropertyChanged(() => UnknownnPaymentEnabled);
            }
        }

        public bool KnownnPaymentEnabled
        {
            get
            {
                return knownnPaymentEnabled;
            }
            set
            {
                knownnPaymentEnabled = value;
                OnPropertyChanged(() => KnownnPaymentEnabled);
            }
        }

        /// <summary>
        /// Set by ReloadAndFillPayment, by Save when the form stays open, and in view mode;
        /// UnknownPaymentTypeSelected shows operations only when it is true.
        /// </summary>
        public bool IsSave
        {
            get
            {
                return _isSave;
            }
            set
            {
                _isSave = value;
                OnPropertyChanged(() => IsSave);
            }
        }

        /// <summary>
        /// Rejects an amount below the operations total: ValidatePrice fails, a message is shown
        /// and the previous amount is restored. For example, with operations of 300 and 200,
        /// entering 400 keeps the old amount, while 600 is accepted and Residue becomes 100.
        /// Nothing is applied while _openAddPaymentForm is true.
        /// </summary>
        public decimal? MoneySum
        {
            get { return PaymentDoc.MoneySum; }
            set
            {
                if (!_openAddPaymentForm)
                {
                    var moneySumPrev = PaymentDoc.MoneySum;
                    PaymentDoc.MoneySum = value;
                    if (!ValidatePrice())
                    {
                        _view.ShowMessage("Ввод суммы по документу меньше суммы расшифровок запрещен!", MessageBoxButton.OK, MessageBoxImage.Stop);
                        PaymentDoc.MoneySum = moneySumPrev;
                    }
                    // Residue is re-notified so that its getter recalculates BackgroundColor.
                    OnPropertyChanged(() => Residue);
                    OnPropertyChanged(() => MoneySum);
                }
            }
        }

        public decimal? MoneySumForUI
        {
            get
            {
                return MoneySum;
            }
        }
        /// <summary>
        /// Returns the amount minus the sum of operation prices, and sets BackgroundColor as a side
        /// effect: red while money is left, green otherwise. For example, 1000 with operations of
        /// 300 and 200 gives 500 and red, and a total of 1000 or more gives 0 and green. A null
        /// amount or any null price makes the difference null, which also yields 0, so the getter
        /// never returns null.
        /// </summary>
        public decimal? Residue
        {
            get
            {
                decimal? tempSum = 0;
                foreach (var payment in PaymentDoc.Payment)
                {
                    tempSum += payment.Price;
                }
                var residue = PaymentDoc.MoneySum - tempSum;
                if (residue > 0)
                {
                    BackgroundColor = BackgroundColorConsnts.Red;
                }
                else
                {
                    residue = 0;
                    BackgroundColor = BackgroundColorConsnts.Green;
                }
                return residue;
            }
            // Assignments are ignored; the value is always computed.
            set { }
        }

        public string BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(() => BackgroundColor);
            }
        }

        /// <summary>
        /// Raises a change notification only when the value actually differs.
        /// </summary>
        public bool? IsClosed
        {
            get { return PaymentDoc.IsClosed; }
            set
            {
                if (value != PaymentDoc.IsClosed)
                {
                    PaymentDoc.IsClosed = value;
                    OnPropertyChanged(() => IsClosed);
                }
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The meaning of each entry in properties depends on the array length and the mode. In add
        /// mode [0] is the AllPersonView person and [1] the TypePaymentDocument. A length of 3 adds
        /// [2], the save button's visibility. A length of 5 adds a violation id at [3] and a
        /// half-payment flag at [4]. A length of 6 carries portal data: a document kind code at
        /// [2], amount text at [3], payment date at [4] and number at [5].
        /// </summary>
        public PaymentDocumentEditViewModel(ExecuteType executeType, PersonPaymentView payment, IEditView view, IPaymentEdit viewPaidActionType, object[] properties)
        {
            _viewPaidActionType = viewPaidActionType;
            PaymentBar = new ObservableCollection<BarModel>();
            Height = 432;
            PaymentCollection = new RangeListCollectionView(new List<PaymentView>());
            // Groups are loaded before the switch, because the add path finds group 3 in this
            // list.
            _listPaymentGroup = GetDAO<PaymentGroupDAO>().GetAll();

            KbkGroupCollection = new ListCollectionView(_listPaymentGroup.OrderBy(x => x.Name).ToList());
            KbkCollection = new ListCollectionView(new List<KBK>());
            UnknownKbkCollection = new ListCollectionView(new List<KBK>());
            KbkGroupCollection.CurrentChanged += SelectGroup;
            PaymentClient = GetDAO<PaymentDocumentDAO>();
            KnownPaymentClient = GetDAO<KnownPaymentDAO>();
            UnknownPaymentClient = GetDAO<UnknownPaymentDAO>();

            // In add mode payment is null, so item stays null, which the assertion below checks.
            var item = payment != null ? GetDAO<PaymentDocumentDAO>().GetById(payment.Id) : null;

            IsReadOnlyForPaymentGroup = false;
            _view = view;
            if (properties != null && properties.Count() == 3)
            {
                IsVisibleSaveButton = (bool)properties[2];
            }
            else
            {
                IsVisibleSaveButton = true;
            }
            LoadData();
            AdministrationDAO.GetAppDataFolder();

            switch (executeType)
            {
                case ExecuteType.EXECUTE_TYPE_ADD:
                    // Add mode needs a non-null properties array with at least two entries.
                    type = ((TypePaymentDocument)properties[1]);
                    System.Diagnostics.Trace.Assert(item == null, "При добавлении записи item должно быть пустым.");
                    SelectedTab = 0;
                    if (type == TypePaymentDocument.KNOWN)
                    {
                        VisibilityUnknown = false;
                        PaymentDoc = GetDAO<KnownPaymentDAO>().Create();

                        //Выставление значений по умолчанию
                        KnownKBKGroup = _listPaymentGroup.SingleOrDefault(x => x.Id == 3);
                        // The KnownKBKGroup setter picks a KBK only when one is already set, so on
                        // a new document the KBK for group 3 is chosen here explicitly. If no
                        // group 3 exists, SingleOrDefault returns null and the setter throws.
                        SetKbkForGroup();

                        // The default is the entry flagged IsDefault, else the first by code; each
                        // ListOkato read queries the DAO again.
                        if (ListOkato.Count > 0)
                        {
                            var okatoDefault = ListOkato.FirstOrDefault(e => e.IsDefault) ?? ListOkato.First();
                            ((KnownPayment)PaymentDoc).OKATO = okatoDefault;
                        }
                    }
                    else
                    {
                        VisibilityKnown = false;
                        PaymentDoc = GetDAO<UnknownPaymentDAO>().Create();
                    }

                    // Both kinds get the current inspectorate and inspector and the person from
                    // properties[0], and both dates start at today.
                    PaymentDoc.Inspectorate = GetDAO<InspectorateDAO>().GetById(Current.Inspectorate_Id);
                    PaymentDoc.Inspector_Id = Current.Inspector_Id;
                    InspectorName = GetDAO<InspectorDAO>().GetInspectorName(Current.Inspector_Id);
                    PaymentDoc.Person_Id = ((AllPersonView)properties[0]).Id;
                    PersonName = ((AllPersonView)properties[0]).FullName;
                    PersonAddress = ((AllPersonView)properties[0]).Address;
                    PersonNumber = ((AllPersonView)properties[0]).Number;
                    PaymentDoc.PaymentDocumentType = GetDAO<PaymentDocumentTypeDAO>().Get();
                    PaymentDoc.PresentationDate = DateTime.Today;
                    PaymentDoc.PaymentDate = DateTime.Today;
                    IsClosed = false;
                    IsReadOnly = false;
                    // добавление записи
                    break;
                case ExecuteType.EXECUTE_TYPE_UPDATE:
                    {
                        System.Diagnostics.Trace.Assert(item != null, "При изменение записи item не может быть пустым.");

                        // Update mode needs an empty holder here, because selecting kind index 1
                        // copies the adjustment's values into AdjustmentPayment.
                        AdjustmentPayment = new AdjustmentPayment();
                        // Must run before RefreshPaymentCollection, which reads PaymentDoc.Id and
                        // its operations.
                        ReloadAndFillPayment(item);

                        IsReadOnly = false;
                        RefreshPaymentCollection(PaymentCollection, PaymentDoc.Payment, null);

                        // Person_Id and the person's Number must be non-null, because .Value is
                        // read from both.
                        var person = GetDAO<PersonViewDAO>().GetById(PaymentDoc.Person_Id.Value);
                        PersonName = person.Name;
                        PersonAddress = person.Address;
                        PersonNumber = person.Number.Value;
                        if (PaymentDoc.Inspector_Id != null)
                        {
                            InspectorName = GetDAO<InspectorDAO>().GetInspectorName((long)PaymentDoc.Inspector_Id);
                        }
                        else
                        {
                            // A document without an inspector gets the current one, which the next
                            // save stores.
                            PaymentDoc.Inspector_Id = Current.Inspector_Id;
                            InspectorName = GetDAO<InspectorDAO>().GetInspectorName(Current.Inspector_Id);
                        }
                        break;
                    }
                case ExecuteType.EXECUTE_TYPE_VIEW:
                    {
                        System.Diagnostics.Trace.Assert(item != null, "При просмотре записи item не может быть пустым.");
                        ReloadAndFillPayment(item);

                        IsReadOnly = true;
                        IsReadOnlyForPaymentGroup = true;
                        RefreshPaymentCollection(PaymentCollection, PaymentDoc.Payment, null);

                        var person = GetDAO<PersonViewDAO>().GetById(PaymentDoc.Person_Id.Value);
                        IsSave = true;
                        PersonName = person.Name;
                        PersonAddress = person.Address;
                        if (PaymentDoc.Inspector_Id != null)
                        {
                            InspectorName = GetDAO<InspectorDAO>().GetInspectorName((long)PaymentDoc.Inspector_Id);
                        }
                        break;
                    }
                default:
                    // Any other execute type throws.
                    throw new NotImplementedException(String.Format("Неподдерживаемый тип ExecuteType: {0}", executeType));
            }

            //  Включение режима явной валидации
            UseExplicitValidation = true;

            // _executeType is stored only after the switch. CreateToolPaymentBar runs only now
            // because it reads IsReadOnly, which the switch sets.
            _executeType = executeType;
            CreateToolPaymentBar();

            // Fine path: the amount is the decision's full fine, or half of it when properties[4]
            // is true; for example 3000 becomes 1500. The group becomes 1 and the KBK comes from
            // the first paid action's internal type. One operation is added for the whole residue,
            // which equals the amount when the document has no operations yet, and the save button
            // is hidden.
            if (properties != null && properties.Length == 5) //Данные для платежа штрафа
            {
                isHalfPayment = (bool)properties[4];
                var adm = GetDAO<AdministrativeViolationDAO>().GetById((long)properties[3]);
                if (!isHalfPayment)
                {
                    MoneySum = adm.AdministrationViolationDecision.FineSum.Value;
                }
                else
                {
                    MoneySum = adm.AdministrationViolationDecision.FineSum.Value / 2;
                }
                KnownKBKGroup = GetDAO<PaymentGroupDAO>().GetById(1);

                GetDAO<PaidActionDAO>().Load(adm.Id);
                KnownKBK = GetDAO<KbkDAO>().GetKBKOnCode(adm.PaidAction.First().InternalPaidActionType.KBK);

                //Заполение документа распределения
                var newPayment = new Payment();
                newPayment.Price = Residue;
                newPayment.PaidAction = GetDAO<PaidActionDAO>().GetById(adm.PaidAction.First().Id);
                GetDAO<PaidActionTypeDAO>().GetById(adm.PaidAction.First().PaidActionType_Id.Value);
                PaymentDoc.Payment.Add(newPayment);
                RefreshPaymentCollection(PaymentCollection, PaymentDoc.Payment, newPayment);
                OnPropertyChanged(() => PaymentCollection);
                // After the Add the count is at least 1, so the group locks.
                if (PaymentDoc.Payment.Count > 0)
                {
                    IsReadOnlyForPaymentGroup = true;
                }
                else
                {
                    IsReadOnlyForPaymentGroup = false;
                }
                PaymentVisible = true;
                IsVisibleSaveButton = false;
                OnPropertyChanged(() => PaymentVisible);
                OnPropertyChanged(() => IsVisibleSaveButton);
                OnPropertyChanged(() => Residue);
                OnPropertyChanged(() => MoneySum);
            }
            // Portal path: a dot in the amount is replaced by a comma before parsing with the
            // current culture, and an unparsable or negative amount leaves MoneySum unchanged.
            // Kind code 1 selects one document type by short name; any other code selects the
            // other. Setting fromEpgu makes Save skip the duplicate prompt.
            if (properties != null && properties.Length == 6) //Данные из ЕПГУ
            {
                fromEpgu = true;
                string moneySum = ((string)properties[3]).Replace(".", ",");
                decimal result = -1;
                if (System.Decimal.TryParse(moneySum, out result))
                {
                    if (result >= 0)
                    {
                        MoneySum = result;
                    }
                }
                PaymentDoc.PaymentDocumentType = GetDAO<PaymentDocumentTypeDAO>().GetOnShortName((int)properties[2] == 1 ? "ПП" : "КВ");
                PaymentDoc.PaymentDate = (DateTime)properties[4];
                // A null number becomes an empty string.
                PaymentDoc.Number = properties[5] != null ? (String)properties[5] : "";
                OnPropertyChanged(() => MoneySum);
            }
            PaymentDoc.PropertyChanged += PropertyChangedEventHandler;
        }

        /// <summary>
        /// Loads the document and sets the tab, visibility and selection state for its kind. An
        /// unidentified document with KnownDate set becomes kind index 1 when it has no adjustment,
        /// and index 0 with its group and KBK when it has one. Selecting index 1 goes through the
        /// UnknownPaymentTypeSelected setter, so a document with operations but no adjustment is
        /// switched to index 0 and gets a new adjustment. The group is read-only whenever
        /// operations exist.
        /// </summary>
        private void ReloadAndFillPayment(PaymentDocument item)
        {
            System.Diagnostics.Trace.Assert(item != null, "На сервере не найдена запрошенная запись.");
            // The record is fetched through GetById or GetLocalById, depending on
            // PaymentClient.IsLocal.
            if (PaymentClient.IsLocal(item.Id))
            {
                PaymentDoc = PaymentClient.GetById(item.Id);
            }
            else
            {
                PaymentDoc = PaymentClient.GetLocalById(item.Id);
            }

            if (PaymentDoc.GetType() == typeof(KnownPayment))
            {
                SelectedTab = 0;
                VisibilityUnknown = false;
                type = TypePaymentDocument.KNOWN;
                
                KnownPaymentDocument = GetDAO<KnownPaymentDAO>().GetById(PaymentDoc.Id);
                // The group is set before the KBK. While KnownKBK is still null, the group setter
                // does not replace it, so the stored KBK then loads unchanged.
                KnownKBKGroup = GetDAO<PaymentGroupDAO>().GetById(KnownPaymentDocument.PaymentGroup.Id);
                KnownKBK = GetDAO<KbkDAO>().GetKBKOnCode(KnownPaymentDocument.KBK);
                PaymentVisible = true;
            }
            else
            {
                type = TypePaymentDocument.UNKNOWN;
                SelectedTab = 1;
                VisibilityKnown = false;
                UnknownPaymentDocument = GetDAO<UnknownPaymentDAO>().GetById(PaymentDoc.Id);
                if (UnknownPaymentDocument.KnownDate != null && UnknownPaymentDocument.AdjustmentPayment == null)
                {
                    UnknownPaymentTypeSelected = _listUnknownPaymentType[1];
                }
                if (UnknownPaymentDocument.KnownDate != null && UnknownPaymentDocument.AdjustmentPayment != null)
                {
                    UnknownPaymentTypeSelected = _listUnknownPaymentType[0];
                    // UnknownKBKGroup is set before UnknownKBK, whose setter assigns it again from
                    // the same adjustment and re-selects index 0.
                    UnknownKBKGroup = ((UnknownPayment)PaymentDoc).AdjustmentPayment.PaymentGroup;
                    UnknownKBK = GetDAO<KbkDAO>().GetKBKOnCode(UnknownPaymentDocument.AdjustmentPayment.KBKAdjustment);                   
                }
                if (UnknownPaymentDocument.AdjustmentPayment != null)
                {
                    PaymentVisible = true;
                }
            }
            IsSave = true;
            if (PaymentDoc.Payment.Count > 0)
            {
                IsReadOnlyForPaymentGroup = true;
            }
            else
            {
                IsReadOnlyForPaymentGroup = false;
            }
        }

        /// <summary>
        /// Rebuilds Model, the row handed back when the form closes, from the saved document. A
        /// document counts as closed when at least one operation has a paid action and those paid
        /// actions' own prices add up to exactly the amount, for example 300 and 200 against 500.
        /// Residue never returns null, so Residue.Value does not throw. For unidentified documents,
        /// explanationBase is true only while KnownDate is empty.
        /// </summary>
        private void GiveViewAfterSave()
        {
            if (type == TypePaymentDocument.KNOWN)
            {
                KnownPaymentDocument = (KnownPayment)PaymentDoc;

                bool isClosed = false;
                if (KnownPaymentDocument.Payment.Where(e => e.PaidAction != null).Count() > 0 && KnownPaymentDocument.Payment.Where(e => e.PaidAction != null).Sum(x => x.PaidAction.Price) == KnownPaymentDocument.MoneySum)
                {
                    isClosed = true;
                }

                Model = new PersonPaymentView();

                Model = new PersonPaymentView();
                Model.Id = KnownPaymentDocument.Id;
                Model.KnownOrUnknown = true;
                Model.Type = KnownPaymentDocument.PaymentDocumentType.ShortName;
                Model.Number = KnownPaymentDocument.Number;
                Model.TypePayment = KnownPaymentDocument.PaymentGroup.Name;
                Model.Kbk = KnownPaymentDocument.KBK;
                // Requires the known document to have an OKATO, both dates and an amount, because
                // each is dereferenced.
                Model.Okato = KnownPaymentDocument.OKATO.Code;
                Model.DatePay = KnownPaymentDocument.PaymentDate.Value;
                Model.DatePresentation = KnownPaymentDocument.PresentationDate.Value;
                Model.Purpose = KnownPaymentDocument.Purpose;
                Model.MoneySum = KnownPaymentDocument.MoneySum.Value;
                Model.Note = KnownPaymentDocument.Note;
                Model.explanationBase = false;
                Model.KnownDate = null;
                Model.IsClosed = isClosed;
                Model.Residue = Residue.Value;
            }
            else
            {
                UnknownPaymentDocument = (UnknownPayment)PaymentDoc;
                bool isClosed = false;
                if (UnknownPaymentDocument.Payment.Where(e => e.PaidAction != null).Count() > 0 &&
                    UnknownPaymentDocument.Payment.Where(e => e.PaidAction != null).Sum(x => x.PaidAction.Price) == UnknownPaymentDocument.MoneySum)
                {
                    isClosed = true;
                }

                bool unknownPaymentExplanation = true;
                if (UnknownPaymentDocument.KnownDate != null)
                {
                    unknownPaymentExplanation = false;
                }

                if (UnknownPaymentDocument.AdjustmentPayment == null)
                {
                    Model = new PersonPaymentView();

                    Model.Id = UnknownPaymentDocument.Id;
                    Model.KnownOrUnknown = false;
                    Model.Type = UnknownPaymentDocument.PaymentDocumentType.ShortName;
                    Model.Number = UnknownPaymentDocument.Number;
                    Model.TypePayment = "";
                    Model.Kbk = UnknownPaymentDocument.KBK;
                    Model.Okato = UnknownPaymentDocument.OKATO;
                    Model.DatePay = UnknownPaymentDocument.PaymentDate.Value;
                    Model.DatePresentation = UnknownPaymentDocument.PresentationDate.Value;
                    Model.Purpose = UnknownPaymentDocument.Purpose;
                    Model.MoneySum = UnknownPaymentDocument.MoneySum.Value;
                    Model.Note = UnknownPaymentDocument.Note;
                    Model.explanationBase = unknownPaymentExplanation;
                    Model.KnownDate = UnknownPaymentDocument.KnownDate;
                    Model.IsClosed = isClosed;
                    Model.Residue = Residue.Value;
                }
                else
                {
                    Model = new PersonPaymentView();

                    Model.Id = UnknownPaymentDocument.Id;
                    Model.KnownOrUnknown = false;
                    Model.Type = UnknownPaymentDocument.PaymentDocumentType.ShortName;
                    Model.Number = UnknownPaymentDocument.Number;
                    if (UnknownPaymentDocument.AdjustmentPayment != null)
                    {
                        Model.TypePayment = UnknownPaymentDocument.AdjustmentPayment.PaymentGroup.Name;
                        Model.Kbk = UnknownPaymentDocument.AdjustmentPayment.KBKAdjustment;
                        Model.Okato = UnknownPaymentDocument.AdjustmentPayment.OKATOAdjustment.Code;
                    }
                    Model.Kbk = UnknownPaymentDocument.KBK;
                    Model.Okato = UnknownPaymentDocument.OKATO;
                    Model.DatePay = UnknownPaymentDocument.PaymentDate.Value;
                    Model.DatePresentation = UnknownPaymentDocument.PresentationDate.Value;
                    Model.Purpose = UnknownPaymentDocument.Purpose;
                    Model.MoneySum = UnknownPaymentDocument.MoneySum.Value;
                    Model.Note = UnknownPaymentDocument.Note;
                    Model.explanationBase = unknownPaymentExplanation;
                    Model.KnownDate = UnknownPaymentDocument.KnownDate;
                    Model.IsClosed = isClosed;
                    Model.Residue = Residue.Value;
                }
            }
        }

        /// <summary>
        /// Copies the selected KBK code into a known document before validation, or clears it when
        /// no KBK is selected; unidentified documents are not touched.
        /// </summary>
        private void FillPaymentForSave()
        {
            if (PaymentDoc.GetType() == typeof(KnownPayment))
            {
                if (KnownKBK != null)
                {
                    ((KnownPayment)PaymentDoc).KBK = KnownKBK.Code;
                }
                else
                {
                    ((KnownPayment)PaymentDoc).KBK = null;
                }
            }
        }

        /// <summary>
        /// Sums operation prices and fails when the sum exceeds the amount; every price must be
        /// non-null, because .Value is read. Before failing it raises PaymentDoc.MoneySum to that
        /// sum, for example from 400 to 500 for operations of 300 and 200. The MoneySum setter then
        /// restores its previous amount. A null amount compares false and passes.
        /// </summary>
        private bool ValidatePrice()
        {
            var paymentList = PaymentDoc.Payment.ToList();
            decimal? sumPaymentOnItem = 0;
            foreach (Payment paym in paymentList)
            {
                sumPaymentOnItem += paym.Price.Value;
            }
            if (sumPaymentOnItem > PaymentDoc.MoneySum)
            {
                PaymentDoc.MoneySum = PaymentDoc.MoneySum + (sumPaymentOnItem - PaymentDoc.MoneySum);
                return false;
            }
            return true;
        }
        #endregion Constructors
        /// <summary>
        /// Packs the document, this view model and its payment group; for an unidentified document
        /// the adjustment must exist.
        /// </summary>
        private object[] EditFormProperties
        {
            get
            {
                if (type == TypePaymentDocument.KNOWN)
                {
                    return new object[] { PaymentDoc, this, ((KnownPayment)PaymentDoc).PaymentGroup };
                }
                return new object[] { PaymentDoc, this, ((UnknownPayment)PaymentDoc).AdjustmentPayment.PaymentGroup };
            }
        }

        #region CRUD
        /// <summary>
        /// Rebuilds the grid from the payment list. Pending add or edit transactions are committed
        /// first, because a ListCollectionView does not allow RemoveAt while one is open.
        /// Paid-action details are fetched once for the whole document and matched by
        /// PaidAction_Id, and each operation needs a PaidAction and a price. Afterwards the row
        /// with item's Id becomes current; without item, the old position is restored only when it
        /// is not past the new current position.
        /// </summary>
        private void RefreshPaymentCollection(ListCollectionView dataCollection, ICollection<Payment> list, DomainObject item)
        {
            int currentPosition = dataCollection.CurrentPosition;

            if (dataCollection.IsAddingNew)
            {
                dataCollection.CommitNew();
            }

            if (dataCollection.IsEditingItem)
            {
                dataCollection.CommitEdit();
            }

            while (dataCollection.Count > 0)
            {
                dataCollection.RemoveAt(0);
            }

            var paidActionView = GetDAO<PaidActionViewDAO>().GetPaidActionViewOnDocument(PaymentDoc.Id);
            foreach (var listElement in list)
            {
                var sp = new PaymentView
                {
                    Code = listElement.PaidAction.InternalPaidActionType != null ? listElement.PaidAction.InternalPaidActionType.Code : null,
                    Name = listElement.PaidAction.InternalPaidActionType != null ? listElement.PaidAction.InternalPaidActionType.Name : null,
                    Price = listElement.Price.Value
                };
                sp.Id = listElement.Id;
                sp.Payment = listElement;
                var pav = paidActionView.FirstOrDefault(x => x.Id == listElement.PaidAction_Id);
                if (pav != null)
                {
                    // The action text is the paid action's name and operation date joined by a
                    // comma.
                    sp.Action = string.Format("{0},{1}", pav.Name, pav.OperationDate);
                    sp.GrzCar = pav.GrzCar;
                    sp.MarkName = pav.MarkName;
                    sp.CarName = pav.CarName;
                    sp.InspectorName = pav.OperationInspectorFullName;
                    sp.InspectorateCode = pav.InspectorateCode;
                }
                dataCollection.AddNewItem(sp);
            }
            dataCollection.CommitNew();

            if (item != null)
            {
                foreach (DomainObject obj in dataCollection)
                {
                    if (obj.Id == item.Id)
                    {
                        dataCollection.MoveCurrentTo(obj);
                    }
                }
            }
            else if (currentPosition <= dataCollection.CurrentPosition)
            {
                dataCollection.MoveCurrentToPosition(currentPosition);
            }
        }

        /// <summary>
        /// Runs on every current-item change of KbkGroupCollection. On tab 0 it also sets
        /// KnownKBKGroup, which may replace the KBK. On tab 1 it only refills UnknownKbkCollection
        /// and leaves UnknownKBKGroup unchanged. Both lists are sorted by code.
        /// </summary>
        public void SelectGroup(object sender, EventArgs e)
        {
            if (KbkGroupCollection.CurrentItem != null)
            {
                if (SelectedTab == 0)
                {
                    KnownKBKGroup = (PaymentGroup)KbkGroupCollection.CurrentItem;
                    while (KbkCollection.Count > 0)
                    {
                        KbkCollection.RemoveAt(0);
                    }
                    var kbkList = GetDAO<KbkDAO>().GetAllByGroup(((PaymentGroup)KbkGroupCollection.CurrentItem).Id).OrderBy(x => x.Code).ToList();
                    foreach (var kbk in kbkList)
                    {
                        KbkCollection.AddNewItem(kbk);
                    }
                    KbkCollection.CommitNew();
                }
                else
                {
                    while (UnknownKbkCollection.Count > 0)
                    {
                        UnknownKbkCollection.RemoveAt(0);
                    }
                    var uknKbkList = GetDAO<KbkDAO>().GetAllByGroup(((PaymentGroup)KbkGroupCollection.CurrentItem).Id).OrderBy(x => x.Code).ToList();
                    foreach (var kbk in uknKbkList)
                    {
                        UnknownKbkCollection.AddNewItem(kbk);
                    }
                    UnknownKbkCollection.CommitNew();
                }
            }
        }

        /// <summary>
        /// Deletes the selected row's operation, loading it again by id for the database delete; if
        /// that throws, the row's own Payment is removed locally instead. The grid is then rebuilt,
        /// the group unlocks when no operations remain, and Residue and MoneySum are re-notified so
        /// the remaining amount and its color update.
        /// </summary>
        private void DeletePayment()
        {
            if (PaymentCollection.CurrentItem != null)
            {
                try
                {
                    GetDAO<PaymentDAO>().DeleteAndCommit(GetDAO<PaymentDAO>().GetById(((PaymentView)PaymentCollection.CurrentItem).Id));
                }
                catch (Exception)
                {
                    GetDAO<PaymentDAO>().DeleteFromLocal(((PaymentView)PaymentCollection.CurrentItem).Payment);
                }
                RefreshPaymentCollection(PaymentCollection, PaymentDoc.Payment, null);
                OnPropertyChanged(() => PaymentCollection);
                if (PaymentDoc.Payment.Count == 0)
                {
                    IsReadOnlyForPaymentGroup = false;
                }

                OnPropertyChanged(() => Residue);
                OnPropertyChanged(() => MoneySum);
            }
        }

        /// <summary>
        /// Guards run in order: read-only form, no money left, failed validation, failed save, so
        /// the document is stored before the picker opens. Without a KBK, taken from the known
        /// document or from the adjustment, it returns without a message. The picker receives
        /// PersonNumber and that KBK.
        /// </summary>
        private void OnAddPaidAction()
        {
            if (IsReadOnly)
                return;
            if (Residue == 0)
            {
                _view.ShowMessage("Остаток денежных средств по документу должен быть больше 0.", MessageBoxButton.OK, MessageBoxImage.Stop);
                return;
            }
            if (!IsValidate())
                return;
            if (!Save(false))
                return;

            string kbk = null;
            if ((PaymentDoc is KnownPayment) && ((PaymentDoc as KnownPayment).KBK != null))
            {
                kbk = (PaymentDoc as KnownPayment).KBK;
            }
            else if ((PaymentDoc is UnknownPayment) && ((PaymentDoc as UnknownPayment).AdjustmentPayment != null) && (((PaymentDoc as UnknownPayment).AdjustmentPayment.KBKAdjustment != null)))
            {
                kbk = (PaymentDoc as UnknownPayment).AdjustmentPayment.KBKAdjustment;
            }

            if (kbk == null)
                return;
            _viewPaidActionType.BindingPaidAction.Execute(DataFormExecuteType.ADD, item =>
            {
                var payment = new Payment();
                // The operation takes the smaller of the action's residue and the document's
                // residue. With 500 left, an action owing 300 gets 300, and one owing 800 gets
                // 500.
                if (item.Residue < Residue)
                {
                    payment.Price = item.Residue;
                    payment.PaidAction = this.GetDAO<PaidActionDAO>().GetById(item.Id);
                    this.GetDAO<PaidActionTypeDAO>().GetById(item.PaidActionTypeId);
                    PaymentDoc.Payment.Add(payment);
                }
                else
                {
                    payment.Price = Residue;
                    payment.PaidAction = this.GetDAO<PaidActionDAO>().GetById(item.Id);
                    this.GetDAO<PaidActionTypeDAO>().GetById(item.PaidActionTypeId);
                    PaymentDoc.Payment.Add(payment);
                }

                // The document is saved again with the new operation; this save's result is not
                // checked, and the refresh then selects the new row.
                Save(false);
                RefreshPaymentCollection(PaymentCollection, PaymentDoc.Payment, payment);
                _openAddPaymentForm = false;
                OnPropertyChanged(() => PaymentCollection);

                if (PaymentDoc.Payment.Count > 0)
                {
                    IsReadOnlyForPaymentGroup = true;
                }
                else
                {
                    IsReadOnlyForPaymentGroup = false;
                }

                OnPropertyChanged(() => Residue);
                OnPropertyChanged(() => MoneySum);
            },
            new object[] {
                PersonNumber, 
                kbk
                }
            );
        }
        #endregion

        #region ToolBar
        /// <summary>
        /// A new command object is built on every read.
        /// </summary>
        private MyParentCommand AddPaymentCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.ClearAndCreateNavigate, OnAddPaidAction) { Caption = "Добавить операцию", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/add2_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/add2_16.png") };
            }
        }

        private MyParentCommand DeletePaymentCommand
        {
            get { return new MyParentCommand(MyParentCommandType.ClearAndCreateNavigate, DeletePayment) { Caption = "Удалить операцию", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/delete2_32.png"), SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/delete2_16.png") }; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Adds one bar; the add and delete commands are included only when the form is editable,
        /// so IsReadOnly must be set before this runs.
        /// </summary>
        protected void CreateToolPaymentBar()
        {
            BarModel paymentBar = new BarModel();
            PaymentBar.Add(paymentBar);
            if (!IsReadOnly)
            {
                paymentBar.Commands.Add(AddPaymentCommand);
                paymentBar.Commands.Add(DeletePaymentCommand);
            }
        }
        
        #endregion
        #region Validate&Save

        /// <summary>
        /// Gathers the entity validation errors for the document kind. For an unidentified document
        /// with a kind selected, it also requires KnownDate, and for index 0 the adjustment's KBK
        /// and OKATO. Index 0 relies on the adjustment that the UnknownPaymentTypeSelected setter
        /// creates on selecting it. Any error shows one warning listing each message on its own
        /// line and returns false.
        /// </summary>
        protected override bool IsValidate()
        {
            var validations = new List<DbValidationError>();
            if (type == TypePaymentDocument.KNOWN)
            {
                validations.AddRange(KnownPaymentClient.Validate((KnownPayment)PaymentDoc).ValidationErrors);
            }
            else
            {
                validations.AddRange(UnknownPaymentClient.Validate((UnknownPayment)PaymentDoc).ValidationErrors);
                if (unknownPaymentType != null)
                {
                    if (!((UnknownPayment)PaymentDoc).KnownDate.HasValue)
                    {
                        validations.Add(new DbValidationError("KnownDate", "Дата выяснения"));
                    }
                    if (unknownPaymentType == _listUnknownPaymentType[0])
                    {
                        if (((UnknownPayment)PaymentDoc).AdjustmentPayment.KBKAdjustment == null)
                        {
                            validations.Add(new DbValidationError("KBKAdjustment", "KBK"));
                        }
                        if (((UnknownPayment)PaymentDoc).AdjustmentPayment.OKATOAdjustment == null)
                        {
                            validations.Add(new DbValidationError("OKATOAdjustment", "OKATO"));
                        }
                    }
                }
            }
            if (validations.Count > 0)
            {
                string message = "Не заполнены обязательные поля формы:";
                foreach (var validation in validations)
                {
                    message = message + Environment.NewLine + validation.ErrorMessage;
                }
                _view.ShowMessage(message, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the KBK and validates. Unless the data came from the portal, it asks before saving
        /// a document whose number and amount match another document of the same owner. Grid prices
        /// are copied back onto payments by position, so the grid order must match
        /// PaymentDoc.Payment. Only an ApplicationException is reported, and the method then
        /// returns false.
        /// </summary>
        protected override bool Save(bool exit)
        {
            FillPaymentForSave();
            if (!IsValidate())
            {
                return false;
            }
            
            if (!fromEpgu)
            {
                // MoneySum must be non-null here; the check passes the person number, the document
                // number, the amount and this document's id.
                if (Client.GetEquelsPaymentByPersonNumber(PersonNumber, PaymentDoc.Number, PaymentDoc.MoneySum.Value, PaymentDoc.Id).Count > 0)
                {
                    if (_view.ShowMessage(string.Format("Найден платежный документ с номером {0} и суммой {1} по текущему владельцу.Продолжить?",
                        PaymentDoc.Number, PaymentDoc.MoneySum), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                    {
                        return false;
                    }
                }
            }
            try
            {
                // If the grid has fewer rows than the document has operations, GetItemAt throws
                // ArgumentOutOfRangeException, and the remaining operations keep their prices. For
                // example, three operations and two rows update only the first two.
                int i = 0;
                foreach (var item in PaymentDoc.Payment)
                {
                    try
                    {
                        item.Price = ((PaymentView)PaymentCollection.GetItemAt(i)).Price;
                        i++;
                    }
                    catch (ArgumentOutOfRangeException) { }
                }
                SaveChanges();
                // Model is rebuilt only after SaveChanges succeeds, and it is the value passed
                // with the finished event when exit is true.
                GiveViewAfterSave();
                if (exit)
                {
                    this.RaiseExecutionFinishedEvent(Model);
                }

                // Staying open marks the document saved, enlarges the form, and shows operations
                // for known documents or for unidentified ones with an adjustment.
                if (!exit)
                {
                    IsSave = true;
                    Height = 732;
                    if (PaymentDoc.GetType() == typeof(KnownPayment))
                    {
                        PaymentVisible = true;
                    }
                    else
                    {
                        if (((UnknownPayment)PaymentDoc).AdjustmentPayment != null)
                        {
                            PaymentVisible = true;
                        }
                    }
                }
            }
            catch (ApplicationException e)
            {
                var errorMessage = e.Message;
                // The message joins the exception and every inner exception on separate lines;
                // exceptions of other types propagate to the caller.
                for (var exc = e.InnerException; exc != null; exc = exc.InnerException)
                {
                    errorMessage += Environment.NewLine + exc.Message;
                }
                _view.ShowMessage("Невозможно сохранить запись: " + errorMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Loaded once by the constructor from PaymentGroupDAO.
        /// </summary>
        private System.Collections.Generic.List<IS.DaldeNia.Platform.Core.Data.PaymentGroup> _listPaymentGroup;
        /// <summary>
        /// Set only by the portal path of the constructor; Save then skips the duplicate prompt.
        /// </summary>
        public bool fromEpgu = false;
        public bool knownnPaymentEnabled = false;
        private bool _isVisibleSaveButton;
        private IS.DaldeNia.UI.Payment.Views.IPaymentEdit _viewPaidActionType;
        /// <summary>
        /// Set in add mode from properties[1] and by ReloadAndFillPayment; IsValidate,
        /// GiveViewAfterSave and EditFormProperties branch on it.
        /// </summary>
        private IS.DaldeNia.Core.Data.Enum.TypePaymentDocument type;
        /// <summary>
        /// Set from properties[4] on the fine path; true halves the fine.
        /// </summary>
        private bool isHalfPayment = false;
        private bool _isReadOnlyForPaymentGroup;
        private bool _paymentVisible;
        /// <summary>
        /// MoneySum ignores assignments while this is true; OnAddPaidAction clears it after
        /// attaching an operation.
        /// </summary>
        private bool _openAddPaymentForm;
        private bool _isSave;
        private int _height;
        private IS.DaldeNia.Platform.Core.Data.KBK _knownKBK;
        private IS.DaldeNia.Platform.Core.Data.PaymentGroup _knownKBKGroup;
        private IS.DaldeNia.Platform.Core.Data.KBK _unknownKBK;
        private IS.DaldeNia.Platform.Core.Data.PaymentGroup _unknownKBKGroup;
        private string _personName;
        private string _personAddress;
        private int _selectedTab;
        private bool unknownnPaymentEnabled = false;
        private bool unknownDateEnabled = false;
        /// <summary>
        /// Null means no kind is chosen; otherwise it holds one of the entries of
        /// _listUnknownPaymentType.
        /// </summary>
        private string unknownPaymentType = null;

        private string _backgroundColor;
    }
}

/*
 * Backs the edit form for a ClaimCheck receipt. When a record is being created it takes the next
 * payment number after the largest one stored. It fills the bank details from Options and the
 * district and bank branch from the state that ClaimStateProvider remembers, then builds the
 * unique number from the payment number and district. Getters in create mode write these defaults
 * into the model as they are read. Setting the district or branch also updates claimState, which
 * SaveAndExit stores before the record itself is saved.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.NSI.ViewModels.ClaimStateManager;
using IS.DaldeNia.UI.Payment.Views;
using IS.DaldeNia.UI.Payment.Infrostructure;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.DAL.NSI;

namespace IS.DaldeNia.UI.Payment.ViewModels
{
    public class ClaimCheckEditViewModel : AbstractEditViewModel<ClaimCheck, ClaimCheckDAO, IEditView>
    {
        private ClaimState claimState;

        private IClaimChecEditView _view;

        ClaimStateProvider claimProvider = new ClaimStateProvider();
        public ClaimCheckEditViewModel(ExecuteType executeType, ClaimCheck item, IClaimChecEditView view)
            : base(executeType, item, view)
        {
            _view = view;

            // claimState must be loaded before the RayonNumber getter runs below, since that
            // getter reads it.
            claimState = claimProvider.GetState();
            // This must run before the unique number is built, because that call reads
            // PaymentNumber.Value; in create mode the payment number is always set by this point.
            SetMaxNumberPayment();
            if (_executeType == ExecuteType.Create)
            {
                // In create mode this getter also copies the remembered district into
                // Model.RayonNumber when one exists. For example, payment number 42 with district
                // 3 gives the number computed from 42 and "3".
                if (RayonNumber != null)
                {
                    Model.UniqueNumberKV = BarCodeGenerator.CalculateUnicNumberKV(Model.PaymentNumber.Value, RayonNumber.ToString());
                }

                Model.OperationDate = DateTime.Now;
            }
            if (_executeType != ExecuteType.Create)
            {
                // Only existing records start with IsAlaudPrint set.
                IsAlaudPrint = true;
            }

            // Loads the code of every BIC record once, when the view model is built.
            ListBIC = GetDAO<BicDAO>().GetAll().Select(x => x.Code).ToList();
        }

        #region Properties
        public bool IsAlaudPrint { get; set; }
        public string BankName
        {
            get
            {
                // In create mode the getter overwrites the model with the configured bank name on
                // each read, so the model holds the default without any explicit write. The other
                // bank-detail getters below follow the same pattern.
                if (_executeType == ExecuteType.Create)
                {
                    Model.BankName = Options.Bank;
                    return Model.BankName;
                }
                return Model.BankName;
            }
            set { Model.BankName = value; }
        }
        public string CorrespAcc
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {
                    Model.CorrespAcc = Options.BankAccount;
                    return Model.CorrespAcc;
                }
                return Model.CorrespAcc;
            }
            set { Model.CorrespAcc = value; }
        }
        public string Bik
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {

                    Model.BIK = Options.BIK;
                    return Model.BIK;
                }
                return Model.BIK;
            }
            set 
            {
                // The bank lookup runs only for a non-blank code that differs from the stored one,
                // so re-entering the same code asks nothing.
                if (!string.IsNullOrWhiteSpace(value) && Model.BIK != value)
                {
                    var bankName = GetDAO<BicDAO>().GetBankByCode(value);
                    // An empty bank name is filled silently; an existing one is replaced only if
                    // the user answers Yes.
                    if (string.IsNullOrWhiteSpace(BankName))
                    {
                        BankName = bankName;
                    }
                    else
                    {
                        if (_view.ShowMessage(string.Format("Изменить наименование банка на \"{0}\"?", bankName), "Внимание",
                                                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
                            BankName = bankName;
                    }
                }
                // The code is stored even when it is blank, and both properties are announced
                // because the bank name may have changed above.
                Model.BIK = value;
                OnPropertyChanged("BankName");
                OnPropertyChanged("Bik");
            }
        }
        public string Accaunt
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {

                    Model.AccauntRecipient = Options.BankAccount;
                    return Model.AccauntRecipient;

                }
                return Model.AccauntRecipient;
            }
            set { Model.AccauntRecipient = value; }
        }
        public string Inn
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {
                    Model.INN = Options.INN;
                    return Model.INN;
                }
                return Model.INN;
            }
            set { Model.INN = value; }
        }
        public string Kpp
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {
                    Model.KPP = Options.KPP;
                    return Model.KPP;
                }
                return Model.KPP;
            }
            set { Model.KPP = value; }
        }
        public int? RayonNumber
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {
                    if (claimState.RayonNumber != null)
                    {
                        Model.RayonNumber = claimState.RayonNumber.ToString();
                    }
                    // Returns the remembered district, which may be null; the model is updated
                    // only when it is not.
                    return claimState.RayonNumber;
                }
                else
                {
                    // For existing records the stored district text must parse as an integer,
                    // otherwise this throws.
                    return int.Parse(Model.RayonNumber);    
                }
            }
            set
            {
                // A null value becomes an empty string here, and parsing it throws before the model
                // changes, so clearing the district is not supported: the old district stays.
                // Writing back into claimState makes this district the remembered default for the
                // next receipt once the state is saved.
                claimState.RayonNumber = int.Parse(value.ToString());
                Model.RayonNumber = value.ToString();
                // After a successful parse this is always non-null, so the unique number is
                // rebuilt for the new district.
                if (claimState.RayonNumber != null)
                {
                    Model.UniqueNumberKV = BarCodeGenerator.CalculateUnicNumberKV(Model.PaymentNumber.Value, claimState.RayonNumber.ToString());
                }

            }
        }
        public int? Po_Bank
        {
            get
            {
                if (_executeType == ExecuteType.Create)
                {
                    if (claimState.PO_Bank != null)
                    {
                        Model.POBank = claimState.PO_Bank.ToString();
                    }
                    
                    // Works like the district getter: the remembered branch may be null, and the
                    // model is written only when it is not.
                    return claimState.PO_Bank;
                }
                else
                {
                    return int.Parse(Model.POBank);
                }
                
            }
            set
            {
                // As with the district setter, the parse throws on null, leaving claimState and
                // the model unchanged.
                claimState.PO_Bank = int.Parse(value.ToString());
                Model.POBank = value.ToString();
            }
        }

        public List<string> ListBIC { get; set; }

        #endregion

        #region Methods
        public void SelectPersona()
        {
            // Opens a modal person picker; the callback reloads the chosen person by id before
            // copying the name and address.
            _view.SelectPersonDataForm.Execute(DataFormExecuteType.ModalSelect, new AfterExecuteAction<PersonView>(item =>
            {
                PersonView person = GetDAO<PersonViewDAO>().GetById(item.Id);
                Model.PersonName = person.Name;
                Model.PersonAdres = person.Address;

                // The passport number is filled only for a recognised 10-digit passport; otherwise
                // the previous value stays.
                if (PersonIdentityIsPassport(person))
                {
                    Model.PersonPassportNumber = ReportHelper.GetNumbers(person.IdentityDocument);
                }
            }), null);
        }

        
        protected override void SaveAndExit()
        {
            // Rejects dates on or before DateHelper.TaltatorBeginDate and returns before anything
            // is stored, including the remembered state.
            if (Model.OperationDate <=  DateHelper.TaltatorBeginDate)
            {
                MdiManager.ShowMessage("Некорректная дата выдачи квитанции.");
                return;
            }

            
            Model.Inspector_Id = Platform.DAL.Common.Current.Inspector.Id;

            // The remembered district and branch are written before the base save runs.
            claimProvider.SaveState(claimState);
            base.SaveAndExit();

        }
        static bool IsLengthPasport10(PersonView personView)
        {
            return ReportHelper.GetNumbers(personView.IdentityDocument).Length == 10;
        }
        static bool PersonIdentityIsPassport(PersonView personView)
        {
            // The blank check comes first, so the type check never calls ToUpper on a null
            // document.
            if (!string.IsNullOrWhiteSpace(personView.IdentityDocument) && PersonIdentityType_IsPassport(personView) && IsLengthPasport10(personView))
            {
                return true;
            }
            return false;
        }
        static bool PersonIdentityType_IsPassport(PersonView personView)
        {
            // ToUpper makes the match case-insensitive, and the text can appear anywhere in the
            // document string.
            return personView.IdentityDocument.ToUpper().Contains("ПАСПОРТ ГРАЖДАНИНА РФ") ||
                                    personView.IdentityDocument.ToUpper().Contains("ПАСПОРТ ГРАЖДАНИНА СССР");
                                 
        }
        void SetMaxNumberPayment()
        {
            // Reads the largest payment number across all ClaimCheck rows, which is null when
            // there are none. The query runs in every mode but is used only on create: an empty
            // table gives 1, and a maximum of 41 gives 42.
            long? maxPaymentNumber = Client._unitOfWork.DbSet<ClaimCheck>().Max(e => e.PaymentNumber);
            if (_executeType == ExecuteType.Create)
            {
                if (maxPaymentNumber == null)
                {
                    Model.PaymentNumber = 1;
                }
                else
                {
                    Model.PaymentNumber = maxPaymentNumber + 1;
                }
            }
        }
       
        #endregion
    }
}

namespace IS.DaldeNia.UI.Payment.WinForms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using BarcodeLib;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.DAL.Payment;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.DAL.Common;
    using IS.DaldeNia.UI.Common;
    using IS.DaldeNia.UI.Common.Helpers;
    using IS.DaldeNia.UI.Common.ViewModels;
    using IS.DaldeNia.UI.Common.WinControls;
    using IS.DaldeNia.UI.NSI.WinForms;
    using IS.DaldeNia.UI.Payment.Infrostructure;
    using IS.DaldeNia.UI.Payment.ViewModels;
    using IS.DaldeNia.UI.Payment.Views;

    /// <summary>
    /// Receipt with a barcode: edits a ClaimCheck and prints it through a Word template. Record
    /// fields go through modelBindingSource; bank details and print permission go through
    /// VMBindingSource.
    /// </summary>
    public class ClaimCheckEditWinForm : FakeClaimCheckEditWinForm, IClaimChecEditView
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource modelBindingSource;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private IS.DaldeNia.UI.Common.WinControls.EditFormButtonsControl editFormButtonsControl1;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbContractNumber;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbPassport;
        private IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit currentDateEdit2;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit teRayonNumber;
        private System.Windows.Forms.BindingSource VMBindingSource;
        private IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit tbContractData;
        private DevExpress.XtraEditors.CalcEdit tbSummaRub;
        private DevExpress.XtraEditors.DateEdit dateEdit1;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbAdres;
        private DevExpress.XtraEditors.ButtonEdit tbFIO;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbKVUin;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tePoBank;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbPersonUIN;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbOKTMO;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbKBK;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbKPP;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbAccaunt;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbInn;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbBankName;
        private DevExpress.XtraEditors.ComboBoxEdit comboOKTMO;
        private DevExpress.XtraEditors.ComboBoxEdit comboKBK;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit tbPaymentGroup;
        public DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem3;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem4;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem1;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit dataTextEdit3;
        public IS.DaldeNia.UI.Common.WinControls.DataTextEdit dataTextEdit2;
        private IS.DaldeNia.UI.Common.WinControls.DataTextEdit dataTextEdit1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraEditors.ComboBoxEdit tbBIK;

        public ClaimCheckEditWinForm() 
        {
            InitializeComponent();
            // Focus starts on the payer name.
            this.tbFIO.Select();

            var unitOfWork = new UnitOfWork(false);
            var allKbk = new KbkDAO(unitOfWork).GetAll();
            var codeNoteList = allKbk.Select(e => e.CodeNote).ToList();
            this.comboKBK.Properties.Items.AddRange(codeNoteList);
            // The default KBK is the first one flagged IsDefault with PaymentGroup_Id 3. If there
            // is none, the combo stays unselected.
            var selectedKbk = allKbk.FirstOrDefault(e => e.IsDefault && e.PaymentGroup_Id == 3);
            if (selectedKbk != null)
            {
                var kbkItemText = codeNoteList.FirstOrDefault(e => e == selectedKbk.CodeNote);
                // SelectedValueChanged fires here, but _viewModel is still null, so the model is
                // not touched. CreateEditViewModel copies the choice later.
                this.comboKBK.SelectedItem = kbkItemText;
            }

            var okatoDao = new OkatoDAO(unitOfWork);
            var okatoList = okatoDao.GetAll().Select(e => e.CodeNote).ToList();
            this.comboOKTMO.Properties.Items.AddRange(okatoList);
            // Only the first default OKATO entry for the current inspectorate is preselected.
            var currentOkato = okatoDao.GetDefaultByInspectorateId(Current.Inspectorate_Id).FirstOrDefault();
            if (currentOkato != null)
            {
                var okatoItemText = okatoList.FirstOrDefault(e => e == currentOkato.CodeNote);
                this.comboOKTMO.SelectedItem = okatoItemText;
            }
            
        }

        protected override IAbstractEditViewModel<ClaimCheck> CreateEditViewModel(ExecuteType executeType, ClaimCheck item, params object[] properties)
        {
            ClaimCheckEditViewModel model = new ClaimCheckEditViewModel(executeType, item, this);
            // A read-only model locks every editor in the layout.
            this.layoutControl1.OptionsView.IsReadOnly = model.IsReadOnly ? DefaultBoolean.True : DefaultBoolean.False;
            this.editFormButtonsControl1.ViewModel = model;
            this.modelBindingSource.DataSource = model.Model;
            this.VMBindingSource.DataSource = model;
            
            // Only an empty KBK is taken from the combo, so an existing record keeps its own
            // value.
            if (string.IsNullOrWhiteSpace(model.Model.KBK))
            {
                model.Model.KBK = ReportHelper.GetRoundNumbers(this.comboKBK.Text);
            }

            if (string.IsNullOrWhiteSpace(model.Model.OKTMO))
            {
                // The entry is matched by its full CodeNote text, and the record takes that
                // entry's Code. No match leaves OKTMO empty.
                var okato = new OkatoDAO(new UnitOfWork(false)).GetAll().FirstOrDefault(e => e.CodeNote == this.comboOKTMO.Text);
                if (okato != null)
                {
                    model.Model.OKTMO = okato.Code;
                    
                }
            }
            // The BIC choices come from the view model.
            this.tbBIK.Properties.Items.AddRange(model.ListBIC);
            return model;
        }

        /// <summary>
        /// Вызов окна поиска
        /// </summary>
        private void tbFIO_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the ellipsis button opens the person search.
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                (this._viewModel as ClaimCheckEditViewModel).SelectPersona();
            }
        }

        public IExecutableDataForm<PersonView> SelectPersonDataForm
        {
            // A new selection form is created on every read.
            get { return new SelectedPersonDataWinForm(); }
        }

        /// <summary>
        /// Печать отчета
        /// </summary>
        private void PrintReport()
        {
            object objApp = null;
            try
            {
                // All checks return before Word is opened, so these paths leave nothing to
                // release.
                if (string.IsNullOrWhiteSpace(this.tbSummaRub.Text))
                {
                    MdiManager.ShowMessage("Не заполнено поле сумма.");
                    return;
                }
                // PO bank must be non-empty and not "0", because it is parsed as an int for the
                // barcode.
                if (this.tePoBank.Text == null || this.tePoBank.Text == "0" || string.IsNullOrWhiteSpace(this.tePoBank.Text))
                {
                    MdiManager.ShowMessage("Не заполнено значение ПО Банка.");
                    return;
                }

                // Template type "2" cannot be printed; the user is warned and nothing is opened.
                if (ClientOptionManager.TemplatesType == "2")
                {
                    MdiManager.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice,"Внимание!",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning); // Показать предупреждение
                    return;
                }
                
                objApp = WordHelper.OpenWorkbook();
                object objBook = WordHelper.GetDoc(PrintTypeConsts.PrintReceiptKVBarCode, ref objApp, null, true);

                if (ClientOptionManager.TemplatesType == "2" && objBook == null)
                {
                    return;
                }
                // The template holds two copies of the receipt, with fields suffixed 1 and 2. Both
                // get the same values, so add any new field to both.
                WordHelper.SetTemplate(objBook, objApp, "CONTRACT_DATA1", this.tbContractData.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "INSPECTORATE_LONG1", Current.Inspectorate.LongPrintName);
                
                WordHelper.SetTemplate(objBook, objApp, "INN1", this.tbInn.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "KPP1", this.tbKPP.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "OKTMO1", this.tbOKTMO.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "ACCAUNT1", this.tbAccaunt.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "BANC_NAME1", this.tbBankName.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "BIK1", this.tbBIK.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "FIO1", this.tbFIO.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "ADRES1", this.tbAdres.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "PAYMENT_GROUP1", this.tbPaymentGroup.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "UNIC_NUMBER_KV1", this.tbKVUin.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "KBK1", this.tbKBK.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "SUMMA1", this.tbSummaRub.Text.Trim());

                // The UIN is rebuilt from the passport text at print time, not taken from
                // tbPersonUIN.
                WordHelper.SetTemplate(objBook, objApp, "UIN1", UinGenerator.GeneratePersonUin("Ъ00065101" + this.tbPassport.Text));
                WordHelper.SetTemplate(objBook, objApp, "CONTRACT_NUMBER1", this.tbContractNumber.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "UNIC_NUMBER_KV1", this.tbKVUin.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "REGION_NAME1", Current.Region.Name);
                WordHelper.SetTemplate(objBook, objApp, "DATETIME_NOW1", DateTime.Now.ToShortDateString());


                WordHelper.SetTemplate(objBook, objApp, "CONTRACT_DATA2", this.tbContractData.Text);
                WordHelper.SetTemplate(objBook, objApp, "INSPECTORATE_LONG2", Current.Inspectorate.LongPrintName);
                WordHelper.SetTemplate(objBook, objApp, "INN2", this.tbInn.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "KPP2", this.tbKPP.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "OKTMO2", this.tbOKTMO.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "ACCAUNT2", this.tbAccaunt.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "BANC_NAME2", this.tbBankName.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "BIK2", this.tbBIK.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "FIO2", this.tbFIO.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "ADRES2", this.tbAdres.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "PAYMENT_GROUP2", this.tbPaymentGroup.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "UNIC_NUMBER_KV2", this.tbKVUin.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "KBK2", this.tbKBK.Text.Trim());
                WordHelper.SetTemplate(objBook, objApp, "SUMMA2", this.tbSummaRub.Text.Trim());

                WordHelper.SetTemplate(objBook, objApp, "UIN2", UinGenerator.GeneratePersonUin("Ъ00065101" + this.tbPassport.Text));
                WordHelper.SetTemplate(objBook, objApp, "CONTRACT_NUMBER2", this.tbContractNumber.Text);

                WordHelper.SetTemplate(objBook, objApp, "UNIC_NUMBER_KV2", this.tbKVUin.Text);

                WordHelper.SetTemplate(objBook, objApp, "REGION_NAME2", Current.Region.Name);
                WordHelper.SetTemplate(objBook, objApp, "DATETIME_NOW2", DateTime.Now.ToShortDateString());

                // The amount goes in as Summa × 100, so 12.5 gives 1250. KBK is zero-padded to 20
                // digits and OKTMO to 11, so "45000000" becomes "00045000000". Text that fails to
                // parse throws and lands in the catch below.
                var barCod = BarCodeGenerator.GenerateBarKodeNumber(Convert.ToDouble(this.tbSummaRub.Text) * 100, Convert.ToInt64(this._viewModel.Model.PaymentNumber),
                                                                    this.tbKBK.Text.Trim().PadLeft(20, '0'),
                                                                    this.tbOKTMO.Text.Trim().PadLeft(11, '0'),
                                                                    this.teRayonNumber.Text.Trim(),
                                                                    int.Parse(this.tePoBank.Text));

                // The image and its caption use the same barcode string.
                WordHelper.SetTemplate(objBook, objApp, "BAR_COD", BarCodeGenerator.GenerateBarCodeImage(barCod, TYPE.CODE128A, 750, 140));
                WordHelper.SetTemplate(objBook, objApp, "BAR_CODE_LABEL", barCod);

                WordHelper.ReleaseWord(objApp);
            }
            catch (Exception e)
            {
                // Word is released without the unfinished document.
                WordHelper.ReleaseWord(objApp, false);
                // The error text is appended with no separator.
                MdiManager.ShowMessage("Ошибка печати." + e.Message);
            }
        }

        #region Выбор КБК и ОКТМО

        private void comboOKTMO_SelectedValueChanged(object sender, EventArgs e)
        {
            // This handler also fires from the constructor before a view model exists; the guard
            // skips that call.
            if (this._viewModel != null)
            {
                this._viewModel.Model.OKTMO = ReportHelper.GetRoundNumbers(this.comboOKTMO.Text);
            }
        }

        private void comboKBK_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this._viewModel != null)
            {
                this._viewModel.Model.KBK = ReportHelper.GetRoundNumbers(this.comboKBK.Text);
            }
        }
        #endregion

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            this.PrintReport();
        }

        private void tbPassport_EditValueChanged(object sender, EventArgs e)
        {
            // The UIN is regenerated only when the trimmed text is exactly 10 characters, matching
            // the \d{10} mask. Any other input keeps the previous PersonUin.
            if (!string.IsNullOrWhiteSpace(this.tbPassport.Text) && this.tbPassport.Text.Trim().Length == 10)
            {
                this._viewModel.Model.PersonUin = UinGenerator.GeneratePersonUin("Ъ00065101" + this.tbPassport.Text.Trim());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The masks set here match the barcode: PO bank 4 digits, KBK up to 20, OKTMO up to 11,
        /// passport 10. The print button's Enabled follows the view model's IsAlaudPrint.
        /// </summary>
        private void InitializeComponent()
        {
            this.VMBindingSource = new System.Windows.Forms.BindingSource();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.dataTextEdit3 = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.dataTextEdit2 = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.modelBindingSource = new System.Windows.Forms.BindingSource();
            this.dataTextEdit1 = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.comboKBK = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboOKTMO = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tbBankName = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbInn = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbAccaunt = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbKPP = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbKBK = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbOKTMO = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbPersonUIN = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tePoBank = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbKVUin = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbAdres = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbFIO = new DevExpress.XtraEditors.ButtonEdit();
            this.tbContractData = new IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit();
            this.tbPaymentGroup = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbSummaRub = new DevExpress.XtraEditors.CalcEdit();
            this.dateEdit1 = new DevExpress.XtraEditors.DateEdit();
            this.teRayonNumber = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.currentDateEdit2 = new IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit();
            this.tbPassport = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.tbContractNumber = new IS.DaldeNia.UI.Common.WinControls.DataTextEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleLabelItem3 = new DevExpress.XtraLayout.SimpleLabelItem();
            this.simpleLabelItem4 = new DevExpress.XtraLayout.SimpleLabelItem();
            this.simpleLabelItem5 = new DevExpress.XtraLayout.SimpleLabelItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            this.simpleLabelItem1 = new DevExpress.XtraLayout.SimpleLabelItem();
            this.layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            this.editFormButtonsControl1 = new IS.DaldeNia.UI.Common.WinControls.EditFormButtonsControl();
            this.tbBIK = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.VMBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboKBK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOKTMO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBankName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccaunt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKPP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKBK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOKTMO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPersonUIN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePoBank.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKVUin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAdres.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFIO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractData.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPaymentGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSummaRub.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRayonNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDateEdit2.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDateEdit2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBIK.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton1
            // 
            this.simpleButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.simpleButton1.Appearance.ForeColor = System.Drawing.Color.FromArgb(32, 31, 53);
            this.simpleButton1.Appearance.Options.UseForeColor = true;
            this.simpleButton1.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.VMBindingSource, "IsAlaudPrint", true));
            this.simpleButton1.Location = new System.Drawing.Point(422, 489);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(92, 22);
            this.simpleButton1.StyleController = this.layoutControl1;
            this.simpleButton1.TabIndex = 46;
            this.simpleButton1.Text = "Печать";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.dataTextEdit3);
            this.layoutControl1.Controls.Add(this.dataTextEdit2);
            this.layoutControl1.Controls.Add(this.dataTextEdit1);
            this.layoutControl1.Controls.Add(this.comboKBK);
            this.layoutControl1.Controls.Add(this.comboOKTMO);
            this.layoutControl1.Controls.Add(this.tbBankName);
            this.layoutControl1.Controls.Add(this.tbInn);
            this.layoutControl1.Controls.Add(this.tbAccaunt);
            this.layoutControl1.Controls.Add(this.tbKPP);
            this.layoutControl1.Controls.Add(this.tbKBK);
            this.layoutControl1.Controls.Add(this.tbOKTMO);
            this.layoutControl1.Controls.Add(this.tbPersonUIN);
            this.layoutControl1.Controls.Add(this.tePoBank);
            this.layoutControl1.Controls.Add(this.tbKVUin);
            this.layoutControl1.Controls.Add(this.tbAdres);
            this.layoutControl1.Controls.Add(this.tbFIO);
            this.layoutControl1.Controls.Add(this.tbContractData);
            this.layoutControl1.Controls.Add(this.tbPaymentGroup);
            this.layoutControl1.Controls.Add(this.tbSummaRub);
            this.layoutControl1.Controls.Add(this.dateEdit1);
            this.layoutControl1.Controls.Add(this.teRayonNumber);
            this.layoutControl1.Controls.Add(this.currentDateEdit2);
            this.layoutControl1.Controls.Add(this.tbPassport);
            this.layoutControl1.Controls.Add(this.tbContractNumber);
            this.layoutControl1.Controls.Add(this.tbBIK);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1297, 217, 250, 350);
            this.layoutControl1.Padding = new System.Windows.Forms.Padding(10);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(684, 483);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // dataTextEdit3
            // 
            this.dataTextEdit3.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "CorrespAcc", true));
            this.dataTextEdit3.Location = new System.Drawing.Point(107, 372);
            this.dataTextEdit3.Name = "dataTextEdit3";
            this.dataTextEdit3.Properties.Mask.EditMask = "\\d{1,11}";
            this.dataTextEdit3.Size = new System.Drawing.Size(565, 20);
            this.dataTextEdit3.StyleController = this.layoutControl1;
            this.dataTextEdit3.TabIndex = 48;
            // 
            // dataTextEdit2
            // 
            this.dataTextEdit2.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "ChargeUIN", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dataTextEdit2.Location = new System.Drawing.Point(142, 180);
            this.dataTextEdit2.Name = "dataTextEdit2";
            this.dataTextEdit2.Properties.Mask.EditMask = "\\w{20}";
            this.dataTextEdit2.Size = new System.Drawing.Size(530, 20);
            this.dataTextEdit2.StyleController = this.layoutControl1;
            this.dataTextEdit2.TabIndex = 48;
            // 
            // modelBindingSource
            // 
            this.modelBindingSource.DataSource = typeof(IS.DaldeNia.Core.Data.ClaimCheck);
            // 
            // dataTextEdit1
            // 
            this.dataTextEdit1.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PersAcc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.dataTextEdit1.Location = new System.Drawing.Point(133, 300);
            this.dataTextEdit1.Name = "dataTextEdit1";
            this.dataTextEdit1.Properties.Mask.EditMask = "\\d{10}";
            this.dataTextEdit1.Size = new System.Drawing.Size(539, 20);
            this.dataTextEdit1.StyleController = this.layoutControl1;
            this.dataTextEdit1.TabIndex = 47;
            // 
            // comboKBK
            // 
            this.comboKBK.Location = new System.Drawing.Point(64, 60);
            this.comboKBK.Name = "comboKBK";
            this.comboKBK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboKBK.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.comboKBK.Size = new System.Drawing.Size(222, 20);
            this.comboKBK.StyleController = this.layoutControl1;
            this.comboKBK.TabIndex = 14;
            this.comboKBK.SelectedValueChanged += new System.EventHandler(this.comboKBK_SelectedValueChanged);
            // 
            // comboOKTMO
            // 
            this.comboOKTMO.Location = new System.Drawing.Point(64, 36);
            this.comboOKTMO.Name = "comboOKTMO";
            this.comboOKTMO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboOKTMO.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.comboOKTMO.Size = new System.Drawing.Size(222, 20);
            this.comboOKTMO.StyleController = this.layoutControl1;
            this.comboOKTMO.TabIndex = 13;
            this.comboOKTMO.SelectedValueChanged += new System.EventHandler(this.comboOKTMO_SelectedValueChanged);
            // 
            // tbBankName
            // 
            this.tbBankName.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "BankName", true));
            this.tbBankName.Location = new System.Drawing.Point(107, 348);
            this.tbBankName.Name = "tbBankName";
            this.tbBankName.Size = new System.Drawing.Size(565, 20);
            this.tbBankName.StyleController = this.layoutControl1;
            this.tbBankName.TabIndex = 13;
            // 
            // tbInn
            // 
            this.tbInn.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "Inn", true));
            this.tbInn.Location = new System.Drawing.Point(107, 420);
            this.tbInn.Name = "tbInn";
            this.tbInn.Size = new System.Drawing.Size(231, 20);
            this.tbInn.StyleController = this.layoutControl1;
            this.tbInn.TabIndex = 16;
            // 
            // tbAccaunt
            // 
            this.tbAccaunt.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "Accaunt", true));
            this.tbAccaunt.EditValue = "";
            this.tbAccaunt.Location = new System.Drawing.Point(438, 396);
            this.tbAccaunt.Name = "tbAccaunt";
            this.tbAccaunt.Size = new System.Drawing.Size(234, 20);
            this.tbAccaunt.StyleController = this.layoutControl1;
            this.tbAccaunt.TabIndex = 18;
            // 
            // tbKPP
            // 
            this.tbKPP.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "Kpp", true));
            this.tbKPP.Location = new System.Drawing.Point(438, 420);
            this.tbKPP.Name = "tbKPP";
            this.tbKPP.Properties.Mask.EditMask = "\\d*";
            this.tbKPP.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbKPP.Size = new System.Drawing.Size(234, 20);
            this.tbKPP.StyleController = this.layoutControl1;
            this.tbKPP.TabIndex = 17;
            // 
            // tbKBK
            // 
            this.tbKBK.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "KBK", true));
            this.tbKBK.Location = new System.Drawing.Point(438, 444);
            this.tbKBK.Name = "tbKBK";
            this.tbKBK.Properties.Mask.EditMask = "\\d{1,20}";
            this.tbKBK.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbKBK.Size = new System.Drawing.Size(234, 20);
            this.tbKBK.StyleController = this.layoutControl1;
            this.tbKBK.TabIndex = 15;
            // 
            // tbOKTMO
            // 
            this.tbOKTMO.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "OKTMO", true));
            this.tbOKTMO.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "OKTMO", true));
            this.tbOKTMO.Location = new System.Drawing.Point(107, 444);
            this.tbOKTMO.Name = "tbOKTMO";
            this.tbOKTMO.Properties.Mask.EditMask = "\\d{1,11}";
            this.tbOKTMO.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbOKTMO.Size = new System.Drawing.Size(231, 20);
            this.tbOKTMO.StyleController = this.layoutControl1;
            this.tbOKTMO.TabIndex = 14;
            // 
            // tbPersonUIN
            // 
            this.tbPersonUIN.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PersonUin", true));
            this.tbPersonUIN.Location = new System.Drawing.Point(434, 276);
            this.tbPersonUIN.Name = "tbPersonUIN";
            this.tbPersonUIN.Properties.Mask.EditMask = "\\w{20}";
            this.tbPersonUIN.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbPersonUIN.Size = new System.Drawing.Size(238, 20);
            this.tbPersonUIN.StyleController = this.layoutControl1;
            this.tbPersonUIN.TabIndex = 12;
            // 
            // tePoBank
            // 
            this.tePoBank.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "Po_Bank", true));
            this.tePoBank.Location = new System.Drawing.Point(511, 132);
            this.tePoBank.Name = "tePoBank";
            this.tePoBank.Properties.Mask.EditMask = "\\d{4}";
            this.tePoBank.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tePoBank.Size = new System.Drawing.Size(161, 20);
            this.tePoBank.StyleController = this.layoutControl1;
            this.tePoBank.TabIndex = 7;
            // 
            // tbKVUin
            // 
            this.tbKVUin.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "UniqueNumberKV", true));
            this.tbKVUin.Enabled = false;
            this.tbKVUin.Location = new System.Drawing.Point(180, 12);
            this.tbKVUin.Name = "tbKVUin";
            this.tbKVUin.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.tbKVUin.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.tbKVUin.Properties.Appearance.Options.UseBackColor = true;
            this.tbKVUin.Properties.Appearance.Options.UseForeColor = true;
            this.tbKVUin.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbKVUin.Properties.ReadOnly = true;
            this.tbKVUin.Size = new System.Drawing.Size(106, 20);
            this.tbKVUin.StyleController = this.layoutControl1;
            this.tbKVUin.TabIndex = 10;
            // 
            // tbAdres
            // 
            this.tbAdres.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PersonAdres", true));
            this.tbAdres.Location = new System.Drawing.Point(133, 252);
            this.tbAdres.Name = "tbAdres";
            this.tbAdres.Size = new System.Drawing.Size(539, 20);
            this.tbAdres.StyleController = this.layoutControl1;
            this.tbAdres.TabIndex = 10;
            // 
            // tbFIO
            // 
            this.tbFIO.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PersonName", true));
            this.tbFIO.Location = new System.Drawing.Point(133, 228);
            this.tbFIO.Name = "tbFIO";
            this.tbFIO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tbFIO.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbFIO.Size = new System.Drawing.Size(539, 20);
            this.tbFIO.StyleController = this.layoutControl1;
            this.tbFIO.TabIndex = 9;
            this.tbFIO.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.tbFIO_ButtonClick);
            // 
            // tbContractData
            // 
            this.tbContractData.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "ContractDate", true));
            this.tbContractData.EditValue = null;
            this.tbContractData.Location = new System.Drawing.Point(334, 132);
            this.tbContractData.Name = "tbContractData";
            this.tbContractData.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.tbContractData.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tbContractData.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.tbContractData.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.tbContractData.Properties.MinValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.tbContractData.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.tbContractData.Size = new System.Drawing.Size(120, 20);
            this.tbContractData.StyleController = this.layoutControl1;
            this.tbContractData.TabIndex = 34;
            // 
            // tbPaymentGroup
            // 
            this.tbPaymentGroup.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PaymentGroup", true));
            this.tbPaymentGroup.Location = new System.Drawing.Point(142, 108);
            this.tbPaymentGroup.Name = "tbPaymentGroup";
            this.tbPaymentGroup.Size = new System.Drawing.Size(530, 20);
            this.tbPaymentGroup.StyleController = this.layoutControl1;
            this.tbPaymentGroup.TabIndex = 10;
            // 
            // tbSummaRub
            // 
            this.tbSummaRub.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "Summa", true));
            this.tbSummaRub.Location = new System.Drawing.Point(541, 156);
            this.tbSummaRub.Name = "tbSummaRub";
            this.tbSummaRub.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tbSummaRub.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbSummaRub.Size = new System.Drawing.Size(131, 20);
            this.tbSummaRub.StyleController = this.layoutControl1;
            this.tbSummaRub.TabIndex = 11;
            // 
            // dateEdit1
            // 
            this.dateEdit1.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "OperationDate", true));
            this.dateEdit1.EditValue = null;
            this.dateEdit1.Location = new System.Drawing.Point(142, 156);
            this.dateEdit1.Name = "dateEdit1";
            this.dateEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dateEdit1.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.dateEdit1.Properties.Mask.EditMask = "";
            this.dateEdit1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.dateEdit1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.dateEdit1.Size = new System.Drawing.Size(116, 20);
            this.dateEdit1.StyleController = this.layoutControl1;
            this.dateEdit1.TabIndex = 14;
            // 
            // teRayonNumber
            // 
            this.teRayonNumber.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "RayonNumber", true));
            this.teRayonNumber.Location = new System.Drawing.Point(605, 12);
            this.teRayonNumber.Name = "teRayonNumber";
            this.teRayonNumber.Properties.Mask.EditMask = "\\d{1,3}";
            this.teRayonNumber.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.teRayonNumber.Size = new System.Drawing.Size(67, 20);
            this.teRayonNumber.StyleController = this.layoutControl1;
            this.teRayonNumber.TabIndex = 10;
            // 
            // currentDateEdit2
            // 
            this.currentDateEdit2.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "DateOfPayment", true));
            this.currentDateEdit2.EditValue = null;
            this.currentDateEdit2.Location = new System.Drawing.Point(334, 156);
            this.currentDateEdit2.Name = "currentDateEdit2";
            this.currentDateEdit2.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.currentDateEdit2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.currentDateEdit2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            this.currentDateEdit2.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.currentDateEdit2.Properties.MinValue = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.currentDateEdit2.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.currentDateEdit2.Size = new System.Drawing.Size(120, 20);
            this.currentDateEdit2.StyleController = this.layoutControl1;
            this.currentDateEdit2.TabIndex = 34;
            // 
            // tbPassport
            // 
            this.tbPassport.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.modelBindingSource, "PersonPassportNumber", true));
            this.tbPassport.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "PersonPassportNumber", true));
            this.tbPassport.Location = new System.Drawing.Point(133, 276);
            this.tbPassport.Name = "tbPassport";
            this.tbPassport.Properties.Mask.EditMask = "\\d{10}";
            this.tbPassport.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.tbPassport.Size = new System.Drawing.Size(201, 20);
            this.tbPassport.StyleController = this.layoutControl1;
            this.tbPassport.TabIndex = 13;
            this.tbPassport.EditValueChanged += new System.EventHandler(this.tbPassport_EditValueChanged);
            // 
            // tbContractNumber
            // 
            this.tbContractNumber.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.modelBindingSource, "ContractNumber", true));
            this.tbContractNumber.Location = new System.Drawing.Point(142, 132);
            this.tbContractNumber.Name = "tbContractNumber";
            this.tbContractNumber.Size = new System.Drawing.Size(116, 20);
            this.tbContractNumber.StyleController = this.layoutControl1;
            this.tbContractNumber.TabIndex = 6;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.emptySpaceItem2,
            this.layoutControlItem22,
            this.layoutControlItem10,
            this.layoutControlItem8,
            this.layoutControlItem14,
            this.layoutControlItem12,
            this.layoutControlItem2,
            this.layoutControlItem7,
            this.layoutControlItem1,
            this.layoutControlItem5,
            this.layoutControlItem6,
            this.layoutControlItem20,
            this.layoutControlItem17,
            this.layoutControlItem15,
            this.layoutControlItem16,
            this.layoutControlItem4,
            this.layoutControlItem9,
            this.layoutControlItem11,
            this.simpleLabelItem3,
            this.simpleLabelItem4,
            this.simpleLabelItem5,
            this.emptySpaceItem1,
            this.layoutControlItem3,
            this.layoutControlItem21,
            this.layoutControlItem18,
            this.layoutControlItem19,
            this.layoutControlItem23,
            this.simpleLabelItem1,
            this.layoutControlItem13,
            this.layoutControlItem24,
            this.layoutControlItem25});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(684, 483);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
            this.emptySpaceItem2.Location = new System.Drawing.Point(278, 0);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(240, 72);
            this.emptySpaceItem2.Text = "emptySpaceItem2";
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem22
            // 
            this.layoutControlItem22.Control = this.comboOKTMO;
            this.layoutControlItem22.CustomizationFormText = "ОКТМО";
            this.layoutControlItem22.Location = new System.Drawing.Point(0, 24);
            this.layoutControlItem22.Name = "layoutControlItem22";
            this.layoutControlItem22.Size = new System.Drawing.Size(278, 24);
            this.layoutControlItem22.Text = "ОКТМО";
            this.layoutControlItem22.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem22.TextSize = new System.Drawing.Size(37, 13);
            this.layoutControlItem22.TextToControlDistance = 15;
            // 
            // layoutControlItem10
            // 
            this.layoutControlItem10.Control = this.tbFIO;
            this.layoutControlItem10.CustomizationFormText = "ФИО платильщика";
            this.layoutControlItem10.Location = new System.Drawing.Point(0, 216);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem10.Text = "ФИО плательщика";
            this.layoutControlItem10.TextSize = new System.Drawing.Size(118, 13);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.tbAdres;
            this.layoutControlItem8.CustomizationFormText = "Адрес платильщика";
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 240);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem8.Text = "Адрес плательщика";
            this.layoutControlItem8.TextSize = new System.Drawing.Size(118, 13);
            // 
            // layoutControlItem14
            // 
            this.layoutControlItem14.Control = this.tbPassport;
            this.layoutControlItem14.CustomizationFormText = "Серия, номер паспорта платильщика";
            this.layoutControlItem14.Location = new System.Drawing.Point(0, 264);
            this.layoutControlItem14.Name = "layoutControlItem14";
            this.layoutControlItem14.Size = new System.Drawing.Size(326, 24);
            this.layoutControlItem14.Text = "Серия, номер паспорта";
            this.layoutControlItem14.TextSize = new System.Drawing.Size(118, 13);
            // 
            // layoutControlItem12
            // 
            this.layoutControlItem12.Control = this.tbPersonUIN;
            this.layoutControlItem12.CustomizationFormText = "UIN Платильщика";
            this.layoutControlItem12.Location = new System.Drawing.Point(326, 264);
            this.layoutControlItem12.Name = "layoutControlItem12";
            this.layoutControlItem12.Size = new System.Drawing.Size(338, 24);
            this.layoutControlItem12.Text = "UIN Плательщика";
            this.layoutControlItem12.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem12.TextSize = new System.Drawing.Size(91, 13);
            this.layoutControlItem12.TextToControlDistance = 5;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.teRayonNumber;
            this.layoutControlItem2.CustomizationFormText = "Номер района";
            this.layoutControlItem2.Location = new System.Drawing.Point(518, 0);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(146, 72);
            this.layoutControlItem2.Text = "Номер района";
            this.layoutControlItem2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem2.TextSize = new System.Drawing.Size(70, 13);
            this.layoutControlItem2.TextToControlDistance = 5;
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.tbPaymentGroup;
            this.layoutControlItem7.CustomizationFormText = "Назначение платежа";
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 96);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem7.Text = "Назначение платежа";
            this.layoutControlItem7.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem7.TextSize = new System.Drawing.Size(125, 13);
            this.layoutControlItem7.TextToControlDistance = 5;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.tbContractNumber;
            this.layoutControlItem1.CustomizationFormText = "Номер договора";
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 120);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(250, 24);
            this.layoutControlItem1.Text = "Номер договора";
            this.layoutControlItem1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(125, 13);
            this.layoutControlItem1.TextToControlDistance = 5;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.tbContractData;
            this.layoutControlItem5.CustomizationFormText = "Договор от";
            this.layoutControlItem5.Location = new System.Drawing.Point(250, 120);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(196, 24);
            this.layoutControlItem5.Text = "Договор от";
            this.layoutControlItem5.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem5.TextSize = new System.Drawing.Size(67, 13);
            this.layoutControlItem5.TextToControlDistance = 5;
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.tePoBank;
            this.layoutControlItem6.CustomizationFormText = "По банка";
            this.layoutControlItem6.Location = new System.Drawing.Point(446, 120);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(218, 24);
            this.layoutControlItem6.Text = "ПО банка";
            this.layoutControlItem6.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem6.TextSize = new System.Drawing.Size(48, 13);
            this.layoutControlItem6.TextToControlDistance = 5;
            // 
            // layoutControlItem20
            // 
            this.layoutControlItem20.Control = this.tbInn;
            this.layoutControlItem20.CustomizationFormText = "ИНН";
            this.layoutControlItem20.Location = new System.Drawing.Point(0, 408);
            this.layoutControlItem20.Name = "layoutControlItem20";
            this.layoutControlItem20.Size = new System.Drawing.Size(330, 24);
            this.layoutControlItem20.Text = "ИНН";
            this.layoutControlItem20.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem20.TextSize = new System.Drawing.Size(90, 13);
            this.layoutControlItem20.TextToControlDistance = 5;
            // 
            // layoutControlItem17
            // 
            this.layoutControlItem17.Control = this.tbKPP;
            this.layoutControlItem17.CustomizationFormText = "КПП";
            this.layoutControlItem17.Location = new System.Drawing.Point(340, 408);
            this.layoutControlItem17.Name = "layoutControlItem17";
            this.layoutControlItem17.Size = new System.Drawing.Size(324, 24);
            this.layoutControlItem17.Text = "КПП";
            this.layoutControlItem17.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem17.TextSize = new System.Drawing.Size(81, 13);
            this.layoutControlItem17.TextToControlDistance = 5;
            // 
            // layoutControlItem15
            // 
            this.layoutControlItem15.Control = this.tbOKTMO;
            this.layoutControlItem15.CustomizationFormText = "ОКТМО";
            this.layoutControlItem15.Location = new System.Drawing.Point(0, 432);
            this.layoutControlItem15.Name = "layoutControlItem15";
            this.layoutControlItem15.Size = new System.Drawing.Size(330, 31);
            this.layoutControlItem15.Text = "ОКТМО";
            this.layoutControlItem15.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem15.TextSize = new System.Drawing.Size(90, 13);
            this.layoutControlItem15.TextToControlDistance = 5;
            // 
            // layoutControlItem16
            // 
            this.layoutControlItem16.Control = this.tbKBK;
            this.layoutControlItem16.CustomizationFormText = "КБК";
            this.layoutControlItem16.Location = new System.Drawing.Point(340, 432);
            this.layoutControlItem16.Name = "layoutControlItem16";
            this.layoutControlItem16.Size = new System.Drawing.Size(324, 31);
            this.layoutControlItem16.Text = "КБК";
            this.layoutControlItem16.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem16.TextSize = new System.Drawing.Size(81, 13);
            this.layoutControlItem16.TextToControlDistance = 5;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.dateEdit1;
            this.layoutControlItem4.CustomizationFormText = "Дата выдачи квитанции";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 144);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(250, 24);
            this.layoutControlItem4.Text = "Дата выдачи квитанции";
            this.layoutControlItem4.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem4.TextSize = new System.Drawing.Size(125, 13);
            this.layoutControlItem4.TextToControlDistance = 5;
            // 
            // layoutControlItem9
            // 
            this.layoutControlItem9.Control = this.currentDateEdit2;
            this.layoutControlItem9.CustomizationFormText = "Дата оплаты";
            this.layoutControlItem9.Location = new System.Drawing.Point(250, 144);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(196, 24);
            this.layoutControlItem9.Text = "Дата оплаты";
            this.layoutControlItem9.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem9.TextSize = new System.Drawing.Size(67, 13);
            this.layoutControlItem9.TextToControlDistance = 5;
            // 
            // layoutControlItem11
            // 
            this.layoutControlItem11.Control = this.tbSummaRub;
            this.layoutControlItem11.CustomizationFormText = "Сумма платежа";
            this.layoutControlItem11.Location = new System.Drawing.Point(446, 144);
            this.layoutControlItem11.Name = "layoutControlItem11";
            this.layoutControlItem11.Size = new System.Drawing.Size(218, 24);
            this.layoutControlItem11.Text = "Сумма платежа";
            this.layoutControlItem11.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem11.TextSize = new System.Drawing.Size(78, 13);
            this.layoutControlItem11.TextToControlDistance = 5;
            // 
            // simpleLabelItem3
            // 
            this.simpleLabelItem3.AllowHotTrack = false;
            this.simpleLabelItem3.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.simpleLabelItem3.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItem3.CustomizationFormText = "Плательщик";
            this.simpleLabelItem3.Location = new System.Drawing.Point(0, 192);
            this.simpleLabelItem3.Name = "simpleLabelItem3";
            this.simpleLabelItem3.Size = new System.Drawing.Size(664, 24);
            this.simpleLabelItem3.Text = "Плательщик";
            this.simpleLabelItem3.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.simpleLabelItem3.TextSize = new System.Drawing.Size(118, 20);
            // 
            // simpleLabelItem4
            // 
            this.simpleLabelItem4.AllowHotTrack = false;
            this.simpleLabelItem4.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.simpleLabelItem4.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItem4.CustomizationFormText = "Платеж";
            this.simpleLabelItem4.Location = new System.Drawing.Point(0, 72);
            this.simpleLabelItem4.Name = "simpleLabelItem4";
            this.simpleLabelItem4.Size = new System.Drawing.Size(664, 24);
            this.simpleLabelItem4.Text = "Платеж";
            this.simpleLabelItem4.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.simpleLabelItem4.TextSize = new System.Drawing.Size(50, 20);
            // 
            // simpleLabelItem5
            // 
            this.simpleLabelItem5.AllowHotTrack = false;
            this.simpleLabelItem5.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.simpleLabelItem5.AppearanceItemCaption.Options.UseFont = true;
            this.simpleLabelItem5.CustomizationFormText = "Получатель";
            this.simpleLabelItem5.Location = new System.Drawing.Point(0, 312);
            this.simpleLabelItem5.Name = "simpleLabelItem5";
            this.simpleLabelItem5.Size = new System.Drawing.Size(664, 24);
            this.simpleLabelItem5.Text = "Получатель";
            this.simpleLabelItem5.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.simpleLabelItem5.TextSize = new System.Drawing.Size(50, 20);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(330, 384);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(10, 79);
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.tbKVUin;
            this.layoutControlItem3.CustomizationFormText = "Уникальный номер квитанции";
            this.layoutControlItem3.Location = new System.Drawing.Point(168, 0);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(110, 24);
            this.layoutControlItem3.Text = "Уникальный номер квитанции";
            this.layoutControlItem3.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextToControlDistance = 0;
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem21
            // 
            this.layoutControlItem21.Control = this.tbBankName;
            this.layoutControlItem21.CustomizationFormText = "банк получателя";
            this.layoutControlItem21.Location = new System.Drawing.Point(0, 336);
            this.layoutControlItem21.Name = "layoutControlItem21";
            this.layoutControlItem21.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem21.Text = "Банк получателя";
            this.layoutControlItem21.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem21.TextSize = new System.Drawing.Size(90, 13);
            this.layoutControlItem21.TextToControlDistance = 5;
            // 
            // layoutControlItem18
            // 
            this.layoutControlItem18.Control = this.tbBIK;
            this.layoutControlItem18.CustomizationFormText = "БИК";
            this.layoutControlItem18.Location = new System.Drawing.Point(0, 384);
            this.layoutControlItem18.Name = "layoutControlItem18";
            this.layoutControlItem18.Size = new System.Drawing.Size(330, 24);
            this.layoutControlItem18.Text = "БИК";
            this.layoutControlItem18.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem18.TextSize = new System.Drawing.Size(90, 13);
            this.layoutControlItem18.TextToControlDistance = 5;
            // 
            // layoutControlItem19
            // 
            this.layoutControlItem19.Control = this.tbAccaunt;
            this.layoutControlItem19.CustomizationFormText = "Расчетный счет";
            this.layoutControlItem19.Location = new System.Drawing.Point(340, 384);
            this.layoutControlItem19.Name = "layoutControlItem19";
            this.layoutControlItem19.Size = new System.Drawing.Size(324, 24);
            this.layoutControlItem19.Text = "Расчетный счет";
            this.layoutControlItem19.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem19.TextSize = new System.Drawing.Size(81, 13);
            this.layoutControlItem19.TextToControlDistance = 5;
            // 
            // layoutControlItem23
            // 
            this.layoutControlItem23.Control = this.comboKBK;
            this.layoutControlItem23.CustomizationFormText = "КБК";
            this.layoutControlItem23.Location = new System.Drawing.Point(0, 48);
            this.layoutControlItem23.Name = "layoutControlItem23";
            this.layoutControlItem23.Size = new System.Drawing.Size(278, 24);
            this.layoutControlItem23.Text = "КБК";
            this.layoutControlItem23.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem23.TextSize = new System.Drawing.Size(20, 13);
            this.layoutControlItem23.TextToControlDistance = 32;
            // 
            // simpleLabelItem1
            // 
            this.simpleLabelItem1.AllowHotTrack = false;
            this.simpleLabelItem1.CustomizationFormText = "Уникальный номер квитанции";
            this.simpleLabelItem1.Location = new System.Drawing.Point(0, 0);
            this.simpleLabelItem1.Name = "simpleLabelItem1";
            this.simpleLabelItem1.Size = new System.Drawing.Size(168, 24);
            this.simpleLabelItem1.Text = "Уникальный номер квитанции";
            this.simpleLabelItem1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.simpleLabelItem1.TextSize = new System.Drawing.Size(160, 20);
            // 
            // layoutControlItem13
            // 
            this.layoutControlItem13.Control = this.dataTextEdit1;
            this.layoutControlItem13.CustomizationFormText = "Рег. номер в ССС";
            this.layoutControlItem13.Location = new System.Drawing.Point(0, 288);
            this.layoutControlItem13.Name = "layoutControlItem13";
            this.layoutControlItem13.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem13.Text = "Рег. номер в ССС";
            this.layoutControlItem13.TextSize = new System.Drawing.Size(118, 13);
            // 
            // layoutControlItem24
            // 
            this.layoutControlItem24.Control = this.dataTextEdit2;
            this.layoutControlItem24.CustomizationFormText = "УИН начисления";
            this.layoutControlItem24.Location = new System.Drawing.Point(0, 168);
            this.layoutControlItem24.Name = "layoutControlItem24";
            this.layoutControlItem24.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem24.Text = "УИН начисления";
            this.layoutControlItem24.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem24.TextSize = new System.Drawing.Size(125, 20);
            this.layoutControlItem24.TextToControlDistance = 5;
            // 
            // layoutControlItem25
            // 
            this.layoutControlItem25.Control = this.dataTextEdit3;
            this.layoutControlItem25.CustomizationFormText = "Корр. счет банка";
            this.layoutControlItem25.Location = new System.Drawing.Point(0, 360);
            this.layoutControlItem25.Name = "layoutControlItem25";
            this.layoutControlItem25.Size = new System.Drawing.Size(664, 24);
            this.layoutControlItem25.Text = "Корр. счет банка";
            this.layoutControlItem25.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.layoutControlItem25.TextSize = new System.Drawing.Size(90, 20);
            this.layoutControlItem25.TextToControlDistance = 5;
            // 
            // editFormButtonsControl1
            // 
            this.editFormButtonsControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.editFormButtonsControl1.Location = new System.Drawing.Point(0, 481);
            this.editFormButtonsControl1.MaximumSize = new System.Drawing.Size(20000, 36);
            this.editFormButtonsControl1.MinimumSize = new System.Drawing.Size(0, 36);
            this.editFormButtonsControl1.Name = "editFormButtonsControl1";
            this.editFormButtonsControl1.Size = new System.Drawing.Size(684, 36);
            this.editFormButtonsControl1.TabIndex = 1;
            // 
            // tbBIK
            // 
            this.tbBIK.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.VMBindingSource, "Bik", true));
            this.tbBIK.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.VMBindingSource, "Bik", true));
            this.tbBIK.Location = new System.Drawing.Point(107, 396);
            this.tbBIK.Name = "tbBIK";
            this.tbBIK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tbBIK.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tbBIK.Size = new System.Drawing.Size(231, 20);
            this.tbBIK.StyleController = this.layoutControl1;
            this.tbBIK.TabIndex = 11;
            // 
            // ClaimCheckEditWinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 517);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.editFormButtonsControl1);
            this.Name = "ClaimCheckEditWinForm";
            this.Text = "Квитанция со штрихкодом";
            ((System.ComponentModel.ISupportInitialize)(this.VMBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.modelBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTextEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboKBK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOKTMO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBankName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbInn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAccaunt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKPP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKBK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbOKTMO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPersonUIN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePoBank.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbKVUin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbAdres.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbFIO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractData.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPaymentGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbSummaRub.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRayonNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDateEdit2.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.currentDateEdit2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPassport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbContractNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem20)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem17)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem21)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem18)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem19)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simpleLabelItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem25)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbBIK.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

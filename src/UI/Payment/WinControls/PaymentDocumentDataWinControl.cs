/*
 * Grid control that lists PersonPaymentView payment documents and serves as their data view. The
 * designer code builds a toolbar bar manager and a DevExpress grid bound through a binding source
 * typed to PersonPaymentView. The first view model assigned is passed to both the grid and the bar
 * manager, and it is disposed with the control. Rows are coloured by closed state and amount. The
 * interface members create new edit, GISGMP payment selection and report forms on each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.GISGMP.Views;
using IS.DaldeNia.ViewModel.Payment;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Payment.WinForms;
using IS.DaldeNia.UI.GISGMP.WinForms;

namespace IS.DaldeNia.UI.Payment.WinControls
{
    public class PaymentDocumentDataWinControl : FakePaymentDocumentDataWinControl, IOperationDataView<PersonPaymentView>,
                                                 IDataView<PersonPaymentView>, IPaymentDataView
    {
        /// <summary>
        /// Set once through ViewModel and disposed in Dispose; stays null until the setter receives
        /// a value.
        /// </summary>
        private PaymentDocumentDataViewModel _viewModel;
        #region PaymentDocumentDataWinControl

        #region Constructors
        public PaymentDocumentDataWinControl()
        {
            InitializeComponent();
        }
        #endregion
        #region Properties
        protected override List<DataGridControl> ListDataGridControls
        {
            // A new one-item list is built on each read, so gcData is the only grid the base class
            // sees.
            get { return new List<DataGridControl> {gcData}; }
        }

        protected override String Text
        {
            get { return "Операции Платежные документы"; }
        }

        public PaymentDocumentDataViewModel ViewModel
        {
            set
            {
                // Only the first non-null value is kept, and null or later values are ignored, so
                // the grid and the bar manager always share one view model.
                if (value != null && _viewModel == null)
                {
                    _viewModel = value;
                    gcData.ViewModel = value;
                    bmData.ViewModel = value;
                }
            }
        }

        /// <summary>
        /// Each access creates a new edit form, so callers get a separate instance every time.
        /// </summary>
        IExecutableForm<PersonPaymentView> IDataView<PersonPaymentView>.EditForm
        {
            get { return new PaymentDocumentEditWinForm(); }
        }

        /// <summary>
        /// Like EditForm, this returns a new selection form on every access.
        /// </summary>
        IExecutableDataForm<GISGMPChargeView> IPaymentDataView.GISGMPPaymentSelectForm
        {
            get { return new GISGMPPaymentSelectDataWinForm(); }
        }
       
        #endregion
        #region Methods
        /// <summary>
        /// Passes the person directly to a new payment comparison report form.
        /// </summary>
        public AbstractWinForm GetPaymentsComparisonReportPrintForm(PersonView person)
        {
            return new PaymentReportWinForm(ReportType.PaymentsComparisonReport, person);
        }
        #endregion

        #endregion


        private void gvData_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative handles belong to group rows and other non-data rows, which have no
            // PersonPaymentView behind them and keep the default style.
            if (e.RowHandle > -1)
            {
                var item = (PersonPaymentView)gvData.GetRow(e.RowHandle);
                if (item != null)
                {
                    // Closed state is checked before the amount: a closed row with MoneySum 500 is
                    // green, an open row with 500 is red, and an open row with 0 or less keeps the
                    // default colour.
                    if (item.IsClosed)
                        e.Appearance.BackColor = Color.LightGreen;
                    else if (item.MoneySum > 0)
                        e.Appearance.BackColor = Color.Red;
                }
            }
        }

        #region Dispose()
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The view model is disposed after the designer components and before the base class,
            // and only when disposing is true.
            if (disposing && _viewModel != null) _viewModel.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DataBarManager bmData;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private GridColumn colInspectorateCode2;
        private GridColumn colMark2;
        private GridColumn colGrzSerie2;
        private GridColumn colGrzNumber2;
        private GridColumn colGrzCode1;
        private GridColumn colGrz1;
        private GridColumn colName1;
        private GridColumn colAddress1;
        private GridColumn colPhoneNumber1;
        private GridColumn colSpecialDocumentSerie1;
        private GridColumn colSpecialDocumentNumber1;
        private GridColumn colOperationDate2;
        private GridColumn colNextCheckupDate2;
        private GridColumn colNote2;
        private GridColumn colIsTempRegistration1;
        private GridColumn colResultName1;
        private GridColumn colSpecialMarks1;
        private GridColumn colSerieNumber1;
        private GridColumn colPerson_Id2;
        private GridColumn colInspectorate_Id1;
        private GridColumn colId2;
        private DataGridControl gcData;
        private BindingSource personPaymentViewBindingSource;
        private DataGridView gvData;
        private GridColumn colType;
        private GridColumn colNumber;
        private GridColumn colKbk;
        private GridColumn colOkato;
        private GridColumn colDatePay;
        private GridColumn colDatePresentation;
        private GridColumn colPurpose;
        private GridColumn colMoneySum;
        private GridColumn colNote;
        private GridColumn colExplanation;
        private GridColumn colKnownDate;
        private GridColumn colResidue;
        private GridColumn colInspectorateCode;
        private GridColumn gridColumn1;

        /// <summary>
        /// BeginInit and EndInit wrap the setup so the bar manager, grid and binding source apply
        /// their settings as one batch. The footer shows a count of Number and sums of MoneySum and
        /// Residue, each formatted to at most two decimals. The grid is added to Controls first, so
        /// under WinForms dock order the bar dock controls take the edges and the filled grid gets
        /// the 742x545 area below the 29-pixel toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.bmData = new DataBarManager();
            this.bar1 = new Bar();
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.colInspectorateCode2 = new GridColumn();
            this.colMark2 = new GridColumn();
            this.colGrzSerie2 = new GridColumn();
            this.colGrzNumber2 = new GridColumn();
            this.colGrzCode1 = new GridColumn();
            this.colGrz1 = new GridColumn();
            this.colName1 = new GridColumn();
            this.colAddress1 = new GridColumn();
            this.colPhoneNumber1 = new GridColumn();
            this.colSpecialDocumentSerie1 = new GridColumn();
            this.colSpecialDocumentNumber1 = new GridColumn();
            this.colOperationDate2 = new GridColumn();
            this.colNextCheckupDate2 = new GridColumn();
            this.colNote2 = new GridColumn();
            this.colIsTempRegistration1 = new GridColumn();
            this.colResultName1 = new GridColumn();
            this.colSpecialMarks1 = new GridColumn();
            this.colSerieNumber1 = new GridColumn();
            this.colPerson_Id2 = new GridColumn();
            this.colInspectorate_Id1 = new GridColumn();
            this.colId2 = new GridColumn();
            this.gcData = new DataGridControl();
            this.personPaymentViewBindingSource = new BindingSource();
            this.gvData = new DataGridView();
            this.colType = new GridColumn();
            this.colNumber = new GridColumn();
            this.colKbk = new GridColumn();
            this.colOkato = new GridColumn();
            this.colPurpose = new GridColumn();
            this.colMoneySum = new GridColumn();
            this.colResidue = new GridColumn();
            this.colDatePay = new GridColumn();
            this.colDatePresentation = new GridColumn();
            this.colExplanation = new GridColumn();
            this.colKnownDate = new GridColumn();
            this.colNote = new GridColumn();
            this.colInspectorateCode = new GridColumn();
            this.gridColumn1 = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.bmData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personPaymentViewBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvData)).BeginInit();
            this.SuspendLayout();
            // 
            // bmData
            // 
            this.bmData.Bars.AddRange(new Bar[] {
            this.bar1});
            this.bmData.BarsCollection = null;
            this.bmData.DockControls.Add(this.barDockControlTop);
            this.bmData.DockControls.Add(this.barDockControlBottom);
            this.bmData.DockControls.Add(this.barDockControlLeft);
            this.bmData.DockControls.Add(this.barDockControlRight);
            this.bmData.Form = this;
            this.bmData.MaxItemId = 1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Toolbox";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = BarDockStyle.Top;
            this.bar1.FloatLocation = new Point(51, 129);
            this.bar1.OptionsBar.AllowRename = true;
            this.bar1.Text = "Toolbox";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(742, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 574);
            this.barDockControlBottom.Size = new Size(742, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 29);
            this.barDockControlLeft.Size = new Size(0, 545);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(742, 29);
            this.barDockControlRight.Size = new Size(0, 545);
            // 
            // colInspectorateCode2
            // 
            this.colInspectorateCode2.FieldName = "InspectorateCode";
            this.colInspectorateCode2.Name = "colInspectorateCode2";
            // 
            // colMark2
            // 
            this.colMark2.FieldName = "Mark";
            this.colMark2.Name = "colMark2";
            // 
            // colGrzSerie2
            // 
            this.colGrzSerie2.FieldName = "GrzSerie";
            this.colGrzSerie2.Name = "colGrzSerie2";
            // 
            // colGrzNumber2
            // 
            this.colGrzNumber2.FieldName = "GrzNumber";
            this.colGrzNumber2.Name = "colGrzNumber2";
            // 
            // colGrzCode1
            // 
            this.colGrzCode1.FieldName = "GrzCode";
            this.colGrzCode1.Name = "colGrzCode1";
            // 
            // colGrz1
            // 
            this.colGrz1.FieldName = "Grz";
            this.colGrz1.Name = "colGrz1";
            // 
            // colName1
            // 
            this.colName1.FieldName = "Name";
            this.colName1.Name = "colName1";
            // 
            // colAddress1
            // 
            this.colAddress1.FieldName = "Address";
            this.colAddress1.Name = "colAddress1";
            // 
            // colPhoneNumber1
            // 
            this.colPhoneNumber1.FieldName = "PhoneNumber";
            this.colPhoneNumber1.Name = "colPhoneNumber1";
            // 
            // colSpecialDocumentSerie1
            // 
            this.colSpecialDocumentSerie1.FieldName = "SpecialDocumentSerie";
            this.colSpecialDocumentSerie1.Name = "colSpecialDocumentSerie1";
            // 
            // colSpecialDocumentNumber1
            // 
            this.colSpecialDocumentNumber1.FieldName = "SpecialDocumentNumber";
            this.colSpecialDocumentNumber1.Name = "colSpecialDocumentNumber1";
            // 
            // colOperationDate2
            // 
            this.colOperationDate2.FieldName = "OperationDate";
            this.colOperationDate2.Name = "colOperationDate2";
            // 
            // colNextCheckupDate2
            // 
            this.colNextCheckupDate2.FieldName = "NextCheckupDate";
            this.colNextCheckupDate2.Name = "colNextCheckupDate2";
            // 
            // colNote2
            // 
            this.colNote2.FieldName = "Note";
            this.colNote2.Name = "colNote2";
            // 
            // colIsTempRegistration1
            // 
            this.colIsTempRegistration1.FieldName = "IsTempRegistration";
            this.colIsTempRegistration1.Name = "colIsTempRegistration1";
            // 
            // colResultName1
            // 
            this.colResultName1.FieldName = "ResultName";
            this.colResultName1.Name = "colResultName1";
            // 
            // colSpecialMarks1
            // 
            this.colSpecialMarks1.FieldName = "SpecialMarks";
            this.colSpecialMarks1.Name = "colSpecialMarks1";
            // 
            // colSerieNumber1
            // 
            this.colSerieNumber1.FieldName = "SerieNumber";
            this.colSerieNumber1.Name = "colSerieNumber1";
            this.colSerieNumber1.OptionsColumn.ReadOnly = true;
            // 
            // colPerson_Id2
            // 
            this.colPerson_Id2.FieldName = "Person_Id";
            this.colPerson_Id2.Name = "colPerson_Id2";
            // 
            // colInspectorate_Id1
            // 
            this.colInspectorate_Id1.FieldName = "Inspectorate_Id";
            this.colInspectorate_Id1.Name = "colInspectorate_Id1";
            // 
            // colId2
            // 
            this.colId2.FieldName = "Id";
            this.colId2.Name = "colId2";
            // 
            // gcData
            // 
            this.gcData.DataCollection = null;
            this.gcData.DataSource = this.personPaymentViewBindingSource;
            this.gcData.Dock = DockStyle.Fill;
            this.gcData.Location = new Point(0, 29);
            this.gcData.MainView = this.gvData;
            this.gcData.MenuManager = this.bmData;
            this.gcData.Name = "gcData";
            this.gcData.Size = new Size(742, 545);
            this.gcData.TabIndex = 56;
            this.gcData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvData});
            // 
            // personPaymentViewBindingSource
            // 
            this.personPaymentViewBindingSource.DataSource = typeof(PersonPaymentView);
            // 
            // gvData
            // 
            this.gvData.Columns.AddRange(new GridColumn[] {
            this.colType,
            this.colNumber,
            this.colKbk,
            this.colOkato,
            this.colPurpose,
            this.colMoneySum,
            this.colResidue,
            this.colDatePay,
            this.colDatePresentation,
            this.colExplanation,
            this.colKnownDate,
            this.colNote,
            this.colInspectorateCode,
            this.gridColumn1});
            this.gvData.GridControl = this.gcData;
            this.gvData.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            this.gvData.Name = "gvData";
            this.gvData.OptionsView.ShowFooter = true;
            this.gvData.RowStyle += new RowStyleEventHandler(this.gvData_RowStyle);
            // 
            // colType
            // 
            this.colType.Caption = "Вид";
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.Visible = true;
            this.colType.VisibleIndex = 1;
            // 
            // colNumber
            // 
            this.colNumber.Caption = "Номер";
            this.colNumber.FieldName = "Number";
            this.colNumber.Name = "colNumber";
            this.colNumber.Summary.AddRange(new GridSummaryItem[] {
            new GridColumnSummaryItem(SummaryItemType.Count, "Number", "Кол-во: {0}")});
            this.colNumber.Visible = true;
            this.colNumber.VisibleIndex = 2;
            // 
            // colKbk
            // 
            this.colKbk.Caption = "КБК";
            this.colKbk.FieldName = "Kbk";
            this.colKbk.Name = "colKbk";
            this.colKbk.Visible = true;
            this.colKbk.VisibleIndex = 3;
            this.colKbk.Width = 100;
            // 
            // colOkato
            // 
            this.colOkato.Caption = "ОКТМО";
            this.colOkato.FieldName = "Okato";
            this.colOkato.Name = "colOkato";
            this.colOkato.Visible = true;
            this.colOkato.VisibleIndex = 4;
            this.colOkato.Width = 100;
            // 
            // colPurpose
            // 
            this.colPurpose.Caption = "Назначение";
            this.colPurpose.FieldName = "Purpose";
            this.colPurpose.Name = "colPurpose";
            this.colPurpose.Visible = true;
            this.colPurpose.VisibleIndex = 6;
            this.colPurpose.Width = 150;
            // 
            // colMoneySum
            // 
            this.colMoneySum.Caption = "Сумма";
            this.colMoneySum.FieldName = "MoneySum";
            this.colMoneySum.Name = "colMoneySum";
            this.colMoneySum.Summary.AddRange(new GridSummaryItem[] {
            new GridColumnSummaryItem(SummaryItemType.Sum, "MoneySum", "Сумма={0:0.##}")});
            this.colMoneySum.Visible = true;
            this.colMoneySum.VisibleIndex = 7;
            // 
            // colResidue
            // 
            this.colResidue.Caption = "Остаток";
            this.colResidue.FieldName = "Residue";
            this.colResidue.Name = "colResidue";
            this.colResidue.Summary.AddRange(new GridSummaryItem[] {
            new GridColumnSummaryItem(SummaryItemType.Sum, "Residue", "Остаток={0:0.##}")});
            this.colResidue.Visible = true;
            this.colResidue.VisibleIndex = 8;
            // 
            // colDatePay
            // 
            this.colDatePay.Caption = "Дата оплаты";
            this.colDatePay.FieldName = "DatePay";
            this.colDatePay.Name = "colDatePay";
            this.colDatePay.Visible = true;
            this.colDatePay.VisibleIndex = 9;
            // 
            // colDatePresentation
            // 
            this.colDatePresentation.Caption = "Дата предъявления";
            this.colDatePresentation.FieldName = "DatePresentation";
            this.colDatePresentation.Name = "colDatePresentation";
            this.colDatePresentation.Visible = true;
            this.colDatePresentation.VisibleIndex = 10;
            // 
            // colExplanation
            // 
            this.colExplanation.Caption = "НВ";
            this.colExplanation.FieldName = "Explanation";
            this.colExplanation.Name = "colExplanation";
            this.colExplanation.Visible = true;
            this.colExplanation.VisibleIndex = 11;
            // 
            // colKnownDate
            // 
            this.colKnownDate.Caption = "Дата выяснения";
            this.colKnownDate.FieldName = "KnownDate";
            this.colKnownDate.Name = "colKnownDate";
            this.colKnownDate.Visible = true;
            this.colKnownDate.VisibleIndex = 12;
            // 
            // colNote
            // 
            this.colNote.Caption = "Примечание";
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            this.colNote.Visible = true;
            this.colNote.VisibleIndex = 13;
            this.colNote.Width = 150;
            // 
            // colInspectorateCode
            // 
            this.colInspectorateCode.Caption = "Код инспекции";
            this.colInspectorateCode.FieldName = "CodeInspectorate";
            this.colInspectorateCode.Name = "colInspectorateCode";
            this.colInspectorateCode.Visible = true;
            this.colInspectorateCode.VisibleIndex = 0;
            this.colInspectorateCode.Width = 100;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Закрыт";
            this.gridColumn1.FieldName = "IsClosed";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.UnboundType = UnboundColumnType.Boolean;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 5;
            this.gridColumn1.Width = 55;
            // 
            // PaymentDocumentDataWinControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gcData);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "PaymentDocumentDataWinControl";
            this.Size = new Size(742, 574);
            ((System.ComponentModel.ISupportInitialize)(this.bmData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personPaymentViewBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvData)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

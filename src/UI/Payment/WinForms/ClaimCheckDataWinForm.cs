/*
 * A list form that shows ClaimCheckView rows in a read-only grid, filtered by inspectorate and a
 * start/end date range. InitializeComponent binds the lookup and both date editors to the view
 * model's Inspectorate, StartDate and EndDate through viewModelBindingSource. CreateDataViewModel
 * builds the view model and points the grid, the bar manager and both binding sources at it. The
 * refresh button runs FindCommand and the lookup's ellipsis button runs AllInspectorateCommand, so
 * both need CreateDataViewModel to have run first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Payment.ViewModels;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Payment.Views;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    public class ClaimCheckDataWinForm : FakeClaimCheckDataWinForm
        , IDataView<ClaimCheck>
    {
        /// <summary>
        /// Stays null until CreateDataViewModel runs, and both button handlers dereference it.
        /// </summary>
        private ClaimCheckRegisterViewModel _viewModel;

        private IContainer components;
        private PanelControl panelControl1;
        private DataLookUpEdit cbInspectorate;
        private SimpleButton btnRefresh;
        private CurrentDateEdit dtTo;
        private LabelControl labelControl3;
        private LabelControl labelControl2;
        private CurrentDateEdit dtFrom;
        private LabelControl labelControl1;
        private DataGridControl gcData;
        private DataGridView gridView1;
        private DataBarManager bmData;
        private Bar bar1;
        private StandaloneBarDockControl standaloneBarDockControl2;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BindingSource dataBindingSource;
        private BindingSource viewModelBindingSource;
        private BindingSource inspectorateBindingSource;
        private GridColumn colInspectorateCode;
        private GridColumn colDateOfPayment;
        private GridColumn colSumma;
        private GridColumn colPaymentNumber;
        private GridColumn colPersonName;
        private GridColumn colOperationDate;
        private GridColumn colPaymentGroup;
        private GridColumn colUnicNumberKV;

        public ClaimCheckDataWinForm()
        {
            InitializeComponent();

            if (cbInspectorate.Properties != null)
            {
                // Outside the devenv designer process this overrides the empty NullText set in
                // InitializeComponent, so an empty selection reads "Все".
                if (Process.GetCurrentProcess().ProcessName != "devenv")
                    cbInspectorate.Properties.NullText = "Все";
                // This is added beside the Combo button that InitializeComponent creates, so the
                // editor shows two buttons.
                cbInspectorate.Properties.Buttons.Add(
                    new EditorButton()
                        { Kind=ButtonPredefines.Ellipsis, Caption = "Все" });
                cbInspectorate.ButtonClick += (sender, e) =>
                {
                    // ButtonClick also fires for the Combo button, and this check keeps the
                    // command to the ellipsis button.
                    if (e.Button.Kind == ButtonPredefines.Ellipsis)
                    {
                        _viewModel.AllInspectorateCommand.Execute(null);
                    }
                };
            }
        }

        protected override IAbstractDataViewModel<ClaimCheckView>
            CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            _viewModel =
                new ClaimCheckRegisterViewModel(this);

            // These assignments happen before the view model is returned, so the grid, toolbar and
            // bindings already target it.
            gcData.ViewModel = _viewModel;
            bmData.ViewModel = _viewModel;
            // This replaces the type-only schema set in InitializeComponent with the view model's
            // list.
            inspectorateBindingSource.DataSource = _viewModel.InspectorateList;
            viewModelBindingSource.DataSource = _viewModel;

            return _viewModel;
        }

        public IExecutableForm<ClaimCheck> EditForm
        {
            // Each read builds a new edit form instance.
            get { return new ClaimCheckEditWinForm(); }
        }


        private void btnRefresh_Click(object sender, EventArgs e)
        {
            _viewModel.FindCommand.Execute(null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each grid column's FieldName must match a ClaimCheckView property, since
        /// dataBindingSource is typed to that class.
        /// </summary>
        private void InitializeComponent()
        {
            panelControl1 = new PanelControl();
            cbInspectorate = new DataLookUpEdit();
            viewModelBindingSource = new BindingSource();
            inspectorateBindingSource = new BindingSource();
            btnRefresh = new SimpleButton();
            dtTo = new CurrentDateEdit();
            labelControl3 = new LabelControl();
            labelControl2 = new LabelControl();
            dtFrom = new CurrentDateEdit();
            labelControl1 = new LabelControl();
            gcData = new DataGridControl();
            dataBindingSource = new BindingSource();
            gridView1 = new DataGridView();
            colInspectorateCode = new GridColumn();
            colPaymentNumber = new GridColumn();
            colOperationDate = new GridColumn();
            colPersonName = new GridColumn();
            colSumma = new GridColumn();
            colDateOfPayment = new GridColumn();
            colPaymentGroup = new GridColumn();
            colUnicNumberKV = new GridColumn();
            bmData = new DataBarManager();
            bar1 = new Bar();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            standaloneBarDockControl2 = new StandaloneBarDockControl();
            ((ISupportInitialize)panelControl1).BeginInit();
            panelControl1.SuspendLayout();
            ((ISupportInitialize)cbInspectorate.Properties).BeginInit();
            ((ISupportInitialize)viewModelBindingSource).BeginInit();
            ((ISupportInitialize)inspectorateBindingSource).BeginInit();
            ((ISupportInitialize)dtTo.Properties.VistaTimeProperties).BeginInit();
            ((ISupportInitialize)dtTo.Properties).BeginInit();
            ((ISupportInitialize)dtFrom.Properties.VistaTimeProperties).BeginInit();
            ((ISupportInitialize)dtFrom.Properties).BeginInit();
            ((ISupportInitialize)gcData).BeginInit();
            ((ISupportInitialize)dataBindingSource).BeginInit();
            ((ISupportInitialize)gridView1).BeginInit();
            ((ISupportInitialize)bmData).BeginInit();
            SuspendLayout();
            //
            // panelControl1
            //
            panelControl1.Controls.Add(cbInspectorate);
            panelControl1.Controls.Add(btnRefresh);
            panelControl1.Controls.Add(dtTo);
            panelControl1.Controls.Add(labelControl3);
            panelControl1.Controls.Add(labelControl2);
            panelControl1.Controls.Add(dtFrom);
            panelControl1.Controls.Add(labelControl1);
            panelControl1.Dock = DockStyle.Top;
            panelControl1.Location = new Point(0, 29);
            panelControl1.Name = "panelControl1";
            panelControl1.Size = new Size(764, 47);
            panelControl1.TabIndex = 25;
            //
            // cbInspectorate
            //
            cbInspectorate.DataBindings.Add(new Binding("EditValue", viewModelBindingSource, "Inspectorate", true));
            cbInspectorate.Location = new Point(72, 13);
            cbInspectorate.Name = "cbInspectorate";
            cbInspectorate.Properties.AllowNullInput = DefaultBoolean.False;
            cbInspectorate.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            cbInspectorate.Properties.Columns.AddRange(new LookUpColumnInfo[] {
                new LookUpColumnInfo("Code", "Code", 5, FormatType.None, "", true, HorzAlignment.Near)});
            cbInspectorate.Properties.DataSource = inspectorateBindingSource;
            cbInspectorate.Properties.DisplayMember = "Code";
            cbInspectorate.Properties.NullText = "";
            cbInspectorate.Properties.ShowHeader = false;
            cbInspectorate.Size = new Size(141, 20);
            cbInspectorate.TabIndex = 10;
            //
            // viewModelBindingSource
            //
            viewModelBindingSource.DataSource = typeof(ClaimCheckRegisterViewModel);
            //
            // inspectorateBindingSource
            //
            inspectorateBindingSource.DataSource = typeof(Inspectorate);
            //
            // btnRefresh
            //
            btnRefresh.Location = new Point(473, 11);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(75, 23);
            btnRefresh.TabIndex = 8;
            btnRefresh.Text = "Обновить";
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            //
            // dtTo
            //
            dtTo.DataBindings.Add(new Binding("EditValue", viewModelBindingSource, "EndDate", true));
            dtTo.EditValue = null;
            dtTo.Location = new Point(367, 13);
            dtTo.Name = "dtTo";
            dtTo.Properties.AllowNullInput = DefaultBoolean.True;
            dtTo.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            dtTo.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
            dtTo.Properties.Mask.UseMaskAsDisplayFormat = true;
            dtTo.Properties.MinValue = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            dtTo.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            dtTo.Size = new Size(100, 20);
            dtTo.TabIndex = 7;
            //
            // labelControl3
            //
            labelControl3.Location = new Point(349, 16);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new Size(12, 13);
            labelControl3.TabIndex = 6;
            labelControl3.Text = "по";
            //
            // labelControl2
            //
            labelControl2.Location = new Point(232, 16);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(5, 13);
            labelControl2.TabIndex = 5;
            labelControl2.Text = "с";
            //
            // dtFrom
            //
            dtFrom.DataBindings.Add(new Binding("EditValue", viewModelBindingSource, "StartDate", true));
            dtFrom.EditValue = null;
            dtFrom.Location = new Point(243, 13);
            dtFrom.Name = "dtFrom";
            dtFrom.Properties.AllowNullInput = DefaultBoolean.True;
            dtFrom.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            dtFrom.Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
            dtFrom.Properties.Mask.UseMaskAsDisplayFormat = true;
            dtFrom.Properties.MinValue = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            dtFrom.Properties.VistaTimeProperties.Buttons.AddRange(new EditorButton[] {
                new EditorButton()});
            dtFrom.Size = new Size(100, 20);
            dtFrom.TabIndex = 4;
            //
            // labelControl1
            //
            labelControl1.Location = new Point(12, 16);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(54, 13);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Инспекция";
            //
            // gcData
            //
            gcData.DataCollection = null;
            gcData.DataSource = dataBindingSource;
            gcData.Dock = DockStyle.Fill;
            gcData.Location = new Point(0, 76);
            gcData.MainView = gridView1;
            gcData.Name = "gcData";
            gcData.Size = new Size(764, 386);
            gcData.TabIndex = 26;
            gcData.ViewCollection.AddRange(new BaseView[] {
                gridView1});
            //
            // dataBindingSource
            //
            dataBindingSource.DataSource = typeof(ClaimCheckView);
            //
            // gridView1
            //
            gridView1.Columns.AddRange(new GridColumn[] {
                colInspectorateCode,
                colPaymentNumber,
                colOperationDate,
                colPersonName,
                colSumma,
                colDateOfPayment,
                colPaymentGroup,
                colUnicNumberKV});
            gridView1.GridControl = gcData;
            gridView1.Name = "gridView1";
            gridView1.OptionsBehavior.ReadOnly = true;
            gridView1.OptionsView.ShowAutoFilterRow = true;
            gridView1.OptionsView.ShowGroupPanel = false;
            //
            // colInspectorateCode
            //
            colInspectorateCode.Caption = "Инспекция";
            colInspectorateCode.FieldName = "Code";
            colInspectorateCode.Name = "colInspectorateCode";
            colInspectorateCode.OptionsColumn.AllowEdit = false;
            colInspectorateCode.Visible = true;
            colInspectorateCode.VisibleIndex = 0;
            //
            // colPaymentNumber
            //
            colPaymentNumber.Caption = "Номер квитанции";
            colPaymentNumber.FieldName = "PaymentNumber";
            colPaymentNumber.Name = "colPaymentNumber";
            colPaymentNumber.OptionsColumn.AllowEdit = false;
            colPaymentNumber.Visible = true;
            colPaymentNumber.VisibleIndex = 1;
            //
            // colOperationDate
            //
            colOperationDate.Caption = "Дата выдачи квитанции";
            colOperationDate.FieldName = "OperationDate";
            colOperationDate.Name = "colOperationDate";
            colOperationDate.OptionsColumn.AllowEdit = false;
            colOperationDate.Visible = true;
            colOperationDate.VisibleIndex = 2;
            //
            // colPersonName
            //
            colPersonName.Caption = "Плательщик";
            colPersonName.FieldName = "PersonName";
            colPersonName.Name = "colPersonName";
            colPersonName.OptionsColumn.AllowEdit = false;
            colPersonName.Visible = true;
            colPersonName.VisibleIndex = 3;
            //
            // colSumma
            //
            colSumma.Caption = "Сумма";
            colSumma.FieldName = "Summa";
            colSumma.Name = "colSumma";
            colSumma.OptionsColumn.AllowEdit = false;
            colSumma.Visible = true;
            colSumma.VisibleIndex = 4;
            //
            // colDateOfPayment
            //
            colDateOfPayment.Caption = "Дата оплаты";
            colDateOfPayment.FieldName = "DateOfPayment";
            colDateOfPayment.Name = "colDateOfPayment";
            colDateOfPayment.OptionsColumn.AllowEdit = false;
            colDateOfPayment.Visible = true;
            colDateOfPayment.VisibleIndex = 5;
            //
            // colPaymentGroup
            //
            colPaymentGroup.Caption = "Назначение платежа";
            colPaymentGroup.FieldName = "PaymentGroup";
            colPaymentGroup.Name = "colPaymentGroup";
            colPaymentGroup.OptionsColumn.AllowEdit = false;
            colPaymentGroup.Visible = true;
            colPaymentGroup.VisibleIndex = 6;
            //
            // colUnicNumberKV
            //
            colUnicNumberKV.Caption = "Уникальный номер квитанции";
            colUnicNumberKV.FieldName = "UniqueNumberKV";
            colUnicNumberKV.Name = "colUnicNumberKV";
            colUnicNumberKV.OptionsColumn.AllowEdit = false;
            colUnicNumberKV.Visible = true;
            colUnicNumberKV.VisibleIndex = 7;
            //
            // bmData
            //
            bmData.Bars.AddRange(new Bar[] {
                bar1});
            bmData.BarsCollection = null;
            bmData.DockControls.Add(barDockControlTop);
            bmData.DockControls.Add(barDockControlBottom);
            bmData.DockControls.Add(barDockControlLeft);
            bmData.DockControls.Add(barDockControlRight);
            bmData.DockControls.Add(standaloneBarDockControl2);
            bmData.Form = this;
            bmData.MaxItemId = 1;
            //
            // bar1
            //
            bar1.BarName = "Toolbox";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = BarDockStyle.Top;
            bar1.FloatLocation = new Point(69, 147);
            bar1.Offset = 2;
            bar1.OptionsBar.AllowRename = true;
            bar1.Text = "Toolbox";
            //
            // barDockControlTop
            //
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Size = new Size(764, 29);
            //
            // barDockControlBottom
            //
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 462);
            barDockControlBottom.Size = new Size(764, 0);
            //
            // barDockControlLeft
            //
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 29);
            barDockControlLeft.Size = new Size(0, 433);
            //
            // barDockControlRight
            //
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(764, 29);
            barDockControlRight.Size = new Size(0, 433);
            //
            // standaloneBarDockControl2
            //
            standaloneBarDockControl2.AutoSize = true;
            standaloneBarDockControl2.CausesValidation = false;
            standaloneBarDockControl2.Dock = DockStyle.Top;
            standaloneBarDockControl2.Location = new Point(0, 76);
            standaloneBarDockControl2.Name = "standaloneBarDockControl2";
            standaloneBarDockControl2.Size = new Size(764, 0);
            standaloneBarDockControl2.Text = "standaloneBarDockControl2";
            //
            // ClaimCheckDataWinForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(764, 462);
            Controls.Add(standaloneBarDockControl2);
            Controls.Add(gcData);
            Controls.Add(panelControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "ClaimCheckDataWinForm";
            Text = "Квитанции";
            ((ISupportInitialize)panelControl1).EndInit();
            panelControl1.ResumeLayout(false);
            panelControl1.PerformLayout();
            ((ISupportInitialize)cbInspectorate.Properties).EndInit();
            ((ISupportInitialize)viewModelBindingSource).EndInit();
            ((ISupportInitialize)inspectorateBindingSource).EndInit();
            ((ISupportInitialize)dtTo.Properties.VistaTimeProperties).EndInit();
            ((ISupportInitialize)dtTo.Properties).EndInit();
            ((ISupportInitialize)dtFrom.Properties.VistaTimeProperties).EndInit();
            ((ISupportInitialize)dtFrom.Properties).EndInit();
            ((ISupportInitialize)gcData).EndInit();
            ((ISupportInitialize)dataBindingSource).EndInit();
            ((ISupportInitialize)gridView1).EndInit();
            ((ISupportInitialize)bmData).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// This class adds no members and only closes AbstractDataWinForm over ClaimCheckView, so
    /// ClaimCheckDataWinForm derives from a non-generic base.
    /// </summary>
    public class FakeClaimCheckDataWinForm 
        : AbstractDataWinForm<ClaimCheckView>
    {
    }
}

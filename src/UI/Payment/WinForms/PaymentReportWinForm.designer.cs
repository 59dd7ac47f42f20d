using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.UI.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    partial class PaymentReportWinForm
    {
        public PaymentReportWinForm(ReportType reportType, PersonView person = null)
            : base()
        {
            _reportType = reportType;

            InitializeComponent();

            List<PaymentGroup> paymentGroups = new List<PaymentGroup>();

            editFormButtonsControl1.btnOk.Click += btnOk_Click;
            editFormButtonsControl1.btnCancel.Click += btnCancel_Click;

            //Репозитарии
            if (!DaldeNia.Platform.DAL.Common.Current.IsMain)
            {
                this.okatoBindingSource.DataSource = new System.Windows.Data.ListCollectionView(new DaldeNia.DAL.Payment.OkatoDAO(new DaldeNia.DAL.Common.UnitOfWork(false)).GetByInspectorateId(Platform.DAL.Common.Current.Inspectorate_Id));

            }
            else
            {
                this.okatoBindingSource.DataSource =
                     new System.Windows.Data.ListCollectionView(new DaldeNia.DAL.Payment.OkatoDAO(new DaldeNia.DAL.Common.UnitOfWork(false)).GetAll());
            }

            KBKbindingSource.DataSource =
                                     new System.Windows.Data.ListCollectionView(new Platform.DAL.Common.KbkDAO(new DaldeNia.DAL.Common.UnitOfWork(false)).GetAll());

            liKBK.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            cbKBK.Properties.DataSource = this.KBKbindingSource.DataSource;
            this.cbKBK.Properties.DisplayMember = "Note";

            seInspectorate.Properties.Buttons[1].Visible = false;
            seInspectorate.Properties.Buttons[1].Enabled = false;

            liOkato.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            liKBKCheck.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            liProgressBar.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            cbOKATO.Properties.DataSource = this.okatoBindingSource.DataSource;
            this.cbOKATO.Properties.DisplayMember = "Code";
            teAccountant.Text = ClientOptionManager.ChiefAccountant;

            switch (_reportType)
            {


                case ReportType.PaymentListCancel:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.PaymentListPayed:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.AdvanceFounds:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.AdvanceFoundsComparison:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liBeginDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liEndDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liYear.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.Deduct:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liBeginDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liEndDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liYear.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.DiffZeroByte:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liBeginDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liEndDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liYear.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.DecreasePayment:
                    liPaymentGroup.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liPersonType.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.ByStatus:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.ReceivePayments:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liPersonType.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.Inspectorate:
                    liOkato.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    liKBK.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.BKUMonth:
                    liOkato.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.JGRMonth:
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    paymentGroups.Add(new PaymentGroup { Id = 0, Name = "Все" });
                    this.layoutControl1.Height = 62;
                    break;
                case ReportType.Statistics:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.OperationlConsolidated:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.layoutControl1.Height = 31;
                    break;
                case ReportType.EconomyClass:
                    this.liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                case ReportType.EconomyTaxOrg:
                    this.liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
               case ReportType.EconomyTaxKind:
                    paymentGroups.Add(new PaymentGroup { Id = 0, Name = "Все" });
                    liKBKCheck.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.EconomyTaxOrgKind:
                    paymentGroups.Add(new PaymentGroup { Id = 0, Name = "Все" });
                    break;
                case ReportType.KVSRegions:
                    this.Height = 180;
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    liProgressBar.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    this.layoutControl1.Height = 100;
                    break;
                case ReportType.TaxationAnalytical:
                    this.liYear.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    this.liPaymentGroup.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.liInspectorate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.liBeginDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.liEndDate.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    this.liQuartal.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                    break;
                case ReportType.TaxOrgKind:
                    paymentGroups.Add(new PaymentGroup { Id = 0, Name = "Все" });
                    break;
                case ReportType.PaymentsComparisonReport:
                case ReportType.Operations365:
                    {
                        this.seInspectorate.Properties.Buttons[1].Visible = DaldeNia.Platform.DAL.Common.Current.IsMain;

                        this.seInspectorate.Properties.Buttons[1].Enabled = DaldeNia.Platform.DAL.Common.Current.IsMain;
                        this.liYear.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        liQuartal.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        this.liPaymentGroup.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        this.liOkato.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        liKBKCheck.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        liPictureBox.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        liStatus.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        liProgressBar.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                        lcAccountant.Visibility =DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
                        this.Height = 170;
             
                    }
                    break;
                case ReportType.PaymentListClosing:
                    liPaymentGroup.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
                    break;
                default:
                    throw new NotSupportedException(String.Format("Неподдерживемый тип отчета: {0}", _reportType));
            }

            if (_reportType == ReportType.DecreasePayment || _reportType == ReportType.EconomyClass || _reportType == ReportType.ByStatus)
            {
                edBeginDate.EditValue = new DateTime(DateTime.Now.Year, 1, 1);
            }
            else
            {
                edBeginDate.EditValue = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            }
            edEndDate.EditValue = DateTime.Today;
            this.seYear.Value = DateTime.Today.Year;

            paymentGroups.AddRange((new DaldeNia.DAL.Payment.PaymentGroupDAO(new DaldeNia.DAL.Common.UnitOfWork(false))).GetAll().OrderBy(x => x.Name).ToList());

            paymentGroupBindingSource.DataSource = paymentGroups;

            cbPaymentGroup.EditValue = paymentGroups[0];

            var dsInspectorate = (new Platform.DAL.Common.InspectorateDAO(new DaldeNia.DAL.Common.UnitOfWork(false))).GetAll();

            switch (_reportType)
            {
                case ReportType.Statistics:
                    dsInspectorate = RemoveRegionalInspectorate(dsInspectorate);
                    break;
                case ReportType.Inspectorate:
                    dsInspectorate = RemoveRegionalInspectorate(dsInspectorate);
                    break;
                case ReportType.BKUMonth:
                    dsInspectorate = RemoveRegionalInspectorate(dsInspectorate);
                    break;
                case ReportType.EconomyTaxOrgKind:
                    dsInspectorate = RemoveRegionalInspectorate(dsInspectorate);
                    break;
                case ReportType.JGRMonth:
                    break;
                default:
                    break;
            }
            this.InspectorateBindingSource.DataSource = dsInspectorate;
            seInspectorate.Properties.Items.AddRange(dsInspectorate.ToArray());

            SelectedInspectorate = dsInspectorate.Where(x => x.Id == DaldeNia.Platform.DAL.Common.Current.Inspectorate_Id).FirstOrDefault();
            
          

            seInspectorate.EditValue = dsInspectorate.Where(x => x.Id == DaldeNia.Platform.DAL.Common.Current.Inspectorate_Id).FirstOrDefault();
            if (seInspectorate.EditValue == null)
            {
                SelectedInspectorate = dsInspectorate.FirstOrDefault();
                seInspectorate.EditValue = dsInspectorate.FirstOrDefault();
            }
            seInspectorate.Properties.ReadOnly = !DaldeNia.Platform.DAL.Common.Current.IsMain;
        

           RepositoryItemComboBox comboBox = this.cePersonType.Properties;
            comboBox.Items.AddRange(new[] { "Все", "Физическое лицо", "Юридическое лицо" });
            this.cePersonType.SelectedIndex = 0;
            comboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
            this._person = person;
            
        }

        private List<Inspectorate> RemoveRegionalInspectorate(List<Inspectorate> inspectorates)
        {
            var reg = inspectorates.Where(x => x.Code==0).FirstOrDefault();
            if (reg != null)
            {
                inspectorates.Remove(reg);
            }
            return inspectorates;
        }

        private void SetStatusBar(string value, bool isError)
        {
            this.Invoke(new System.Threading.ThreadStart(delegate {
                this.lbStatus.Text = value;
                this.lbStatus.ForeColor = isError ? Color.Red : Color.Green;
                    }));
        }

        private void SetProgressBar(int value)
        {
            this.Invoke(new System.Threading.ThreadStart(delegate {
                this.Progress.Position = value;
            }));
        }

        private void SetProgressBarMaximum(int value)
        {
            this.Invoke(new System.Threading.ThreadStart(delegate
            {
                this.Progress.Properties.Maximum = value;
            }));
        }

        private void SetDisableForm(bool isDisable)
        {
            this.Invoke(new System.Threading.ThreadStart(delegate
            {
                this.edBeginDate.Enabled =
                    this.edEndDate.Enabled = !isDisable;
                this.editFormButtonsControl1.btnOk.Enabled = !isDisable;
            }));
        }

        private void ReportSetStatus(object obj, DaldeNia.ViewModel.Payment.PaymentReportManager.PaymentReportEventArgs ev)
        {
            if(ev.CountReaded.HasValue)
                this.SetProgressBar(ev.CountReaded.Value);

            this.SetStatusBar(ev.Message, ev.IsError);

            if (ev.IsFinish)
            {
                // The report raises its finish event from the worker thread.
                this.Invoke(new System.Threading.ThreadStart(delegate { this.pictureBox.Image = null; }));
                this.SetProgressBar(0);
                if(ev.IsError)
                    this.Invoke(new System.Threading.ThreadStart(delegate { this.ShowMessage(ev.Message, "Ошибка", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand); }));
                this.SetDisableForm(false);
            }
        }

        #region eventHandler

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (reportTask != null && reportTask.Status == System.Threading.Tasks.TaskStatus.Running)
            {
                SetStatusBar("Формирование отчета отменено пользователем. Завершение...", false);
                cancelTokenSource.Cancel();
                return;
            }

            if (reportTask != null)
                reportTask.Dispose();
            DaldeNia.ViewModel.Payment.PaymentReportManager.PaymentReportEvent -= ReportSetStatus;
            this.Close();
        }

        private void teAccountant_EditValueChanged(object sender, EventArgs e)
        {
            if (ClientOptionManager.ChiefAccountant.Equals(teAccountant.Text))
                return;
            ClientOptionManager.ChiefAccountant = teAccountant.Text;
            ClientOptionManager.Save();
        }

        private void seInspectorate_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Glyph)
            {
                seInspectorate.SelectedItem = null;
                
            }
        }
        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.cePersonType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.teAccountant = new DevExpress.XtraEditors.TextEdit();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.lbStatus = new DevExpress.XtraEditors.LabelControl();
            this.Progress = new DevExpress.XtraEditors.ProgressBarControl();
            this.ceWithKBK = new DevExpress.XtraEditors.CheckEdit();
            this.cbOKATO = new IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit();
            this.cbPaymentGroup = new IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit();
            this.paymentGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.seYear = new DevExpress.XtraEditors.SpinEdit();
            this.edEndDate = new IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit();
            this.edBeginDate = new IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit();
            this.seInspectorate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.InspectorateBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.seQuartal = new DevExpress.XtraEditors.SpinEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.liBeginDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.liEndDate = new DevExpress.XtraLayout.LayoutControlItem();
            this.liYear = new DevExpress.XtraLayout.LayoutControlItem();
            this.liPaymentGroup = new DevExpress.XtraLayout.LayoutControlItem();
            this.liQuartal = new DevExpress.XtraLayout.LayoutControlItem();
            this.liOkato = new DevExpress.XtraLayout.LayoutControlItem();
            this.liInspectorate = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.liKBKCheck = new DevExpress.XtraLayout.LayoutControlItem();
            this.liProgressBar = new DevExpress.XtraLayout.LayoutControlItem();
            this.liStatus = new DevExpress.XtraLayout.LayoutControlItem();
            this.liPictureBox = new DevExpress.XtraLayout.LayoutControlItem();
            this.lcAccountant = new DevExpress.XtraLayout.LayoutControlItem();
            this.liPersonType = new DevExpress.XtraLayout.LayoutControlItem();
            this.editFormButtonsControl1 = new IS.DaldeNia.UI.Common.WinControls.EditFormButtonsControl();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.okatoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.KBKbindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cbKBK = new IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit();
            this.liKBK = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cePersonType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAccountant.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceWithKBK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOKATO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPaymentGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGroupBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seYear.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEndDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEndDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBeginDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBeginDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seInspectorate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InspectorateBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.seQuartal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liBeginDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liEndDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPaymentGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liQuartal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liOkato)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liInspectorate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liKBKCheck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liProgressBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAccountant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPersonType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.okatoBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.KBKbindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbKBK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.liKBK)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.cbKBK);
            this.layoutControl1.Controls.Add(this.cePersonType);
            this.layoutControl1.Controls.Add(this.teAccountant);
            this.layoutControl1.Controls.Add(this.pictureBox);
            this.layoutControl1.Controls.Add(this.lbStatus);
            this.layoutControl1.Controls.Add(this.Progress);
            this.layoutControl1.Controls.Add(this.ceWithKBK);
            this.layoutControl1.Controls.Add(this.cbOKATO);
            this.layoutControl1.Controls.Add(this.cbPaymentGroup);
            this.layoutControl1.Controls.Add(this.seYear);
            this.layoutControl1.Controls.Add(this.edEndDate);
            this.layoutControl1.Controls.Add(this.edBeginDate);
            this.layoutControl1.Controls.Add(this.seInspectorate);
            this.layoutControl1.Controls.Add(this.seQuartal);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1144, 146, 250, 350);
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(511, 201);
            this.layoutControl1.TabIndex = 1;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // cePersonType
            // 
            this.cePersonType.Location = new System.Drawing.Point(104, 36);
            this.cePersonType.Name = "cePersonType";
            this.cePersonType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cePersonType.Size = new System.Drawing.Size(378, 20);
            this.cePersonType.StyleController = this.layoutControl1;
            this.cePersonType.TabIndex = 182;
            // 
            // teAccountant
            // 
            this.teAccountant.Location = new System.Drawing.Point(117, 60);
            this.teAccountant.Name = "teAccountant";
            this.teAccountant.Size = new System.Drawing.Size(365, 20);
            this.teAccountant.StyleController = this.layoutControl1;
            this.teAccountant.TabIndex = 181;
            this.teAccountant.EditValueChanged += new System.EventHandler(this.teAccountant_EditValueChanged);
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(12, 203);
            this.pictureBox.MinimumSize = new System.Drawing.Size(20, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(20, 20);
            this.pictureBox.TabIndex = 180;
            this.pictureBox.TabStop = false;
            // 
            // lbStatus
            // 
            this.lbStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic);
            this.lbStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbStatus.Location = new System.Drawing.Point(36, 203);
            this.lbStatus.MaximumSize = new System.Drawing.Size(0, 19);
            this.lbStatus.MinimumSize = new System.Drawing.Size(0, 15);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(446, 19);
            this.lbStatus.StyleController = this.layoutControl1;
            this.lbStatus.TabIndex = 179;
            // 
            // Progress
            // 
            this.Progress.Location = new System.Drawing.Point(12, 227);
            this.Progress.Name = "Progress";
            this.Progress.Size = new System.Drawing.Size(470, 12);
            this.Progress.StyleController = this.layoutControl1;
            this.Progress.TabIndex = 8;
            // 
            // ceWithKBK
            // 
            this.ceWithKBK.Location = new System.Drawing.Point(12, 180);
            this.ceWithKBK.Name = "ceWithKBK";
            this.ceWithKBK.Properties.Caption = "Формировать с КБК";
            this.ceWithKBK.Size = new System.Drawing.Size(470, 19);
            this.ceWithKBK.StyleController = this.layoutControl1;
            this.ceWithKBK.TabIndex = 10;
            // 
            // cbOKATO
            // 
            this.cbOKATO.Location = new System.Drawing.Point(104, 132);
            this.cbOKATO.Name = "cbOKATO";
            this.cbOKATO.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cbOKATO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbOKATO.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("CodeNote", "", 5, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.cbOKATO.Properties.DisplayMember = "Code";
            this.cbOKATO.Properties.NullText = " ";
            this.cbOKATO.Properties.ShowHeader = false;
            this.cbOKATO.Size = new System.Drawing.Size(378, 20);
            this.cbOKATO.StyleController = this.layoutControl1;
            this.cbOKATO.TabIndex = 10;
            // 
            // cbPaymentGroup
            // 
            this.cbPaymentGroup.Location = new System.Drawing.Point(104, 108);
            this.cbPaymentGroup.Name = "cbPaymentGroup";
            this.cbPaymentGroup.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cbPaymentGroup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPaymentGroup.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "", 5, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.cbPaymentGroup.Properties.DataSource = this.paymentGroupBindingSource;
            this.cbPaymentGroup.Properties.DisplayMember = "Name";
            this.cbPaymentGroup.Properties.NullText = " ";
            this.cbPaymentGroup.Properties.ShowHeader = false;
            this.cbPaymentGroup.Size = new System.Drawing.Size(378, 20);
            this.cbPaymentGroup.StyleController = this.layoutControl1;
            this.cbPaymentGroup.TabIndex = 14;
            // 
            // paymentGroupBindingSource
            // 
            this.paymentGroupBindingSource.DataSource = typeof(DaldeNia.Platform.Core.Data.PaymentGroup);
            // 
            // seYear
            // 
            this.seYear.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.seYear.Location = new System.Drawing.Point(31, 84);
            this.seYear.Name = "seYear";
            this.seYear.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seYear.Size = new System.Drawing.Size(71, 20);
            this.seYear.StyleController = this.layoutControl1;
            this.seYear.TabIndex = 8;
            // 
            // edEndDate
            // 
            this.edEndDate.EditValue = null;
            this.edEndDate.Location = new System.Drawing.Point(245, 84);
            this.edEndDate.Name = "edEndDate";
            this.edEndDate.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.edEndDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edEndDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            this.edEndDate.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.edEndDate.Properties.MinValue = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.edEndDate.Properties.NullText = " ";
            this.edEndDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edEndDate.Size = new System.Drawing.Size(136, 20);
            this.edEndDate.StyleController = this.layoutControl1;
            this.edEndDate.TabIndex = 6;
            // 
            // edBeginDate
            // 
            this.edBeginDate.EditValue = null;
            this.edBeginDate.Location = new System.Drawing.Point(114, 84);
            this.edBeginDate.Name = "edBeginDate";
            this.edBeginDate.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.edBeginDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edBeginDate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
            this.edBeginDate.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.edBeginDate.Properties.MinValue = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            this.edBeginDate.Properties.NullText = " ";
            this.edBeginDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edBeginDate.Size = new System.Drawing.Size(111, 20);
            this.edBeginDate.StyleController = this.layoutControl1;
            this.edBeginDate.TabIndex = 5;
            // 
            // seInspectorate
            // 
            this.seInspectorate.Location = new System.Drawing.Point(104, 12);
            this.seInspectorate.Name = "seInspectorate";
            this.seInspectorate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Все", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", null, null, true)});
            this.seInspectorate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.seInspectorate.Size = new System.Drawing.Size(378, 20);
            this.seInspectorate.StyleController = this.layoutControl1;
            this.seInspectorate.TabIndex = 4;
            this.seInspectorate.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.seInspectorate_ButtonClick);
            // 
            // InspectorateBindingSource
            // 
            this.InspectorateBindingSource.DataSource = typeof(DaldeNia.Platform.Core.Data.Inspectorate);
            // 
            // seQuartal
            // 
            this.seQuartal.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.seQuartal.Location = new System.Drawing.Point(432, 84);
            this.seQuartal.Name = "seQuartal";
            this.seQuartal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.seQuartal.Properties.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.seQuartal.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Default;
            this.seQuartal.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.seQuartal.Properties.MaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.seQuartal.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.seQuartal.Properties.NullText = " ";
            this.seQuartal.Size = new System.Drawing.Size(50, 20);
            this.seQuartal.StyleController = this.layoutControl1;
            this.seQuartal.TabIndex = 15;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.liBeginDate,
            this.liEndDate,
            this.liYear,
            this.liPaymentGroup,
            this.liQuartal,
            this.liOkato,
            this.liInspectorate,
            this.emptySpaceItem1,
            this.liKBKCheck,
            this.liProgressBar,
            this.liStatus,
            this.liPictureBox,
            this.lcAccountant,
            this.liPersonType,
            this.liKBK});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(494, 267);
            this.layoutControlGroup1.Text = "Root";
            this.layoutControlGroup1.TextVisible = false;
            // 
            // liBeginDate
            // 
            this.liBeginDate.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liBeginDate.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liBeginDate.Control = this.edBeginDate;
            this.liBeginDate.CustomizationFormText = "с";
            this.liBeginDate.Location = new System.Drawing.Point(94, 72);
            this.liBeginDate.MaxSize = new System.Drawing.Size(0, 24);
            this.liBeginDate.MinSize = new System.Drawing.Size(59, 24);
            this.liBeginDate.Name = "liBeginDate";
            this.liBeginDate.Size = new System.Drawing.Size(123, 24);
            this.liBeginDate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.liBeginDate.Spacing = new DevExpress.XtraLayout.Utils.Padding(1, 0, 0, 0);
            this.liBeginDate.Text = "с";
            this.liBeginDate.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.liBeginDate.TextSize = new System.Drawing.Size(7, 13);
            this.liBeginDate.TextToControlDistance = 0;
            // 
            // liEndDate
            // 
            this.liEndDate.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liEndDate.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liEndDate.Control = this.edEndDate;
            this.liEndDate.CustomizationFormText = "до";
            this.liEndDate.Location = new System.Drawing.Point(217, 72);
            this.liEndDate.MaxSize = new System.Drawing.Size(0, 24);
            this.liEndDate.MinSize = new System.Drawing.Size(67, 24);
            this.liEndDate.Name = "liEndDate";
            this.liEndDate.Size = new System.Drawing.Size(156, 24);
            this.liEndDate.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.liEndDate.Spacing = new DevExpress.XtraLayout.Utils.Padding(1, 0, 0, 0);
            this.liEndDate.Text = "до";
            this.liEndDate.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.liEndDate.TextSize = new System.Drawing.Size(15, 13);
            this.liEndDate.TextToControlDistance = 0;
            // 
            // liYear
            // 
            this.liYear.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liYear.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liYear.Control = this.seYear;
            this.liYear.CustomizationFormText = "Год";
            this.liYear.Location = new System.Drawing.Point(0, 72);
            this.liYear.MaxSize = new System.Drawing.Size(94, 24);
            this.liYear.MinSize = new System.Drawing.Size(94, 24);
            this.liYear.Name = "liYear";
            this.liYear.Size = new System.Drawing.Size(94, 24);
            this.liYear.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.liYear.Text = "Год";
            this.liYear.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.liYear.TextSize = new System.Drawing.Size(19, 13);
            this.liYear.TextToControlDistance = 0;
            this.liYear.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // liPaymentGroup
            // 
            this.liPaymentGroup.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liPaymentGroup.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liPaymentGroup.Control = this.cbPaymentGroup;
            this.liPaymentGroup.CustomizationFormText = "layoutControlItem4";
            this.liPaymentGroup.Location = new System.Drawing.Point(0, 96);
            this.liPaymentGroup.Name = "liPaymentGroup";
            this.liPaymentGroup.Size = new System.Drawing.Size(474, 24);
            this.liPaymentGroup.Text = "Группа платежей";
            this.liPaymentGroup.TextSize = new System.Drawing.Size(89, 13);
            // 
            // liQuartal
            // 
            this.liQuartal.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liQuartal.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liQuartal.Control = this.seQuartal;
            this.liQuartal.CustomizationFormText = "квартал";
            this.liQuartal.Location = new System.Drawing.Point(373, 72);
            this.liQuartal.MaxSize = new System.Drawing.Size(101, 24);
            this.liQuartal.MinSize = new System.Drawing.Size(101, 24);
            this.liQuartal.Name = "liQuartal";
            this.liQuartal.Size = new System.Drawing.Size(101, 24);
            this.liQuartal.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.liQuartal.Text = "квартал";
            this.liQuartal.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.liQuartal.TextSize = new System.Drawing.Size(42, 13);
            this.liQuartal.TextToControlDistance = 5;
            this.liQuartal.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // liOkato
            // 
            this.liOkato.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liOkato.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liOkato.Control = this.cbOKATO;
            this.liOkato.CustomizationFormText = "ОКТМО";
            this.liOkato.Location = new System.Drawing.Point(0, 120);
            this.liOkato.Name = "liOkato";
            this.liOkato.Size = new System.Drawing.Size(474, 24);
            this.liOkato.Text = "ОКТМО";
            this.liOkato.TextSize = new System.Drawing.Size(89, 13);
            // 
            // liInspectorate
            // 
            this.liInspectorate.AppearanceItemCaption.Options.UseTextOptions = true;
            this.liInspectorate.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.liInspectorate.Control = this.seInspectorate;
            this.liInspectorate.CustomizationFormText = "Инспекция";
            this.liInspectorate.Location = new System.Drawing.Point(0, 0);
            this.liInspectorate.Name = "liInspectorate";
            this.liInspectorate.Size = new System.Drawing.Size(474, 24);
            this.liInspectorate.Text = "Инспекция";
            this.liInspectorate.TextSize = new System.Drawing.Size(89, 13);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
            this.emptySpaceItem1.Location = new System.Drawing.Point(0, 231);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(10, 16);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(474, 16);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.Text = "emptySpaceItem1";
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // liKBKCheck
            // 
            this.liKBKCheck.Control = this.ceWithKBK;
            this.liKBKCheck.CustomizationFormText = "liKBKCheck";
            this.liKBKCheck.Location = new System.Drawing.Point(0, 168);
            this.liKBKCheck.Name = "liKBKCheck";
            this.liKBKCheck.Size = new System.Drawing.Size(474, 23);
            this.liKBKCheck.Text = "Формировать с КБК";
            this.liKBKCheck.TextSize = new System.Drawing.Size(0, 0);
            this.liKBKCheck.TextToControlDistance = 0;
            this.liKBKCheck.TextVisible = false;
            // 
            // liProgressBar
            // 
            this.liProgressBar.Control = this.Progress;
            this.liProgressBar.CustomizationFormText = "liProgressBar";
            this.liProgressBar.Location = new System.Drawing.Point(0, 215);
            this.liProgressBar.Name = "liProgressBar";
            this.liProgressBar.Size = new System.Drawing.Size(474, 16);
            this.liProgressBar.Text = "liProgressBar";
            this.liProgressBar.TextSize = new System.Drawing.Size(0, 0);
            this.liProgressBar.TextToControlDistance = 0;
            this.liProgressBar.TextVisible = false;
            // 
            // liStatus
            // 
            this.liStatus.Control = this.lbStatus;
            this.liStatus.CustomizationFormText = "liStatus";
            this.liStatus.Location = new System.Drawing.Point(24, 191);
            this.liStatus.Name = "liStatus";
            this.liStatus.Size = new System.Drawing.Size(450, 24);
            this.liStatus.Text = " ";
            this.liStatus.TextSize = new System.Drawing.Size(0, 0);
            this.liStatus.TextToControlDistance = 0;
            this.liStatus.TextVisible = false;
            // 
            // liPictureBox
            // 
            this.liPictureBox.Control = this.pictureBox;
            this.liPictureBox.CustomizationFormText = "liPictureBox";
            this.liPictureBox.Location = new System.Drawing.Point(0, 191);
            this.liPictureBox.Name = "liPictureBox";
            this.liPictureBox.Size = new System.Drawing.Size(24, 24);
            this.liPictureBox.Text = "liPictureBox";
            this.liPictureBox.TextSize = new System.Drawing.Size(0, 0);
            this.liPictureBox.TextToControlDistance = 0;
            this.liPictureBox.TextVisible = false;
            // 
            // lcAccountant
            // 
            this.lcAccountant.Control = this.teAccountant;
            this.lcAccountant.CustomizationFormText = "Главный бухгалтер";
            this.lcAccountant.Location = new System.Drawing.Point(0, 48);
            this.lcAccountant.Name = "lcAccountant";
            this.lcAccountant.Size = new System.Drawing.Size(474, 24);
            this.lcAccountant.Text = "Главный бухгалтер";
            this.lcAccountant.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            this.lcAccountant.TextSize = new System.Drawing.Size(100, 13);
            this.lcAccountant.TextToControlDistance = 5;
            this.lcAccountant.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // liPersonType
            // 
            this.liPersonType.Control = this.cePersonType;
            this.liPersonType.CustomizationFormText = "Тип лица";
            this.liPersonType.Location = new System.Drawing.Point(0, 24);
            this.liPersonType.Name = "liPersonType";
            this.liPersonType.Size = new System.Drawing.Size(474, 24);
            this.liPersonType.Text = "Тип лица";
            this.liPersonType.TextSize = new System.Drawing.Size(89, 13);
            this.liPersonType.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // editFormButtonsControl1
            // 
            this.editFormButtonsControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.editFormButtonsControl1.Location = new System.Drawing.Point(0, 201);
            this.editFormButtonsControl1.MaximumSize = new System.Drawing.Size(20000, 36);
            this.editFormButtonsControl1.MinimumSize = new System.Drawing.Size(0, 36);
            this.editFormButtonsControl1.Name = "editFormButtonsControl1";
            this.editFormButtonsControl1.Size = new System.Drawing.Size(511, 36);
            this.editFormButtonsControl1.TabIndex = 0;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.seQuartal;
            this.layoutControlItem1.CustomizationFormText = "квартал";
            this.layoutControlItem1.Location = new System.Drawing.Point(510, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(101, 24);
            this.layoutControlItem1.Text = "квартал";
            this.layoutControlItem1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
            this.layoutControlItem1.TextSize = new System.Drawing.Size(42, 13);
            this.layoutControlItem1.TextToControlDistance = 5;
            this.layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // okatoBindingSource
            // 
            this.okatoBindingSource.DataSource = typeof(DaldeNia.Platform.Core.Data.OKATO);
            // 
            // KBKbindingSource
            // 
            this.KBKbindingSource.DataSource = typeof(DaldeNia.Platform.Core.Data.KBK);
            // 
            // cbKBK
            // 
            this.cbKBK.Location = new System.Drawing.Point(104, 156);
            this.cbKBK.Name = "cbKBK";
            this.cbKBK.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cbKBK.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbKBK.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Note", "", 20, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.cbKBK.Properties.ShowHeader = false;
            this.cbKBK.Size = new System.Drawing.Size(378, 20);
            this.cbKBK.StyleController = this.layoutControl1;
            this.cbKBK.TabIndex = 183;
            // 
            // liKBK
            // 
            this.liKBK.Control = this.cbKBK;
            this.liKBK.CustomizationFormText = "КБК";
            this.liKBK.Location = new System.Drawing.Point(0, 144);
            this.liKBK.Name = "liKBK";
            this.liKBK.Size = new System.Drawing.Size(474, 24);
            this.liKBK.Text = "КБК";
            this.liKBK.TextSize = new System.Drawing.Size(89, 13);
            // 
            // PaymentReportWinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(511, 237);
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.editFormButtonsControl1);
            this.Name = "PaymentReportWinForm";
            this.Text = "Формирование отчета";
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cePersonType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teAccountant.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Progress.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceWithKBK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbOKATO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPaymentGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paymentGroupBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seYear.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEndDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edEndDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBeginDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edBeginDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seInspectorate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InspectorateBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.seQuartal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liBeginDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liEndDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPaymentGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liQuartal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liOkato)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liInspectorate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liKBKCheck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liProgressBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lcAccountant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liPersonType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.okatoBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.KBKbindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbKBK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.liKBK)).EndInit();
            this.ResumeLayout(false);

        }

        private void PrintOperationConsolidatedReport()
        {
            DaldeNia.ViewModel.Payment.PaymentReportManager.PrintReportOperationConsolidated(edBeginDate.DateTime, edEndDate.DateTime,
                DaldeNia.Platform.DAL.Common.Current.RegionCode, token, ClientOptionManager.TemplatesType, ClientOptionManager.ConsolidationReportKload,
                ClientOptionManager.ConsolidationReportKadmViolCountInsp, ClientOptionManager.ConsolidationReportKcer, ClientOptionManager.ConsolidationReportKr);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private IS.DaldeNia.UI.Common.WinControls.EditFormButtonsControl editFormButtonsControl1;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit edEndDate;
        private IS.DaldeNia.UI.Common.WinControls.CurrentDateEdit edBeginDate;
        private DevExpress.XtraEditors.ComboBoxEdit seInspectorate;
        private DevExpress.XtraLayout.LayoutControlItem liInspectorate;
        private DevExpress.XtraLayout.LayoutControlItem liBeginDate;
        private DevExpress.XtraLayout.LayoutControlItem liEndDate;
        private DevExpress.XtraEditors.SpinEdit seYear;
        private DevExpress.XtraLayout.LayoutControlItem liYear;
        private System.Windows.Forms.BindingSource InspectorateBindingSource;
        private IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit cbPaymentGroup;
        private DevExpress.XtraLayout.LayoutControlItem liPaymentGroup;
        private System.Windows.Forms.BindingSource paymentGroupBindingSource;
        private DevExpress.XtraEditors.SpinEdit seQuartal;
        private DevExpress.XtraLayout.LayoutControlItem liQuartal;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit cbOKATO;
        private DevExpress.XtraLayout.LayoutControlItem liOkato;
        private System.Windows.Forms.BindingSource okatoBindingSource;
        private DevExpress.XtraEditors.CheckEdit ceWithKBK;
        private DevExpress.XtraLayout.LayoutControlItem liKBKCheck;
        private DevExpress.XtraEditors.ProgressBarControl Progress;
        private DevExpress.XtraLayout.LayoutControlItem liProgressBar;
        private DevExpress.XtraEditors.LabelControl lbStatus;
        private DevExpress.XtraLayout.LayoutControlItem liStatus;
        private System.Windows.Forms.PictureBox pictureBox;
        private DevExpress.XtraLayout.LayoutControlItem liPictureBox;
        private DevExpress.XtraEditors.TextEdit teAccountant;
        private DevExpress.XtraLayout.LayoutControlItem lcAccountant;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraEditors.ComboBoxEdit cePersonType;
        private DevExpress.XtraLayout.LayoutControlItem liPersonType;
        private IS.DaldeNia.UI.Common.WinControls.DataLookUpEdit cbKBK;
        private DevExpress.XtraLayout.LayoutControlItem liKBK;
        private System.Windows.Forms.BindingSource KBKbindingSource;
    }
}

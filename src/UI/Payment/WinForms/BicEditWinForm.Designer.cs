namespace IS.DaldeNia.UI.Payment.WinForms
{
    public partial class BicEditWinForm  : FakeBicEditWinForm
    {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private Common.WinControls.EditFormButtonsControl editFormButtonsControl1;
        private Common.WinControls.DataTextEdit teName;
        private Common.WinControls.DataTextEdit teCode;
        private DevExpress.XtraLayout.LayoutControlItem lcCode;
        private DevExpress.XtraLayout.LayoutControlItem lcName;
        private System.Windows.Forms.BindingSource modelBindingSource;
        private Common.WinControls.DataTextEdit teAdres;
        private DevExpress.XtraLayout.LayoutControlItem lcAdres;
        private Common.WinControls.DataTextEdit teParentBic;
        private Common.WinControls.DataTextEdit teIndex;
        private Common.WinControls.DataTextEdit teRegion;
        private DevExpress.XtraLayout.LayoutControlItem lcParentBic;
        private DevExpress.XtraLayout.LayoutControlItem lcRegion;
        private DevExpress.XtraLayout.LayoutControlItem lcIndex;
        private Common.WinControls.DataTextEdit teCountry;
        private DevExpress.XtraLayout.LayoutControlItem lcCountry;
        private Common.WinControls.DataTextEdit teType;
        private DevExpress.XtraLayout.LayoutControlItem lcType;

        public BicEditWinForm()
        {
            InitializeComponent();
        }

        protected override UI.Common.ViewModels.IAbstractEditViewModel<Core.Data.BIC> CreateEditViewModel(
            Platform.Core.Data.Enum.ExecuteType executeType, Core.Data.BIC item, object[] properties)
        {
            var vm = new ViewModel.Payment.BicEditViewModel(executeType, item, this);
                layoutControl1.OptionsView.IsReadOnly = vm.IsReadOnly ? 
                    DevExpress.Utils.DefaultBoolean.True : 
                    DevExpress.Utils.DefaultBoolean.False;
                editFormButtonsControl1.ViewModel = vm;
                modelBindingSource.DataSource = vm.Model;
            return vm;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            teParentBic = new Common.WinControls.DataTextEdit();
            modelBindingSource = new System.Windows.Forms.BindingSource(components);
            teIndex = new Common.WinControls.DataTextEdit();
            teRegion = new Common.WinControls.DataTextEdit();
            teAdres = new Common.WinControls.DataTextEdit();
            teName = new Common.WinControls.DataTextEdit();
            teCode = new Common.WinControls.DataTextEdit();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            lcCode = new DevExpress.XtraLayout.LayoutControlItem();
            lcParentBic = new DevExpress.XtraLayout.LayoutControlItem();
            lcName = new DevExpress.XtraLayout.LayoutControlItem();
            lcAdres = new DevExpress.XtraLayout.LayoutControlItem();
            lcRegion = new DevExpress.XtraLayout.LayoutControlItem();
            lcIndex = new DevExpress.XtraLayout.LayoutControlItem();
            editFormButtonsControl1 = new Common.WinControls.EditFormButtonsControl();
            teCountry = new Common.WinControls.DataTextEdit();
            lcCountry = new DevExpress.XtraLayout.LayoutControlItem();
            teType = new Common.WinControls.DataTextEdit();
            lcType = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)teParentBic.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)modelBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teIndex.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teRegion.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teAdres.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teCode.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCode).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcParentBic).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcAdres).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcRegion).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcIndex).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teCountry.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcCountry).BeginInit();
            ((System.ComponentModel.ISupportInitialize)teType.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)lcType).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.Controls.Add(teType);
            layoutControl1.Controls.Add(teCountry);
            layoutControl1.Controls.Add(teParentBic);
            layoutControl1.Controls.Add(teIndex);
            layoutControl1.Controls.Add(teRegion);
            layoutControl1.Controls.Add(teAdres);
            layoutControl1.Controls.Add(teName);
            layoutControl1.Controls.Add(teCode);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = layoutControlGroup1;
            layoutControl1.Size = new System.Drawing.Size(667, 121);
            layoutControl1.TabIndex = 0;
            layoutControl1.Text = "layoutControl1";
            // 
            // teParentBic
            // 
            teParentBic.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "PrntBIC", true));
            teParentBic.Location = new System.Drawing.Point(371, 12);
            teParentBic.Name = "teParentBic";
            teParentBic.Size = new System.Drawing.Size(90, 20);
            teParentBic.StyleController = layoutControl1;
            teParentBic.TabIndex = 8;
            // 
            // modelBindingSource
            // 
            modelBindingSource.DataSource = typeof(Core.Data.BIC);
            // 
            // teIndex
            // 
            teIndex.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Index", true));
            teIndex.Location = new System.Drawing.Point(97, 84);
            teIndex.Name = "teIndex";
            teIndex.Size = new System.Drawing.Size(170, 20);
            teIndex.StyleController = layoutControl1;
            teIndex.TabIndex = 7;
            // 
            // teRegion
            // 
            teRegion.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Region", true));
            teRegion.Location = new System.Drawing.Point(560, 84);
            teRegion.Name = "teRegion";
            teRegion.Size = new System.Drawing.Size(95, 20);
            teRegion.StyleController = layoutControl1;
            teRegion.TabIndex = 6;
            // 
            // teAdres
            // 
            teAdres.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Adress", true));
            teAdres.Location = new System.Drawing.Point(97, 60);
            teAdres.Name = "teAdres";
            teAdres.Size = new System.Drawing.Size(558, 20);
            teAdres.StyleController = layoutControl1;
            teAdres.TabIndex = 6;
            // 
            // teName
            // 
            teName.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Name", true));
            teName.Location = new System.Drawing.Point(97, 36);
            teName.Name = "teName";
            teName.Size = new System.Drawing.Size(558, 20);
            teName.StyleController = layoutControl1;
            teName.TabIndex = 5;
            // 
            // teCode
            // 
            teCode.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Code", true));
            teCode.Location = new System.Drawing.Point(97, 12);
            teCode.Name = "teCode";
            teCode.Size = new System.Drawing.Size(130, 20);
            teCode.StyleController = layoutControl1;
            teCode.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.CustomizationFormText = "layoutControlGroup1";
            layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { lcCode, lcName, lcAdres, lcRegion, lcIndex, lcCountry, lcType, lcParentBic });
            layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Size = new System.Drawing.Size(667, 121);
            layoutControlGroup1.Text = "Root";
            layoutControlGroup1.TextVisible = false;
            // 
            // lcCode
            // 
            lcCode.Control = teCode;
            lcCode.CustomizationFormText = "layoutControlItem1";
            lcCode.Location = new System.Drawing.Point(0, 0);
            lcCode.Name = "lcCode";
            lcCode.Size = new System.Drawing.Size(219, 24);
            lcCode.Text = "Код БИК";
            lcCode.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcCode.TextSize = new System.Drawing.Size(85, 13);
            lcCode.TextToControlDistance = 0;
            // 
            // lcParentBic
            // 
            lcParentBic.Control = teParentBic;
            lcParentBic.CustomizationFormText = "layoutControlItem3";
            lcParentBic.Location = new System.Drawing.Point(219, 0);
            lcParentBic.Name = "lcParentBic";
            lcParentBic.Size = new System.Drawing.Size(234, 24);
            lcParentBic.Text = "БИК головной организации";
            lcParentBic.TextSize = new System.Drawing.Size(137, 13);
            // 
            // lcName
            // 
            lcName.Control = teName;
            lcName.CustomizationFormText = "Примечание";
            lcName.Location = new System.Drawing.Point(0, 24);
            lcName.Name = "lcName";
            lcName.Size = new System.Drawing.Size(647, 24);
            lcName.Text = "Наименование";
            lcName.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcName.TextSize = new System.Drawing.Size(85, 13);
            lcName.TextToControlDistance = 0;
            // 
            // lcAdres
            // 
            lcAdres.Control = teAdres;
            lcAdres.CustomizationFormText = "layoutControlItem2";
            lcAdres.Location = new System.Drawing.Point(0, 48);
            lcAdres.Name = "lcAdres";
            lcAdres.Size = new System.Drawing.Size(647, 24);
            lcAdres.Text = "Адрес";
            lcAdres.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcAdres.TextSize = new System.Drawing.Size(85, 13);
            lcAdres.TextToControlDistance = 0;
            // 
            // lcRegion
            // 
            lcRegion.Control = teRegion;
            lcRegion.CustomizationFormText = "layoutControlItem1";
            lcRegion.Location = new System.Drawing.Point(453, 72);
            lcRegion.Name = "lcRegion";
            lcRegion.Size = new System.Drawing.Size(194, 29);
            lcRegion.Text = "Код территории";
            lcRegion.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcRegion.TextSize = new System.Drawing.Size(90, 13);
            lcRegion.TextToControlDistance = 5;
            // 
            // lcIndex
            // 
            lcIndex.Control = teIndex;
            lcIndex.CustomizationFormText = "layoutControlItem2";
            lcIndex.Location = new System.Drawing.Point(0, 72);
            lcIndex.Name = "lcIndex";
            lcIndex.Size = new System.Drawing.Size(259, 29);
            lcIndex.Text = "Индекс";
            lcIndex.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcIndex.TextSize = new System.Drawing.Size(80, 13);
            lcIndex.TextToControlDistance = 5;
            // 
            // editFormButtonsControl1
            // 
            editFormButtonsControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            editFormButtonsControl1.Location = new System.Drawing.Point(0, 121);
            editFormButtonsControl1.MaximumSize = new System.Drawing.Size(20000, 36);
            editFormButtonsControl1.MinimumSize = new System.Drawing.Size(0, 36);
            editFormButtonsControl1.Name = "editFormButtonsControl1";
            editFormButtonsControl1.Size = new System.Drawing.Size(667, 36);
            editFormButtonsControl1.TabIndex = 1;
            // 
            // teCountry
            // 
            teCountry.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Country", true));
            teCountry.Location = new System.Drawing.Point(346, 84);
            teCountry.Name = "teCountry";
            teCountry.Size = new System.Drawing.Size(115, 20);
            teCountry.StyleController = layoutControl1;
            teCountry.TabIndex = 7;
            // 
            // lcCountry
            // 
            lcCountry.Control = teCountry;
            lcCountry.CustomizationFormText = "Код страны";
            lcCountry.Location = new System.Drawing.Point(259, 72);
            lcCountry.Name = "lcCountry";
            lcCountry.Size = new System.Drawing.Size(194, 29);
            lcCountry.Text = "Код страны";
            lcCountry.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcCountry.TextSize = new System.Drawing.Size(70, 20);
            lcCountry.TextToControlDistance = 5;
            // 
            // teType
            // 
            teType.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", modelBindingSource, "Type", true));
            teType.Location = new System.Drawing.Point(593, 12);
            teType.Name = "teType";
            teType.Size = new System.Drawing.Size(62, 20);
            teType.StyleController = layoutControl1;
            teType.TabIndex = 8;
            // 
            // lcType
            // 
            lcType.Control = teType;
            lcType.CustomizationFormText = "Тип участника перевода";
            lcType.Location = new System.Drawing.Point(453, 0);
            lcType.Name = "lcType";
            lcType.Size = new System.Drawing.Size(194, 24);
            lcType.Text = "Тип участника перевода";
            lcType.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
            lcType.TextSize = new System.Drawing.Size(128, 20);
            lcType.TextToControlDistance = 0;
            // 
            // BicEditWinForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(667, 157);
            Controls.Add(layoutControl1);
            Controls.Add(editFormButtonsControl1);
            Name = "BicEditWinForm";
            Text = "Справочник БИК";
            ((System.ComponentModel.ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)teParentBic.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)modelBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)teIndex.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teRegion.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teAdres.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teName.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)teCode.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCode).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcParentBic).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcName).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcAdres).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcRegion).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcIndex).EndInit();
            ((System.ComponentModel.ISupportInitialize)teCountry.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcCountry).EndInit();
            ((System.ComponentModel.ISupportInitialize)teType.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)lcType).EndInit();
            ResumeLayout(false);
        }



    }
    public class FakeBicEditWinForm : Common.WinForms.AbstractEditWinForm<Core.Data.BIC> { }

}

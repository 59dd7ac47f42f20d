// Stand-in for DevExpress (XtraEditors plain controls), written for this project from its callers: label, button, panel and progress bar as their WinForms counterparts.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A Label sized to its text (AutoSizeMode None keeps the given size); Appearance sets font and colours.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += () => Appearance.ApplyTo(this);
            BindingSync.Attach(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object StyleController { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => _autoSizeMode;
            set { _autoSizeMode = value; AutoSize = value != LabelAutoSizeMode.None; }
        }
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance.Changed += () => Appearance.ApplyTo(this);
            BindingSync.Attach(this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public object StyleController { get; set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }

        void ISupportInitialize.BeginInit() => SuspendLayout();
        void ISupportInitialize.EndInit() => ResumeLayout();
    }

    /// <summary>A ProgressBar: Position is its value, Properties.Minimum/Maximum its range.</summary>
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties.Owner = () =>
            {
                Minimum = Properties.Minimum;
                Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            };
        }

        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();
        public object StyleController { get; set; }

        public int Position
        {
            get => Value;
            set => Value = Math.Min(Math.Max(value, Minimum), Maximum);
        }
    }
}

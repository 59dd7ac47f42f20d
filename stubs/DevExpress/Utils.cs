// Stand-in for DevExpress (DevExpress.Utils, DevExpress.Data, DXErrorProvider), written for this project from its callers: enums and appearance settings.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    /// <summary>Colours and font of an element; owners apply the values they show (Changed).</summary>
    public class AppearanceObject
    {
        private Font _font;
        private Color _foreColor, _backColor;
        internal event Action Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Font Font { get => _font; set { _font = value; Options.UseFont = true; Changed?.Invoke(); } }
        public Color ForeColor { get => _foreColor; set { _foreColor = value; Options.UseForeColor = true; Changed?.Invoke(); } }
        public Color BackColor { get => _backColor; set { _backColor = value; Options.UseBackColor = true; Changed?.Invoke(); } }

        internal void ApplyTo(Control control)
        {
            if (_font != null && Options.UseFont) control.Font = _font;
            if (!_foreColor.IsEmpty && Options.UseForeColor) control.ForeColor = _foreColor;
            if (!_backColor.IsEmpty && Options.UseBackColor) control.BackColor = _backColor;
        }
    }

    public class SerializableAppearanceObject : AppearanceObject { }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>
    /// TextOptions here holds only the two alignments. DevExpress's TextOptions also carries
    /// settings such as WordWrap and Trimming, which this stub lacks.
    /// </summary>
    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
        public HorzAlignment HAlignment { get; set; }
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>
    /// This class is empty in this stub. DevExpress's SuperToolTip holds an Items collection of
    /// tooltip content, and none of it exists here.
    /// </summary>
    public class SuperToolTip { }
}

namespace DevExpress.Data
{
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    // PaymentReportManager.cs uses this namespace: without a type in it the using line does not compile.
    public enum ErrorType { None, Default, Information, Warning, Critical }
}

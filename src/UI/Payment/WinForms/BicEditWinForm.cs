using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    public partial class BicEditWinForm : FakeBicEditWinForm
    {
    }
}

using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.WinForms;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using UnitOfWork = IS.DaldeNia.DAL.Common.UnitOfWork;

namespace IS.DaldeNia.UI.Payment.WinForms
{
    public partial class PaymentReportWinForm : AbstractWinForm
    {
        private ReportType _reportType;
        /// <summary>
        /// Starts as the current user's office, else the first listed office; null if the list is
        /// empty.
        /// </summary>
        public Inspectorate SelectedInspectorate;
        /// <summary>
        /// Created once per form and never replaced, so after Cancel stops a running report the
        /// source stays cancelled.
        /// </summary>
        System.Threading.CancellationTokenSource cancelTokenSource = new CancellationTokenSource();
        private Task reportTask;
        private System.Threading.CancellationToken token;
        private PersonView _person;

    }
}

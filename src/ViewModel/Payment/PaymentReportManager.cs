/*
 * Looks up KBK and OKATO code strings through the data-access layer, opening a separate unit of
 * work for each lookup and disposing it before returning. Also exposes a static report event and
 * an overload of the consolidated report print that runs without cancellation.
 */
using BarcodeLib;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using IS.DaldeNia.BLL.Payment;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.DAL.Payment;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using MessagingToolkit.QRCode.Codec;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace IS.DaldeNia.ViewModel.Payment
{
    public static partial class PaymentReportManager
    {
        private static string GetKbk(long paymentGroupId)
        {
            // Codes are joined with ", ", so no codes give an empty string.
            using (var unitOfWork = new UnitOfWork(false))
            {
                // Codes come from every KBK record of the given payment group.
                var kbks = new KbkDAO(unitOfWork).GetAllByGroup(paymentGroupId);
                return string.Join(", ", kbks.Select(x => x.Code).ToArray());
            }
        }

        /// <summary>
        /// With no okato_Id, returns all OKATO codes of the inspectorate joined by ", " (for
        /// example "A, B"). Otherwise returns only that one record's code, and inspectorate_Id is
        /// ignored.
        /// </summary>
        private static string GetOkato(long inspectorate_Id, long? okato_Id = null)
        {
            using (var unitOfWork = new UnitOfWork(false))
            {
                var dao = new OkatoDAO(unitOfWork);
                if (!okato_Id.HasValue)
                {
                    var okatos = dao.GetByInspectorateId(inspectorate_Id);
                    return string.Join(", ", okatos.Select(x => x.Code).ToArray());
                }

                return dao.GetById(okato_Id.Value).Code;
            }
        }

        /// <summary>
        /// As a static event, it holds its subscribers until they unsubscribe.
        /// </summary>
        public static event PaymentReortStateHandler PaymentReportEvent;

        /// <summary>
        /// Forwards every argument, with CancellationToken.None, so a report started here cannot be
        /// cancelled.
        /// </summary>
        public static void PrintReportOperationConsolidated(
            DateTime beginDate,
            DateTime endDate,
            byte currentRegionCode,
            string templatesType,
            int consolidationReportKload,
            int consolidationReportKadmViolCountInsp,
            int consolidationReportKcer,
            int consolidationReportKr,
            long? reportId = null)
            => PrintReportOperationConsolidated(beginDate, endDate, currentRegionCode, CancellationToken.None, templatesType, consolidationReportKload, consolidationReportKadmViolCountInsp, consolidationReportKcer, consolidationReportKr, reportId);
    }
}

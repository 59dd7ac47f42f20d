/*
 * Pulls the selected payer's payments from GIS GMP and keeps the new ones locally. The payer's
 * identifier and the period fields go to GisGmpServiceClient.ExportPayments. Each returned payment
 * not yet known by its system identifier becomes a row created by GISGMPPaymentDAO, and one
 * SaveChanges commits them all. Validation failures, a failed request and the final counts are
 * reported through _view.ShowMessage.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Payment.GISGMPService;

namespace IS.DaldeNia.ViewModel.Payment
{
    public partial class PaymentDocumentDataViewModel
    {
        /// <summary>
        /// Запрашивает в ГИС ГМП платежи выбранного плательщика с датой оплаты в периоде DatePaymentFrom–DatePaymentTo
        /// и сохраняет те, которых еще нет, как свободные (не привязанные к плательщику) строки GISGMPPayment.
        /// </summary>
        public void LoadGISGMPPayment()
        {
            var payer = SelectedPerson;
            // A payer whose PayerIdentifier is empty or whitespace cannot be queried, so it stops
            // here just as a missing payer does, with a different text.
            if (payer == null || string.IsNullOrWhiteSpace(payer.PayerIdentifier))
            {
                _view.ShowMessage(payer == null ? "Не выбрана запись плательщика" : "У плательщика нет ИНН или документа личности для запроса в ГИС ГМП.",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            List<GisGmpPayment> received;
            try
            {
                // An unset bound falls back to a one-month window ending today. Setting only
                // DatePaymentTo still starts the period one month before today, not one month
                // before that date.
                received = new GisGmpServiceClient(ClientOptionManager.GisGmpFolder).ExportPayments(payer.PayerIdentifier,
                    DatePaymentFrom ?? DateTime.Today.AddMonths(-1), DatePaymentTo ?? DateTime.Today);
            }
            catch (Exception ex)
            {
                _view.ShowMessage("Не удалось получить платежи из ГИС ГМП: " + ex.Message, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var dao = GetDAO<GISGMPPaymentDAO>();
            var seen = new HashSet<string>();
            int added = 0;
            foreach (var p in received)
            {
                // seen drops a payment repeated within this response, and the DAO lookup drops one
                // stored earlier. Add runs first, so a repeat is skipped without a query.
                if (!seen.Add(p.SystemIdentifier) || dao.GetBySystemIdentifier(p.SystemIdentifier) != null)
                    continue;
                var row = dao.Create();
                row.PaymentTypePaymentIdentificationDataTypeSystemIdentifier = p.SystemIdentifier;
                row.PayerIdentifier = p.PayerIdentifier;
                row.PayerName = p.PayerName;
                row.DocumentNumber = p.DocumentNumber;
                row.PaymentDate = p.PaymentDate;
                row.Amount = p.Amount;
                row.Purpose = p.Purpose;
                row.KBK = p.KBK;
                row.OKTMO = p.OKTMO;
                row.BankName = p.BankName;
                row.LoadDate = DateTime.Now;
                added++;
            }
            dao.SaveChanges();
            // received.Count includes repeats and already stored payments, so it can exceed added.
            _view.ShowMessage(string.Format("Получено платежей из ГИС ГМП: {0}, из них новых сохранено: {1}.", received.Count, added),
                MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}

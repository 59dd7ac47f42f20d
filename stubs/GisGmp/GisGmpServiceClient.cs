// Stands in for the GIS GMP payment export service (ГИС ГМП, запрос "экспорт платежей").
// It keeps the payments it has been given as files in a folder, one XML file per payment:
//   <Payment SystemIdentifier="10471020010005678901234567891" PayerIdentifier="1010000000004512345678643"
//            PayerName="Иванов Иван Иванович" DocumentNumber="125" PaymentDate="2024-05-14" Amount="1500.00"
//            Purpose="Госпошлина" KBK="..." OKTMO="..." BankName="..." />
// and answers a request for a payer's payments in a period with the files that match.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace IS.DaldeNia.UI.Payment.GISGMPService
{
    public class GisGmpServiceClient
    {
        private readonly string _folder;

        public GisGmpServiceClient(string folder)
        {
            _folder = folder;
        }

        /// <summary>Платежи плательщика с датой платежа в периоде [from; to] (по дням включительно).</summary>
        public List<GisGmpPayment> ExportPayments(string payerIdentifier, DateTime from, DateTime to)
        {
            if (string.IsNullOrWhiteSpace(payerIdentifier))
                throw new ArgumentException("Не указан идентификатор плательщика.", nameof(payerIdentifier));
            if (!Directory.Exists(_folder))
                throw new DirectoryNotFoundException("Не найден каталог ГИС ГМП: " + _folder);
            return Directory.GetFiles(_folder, "*.xml").OrderBy(f => f).Select(Read)
                .Where(p => string.Equals(p.PayerIdentifier?.Trim(), payerIdentifier.Trim(), StringComparison.OrdinalIgnoreCase)
                            && p.PaymentDate.Date >= from.Date && p.PaymentDate.Date <= to.Date)
                .ToList();
        }

        private static GisGmpPayment Read(string file)
        {
            try
            {
                var e = XDocument.Load(file).Root;
                Func<string, string> a = n => (string)e.Attribute(n);
                return new GisGmpPayment
                {
                    SystemIdentifier = a("SystemIdentifier") ?? Path.GetFileNameWithoutExtension(file),
                    PayerIdentifier = a("PayerIdentifier"),
                    PayerName = a("PayerName"),
                    DocumentNumber = a("DocumentNumber"),
                    PaymentDate = DateTime.Parse(a("PaymentDate"), CultureInfo.InvariantCulture),
                    Amount = decimal.Parse(a("Amount"), CultureInfo.InvariantCulture),
                    Purpose = a("Purpose"),
                    KBK = a("KBK"),
                    OKTMO = a("OKTMO"),
                    BankName = a("BankName"),
                };
            }
            catch (Exception ex) when (!(ex is IOException))
            {
                throw new FormatException("Неверный файл платежа ГИС ГМП " + Path.GetFileName(file) + ": " + ex.Message, ex);
            }
        }
    }
}

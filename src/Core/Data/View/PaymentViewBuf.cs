/*
 * Plain class outside DomainObject, so EntityMap and UnitOfWork can neither query nor save it. It
 * holds one payment's fields for a CSV line, and its nullable dates and sums let a line leave
 * those fields empty.
 */
using System;

namespace IS.DaldeNia.Core.Data.View
{
    /// <summary>
    /// Строка выгрузки платежей в csv (буфер между платежом и файлом).
    /// </summary>
    public class PaymentViewBuf
    {
        public int RayonExportCode { get; set; }
        public string RayonName { get; set; }
        public int InspectorateCode { get; set; }
        public string PaymentType { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime? PayntedDate { get; set; }
        public string BankName { get; set; }
        public string PersonName { get; set; }
        public string INN { get; set; }
        public decimal? Summa { get; set; }
        public string CodService { get; set; }
        public DateTime? OperationDate { get; set; }
        public decimal? Price { get; set; }
        public DateTime? InsertPayntedDate { get; set; }
    }
}

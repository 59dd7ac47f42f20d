/*
 * Maps one row of the receipt register. It carries the same fields as ClaimCheck as plain
 * auto-properties, plus the inspectorate's Code and LongPrintName. Its partial counterpart exposes
 * Code and OperationDate through IRegisterRow, which is how the register filters rows by
 * inspectorate and date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Строка реестра квитанций (представление claimcheckview: квитанция + код и печатное наименование инспекции).</summary>
    public partial class ClaimCheckView : DomainObject
    {
        public long? PaymentNumber { get; set; }
        public string UniqueNumberKV { get; set; }
        /// <summary>
        /// This is exposed as IRegisterRow.RegisterDate, so it drives filtering by date.
        /// </summary>
        public DateTime? OperationDate { get; set; }
        public string BankName { get; set; }
        public string CorrespAcc { get; set; }
        public string BIK { get; set; }
        public string AccauntRecipient { get; set; }
        public string INN { get; set; }
        public string KPP { get; set; }
        public string RayonNumber { get; set; }
        public string POBank { get; set; }
        public string PersonName { get; set; }
        public string PersonAdres { get; set; }
        public string PersonPassportNumber { get; set; }
        public string PersonUin { get; set; }
        public string ChargeUIN { get; set; }
        public string PersAcc { get; set; }
        public string KBK { get; set; }
        public string OKTMO { get; set; }
        public string PaymentGroup { get; set; }
        /// <summary>
        /// This is nullable here even though ClaimCheck marks it required, so the view can show
        /// rows with no amount.
        /// </summary>
        public decimal? Summa { get; set; }
        public DateTime? DateOfPayment { get; set; }
        public DateTime? ContractDate { get; set; }
        public string ContractNumber { get; set; }
        public long? Inspector_Id { get; set; }
        /// <summary>
        /// This is a non-nullable int exposed as IRegisterRow.InspectorateCode; it reads 0 when the
        /// view supplies no inspectorate.
        /// </summary>
        public int Code { get; set; }
        public string LongPrintName { get; set; }
    }
}

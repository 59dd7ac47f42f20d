/*
 * Maps a payment receipt. Every value passes through the base class's Get/Set pair. Six properties
 * are marked [Required], and their Display names label them in validation messages. ClaimCheckView
 * repeats these fields as plain properties for the register listing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Квитанция (КВ) со штрихкодом или QR-кодом.</summary>
    public partial class ClaimCheck : DomainObject
    {
        /// <summary>
        /// This is nullable, so a receipt can exist before it has a payment number.
        /// </summary>
        public long? PaymentNumber { get => Get<long?>(); set => Set(value); }
        public string UniqueNumberKV { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is the date the receipt register filters by, since ClaimCheckView maps RegisterDate
        /// to OperationDate. DateOfPayment is kept separately.
        /// </summary>
        public DateTime? OperationDate { get => Get<DateTime?>(); set => Set(value); }
        public string BankName { get => Get<string>(); set => Set(value); }
        public string CorrespAcc { get => Get<string>(); set => Set(value); }
        public string BIK { get => Get<string>(); set => Set(value); }
        public string AccauntRecipient { get => Get<string>(); set => Set(value); }
        public string INN { get => Get<string>(); set => Set(value); }
        public string KPP { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is kept as text. NowgorodSwitcher's lookups take an int from 1 to 10, so this value
        /// must parse into that range before those lookups can resolve it.
        /// </summary>
        [Required, Display(Name = "Номер района")]
        public string RayonNumber { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "ПО банка")]
        public string POBank { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "ФИО плательщика")]
        public string PersonName { get => Get<string>(); set => Set(value); }
        public string PersonAdres { get => Get<string>(); set => Set(value); }
        public string PersonPassportNumber { get => Get<string>(); set => Set(value); }
        public string PersonUin { get => Get<string>(); set => Set(value); }
        public string ChargeUIN { get => Get<string>(); set => Set(value); }
        public string PersAcc { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "КБК")]
        public string KBK { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is only required here. The 8-or-11-digit rule in OkatoBLL applies to the directory,
        /// not to this field.
        /// </summary>
        [Required, Display(Name = "ОКТМО")]
        public string OKTMO { get => Get<string>(); set => Set(value); }
        public string PaymentGroup { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// [Required] rejects null but accepts 0, so a zero amount passes validation.
        /// </summary>
        [Required, Display(Name = "Сумма платежа")]
        public decimal? Summa { get => Get<decimal?>(); set => Set(value); }
        public DateTime? DateOfPayment { get => Get<DateTime?>(); set => Set(value); }
        public DateTime? ContractDate { get => Get<DateTime?>(); set => Set(value); }
        public string ContractNumber { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// This is only a foreign key; the class has no navigation property for the inspector.
        /// </summary>
        public long? Inspector_Id { get => Get<long?>(); set => Set(value); }
    }
}

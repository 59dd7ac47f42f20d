/*
 * A kind of paid action within a payment group, with code, name, KBK and price. TypePrice tells
 * whether the price is fixed or may be changed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Вид платного действия группы платежей.</summary>
    public partial class PaidActionType : DomainObject
    {
        [Required, Display(Name = "Код")]
        public string Code { get => Get<string>(); set => Set(value); }
        public string AlternativeCode { get => Get<string>(); set => Set(value); }
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// The budget code for this kind of action, kept as text.
        /// </summary>
        public string KBK { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// Nullable, so a kind may have no set price.
        /// </summary>
        public decimal? Price { get => Get<decimal?>(); set => Set(value); }
        /// <summary>«Изменяемый» или «Фиксированный».</summary>
        public string TypePrice { get => Get<string>(); set => Set(value); }
        public long? PaymentGroup_Id { get => Get<long?>(); set => Set(value); }
        /// <summary>
        /// Required applies to the loaded group object, not to PaymentGroup_Id.
        /// </summary>
        [NotMapped, Required, Display(Name = "Группа платежей")]
        public PaymentGroup PaymentGroup { get => Get<PaymentGroup>(); set => Set(value); }
    }
}

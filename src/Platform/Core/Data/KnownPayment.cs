/*
 * A payment document whose budget code, OKTMO and payment group are known. All three are required,
 * and each ErrorMessage is the label of the missing field.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Известный (выясненный) платежный документ.</summary>
    public partial class KnownPayment : PaymentDocument
    {
        [Required(ErrorMessage = "КБК")]
        public string KBK { get => Get<string>(); set => Set(value); }
        public long? OKATO_Id { get => Get<long?>(); set => Set(value); }
        /// <summary>
        /// Required sits on the unmapped object, not on OKATO_Id, so validation checks the loaded
        /// object.
        /// </summary>
        [NotMapped, Required(ErrorMessage = "ОКТМО")]
        public OKATO OKATO { get => Get<OKATO>(); set => Set(value); }
        public long? PaymentGroup_Id { get => Get<long?>(); set => Set(value); }
        [NotMapped, Required(ErrorMessage = "Группа платежа")]
        public PaymentGroup PaymentGroup { get => Get<PaymentGroup>(); set => Set(value); }
    }
}

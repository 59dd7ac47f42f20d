/*
 * Record of one printed QR code: the payment string, print time, inspector id and the IsPP flag,
 * each mapped by EntityMap to a column of the same lowercased name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Напечатанный QR-код: строка платежа, кто и когда напечатал.</summary>
    public partial class QRCode : DomainObject
    {
        public string Code { get => Get<string>(); set => Set(value); }
        public bool IsPP { get => Get<bool>(); set => Set(value); }
        public DateTime CreateDate { get => Get<DateTime>(); set => Set(value); }
        public long Inspector_Id { get => Get<long>(); set => Set(value); }
    }
}

/*
 * Category used to print QR codes, holding a name, KBK, operation type name and an optional price;
 * EntityMap maps each property to a column of the same lowercased name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>Категория QR-кода: КБК и вид операции, по которым печатается QR-код.</summary>
    public partial class QRCodeCategory : DomainObject
    {
        /// <summary>
        /// [Required] makes EntityValidationResult report a null, empty or whitespace-only name,
        /// with "Наименование" as the caption in the message.
        /// </summary>
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        public string KBK { get => Get<string>(); set => Set(value); }
        public string OperationTypeName { get => Get<string>(); set => Set(value); }
        public decimal? Price { get => Get<decimal?>(); set => Set(value); }
    }
}

/*
 * An inspectorate (office) with its print names, head and default KBK codes by payment kind. It
 * belongs to a region.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>Инспекция (отдел); Code 0 — региональное управление.</summary>
    public partial class Inspectorate : DomainObject
    {
        /// <summary>
        /// Current.IsMain tests this for 0 to spot the regional administration.
        /// </summary>
        public int Code { get => Get<int>(); set => Set(value); }
        [Required, Display(Name = "Наименование")]
        public string Name { get => Get<string>(); set => Set(value); }
        public string ShortInspectorateName { get => Get<string>(); set => Set(value); }
        public string LongPrintName { get => Get<string>(); set => Set(value); }
        public string BossPost { get => Get<string>(); set => Set(value); }
        public string BossName { get => Get<string>(); set => Set(value); }
        /// <summary>
        /// One default KBK per payment kind: state fee, fee and administrative fine.
        /// </summary>
        public string KBKForStateFee { get => Get<string>(); set => Set(value); }
        public string KBKForFee { get => Get<string>(); set => Set(value); }
        public string KBKForAdmViolation { get => Get<string>(); set => Set(value); }
        public long Region_Id { get => Get<long>(); set => Set(value); }
        [NotMapped]
        public Region Region { get => Get<Region>(); set => Set(value); }

        /// <summary>
        /// Code and name joined by a space; Code 5 with Name "North" gives "5 North".
        /// </summary>
        public override string ToString() => Code + " " + Name;
    }
}

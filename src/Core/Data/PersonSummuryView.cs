namespace IS.DaldeNia.Core.Data
{
    /// <summary>Задолженность плательщика для его карточки (представление personsummuryview).</summary>
    public partial class PersonSummuryView : IS.DaldeNia.Platform.Core.Data.DomainObject
    {
        public decimal? GovernmentDutyResidue { get; set; }
        public decimal? DutyResidue { get; set; }
    }
}

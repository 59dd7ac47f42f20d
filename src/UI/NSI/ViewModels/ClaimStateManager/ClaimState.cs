namespace IS.DaldeNia.UI.NSI.ViewModels.ClaimStateManager
{
    /// <summary>Последние введенные в квитанцию номер района и ПО банка.</summary>
    public class ClaimState
    {
        public int? RayonNumber { get; set; }
        public int? PO_Bank { get; set; }
    }
}

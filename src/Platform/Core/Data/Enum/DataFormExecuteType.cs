namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>Mode of a list form: browse, pick a row, pick a row in a modal window, or add.</summary>
    public enum DataFormExecuteType
    {
        View,
        Select,
        ModalSelect,
        ADD
    }
}

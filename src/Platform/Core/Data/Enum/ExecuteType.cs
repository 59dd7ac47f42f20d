namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>Mode of an edit form. The callers use several names for one mode, so they are aliases.</summary>
    public enum ExecuteType
    {
        EXECUTE_TYPE_ADD = 0,
        New = EXECUTE_TYPE_ADD,
        Add = EXECUTE_TYPE_ADD,
        Create = EXECUTE_TYPE_ADD,
        EXECUTE_TYPE_UPDATE = 1,
        Edit = EXECUTE_TYPE_UPDATE,
        EXECUTE_TYPE_VIEW = 2,
        View = EXECUTE_TYPE_VIEW
    }
}

/*
 * Callback type that receives the record an action finished with.
 */
namespace IS.DaldeNia.UI.Common.ViewModels
{
    public delegate void AfterExecuteAction<T>(T item);
}

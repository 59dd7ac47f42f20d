namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Маркер вкладки операций карточки плательщика.</summary>
    public interface IOperationDataView<T> : IDataView<T> { }
}

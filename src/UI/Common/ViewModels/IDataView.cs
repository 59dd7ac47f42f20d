namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Список, открывающий форму редактирования своих записей.</summary>
    public interface IDataView<T> : IView
    {
        IExecutableForm<T> EditForm { get; }
    }
}

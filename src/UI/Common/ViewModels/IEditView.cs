/*
 * Marker for edit windows; it adds nothing to IView.
 */
namespace IS.DaldeNia.UI.Common.ViewModels
{
    public interface IEditView : IView { }
}

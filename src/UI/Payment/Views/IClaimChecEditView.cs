/*
 * Edit view for a claim check that also exposes a data form for choosing a PersonView.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Payment.Views
{
    public interface IClaimChecEditView : IEditView
    {
        IExecutableDataForm<PersonView> SelectPersonDataForm { get; }
    }
}

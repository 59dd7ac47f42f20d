using System;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.Core.Data.Domain.Payment.Views
{
    /// <summary>Отбор реестра квитанций: по коду инспекции и дате выдачи.</summary>
    public partial class ClaimCheckView : IRegisterRow
    {
        int IRegisterRow.InspectorateCode => Code;
        DateTime? IRegisterRow.RegisterDate => OperationDate;
    }
}

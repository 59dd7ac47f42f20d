using System;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>Строка реестра: по чему реестр отбирает строки (инспекция и дата).</summary>
    public interface IRegisterRow
    {
        int InspectorateCode { get; }
        DateTime? RegisterDate { get; }
    }
}

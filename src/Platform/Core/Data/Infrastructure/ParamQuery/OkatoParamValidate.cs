using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery
{
    /// <summary>Параметры проверки кода ОКТМО: режим формы, из которой он сохраняется.</summary>
    public class OkatoParamValidate
    {
        public ExecuteType ExecuteType { get; set; }
    }
}

namespace IS.DaldeNia.Core.Data.Domain.Payment.DTO
{
    /// <summary>Поле отчета: имя поля шаблона ({Name}) и подставляемый текст.</summary>
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; }
    }
}
